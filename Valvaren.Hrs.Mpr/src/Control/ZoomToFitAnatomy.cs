/*
 * Computes a zoom and pan that fit an image sequence's worst-case anatomy into the view, and
 * applies them through zoom and pan mutators. The static Create builds a chain of derived states.
 * Anatomy bounds come from the sequence, falling back to the full image size when there are none,
 * and are transformed into image space. From there a scale factor is derived from their
 * dimensions, the view dimensions, erosion and pixels per mm, and the pan is the negated bounds
 * centre. The resulting delegate refreshes the anatomy bounds from the sequence on every call
 * before reading the derived values, and ZoomToFit applies them only when both are available.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Transform;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Mpr.Transform;
using Valvaren.Hrs.Common.Transform;

namespace Valvaren.Hrs.Mpr.Control
{
    public class ZoomToFitAnatomy : Common.Control.IZoomToFit
    {
        readonly IZoomImageToViewMutator _zoomMutator;
        readonly IPanMutator _imagePanMutator;
        readonly TryGetZoomAndPanToFitAnatomy _tryGetZoomAndPanToFitAnatomy;
        
        public ZoomToFitAnatomy(
            TryGetZoomAndPanToFitAnatomy tryGetZoomAndPanToFitAnatomy,
            IZoomImageToViewMutator zoomMutator,
            IPanMutator imagePanMutator)
        {
            _tryGetZoomAndPanToFitAnatomy = PreconditionHelper.CheckNotNull(tryGetZoomAndPanToFitAnatomy, "tryGetZoomAndPanToFitAnatomy");
            _zoomMutator = PreconditionHelper.CheckNotNull(zoomMutator, "zoomMutator");
            _imagePanMutator = PreconditionHelper.CheckNotNull(imagePanMutator, "imagePanMutator");
        }

        /// <summary>
        /// If the generator fails, neither zoom nor pan is changed. On success, zoom is set before
        /// pan.
        /// </summary>
        public void ZoomToFit()
        {
            double imageToViewScaleFactor;
            Vector2 imagePanInMM;
            if ( TryGetZoomAndPanToFitAnatomy(out imagePanInMM, out imageToViewScaleFactor) )
            {
                _zoomMutator.SetZoom(imageToViewScaleFactor);
                _imagePanMutator.SetImagePan(imagePanInMM);
            }
        }

        /// <summary>
        /// Returns a new instance that shares the generator and pan mutator; this instance is left
        /// unchanged.
        /// </summary>
        public ZoomToFitAnatomy WithZoomMutator(IZoomImageToViewMutator zoomMutator)
        {
            return new ZoomToFitAnatomy(_tryGetZoomAndPanToFitAnatomy, zoomMutator, _imagePanMutator);
        }

        public TryGetZoomAndPanToFitAnatomy TryGetZoomAndPanToFitAnatomy
        {
            get { return _tryGetZoomAndPanToFitAnatomy; }
        }

        #region ZoomPanFactory
        public static ZoomToFitAnatomy Create(
            ISequence volumeImageSequence, 
            IReadOnlyState<Matrix44> volumeMMToImageSpaceTransformState,
            SprTransformManager transformManager, 
            IReadOnlyState<double> pixelsPerMM, 
            IZoomImageToViewMutator zoomMutator, 
            IPanMutator imagePanMutator)
        {
            return new ZoomToFitAnatomy(                
                DeriveInputsAndCreateZoomPanGenerator(volumeImageSequence, transformManager, volumeMMToImageSpaceTransformState, pixelsPerMM),
                zoomMutator,
                imagePanMutator);
        }

        private static TryGetZoomAndPanToFitAnatomy DeriveInputsAndCreateZoomPanGenerator(
            ISequence volumeImageSequence,
            SprTransformManager transformManager,
            IReadOnlyState<Matrix44> volumeMMToImageSpaceTransformState,
            IReadOnlyState<double> pixelsPerMMState
            )
        {
            PreconditionHelper.CheckNotNull(volumeImageSequence, "volumeImageSequence");
            PreconditionHelper.CheckNotNull(transformManager, "transformManager");
            PreconditionHelper.CheckNotNull(volumeMMToImageSpaceTransformState, "volumeMMToImageSpaceTransformState");
            PreconditionHelper.CheckNotNull(pixelsPerMMState, "pixelsPerMMState");

            // This single cache object both feeds the derived chain and is captured by the
            // generator, so its CaptureValue refreshes the values the chain reads.
            var anatomySizeInMMState = new WorstCaseAnatomyImageBoundsFromSequence(volumeImageSequence);
            IInvalidatingReadOnlyState<double> rotatedAnatomyToViewScaleFactorState;
            IInvalidatingReadOnlyState<Vector2> imageCenterToWorstCaseAnatomyCenterState;
            CreateZoomAndPanGeneratorInputs(
                anatomySizeInMMState,
                transformManager,
                volumeMMToImageSpaceTransformState,
                pixelsPerMMState,
                out rotatedAnatomyToViewScaleFactorState,
                out imageCenterToWorstCaseAnatomyCenterState);
            return CreateZoomAndPanGenerator(anatomySizeInMMState, imageCenterToWorstCaseAnatomyCenterState, rotatedAnatomyToViewScaleFactorState);
        }

        static void CreateZoomAndPanGeneratorInputs(
            IInvalidatingReadOnlyState<Bounds2> worstCaseAnatomyImageBoundsState,
            SprTransformManager transformManager,
            IReadOnlyState<Matrix44> volumeMMToImageSpaceTransformState,
            IReadOnlyState<double> pixelsPerMMState,
            out IInvalidatingReadOnlyState<double> rotatedAnatomyToViewScaleFactorState,
            out IInvalidatingReadOnlyState<Vector2> panFromImageCentreToRotatedAnatomyCentreState)
        {
            var defaultToFullImageBounds = CreateDefaultToFullImageBoundsState(worstCaseAnatomyImageBoundsState, transformManager.ImageSizeInMM);
            var anatomyImageBoundsState = CreateAnatomyBoundsInImageSpaceState(defaultToFullImageBounds, volumeMMToImageSpaceTransformState);
            rotatedAnatomyToViewScaleFactorState = CreateImageBoundsToViewScaleFactorState(transformManager, pixelsPerMMState, anatomyImageBoundsState);
            // The pan is the negated centre of the image-space bounds; for example, a centre at
            // (10, -4) gives a pan of (-10, 4).
            panFromImageCentreToRotatedAnatomyCentreState = anatomyImageBoundsState.Derived(o => -o.Center);
        }

        static TryGetZoomAndPanToFitAnatomy CreateZoomAndPanGenerator(WorstCaseAnatomyImageBoundsFromSequence worstCaseAnatomyImageBoundsState, IInvalidatingReadOnlyState<Vector2> panFromImageCentreToRotatedAnatomyCentreState, IInvalidatingReadOnlyState<double> rotatedAnatomyToViewScaleFactorState)
        {
            return (out Vector2 imagePanInMM, out double imageToViewScaleFactor) =>
            {
                // Capturing first makes the derived states see the sequence's current worst-case
                // anatomy. The outputs are set to defaults so they hold a zero pan and a zero
                // scale factor on failure.
                worstCaseAnatomyImageBoundsState.CaptureValue();
                imagePanInMM = default(Vector2);
                imageToViewScaleFactor = 0d;
                Vector2 pan;
                double scaleFactor;
                // Both values must be obtainable. If the pan succeeds but the scale factor does
                // not, the outputs keep their defaults and the result is false.
                if ( panFromImageCentreToRotatedAnatomyCentreState.TryGetValue(out pan) &&
                     rotatedAnatomyToViewScaleFactorState.TryGetValue(out scaleFactor) )
                {
                    imagePanInMM = pan;
                    imageToViewScaleFactor = scaleFactor;
                    return true;
                }
                return false;
            };
        }

        static IReadOnlyState<Bounds2> CreateDefaultToFullImageBoundsState(IInvalidatingReadOnlyState<Bounds2> worstCaseAnatomyBoundsState, IReadOnlyState<Size2> imageSizeInMM)
        {
            // While the anatomy cache is invalid, because the sequence had no worst-case anatomy,
            // the bounds are built from the whole image size in mm.
            return worstCaseAnatomyBoundsState.StateValueIfInvalid(imageSizeInMM.Derived(o => new Bounds2(o)));
        }

        static IReadOnlyState<Bounds2> CreateAnatomyBoundsInImageSpaceState(
            IReadOnlyState<Bounds2> anatomyBoundsState,
            IReadOnlyState<Matrix44> transformState)
        {
            // Recomputed whenever either the bounds or the volume-to-image transform changes, by
            // applying the transform to the bounds.
            return DelegateDerivedState.Create(
                anatomyBoundsState,
                transformState,
                (anatomyBounds,transform) => transform.Transform(anatomyBounds));
        }

        static IInvalidatingReadOnlyState<double> CreateImageBoundsToViewScaleFactorState(
            TransformManager transformManager,
            IReadOnlyState<double> pixelsPerMM, 
            IReadOnlyState<Bounds2> anatomyBoundsInMMState)
        {
            // The relative-to-view scale factor uses only the bounds' dimensions; the pan is
            // derived separately from their centre.
            return new ImageToViewScaleFactor(
                new ScaleFactorFromImageMMToRelativeToViewZoomMode(
                    transformManager.ViewDimensions,
                    anatomyBoundsInMMState.Derived(o => o.Dimensions),
                    transformManager.ImageErosionInRelativeToViewZoomMode
                ),
                pixelsPerMM);
        }

        /// <summary>
        /// Caches nullable anatomy bounds captured from the sequence. A null capture makes the
        /// computation fail, which marks the state invalid for the fallback above.
        /// </summary>
        class WorstCaseAnatomyImageBoundsFromSequence : SimpleDerivedStateCache<Bounds2>
        {
            readonly IPrimaryState<Bounds2?> _worstCaseAnatomyBoundsState;
            readonly ISequence _volumeImageSequence;

            public WorstCaseAnatomyImageBoundsFromSequence(ISequence volumeImageSequence)
            {
                _volumeImageSequence = volumeImageSequence;
                _worstCaseAnatomyBoundsState = new PrimaryState<Bounds2?>();
                AcceptInput( "WorstCaseAnatomyBoundsState", _worstCaseAnatomyBoundsState );
            }

            /// <summary>
            /// The stored value changes only when this is called, so the bounds stay as last
            /// captured until the generator runs again.
            /// </summary>
            public void CaptureValue()
            {
                Bounds2 worstCaseAnatomyBounds;
                if(_volumeImageSequence.TryGetWorstCaseMGAnatomy(out worstCaseAnatomyBounds))
                    _worstCaseAnatomyBoundsState.Value = worstCaseAnatomyBounds;
                else
                    _worstCaseAnatomyBoundsState.Value = null;
            }

            /// <summary>
            /// A null capture returns false with a default value, and a present capture returns
            /// true with those bounds.
            /// </summary>
            protected override bool TryDoComputation(out Bounds2 value)
            {
                Bounds2? worstCaseAnatomy = _worstCaseAnatomyBoundsState.Value;
                value = worstCaseAnatomy.GetValueOrDefault();
                return worstCaseAnatomy != null;
            }
        }
        #endregion
    }
}
