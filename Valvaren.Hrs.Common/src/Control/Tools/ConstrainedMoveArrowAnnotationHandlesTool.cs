namespace Valvaren.Hrs.Common.Control.Tools
{
	using System;
	using System.Collections.Generic;
	using Valvaren.Hrs.Common.Control.Tools;
	using Valvaren.Hrs.Common.Message;
	using Valvaren.Hrs.Framework;
	using Valvaren.Hrs.Framework.Message;
	using Valvaren.Hrs.Framework.Primitives;

	/// <summary>
	/// Constrained movement of a arrow handle
	/// </summary>
	public class ConstrainedMoveArrowAnnotationHandlesTool : MoveAnnotationHandleTool
	{
		public ConstrainedMoveArrowAnnotationHandlesTool(ArrowAnnotationOverlayWidget widget, IReadOnlyState<Matrix44> viewToPatient, IReadOnlyState<Dictionary<int, Vector3>> handlesInView, Func<MessageSource> messageSourceCreator, int dragHandleIndex) : base(widget, viewToPatient, handlesInView, messageSourceCreator, dragHandleIndex)
		{
		}

		/// <summary>
		/// Only handle ids 0 and 1 exist for an arrow; any other id throws, including an id passed
		/// at construction, which is not checked until the first move.
		/// </summary>
		public override void MoveHandleTo(Vector2 newHandleLocation)
		{
			// Convert 2D screen (X,Y) to 3D point in the volume.
			Vector3 annotationHandlePatient = this.ViewToPatient.Value.Transform((Vector3)newHandleLocation); // X and Y have been set at this point.  NOTE: Z is the current oblique plane.
			// Handle 0 sets the arrow start and handle 1 its end; the handle itself moves only
			// when the broadcast message is handled.
			switch (HandleId)
			{
				case 0:
					MessageBroadcaster.Instance.Broadcast(new SetAnnotationStartMessage(MessageSourceCreator.Invoke(), this.Widget.Annotation.Value.Id, annotationHandlePatient));
					break;

				case 1:
					MessageBroadcaster.Instance.Broadcast(new SetAnnotationEndMessage(MessageSourceCreator.Invoke(), this.Widget.Annotation.Value.Id, annotationHandlePatient));
					break;

				default:
					throw new ArgumentException("Handle index is not valid.");
			}
		}
	}
}
