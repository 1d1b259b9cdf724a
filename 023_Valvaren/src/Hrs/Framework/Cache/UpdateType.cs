namespace Valvaren.Hrs.Framework.Cache
{
	/// <summary>
	/// Type of updates provided by a derived state.
	/// </summary>
	public enum UpdateType
	{
		/// <summary>
		/// Valid only at exact resolution specified when an update is performed.
		/// </summary>
		ValidOnlyAtExactResolution,

		/// <summary>
		/// Valid for update requests at the same or higher resolution than the one specified.
		/// </summary>
		ValidAtExactResolutionOrHigher,

		/// <summary>
		/// It is not possible to cache above a certain level.
		/// </summary>
		/// <remarks>
		/// For example, rendering maximum intensity projections.
		/// Used for any state that we might not cache above the default resolution.
		/// </remarks>
		SingleResolutionOnly
	}
}
