/*
 * Applies an oblique-angle change from a SetObliqueAngleMessage to this view. The message's frame
 * of reference id selects a registration transform from a shared dictionary state. The oblique
 * mutator then receives that transform with the message's patient rotation, view orientation and
 * view rotation. Two message filters then decide, from the message source, whether to also request
 * full update resolution and whether to set cross-reference planes.
 */
using System;
using System.Collections.Immutable;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Update;
using Valvaren.Hrs.Mpr.Message;
using Valvaren.Hrs.Mpr.Transform;

namespace Valvaren.Hrs.Mpr.Control
{
    public class ObliqueHandler
    {
        private readonly IMessageFilter _thisViewMessageFilter;
        private readonly IMessageFilter _thisGroupMessageFilter;

        private IReadOnlyState<ImmutableDictionary<string, Matrix44>> _registrationTransforms;

        private IObliqueMutator _obliqueMutator;
        private IUpdateResolutionMutator _updateResolutionMutator;
        private ICrossReferencePlanesMutator _crossReferencePlanesMutator;

        public ObliqueHandler(IMessageFilter thisViewMessageFilter,
                              IMessageFilter thisGroupMessageFilter,
                              IReadOnlyState<ImmutableDictionary<string, Matrix44>> registrationTransforms,
                              IObliqueMutator obliqueMutator,
                              IUpdateResolutionMutator updateResolutionMutator,
                              ICrossReferencePlanesMutator crossReferencePlanesMutator)
        {
            // All six dependencies are required. They are checked in parameter order, and the
            // first null one throws ArgumentNullException naming it.
            if(thisViewMessageFilter == null)
            {
                throw new ArgumentNullException("thisViewMessageFilter");
            }
            if(thisGroupMessageFilter == null)
            {
                throw new ArgumentNullException("thisGroupMessageFilter");
            }
            if(registrationTransforms == null)
            {
                throw new ArgumentNullException("registrationTransforms");
            }
            if(obliqueMutator == null)
            {
                throw new ArgumentNullException("obliqueMutator");
            }
            if(updateResolutionMutator == null)
            {
                throw new ArgumentNullException("updateResolutionMutator");
            }
            if(crossReferencePlanesMutator == null)
            {
                throw new ArgumentNullException("crossReferencePlanesMutator");
            }

            _thisViewMessageFilter = thisViewMessageFilter;
            _thisGroupMessageFilter = thisGroupMessageFilter;

            _registrationTransforms = registrationTransforms;

            _obliqueMutator = obliqueMutator;
            _updateResolutionMutator = updateResolutionMutator;
            _crossReferencePlanesMutator = crossReferencePlanesMutator;
        }

        public void HandleSetOblique(SetObliqueAngleMessage message)
        {
            Matrix44 registrationTransform;
            // The dictionary is read at call time. A frame of reference with no registration
            // transform makes the whole message do nothing, so no resolution or cross-reference
            // change follows either.
            if(_registrationTransforms.Value.TryGetValue(message.FrameOfReferenceId, out registrationTransform))
            {
                _obliqueMutator.SetOblique(message.PatientRotation,
                                           registrationTransform,
                                           message.ViewOrientation,
                                           message.ViewRotation);

                // The two filter checks are independent and run only after the oblique is set. A
                // source accepted by both triggers both actions, and one accepted by neither still
                // gets the oblique change.
                if(_thisGroupMessageFilter.AcceptMessage(message.Source))
                {
                    _updateResolutionMutator.SetUpdateResolution(Resolution.Full);
                }
                if(_thisViewMessageFilter.AcceptMessage(message.Source))
                {
                    _crossReferencePlanesMutator.SetCrossReferencePlanes();
                }
            }
        }
    }
}
