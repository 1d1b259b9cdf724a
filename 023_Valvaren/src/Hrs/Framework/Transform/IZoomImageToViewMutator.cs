/*
 * Declares setting the image-to-view zoom from one scale factor.
 */
namespace Valvaren.Hrs.Framework.Transform
{
    public interface IZoomImageToViewMutator
    {
        void SetZoom(double scaleFactor);
    }
}
