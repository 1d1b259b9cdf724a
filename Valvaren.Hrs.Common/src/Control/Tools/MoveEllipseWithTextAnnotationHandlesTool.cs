/*
 * Drags the handles of a plain ellipse annotation. The base class computes the resized ellipse
 * from the annotation read through CreateWrappedEllipse. MoveHandleTo then publishes the result as
 * a SetEllipseAnnotationMessage instead of writing the widget state itself.
 */
using System;
using System.Collections.Generic;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.Common.Control.Tools
{
    public class MoveEllipseWithTextAnnotationHandlesTool : MoveEllipseAnnotationHandlesTool
    {
        public MoveEllipseWithTextAnnotationHandlesTool(IAnnotationOverlayWidget widget,
                                                        IReadOnlyState<Matrix44> viewToPatient,
                                                        IReadOnlyState<Matrix44> patientToView,
                                                        IReadOnlyState<Dictionary<int, Vector3>> handlesInView,
                                                        Func<MessageSource> messageSourceCreator,
                                                        int handle = -1) : base(widget, viewToPatient, patientToView, handlesInView, messageSourceCreator, handle)
        {
        }

        public override void MoveHandleTo(Vector2 newHandleLocation)
        {
            // The cast holds only while the base class returns the EllipseWrapper kind built by
            // CreateWrappedEllipse, including the unchanged annotation it returns when a move is
            // refused.
            var rectangleAnnotation = (EllipseWrapper)HandleMovedTo(HandleId, newHandleLocation);
            // Sends the unwrapped annotation under the widget annotation's Id, with a new message
            // source for each move.
            MessageBroadcaster.Instance.Broadcast(new SetEllipseAnnotationMessage(MessageSourceCreator(), Widget.Annotation.Value.Id, rectangleAnnotation.EllipseAnnotation));
        }

        protected override IEllipseAnnotation CreateWrappedEllipse()
        {
            // Throws InvalidCastException unless the widget's annotation is an Ellipse.
            return new EllipseWrapper((Ellipse)Widget.Annotation.Value);
        }
    }
}
