/*
 * Base for tools that delete an annotation on a click. Pointer movement is accumulated from press
 * to release, and the subclass's DeleteAnnotation runs only when the total is within tolerance, so
 * a drag never deletes.
 */
using System;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Control.Tools
{
   public abstract class DeleteAnnotationTool : ToolBase
   {
      /// <summary>
      /// A tolerance of zero means any movement at all during the press cancels the delete.
      /// </summary>
      private const double _Tolerance = 0.0;

      private double _xMovement;
      private double _yMovement;
      private Vector2 _lastPoint;
      private IAnnotationOverlayWidget _widget;

      protected DeleteAnnotationTool(IAnnotationOverlayWidget widget, Func<MessageSource> messageSourceCreator)
         : base(messageSourceCreator)
      {
         Widget = widget;
      }

      public override void OnBeginActive(InputEvent inputEvent, Tool tool)
      {
         _lastPoint = inputEvent.Point;
         _xMovement = 0;
         _yMovement = 0;
         base.OnBeginActive(inputEvent, tool);
      }

      public override void OnActive(InputEvent inputEvent, Tool tool)
      {
         // Adds each event's absolute per-axis offset from _lastPoint, which is set only when the
         // press begins.
         _xMovement += Math.Abs(inputEvent.Point.X - _lastPoint.X);
         _yMovement += Math.Abs(inputEvent.Point.Y - _lastPoint.Y);
         base.OnActive(inputEvent, tool);
      }

      public override void OnEndActive(InputEvent inputEvent, Tool tool)
      {
         // Combines the two per-axis totals as the sides of a right triangle.
         double distance = Math.Sqrt((_xMovement * _xMovement) + (_yMovement * _yMovement));
         if (distance <= _Tolerance)
         {
            DeleteAnnotation();
         }
         base.OnEndActive(inputEvent, tool);
      }

      protected abstract void DeleteAnnotation();

      protected Guid AnnotationId
      {
         get {return Widget.AnnotationId; }
      }

      public IAnnotationOverlayWidget Widget
      {
         get { return _widget; }
         private set { _widget = value; }
      }
   }
}
