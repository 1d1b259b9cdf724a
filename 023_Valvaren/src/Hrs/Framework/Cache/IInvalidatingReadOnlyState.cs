using System.Diagnostics.CodeAnalysis;

namespace Valvaren.Hrs.Framework.Cache
{
	/// <summary>
	/// A state where it is understood that we just do not have a value for it at some
	/// moments.
	/// </summary>
	public interface IInvalidatingReadOnlyState<TValue> : IReadOnlyState<TValue>
	{
		/// <summary>
		/// A false result means no value is currently available, which is not the same as an error.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "This could never be implemented as a property since it is often invalid, so it requires additional handling.")]
		bool TryGetValue(out TValue value);
	}
}
