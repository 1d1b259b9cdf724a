/*
 * Moves the start or end handle of a distance annotation. MoveHandleTo gets a view-space point,
 * converts it to patient space and broadcasts it as the new start or end. The two constructors
 * differ only in passing useClickOffset to MoveAnnotationHandleTool.
 */
using System;
using System.Collections.Generic;

using Valvaren.Hrs.Common.Message;

using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Control.Tools
{
    public class MoveDistanceAnnotationHandlesTool : MoveAnnotationHandleTool
    {
        public MoveDistanceAnnotationHandlesTool(DistanceAnnotationOverlayWidget widget, IReadOnlyState<Matrix44> viewToPatient, IReadOnlyState<Dictionary<int, Vector3>> handlesInView,
            Func<MessageSource> messageSourceCreator, int dragHandleIndex) : base(widget, viewToPatient, handlesInView, messageSourceCreator, dragHandleIndex) { }

        public MoveDistanceAnnotationHandlesTool(DistanceAnnotationOverlayWidget widget,
            IReadOnlyState<Matrix44> viewToPatient, IReadOnlyState<Dictionary<int, Vector3>> handlesInView,
            Func<MessageSource> messageSourceCreator, int dragHandleIndex, bool useClickOffset)
            : base(widget, viewToPatient, handlesInView, messageSourceCreator, dragHandleIndex, useClickOffset) { }

        public override void MoveHandleTo(Vector2 newHandleLocation)
        {
            // Full transform including the view offset, since this is an absolute position.
            var newHandlePosition = ViewToPatient.Value.Transform(newHandleLocation);
            // HandleId 0 is the start and 1 the end; any other id throws ArgumentException, so
            // this tool supports exactly two handles.
            switch (HandleId)
            {
                case 0:
                    MessageBroadcaster.Instance.Broadcast(new SetAnnotationStartMessage(MessageSourceCreator(), Widget.Annotation.Value.Id, newHandlePosition));
                    break;
                case 1:
                    MessageBroadcaster.Instance.Broadcast(new SetAnnotationEndMessage(MessageSourceCreator(), Widget.Annotation.Value.Id, newHandlePosition));
                    break;
                default:
                    throw new ArgumentException("Handle index is not valid.");
            }
        }
    }
}
