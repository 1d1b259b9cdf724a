using IntegerSize2 = Ok.Primitives.IntegerSize2;
using Valvaren.Hrs.Framework.Control;

namespace Valvaren.Hrs.Framework.Transform
{
    public interface ITransformManager
    {
        // The screen dimension of the view
        IReadOnlyState<IntegerSize2> ViewDimensions { get; }
        /// <summary>
        /// Gives access to transforms between the spaces of this view.
        /// </summary>
        ITransforms Transforms { get; }
    }
}
