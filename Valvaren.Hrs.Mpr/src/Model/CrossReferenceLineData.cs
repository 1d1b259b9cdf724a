using System;

namespace Valvaren.Hrs.Mpr.Model
{
	/// <summary>
	/// Immutable struct for holding data for drawing cross-reference lines.
	/// </summary>
	/// <remarks>
	/// Because equality testing is very easy to get wrong in .NET,
	/// we've gone to the trouble of implementing a compliant Equals
	/// method for this struct, as well as the GetHashCode() method
	/// and == and != operators.  Note that since we are not planning
	/// on deriving from this struct, we did not implement the full
	/// IEqualityComparer&lt;T&gt; interface, though it would not
	/// be difficult to do so if circumstances change.
	/// </remarks>
	public struct CrossReferenceLineData : IEquatable<CrossReferenceLineData>
	{
		/// <summary>
		/// Assigned only in the constructor, so values stay fixed; default(CrossReferenceLineData)
		/// leaves _planeIdentifier null.
		/// </summary>
		Vector3 _intersectionStart;
		Vector3 _intersectionEnd;
		bool _currentPlane;
		string _planeIdentifier;

		public CrossReferenceLineData(Vector3 intersectionStart,
			Vector3 intersectionEnd, bool currentPlane, string planeIdentifier)
		{
			_intersectionStart = intersectionStart;
			_intersectionEnd = intersectionEnd;
			_currentPlane = currentPlane;
			_planeIdentifier = planeIdentifier;
		}

		#region Equality Support

		public override bool Equals(object obj)
		{
			// False for null or any other boxed type, so the unboxing cast never throws.
			return obj is CrossReferenceLineData && Equals((CrossReferenceLineData)obj);
		}

		public bool Equals(CrossReferenceLineData other)
		{
			// Identifiers compare ordinally and null-safely, so two null identifiers are equal and
			// case or culture never makes two lines equal.
			return _intersectionStart.Equals(other._intersectionStart) &&
				_intersectionEnd.Equals(other._intersectionEnd) &&
				_currentPlane.Equals(other._currentPlane) &&
				string.Equals(_planeIdentifier, other._planeIdentifier, StringComparison.Ordinal);
		}

		public static bool operator ==(CrossReferenceLineData first, CrossReferenceLineData second)
		{
			// Both operators route through Equals so the three comparisons cannot disagree.
			return first.Equals(second);
		}

		public static bool operator !=(CrossReferenceLineData first, CrossReferenceLineData second)
		{
			return !first.Equals(second);
		}

		/// <summary>
		/// Must agree with Equals: a null identifier adds 0, and string.GetHashCode hashes
		/// characters exactly as the ordinal comparison does.
		/// </summary>
		public override int GetHashCode()
		{
			// ReSharper disable once NonReadonlyFieldInGetHashCode ... These fields
			// never change, so the hash code will be the same.
			return 13 + _intersectionStart.GetHashCode() * 17 +
				// ReSharper disable once NonReadonlyFieldInGetHashCode ... These fields
				// never change, so the hash code will be the same.
				_intersectionEnd.GetHashCode() * 19 +
				// ReSharper disable once NonReadonlyFieldInGetHashCode ... These fields
				// never change, so the hash code will be the same.
				_currentPlane.GetHashCode() * 23 +
				// ReSharper disable once NonReadonlyFieldInGetHashCode ... These fields
				// never change, so the hash code will be the same.
				(_planeIdentifier == null ? 0 : _planeIdentifier.GetHashCode() * 29);
		}

		#endregion // Equality Support

		public Vector3 IntersectionStart { get { return _intersectionStart; } }
		public Vector3 IntersectionEnd { get { return _intersectionEnd; } }
		public bool CurrentPlane { get { return _currentPlane; } }
		public string PlaneIdentifier { get { return _planeIdentifier; } }
	}
}
