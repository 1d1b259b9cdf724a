namespace Ok.Rendering
{
	using System;
	using Ok.Primitives;
  
  /// <summary>
  /// C# interface for native MPR renderer.
  /// </summary>
  /// <remarks>
  /// Implements native services associated with 
  /// rendering multiplanar reformats (MPRs).
  /// </remarks>
  public interface IMprRenderer : IDisposable
	{
    /// <summary>
    /// Image stack rendering.
    /// </summary>
    /// <param name="imageStack">Native image stack.</param>
    /// <param name="unusedValue">Unused value.</param>
    /// <param name="volumeToViewTransform">Volume coordinates back to world coordinates.</param>
    /// <param name="projectionMode">VR projection mode.</param>
    /// <param name="sliceCount">Number of slices.</param>
    /// <param name="sliceSpacingVoxels">Slice spacing in voxels.</param>
    /// <param name="renderCanvas"><see cref="RasterImage"></see> resulting render.</param>
    /// <param name="aborter"><see cref="IAborter"></see> native reference to abort capability.</param>
    /// <returns>A <see cref="StatusCode"></see> indicating success or failure.</returns>
    StatusCode Render(ImageStack imageStack, ushort unusedValue, Matrix44 volumeToViewTransform, ProjectionMode projectionMode, int sliceCount, float sliceSpacingVoxels, RasterImage renderCanvas, IAborter aborter);
	}
}
