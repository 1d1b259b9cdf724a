/*
 * Reacts to a view being selected by clearing the cross-reference planes; the message's contents
 * are not read.
 */
using System;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Message;

namespace Valvaren.Hrs.VR.Control
{
    public class VRViewSelectionHandler
    {
        private readonly ICrossReferencePlanesMutator _crossReferencePlanesMutator;

        public VRViewSelectionHandler(ICrossReferencePlanesMutator crossReferencePlanesMutator)
        {
            // Null is rejected at construction, so ViewSelected can use the mutator without a
            // check.
            if (crossReferencePlanesMutator == null)
                throw new ArgumentNullException("crossReferencePlanesMutator");

            _crossReferencePlanesMutator = crossReferencePlanesMutator;
        }

        public void ViewSelected(ViewSelectedMessage message)
        {
            _crossReferencePlanesMutator.ClearCrossReferencePlanes();
        }
    }
}
