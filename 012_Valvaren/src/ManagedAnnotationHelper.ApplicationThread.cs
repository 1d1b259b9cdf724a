using System;
using System.Diagnostics;
using System.Windows.Media;
using Valvaren.Hrs;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UILogic;

/// <summary>
/// The application-thread half of ManagedAnnotationHelper: the work its public calls and event handlers hand to the
/// application thread.
/// </summary>
internal partial class ManagedAnnotationHelper
{
    /// <summary>
    /// The tool is left: the focus event is no longer followed, the crosshair length the tool asked for is taken back
    /// while it is still the tool's own, and the tool's hold on the clipped-volume bounds is released.
    /// </summary>
    void DeactivateManagedAnnotationOnSTA(object[] args)
    {
        FocusViewProvider.RaiseFocusEvent -= new EventHandler<CustomEventArgs>(OnHandleFocusEvent);

        IViewContext viewContext = null;
        if (_crtTool4CrosshairLength != Guid.Empty && TryGetPreviousViewContext(_crtTool4CrosshairLength, out viewContext))
        {
            UnsubscribeToCrosshairLength(viewContext);
            SetCrosshairLengthOfSocketGroup(viewContext, null);
        }
        _crtTool4CrosshairLength = Guid.Empty;
        AllManagedViewContextsAccessor.SetShowClippedVolumeBounds(null, ANNOTATION_TOOL_GUID);
    }

    /// <summary>
    /// args[0] is the label type (0 vertebrae, any other value discs); args[1] the view to follow, null for the tracked
    /// one. When that MPR view already holds a label of the type, the native tool shows it, in the study's override
    /// direction when one is set and otherwise in the view's own direction.
    /// </summary>
    unsafe void UpdateManagedSpineLabelDisplayOnSTA(object[] args)
    {
        if (_parent != null && args != null)
        {
            int nSpineLabelType = (int)args[0];
            IViewContext viewContext = args[1] as IViewContext;
            if (viewContext == null)
            {
                TryGetLastSelectedView(out viewContext);
            }

            IViewContextMpr viewContextMpr = viewContext as IViewContextMpr;
            if (viewContextMpr != null)
            {
                bool hasLabel = (nSpineLabelType == 0)
                    ? viewContextMpr.ContextSpineLabel.VertebraLabel.Value.HasValue
                    : viewContextMpr.ContextSpineLabel.DiscLabel.Value.HasValue;
                if (hasLabel)
                {
                    int nDirection = -1;
                    Root root = Root.GetRoot();
                    if (root != null && root.ActiveStudyContext != null)
                    {
                        SpineLabelDirection? overrideDirection = (nSpineLabelType == 0)
                            ? root.ActiveStudyContext.OverrideVertebraDirection
                            : root.ActiveStudyContext.OverrideDiscDirection;
                        if (overrideDirection != null)
                        {
                            nDirection = Get2DDirectionFromMprDirection(overrideDirection.Value);
                        }
                    }
                    FindNextManagedSpineLabelToShowCase5(nSpineLabelType, nDirection, viewContextMpr);
                }
            }
        }
    }

    /// <summary>
    /// The label the 2D tool was set to go on from becomes the study's override label of the type (0 vertebrae, any
    /// other value discs), which the next label placed in an MPR view takes. The native tool gives it as shown, discs
    /// with a dash (L4-L5).
    /// </summary>
    unsafe void SetOverrideMprSpineLabelWith2DOverrideOnSTA(object[] args)
    {
        if (_parent != null && args != null)
        {
            int nSpineLabelType = (int)args[0];
            Root root = Root.GetRoot();
            if (root != null && root.ActiveStudyContext != null)
            {
                string sLabel = null;
                ManagedCommandPool_GetOverrideSpineLabel(_parent, nSpineLabelType, ref sLabel);
                if (!String.IsNullOrEmpty(sLabel))
                {
                    if (nSpineLabelType == 0)
                    {
                        root.ActiveStudyContext.OverrideVertebraLabel = (VertebraLabel)Enum.Parse(typeof(VertebraLabel), sLabel);
                        root.ActiveStudyContext.VertebraOverrideFlag = true;
                    }
                    else
                    {
                        root.ActiveStudyContext.OverrideDiscLabel = (DiscLabel)(ConfigDiscLabel)Enum.Parse(typeof(ConfigDiscLabel), sLabel.Replace('-', '_'));
                        root.ActiveStudyContext.DiscOverrideFlag = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// args[0] is the requested length; null takes the request back. It goes to every MPR view of the tracked view's
    /// socket group, and from then on changes made there by other modes are followed.
    /// </summary>
    void SetModeRequestedCrosshairLengthOnSTA(object[] args)
    {
        IViewContext viewContext = null;
        if (args != null && TryGetLastSelectedView(out viewContext))
        {
            CrosshairLength? length = (CrosshairLength?)args[0];
            IViewContext previousViewContext = null;
            if (_crtTool4CrosshairLength != Guid.Empty && TryGetPreviousViewContext(_crtTool4CrosshairLength, out previousViewContext))
            {
                UnsubscribeToCrosshairLength(previousViewContext);
            }
            // unsubscribed before the change, so the tool's own change is not taken for another mode's
            UnsubscribeToCrosshairLength(viewContext);
            SetCrosshairLengthOfSocketGroup(viewContext, length);
            _crtTool4CrosshairLength = Guid.Empty;
            if (length != null)
            {
                SubscribeToCrosshairLength(viewContext);
                _crtTool4CrosshairLength = viewContext.Id;
            }
        }
    }

    /// <summary>
    /// Another mode changed a crosshair length in the group the tool asked a length of: the request is that mode's now,
    /// so the tool stops following the group and does not take the request back when it is left.
    /// </summary>
    void OnModeRequestedCrosshairLengthOnSTA(object[] args)
    {
        IViewContext viewContext = null;
        if (_crtTool4CrosshairLength != Guid.Empty && TryGetPreviousViewContext(_crtTool4CrosshairLength, out viewContext))
        {
            UnsubscribeToCrosshairLength(viewContext);
        }
        _crtTool4CrosshairLength = Guid.Empty;
    }

    void SetCrosshairLengthOfSocketGroup(IViewContext source, CrosshairLength? length)
    {
        IViewContextSocketGroup socketGroup = null;
        if (TryGetSocketGroup(source, out socketGroup)
            && socketGroup != null)
        {
            foreach (IViewContextSocket socket in socketGroup.Sockets)
            {
                IViewContextMpr viewContextMpr = socket.ViewContext as IViewContextMpr;
                if (viewContextMpr != null)
                {
                    viewContextMpr.ModeRequestedCrosshairLength.Value = length;
                }
            }
        }
    }

    /// <summary>
    /// viewIdArgs[0] is the id of the active view: the "delete all annotations in volume" command is run against it, as the
    /// view's own tool runs it.
    /// </summary>
    void DeleteAllAnnotationsInVolumOnSTA(object[] viewIdArgs)
    {
        IViewContext viewContext = null;
        if (viewIdArgs != null && viewIdArgs[0] != null)
        {
            Guid guid = (Guid)viewIdArgs[0];
            if (ActiveViewContextHelpers.TryGetViewContextFromActiveStudy(ref guid, out viewContext) && viewContext is IContextAnnotation)
            {
                object[] args = { AnnotationsCommands.DeleteAllAnnotationsInVolume, viewContext };
                ExecuteCommandOnSTAThread(args);
            }
        }
    }

    /// <summary>
    /// The focused arrow takes the colour set in the tool's property panel: it is replaced in its volume by a copy in
    /// that colour.
    /// </summary>
    unsafe void ChangePropertyForArrow(Arrow arrow, IViewContext viewContext)
    {
        IContextCommon contextCommon = viewContext as IContextCommon;
        if (_parent != null && contextCommon != null)
        {
            Color foreground = ColorFromRGB(ManagedAnnotationPropertiesColor(_parent));
            Arrow changed = new Arrow(arrow.Start, arrow.End, arrow.ArrowHeadPosition, arrow.Text, arrow.ShowText,
                arrow.Id, arrow.Temporary, arrow.AnnotationPlane, arrow.AnchorPoint, arrow.TextOffset, foreground,
                arrow.FontSize, arrow.Thickness, arrow.PlacementContext);
            ReplaceAnnotation(contextCommon.Volume3d.Value.Annotations, arrow.Id, changed);
        }
    }

    /// <summary>
    /// As for the arrow: the focused ellipse is replaced by a copy in the panel's colour.
    /// </summary>
    unsafe void ChangePropertyForEllipse(Ellipse ellipse, IViewContext viewContext)
    {
        IContextCommon contextCommon = viewContext as IContextCommon;
        if (_parent != null && contextCommon != null)
        {
            Color foreground = ColorFromRGB(ManagedAnnotationPropertiesColor(_parent));
            Ellipse changed = new Ellipse(ellipse.Center, ellipse.UpAxis, ellipse.AcrossAxis, ellipse.UpAxisMagnitude,
                ellipse.AcrossAxisMagnitude, ellipse.Text, ellipse.ShowText, ellipse.Id, ellipse.Temporary,
                ellipse.AnnotationPlane, ellipse.AnchorPoint, ellipse.TextOffset, foreground, ellipse.FontSize,
                ellipse.Thickness, ellipse.PlacementContext);
            ReplaceAnnotation(contextCommon.Volume3d.Value.Annotations, ellipse.Id, changed);
        }
    }

    void TracePermissions(AnnotationMode mode)
    {
        Trace.WriteLine(String.Format("ManagedAnnotationHelper: annotation permissions {0}", mode));
    }
}
