using System;
using Ok.Primitives;
using Ok.Rendering;

namespace Ok.Analysis.Segmentation
{
    /// <summary>
    /// A collection of functions used to segment body from a given ImageStack
    /// </summary>
    public sealed partial class BodySegmentation
    {
        /// <summary>
        /// The class only holds static routines and is never instantiated.
        /// </summary>
        private BodySegmentation()
        {
        }

        /// <summary>
        /// Segments the body based on the given parameters.
        /// </summary>
        /// <param name="imageStack">The image stack.</param>
        /// <param name="renderImageStackBounds">The render image stack bounds.</param>
        /// <param name="rescaleSlope">The rescale slope.</param>
        /// <param name="rescaleIntercept">The rescale intercept.</param>
        /// <param name="threadCount">The thread count (pass less than 2 to disable threading).</param>
        /// <param name="aborter">The aborter (optional).</param>
        /// <returns>A body mask</returns>
        public static ValueType SegmentBody(ImageStack imageStack, Bounds3 renderImageStackBounds, double rescaleSlope, double rescaleIntercept, int threadCount, Aborter aborter)
        {
            // Passes EmptyAction.DoNothing for both callback arguments, so no extra callback work
            // runs. The mask comes back boxed as a ValueType.
            return SegmentBody(imageStack, renderImageStackBounds, rescaleSlope, rescaleIntercept,
                                 threadCount, aborter, EmptyAction.DoNothing, EmptyAction.DoNothing);
        }
    }

}
