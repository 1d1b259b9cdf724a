/*
 * Delays a mouse drag until the pointer has moved more than a small distance. Moves are withheld
 * from the base drag handler until one lands farther than Tolerance from the first move observed;
 * after that, every move is forwarded.
 */
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.ViewControl;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Valvaren.Hrs.Common.Presentation.Tools
{
    class MouseDragWithToleranceHandler
        : MouseDragHandler
    {
        private bool _dragStarted;
        private Vector2? _initialMousePosition;

        public MouseDragWithToleranceHandler(IViewControl viewControl, ISet<Tool> tools, bool mouseLeave, ICursorManager cursorManager,
            UIElement uiElement,
                                RoutedEventReentrancyHelper reentrantEventHelper)
            : base(viewControl, tools, mouseLeave, cursorManager, uiElement, reentrantEventHelper)
        {
        }

        public override void Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // Reset for each interaction, so each drag measures from its own first move.
            _dragStarted = false;
            _initialMousePosition = null;
            base.Execute(sender, e);
        }

        protected override double Tolerance
        {
            // Measured in framework position units, and a move must strictly exceed it.
            get { return 4; }
        }

        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_dragStarted)
            {
                base.OnMouseMove(sender, e);
                return;
            }
            try
            {
                Vector2 mousePosition = WpfTools.WpfToFrameworkPosition(Element, e);

                if (!_initialMousePosition.HasValue)
                {
                    // The reference point is the first move seen, not the press position.
                    _initialMousePosition = mousePosition;
                }

                // Example: the first move is at (10,10). A move to (13,12) is about 3.6 away and
                // ignored; (15,10) is 5 away, so it is forwarded and the drag starts.
                double distance = _initialMousePosition.Value.Distance(mousePosition);
                if (distance > Tolerance)
                {
                    base.OnMouseMove(sender, e);
                    _dragStarted = true;
                }
            }
            catch (InputElementNotOnScreenException)
            {
                e.Handled = false;
            }
        }

        protected override void OnMouseButtonChange(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseButtonChange(sender, e);
            // Overrides whatever the base set. Before the drag starts, the button event stays
            // unhandled and keeps routing.
            e.Handled = _dragStarted;
        }
    }
}
