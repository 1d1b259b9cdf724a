/*
 * Connects the routed commands for 3D window and level presets (save, update, delete, apply by
 * name, apply default, show all, open the editor) to the global command target. It keeps the
 * per-preset runtime commands in step with the user presets held in ApplicationSettings. It also
 * follows the active VR view context: on each active-view change it unhooks the previous context,
 * found through _prevContextGuid, and then hooks the new one. It listens to that context's
 * bounding box, orientation, intensity transform and volume, and sends refresh requests to the
 * display protocol editor or volume-loaded events to the WL3D panel. All state is static (the
 * editor presenter, the VolumeHelper, the last context id and the handler delegates), so the
 * constructor only performs the registrations and subscriptions.
 */
using log4net;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UIIntegration;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// A manager that handles window and level commands.
    /// </summary>
    internal class WindowLevel3DCommandsHandler
    {
        #region Members

        /// <summary>
        /// The 3D preset editor presenter. It stays null until the editor is first shown, and
        /// Show3DPresetsEditor replaces it whenever the previous dialog is no longer on.
        /// </summary>
        static IPresenterPreset3DEditor _presenter;

        /// <summary>
        /// The handler is kept in a static field so that the same delegate instance can be removed
        /// later with -=; a lambda written inline would create a new delegate that removal could
        /// not match. It ignores the sender and rechecks the active view context on every Volume3d
        /// property change.
        /// </summary>
        static PropertyChangedEventHandler _volumeChangedHandler = new PropertyChangedEventHandler(((s, e) =>
                {
                    IViewContextVR contextVR = ActiveViewProvider.ActiveViewContext as IViewContextVR;

                    // The volume is only checked while someone shows its state: either the display
                    // protocol editor is active or the WL3D panel is visible.
                    if (UIHelpers.IsDpeActive() || WL3DEvents.IsWL3DPanelVisible)
                    {
                        CheckVolume(contextVR);
                    }
                }));
        /// <summary>
        /// The bounding box and orientation handlers are held in fields for the same reason:
        /// SubscribeToActiveVR adds them and UnsubscribeToLastActiveVR must remove the identical
        /// instance.
        /// </summary>
        static PropertyChangedEventHandler _boundingBoxChanged = new PropertyChangedEventHandler((s, e) => { UpdateDPEUI(); });
        static PropertyChangedEventHandler _orientationChanged = new PropertyChangedEventHandler((s, e) => { UpdateDPEUI(); });
        /// <summary>
        /// Waits for a volume that is not yet loaded. At most one is held at a time: each path that
        /// creates or clears it disposes the previous one first.
        /// </summary>
        static private VolumeHelper _volumeHelper;
        /// <summary>
        /// Id of the VR view context last hooked by SubscribeToActiveVR, or Guid.Empty when none is
        /// hooked. The unsubscribe methods use it to find that context again in Root.ViewContexts.
        /// </summary>
        static private Guid _prevContextGuid;

        private static readonly ILog logger_ = LogManager.GetLogger(typeof(WindowLevel3DCommandsHandler));

        #endregion

        #region Constructor

        /// <summary>
        /// Every call registers all command bindings and subscribes the static handlers, so the
        /// state they work on is shared by all instances.
        /// </summary>
        public WindowLevel3DCommandsHandler()
        {
            Context3DPresetsInstance = Context3DPresets.Instance;
            RegisterCommands();
            RegisterUICommands();
            RegisterRuntimeCommands();
            // The site preset collection only handles the ReplaceAll action; see
            // Site3DPresets_CollectionChanged.
            ApplicationSettings.Instance.Presets3DSettings.Site3DPresets.CollectionChanged += Site3DPresets_CollectionChanged;
            ActiveViewProvider.ActiveViewChanged += HandleActiveViewChange;
            WL3DEvents.WL3DVisible += OnVisibleChanged;
            WL3DEvents.WL3DHidden += OnVisibleChanged;
        }

        #endregion

        #region handlers
        static private void RegisterCommands()
        {
            // Save, delete and update take the view context from the command parameter when one is
            // given, and otherwise from the active view. A parameter that is not an IContextVR
            // becomes null and the handler does nothing.
            CommandManager.RegisterClassCommandBinding(
            CommandTargetProvider.GlobalTarget,
            new CommandBinding(
                  WindowLevel3DCommands.Save3DPreset,
                  (s, e) =>
                  {
                      SaveUser3DPreset((e.Parameter ?? ActiveViewProvider.ActiveViewContext) as IContextVR);
                  }));

            CommandManager.RegisterClassCommandBinding(
           CommandTargetProvider.GlobalTarget,
           new CommandBinding(
                 WindowLevel3DCommands.Delete3DPreset,
                 (s, e) =>
                 {
                     DeleteUser3DPreset((e.Parameter ?? ActiveViewProvider.ActiveViewContext) as IContextVR);
                 },
                 (s, e) =>
                 {
                     // Delete and update are enabled only while the active view is a VR context
                     // whose helpers do not report the action as disabled. Apply by name and apply
                     // default are always enabled.
                     e.CanExecute = CanDelete3DPreset();
                     e.Handled = true;
                 }));

            CommandManager.RegisterClassCommandBinding(
           CommandTargetProvider.GlobalTarget,
           new CommandBinding(
                 WindowLevel3DCommands.Update3DPreset,
                 (s, e) =>
                 {
                     UpdateUser3DPreset((e.Parameter ?? ActiveViewProvider.ActiveViewContext) as IContextVR);
                 },
                 (s, e) =>
                 {
                     e.CanExecute = CanUpdate3DPreset();
                     e.Handled = true;
                 }));

            CommandManager.RegisterClassCommandBinding(
           CommandTargetProvider.GlobalTarget,
           new CommandBinding(
                 WindowLevel3DCommands.Apply3DPresetByName,
                 (s, e) =>
                 {
                     // The preset name comes from the command parameter. A non-string parameter
                     // gives null, and Apply3DPreset then does nothing.
                     Apply3DPreset(e.Parameter as string, ActiveViewProvider.ActiveViewContext as IContextVR);
                 },
                 (s, e) =>
                 {
                     e.CanExecute = true;
                     e.Handled = true;
                 }));

            CommandManager.RegisterClassCommandBinding(
           CommandTargetProvider.GlobalTarget,
           new CommandBinding(
                 WindowLevel3DCommands.ApplyDefault3DPreset,
                 (s, e) =>
                 {
                     ApplyDefault3DPreset(ActiveViewProvider.ActiveViewContext as IContextVR);
                 },
                 (s, e) =>
                 {
                     e.CanExecute = true;
                     e.Handled = true;
                 }));
        }

        static private void RegisterUICommands()
        {
            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(WindowLevel3DCommands.ShowAll3DPresets,
                    (s, e) =>
                    {
                        ShowAll3DPresets((e.Parameter ?? ActiveViewProvider.ActiveViewContext) as IContextVR);
                    }));

            CommandManager.RegisterClassCommandBinding(
                CommandTargetProvider.GlobalTarget,
                new CommandBinding(WindowLevel3DCommands.Show3DPresetsEditor,
                    (s, e) =>
                    {
                        Show3DPresetsEditor((e.Parameter ?? ActiveViewProvider.ActiveViewContext) as IContextVR);
                    }));
        }

        static private void RegisterRuntimeCommands()
        {
            // Binds every runtime command already registered in the WindowLevel3D category. The
            // handler reads the preset name from the command's Text, so each command applies the
            // preset whose name it shows.
            foreach (var commandBinding in HrsCommandsUtils.RuntimeManagedCommands
                   .Where(c => c.Category == CommandCategories.WindowLevel3D)
                   .Select(c => new CommandBinding(c,
                   (s, e) =>
                       Apply3DPreset(((e.Command as RoutedHrsCommand) as RoutedUICommand).Text, e.Parameter))))
            {
                CommandManager.RegisterClassCommandBinding(
                    CommandTargetProvider.GlobalTarget,
                    commandBinding);
            }

            // Commands added later in that category are bound as they arrive, with the same
            // Text-based handler.
            HrsCommandsUtils.RuntimeManagedCommandAdded += (RoutedHrsCommand c) =>
            {
                if (c.Category == CommandCategories.WindowLevel3D)
                {
                    CommandManager.RegisterClassCommandBinding(
                    CommandTargetProvider.GlobalTarget,
                    new CommandBinding(c,
                    (s, e) =>
                          Apply3DPreset(((e.Command as RoutedHrsCommand) as RoutedUICommand).Text, e.Parameter)));
                }
            };
        }

        private void Site3DPresets_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The cast expects the custom event args type, and only ReplaceAll is handled; any
            // other custom action throws NotImplementedException.
            switch ((e as CustomNotifyCollectionChangedEventArgs).CustomAction)
            {
                case CustomNotifyCollectionChangedAction.ReplaceAll:
                    OnReplaceAllSitePresets();
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Respond to the ReplaceAll notification.
        /// </summary>
        static private void OnReplaceAllSitePresets()
        {
            // Re-create command bindings
            BindNewRunTimeManagedCommands();
            // Reset the state of all presets
            WindowLevel3DPresetsHelpers.ResetLastUsedPreset();
            // Clearing the last-used and applied preset state follows the rebinding, because the
            // replaced set may no longer hold the presets that were recorded.
            WindowLevel3DPresetsHelpers.ResetAllAppliedPresets();
        }

        /// <summary>
        /// Active view changed. We need to subscribe to property changes on the active view context.
        /// </summary>
        static private void HandleActiveViewChange()
        {
            // Unsubscribing must come first: it looks up the old context through _prevContextGuid
            // and then clears it, and SubscribeToActiveVR overwrites that id with the new context.
            UnsubscribeToLastActiveVR();
            SubscribeToActiveVR();
        }
        #endregion

        #region WL3DPanel visible/hidden/Active view changed.

        /// <summary>
        /// Called when WL3DPanel is hidden or visible.
        /// </summary>
        static private void OnVisibleChanged()
        {
            // Passing null makes both calls fall back: subscribing uses the active view context,
            // and unsubscribing uses the context stored in _prevContextGuid.
            if (WL3DEvents.IsWL3DPanelVisible)
            {
                SubscribeToVolumeChanged(null);
            }
            else //hidden
            {
                UnsubscribeToLastVolumeChanged(null);
            }
        }

        private static void SubscribeToActiveVR()
        {
            // With no VR context or no volume, nothing is hooked, and both the stored id and the
            // presets' active context are cleared.
            IViewContextVR contextVR = ActiveViewProvider.ActiveViewContext as IViewContextVR;
            if (contextVR == null || contextVR.Volume3d == null)
            {
                _prevContextGuid = Guid.Empty;
                Context3DPresets.Instance.ActivViewContextVR.Value = null;
                return;
            }
            if (contextVR.ShowClippedVolumeBounds != null)
            {
                // Each of these properties is optional, so each subscription is guarded
                // separately. No duplicate subscriptions arise because HandleActiveViewChange
                // always unhooks the previous context before this runs.
                contextVR.ShowClippedVolumeBounds.PropertyChanged += _boundingBoxChanged;
            }

            if (contextVR.Orientation != null)
            {
                contextVR.Orientation.PropertyChanged += _orientationChanged;
            }

            if (contextVR.IntensityTransform != null)
            {
                contextVR.IntensityTransform.PropertyChanged += OnIntensityTransformChanged;
            }
            // While the editor dialog is open, it is pointed at the new context. Assigning null
            // first makes the final assignment a change from null, even when the same context is
            // assigned again.
            if (_presenter != null && _presenter.IsDialogOn())
            {
                if (Context3DPresets.Instance != null && Context3DPresets.Instance.ActivViewContextVR != null)
                {
                    Context3DPresets.Instance.ActivViewContextVR.Value = null;
                    Context3DPresets.Instance.ActivViewContextVR.Value = contextVR;
                }
            }

            //When the dlg is active, its ok to change the active view since this dlg is for a 3D prsent
            if (UIHelpers.IsDpeActive() || WL3DEvents.IsWL3DPanelVisible)
            {
                SubscribeToVolumeChanged(contextVR);
                // The display protocol editor's appearance flag is only set here, and only while
                // the editor is active. UnsubscribeToLastActiveVR clears it again once the editor
                // is no longer active.
                if (UIHelpers.IsDpeActive() && !WindowLevel3DPresetsHelpers.DPEAppearanceOn)
                {
                    WindowLevel3DPresetsHelpers.DPEAppearanceOn = true;
                }
            }
            // Recorded last, and only after a successful hook, so the next unsubscribe finds
            // exactly this context.
            _prevContextGuid = contextVR.Id;
        }

        private static void UnsubscribeToLastActiveVR()
        {
            var root = Root.GetRoot();
            // Without a root nothing is unhooked, and _prevContextGuid keeps its value.
            if (root == null)
            {
                return;
            }

            // The previous context is found by id rather than held by reference. If it has left
            // the view context list, the property unhooking is skipped, but the volume and helper
            // cleanup below still runs.
            var lastActiveContextVRs = from vc in root.ViewContexts
                              where (vc is IViewContextVR) && vc.Id == _prevContextGuid
                              select vc;

            var lastActiveContextVR = lastActiveContextVRs.FirstOrDefault();

            IViewContextVR contextVR = lastActiveContextVR as IViewContextVR;
            if (contextVR != null)
            {
                if (contextVR.ShowClippedVolumeBounds != null)
                {
                    contextVR.ShowClippedVolumeBounds.PropertyChanged -= _boundingBoxChanged;
                }

                if (contextVR.Orientation != null)
                {
                    contextVR.Orientation.PropertyChanged -= _orientationChanged;
                }

                if (contextVR.IntensityTransform != null)
                {
                    contextVR.IntensityTransform.PropertyChanged -= OnIntensityTransformChanged;
                }
            }
            //disconnect from volume of the active view.
            UnsubscribeToLastVolumeChanged(contextVR);
            if (WindowLevel3DPresetsHelpers.DPEAppearanceOn && !UIHelpers.IsDpeActive())
            {
                WindowLevel3DPresetsHelpers.DPEAppearanceOn = false;
            }
            _prevContextGuid = Guid.Empty;
        }

        /// <summary>
        /// Tells manual edits of the intensity transform apart from changes made by applying a
        /// preset, using the Applying3DPreset flag.
        /// </summary>
        private static void OnIntensityTransformChanged(object sender, PropertyChangedEventArgs e)
        {
            IViewContextVR contextVR = ActiveViewProvider.ActiveViewContext as IViewContextVR;
            //Protect against PresentationModel not being set up correctly [WLH-3246]
            if (contextVR == null)
            {
                return;
            }

            // A manual edit means the view no longer shows a named preset or the default, so both
            // markers are cleared. The preset key is only reset when one is set.
            if (!WindowLevel3DPresetsHelpers.Applying3DPreset)
            {
                if (contextVR.UseDefaultIntensityTransform != null)
                {
                    contextVR.UseDefaultIntensityTransform.Value = false;
                }
                if (contextVR.IntensityTransform3DPreset != null)
                {
                    var currSelectedPresetPair = contextVR.IntensityTransform3DPreset.Value;
                    if (currSelectedPresetPair.HasValue)
                    {
                        contextVR.IntensityTransform3DPreset.Value = null;
                    }
                }
            }
            else
            {
                // This branch handles the change caused by applying a preset. Both flags are
                // consumed here, so the next change counts as a manual edit.
                // UseDefaultIntensityTransform stays true only when ApplyDefault3DPreset set
                // ApplyingDefault3DPreset, which it does only while the display protocol editor is
                // active; otherwise it is reset to false here.
                if (!WindowLevel3DPresetsHelpers.ApplyingDefault3DPreset)
                {
                    contextVR.UseDefaultIntensityTransform.Value = false;
                }
                WindowLevel3DPresetsHelpers.ApplyingDefault3DPreset = false;
                WindowLevel3DPresetsHelpers.Applying3DPreset = false;
            }
            UpdateDPEUI();
        }

        /// <summary>
        /// Notifies HRS that the active view has changed and we need to update the DP to the current status.
        /// </summary>
        private static void UpdateDPEUI()
        {
            if (UIHelpers.IsDpeActive())
            {
                // The refresh request is sent only while the display protocol editor is active;
                // otherwise the method does nothing.
                HrsCommandManager.SendCommandToHrs(IndexViewportCommands.RefreshDisplayProtocolafterapplyingaPreset, null);
            }
        }
        #endregion
        #region Volume notifications
        /// <summary>
        /// When context is null or not a VR context, the active view context is used instead.
        /// </summary>
        static private void SubscribeToVolumeChanged(IViewContext context = null)
        {
            IViewContextVR contextVR = context as IViewContextVR ??
                                       ActiveViewProvider.ActiveViewContext as IViewContextVR;
            if (contextVR != null)
            {
                //DE16966 - needed since VolumeHelper uses strong reference and so we hold 
                // a previous volume alive if focus was changed.     
                if (_volumeHelper != null)
                {
                    _volumeHelper.Dispose();
                    _volumeHelper = null;
                }
                if (contextVR.Volume3d != null)
                {
                    // Removing before adding keeps the handler attached at most once, even when
                    // this runs again for the same volume.
                    contextVR.Volume3d.PropertyChanged -= _volumeChangedHandler;
                    contextVR.Volume3d.PropertyChanged += _volumeChangedHandler;
                }
                // Checks once straight away, so a volume that is already loaded is reported
                // without waiting for a property change.
                CheckVolume(contextVR);
            }
        }
        /// <summary>
        /// The state comes from the active visual's data provider, not from the context passed in.
        /// With no provider nothing happens. With a volume not yet loaded, a fresh VolumeHelper
        /// waits for it. With a loaded volume, notification happens at once.
        /// </summary>
        static private void CheckVolume(IViewContextVR contextVR)
        {
            IWindowLevelDataProvider dataProvider = ActiveViewProvider.ActiveVisual as IWindowLevelDataProvider;

            //DE16802 - check for null
            if (dataProvider != null && !dataProvider.IsVolumeLoaded())
            {
                if (_volumeHelper != null)
                {
                    _volumeHelper.Dispose();
                    _volumeHelper = null;
                }
                _volumeHelper = new VolumeHelper(dataProvider);
                // Applies the same rules as the already-loaded branch below, but deferred until
                // the helper raises VolumeLoaded. Visibility is rechecked at that moment rather
                // than when subscribing.
                _volumeHelper.VolumeLoaded += () =>
                {
                        if (WL3DEvents.IsWL3DPanelVisible)
                        {
                            WL3DEvents.OnVolumeLoaded();
                        }
                        if (UIHelpers.IsDpeActive())
                        {
                            UpdateDPEUI();
                        }
                };
            }
            else if (dataProvider != null && dataProvider.IsVolumeLoaded())
            {
                if (WL3DEvents.IsWL3DPanelVisible)
                {
                    WL3DEvents.OnVolumeLoaded();
                }
                if (UIHelpers.IsDpeActive())
                {
                    UpdateDPEUI();
                }
            }
        }

        static private void UnsubscribeToLastVolumeChanged(IViewContext context = null)
        {
            // Clears the context shown by the preset editor before unhooking anything.
            if (Context3DPresets.Instance != null && Context3DPresets.Instance.ActivViewContextVR != null)
            {
                Context3DPresets.Instance.ActivViewContextVR.Value = null;
            }

            if (_volumeHelper != null)
            {
                _volumeHelper.Dispose();
                _volumeHelper = null;
            }

            IViewContextVR contextVR = context as IViewContextVR;

            // A null or non-VR context, together with a stored id, triggers a lookup of the last
            // hooked context. With no stored id and no context, only the helper and editor context
            // are cleared.
            if (contextVR == null && _prevContextGuid != Guid.Empty)
            {
                //Context may not be passed in always, so use the last known context.
                var root = Root.GetRoot();
                if (root == null)
                {
                    return;
                }

                var lastActiveVRContexts = from vc in root.ViewContexts
                                  where (vc is IViewContextVR) && vc.Id == _prevContextGuid
                                  select vc;
           
                var lastActiveVRContext = lastActiveVRContexts.FirstOrDefault();

                contextVR = lastActiveVRContext as IViewContextVR;
            }
            if (contextVR != null && contextVR.Volume3d != null)
            {
                contextVR.Volume3d.PropertyChanged -= _volumeChangedHandler;
            }
        }
        #endregion

        #region Command binding
        /// <summary>
        /// Binds the new runtime managed commands for window and level in the current system.
        /// </summary>
        private static void BindNewRunTimeManagedCommands()
        {
            // The orderby makes the query buffer all matching commands before the first is
            // yielded, so removing commands inside the loop does not change the sequence being
            // enumerated.
            var c_runtimeCommandsToUnbind = from c in HrsCommandsUtils.RuntimeManagedCommands
                                            where c.Category == CommandCategories.WindowLevel3D
                                            orderby c.Name
                                            select c;

            foreach (var command in c_runtimeCommandsToUnbind)
                HrsCommandsUtils.RemoveManagedRuntimeCommand(command);

            // One command is bound per user preset key, carrying the preset's stored Id so it
            // matches the id used elsewhere for that preset.
            foreach (KeyValuePair<string, PresetAltKey> presetPair in ApplicationSettings.Instance.Presets3DSettings.User3DPresets.Keys)
            {
                BindCommandForPreset(presetPair.Key, ApplicationSettings.Instance.Presets3DSettings.User3DPresets[presetPair].Id);
            }
        }

        private static void BindCommandForPreset(string presetName, Guid presetId)
        {
            // The command's Text is the preset name, and the runtime-command handlers look the
            // preset up by that Text.
            var command = new RoutedHrsPrefixedDisplayCommand(
               id: presetId,
               category: CommandCategories.WindowLevel3D,
               classType: HrsCommandClassTypes.DisplaySpecific,
               viewType: HrsCommandViewType.VR,
               text: presetName,
               name: Localized.Preset3DDescription,
               prefix: Localized.Preset3DPrefix,
               isUserPrivate: true);

            HrsCommandsUtils.AddManagedRuntimeCommand(command);
            CommandManager.RegisterClassCommandBinding(
               CommandTargetProvider.GlobalTarget,
               new CommandBinding(
                     command,
                     (s, e) =>
                     {
                         // The lambda captures presetName, so this binding keeps applying the name
                         // it was created with. Without a parameter, it falls back to the focused
                         // view context.
                         Apply3DPreset(presetName, e.Parameter ?? FocusViewProvider.FocusViewContext);
                     }));
        }
        #endregion

        #region Command Handlers

        /// <summary>
        /// Only user presets are searched, keyed by name plus the context's display type and
        /// modality. A name that is unknown for this context leaves the view unchanged. For
        /// example, the same name under a different display type is a different key and is not
        /// found.
        /// </summary>
        private static void Apply3DPreset(string presetName, object context)
        {
            IContextVR contextVR = (context ?? FocusViewProvider.FocusViewContext) as IContextVR;
            if (contextVR != null && presetName != null)
            {
                VRPresetData presetData = GetPresetFromCollection(presetName, contextVR) as VRPresetData;
                if (presetData != null)
                {
                    // The last-used record is updated before the transform is assigned. Assigning
                    // the transform raises OnIntensityTransformChanged, which reads the
                    // preset-application flags.
                    WindowLevel3DPresetsHelpers.SetLastUsedPreset(presetName, contextVR, true);

                    ApplyPresetToContext(presetData, contextVR);
                    Selectable selectable = contextVR as Selectable;
                    if (selectable != null)
                    {
                        // Selects the view so the applied preset's target becomes the current
                        // selection.
                        selectable.Selection.Select(selectable);
                    }
                }
            }
        }

        private static void ApplyDefault3DPreset(object context)
        {
            IContextVR vr = (context ?? FocusViewProvider.FocusViewContext) as IContextVR;
            IContextSequence sequenceInfo = vr as IContextSequence;

            // Every link of the chain, from context to sequence to segmentation item and study,
            // must be present. Otherwise no default is applied.
            if (vr != null && sequenceInfo != null && sequenceInfo.Sequence != null &&
                sequenceInfo.Sequence.Value != null &&
                sequenceInfo.Sequence.Value.SegmentationProcessingItem != null &&
                sequenceInfo.Sequence.Value.Study != null)
            {
                bool doBoneSegmentation = sequenceInfo.Sequence.Value.SegmentationProcessingItem.DoBoneSegmentation;

                IDictionary<KeyValuePair<VRDisplayType, Modality>, KeyValuePair<string, PresetAltKey>> defaultPresetsKeysInUse = null;
                IDictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> defaultPresetsInUse = null;
                // Bone segmentation selects which of the two default tables is used. Each table
                // maps (display type, modality) to a preset key.
                if (doBoneSegmentation)
                {
                    defaultPresetsKeysInUse = Context3DPresets.Instance.Default3DPresetsKeysWithSegmentation.Value;
                    defaultPresetsInUse = Context3DPresets.Instance.Default3DPresetsWithSegmentation.Value;
                }
                else
                {
                    defaultPresetsKeysInUse = Context3DPresets.Instance.Default3DPresetsKeysWithoutSegmentation.Value;
                    defaultPresetsInUse = Context3DPresets.Instance.Default3DPresetsWithoutSegmentation.Value;
                }

                if (defaultPresetsKeysInUse != null && defaultPresetsInUse != null)
                {
                    KeyValuePair<string, PresetAltKey> defaultPresetKey;
                    // When no default is configured for this display type and modality, nothing
                    // happens.
                    if (defaultPresetsKeysInUse.TryGetValue(new KeyValuePair<VRDisplayType, Modality>(vr.VRDisplayType.Value, sequenceInfo.Sequence.Value.ImageModality), out defaultPresetKey))
                    {
                        logger_.Info(
                        string.Format(CultureInfo.InvariantCulture, "3DPresets->ApplyDefault3DPreset: {0}", defaultPresetKey.Key));

                        if (UIHelpers.IsDpeActive())
                        {
                            WindowLevel3DPresetsHelpers.ApplyingDefault3DPreset = true;
                        }
                        // Set before applying, so that OnIntensityTransformChanged can decide
                        // whether to keep it, based on ApplyingDefault3DPreset.
                        vr.UseDefaultIntensityTransform.Value = true;
                        Apply3DPreset(defaultPresetKey.Key, vr);
                    }
                }
            }
        }

        private static void SaveUser3DPreset(object context)
        {
            // Only presets at User config level count toward the limit; site and base presets in
            // the same dictionary are excluded.
            var user3DPresetsCount =
            ApplicationSettings.Instance.Presets3DSettings.User3DPresets.Where(
                pair => pair.Value.ConfigLevel == ConfigFamilyFile.User).Count();

            if (user3DPresetsCount >=
                   ApplicationSettings.Instance.Presets3DSettings.MaxNoOfUser3DPresets)
            {
                // The limit dialog gets an empty OK label and only a cancel label, and saving
                // stops whatever the answer.
                ShowUserPresetConfirmationDialog(
                      Localized.Presets3DMaxNoWarnCaption,
                      WarningMessageType.Error,
                      string.Format(CultureInfo.CurrentCulture, Localized.Presets3DMaxNoWarnText1 + "\n\n" + Localized.Presets3DMaxNoWarnText2),
                      "",
                      Localized.Presets3DMaxNoWarnCancelText);

                return;
            }

            IContextVR contextVR = (context ?? ActiveViewProvider.ActiveViewContext) as IContextVR;
            if (contextVR != null)
            {
                string modality = WindowLevel3DPresetsHelpers.GetModalityForContext(contextVR);
                if (modality != null)
                {
                    var presetData = GetDataForNewPreset(contextVR);
                    if (presetData != null)
                    {
                        KeyValuePair<string, PresetAltKey>? conflictKey;
                        // Returns "" when the user cancels. conflictKey holds the key for the last
                        // name checked, whether or not it exists.
                        string presetName = GetPresetNameForSaveAs(modality, contextVR.VRDisplayType.Value, out conflictKey);
                        if (presetName != null && presetName.Length > 0)
                        {
                            // A name that already exists as a key here means the user confirmed
                            // overwriting. The existing entry is then replaced with the current
                            // transform under its existing Id, so its runtime command stays bound.
                            if (conflictKey != null && ApplicationSettings.Instance.Presets3DSettings.User3DPresets.ContainsKey(conflictKey.Value))
                            {
                                KeyValuePair<string, PresetAltKey> conflictKeyToUse = conflictKey.Value;
                                var originalPresetData = GetDataForPreset(ApplicationSettings.Instance.Presets3DSettings.User3DPresets[conflictKeyToUse].Id, contextVR);
                                if (originalPresetData != null)
                                {
                                    Guid presetId = ApplicationSettings.Instance.Presets3DSettings.User3DPresets[conflictKeyToUse].Id;
                                    RoutedHrsCommand rhc = null;
                                    if (HrsCommandsUtils.TryGetCommand(presetId, out rhc))
                                    {
                                        (rhc as RoutedUICommand).Text = conflictKeyToUse.Key;
                                    }

                                    ApplicationSettings.Instance.Presets3DSettings.SetUser3DPreset(conflictKeyToUse, originalPresetData);
                                    WL3DEvents.OnPresetsChanged();

                                    WindowLevel3DPresetsHelpers.SetLastUsedPreset(presetName, contextVR, false);

                                    logger_.InfoFormat(CultureInfo.InvariantCulture, string.Format(CultureInfo.InvariantCulture, "Updating preset..."));
                                    WindowLevel3DPresetsSettings.DumpPresetData(conflictKeyToUse, originalPresetData);
                                }
                            }
                            else
                            {
                                // A new name gets a new key built from display type and modality,
                                // stored with presetData's new GUID. A command is bound for it so
                                // it can be applied by name right away.
                                ApplicationSettings.Instance.Presets3DSettings.SetUser3DPreset(
                                    new KeyValuePair<string, PresetAltKey>(presetName,
                                    new PresetAltKey(contextVR.VRDisplayType.Value.ToString(), modality)),
                                    presetData);
                                BindCommandForPreset(presetName, presetData.Id);

                                WL3DEvents.OnPresetsChanged();

                                WindowLevel3DPresetsHelpers.SetLastUsedPreset(presetName, contextVR, false);

                                logger_.InfoFormat(CultureInfo.InvariantCulture, string.Format(CultureInfo.InvariantCulture, "Saving preset..."));
                                WindowLevel3DPresetsSettings.DumpPresetData(
                                    new KeyValuePair<string, PresetAltKey>(presetName,
                                    new PresetAltKey(contextVR.VRDisplayType.Value.ToString(), modality)),
                                    presetData);
                            }
                        }
                    }
                }
            }
        }

        private static void DeleteUser3DPreset(object context)
        {
            // Deletes the preset shown as active for the context, and only when that preset is in
            // the user preset dictionary.
            var contextVR = (context ?? ActiveViewProvider.ActiveViewContext) as IContextVR;

            if (contextVR != null)
            {
                var lastUsedPresetPair = WindowLevel3DPresetsHelpers.GetActive3DPresetKey4Context(contextVR, true);
                if (lastUsedPresetPair != null)
                {
                    var keyToDelete = lastUsedPresetPair.Value;
                    var settings = ApplicationSettings.Instance.Presets3DSettings;
                    if (settings.User3DPresets.ContainsKey(keyToDelete))
                    {
                        var confirmation = ShowUserPresetConfirmationDialog(
                            Localized.Presets3DConfirmCaption3,
                            WarningMessageType.Question,
                            string.Format(CultureInfo.CurrentCulture, Localized.Presets3DConfirmTextFormat3, keyToDelete.Key),
                            Localized.Presets3DConfirmOkText3,
                            Localized.Presets3DConfirmCancelText3);

                        if (confirmation)
                        {
                            // The runtime command is looked up before DeletePreset3D runs, because
                            // its Id is read from the settings entry that the deletion removes.
                            var runtimeCommand = HrsCommandsUtils.RuntimeManagedCommands.Where(cmd => cmd.Id == settings.User3DPresets[keyToDelete].Id).First();
                            if (settings.DeletePreset3D(keyToDelete))
                            {
                                HrsCommandsUtils.RemoveManagedRuntimeCommand(runtimeCommand);

                                WindowLevel3DPresetsHelpers.ResetLastUsedPresetForKey(keyToDelete);

                                WL3DEvents.OnPresetsChanged();

                                // The view no longer refers to the deleted preset, so its preset
                                // marker is cleared.
                                contextVR.IntensityTransform3DPreset.Value = null;
                            }
                        }
                    }
                }
            }
        }

        private static void UpdateUser3DPreset(object context)
        {
            IContextVR contextVR = (context ?? ActiveViewProvider.ActiveViewContext) as IContextVR;
            if (contextVR != null)
            {
                // The key is the last valid used preset overall, not one tied to this context.
                // IsSamePresetGroup then guards that it belongs to this context's preset group.
                var presetKey = WindowLevel3DPresetsHelpers.FindLastValidUsed3DPresetKey();
                if (presetKey != null)
                {
                    var currSelectedPreset = presetKey.Value;
                    if (WindowLevel3DPresetsHelpers.IsSamePresetGroup(contextVR, currSelectedPreset))
                    {
                        // Builds data from the context's current transform, keeping the preset's
                        // existing Id so its command binding remains valid.
                        var originalPresetData = GetDataForPreset(ApplicationSettings.Instance.Presets3DSettings.User3DPresets[currSelectedPreset].Id, contextVR);
                        if (originalPresetData != null)
                        {
                            bool confirmation = ShowUserPresetConfirmationDialog(
                                Localized.Presets3DConfirmCaption2,
                                WarningMessageType.Question,
                                string.Format(CultureInfo.CurrentCulture, Localized.Presets3DConfirmTextFormat2, currSelectedPreset.Value.Modality,
                                                    (currSelectedPreset.Value.ViewType == VRDisplayType.SVR.ToString() ? Localized.Presets3DSVRType : Localized.Presets3DMIPType),
                                                    currSelectedPreset.Key),
                                Localized.Presets3DConfirmOkText2,
                                Localized.Presets3DConfirmCancelText2);

                            if (confirmation == true)
                            {
                                originalPresetData.ConfigLevel = ConfigFamilyFile.User;

                                ApplicationSettings.Instance.Presets3DSettings.SetUser3DPreset(currSelectedPreset, originalPresetData);
                                // After saving, the view is marked as showing the updated preset,
                                // using a key rebuilt from the same name, view type and modality.
                                contextVR.IntensityTransform3DPreset.Value = new KeyValuePair<string, PresetAltKey>(currSelectedPreset.Key,
                                                new PresetAltKey(currSelectedPreset.Value.ViewType, currSelectedPreset.Value.Modality));
                            }
                        }
                    }
                }
            }
        }

        private static void Show3DPresetsEditor(IContextVR context)
        {
            //Is this in the spr context at all? Quit if it is.
            if (ActiveViewProvider.ActiveViewContext is IViewContextSpr)
            {
                return;
            }

            if (context != null)
            {
                // The passed context only selects which log message is written.
                logger_.Info(
                    string.Format(CultureInfo.InvariantCulture, "Show3DPresetsEditor: Showing the editor with target"));
            }
            else
            {
                logger_.Info(
                    string.Format(CultureInfo.InvariantCulture, "Show3DPresetsEditor: Showing the editor, no target"));
            }

            // A new presenter is created only when none exists or the previous dialog has closed.
            // A second request while the editor is open does nothing.
            if (_presenter == null || !_presenter.IsDialogOn())
            {
                if (_presenter == null)
                {
                    // Subscribed only on first creation, when _presenter is still null, so the
                    // preset-value handler is attached once however often the editor is reopened.
                    Context3DPresets.Instance.ViewContext3DPreset.PropertyChanged += OnApplyPresetValue;
                }

                if (_presenter != null)
                {
                    // Detaches OnClose from the old presenter before it is replaced, so the old
                    // one can no longer clear the editor context.
                    _presenter.UserClosingPreset3DEditor -= OnClose;
                }

                _presenter = UIFactory.Get<IPresenterPreset3DEditor>();
                _presenter.UserClosingPreset3DEditor += OnClose;
                _presenter.Execute();

                IViewContextVR activeContextVR = ActiveViewProvider.ActiveViewContext as IViewContextVR;
                if (activeContextVR != null)
                {
                    // Points the editor at the active view's context, using the same null-then-set
                    // pattern as SubscribeToActiveVR.
                    Context3DPresets.Instance.ActivViewContextVR.Value = null;
                    Context3DPresets.Instance.ActivViewContextVR.Value = activeContextVR;
                }
            }
        }

        /// <summary>
        /// Copies the preset value chosen in the editor into the active view's intensity transform.
        /// A null value leaves the view unchanged.
        /// </summary>
        static private void OnApplyPresetValue(object sender, PropertyChangedEventArgs e)
        {
            IContextVR contextVR = ActiveViewProvider.ActiveViewContext as IContextVR;

            if (contextVR != null && Context3DPresets.Instance.ViewContext3DPreset.Value != null)
            {
                contextVR.IntensityTransform.Value = Context3DPresets.Instance.ViewContext3DPreset.Value;
            }
        }

        static private void OnClose()
        {
            // When the user closes the editor, its target context is cleared so it no longer
            // tracks a view.
            if (Context3DPresets.Instance != null && Context3DPresets.Instance.ActivViewContextVR != null)
            {
                Context3DPresets.Instance.ActivViewContextVR.Value = null;
            }
        }

        private static void ShowAll3DPresets(object context)
        {
            IContextVR contextVR = (context ?? ActiveViewProvider.ActiveViewContext) as IContextVR;

            if (contextVR != null)
            {
                string modality = WindowLevel3DPresetsHelpers.GetModalityForContext(contextVR);

                if (modality != null)
                {
                    var presets = ApplicationSettings.Instance.Presets3DSettings.Get3DPresetsForModAndViewType(contextVR.VRDisplayType.Value.ToString(), modality);

                    // The dialog is shown only when there is at least one preset for this display
                    // type and modality. Choosing a name applies it, and cancelling or an empty
                    // name does nothing.
                    if (presets.Count > 0)
                    {
                        List<string> collection = CollectAll3DPresets(presets);

                        string selectedPreset = ShowAll3DPresetsDialog(
                            Localized.Presets3DShowAll3DPresetsCaption,
                            string.Format(CultureInfo.CurrentCulture, Localized.Presets3DShowAll3DPresetsTextFormat, modality,
                                        (contextVR.VRDisplayType.Value == VRDisplayType.SVR ? Localized.Presets3DSVRType : Localized.Presets3DMIPType)),
                            collection,
                            Localized.Presets3DShowAll3DPresetsOkText,
                            Localized.Presets3DShowAll3DPresetsCancelText);

                        if (selectedPreset != null && selectedPreset.Length > 0)
                        {
                            Apply3DPreset(selectedPreset, contextVR);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists user presets first, sorted by name, then site and base presets merged and sorted
        /// together. For example, user {B, A}, site {Z} and base {C} give A, B, C, Z. Entries at
        /// any other config level are left out, and an empty dictionary gives an empty list.
        /// </summary>
        private static List<string> CollectAll3DPresets(Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> dict)
        {
            List<string> collection = new List<string>();

            if (dict.Count > 0)
            {
                var userPresetsQuery = from p in dict
                                       where p.Value.ConfigLevel == ConfigFamilyFile.User
                                       orderby p.Key.Key
                                       select string.Format(CultureInfo.CurrentCulture, "{0}", p.Key.Key);

                var userPresets = userPresetsQuery.ToList<string>();

                var factoryPresetsQuery = from p in dict
                                          where p.Value.ConfigLevel == ConfigFamilyFile.Base
                                          orderby p.Key.Key
                                          select string.Format(CultureInfo.CurrentCulture, "{0}", p.Key.Key);

                var factoryPresets = factoryPresetsQuery.ToList<string>();

                var globalPresetsQuery = from p in dict
                                         where p.Value.ConfigLevel == ConfigFamilyFile.Site
                                         orderby p.Key.Key
                                         select string.Format(CultureInfo.CurrentCulture, "{0}", p.Key.Key);

                var globalPresets = globalPresetsQuery.ToList<string>();

                // Site and base presets share one sort, so they are interleaved by name rather
                // than grouped by level.
                var groupedPresets = globalPresets.Concat(factoryPresets).ToList();
                groupedPresets.Sort();

                collection = userPresets.Concat(groupedPresets).ToList();
            }

            return collection;
        }

        private static bool CanUpdate3DPreset()
        {
            var context = ActiveViewProvider.ActiveViewContext as IContextVR;

            return context != null && !WindowLevel3DPresetsHelpers.IsUpdate3DPresetDisabled(context);
        }

        private static bool CanDelete3DPreset()
        {
            var context = ActiveViewProvider.ActiveViewContext as IContextVR;

            return context != null && !WindowLevel3DPresetsHelpers.IsDelete3DPresetDisabled(context);
        }

        /// <summary>
        /// A fresh GUID gives the new preset an identity that BindCommandForPreset uses as its
        /// command id.
        /// </summary>
        private static VRPresetData GetDataForNewPreset(IContextVR contextVR)
        {
            Guid presetId = Guid.NewGuid();

            return GetDataForPreset(presetId, contextVR);
        }

        /// <summary>
        /// Snapshots the context's current intensity transform at User config level. Returns null
        /// when no modality can be determined for the context.
        /// </summary>
        private static VRPresetData GetDataForPreset(Guid id, IContextVR contextVR)
        {
            string modality = WindowLevel3DPresetsHelpers.GetModalityForContext(contextVR);

            if (modality != null)
            {
                VRPresetData presetData = new VRPresetData(id, ConfigFamilyFile.User, contextVR.IntensityTransform.Value);
                return presetData;
            }

            return null;
        }

        private static VRPresetCommonData GetPresetFromCollection(string name, IContextVR contextVR)
        {
            string modality = WindowLevel3DPresetsHelpers.GetModalityForContext(contextVR);

            // The lookup key is (name, (display type text, modality)), so the same name can exist
            // independently for each display type and modality.
            if (modality != null && ApplicationSettings.Instance.Presets3DSettings.User3DPresets.ContainsKey(new KeyValuePair<string, PresetAltKey>(name,
                new PresetAltKey(contextVR.VRDisplayType.Value.ToString(), modality))))
            {
                return ApplicationSettings.Instance.Presets3DSettings.User3DPresets[new KeyValuePair<string, PresetAltKey>(name,
                    new PresetAltKey(contextVR.VRDisplayType.Value.ToString(), modality))];
            }

            return null;
        }

        private static void ApplyPresetToContext(VRPresetData preset, IContextVR contextVR)
        {
            // Assigning the transform triggers OnIntensityTransformChanged on the hooked context.
            contextVR.IntensityTransform.Value = preset.IntensityTransformData;
        }

        /// <summary>
        /// Loops until the user gives a free name, confirms overwriting an existing user preset, or
        /// cancels. For example, typing an existing user preset "Bone" and confirming returns
        /// "Bone" with conflictKey pointing at it; declining reopens the Save As dialog, and the
        /// new name is checked again.
        /// </summary>
        private static string GetPresetNameForSaveAs(string modality, VRDisplayType displayType, out KeyValuePair<string, PresetAltKey>? conflictKey)
        {
            conflictKey = null;
            string presetName = ShowSaveAsDialog(
                Localized.Presets3DShowSaveAsCaption,
                WarningMessageType.None,
                "",
                string.Format(CultureInfo.CurrentCulture, Localized.Presets3DShowSaveAsTextFormat, modality,
                            (displayType == VRDisplayType.SVR ? Localized.Presets3DSVRType : Localized.Presets3DMIPType)),
                Localized.Presets3DShowSaveAsNameLabel,
                Localized.Presets3DShowSaveAsSaveText,
                Localized.Presets3DShowSaveAsCancelText);

            while (presetName != null && presetName.Length > 0)
            {
                conflictKey = new KeyValuePair<string, PresetAltKey>(presetName, new PresetAltKey(displayType.ToString(), modality));

                if (!ApplicationSettings.Instance.Presets3DSettings.User3DPresets.ContainsKey(conflictKey.Value))
                {
                    return presetName;
                }

                bool confirm = false;
                presetName = ResolveNameConflicts(modality, displayType, presetName, out confirm);

                if (confirm)
                {
                    return presetName;
                }
            }

            // Cancel, shown as a null or empty name from any dialog, yields an empty string;
            // callers treat this as "do not save".
            return "";
        }

        /// <summary>
        /// Precondition: the key for presetName must already exist, since the indexer below reads
        /// it directly. Only user-level presets can be overwritten; a clashing site or base name
        /// reopens Save As with an error warning.
        /// </summary>
        private static string ResolveNameConflicts(string modality, VRDisplayType displayType, string presetName, out bool confirm)
        {
            confirm = false;
            if (ApplicationSettings.Instance.Presets3DSettings.User3DPresets[new KeyValuePair<string, PresetAltKey>(presetName,
                                new PresetAltKey(displayType.ToString(), modality))].ConfigLevel == ConfigFamilyFile.User)
            {
                confirm = ShowUserPresetConfirmationDialog(
                    Localized.Presets3DConfirmCaption1,
                    WarningMessageType.Question,
                    string.Format(CultureInfo.CurrentCulture, Localized.Presets3DConfirmTextFormat1, modality,
                                (displayType == VRDisplayType.SVR ? Localized.Presets3DSVRType : Localized.Presets3DMIPType), presetName),
                    Localized.Presets3DConfirmOkText1,
                    Localized.Presets3DConfirmCancelText1);

                if (confirm)
                {
                    return presetName;
                }

                // Declining the overwrite asks for a different name. confirm stays false, so the
                // caller's loop checks that name again.
                return ShowSaveAsDialog(
                   Localized.Presets3DShowSaveAsCaption,
                   WarningMessageType.None,
                   "",
                   string.Format(CultureInfo.CurrentCulture, Localized.Presets3DShowSaveAsTextFormat, modality,
                               (displayType == VRDisplayType.SVR ? Localized.Presets3DSVRType : Localized.Presets3DMIPType)),
                   Localized.Presets3DShowSaveAsNameLabel,
                   Localized.Presets3DShowSaveAsSaveText,
                   Localized.Presets3DShowSaveAsCancelText);
            }

            return ShowSaveAsDialog(
                  Localized.Presets3DConfirmCaption1,
                  WarningMessageType.Error,
                  string.Format(CultureInfo.CurrentCulture, Localized.Presets3DShowSaveAsWarningFormat, presetName),
                  string.Format(CultureInfo.CurrentCulture, Localized.Presets3DShowSaveAsTextFormat, modality,
                              (displayType == VRDisplayType.SVR ? Localized.Presets3DSVRType : Localized.Presets3DMIPType)),
                  Localized.Presets3DShowSaveAsNameLabel,
                  Localized.Presets3DShowSaveAsSaveText,
                  Localized.Presets3DShowSaveAsCancelText);
        }

        private static bool ShowUserPresetConfirmationDialog(string caption, WarningMessageType messageType, string text, string okText, string cancelText)
        {
            var dialog = UIFactory.Get<IPresenterPreset3DConfirmation>();
            dialog.ConfirmationData = new Preset3DConfirmationData(caption, messageType, text, okText, cancelText);
            dialog.Execute();
            // The result is read from the same data object after Execute returns.
            return dialog.ConfirmationData.Confirm;
        }

        private static string ShowSaveAsDialog(string caption, WarningMessageType messageType, string warning, string text,
            string nameLabel, string okText, string cancelText)
        {
            var dialog = UIFactory.Get<IPresenterPreset3DSaveAs>();
            dialog.SaveAsData = new Preset3DSaveAsData(caption, messageType, warning, text, nameLabel, okText, cancelText);
            dialog.Execute();
            // A null or empty name from this dialog ends the naming loop in
            // GetPresetNameForSaveAs.
            return dialog.SaveAsData.PresetName;
        }

        private static string ShowAll3DPresetsDialog(string caption, string text, IEnumerable<string> presetsCollection, string okText, string cancelText)
        {
            var dialog = UIFactory.Get<IPresenterPreset3DShowAll>();
            dialog.Preset3DShowData = new Preset3DShowAllData(caption, text, presetsCollection, okText, cancelText);

            dialog.Execute();
            return dialog.Preset3DShowData.SelectedPreset;
        }


        /// <summary>
        /// Set in the constructor to the shared Context3DPresets singleton; the static methods use
        /// Context3DPresets.Instance directly.
        /// </summary>
        public IContext3DPresets Context3DPresetsInstance
        {
            get;
            set;
        }

        #endregion
    }
}
