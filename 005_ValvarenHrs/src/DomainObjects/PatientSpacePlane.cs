using System;
using System.Runtime.Serialization;

using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.DomainObjects
{
	/// <summary>
	/// Only ViewPlane and Identifier are data members. FrameOfReference is not serialized, so a
	/// deserialized instance has it null, and Equals and GetHashCode then treat its ID as null.
	/// </summary>
	[DataContract(Name = "PatientSpacePlane", Namespace = Constants.Namespace)]
	public class PatientSpacePlane : IExtensibleDataObject, IEquatable<PatientSpacePlane>
	{
		private ExtensionDataObject	_extensionDataObject;

		/// <summary>
		/// Initializes a new <see cref="PatientSpacePlane"/> instance for the provided <paramref name="frameOfReference"/>, 
		/// <paramref name="plane"/> and <paramref name="identifier"/>.
		/// </summary>
		/// <param name="frameOfReference">A <see cref="IFrameOfReference"/> object describing a certain frame of reference.</param>
		/// <param name="plane">An <see cref="AnnotationPlane"/> value indicating the plane.</param>
		/// <param name="identifier">A string uniquely identifying the <see cref="PatientSpacePlane"/> instance within etsim builder.</param>
		public PatientSpacePlane(IFrameOfReference frameOfReference, AnnotationPlane plane, string identifier)
		{
			FrameOfReference = frameOfReference;
			ViewPlane	 = plane;
			Identifier = identifier;
		}

		/// <summary>
		/// Creates a new <see cref="PatientSpacePlane"/> instance that represents this instance, but uses 
		/// the specified <paramref name="plane"/>.
		/// </summary>
		/// <remarks>
		/// This method allows to create instances for the different <see cref="AnnotationPlane"/> values
		/// while referring to the same <see cref="IFrameOfReference"/> object.
		/// </remarks>
		/// <param name="plane">An <see cref="AnnotationPlane"/> value.</param>
		/// <returns>A new <see cref="PatientSpacePlane"/> object.</returns>
		public PatientSpacePlane WithPlane(AnnotationPlane plane)
		{
			// Keeps the same frame-of-reference object and identifier, and changes only the plane.
			return new PatientSpacePlane(FrameOfReference, plane, Identifier);
		}

		#region Equality members

		/// <summary>
		/// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
		/// <returns>
		/// <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as PatientSpacePlane);
		}

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.
		///                 </param>
		public bool Equals(PatientSpacePlane other)
		{
			// ReferenceEquals is used instead of == because the overloaded == calls Equals, which
			// would recurse.
			if (ReferenceEquals(other, null))
			{
				return false;
			}

			// Identity is the frame of reference's ID plus the plane. Identifier is ignored, so
			// planes that differ only in Identifier are equal. The frame-of-reference objects
			// themselves are not compared, only their IDs.
			return string.Equals(FrameOfReference?.ID, other.FrameOfReference?.ID) && ViewPlane.Equals(other.ViewPlane);
		}

		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// Built from the same two values Equals compares, so equal planes hash alike.
			return 13 + 17 * (FrameOfReference?.ID?.GetHashCode() ?? 0) + 19 * ViewPlane.GetHashCode();
		}

		/// <summary>
		/// Determines whether two <see cref="PatientSpacePlane"/> objects are equal.
		/// </summary>
		/// <param name="first">First object.</param>
		/// <param name="second">Second object.</param>
		/// <returns>True if both objects are equal, false otherwise.</returns>
		public static bool operator ==(PatientSpacePlane first, PatientSpacePlane second)
		{
			// Two nulls count as equal and one null as unequal, so Equals is never called on a
			// null instance.
			if (ReferenceEquals(first, null) && ReferenceEquals(second, null))
			{
				return true;
			}

			if (ReferenceEquals(first, null) || ReferenceEquals(second, null))
			{
				return false;
			}

			return first.Equals(second);
		}

		/// <summary>
		/// Determines whether two <see cref="PatientSpacePlane"/> objects are not equal.
		/// </summary>
		/// <param name="first">First object.</param>
		/// <param name="second">Second object.</param>
		/// <returns>True if both objects are not equal, false otherwise.</returns>
		public static bool operator !=(PatientSpacePlane first, PatientSpacePlane second)
		{
			return !(first == second);
		}

		#endregion

		/// <summary>
		/// Gets a <see cref="IFrameOfReference"/> object describing a certain frame of reference.
		/// </summary>
		public IFrameOfReference FrameOfReference { get; private set; }

		/// <summary>
		/// Gets an <see cref="AnnotationPlane"/> value indicating the plane.
		/// </summary>
		[DataMember(Name = "ViewPlane")]
		public AnnotationPlane ViewPlane { get; private set; }

		/// <summary>
		/// Gets a string uniquely identifying the <see cref="PatientSpacePlane"/> object within etsim builder.
		/// </summary>
		/// <remarks>
		/// This object can be used for setting and restoring etsim controls.
		/// </remarks>
		[DataMember(Name = "Identifier")]
		public string Identifier { get; private set; }

	    public ExtensionDataObject ExtensionData
	    {
	        get { return _extensionDataObject; }
	        set { _extensionDataObject = value; }
	    }
	}
}
