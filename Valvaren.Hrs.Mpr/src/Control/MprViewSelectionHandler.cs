/*
 * Recomputes an MPR view's cross-reference planes whenever a view-selected message is handled.
 */
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Message;

namespace Valvaren.Hrs.Mpr.Control
{
    /// <summary>
    /// Keeps view selection responsibilities out of the Mpr view.
    /// </summary>
    public class MprViewSelectionHandler
    {
        /// <summary>
        /// The only dependency must be non-null.
        /// </summary>
        public MprViewSelectionHandler(ICrossReferencePlanesMutator crossReferencePlanesMutator)
        {
            if (crossReferencePlanesMutator == null)
            {
                throw new System.ArgumentNullException("crossReferencePlanesMutator");
            }
            _crossReferencePlanesMutator = crossReferencePlanesMutator;
        }

        /// <summary>
        /// The message content is not read, so every selection triggers a recompute.
        /// </summary>
        public void ViewSelected(ViewSelectedMessage message)
        {
            _crossReferencePlanesMutator.SetCrossReferencePlanes();
        }

        private readonly ICrossReferencePlanesMutator _crossReferencePlanesMutator;
    }
}
