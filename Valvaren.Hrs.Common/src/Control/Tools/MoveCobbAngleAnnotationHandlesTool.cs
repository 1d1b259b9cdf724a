/*
 * Moves the handles of a Cobb angle annotation, one handle per CobbAnglePoint value. The drag-only
 * constructor passes true for the base useClickOffset argument. The placing constructor passes
 * false plus a place handle index, which OnBeginActive moves to the constrained click point before
 * the base begin logic runs. Each move converts the view point to patient space and broadcasts it
 * with the index cast to CobbAnglePoint.
 */
using System;
using System.Collections.Generic;

using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Common.Model;

using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Control.Tools
{
    public class MoveCobbAngleAnnotationHandlesTool : MoveAnnotationHandleTool
    {
        #region Constructors

        public MoveCobbAngleAnnotationHandlesTool(CobbAngleAnnotationOverlayWidget widget, IReadOnlyState<Matrix44> viewToPatient,
            IReadOnlyState<Dictionary<int, Vector3>> handlesInView,
            Func<MessageSource> messageSourceCreator, int dragHandleIndex)
            : base(widget, viewToPatient, handlesInView, messageSourceCreator, dragHandleIndex, true)
        {}

        public MoveCobbAngleAnnotationHandlesTool(CobbAngleAnnotationOverlayWidget widget, IReadOnlyState<Matrix44> viewToPatient,
            IReadOnlyState<Dictionary<int, Vector3>> handlesInView,
            Func<MessageSource> messageSourceCreator, int placeHandleIndex, int dragHandleIndex)
            : base(widget, viewToPatient, handlesInView, messageSourceCreator, dragHandleIndex, false)
        {
            _placeHandleIndex = placeHandleIndex;
        }

        #endregion

        #region Tool members

        public override void MoveHandleTo(Vector2 newHandleLocation)
        {
            MoveHandleTo(HandleId, newHandleLocation);
        }

        public override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            if(inputEvent == null)
            {
                throw new ArgumentNullException("inputEvent");
            }

            // The default _placeHandleIndex of -1 fails this range check, so tools built with the
            // drag-only constructor skip placement.
            if (0<=_placeHandleIndex && _placeHandleIndex<Enum.GetValues(typeof (CobbAnglePoint)).Length)
            {
                MoveHandleTo(_placeHandleIndex, ConstrainToData(_placeHandleIndex, inputEvent.Point));
            }
            base.OnBeginActive(inputEvent, tool);
        }
        
        #endregion

        private void MoveHandleTo(int handleIndex, Vector2 newHandleLocation)
        {
            // No message is sent when the new point equals the current view position of handle
            // HandleId within DoubleEpsilon, so a move that changes nothing broadcasts nothing.
            if (newHandleLocation.Equals((Vector2)HandlesInView.Value[HandleId], Valvaren.Hrs.Helpers.DoubleEpsilon))
            {
                return;
            }
            var newHandlePosition = ViewToPatient.Value.Transform(newHandleLocation);

            if (handleIndex < 0 && handleIndex >= Enum.GetValues(typeof(CobbAnglePoint)).Length)
            {
                throw new ArgumentException("Handle index is not valid.");
            }
            
            MessageBroadcaster.Instance.Broadcast(new SetCobbAngleAnnotationHandleMessage(MessageSourceCreator(), Widget.Annotation.Value.Id, newHandlePosition, (CobbAnglePoint)handleIndex));
        }

        #region Data
        /// <summary>
        /// Handle to place at the click in OnBeginActive; -1 means none.
        /// </summary>
        private int _placeHandleIndex = -1;
        #endregion
    }
}
