using System.Collections.Generic;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Cache
{
    /// <summary>
    /// A derived state that has constant parent states (or bulk-modified superstate, in which case
    /// the participants in the group are viewed as the parents).
    /// </summary>
    public interface IDerivedState : IMultiResolutionState
	{
		/// <summary>
		/// Type of updates provided.
		/// </summary>
		UpdateType UpdateType { get; }

		/// <summary>
		/// Input states to this one, i.e. those whose value property is called before updating
		/// RenderData in compute.
		/// </summary>
		/// <value>The inputs.</value>
		IEnumerable<Reference<IState>> Inputs { get; }

		/// <summary>
		/// Gets the estimated update time for a given resolution. Units are arbitrary, but should
        /// be as close to seconds as possible.
        /// </summary>
		double GetEstimatedUpdateTime(Resolution resolution);
		
		/// <summary>
        /// Gets an ordered set of Resolutions to compute this state at.
        /// </summary>
        IEnumerable<Resolution> GetResolutionEnumerator(bool lowestResolutionFirst);

        /// <summary>
        /// Is the cache invalid for these criteria? Consults parents.
        /// </summary>
        bool DoesResolutionNeedUpdate(Resolution resolution);

		/// <summary>
		/// Update at a certain zoom level.
		/// </summary>
		/// <remarks>
		/// Provies a strategy to calculate/process the underlying data    
		/// </remarks>
		/// <param name="aborter">The update can be aborted by setting the Abort flag.</param>
		/// <param name="resolution">Resolution to update at.</param>
		/// <param name="updatedResolution">
		/// What resolution the update ran at. (may be different from the requested one?)
		/// </param>
		StatusCode Update(IAborter aborter, Resolution resolution, out Resolution updatedResolution);
	}
}
