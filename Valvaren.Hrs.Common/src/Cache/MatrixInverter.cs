/*
 * Keeps the inverse of a 4x4 matrix state as a derived value. Whenever the registered input matrix
 * changes, Invert is called on its current value.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework;

namespace Valvaren.Hrs.Common.Cache
{
    public class MatrixInverter : SimpleDerivedStateCache<Matrix44>
    {
        private IReadOnlyState<Matrix44> _matrixToInvert;

        public MatrixInverter(IReadOnlyState<Matrix44> matrixToInvert)
        {
            _matrixToInvert = matrixToInvert;
            AcceptInput("MatrixToInvert", _matrixToInvert);
        }

        protected override Matrix44 DoComputation()
        {
            return _matrixToInvert.Value.Invert();
        }
    }
}
