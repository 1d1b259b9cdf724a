using System.Windows;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Allows the object to enable or disable dragging the containing window.
    /// </summary>
    public interface IDraggableArea
    {
        /// <summary>
        /// Returns value indicating whether dragging the containing window should be enabled or not.
        /// </summary>
        /// <param name="point"> Specifies the coordinates. </param>
        /// <returns> True if dragging the containing window should be enabled, false if otherwise. </returns>
        bool CanDrag(Point point);
    }
}
