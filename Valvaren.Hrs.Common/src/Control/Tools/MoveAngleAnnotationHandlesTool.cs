/*
 * Moves one of an angle annotation's three handles. MoveHandleTo gets a view-space point, converts
 * it to patient space and broadcasts it as the new start, vertex or end. The two constructors
 * differ only in passing useClickOffset to MoveAnnotationHandleTool.
 */
using System;
using System.Collections.Generic;

using Valvaren.Hrs.Common.Message;

using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Control.Tools
{
    public class MoveAngleAnnotationHandlesTool : MoveAnnotationHandleTool
    {
        public MoveAngleAnnotationHandlesTool(AngleAnnotationOverlayWidget widget, IReadOnlyState<Matrix44> viewToPatient, IReadOnlyState<Dictionary<int, Vector3>> handlesInView,
            Func<MessageSource> messageSourceCreator, int dragHandleIndex) : base(widget, viewToPatient, handlesInView, messageSourceCreator, dragHandleIndex) { }

        public MoveAngleAnnotationHandlesTool(AngleAnnotationOverlayWidget widget,
            IReadOnlyState<Matrix44> viewToPatient, IReadOnlyState<Dictionary<int, Vector3>> handlesInView,
            Func<MessageSource> messageSourceCreator, int dragHandleIndex, bool useClickOffset)
            : base(widget, viewToPatient, handlesInView, messageSourceCreator, dragHandleIndex, useClickOffset) { }

        public override void MoveHandleTo(Vector2 newHandleLocation)
        {
            // Transform applies the full view-to-patient mapping, view offset included, because
            // this is an absolute position rather than a movement.
            var newHandlePosition = ViewToPatient.Value.Transform(newHandleLocation);
            // HandleId 0 is the start, 1 the vertex and 2 the end; any other id throws
            // ArgumentException.
            switch (HandleId)
            {
                case 0:
                    MessageBroadcaster.Instance.Broadcast(new SetAnnotationStartMessage(MessageSourceCreator(), Widget.Annotation.Value.Id, newHandlePosition));
                    break;
                case 1:
                    MessageBroadcaster.Instance.Broadcast(new SetAngleAnnotationVertexMessage(MessageSourceCreator(), Widget.Annotation.Value.Id, newHandlePosition));
                    break;
                case 2:
                    MessageBroadcaster.Instance.Broadcast(new SetAnnotationEndMessage(MessageSourceCreator(), Widget.Annotation.Value.Id, newHandlePosition));
                    break;
                default:
                    throw new ArgumentException("Handle index is not valid.");
            }
        }
    }
}
