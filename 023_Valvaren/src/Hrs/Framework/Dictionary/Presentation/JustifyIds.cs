/*
 * Holds one shared JustifyId for each of nine justify positions (the four corners, four edge
 * centres and the middle), each built from a string starting with "Justify.".
 */
using Valvaren.Hrs.Framework.Model.Presentation;

namespace Valvaren.Hrs.Framework.Dictionary.Presentation {
  /// <summary>
  /// Common dictionary ids for justifies (corners).
  /// </summary>
  public static class JustifyIds {
    /// <summary>
    /// Static readonly fields are built once when the class is first used, so every caller gets
    /// these same instances.
    /// </summary>
    public static readonly JustifyId TopLeft = new JustifyId("Justify.TopLeft");
    public static readonly JustifyId TopRight = new JustifyId("Justify.TopRight");
    public static readonly JustifyId BottomLeft = new JustifyId("Justify.BottomLeft");
    public static readonly JustifyId BottomRight = new JustifyId("Justify.BottomRight");
            
    public static readonly JustifyId TopCenter = new JustifyId("Justify.TopCenter");
    public static readonly JustifyId RightCenter = new JustifyId("Justify.RightCenter");
    public static readonly JustifyId BottomCenter = new JustifyId("Justify.BottomCenter");
    public static readonly JustifyId LeftCenter = new JustifyId("Justify.LeftCenter");            
    public static readonly JustifyId CenterCenter = new JustifyId("Justify.CenterCenter");
  }
}
