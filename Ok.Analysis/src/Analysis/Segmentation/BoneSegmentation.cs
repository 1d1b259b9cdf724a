using System;
using Ok.Primitives;
using Ok.Rendering;

namespace Ok.Analysis.Segmentation
{
    /// <summary>
    /// A collection of methods used to perform bone segmentation on a given set of image slices.
    /// </summary>
    public sealed partial class BoneSegmentation
    {
        /// <summary>
        /// The class only holds static routines and is never instantiated.
        /// </summary>
        private BoneSegmentation()
        {
        }

        /// <summary>
        /// Segments the bone.
        /// </summary>
        /// <param name="imageStack">The image stack.</param>
        /// <param name="renderImageStackBounds">The render image stack bounds.</param>
        /// <param name="rescaleSlope">The rescale slope.</param>
        /// <param name="rescaleIntercept">The rescale intercept.</param>
        /// <param name="anatomicalRegion">The anatomical region.</param>
        /// <param name="bodyDomain">The body domain.</param>
        /// <param name="threadCount">The thread count (pass less than 2 to disable threading).</param>
        /// <param name="aborter">The aborter (optional).</param>
        /// <returns>a boxed <see cref="BitVolume"/></returns>
        public static ValueType SegmentBone(ImageStack imageStack, Bounds3 renderImageStackBounds, double rescaleSlope, double rescaleIntercept, AnatomicalRegion anatomicalRegion, BitVolume bodyDomain, int threadCount, Aborter aborter)
        {
            // Forwards with EmptyAction.DoNothing for both callback arguments, so no extra
            // callback work runs. The boxed BitVolume from the full overload is returned
            // unchanged.
            return SegmentBone(imageStack, renderImageStackBounds, rescaleSlope, rescaleIntercept,
                anatomicalRegion, bodyDomain,
                 threadCount, aborter, EmptyAction.DoNothing, EmptyAction.DoNothing);
        }
    }

}
