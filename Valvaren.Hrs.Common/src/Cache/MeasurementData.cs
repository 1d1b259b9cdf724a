/*
 * Renders the measurement domain's rectangle from the volume service as a 16-bit single-channel
 * pixel buffer for ROI measurements. Patient-to-volume is combined with the domain's
 * measurement-to-patient matrix and the product is inverted. That result is passed to RenderMpr
 * with the domain's width and height, the projection mode and the slab sampling. The returned
 * native buffer is copied into a managed byte array and disposed once obtained. Empty bounds or a
 * handled volume service failure yields no value instead of an exception.
 */
using System.Runtime.InteropServices;
using System.ServiceModel;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.PresentationModel.Services;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.DomainObjects.Protocol;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework;

namespace Valvaren.Hrs.Common.Cache
{
    public class MeasurementData : SimpleDerivedStateCache<ISimplePixelBuffer>
    {
        private readonly IReadOnlyState<MeasurementDomain> _measurementDomain;
        private readonly IReadOnlyState<Matrix44> _patientToVolume;
        private readonly IReadOnlyState<SlabSampling> _slabSampling;
        private readonly IReadOnlyState<ProjectionMode> _projectionMode;
        private readonly IRenderMprClient _volumeServices;
        /// <summary>
        /// Only registered as an input and not read in the computation, so a change to it alone
        /// triggers a new render.
        /// </summary>
        private readonly IReadOnlyState<int> _volumeDataCookie;

        public MeasurementData(
            IReadOnlyState<MeasurementDomain> measurementDomain,
            IReadOnlyState<Matrix44> patientToVolume,
            IReadOnlyState<SlabSampling> slabSampling, 
            IReadOnlyState<ProjectionMode> projectionMode,
            IRenderMprClient volumeServices,
            IReadOnlyState<int> volumeDataCookie)
        {
            _measurementDomain = measurementDomain;
            _patientToVolume = patientToVolume;
            _slabSampling = slabSampling;
            _projectionMode = projectionMode;
            _volumeServices = volumeServices;
            _volumeDataCookie = volumeDataCookie;
            AcceptInput("MeasurementDomain", _measurementDomain);
            AcceptInput("PatientToVolume", _patientToVolume);
            AcceptInput("SlabSampling", _slabSampling);
            AcceptInput("ProjectionMode", _projectionMode);
            AcceptInput("VolumeDataCookie", _volumeDataCookie);
        }

        /// <summary>
        /// Reads the domain's current matrix on each call, not the cached result.
        /// </summary>
        public Matrix44 MeasurementToPatient
        {
            get
            {
                return _measurementDomain.Value.MeasurementToPatient;
            }
        }

        protected override bool TryDoComputation(out ISimplePixelBuffer value)
        {
            // A zero width or height returns false with no buffer and makes no service call.
            if (_measurementDomain.Value.MeasurementBounds.Width == 0
                || _measurementDomain.Value.MeasurementBounds.Height == 0)
            {
                value = null;
                return false;
            }

            var volumeToMeasurement = _patientToVolume.Value.Multiply(_measurementDomain.Value.MeasurementToPatient).Invert();
            IBuffer<ushort> buffer = null;
            try
            {
                buffer = _volumeServices.RenderMpr(
                    _measurementDomain.Value.MeasurementBounds.Width,
                    _measurementDomain.Value.MeasurementBounds.Height,
                    volumeToMeasurement,
                    _projectionMode.Value,
                    _slabSampling.Value.SampleCount,
                    _slabSampling.Value.SampleSpacingVoxels);

                // Two bytes per 16-bit sample, so a 256 by 256 domain copies 131072 bytes from the
                // native buffer.
                var bytes = new byte[_measurementDomain.Value.MeasurementBounds.Width * _measurementDomain.Value.MeasurementBounds.Height * 2];
                Marshal.Copy(buffer.Pointer, bytes, 0, bytes.Length);

                const bool usesPhotometricInterpretationMonochrome1 = false;
                value = new PixelBuffer(
                    _measurementDomain.Value.MeasurementBounds.Width,
                    _measurementDomain.Value.MeasurementBounds.Height,
                    1, 2/*16bit*/,
                    usesPhotometricInterpretationMonochrome1,
                    bytes);
                return true;
            }
            catch( FaultException<VolumeServiceCallAbortedFault>)
            {
                value = null;
                return false;
            }
            catch(FaultException<VolumeServiceFault>)
            {
                value = null;
                return false;
            }
            catch(VolumeServiceAvailabilityException)
            {
                value = null;
                return false;
            }
            finally
            {
                // The native buffer is released after the copy or on failure; the PixelBuffer
                // holds its own byte array.
                if (buffer != null)
                {
                    buffer.Dispose();
                }
            }
        }
    }
}
