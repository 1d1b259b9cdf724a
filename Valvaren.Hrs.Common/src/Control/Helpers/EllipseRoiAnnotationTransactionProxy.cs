namespace Valvaren.Hrs.Common.Control.Helpers
{
    using Valvaren.Hrs.Common.Cache;
    using Valvaren.Hrs.DomainObjects;
    using Valvaren.Hrs.DomainObjects.Annotations;
    using Valvaren.Hrs.Framework.Cache;
    using Valvaren.Hrs.Framework.Services;

    /// <summary>
    /// Provides a proxy to persist an <see cref="Valvaren.Hrs.DomainObjects.Annotations.EllipseROI"/> during a series of interactive changes applied
    /// by one or more <see cref="Valvaren.Hrs.Framework.Control.AnnotationControl"/>.
    /// </summary>
    public class EllipseRoiAnnotationTransactionProxy : AnnotationTransactionProxy<EllipseROI>
    {
        /// <summary>
        /// Construct a new instance of an <see cref="EllipseRoiAnnotationTransactionProxy"/>.
        /// </summary>
        /// <param name="annotation">The <see cref="IReadWriteState{Valvaren.Hrs.DomainObjects.Annotations.EllipseROI}"/> that is being proxied.</param>
        /// <param name="volumeToPatient">The <see cref="IReadOnlyState{Matrix44}"/> that describes the coordinate transformation from volume space to patient space.</param>
        /// <param name="patientToVolume">The <see cref="IReadOnlyState{Matrix44}"/> that describes the coordinate transformation from patient space to volume space.</param>
        /// <param name="rescaleSlopeAndIntercept">The <see cref="IReadOnlyState{RescaleSlopeAndIntercept}"/> that describes the rescale slope and intercept to use when calculating Hounsfield units</param>
        /// <param name="volumeServices">The <see cref="IRenderMprClient"/> that services should be requested from.</param>
        /// <param name="volumeDataCookie">The <see cref="IReadOnlyState{int}"/> that tracks the version of the volume data.</param>
        public EllipseRoiAnnotationTransactionProxy(IReadWriteState<EllipseROI> annotation, IReadOnlyState<Matrix44> volumeToPatient, IReadOnlyState<Matrix44> patientToVolume, IReadOnlyState<RescaleSlopeAndIntercept> rescaleSlopeAndIntercept, IRenderMprClient volumeServices, IReadOnlyState<int> volumeDataCookie)
            : base(annotation)
        {
            _ellipseRoiStatistics = new EllipseRoiAnnotationCalculation(volumeToPatient, patientToVolume, rescaleSlopeAndIntercept, volumeServices, volumeDataCookie);
        }

        /// <summary>
        /// Called when a series of interactive changes has been applied.
        /// </summary>
        public override void OnCompleteTransaction(bool annotationChangedThisTransaction)
        {
            // Statistics are only recalculated when the annotation actually changed, which avoids
            // a volume-service request for transactions that made no change.
            if (annotationChangedThisTransaction)
            {
                // A snapshot is taken before assigning Value, so every field copied below comes
                // from the same pre-transaction state.
                var ellipseROI = Value;

                // The proxy itself is passed in, so the calculation sees the edited geometry from
                // this transaction.
                EllipseRoiStatistics ellipseRoiStatistics = _ellipseRoiStatistics.EllipseStatistics(this);
                var roiStats = ellipseRoiStatistics.Value;

                // A new EllipseROI is built with the geometry and display settings unchanged and
                // only the statistics replaced. Missing statistics become 0, and a missing rescale
                // type becomes Arbitrary, so a value of 0 cannot be told apart from one that was
                // not computed.
                Value = new EllipseROI(ellipseROI.ShowMinMax,
                                            ellipseROI.ShowAverage,
                                            ellipseROI.ShowStandardDeviation,
                                            ellipseROI.ShowArea,
                                            ellipseROI.ShowPerimeter,
                                            ellipseROI.Center,
                                            ellipseROI.UpAxis,
                                            ellipseROI.AcrossAxis,
                                            ellipseROI.UpAxisMagnitude,
                                            ellipseROI.AcrossAxisMagnitude,
                                            roiStats.Min.HasValue ? roiStats.Min.Value : 0,
                                            roiStats.Max.HasValue ? roiStats.Max.Value : 0,
                                            roiStats.Avg.HasValue ? roiStats.Avg.Value : 0,
                                            roiStats.StdDev.HasValue ? roiStats.StdDev.Value : 0,
                                            roiStats.AreaMM2.HasValue ? roiStats.AreaMM2.Value : 0,
                                            roiStats.PerimeterMM.HasValue ? roiStats.PerimeterMM.Value : 0,
                                            roiStats.RescaleType.HasValue ? roiStats.RescaleType.Value : RescaleType.Unspecified,
                                            ellipseROI.Calibration,
                                            ellipseROI.Id,
                                            ellipseROI.Temporary,
                                            ellipseROI.AnnotationPlane,
                                            ellipseROI.AnchorPoint,
                                            ellipseROI.TextOffset,
                                            ellipseROI.Foreground,
                                            ellipseROI.FontSize,
                                            ellipseROI.Thickness,
                                            ellipseROI.PlacementContext);
            }
        }

        private EllipseRoiAnnotationCalculation _ellipseRoiStatistics;
    }
}
