using System;
using System.Windows.Controls;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;
using System.Windows.Input;
using Valvaren.Hrs.Services;

namespace Valvaren.Hrs.UILogic.MenuProviders
{
    /// <summary>
    /// Supplies the 3D segmentation menu: bounds, bone and table visibility, and the
    /// anatomy-specific algorithms.
    /// </summary>
    public sealed class Segmentation : IMenuProvider
    {
        private static Guid _menuId = new Guid("08012B01-049C-4ce3-931E-EDCDA8DDB8E5");

        public object GetMenu()
        {
            return GetMenuHelper(ActiveViewProvider.ActiveViewContext);
        }

        public static object GetMenu(IViewContext targetViewContext)
        {
            return GetMenuHelper(targetViewContext);
        }

        public static object GetMenuHelper(IViewContext viewContext)
        {
            // A null result here means no VR state is read: the checkboxes stay unchecked and the
            // algorithm items get a null parameter.
            var viewVr = viewContext as IViewContextVR;

            // The bone visibility menu item.
            var boneItem = new MenuItem
            {
                Header = Localized.VRShowBoneMenuName,
                Command = VRCommands.ToggleBoneVisibility,
                CommandParameter = viewContext,
                IsEnabled = true
            };

            if (viewVr != null)
            {
                string modality;
                // Gray out when non-CT modality.
                if (GetModalityForContext(viewVr, out modality) && !"CT".Equals(modality, System.StringComparison.OrdinalIgnoreCase))
                {
                    boneItem.IsEnabled = false;
                }

                // Check value of the bone visibility.
                TransferFunction bone = null;
                // Each link in the chain can be null; if any is, or no bone function exists, the
                // item stays unchecked.
                if (viewVr.IntensityTransform != null &&
                    viewVr.IntensityTransform.Value != null &&
                    viewVr.IntensityTransform.Value.SegmentedObjects != null &&
                    viewVr.IntensityTransform.Value.TryGetBoneFunction(out bone))
                {
                    boneItem.IsChecked = bone.Visible;
                }
            }

            // The bounding box visibility.
            var boundingBoxItem = new MenuItem
            {
                Header = Localized.VRBoundigBoxMenuName,
                CommandParameter = viewContext
            };
            if (viewVr != null)
            {
                boundingBoxItem.IsChecked = viewVr.ShowClippedVolumeBounds.Value;
            }

            boundingBoxItem.Command = VRCommands.ToggleVolumeBoundsVisibility;

            // The table visibility.
            var tableItem = new MenuItem
            {
                Header = Localized.VRShowTableMenuName,
                CommandParameter = viewContext
            };

            if (viewVr != null)
            {
                // The table item is checked when the view is not limited to the body domain, so it
                // is the inverse of that flag.
                tableItem.IsChecked = !viewVr.ShowBodyDomainOnly.Value;
            }

            tableItem.Command = VRCommands.ToggleTableVisibility;

            var item = new MenuItem
            {
                Header = Localized.VRMenuSegmentation
            };

            item.Items.Add(boundingBoxItem);

            item.Items.Add(new Separator());

            // Add the bone and table items to the segmentation menu.
            item.Items.Add(boneItem);
            item.Items.Add(tableItem);

            item.Items.Add(new Separator());

            // Add the segmentation algorithm menu items for the different anatomy types.
            item.Items.Add(CreateSegmentationAlgorithmMenuItem(viewVr, Localized.VRApplyGeneralAlgMenuName, VRCommands.ApplyGeneralAlgorithm));
            item.Items.Add(CreateSegmentationAlgorithmMenuItem(viewVr, Localized.VRApplyThoraxAlgMenuName, VRCommands.ApplyThoraxAlgorithm));
            item.Items.Add(CreateSegmentationAlgorithmMenuItem(viewVr, Localized.VRApplyAbdomenAlgMenuName, VRCommands.ApplyAbdomenAlgorithm));
            item.Items.Add(CreateSegmentationAlgorithmMenuItem(viewVr, Localized.VRApplyThighAlgMenuName, VRCommands.ApplyThighAlgorithm));

            return item;
        }

        /// <summary>
        /// Gets the modality of the sequence assigned to the DICOM reference for the given VR-Context.
        /// </summary>
        /// <param name="contextVR">VR-Context</param>
        /// <param name="modality">Returns the modality of the related sequence or null.</param>
        /// <returns>Returns true if the menu can be generated.</returns>
        public static bool GetModalityForContext(IContextVR contextVR, out string modality)
        {
            modality = null;

            var contextSequence = contextVR as IContextSequence;
            if (contextSequence != null &&
                contextSequence.Sequence != null &&
                contextSequence.Sequence.Value != null &&
                contextSequence.Sequence.Value.ImageModality != null)
            {
                modality = contextSequence.Sequence.Value.ImageModality.Code;
            }
            
            return modality != null;
        }

        /// <summary>
        /// Creation of an algorithm menu item.
        /// </summary>
        /// <remarks>
        /// Creates a menu item for a segmemtation algorithm.
        /// </remarks>
        /// <param name="viewContext">View context for commands.</param>
        /// <param name="header">Menu item text/header.</param>
        /// <param name="command">The command associated with the algorithm.</param>
        /// <returns>The newly instantiated <see cref="MenuItem"/> </returns>
        private static MenuItem CreateSegmentationAlgorithmMenuItem(IContextVR viewContext, string header, ICommand command)
        {
            return new MenuItem
            {
                Header = header,
                CommandParameter = viewContext,
                Command = command,
                IsCheckable = true,
                IsChecked = (viewContext != null && object.ReferenceEquals(command, GetCommandForAlgorithmId(viewContext.AnatomicalRegion.Value)))
            };
        }

        /// <summary>
        /// Gets the command for the given algorithm.
        /// </summary>
        /// <param name="anatomicalRegion">Algorithm type id.</param>
        private static ICommand GetCommandForAlgorithmId(AnatomicalRegion anatomicalRegion)
        {
            switch (anatomicalRegion)
            {
                case AnatomicalRegion.All: return VRCommands.ApplyGeneralAlgorithm;
                case AnatomicalRegion.Thorax: return VRCommands.ApplyThoraxAlgorithm;
                case AnatomicalRegion.Abdomen: return VRCommands.ApplyAbdomenAlgorithm;
                case AnatomicalRegion.Thighs: return VRCommands.ApplyThighAlgorithm;

                default: return null;
            }
        }
        public Guid Id => _menuId;

        public string DisplayName => Localized.VRSettingsName;

        public string IconName => string.Empty;

        public Type ViewType => typeof(ViewContextVR);

        public MenuProviderModes Mode => MenuProviderModes.OverlayMenu | MenuProviderModes.ActiveViewMenu;
    }
}
