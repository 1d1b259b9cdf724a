/*
 * Builds derived states whose values come from applying Matrix44 operations to the values of input
 * states: a transformed vector, a transformed size, or a chain of transforms joined into one.
 */
namespace Valvaren.Hrs.Common.Tools
{
    using System.Collections.Generic;
    using System.Linq;

    using Valvaren.Hrs.Framework;
    using Valvaren.Hrs.Framework.Cache;

    public static class TransformStateHelpers
    {
        public static IReadOnlyState<Vector3> Transform33(
            this IReadOnlyState<Matrix44> transformState,
            IReadOnlyState<Vector3> vectorState)
        {
            return DelegateDerivedState.Create(transformState, vectorState, (transform, vector) => transform.Transform33(vector));
        }

        public static IReadOnlyState<Size2> Transform33(
            IReadOnlyState<Matrix44> transformState,
            IReadOnlyState<Size2> sizeState)
        {
            return DelegateDerivedState.Create(transformState, sizeState, 
                (transform, size) =>
                {
                    // The size is turned into a rectangle, so the result is the extent of the
                    // transformed rectangle rather than a transformed vector.
                    var rectangle = new Bounds2(size);
                    var transformedRectangle = transform.Transform(rectangle);
                    return transformedRectangle.Dimensions;
                });
        }

        public static IReadOnlyState<Matrix44> ConnectSpaces(params IReadOnlyState<Matrix44>[] transforms)
        {
            return AggregateDerivedState.Create(ImmutableCollection.Create(transforms), ConnectSpaces);
        }

        private static Matrix44 ConnectSpaces(IEnumerable<Matrix44> transforms)
        {
            // Folds from left to right starting at Identity, so the matrices are connected in
            // argument order and an empty argument list yields Identity.
            return transforms.Aggregate(Matrix44.Identity, (accumulated, current) => Matrix44.ConnectSpaces(accumulated, current));
        }
    }
}
