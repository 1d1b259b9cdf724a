/*
 * Handle-moving tool whose moves have no effect: both constructors pass everything to
 * MoveAnnotationHandleTool and MoveHandleTo is empty.
 */
using System;
using System.Collections.Generic;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Control.Tools
{
    public class MockMoveAnnotationHandlesTool : MoveAnnotationHandleTool
    {
        public MockMoveAnnotationHandlesTool(IAnnotationOverlayWidget widget, IReadOnlyState<Matrix44> viewToPatient, IReadOnlyState<Dictionary<int, Vector3>> handlesInView,
            Func<MessageSource> messageSourceCreator, int dragHandleIndex) : base(widget, viewToPatient, handlesInView, messageSourceCreator, dragHandleIndex) { }

        public MockMoveAnnotationHandlesTool(IAnnotationOverlayWidget widget,
            IReadOnlyState<Matrix44> viewToPatient, IReadOnlyState<Dictionary<int, Vector3>> handlesInView,
            Func<MessageSource> messageSourceCreator, int dragHandleIndex, bool useClickOffset)
            : base(widget, viewToPatient, handlesInView, messageSourceCreator, dragHandleIndex, useClickOffset) { }

        /// <summary>
        /// Empty override, so a handle drag never broadcasts any change to the annotation.
        /// </summary>
        public override void MoveHandleTo(Vector2 newHandleLocation) { }
    }
}
