/*
 * Declares setting the zoom from a scale factor combined with a ZoomMode.
 */
namespace Valvaren.Hrs.Framework.Transform
{
    public interface IZoomModeAndImageToViewMutator
    {
        void SetZoom(double scaleFactor, ZoomMode mode);
    }
}
