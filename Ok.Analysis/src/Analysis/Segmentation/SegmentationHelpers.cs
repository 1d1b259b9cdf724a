using Ok.Primitives;
using Ok.Rendering;

namespace Ok.Analysis.Segmentation
{
    /// <summary>
    /// Helpers shared by the segmentation routines.
    /// </summary>
    internal static partial class SegmentationHelpers
    {
        /// <summary>
        /// Used to protect the singleton ThreadPool
        /// </summary>
        private static object _ThreadPoolSingletonLockObject = new object();
    }
}
