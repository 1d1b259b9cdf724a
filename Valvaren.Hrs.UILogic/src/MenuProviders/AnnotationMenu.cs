/*
 * Builds the annotation tools context menu: one parent item holding sixteen tool entries, each
 * bound to an AnnotationsCommands command with the view context as its parameter. The instance
 * GetMenu passes the active view context and the static GetMenu passes one from the caller. Both
 * go through GetMenuHelper, which builds a new menu on every call and decides which entries start
 * disabled. The interface properties give MenuManager a fixed Id, a null ViewType and the
 * context-menu mode, so MenuManager places it only in the all-views context-menu list.
 */
using System;
using System.Windows.Controls;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic.MenuProviders
{
    /// <summary>
    /// Context menu for annotation tools, used for all views since ViewType is null. Entries are
    /// turned off depending on the kind of view context.
    /// </summary>
    public sealed class AnnotationMenu : IMenuProvider
    {
        /// <summary>
        /// The provider Id must be a fixed, non-empty Guid, or registration throws.
        /// </summary>
        private static Guid _menuId = new Guid("7A63DEF0-DF94-4b15-9C6D-DD7BE82E49AD");

        #region IMenu Members

        public object GetMenu()
        {
            // Built for the active view context at call time, and that value may be null. The null
            // is passed through as the CommandParameter.
            return GetMenuHelper(ActiveViewProvider.ActiveViewContext);
        }

        /// <summary>
        /// Lets a caller build the menu for a chosen view context instead of the active one; being
        /// static, it is not part of IMenuProvider and does not read ActiveViewProvider.
        /// </summary>
        public static object GetMenu(IViewContext targetViewContext)
        {
            return GetMenuHelper(targetViewContext);
        }

        /// <summary>
        /// Each call makes new MenuItem objects, so no menu is shared between calls. Worked example
        /// of the rules below: a VR context leaves only Arrow, Text, Eraser, Delete All and Sculpt
        /// enabled, 5 of 16; an Spr context turns off Vertebrae, Disc, Cover, Calibrate, False
        /// Positive and Sculpt, leaving 10; a null or other context leaves 12.
        /// </summary>
        public static object GetMenuHelper(IViewContext viewContext)
        {
            // A view context matching neither interface leaves both casts null, so every tool that
            // the code does not always turn off stays enabled.
            IViewContextVR mipVRViewContext = viewContext as IViewContextVR;
            IViewContextSpr mipSprViewContext = viewContext as IViewContextSpr;
            // The parent has no Command and only groups the tools; its header is the same string
            // that DisplayName returns.
            MenuItem topItem = new MenuItem();
            topItem.Header = Localized._menuAnnot_AnnotationText;

            MenuItem subItem = new MenuItem();
            subItem.Header = Localized._menuAnnot_DistanceText;
            subItem.Command = AnnotationsCommands.ActivateLinearDistance;
            // Every entry carries the same view context as its CommandParameter, so each command
            // receives the view the menu was built for.
            subItem.CommandParameter = viewContext;
            // IsEnabled set to false here keeps the entry off whatever its command reports; an
            // entry left enabled can still be greyed out by WPF when its command cannot execute.
            if (mipVRViewContext != null)
            {
                // Distance is turned off in VR views.
                subItem.IsEnabled = false;
            }
            topItem.Items.Add(subItem);

            subItem = new MenuItem();
            subItem.Header = Localized._menuAnnot_ArrowText;
            subItem.Command = AnnotationsCommands.ActivateArrow;
            subItem.CommandParameter = viewContext;
            topItem.Items.Add(subItem);

            subItem = new MenuItem();
            subItem.Header = Localized._menuAnnot_SpineVertebraeText;
            subItem.Command = AnnotationsCommands.ActivateLabelVertebrae;
            subItem.CommandParameter = viewContext;
            // Vertebra and disc labels are turned off in both VR and Spr views.
            if (mipVRViewContext != null || mipSprViewContext != null)
            {
                subItem.IsEnabled = false;
            }
            topItem.Items.Add(subItem);

            subItem = new MenuItem();
            subItem.Header = Localized._menuAnnot_SpineDiskText;
            subItem.Command = AnnotationsCommands.ActivateLabelDisc;
            subItem.CommandParameter = viewContext;
            if (mipVRViewContext != null || mipSprViewContext != null)
            {
                subItem.IsEnabled = false;
            }
            topItem.Items.Add(subItem);

            subItem = new MenuItem();
            subItem.Header = Localized._menuAnnot_EllipticalROIText;
            subItem.Command = AnnotationsCommands.ActivateEllipticalRoi;
            subItem.CommandParameter = viewContext;
            // Elliptical ROI, Ellipse, Simple Angle, Cobb Angle and Point Analysis follow the
            // Distance rule: off in VR views only, so they stay on in Spr views.
            if (mipVRViewContext != null)
            {
                subItem.IsEnabled = false;
            }
            topItem.Items.Add(subItem);

            subItem = new MenuItem();
            subItem.Header = Localized._menuAnnot_TextText;
            subItem.Command = AnnotationsCommands.ActivateText;
            subItem.CommandParameter = viewContext;
            topItem.Items.Add(subItem);

            subItem = new MenuItem();
            subItem.Header = Localized._menuAnnot_EraserText;
            subItem.Command = AnnotationsCommands.ActivateEraser;
            subItem.CommandParameter = viewContext;
            topItem.Items.Add(subItem);

            subItem = new MenuItem();
            subItem.Header = Localized._menuAnnot_DeleteAllText;
            subItem.Command = AnnotationsCommands.ActivateDeleteall;
            subItem.CommandParameter = viewContext;
            topItem.Items.Add(subItem);

            subItem = new MenuItem();
            subItem.Header = Localized._menuAnnot_EllipseText;
            subItem.Command = AnnotationsCommands.ActivateEllipse;
            subItem.CommandParameter = viewContext;
            if (mipVRViewContext != null)
            {
                subItem.IsEnabled = false;
            }
            topItem.Items.Add(subItem);

            subItem = new MenuItem();
            subItem.Header = Localized._menuAnnot_SimpleAngleText;
            subItem.Command = AnnotationsCommands.ActivateSimpleAngle;
            subItem.CommandParameter = viewContext;
            if (mipVRViewContext != null)
            {
                subItem.IsEnabled = false;
            }
            topItem.Items.Add(subItem);

            subItem = new MenuItem();
            subItem.Header = Localized._menuAnnot_CobbAngleText;
            subItem.Command = AnnotationsCommands.ActivateCobbAngle;
            subItem.CommandParameter = viewContext;
            if (mipVRViewContext != null)
            {
                subItem.IsEnabled = false;
            }
            topItem.Items.Add(subItem);

            subItem = new MenuItem();
            subItem.Header = Localized._menuAnnot_PointAnalysisText;
            subItem.Command = AnnotationsCommands.ActivateIntensityAnalysis;
            subItem.CommandParameter = viewContext;
            if (mipVRViewContext != null)
            {
                subItem.IsEnabled = false;
            }
            topItem.Items.Add(subItem);

            subItem = new MenuItem();
            subItem.Header = Localized._menuAnnot_CoverText;
            subItem.Command = AnnotationsCommands.ActivateCover;
            subItem.CommandParameter = viewContext;
            // Cover, Calibrate and False Positive are always turned off, whatever the view.
            subItem.IsEnabled = false;
            topItem.Items.Add(subItem);

            subItem = new MenuItem();
            subItem.Header = Localized._menuAnnot_CalibrateText;
            subItem.Command = AnnotationsCommands.ActivateCalibrate;
            subItem.CommandParameter = viewContext;
            subItem.IsEnabled = false;
            topItem.Items.Add(subItem);

            subItem = new MenuItem();
            subItem.Header = Localized._menuAnnot_FalsePositiveText;
            subItem.Command = AnnotationsCommands.ActivateFalsePositive;
            subItem.CommandParameter = viewContext;
            subItem.IsEnabled = false;
            topItem.Items.Add(subItem);

            subItem = new MenuItem();
            subItem.Header = Localized._menuAnnot_SculptText;
            subItem.Command = AnnotationsCommands.ActivateSculpt;
            subItem.CommandParameter = viewContext;
            // Sculpt is the opposite of the others: it is turned on only in VR views.
            subItem.IsEnabled = false;
            // Sculpt starts off and is switched on only when the VR cast succeeded, so a null
            // context leaves it off.
            if (mipVRViewContext != null) subItem.IsEnabled = true;
            
            topItem.Items.Add(subItem);

            // The parent MenuItem is returned as object, matching the IMenuProvider signature.
            return topItem;
        }

        public Guid Id
        {
            // The same Guid is returned for every instance, because the field is static.
            get { return _menuId; }
        }

        public string DisplayName
        {
            get { return Localized._menuAnnot_AnnotationText; }
        }

        public string IconName
        {
            get { return "Annotation"; }
        }

        public Type ViewType
        {
            // A null ViewType makes MenuManager put this provider in the all-views context list
            // and in no per-type list.
            get { return null; }
        }

        public MenuProviderModes Mode
        {
            // Only the context-menu flag is set, so the provider goes into no toolbar list and,
            // without the prefs flag, not into the Hrs preference list.
            get { return MenuProviderModes.ShowInHrsContextMenu; }
        }

        #endregion
    }
}
