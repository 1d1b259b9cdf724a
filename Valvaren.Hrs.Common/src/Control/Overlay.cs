using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System.Collections.Generic;
using Valvaren.Hrs.Framework.Presentation;

namespace Valvaren.Hrs.Framework.Control
{
    /// <summary>
    /// The base of the tool overlays: it owns a fixed list of tools and turns the view control's
    /// calls into begin/active/end steps of a drag, wheel steps and imperative events for the
    /// tools it owns. The drag is measured from the click point; MoveMouse puts the cursor back
    /// (the host moves it to the feedback's NewCursorPosition) and the next delta starts there.
    /// </summary>
    public abstract class Overlay : OverlayBase
    {
        private readonly IList<Tool> _tools;
        private Vector2 _lastPoint;
        private Vector2? _newCursorPosition;
        private const double _HandleSizesViewSize = 512.0;

        protected Overlay() : this(new Tool[0]) { }

        protected Overlay(IList<Tool> tools)
        {
            _tools = tools;
        }

        protected Overlay(DrawMode drawMode) : this()
        {
            DrawMode = drawMode;
        }

        /// <summary>The input devices an overlay can hold for itself.</summary>
        public enum InputDevices
        {
            Mouse,
            Keyboard
        }

        public override IList<Tool> Tools => _tools;

        public override IReadOnlyState<IntegerSize2> ViewSize { get; set; }

        protected bool IsActive { get; private set; }

        /// <summary>
        /// True while a drag of this overlay holds the input (from the press to the release).
        /// </summary>
        protected bool IsMouseCaptured => IsActive;

        protected Vector2 InitialClickPoint { get; private set; }

        /// <summary>
        /// The move since the last event (or since the cursor was last put back by MoveMouse).
        /// </summary>
        protected Vector2 DragDelta { get; private set; }

        /// <summary>The point of the mouse event before the current one.</summary>
        protected Vector2 PreviousMousePoint { get; private set; }

        /// <summary>What the last hit test found; the drag that follows it reads it back.</summary>
        protected object HitTestCookie { get; set; }

        /// <summary>
        /// The view's smaller side against the view size the overlays' handle sizes are given for,
        /// so handles grow and shrink with the view.
        /// </summary>
        protected double ViewSizeScale()
        {
            var size = ViewSize.Value;
            return System.Math.Min(size.Width, size.Height) / _HandleSizesViewSize;
        }

        /// <summary>True when the point lies outside a view of the given size.</summary>
        protected static bool IsPointOutsideView(Vector2 point, IntegerSize2 viewSize)
        {
            return point.X < 0 || point.Y < 0 || point.X > viewSize.Width || point.Y > viewSize.Height;
        }

        public override bool OnTestImperativeEvent(Tool tool)
        {
            return _tools.Contains(tool) && OnTestImperativeEventInternal(tool);
        }

        public override Feedback OnImperativeEvent(Tool tool)
        {
            if (!_tools.Contains(tool) || !OnImperativeEventInternal(tool))
            {
                return null;
            }
            return new Feedback(Feedback.HighlightFocus);
        }

        public override Feedback OnHitTest(Tool tool, InputEvent inputEvent)
        {
            if (!_tools.Contains(tool) || !OnHitTestInternal(inputEvent, tool))
            {
                return null;
            }
            return new Feedback(Feedback.FullFocus);
        }

        public override Feedback OnMouseEvent(Tool tool, InputEvent inputEvent)
        {
            if (!_tools.Contains(tool))
            {
                return null;
            }
            _newCursorPosition = null;
            DragDelta = inputEvent.Point - _lastPoint;
            PreviousMousePoint = _lastPoint;
            _lastPoint = inputEvent.Point;
            switch (inputEvent.EventType)
            {
                case EventType.MouseDown:
                    InitialClickPoint = inputEvent.Point;
                    PreviousMousePoint = inputEvent.Point;
                    DragDelta = new Vector2();
                    IsActive = true;
                    OnBeginActive(inputEvent, tool);
                    break;
                case EventType.MouseDrag:
                case EventType.MouseMove:
                    if (!IsActive)
                    {
                        return null;
                    }
                    OnActive(inputEvent, tool);
                    break;
                case EventType.MouseUp:
                case EventType.MouseLeave:
                    if (!IsActive)
                    {
                        return null;
                    }
                    IsActive = false;
                    OnEndActive(inputEvent, tool);
                    return new Feedback(Feedback.NoFocus, _newCursorPosition);
                case EventType.MouseWheel:
                    OnWheel(inputEvent, tool);
                    return new Feedback(Feedback.HighlightFocus, _newCursorPosition);
                default:
                    return null;
            }
            return new Feedback(Feedback.FullFocus, _newCursorPosition);
        }

        public override void OnLostFocus(FocusTypes typeOfFocusLost)
        {
            base.OnLostFocus(typeOfFocusLost);
            IsActive = IsActive && (typeOfFocusLost & FocusTypes.FullFocus) == 0;
        }

        /// <summary>
        /// Asks the host to put the cursor at the given view point; the next delta is measured
        /// from there.
        /// </summary>
        protected void MoveMouse(Vector2 point)
        {
            _newCursorPosition = point;
            _lastPoint = point;
        }

        protected virtual bool OnHitTestInternal(InputEvent inputEvent, Tool tool) => true;

        protected virtual bool OnTestImperativeEventInternal(Tool tool) => true;

        protected virtual bool OnImperativeEventInternal(Tool tool) => false;

        protected virtual void OnBeginActive(InputEvent inputEvent, Tool tool) { }

        protected virtual void OnActive(InputEvent inputEvent, Tool tool) { }

        protected virtual void OnEndActive(InputEvent inputEvent, Tool tool) { }

        protected virtual void OnWheel(InputEvent inputEvent, Tool tool) { }
    }
}
