/*
 * Declares setting the image pan as a vector, or recentring the view.
 */
namespace Valvaren.Hrs.Framework.Transform
{
    public interface IPanMutator
    {
        void SetImagePan(Vector3 pan);
        void CentreView();
    }
}
