namespace Valvaren.Hrs.UILogic.Presenters
{
    using System;
    using System.Windows;

    /// <summary>
    /// Interface to the View for the HostUI that holds the visual elements in the
    /// MultiDetectorUI area. Allows the presenter to invoke methods within the View.
    /// </summary>
    public interface IViewHostUI
    {
        /// <summary>
        /// Creates the host UI inside the given display area window and links it to its presenter.
        /// </summary>
        void Create(IPresenterViewHost presenter, IntPtr displayAreaWndHandle);
        void Update();
        void Terminate();

        /// <summary>
        /// Moves the host window, for example after its display area changes.
        /// </summary>
        void Move();

        /// <summary>
        /// Invalidates the layout of the visual element.
        /// Call this method when a new visual is set or for overlays.
        /// </summary>
        void Invalidate();

        UIElement Visual { get; }
        UIElement RootVisual { get; }
        /// <summary>
        /// Window handle of the created host.
        /// </summary>
        IntPtr Handle { get; }

        event EventHandler Initialized;

        /// <summary>
        /// Raised before termination so listeners can release resources tied to the view.
        /// </summary>
        event EventHandler Terminating;
    }
}
