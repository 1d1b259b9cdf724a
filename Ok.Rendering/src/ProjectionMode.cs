namespace Ok.Rendering
{
  /// <summary>
  /// How the samples of a slab (MPR) or of a ray (IP) are combined into one pixel.
  /// </summary>
  public enum ProjectionMode
  {
    Maximum = 0,

    Minimum = 1,

    Average = 2,
  }
}
