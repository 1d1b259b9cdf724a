using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Input;

namespace Valvaren.Hrs.Framework.Services
{
  /// <summary>
  /// Custom cursors in use by tools on an image layout canvas.
  /// </summary>
  public static class CustomCursors
  {
    /// <summary>
    /// Arrow cursor used for placing an annotation with a pointing side.
    /// </summary>
    public static Cursor AnnotationArrow { get { return EnsureCursor("annotate_arrow"); } }

    /// <summary>
    /// Cross cursor used for placing annotations.
    /// </summary>
    public static Cursor AnnotationCross { get { return EnsureCursor("annotate_cross"); } }

    /// <summary>
    /// Gets the dim bone cursor.
    /// </summary>
    public static Cursor DimBone { get { return EnsureCursor("BoneDim"); } }

    /// <summary>
    /// Cursor for a straight line being dragged horizontally.
    /// </summary>
    /// <value>
    /// The grabbed horizontal.
    /// </value>
    public static Cursor GrabbedHorizontal { get { return EnsureCursor("Straight_GrabbedHorizontal"); } }

    /// <summary>
    /// Cursor for a straight line being dragged at -67.5 degrees.
    /// </summary>
    /// <value>
    /// The grabbed WNW - ESE.
    /// </value>
    public static Cursor GrabbedWnwEse { get { return EnsureCursor("Straight_GrabbedWnwEse"); } }

    /// <summary>
    /// Cursor for a straight line being dragged at -45 degrees.
    /// </summary>
    /// <value>
    /// The grabbed nw SE.
    /// </value>
    public static Cursor GrabbedNWSE { get { return EnsureCursor("Straight_GrabbedNwSe"); } }

    /// <summary>
    /// Cursor for a straight line being dragged at -22.5 degrees.
    /// </summary>
    /// <value>
    /// The grabbed NNW - SSE.
    /// </value>
    public static Cursor GrabbedNnwSse { get { return EnsureCursor("Straight_GrabbedNnwSse"); } }

    /// <summary>
    /// Cursor for a straight line being dragged vertically.
    /// </summary>
    /// <value>
    /// The grabbed vertical.
    /// </value>
    public static Cursor GrabbedVertical { get { return EnsureCursor("Straight_GrabbedVertical"); } }

    /// <summary>
    /// Cursor for a straight line being dragged at 22.5 degrees.
    /// </summary>
    /// <value>
    /// The grabbed NNE - SSW.
    /// </value>
    public static Cursor GrabbedNneSsw { get { return EnsureCursor("Straight_GrabbedNneSsw"); } }

    /// <summary>
    /// Cursor for a straight line being dragged at 45 degrees.
    /// </summary>
    /// <value>
    /// The grabbed NE - SW.
    /// </value>
    public static Cursor GrabbedNESW { get { return EnsureCursor("Straight_GrabbedNeSw"); } }

    /// <summary>
    /// Cursor for a straight line being dragged at 67.5 degrees.
    /// </summary>
    /// <value>
    /// The grabbed ENE - WSW.
    /// </value>
    public static Cursor GrabbedEneWsw { get { return EnsureCursor("Straight_GrabbedEneWsw"); } }

    /// <summary>
    /// The well known oblique-view cursor.
    /// </summary>
    public static Cursor Oblique { get { return EnsureCursor("oblique"); } }

    /// <summary>
    /// The well known pan cursor.
    /// </summary>
    public static Cursor Pan { get { return EnsureCursor("pan"); } }

    /// <summary>
    /// Cursor for a straight line that can be dragged horizontally.
    /// </summary>
    /// <value>
    /// The ready horizontal.
    /// </value>
    public static Cursor ReadyHorizontal { get { return EnsureCursor("Straight_ReadyHorizontal"); } }

    /// <summary>
    /// Cursor for a straight line that can be dragged at -67.5 degrees.
    /// </summary>
    /// <value>
    /// The ready WNW - ESE.
    /// </value>
    public static Cursor ReadyWnwEse { get { return EnsureCursor("Straight_ReadyWnwEse"); } }

    /// <summary>
    /// Cursor for a straight line that can be dragged at -45 degrees.
    /// </summary>
    /// <value>
    /// The ready NW - SE.
    /// </value>
    public static Cursor ReadyNWSE { get { return EnsureCursor("Straight_ReadyNwSe"); } }

    /// <summary>
    /// Cursor for a straight line that can be dragged at -22.5 degrees.
    /// </summary>
    /// <value>
    /// The ready NNW - SSE.
    /// </value>
    public static Cursor ReadyNnwSse { get { return EnsureCursor("Straight_ReadyNnwSse"); } }

    /// <summary>
    /// Cursor for a straight line that can be dragged vertically.
    /// </summary>
    /// <value>
    /// The ready vertical.
    /// </value>
    public static Cursor ReadyVertical { get { return EnsureCursor("Straight_ReadyVertical"); } }

    /// <summary>
    /// Cursor for a straight line that can be dragged at 22.5 degrees.
    /// </summary>
    /// <value>
    /// The ready NNE - SSW.
    /// </value>
    public static Cursor ReadyNneSsw { get { return EnsureCursor("Straight_ReadyNneSsw"); } }

    /// <summary>
    /// Cursor for a straight line that can be dragged at 45 degrees.
    /// </summary>
    /// <value>
    /// The ready NE - SW.
    /// </value>
    public static Cursor ReadyNESW { get { return EnsureCursor("Straight_ReadyNeSw"); } }

    /// <summary>
    /// Cursor for a straight line that can be dragged at 67.5 degrees.
    /// </summary>
    /// <value>
    /// The ready ENE - WSW.
    /// </value>
    public static Cursor ReadyEneWsw { get { return EnsureCursor("Straight_ReadyEneWsw"); } }

    /// <summary>
    /// The well known roll cursor.
    /// </summary>
    public static Cursor Roll { get { return EnsureCursor("roll"); } }

    /// <summary>
    /// The well known rotate cursor.
    /// </summary>
    public static Cursor Rotate { get { return EnsureCursor("rotate"); } }

    /// <summary>
    /// The well known slab cursor.
    /// </summary>
    public static Cursor Slab { get { return EnsureCursor("slab"); } }

    /// <summary>
    /// The well known velocity east cursor.
    /// </summary>
    public static Cursor VelocityEast { get { return EnsureCursor("velocity_E"); } }

    /// <summary>
    /// The well known velocity north cursor.
    /// </summary>
    public static Cursor VelocityNorth { get { return EnsureCursor("velocity_N"); } }

    /// <summary>
    /// The well known velocity south cursor.
    /// </summary>
    public static Cursor VelocitySouth { get { return EnsureCursor("velocity_S"); } }

    /// <summary>
    /// The well known velocity west cursor.
    /// </summary>
    public static Cursor VelocityWest { get { return EnsureCursor("velocity_W"); } }

    /// <summary>
    /// The well known window and level cursor.
    /// </summary>
    public static Cursor WindowLevel { get { return EnsureCursor("WL"); } }

    /// <summary>
    /// The well known zoom cursor.
    /// </summary>
    public static Cursor Zoom { get { return EnsureCursor("zoom"); } }

    /// <summary>
    /// Gets the custom cursor for sculpting annotation shapes.
    /// </summary>
    public static Cursor Sculpt { get { return EnsureCursor("annotate_sculpt"); } }

    /// <summary>
    /// Each cursor is built from its resource bytes on first request and cached for the life of the
    /// process. The dictionary is not locked, so access is expected from a single thread.
    /// </summary>
    private static Cursor EnsureCursor(string resourceName)
    {
      if (!_CustomCursors.ContainsKey(resourceName))
      {
        // The resource is cast straight to byte[]; a missing name or a non-byte resource throws
        // here, and nothing is cached.
        _CustomCursors[resourceName] = new Cursor(new MemoryStream((byte[])Resources.ResourceManager.GetObject(resourceName, CultureInfo.InvariantCulture)));
      }

      return _CustomCursors[resourceName];
    }

    /// <summary>
    /// Keys are resource names, so two properties that use the same name share one Cursor instance.
    /// </summary>
    private static Dictionary<string, Cursor> _CustomCursors = new Dictionary<string, Cursor>();
  }
}
