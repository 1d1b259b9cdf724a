using Valvaren.Hrs.DomainObjects;
using System.Collections.Generic;

namespace Valvaren.Hrs.Common.Model
{
	//
	// Summary:
	//     Anatomy compass
	public struct AnatomyCompassLabels : System.IEquatable<AnatomyCompassLabels>
	{
		/// <summary>
		/// Null only in a default instance, because the constructor always assigns a new
		/// collection.
		/// </summary>
		private readonly ImmutableCollection<EquatableKeyValue<PatientOrientation, string>> _orientedLabels;

		//
		// Summary:
		//     Initializes a new instance of the Valvaren.Hrs.Common.Model.AnatomyCompassLabels
		//     struct.
		//
		// Parameters:
		//   orientedLabels:
		//     Oriented labels
		//
		// Exceptions:
		//   T:System.ArgumentNullException:
		//     orientedLabels is null.
		public AnatomyCompassLabels(IEnumerable<EquatableKeyValue<PatientOrientation, string>> orientedLabels)
		{
			// Rejecting null here means that only a default instance ever holds a null collection.
			if (orientedLabels == null)
			{
				throw new System.ArgumentNullException("orientedLabels");
			}
			_orientedLabels = new ImmutableCollection<EquatableKeyValue<PatientOrientation, string>>(orientedLabels);
		}

		//
		// Summary:
		//     Determines whether two Valvaren.Hrs.Common.Model.AnatomyCompassLabels objects have
		//     the same value.
		//
		// Parameters:
		//   obj:
		//     The Valvaren.Hrs.Common.Model.AnatomyCompassLabels to compare to.
		//
		// Returns:
		//     true if the two Valvaren.Hrs.Common.Model.AnatomyCompassLabels objects have the same
		//     value; otherwise, false.
		public override bool Equals(object obj)
		{
			return obj is AnatomyCompassLabels && Equals((AnatomyCompassLabels)obj);
		}

		//
		// Summary:
		//     Determines whether two Valvaren.Hrs.Common.Model.AnatomyCompassLabels objects have
		//     the same value.
		//
		// Parameters:
		//   other:
		//     The other Valvaren.Hrs.Common.Model.AnatomyCompassLabels to compare to.
		//
		// Returns:
		//     True if the two Valvaren.Hrs.Common.Model.AnatomyCompassLabels objects have the same
		//     value; otherwise, false.
		public bool Equals(AnatomyCompassLabels other)
		{
			// A default instance equals only another default instance. One built from an empty
			// sequence is not equal to it, although both expose an empty OrientedLabels.
			if (_orientedLabels != null)
			{
				return other._orientedLabels != null && other._orientedLabels.Equals(_orientedLabels);
			}
			return other._orientedLabels == null;
		}

		//
		// Summary:
		//     Equals operator
		//
		// Parameters:
		//   labelA:
		//     Label A
		//
		//   labelB:
		//     Label B
		//
		// Returns:
		//     True if both labels are equal; otherwise, false.
		public static bool operator ==(AnatomyCompassLabels labelA, AnatomyCompassLabels labelB)
		{
			return labelA.Equals(labelB);
		}

		//
		// Summary:
		//     Not equals operator
		//
		// Parameters:
		//   labelA:
		//     Label A
		//
		//   labelB:
		//     Label B
		//
		// Returns:
		//     True if both labels are not equal; otherwise, false.
		public static bool operator !=(AnatomyCompassLabels labelA, AnatomyCompassLabels labelB)
		{
			return !labelA.Equals(labelB);
		}

		//
		// Summary:
		//     Gets the hash code.
		//
		// Returns:
		//     Hash code.
		public override int GetHashCode()
		{
			// 509 is the fixed hash of every default instance. This agrees with Equals treating
			// all default instances as equal.
			if (_orientedLabels != null)
			{
				return 17 + ((object)_orientedLabels).GetHashCode();
			}
			return 509;
		}

		//
		// Summary:
		//     Gets the oriented labels.
		//
		// Value:
		//     The labels.
		public ImmutableCollection<EquatableKeyValue<PatientOrientation, string>> OrientedLabels
		{
			get
			{
				// Falls back to Empty so callers never receive null, even from a default instance.
				if (_orientedLabels != null)
				{
					return _orientedLabels;
				}
				return ImmutableCollection<EquatableKeyValue<PatientOrientation, string>>.Empty;
			}
		}
	}
}
