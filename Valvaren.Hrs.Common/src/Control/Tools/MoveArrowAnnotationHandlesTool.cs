/*
 * Arrow handle tool without constraints: all behaviour comes from
 * ConstrainedMoveArrowAnnotationHandlesTool except ConstrainToData.
 */
using System;
using System.Collections.Generic;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Control.Tools
{
    public class MoveArrowAnnotationHandlesTool : ConstrainedMoveArrowAnnotationHandlesTool
    {
        public MoveArrowAnnotationHandlesTool(ArrowAnnotationOverlayWidget widget,
            IReadOnlyState<Matrix44> viewToPatient,
            IReadOnlyState<Dictionary<int, Vector3>> handlesInView,
            Func<MessageSource> messageSourceCreator, int dragHandleIndex) : base(widget, viewToPatient, handlesInView, messageSourceCreator, dragHandleIndex)
        { }

        /// <summary>
        /// Returns the point unchanged, so the handle follows the mouse freely.
        /// </summary>
        protected override Vector2 ConstrainToData(int handleIndex, Vector2 newPoint)
        {
            return newPoint;
        }
    }
}
