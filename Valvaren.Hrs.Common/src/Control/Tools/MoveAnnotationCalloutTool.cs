/*
 * Drags an annotation's callout by relative movement. OnBeginActive records the mouse point and
 * marks the widget as being edited. Each OnActive broadcasts the mouse movement since the previous
 * event as a patient-space vector, and OnEndActive clears the flag. OnBeginActive must run first,
 * since _lastMousePos is the reference for the first movement.
 */
using System;

using Valvaren.Hrs.Common.Message;

using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Control.Tools
{
    public class MoveAnnotationCalloutTool : ToolBase
    {
        #region Constructors

        public MoveAnnotationCalloutTool(IAnnotationOverlayWidget overlayWidget, IReadOnlyState<Matrix44> viewToPatient, Func<MessageSource> messageSourceCreator)
            : base(messageSourceCreator)
        {
            Widget = overlayWidget;
            ViewToPatient = viewToPatient;
        }

        #endregion

        #region Tool members

        public override void OnBeginActive(InputEvent inputEvent, Tool tool)
        {
            if (inputEvent == null)
            {
                throw new ArgumentNullException("inputEvent");
            }

            _lastMousePos = inputEvent.Point;
            Widget.BeingEdited = true;
        }

        public override void OnActive(InputEvent inputEvent, Tool tool)
        {
            if (inputEvent == null)
            {
                throw new ArgumentNullException("inputEvent");
            }

            // Example: a move from (10, 10) to (13, 14) gives (3, 4). Updating _lastMousePos
            // afterwards makes the next movement relative to this point, so no step is counted
            // twice.
            var mouseMovement = inputEvent.Point - _lastMousePos;
            //use transform 33 of viewToPatient to account for zoom, but not view offset, to get direction vector
            var moveVectorInPatient = ViewToPatient.Value.Transform33(mouseMovement);
            MessageBroadcaster.Instance.Broadcast(new MoveAnnotationCalloutMessage(MessageSourceCreator(), Widget.Annotation.Value.Id, moveVectorInPatient));
            _lastMousePos = inputEvent.Point;
        }

        public override void OnEndActive(InputEvent inputEvent, Tool tool)
        {
            base.OnEndActive(inputEvent, tool);
            Widget.BeingEdited = false;
        }

        #endregion

        #region Properties

        public IAnnotationOverlayWidget Widget { get; set; }

        public IReadOnlyState<Matrix44> ViewToPatient { get; private set; }

        #endregion

        #region Data

        /// <summary>
        /// Mouse point of the previous begin or active event.
        /// </summary>
        private Vector2 _lastMousePos;

        #endregion
    }
}
