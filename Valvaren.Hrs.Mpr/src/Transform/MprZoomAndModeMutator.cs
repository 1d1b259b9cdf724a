/*
 * Sets MPR zoom in two steps. The wrapped IMprZoomMutator applies the zoom state values, then the
 * zoom-mode mutator receives the current image-to-view scale together with the mode taken from
 * those values.
 */
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Transform;
namespace Valvaren.Hrs.Mpr.Transform
{
    public class MprZoomAndModeMutator : IMprZoomMutator
    {
        private readonly IMprZoomMutator _mprZoomMutator;
        private readonly IReadOnlyState<double> _imageMMToViewMM;
        private readonly IZoomModeAndImageToViewMutator _zoomModeMutator;

        public MprZoomAndModeMutator(IMprZoomMutator mprZoomMutator,
                                     IReadOnlyState<double> imageMMToViewMM,
                                     IZoomModeAndImageToViewMutator zoomModeMutator)
        {
            _mprZoomMutator = mprZoomMutator;
            _imageMMToViewMM = imageMMToViewMM;
            _zoomModeMutator = zoomModeMutator;
        }

        public void SetZoom(ZoomModeAndScaleFactorStateValues zoomStateValues)
        {
            _mprZoomMutator.SetZoom(zoomStateValues);
            // The scale is read after the first call returns, so it reflects whatever that call
            // left in the image-to-view state.
            _zoomModeMutator.SetZoom(_imageMMToViewMM.Value, zoomStateValues.ZoomModeAndScaleFactorFromModeToMonitorPixels.Mode);
        }
    }
}
