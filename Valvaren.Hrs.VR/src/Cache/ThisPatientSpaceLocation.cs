/*
 * Maps a patient-space location from another frame of reference into this one, using registration
 * matrices keyed by frame-of-reference ID. The matrix stored for the incoming location's frame is
 * inverted and applied to its point, and the result is tagged with this frame. A null incoming
 * location, or a frame with no stored matrix, yields null; the computation reports success either
 * way.
 */
using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.VR.Cache
{
    public class ThisPatientSpaceLocation : DerivedStateCache<PatientSpaceLocation>
    {
        private readonly IReadOnlyState<PatientSpaceLocation> _thatPatientSpaceLocation;
        /// <summary>
        /// This frame is a fixed value rather than a state, so it is not registered as an input.
        /// </summary>
        private readonly IFrameOfReference _thisFrameOfReference;
        private readonly IReadOnlyState<ImmutableDictionary<string, Matrix44>> _registrationTransforms;

        public ThisPatientSpaceLocation(IReadOnlyState<PatientSpaceLocation> thatPatientSpaceLocation,
            IFrameOfReference thisFrameOfReference,
            IReadOnlyState<ImmutableDictionary<string, Matrix44>> registrationTransforms)
        {
            if (thatPatientSpaceLocation == null)
            {
                throw new ArgumentNullException("thatPatientSpaceLocation");
            }
            if (thisFrameOfReference == null)
            {
                throw new ArgumentNullException("thisFrameOfReference");
            }
            if (registrationTransforms == null)
            {
                throw new ArgumentNullException("registrationTransforms");
            }

            _thatPatientSpaceLocation = thatPatientSpaceLocation;
            _thisFrameOfReference = thisFrameOfReference;
            _registrationTransforms = registrationTransforms;

            AcceptInput("ThatPatientSpaceLocation", _thatPatientSpaceLocation);
            AcceptInput("RegistrationTransforms", _registrationTransforms);
        }

        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out PatientSpaceLocation value)
        {
            if (_thatPatientSpaceLocation.Value == null)
            {
                value = null;
            }
            else
            {
                Matrix44 transform;
                // The lookup uses the incoming location's frame ID. A location that is already in
                // this frame also becomes null unless the dictionary has an entry for that frame's
                // own ID.
                if (_registrationTransforms.Value.TryGetValue(_thatPatientSpaceLocation.Value.FrameOfReference.ID, out transform))
                {
                    var thatPatientSpaceLocation = _thatPatientSpaceLocation.Value.Location;
                    // Because the inverse maps the incoming frame into this one, each stored
                    // matrix maps this frame's coordinates into the keyed frame.
                    var thisPatientSpaceLocation = transform.Invert().Transform(thatPatientSpaceLocation);
                    value = new PatientSpaceLocation(_thisFrameOfReference, thisPatientSpaceLocation);
                }
                else
                {
                    // This is how we indicate lack of spatial registration.
                    value = null;
                }
            }

            return true;
        }
    }
}
