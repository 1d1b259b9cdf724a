namespace Valvaren.Hrs.Framework.Cache
{
	/// <summary> 
	/// Default equality comparer for derived states 
	/// </summary> 
	/// <typeparam name="TValue"><see cref="System.Type"/> of instances to compare as a singleton.</typeparam>
	public class StateValueEqualityComparer<TValue> : StateValueEqualityComparerBase<TValue>
	{
		private static StateValueEqualityComparer<TValue> _instance;

		/// <summary>
		/// Determines whether the specified objects are equal.
		/// </summary>
		/// <param name="x">The first object of type <typeparamref name="TValue"/> to compare.</param>
		/// <param name="y">The second object of type <typeparamref name="TValue"/> to compare.</param>
		/// <returns>Returns true if the specified objects are equal; otherwise, false.</returns>
		public override bool Equals(TValue x, TValue y)
		{
			// Two nulls are unequal here, so a null value compared with a null value always counts
			// as a change.
			return x != null && y != null && x.Equals(y);
		}

		/// <summary>
		/// Returns a hash code for the specified object.
		/// </summary>
		/// <param name="obj">The <see cref="T:System.Object"/> for which a hash code is to be returned.</param>
		/// <returns>A hash code for the specified object.</returns>
		/// <exception cref="T:System.ArgumentNullException">The type of <paramref name="obj"/> is a reference type and <paramref name="obj"/> is null.</exception>
		public override int GetHashCode(TValue obj)
		{
			// Throws NullReferenceException for a null reference-type value.
			return obj.GetHashCode();
		}

		/// <summary> 
		/// Returns an instance of <see cref="StateValueEqualityComparer{TValue}"/>
		/// </summary> 
		public static StateValueEqualityComparer<TValue> Instance
		{
			get
			{
				// The lazy creation is not locked, so racing threads can create more than one
				// instance; any of them behaves the same.
				return _instance ?? (_instance = new StateValueEqualityComparer<TValue>());
			}
		}

		private StateValueEqualityComparer()
		{
		}
	}
}
