/*
 * Adjusts a view's stored zoom values. A view that has never been shown and is in RelativeToView
 * mode gets its image-to-view scale factor recomputed from its Zoom; in every other case the
 * stored factor is kept. The returned Zoom is always rebuilt from that factor through the second
 * function. The shown flag is set if either the stored flag or the current visibility state is
 * true.
 */
using System;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.Transform
{
    public class ViewToViewZoomScaleFactorTransform
    {
        private readonly IReadOnlyState<bool> _viewIsShown;
        private readonly Func<Zoom, double> _imageMMToViewMMFromZoom;
        private readonly Func<double, Zoom> _zoomFromImageMMToViewMM;

        public ViewToViewZoomScaleFactorTransform(Func<Zoom, double> imageMMToViewMMFromZoom,
                                                  Func<double, Zoom> zoomFromImageMMToViewMM,
                                                  IReadOnlyState<bool> viewIsShown)
        {
            imageMMToViewMMFromZoom.CheckNotNull("imageMMToViewMMFromZoom");
            zoomFromImageMMToViewMM.CheckNotNull("zoomFromImageMMToViewMM");
            viewIsShown.CheckNotNull("viewIsShown");

            _imageMMToViewMMFromZoom = imageMMToViewMMFromZoom;
            _zoomFromImageMMToViewMM = zoomFromImageMMToViewMM;
            _viewIsShown = viewIsShown;
        }

        public ZoomModeAndScaleFactorStateValues TransformZoomScaleFactors(ZoomModeAndScaleFactorStateValues zoomStateValues)
        {
            // Read at call time, so the result counts as shown once this view is shown, even if
            // the stored flag is false.
            var visible = zoomStateValues.ViewHasBeenShownOrHasMatchedAnatomyOfShownView || _viewIsShown.Value;
            // Example: a never-shown view in RelativeToView mode whose zoom function yields 1.5
            // gets 1.5 here, while a shown view keeps its stored factor, say 2.0, whatever its
            // mode.
            var transformedZoomFactor = TransformFromInvisibleToVisibleViewScaleFactor(zoomStateValues);
            var zoomFromTransformedZoomScaleFactor = GetZoomFromImageMMToViewMMScaleFactor(transformedZoomFactor);
            return new ZoomModeAndScaleFactorStateValues(visible, transformedZoomFactor, zoomFromTransformedZoomScaleFactor);
        }

        private double TransformFromInvisibleToVisibleViewScaleFactor(ZoomModeAndScaleFactorStateValues zoomStateValues)
        {
            var imageMMToViewMMScaleFactor = zoomStateValues.ImageMMToViewMMScaleFactor;
            // A view that has been shown, or has matched a shown view's anatomy, keeps the factor
            // it already had.
            if (!zoomStateValues.ViewHasBeenShownOrHasMatchedAnatomyOfShownView)
            {
                var zoomMode = zoomStateValues.ZoomModeAndScaleFactorFromModeToMonitorPixels.Mode;
                if (zoomMode == ZoomMode.RelativeToView)
                {
                    imageMMToViewMMScaleFactor = GetImageMMToViewMMScaleFactor(zoomStateValues.ZoomModeAndScaleFactorFromModeToMonitorPixels);
                }
            }
            return imageMMToViewMMScaleFactor;
        }

        private double GetImageMMToViewMMScaleFactor(Zoom zoom)
        {
            return _imageMMToViewMMFromZoom(zoom);
        }

        private Zoom GetZoomFromImageMMToViewMMScaleFactor(double imageMMToViewMMScaleFactor)
        {
            return _zoomFromImageMMToViewMM(imageMMToViewMMScaleFactor);
        }
    }
}
