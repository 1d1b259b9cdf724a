/*
 * Helpers for tool input in a WPF view. They pick the tools a view control supports and order them
 * by priority. They move the system cursor when tool feedback asks for it, and reset the cursor
 * when feedback shows an event went unhandled.
 */
namespace Valvaren.Hrs.Common.Presentation.Tools
{
    using System.Collections.Generic;
    
    using Valvaren.Hrs.Framework.Control;
    using Valvaren.Hrs.Framework.Services;
    using Valvaren.Hrs.Framework.ViewControl;

    using Comparison = System.Comparison<Valvaren.Hrs.Framework.Control.Tool>;
    using InvalidOperationException = System.InvalidOperationException;
    using Point = System.Windows.Point;
    using UIElement = System.Windows.UIElement;

    internal class HandlerHelpers
    {
        /// <summary>
        /// Keeps only the tools also present in viewControl.Tools, then sorts them by the view
        /// control's priority, highest first.
        /// </summary>
        public static List<Tool> ViewControlFilteredTools(IViewControl viewControl, Valvaren.Hrs.ISet<Tool> tools)
        {
            List<Tool> filteredTools = new List<Tool>();

            foreach (var tool in tools)
            {
                if (viewControl.Tools.Contains(tool))
                {
                    filteredTools.Add(tool);
                }
            }

            filteredTools.Sort(
                (Tool a, Tool b) =>
                {
                    int priorityOne;
                    int priorityTwo;
                    // Every tool kept must have a priority; one without a priority makes the sort
                    // throw instead of returning a partial order.
                    if (!viewControl.TryGetToolPriority(a, out priorityOne) || !viewControl.TryGetToolPriority(b, out priorityTwo))
                    {
                        throw new InvalidOperationException("Cannot compare tools");
                    }

                    // The reversed subtraction sorts in descending order: priorities 5 and 2 give
                    // 2 - 5 = -3, so the priority-5 tool comes first.
                    return priorityTwo - priorityOne;
                });

            return filteredTools;
        }
    
        public static void MoveMouseIfRequested(UIElement inputElement, Feedback fb)
        {
            if (fb != null && fb.NewCursorPosition != null)
            {
                var newCursorPosition = fb.NewCursorPosition.Value;
                // NewCursorPosition is relative to the element, so the element's screen origin is
                // added. Origin (100, 200) plus (10.7, 5.2) gives (110, 205), because the int
                // casts truncate.
                var upperLeftCornerOfControlOnScreen = inputElement.PointToScreen(new Point(0, 0));
                var platformServices = ApplicationServices.Instance.PlatformServices;
                platformServices.SetCursorPosition(
                    (int)(upperLeftCornerOfControlOnScreen.X + newCursorPosition.X),
                    (int)(upperLeftCornerOfControlOnScreen.Y + newCursorPosition.Y));
            }
        }

        public static void SetCursorIfRequired(Feedback fb, ICursorManager cursorManager)
        {
            if (cursorManager != null)
            {
                // The cursor is reset to the default only when there is no feedback or the
                // feedback reports the event unhandled; handled feedback leaves the cursor as it
                // is.
                if (fb == null || fb.NotHandled)
                {
                    cursorManager.SetCursor("cursor.default");
                }
            }
        }
    }
}
