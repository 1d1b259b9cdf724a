using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows.Media;

namespace Valvaren.Hrs.DomainObjects.Annotations
{
    #region CobbAngle Sealed Class

    /// <summary>
    /// Represents an annotation of the type used to measure a Cobb angle.
    /// </summary>
    /// <remarks>
    /// The angle that is measured by this annotation is the angle between
    /// <term>line_ab</term> and <term>line_cd</term>, where:
    /// <term>a</term> is StartA,
    /// <term>b</term> is EndA,
    /// <term>c</term> is StartB, and
    /// <term>d</term> is EndB.
    /// </remarks>
    [DataContract (Name = "CobbAngle", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public sealed class CobbAngle : Annotation, IEquatable<CobbAngle>, IExtensibleDataObject
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CobbAngle class.
        /// </summary>
        /// <param name="startA"> Object representing the <term>StartA</term> point described in the class remarks. </param>
        /// <param name="endA"> Object representing the <term>EndA</term> point described in the class remarks. </param>
        /// <param name="startB"> Object representing the <term>StartB</term> point described in the class remarks. </param>
        /// <param name="endB"> Object representing the <term>EndB</term> point described in the class remarks. </param>
        /// <param name="angleInRadians"> The angle between the two lines in radians. </param>
        /// <param name="id"> Unique identifier for this annotation. </param>
        /// <param name="temporary"> A value indicating whether this annotation is temporary. i.e. Not permanently saved. </param>
        /// <param name="annotationPlane"> An object that represents plane which this annotation should be drawn into. </param>
        /// <param name="anchorPoint"> Object representing the anchor point in 3D space for the annotation. </param>
        /// <param name="textOffset"> Vector representing the offset from the anchor point where the annotation text will be displayed. </param>
        /// <param name="foreground"> The foreground color of the annotation. </param>
        /// <param name="fontSize"> The font size of the annotation. </param>
        /// <param name="thickness"> The thickness of the lines used in drawing this annotation. </param>
        /// <param name="originatingContext"> Object representing the context within which this object was created.
        /// </param>
        public CobbAngle (Vector3 startA, Vector3 endA, Vector3 startB, Vector3 endB, double angleInRadians,
                          Guid id, bool temporary, AnnotationPlane annotationPlane, Vector3 anchorPoint,
                          Vector3 textOffset, Color foreground, double fontSize, double thickness,
                          AnnotationPlacementContext originatingContext)
                : base (id, temporary, annotationPlane, anchorPoint, textOffset,foreground, fontSize, thickness,
                        originatingContext)
        {
            // NOTE!: when changing values update Equals(CobbAngle)

            StartA = startA;
            EndA = endA;
            StartB = startB;
            EndB = endB;
            // The angle is stored as passed in and is not computed from the four points. Nothing
            // here keeps it consistent with them.
            AngleInRadians = angleInRadians;
        }

        #endregion Constructors

        #region Overrides

        /// <summary>
        /// Gets a boolean determining whether the annotation has a thickness.
        /// </summary>
        public override bool HasThickness
        {
            get { return true; }
        }

        #endregion Overrides

        #region Properties

        /// <summary>
        /// Gets object representing the first point in the first line described in
        /// the section remarks.
        /// </summary>
        [DataMember (Name = "StartA")]
        public Vector3 StartA { get; private set;}

        /// <summary>
        /// Gets object representing the second point in the first line described in
        /// the section remarks.
        /// </summary>
        [DataMember (Name = "EndA")]
        public Vector3 EndA { get; private set;}

        /// <summary>
        /// Gets object representing the first point in the second line described in
        /// the section remarks.
        /// </summary>
        [DataMember (Name = "StartB")]
        public Vector3 StartB { get; private set;}

        /// <summary>
        /// Gets object representing the second point in the second line described in
        /// the section remarks.
        /// </summary>
        [DataMember (Name = "EndB")]
        public Vector3 EndB { get; private set;}

        /// <summary>
        /// Gets the angle between the two lines in radians.
        /// </summary>
        [DataMember (Name = "AngleInRadians")]
        public double AngleInRadians { get; private set;}

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets the anchor positin for the annotation whose components are described by
        /// the specified parameters.
        /// </summary>
        public static Vector3 GetAnchorPoint (Vector3 startA, Vector3 endA, Vector3 startB, Vector3 endB)
        {
            // Taking Centroid as the mean of its points, the anchor does not depend on which line
            // is A or B. For example, (0,0,0), (4,0,0), (0,2,0) and (4,2,0) give (2,1,0).
            return Vector3.Centroid (startA, endA, startB, endB);
        }

        #region Equality

        /// <summary>
        /// Determines whether the specified <see cref="Object"/> is equal to the current Object.
        /// </summary>
        /// <param name="obj"> The object to compare to the current object. </param>
        /// <returns>
        /// true if the specified Object is equal to the current Object; otherwise, false.
        /// </returns>
        /// <remarks>
        /// For any objects x and y:
        /// <para><term>x.GetType().Equals( y.GetType() ) && x.Equals( y ) == y.Equals( x )</term></para>
        /// </remarks>
        public override bool Equals (Object obj)
        {
            // A null or non-CobbAngle argument makes the cast yield null and the result false.
            return Equals (obj as CobbAngle);
        }


        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other"> An object to compare with this object. </param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        /// <remarks>
        /// Equality checks for all members. IEquatable{CobbAngle} does not define this method.
        /// </remarks>
        public bool Equals (CobbAngle other)
        {
            // Points are compared position by position. Swapping StartA with EndA, or line A with
            // line B, gives an unequal annotation even though it describes the same lines.
            return other != null && base.Equals (other) && StartA.Equals (other.StartA) && EndA.Equals (other.EndA) &&
                   StartB.Equals (other.StartB) && EndB.Equals (other.EndB) &&
                   AngleInRadians.Equals (other.AngleInRadians);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other"> An object to compare with this object. </param>
        /// <param name="tolerance"> The amount by which the axes of the data coordinate system must differ
        /// in direction and the two points must differ in position to be deemed different. </param>
        /// <typeparam name="T"> Type parameter as constrained to Annotation-derived types. </typeparam>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        /// <remarks>
        /// This version of Equals() provides an "it's close enough" check.
        /// </remarks>
        public override bool Equals<T> (T other, double tolerance)
        {
            // Any argument that is not a CobbAngle, including null or another Annotation subtype,
            // returns false rather than throwing.
            CobbAngle cobbAngle = other as CobbAngle;

            // The cast to Annotation makes the protected non-generic overload win resolution over
            // the abstract generic Equals<T>, which cannot be called through base. The four points
            // and the angle all use the tolerance.
            return cobbAngle != null && base.Equals ((Annotation)cobbAngle, tolerance) &&
                   StartA.Equals (cobbAngle.StartA, tolerance) && EndA.Equals (cobbAngle.EndA, tolerance) &&
                   StartB.Equals (cobbAngle.StartB, tolerance) && EndB.Equals (cobbAngle.EndB, tolerance) &&
                   Helpers.IsEqual (AngleInRadians, cobbAngle.AngleInRadians, tolerance);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns> A hash code for the current object.. </returns>
        /// <remarks>
        /// This is a very quick hash for the annotation that will
        /// change whenever one of the fields change.
        /// </remarks>
        public override int GetHashCode ()
        {
            // Adds the four points and the angle to the base hash and mirrors Equals(CobbAngle),
            // so equal annotations hash equal.
            return base.GetHashCode () + (41 * StartA.GetHashCode ()) + (43 * EndA.GetHashCode ()) +
                   (47 * StartB.GetHashCode ()) + (53 * EndB.GetHashCode ()) + (59 * AngleInRadians.GetHashCode ());
        }


        #endregion Equality

        #endregion Methods

        #region Key Members Accommodation for Derived

        /// <summary>
        /// CobbAngle lists IExtensibleDataObject again, so for CobbAngle instances this public
        /// property implements the interface instead of the explicit one on Annotation. It keeps
        /// its own unknown XML.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Gets or sets the structure that contains the extra XML data used during serialization and deserialization.
        /// </summary>
        /// <remarks>
        /// Do not modify.
        /// </remarks>
        /// <exception cref="SerializationException"> A duplicate member was found during deserialization. </exception>
        /// <exception cref="InvalidDataContractException">
        /// The structure of the type is not valid for serialization.
        /// </exception>
        /// <exception cref="SerializationException"> A deserialization callback has been registered in a base type. </exception>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return _extensionDataObject;
            }
            set
            {
                _extensionDataObject = value;
            }
        }

        #endregion Key Members Accommodation for Derived
    }

    #endregion CobbAngle Sealed Class
}
