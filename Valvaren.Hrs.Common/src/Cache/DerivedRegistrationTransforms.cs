using System.Collections.Generic;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// The frames of reference this one is registered to, by id, each with the transform from this
    /// frame to it; this frame itself is always there, with the identity. Recomputed when the
    /// frame's registration context changes.
    /// </summary>
    public class DerivedRegistrationTransforms : SimpleDerivedStateCache<ImmutableDictionary<string, Matrix44>>
    {
        private readonly IFrameOfReference _frameOfReference;
        private readonly IReadOnlyState<IRegistrationContext> _registrationContext;

        public DerivedRegistrationTransforms(IFrameOfReference frameOfReference)
        {
            _frameOfReference = PreconditionHelper.CheckNotNull(frameOfReference, "frameOfReference");
            _registrationContext = StateAdapters.RegistrationContextFromFrameOfReference(frameOfReference);

            AcceptInput("RegistrationContext", _registrationContext);
        }

        protected override ImmutableDictionary<string, Matrix44> DoComputation()
        {
            var transforms = new Dictionary<string, Matrix44> { { _frameOfReference.ID, Matrix44.Identity } };
            var registrationContext = _registrationContext.Value;
            if (registrationContext != null)
            {
                foreach (var other in registrationContext.FramesOfReference)
                {
                    Matrix44 transform;
                    if (other != null && other.ID != _frameOfReference.ID && _frameOfReference.TryGetTransformTo(other, out transform))
                    {
                        transforms[other.ID] = transform;
                    }
                }
            }

            return new ImmutableDictionary<string, Matrix44>(transforms);
        }
    }
}
