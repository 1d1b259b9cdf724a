/*
 * Adapts a two-argument zoom mutator to the single-argument IZoomImageToViewMutator by fixing the
 * zoom mode at construction, so every SetZoom passes its scale factor along with that one mode.
 */
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;

namespace Valvaren.Hrs.Mpr.Transform
{ 
    public class ZoomImageToViewInZoomModeMutator : IZoomImageToViewMutator
    {
        private readonly IZoomModeAndImageToViewMutator _zoomMutator;
        private readonly ZoomMode _zoomMode;
        public ZoomImageToViewInZoomModeMutator(IZoomModeAndImageToViewMutator zoomMutator, ZoomMode zoomMode)
        {
            _zoomMutator = zoomMutator.CheckNotNull("zoomMutator");
            _zoomMode = zoomMode;
        }

        public void SetZoom(double scaleFactor)
        {
            _zoomMutator.SetZoom(scaleFactor, _zoomMode);
        }
    }
}
