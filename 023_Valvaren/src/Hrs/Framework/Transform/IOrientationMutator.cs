/*
 * Declares a setter for view orientation as a matrix, plus a frame-of-reference transform.
 */
namespace Valvaren.Hrs.Framework.Transform
{
    public interface IOrientationMutator
    {
        void SetOrientation(Matrix44 orientation, Matrix44 frameOfReferenceTransform);
    }
}
