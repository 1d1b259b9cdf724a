/*
 * Builds ellipse region-of-interest statistics by chaining new objects on every call. A
 * measurement domain comes from the volume-to-patient transform and the annotation. A rasterized
 * ellipse covers that domain, measurement data is sampled through the volume service, and a
 * histogram combines the samples with the raster. The result is wrapped together with the rescale
 * slope and intercept. The transforms, rescale state, volume client and data cookie are stored
 * once and shared by every chain.
 */
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;

namespace Valvaren.Hrs.Common.Control
{
    public class EllipseRoiAnnotationCalculation
    {
        private readonly IReadOnlyState<Matrix44> _volumeToPatient;
        private readonly IReadOnlyState<Matrix44> _patientToVolume;
        private readonly IReadOnlyState<RescaleSlopeAndIntercept> _rescaleSlopeAndIntercept;
        private readonly IRenderMprClient _volumeServices;
        private readonly IReadOnlyState<int> _volumeDataCookie;
        /// <summary>
        /// Fixed default slab and projection mode held as states so MeasurementData receives them
        /// like its other state inputs. They are exposed only as read-only states and are never
        /// changed here.
        /// </summary>
        private readonly IReadOnlyState<SlabSampling> _defaultSlab = new ReadWriteState<SlabSampling>(new SlabSampling(1, 0));
        private readonly IReadOnlyState<ProjectionMode> _defaultProjectionMode = new ReadWriteState<ProjectionMode>(ProjectionMode.Average);

        public EllipseRoiAnnotationCalculation(IReadOnlyState<Matrix44> volumeToPatient, IReadOnlyState<Matrix44> patientToVolume, IReadOnlyState<RescaleSlopeAndIntercept> rescaleSlopeAndIntercept, IRenderMprClient volumeServices, IReadOnlyState<int> volumeDataCookie)
        {
            _volumeToPatient = volumeToPatient;
            _patientToVolume = patientToVolume;
            _rescaleSlopeAndIntercept = rescaleSlopeAndIntercept;
            _volumeServices = volumeServices;
            _volumeDataCookie = volumeDataCookie;
        }


        /// <summary>
        /// The annotation state itself, not a snapshot of its value, is handed to the domain,
        /// raster and statistics objects.
        /// </summary>
        public EllipseRoiStatistics EllipseStatistics(IReadOnlyState<EllipseROI> annotation)
        {
            IReadOnlyState<MeasurementDomain> measurementDomain = new EllipseMeasurementDomain(_volumeToPatient, annotation);
            RasterizedEllipse rasterizedEllipse = new RasterizedEllipse(measurementDomain, annotation);
            MeasurementData enclosedMeasurementData = new MeasurementData(measurementDomain, _patientToVolume, _defaultSlab, _defaultProjectionMode, _volumeServices, _volumeDataCookie);
            Histogram histogram = new Histogram(enclosedMeasurementData, rasterizedEllipse);
            
            return new EllipseRoiStatistics(histogram, annotation, _rescaleSlopeAndIntercept);
        }
    }
}
