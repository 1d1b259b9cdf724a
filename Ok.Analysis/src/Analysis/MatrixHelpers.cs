using System;
using Ok.Primitives;

namespace Ok.Analysis
{
    /// <summary>
    /// Vector operations the analysis transforms use.
    /// </summary>
    internal static class VectorHelpers
    {
        /// <summary>
        /// The vector scaled to length 1 (a zero vector stays zero).
        /// </summary>
        public static Vector3 Normalize(Vector3 vector)
        {
            double length = Math.Sqrt(vector.X * vector.X + vector.Y * vector.Y + vector.Z * vector.Z);
            return length == 0 ? vector : new Vector3(vector.X / length, vector.Y / length, vector.Z / length);
        }
    }

    /// <summary>
    /// Builds the 4x4 transforms (column vectors: p' = M p) of the analysis image stack.
    /// </summary>
    internal static class MatrixHelpers
    {
        /// <summary>
        /// The linear map taking the x, y and z axes to the three given vectors (its columns).
        /// </summary>
        public static Matrix44 LinearCombination(Vector3 x, Vector3 y, Vector3 z)
        {
            Matrix44 result = new Matrix44();
            result[0, 0] = x.X; result[0, 1] = y.X; result[0, 2] = z.X;
            result[1, 0] = x.Y; result[1, 1] = y.Y; result[1, 2] = z.Y;
            result[2, 0] = x.Z; result[2, 1] = y.Z; result[2, 2] = z.Z;
            return result;
        }

        public static Matrix44 Scale(Vector3 scale)
        {
            Matrix44 result = new Matrix44();
            result[0, 0] = scale.X;
            result[1, 1] = scale.Y;
            result[2, 2] = scale.Z;
            return result;
        }

        public static Matrix44 Translate(Vector3 offset)
        {
            Matrix44 result = new Matrix44();
            result[0, 3] = offset.X;
            result[1, 3] = offset.Y;
            result[2, 3] = offset.Z;
            return result;
        }

        /// <summary>
        /// The transform that applies the given ones in order (first, then second...).
        /// </summary>
        public static Matrix44 ConnectSpaces(params Matrix44[] transforms)
        {
            Matrix44 result = new Matrix44();
            foreach (Matrix44 transform in transforms)
                result = Multiply(transform, result);
            return result;
        }

        private static Matrix44 Multiply(Matrix44 left, Matrix44 right)
        {
            Matrix44 result = new Matrix44();
            for (int row = 0; row < 4; ++row)
                for (int column = 0; column < 4; ++column)
                {
                    double sum = 0;
                    for (int k = 0; k < 4; ++k)
                        sum += left[row, k] * right[k, column];
                    result[row, column] = sum;
                }
            return result;
        }
    }
}
