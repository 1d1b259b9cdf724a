/*
 * Provides read-only state holding the matrix that maps between two transform spaces, looked up by
 * source and target space ids.
 */
using Valvaren.Hrs.Framework.Model.Control;

namespace Valvaren.Hrs.Framework.Transform
{
    public interface ITransforms
    {
        IReadOnlyState<Matrix44> GetTransform(
            TransformSpaceId fromSpace,
            TransformSpaceId toSpace);
    }
}
