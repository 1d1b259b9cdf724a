namespace Valvaren.Hrs.DomainObjects.Annotations
{
  /// <summary>
  /// Provides set of well-known values for annotation tolerance definitions.
  /// </summary>
  public static class AnnotationTolerancesValues
  {
    /// <summary>
    /// Gets the distance in mm.
    /// </summary>
    /// <value>The distance in mm.</value>
    public static double DistanceInMM
    {
      get { return 0.1; }
    }

    /// <summary>
    /// Gets the angle in radians.
    /// </summary>
    /// <value>The angle in radians.</value>
    public static double AngleInRadians
    {
      get { return 0.0001; }
    }

    /// <summary>
    /// Gets the value corresponding to a 
    /// epsilon = (1 - cos(phi))
    /// where phi is the tolerance in angles.
    /// </summary>
    /// <value>The one minus cos angle.</value>
    public static double OneMinusCosAngle
    {
      // This equals 1 - cos(phi) for an angle phi of about 1e-4 radians, since 1 - cos(phi) is
      // close to phi squared over 2, which is 5e-9. It has to be kept in step with AngleInRadians.
      get { return 5e-9; }
    }
  }
}
