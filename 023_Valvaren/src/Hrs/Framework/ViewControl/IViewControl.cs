/*
 * Defines the error codes a view can report and the contract of a view control. The control
 * exposes its view context, transforms, size, error and link state as observable values. It routes
 * mouse, keyboard and imperative tool events to the view and announces its own disposal. The
 * generic form adds a strongly typed UncachedViewContext.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System.ComponentModel;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Framework.Control;
using System;
using System.Collections.Generic;
using Valvaren.Hrs.Framework.Presentation;

namespace Valvaren.Hrs.Framework.ViewControl
{
    using PresentationModel;
    using Transform;

    /// <summary>
    /// NoError is declared first, so it is the enum's default zero value.
    /// </summary>
    public enum VisualizerErrorCode
    {
        NoError,
        UnhandledException,
        InsufficientResourcesForView,
        InsufficientResourcesForVolume,
        ViewUnlicensed,
        // The volume service cannot be reached (019's VisualizerError).
        ConnectionFailed,
        // The volume's patient orientation cannot be used (031's VR view clears only itself).
        InvalidPatientAnatomicalOrientation
    }

    public interface IViewControl : IDisposable, INotifyPropertyChanged
    {
        IViewContext BaseViewContext { get; }
        ITransformManager TransformManager { get; }

        IReadOnlyState<IntegerSize2> ViewSize { get; }

        IReadOnlyState<VisualizerErrorCode> VisualizerHadError { get; }

        ViewControlError ViewControlError { get; }

        // Mouse and Keyboard Event Handling
        ISet<Tool> Tools { get; }

        ICursorManager CursorManager { get; set; }

        IViewPresentation ViewPresentation { get; set; }

        IReadOnlyState<bool> Linked { get; }

        bool OnHitTest(Tool tool, InputEvent inputEvent);
        bool OnTestImperativeEvent(Tool tool);

        Feedback OnImperativeEvent(Tool tool);

        Feedback OnMouseEvent(Tool tool, InputEvent inputEvent);
        Feedback OnKeyEvent(InputEvent inputEvent);
        /// <summary>
        /// By the usual Try convention, the bool result reports whether a priority was written to
        /// the out parameter for the tool.
        /// </summary>
        bool TryGetToolPriority(
            Tool tool,
            out int priority);

        IEnumerable<IOverlay> GetOverlaysImplementingTool(Tool tool);

        /// <summary>
        /// The event is a plain EventHandler, so subscribers get no disposal-specific event data.
        /// </summary>
        event EventHandler Disposed;
    }
}

namespace Valvaren.Hrs.Framework.ViewControl
{
    using PresentationModel;

    /// <summary>
    /// The constraint keeps the typed context an IViewContext, so it can be used wherever
    /// BaseViewContext's type is expected.
    /// </summary>
    public interface IViewControl<TViewContext>: IViewControl
        where TViewContext: IViewContext
    {
        TViewContext UncachedViewContext { get; }

    }
}
