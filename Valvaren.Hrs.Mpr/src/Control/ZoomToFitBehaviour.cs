/*
 * Sends a zoom-to-fit request to one of two IZoomToFit implementations. It reads a boolean state
 * on every call, not once at construction, so a change to that state takes effect on the next
 * ZoomToFit.
 */
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Framework.Tools;
namespace Valvaren.Hrs.Mpr.Control
{
    public class ZoomToFitBehaviour : IZoomToFit
    {
        private readonly IReadOnlyState<bool> _enableZoomToFitAnatomy;
        private readonly IZoomToFit _zoomToFitImage;
        private readonly IZoomToFit _zoomToFitAnatomy;

        /// <summary>
        /// All three arguments are checked here, so ZoomToFit can use them without null checks.
        /// </summary>
        public ZoomToFitBehaviour(IReadOnlyState<bool> enableZoomToFitAnatomy, IZoomToFit zoomToFitImage, IZoomToFit zoomToFitAnatomy)
        {
            _enableZoomToFitAnatomy = PreconditionHelper.CheckNotNull(enableZoomToFitAnatomy, "enableZoomToFitAnatomy");
            _zoomToFitImage = PreconditionHelper.CheckNotNull(zoomToFitImage, "zoomToFitImage");
            _zoomToFitAnatomy = PreconditionHelper.CheckNotNull(zoomToFitAnatomy, "zoomToFitAnatomy");
        }

        public void ZoomToFit()
        {
            // When true, only the anatomy zoom runs and the image zoom is skipped.
            if (_enableZoomToFitAnatomy.Value)
            {
                _zoomToFitAnatomy.ZoomToFit();
                return;
            }
            _zoomToFitImage.ZoomToFit();
        }
    }
}
