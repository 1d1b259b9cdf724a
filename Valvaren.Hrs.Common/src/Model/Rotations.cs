/*
 * Maps each supported `Rotation` request to a fixed quaternion for view transforms.
 */
using System;
using Valvaren.Hrs.Common.Mathematics;
using Valvaren.Hrs.Common.Tools;

namespace Valvaren.Hrs.Common.Model
{
  public static class Rotations
  {
    /// <summary>
    /// Returns one of four quaternions built once when the type is initialized. Any other
    /// `Rotation` value throws `InvalidOperationException`.
    /// </summary>
    public static Quaternion QuaternionFor(Rotation rotation)
    {
      switch (rotation)
      {
        case Rotation.FlipHorizontal:
          return _HorizontalQuaternion;
        case Rotation.FlipVertical:
          return _VerticalQuaternion;
        case Rotation.Clockwise:
          return _ClockwiseQuaternion;
        case Rotation.Counterclockwise:
          return _CounterClockwiseQuaternion;

        default:
          throw new InvalidOperationException("Undefined Rotations parameter");
      }
    }

    /// <summary>
    /// The horizontal flip is a half-turn about the ViewDown axis, and the vertical flip is a
    /// half-turn about the ViewAcross axis.
    /// </summary>
    private static readonly Quaternion _HorizontalQuaternion = Quaternion.FromAngleAndAxis(Helpers.DegreesToRadians(180), TransformSpaceHelpers.ViewDown);
    private static readonly Quaternion _VerticalQuaternion = Quaternion.FromAngleAndAxis(Helpers.DegreesToRadians(180), TransformSpaceHelpers.ViewAcross);
    /// <summary>
    /// Clockwise and counterclockwise are quarter-turns about the ViewLook axis and differ only in
    /// the sign of the angle, +90 or -90 degrees.
    /// </summary>
    private static readonly Quaternion _ClockwiseQuaternion = Quaternion.FromAngleAndAxis(Helpers.DegreesToRadians(90), TransformSpaceHelpers.ViewLook);
    private static readonly Quaternion _CounterClockwiseQuaternion = Quaternion.FromAngleAndAxis(Helpers.DegreesToRadians(-90), TransformSpaceHelpers.ViewLook);
  }
}
