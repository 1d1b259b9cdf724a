namespace Ok.Rendering
{
  using System;
  using System.Runtime.InteropServices;
  using Ok.Primitives;
  
  /// <summary>
  /// Defines IP VR raycaster services.
  /// </summary>
  public interface IIpVrRaycaster : IDisposable
  {
    /// <summary>
    /// Retrieves the target coordinates.
    /// </summary>
    /// <param name="renderCanvas">Render canvas.</param>
    /// <param name="volumeToViewTransform">Volume to view transform.</param>
    /// <param name="projectionMode">Projection mode.</param>
    /// <param name="sculptObject">Sculpt object.</param>
    /// <param name="thresholdSegmentedObject">Threshold segmented object.</param>
    /// <param name="clippedVolumeBounds">Clipped volume bounds.</param>
    /// <param name="unusedValue">Unused value.</param>
    /// <param name="imageStack">Image stack being rendered.</param>
    /// <param name="pointOfInterest">A point of interest.</param>
    /// <param name="pointHit">A point in front of the image stack.</param>
    /// <returns>
    /// Returns true if the point of interest intersects the image stack; otherwise, false.
    /// </returns>
    [return: MarshalAs(UnmanagedType.U1)]
    bool TryGetTargetCoordinate(RasterImage renderCanvas, Matrix44 volumeToViewTransform, ProjectionMode projectionMode, BitVolume sculptObject, BitVolume thresholdSegmentedObject, Bounds3 clippedVolumeBounds, ushort unusedValue, ImageStack imageStack, Vector3 pointOfInterest, out Vector3 pointHit);
  }
}
