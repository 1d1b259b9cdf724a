namespace Ok.Rendering
{
	using System;
  using Ok.Primitives;
  
  /// <summary>
  /// Defines IP VR Renderer members.
  /// </summary>
  public interface IIpVrRenderer : IDisposable
  {
    /// <summary>
    /// Renders an image.
    /// </summary>
    /// <param name="volumeToViewTransform">The volume to view transform.</param>
    /// <param name="projectionMode">The projection mode.</param>
    /// <param name="sculptObject">The sculpt object.</param>
    /// <param name="thresholdSegmentedObject">The threshold segmented object.</param>
    /// <param name="clippedVolumeBounds">The clipped volume bounds.</param>
    /// <param name="unusedValue">The unused value.</param>
    /// <param name="imageStack">The image stack.</param>
    /// <param name="renderCanvas">The render canvas.</param>
    /// <param name="aborter">The aborter.</param>
    StatusCode Render(Matrix44 volumeToViewTransform, ProjectionMode projectionMode, BitVolume sculptObject, BitVolume thresholdSegmentedObject, Bounds3 clippedVolumeBounds, ushort unusedValue, ImageStack imageStack, RasterImage renderCanvas, IAborter aborter);
  }
}
