/*
 * Handles a zoom-to-fit message by setting the zoom to the message's scale factor in absolute mode
 * and then centring the pan.
 */
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Framework.Transform;

namespace Valvaren.Hrs.Mpr.Control
{
    public class MprZoomToFitHandler
    {
        private readonly IZoomModeAndImageToViewMutator _zoomMutator;
        private readonly IPanMutator _panMutator;

        public MprZoomToFitHandler(IZoomModeAndImageToViewMutator zoomMutator, IPanMutator panMutator)
        {
            PreconditionHelper.CheckNotNull(zoomMutator, "zoomMutator");
            PreconditionHelper.CheckNotNull(panMutator, "panMutator");

            _zoomMutator = zoomMutator;
            _panMutator = panMutator;
        }

        public void HandleZoomToFit(ZoomToFitMessage message)
        {
            // The zoom is set first and the pan centred second. Both happen for every message,
            // with no filtering by source.
            _zoomMutator.SetZoom(message.ScaleFactor, ZoomMode.Absolute);
            _panMutator.CentreView();
        }
    }
}
