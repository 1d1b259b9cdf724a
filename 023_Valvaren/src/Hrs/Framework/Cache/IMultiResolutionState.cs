using System.ComponentModel;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// A state that can be queried at a certain resolution.
    /// </summary>
    /// <remarks>Down-the-pipeline code should not presume to know anything about resolution -
    /// rather this should be handled from this layer and above.</remarks>
    public interface IMultiResolutionState : IState, INotifyPropertyChanged
	{
        /// <summary>
        /// Default resolution for this state - i.e. the closest match that will be served
        /// without further update work.
        /// </summary>
        Resolution DefaultResolution { get; }

		/// <summary>
		/// A number per resolution that lets callers tell whether the value at that resolution has
		/// changed.
		/// </summary>
		long SerialNumberForResolution(Resolution resolution);
    }
}
