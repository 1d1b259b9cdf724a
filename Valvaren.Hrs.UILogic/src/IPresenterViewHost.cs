using Valvaren.Hrs.PresentationModel;
using System;
using System.Windows;

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Interface to the Presenter for the View HostUI.
    /// </summary>
    public interface IPresenterViewHost : IDisposable
    {
        /// <summary>
        /// Executes this Presenter.
        /// </summary>
        /// <param name="viewContext">Instance of viewport to be initialized.</param>
        /// <param name="displayAreaWindowHandle">Handle of the Window containing the display area.</param>
        void Execute(IViewContext viewContext, System.IntPtr displayAreaWindowHandle);

        /// <summary>
        /// Updates this Presenter.
        /// </summary>
        /// <param name="newViewContext">Instance of viewport to be initialized. This may be the same IContextViewport or another one.</param>
        bool Update(IViewContext newViewContext);

        /// <summary>
        /// Terminates the logic of this Presenter.
        /// </summary>
        void Terminate();

        /// <summary>
        /// This method is called when a user interacts with this IContextViewport. This mainly happens
        /// by clicking on the Viewport itself or one of its windows.
        /// </summary>
        void SelectViewContext();

        /// <summary>Returns the ViewContext associated to this ContextViewport.</summary>
        IViewContext ViewContext { get; }

        /// <summary>
        /// This method is called when a certain IContextViewport gets or lost focus.
        /// </summary>
        /// <param name="hasFocus">True if this IContextViewport is receiving focus; false otherwise.</param>
        void SetFocus(bool hasFocus);

        /// <summary>
        /// Builds the visual element that hosts the view.
        /// </summary>
        object CreateVisual();

        /// <summary>
        /// Returns whether a drag over this host gives drop feedback.
        /// </summary>
        bool DragFeedback();
        
        /// <summary>
        /// Handles a drop onto this host.
        /// </summary>
        void DropHandler();

        /// <summary>
        /// The visual built by CreateVisual.
        /// </summary>
        UIElement Visual { get; }

        /// <summary>
        /// Asks the host UI to redraw.
        /// </summary>
        void InvalidateUI();
    }
}
