/*
 * Declares a disposable contract for picking a point in a volume view: one method takes a canvas,
 * transforms, curves, object masks, visibility flags, clip bounds, an image stack and a point of
 * interest, returns success, and gives the hit through pointHit.
 */
namespace Ok.Rendering
{
    using System;
    using Ok.Primitives;

    public interface IVrRaycaster : IDisposable
    {
        /// <summary>
        /// The bool result is marshalled as a one-byte unsigned integer rather than the default
        /// four-byte Win32 BOOL.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool TryGetTargetCoordinate(
            RasterImage renderCanvas,
            Matrix44 volumeToViewTransform,
            IColorOpacityCurve[] colorOpacityCurves,
            BitVolume[] presenceSegmentedObjects,
            BitVolume sculptObject,
            BitVolume thresholdSegmentedObject,
            bool[] objectVisibilities,
            Bounds3 clippedVolumeBounds,
            ImageStack imageStack,
            Vector3 pointOfInterest,
            out Vector3 pointHit);
    }
}
