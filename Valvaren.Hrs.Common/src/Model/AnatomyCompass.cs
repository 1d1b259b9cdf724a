using System.Collections.Generic;

namespace Valvaren.Hrs.Common.Model
{
	//
	// Summary:
	//     Anatomy compass
	public struct AnatomyCompass : System.IEquatable<AnatomyCompass>
	{
		/// <summary>
		/// Both fields are null together only in a default instance, because the constructor always
		/// sets both.
		/// </summary>
		private readonly ImmutableCollection<EquatableKeyValue<Bounds2, string>> _labels;

		private readonly ImmutableCollection<Line2> _edges;

		//
		// Summary:
		//     Initializes a new instance of the Valvaren.Hrs.Common.Model.AnatomyCompass struct.
		//
		// Parameters:
		//   labels:
		//     The labels.
		//
		//   edges:
		//     Background edges
		//
		// Exceptions:
		//   T:System.ArgumentNullException:
		//     labels is null.- or -edges is null.
		public AnatomyCompass(IEnumerable<EquatableKeyValue<Bounds2, string>> labels, IEnumerable<Line2> edges)
		{
			if (labels == null)
			{
				throw new System.ArgumentNullException("labels");
			}
			if (edges == null)
			{
				throw new System.ArgumentNullException("edges");
			}
			// Both arguments are checked before either collection is built, so a null edges
			// argument never leaves a half-built value.
			_labels = new ImmutableCollection<EquatableKeyValue<Bounds2, string>>(labels);
			_edges = new ImmutableCollection<Line2>(edges);
		}

		//
		// Summary:
		//     Determines whether two Valvaren.Hrs.Common.Model.AnatomyCompass objects have
		//     the same value.
		//
		// Parameters:
		//   obj:
		//     The Valvaren.Hrs.Common.Model.AnatomyCompass to compare to.
		//
		// Returns:
		//     true if the two Valvaren.Hrs.Common.Model.AnatomyCompass objects have the same
		//     value; otherwise, false.
		public override bool Equals(object obj)
		{
			return obj is AnatomyCompass && Equals((AnatomyCompass)obj);
		}

		//
		// Summary:
		//     Determines whether two Valvaren.Hrs.Common.Model.AnatomyCompass objects have
		//     the same value.
		//
		// Parameters:
		//   other:
		//     The other Valvaren.Hrs.Common.Model.AnatomyCompass to compare to.
		//
		// Returns:
		//     True if the two Valvaren.Hrs.Common.Model.AnatomyCompass objects have the same
		//     value; otherwise, false.
		public bool Equals(AnatomyCompass other)
		{
			// Edges are compared only when the labels match. Both comparisons use the collection
			// type's == operator, unlike AnatomyCompassLabels, which calls Equals.
			if (_labels == other._labels)
			{
				return _edges == other._edges;
			}
			return false;
		}

		//
		// Summary:
		//     Equals operator
		//
		// Parameters:
		//   compassA:
		//     Compass A
		//
		//   compassB:
		//     Compass B
		//
		// Returns:
		//     True if both compasses are equal; otherwise, false.
		public static bool operator ==(AnatomyCompass compassA, AnatomyCompass compassB)
		{
			return compassA.Equals(compassB);
		}

		//
		// Summary:
		//     Not equal operator
		//
		// Parameters:
		//   compassA:
		//     Compass A
		//
		//   compassB:
		//     Compass B
		//
		// Returns:
		//     True if both compasses are not equal; otherwise, false.
		public static bool operator !=(AnatomyCompass compassA, AnatomyCompass compassB)
		{
			return !compassA.Equals(compassB);
		}

		//
		// Summary:
		//     Gets the hash code.
		//
		// Returns:
		//     Hash code.
		public override int GetHashCode()
		{
			// 521 is the hash of a default instance. Otherwise, for example, a label hash of 2 and
			// an edge hash of 3 give 17 + 38 + 69 = 124.
			if (_labels != null && _edges != null)
			{
				return 17 + 19 * ((object)_labels).GetHashCode() + 23 * ((object)_edges).GetHashCode();
			}
			return 521;
		}

		//
		// Summary:
		//     Gets the labels.
		//
		// Value:
		//     The labels.
		public ImmutableCollection<EquatableKeyValue<Bounds2, string>> Labels
		{
			get
			{
				// Falls back to Empty so a default instance never exposes null labels.
				if (_labels != null)
				{
					return _labels;
				}
				return ImmutableCollection<EquatableKeyValue<Bounds2, string>>.Empty;
			}
		}

		//
		// Summary:
		//     Gets the edges.
		//
		// Value:
		//     The edges.
		public ImmutableCollection<Line2> Edges
		{
			get
			{
				// Falls back to Empty so a default instance never exposes null edges.
				if (_edges != null)
				{
					return _edges;
				}
				return ImmutableCollection<Line2>.Empty;
			}
		}
	}
}
