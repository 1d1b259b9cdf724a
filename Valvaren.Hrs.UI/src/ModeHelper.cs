using System;
using System.Windows;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UI
{
    /// <summary>
    /// Add-In Window Mode. Use PseudoModal to show the window modal to HRS or
    /// use Modeless to show the window in a independent way (modeless).
    /// </summary>
    public enum HrsWindowMode
    {
        /// <summary>
        /// Windows is shown in PseudoModal mode
        /// </summary>
        PseudoModal,

        /// <summary>
        /// Windows is shown in Modeless mode
        /// </summary>
        Modeless
    }

    /// <summary>
    /// Add-In Window Mask. Use Any if the the TextBox should accept any input. Use Integer if
    /// the TextBox should only accept integer.
    /// </summary>
    public enum MaskType
    {
        /// <summary>
        /// Allow to input any type of text (no mask)
        /// </summary>
        Any,

        /// <summary>
        /// Allow to input only integer numbers
        /// </summary>
        Integer,

        /// <summary>
        /// Allow to input only decimal numbers
        /// </summary>
        Decimal
    }

    /// <summary>
    /// Contract for the window that hosts a view inside a host display area.
    /// </summary>
    internal interface ViewHostUIImpl
    {
        /// <summary>
        /// Receives the display area's native handle, which becomes the parent of the created
        /// window, along with the content to show.
        /// </summary>
        void Create(IViewContext viewContext, IntPtr displayAreaWndHandle, object content);
        void Terminate();

        /// <summary>
        /// Moves the hosted window to the given placement for the given view context.
        /// </summary>
        void Move(Rect placement, IViewContext viewContext);
        void Invalidate();

        bool CanDrag { get; }
        /// <summary>
        /// Native handle of the hosted window.
        /// </summary>
        IntPtr Handle { get; }

        event EventHandler Initialized;
        /// <summary>
        /// Raised before the hosted window closes.
        /// </summary>
        event EventHandler Closing;
    }
}
