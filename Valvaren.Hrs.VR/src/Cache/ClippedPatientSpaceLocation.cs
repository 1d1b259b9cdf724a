/*
 * Produces a copy of an input patient-space location whose point is kept inside volume-space
 * clipping bounds. The point is mapped into volume space with the patient-to-volume matrix, passed
 * through the bounds' Clamp, and mapped back with that matrix's inverse. WithLocation keeps the
 * other properties of the input location. A null input location yields null.
 */
using System;

using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.VR.Cache
{
    public class ClippedPatientSpaceLocation : DerivedStateCache<PatientSpaceLocation>
    {
        private readonly IReadOnlyState<PatientSpaceLocation> _patientSpaceLocation;
        private readonly IReadOnlyState<Bounds3> _volumeSpaceClippingBounds;
        private readonly IReadOnlyState<Matrix44> _patientToVolume;

        public ClippedPatientSpaceLocation(IReadOnlyState<PatientSpaceLocation> patientSpaceLocation,
            IReadOnlyState<Bounds3> volumeSpaceClippingBounds, IReadOnlyState<Matrix44> patientToVolume)
        {
            if (patientSpaceLocation == null)
            {
                throw new ArgumentNullException("patientSpaceLocation");
            }
            if (volumeSpaceClippingBounds == null)
            {
                throw new ArgumentNullException("volumeSpaceClippingBounds");
            }
            if (patientToVolume == null)
            {
                throw new ArgumentNullException("patientToVolume");
            }

            _patientSpaceLocation = patientSpaceLocation;
            _volumeSpaceClippingBounds = volumeSpaceClippingBounds;
            _patientToVolume = patientToVolume;

            // All three states are registered as named inputs of the cache, matching the three
            // values read in TryDoComputation.
            AcceptInput("PatientSpaceLocation", _patientSpaceLocation);
            AcceptInput("VolumeSpaceClippingBounds", _volumeSpaceClippingBounds);
            AcceptInput("PatientToVolume", _patientToVolume);
        }

        protected override bool TryDoComputation(IAborter aborter, Resolution resolution, bool freshStart, out PatientSpaceLocation value)
        {
            // A null location short-circuits to null, and the computation still reports success;
            // the matrix and bounds are not read in that case.
            if (_patientSpaceLocation.Value == null)
            {
                value = null;
            }
            else
            {
                // After this transform the point is in volume space, which is where the clipping
                // bounds apply.
                var patientSpaceLocation = _patientToVolume.Value.Transform(_patientSpaceLocation.Value.Location);
                var volumeSpaceLocation = _volumeSpaceClippingBounds.Value.Clamp(patientSpaceLocation);
                // Mapping back uses the inverse of the same matrix, so a point that Clamp leaves
                // unchanged returns to its original location, up to floating-point error.
                value = _patientSpaceLocation.Value.WithLocation(_patientToVolume.Value.Invert().Transform(volumeSpaceLocation));
            }
            return true;
        }
    }
}
