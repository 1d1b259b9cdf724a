namespace Valvaren.Hrs.Common.Control.Tools
{
	using System;
	using System.Collections.Generic;
	using Valvaren.Hrs.Common.Message;
	using Valvaren.Hrs.Framework;
	using Valvaren.Hrs.Framework.Control;
	using Valvaren.Hrs.Framework.Message;
	using Valvaren.Hrs.Framework.Primitives;

	/// <summary>
	/// ToolBase implementation for pulling drag handles on a given widget.
	/// </summary>
	public abstract class MoveAnnotationHandleTool : ToolBase, IMoveAnnotationHandleTool
	{
		private int _handle;
		private bool _useClickOffset;
		private IAnnotationOverlayWidget _widget;
		private IReadOnlyState<Dictionary<int, Vector3>> _handlesInView;

		/// <summary>
		/// OnBeginActive implementation for annotations.
		/// </summary>
		public override void OnBeginActive(InputEvent inputEvent, Tool tool)
		{
			// The offset is measured from the handle's stored position at press time, so a later
			// drag keeps the handle at the same spot relative to the cursor instead of jumping it
			// under the pointer.
			if (_useClickOffset)
			{
				// Calculate the offset between click point and the handle.
				Vector2 handleOffset = (Vector2)this.HandlesInView.Value[this.HandleId];
				this.ClickToHandleOffset = handleOffset - inputEvent.Point;
			}
			else
			{
				// With no offset the handle snaps to the pressed point on the first event, after
				// being constrained to the data.
				this.ClickToHandleOffset = new Vector2(0, 0);
			}

			// Check to see if we need to move the handle.
			Vector2 newHandleLocation = inputEvent.Point.Add(this.ClickToHandleOffset);
			// The point is constrained before the equality test, so a press outside the data that
			// clamps back onto the current handle position broadcasts nothing.
			newHandleLocation = this.ConstrainToData(HandleId, newHandleLocation);

			// Moves within DoubleEpsilon of the current handle position are skipped to avoid
			// broadcasting a message for no visible change.
			if (!newHandleLocation.Equals((Vector2)this.HandlesInView.Value[this.HandleId], Valvaren.Hrs.Helpers.DoubleEpsilon))
			{
				this.MoveHandleTo(newHandleLocation);
			}

			// This causes the handle color to change on the widget to indicate it is being edited.
			this.Widget.BeingEdited = true;
		}

		/// <summary>
		/// OnActive implementation for annotations.
		/// </summary>
		public override void OnActive(InputEvent inputEvent, Tool tool)
		{
			// OnBeginActive has no such check, so a null event there fails on the first
			// dereference instead of with this exception.
			if (inputEvent == null)
				throw new ArgumentNullException(nameof(inputEvent));

			// Check to see if we need to move the handle.
			Vector2 newHandleLocation = inputEvent.Point.Add(this.ClickToHandleOffset);
			// Same order as OnBeginActive: offset first, then constrain, then compare, so the
			// offset chosen at press time applies to every move event.
			newHandleLocation = this.ConstrainToData(HandleId, newHandleLocation);

			if (!newHandleLocation.Equals((Vector2)this.HandlesInView.Value[this.HandleId], Valvaren.Hrs.Helpers.DoubleEpsilon))
			{
				this.MoveHandleTo(newHandleLocation);
			}
		}

		/// <summary>
		/// OnEndActive implementation for annotations.
		/// </summary>
		public override void OnEndActive(InputEvent inputEvent, Tool tool)
		{
			// The base call runs before BeingEdited is cleared; the widget stays in its edited
			// colour until the base handling returns.
			base.OnEndActive(inputEvent, tool);

			// This causes the handle color to change on the widget to indicate it is no longer being edited.
			this.Widget.BeingEdited = false;
		}
		#region IMoveAnnotationHandleTool Implementation
		/// <summary>
		/// The handle Id to be moved by this tool.
		/// </summary>
		public int HandleId
		{
			get { return _handle; }
			set { _handle = value; }
		}
		/// <summary>
		/// The widget represented by this tool.
		/// </summary>
		public IAnnotationOverlayWidget Widget
		{
			get { return _widget; }
			set { _widget = value; }
		}
		/// <summary>
		/// The handle structure derived in the AnnotationOverlayWidget.  
		/// Index in the dictionary is the handle index.
		/// </summary>
		public IReadOnlyState<Dictionary<int, Vector3>> HandlesInView
		{
			get { return _handlesInView; }
			set { _handlesInView = value; }
		}
		#endregion

		/// <summary>
		/// Constructor accepts the widget this tool is going to update.
		/// Each mouse-move event, MoveHandleTo is called on this tool resulting
		/// in point-data moving somewhere.
		/// </summary>
		/// <param name="widget">widget this is moving.</param>
		/// <param name="viewToPatient">Pointer to the volume mapper's current view-to-world matrix.</param>
		/// <param name="messageSourceCreator">Creates message sources.</param>
		/// <param name="handle">index of the handle to move</param>
		protected MoveAnnotationHandleTool(IAnnotationOverlayWidget widget, IReadOnlyState<Matrix44> viewToPatient, IReadOnlyState<Dictionary<int,Vector3>> handlesInView, Func<MessageSource> messageSourceCreator, int handle) : this(widget, viewToPatient, handlesInView, messageSourceCreator, handle, true)
		{
		}

		/// <summary>
		/// HandlesInView must hold an entry for the handle id before activation, because both the
		/// offset and the equality check index it directly.
		/// </summary>
		protected MoveAnnotationHandleTool(IAnnotationOverlayWidget widget, IReadOnlyState<Matrix44> viewToPatient, IReadOnlyState<Dictionary<int, Vector3>> handlesInView, Func<MessageSource> messageSourceCreator, int handle, bool useClickOffset) : base(messageSourceCreator)
		{
			this.Widget = widget;
			this.HandlesInView = handlesInView;
			this.ViewToPatient = viewToPatient;
			_handle = handle;
			_useClickOffset = useClickOffset;
		}

		/// <summary>
		/// This constructor leaves Widget, HandlesInView and ViewToPatient null, so a subclass
		/// using it must set them before the tool becomes active.
		/// </summary>
		protected MoveAnnotationHandleTool(bool useClickOffset, Func<MessageSource> messageSourceCreator) :
			base(messageSourceCreator)
		{
			_useClickOffset = useClickOffset;
		}

		/// <summary>
		/// This tool moves the handle to the exact point the user clicked.  
		/// However, it's often more desirable for the user to place the handle at a 
		/// certain point directly under the mouse cursor.  This sets the offset 
		/// between the click location and the handle location so that it can be added
		/// to the new click location to produce the desired location on a mouse-move event.
		/// </summary>
		protected Vector2 ClickToHandleOffset { get; set; }

		/// <summary>
		/// Ensures that the handle is placed within the data.
		/// </summary>
		protected virtual Vector2 ConstrainToData(int handleIndex, Vector2 newPoint)
		{
			// When the visible bounds are invalid or not convex the handle stays where it is,
			// since the closest-point clamp below is only used on a valid convex polygon.
			Polygon volumeVisibleBounds = this.Widget.Parent.VolumeBoundsInView.Value;
			if (!volumeVisibleBounds.Valid || !volumeVisibleBounds.IsConvex)
				return (Vector2)this.HandlesInView.Value[this.HandleId];

			// A point outside the bounds is pulled to the nearest point on the polygon, so
			// dragging past the data edge makes the handle slide along that edge.
			if (volumeVisibleBounds.Contains(newPoint))
				return newPoint;
			else
				return volumeVisibleBounds.ClosestPointOnPolygonToPoint(newPoint);
		}

		/// <summary>
		/// Gets the point-reference transform of the volume.
		/// </summary>
		protected IReadOnlyState<Matrix44> ViewToPatient { get; private set; }

		/// <summary>
		/// MoveHandleTo implementation must be supplied by an instantiation
		/// of this tool.  It performs MessageBroadcaster-based broadcasts
		/// of messages that move point-handles around.
		/// </summary>
		/// <param name="newHandleLocation">Where to move it to</param>
		public abstract void MoveHandleTo(Vector2 newHandleLocation);
	}
}
