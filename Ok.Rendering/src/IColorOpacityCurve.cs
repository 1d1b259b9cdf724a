namespace Ok.Rendering
{
  /// <summary>
  /// A color and opacity per 16-bit voxel value, read by the VR renderer and raycaster.
  /// </summary>
  public interface IColorOpacityCurve
  {
    /// <summary>
    /// One packed 32-bit color and opacity (alpha in the high byte) per voxel value.
    /// </summary>
    uint[] CreateManagedColorOpacityTableCopy();

    /// <summary>
    /// One opacity (0 transparent to 255 opaque) per voxel value.
    /// </summary>
    byte[] CreateManagedOpacityTableCopy();
  }
}
