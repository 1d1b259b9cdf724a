/*
 * Declares a setter for the intersection point, together with a frame-of-reference transform
 * matrix.
 */
namespace Valvaren.Hrs.Framework.Transform
{
    public interface IIntersectionPointMutator
    {
        void SetIntersectionPoint(Vector3 intersectionPoint, Matrix44 frameOfReferenceTransform);
    }
}
