/*
 * Manages 3D window-level presets for VR view contexts. Each preset is keyed by name plus a
 * PresetAltKey built from the context's display type and its sequence modality. Name lists for the
 * view come from the Presets3DSettings lookup. The last applied key is shared application-wide
 * through Application.Current.Properties. A context's assigned preset counts as current only while
 * that key still exists and the context's intensity transform still equals the stored data. The
 * update and delete enablement checks, and the study-wide reset of site-level assignments, are
 * built on that test.
 */
namespace Valvaren.Hrs.UILogic
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Valvaren.Hrs.Configuration;
    using Valvaren.Hrs.PresentationModel;
    using log4net;
    using System.Windows;
    using Valvaren.Hrs.DomainObjects;

    public static class WindowLevel3DPresetsHelpers
    {
        private static ILog log_ = LogManager.GetLogger(typeof(WindowLevel3DPresetsHelpers));
        /// <summary>
        /// Property key whose value is a boxed preset key, or null after a reset or before any
        /// preset was applied.
        /// </summary>
        private const string LastUsed3DPreset = "LastUsed3DPreset";

        /// <summary>
        /// <para>Is using 3D presets is in process</para>
        /// </summary>
        public static bool Applying3DPreset
        {
            get;
            set;
        }


        /// <summary>
        /// <para>Is using 3D Default presets in process</para>
        /// </summary>
        public static bool ApplyingDefault3DPreset
        {
            get;
            set;
        }


        public static bool DPEAppearanceOn
        {
            get;
            set;
        }


        /// <summary>
        /// With no context given, the active view context is used. An empty list comes back when
        /// the context is not VR, has no modality, or has no presets.
        /// </summary>
        public static IList<string> Get3DPresetsNames4View(object context = null)
        {
            List<string> presets = new List<string>();
            IContextVR vrContext = (context ?? ActiveViewProvider.ActiveViewContext) as IContextVR;
            if (vrContext != null)
            {
                //get modality for this context
                string modality = GetModalityForContext(vrContext);

                if (modality != null)
                {
                    Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> presetsList = ApplicationSettings.Instance.Presets3DSettings.Get3DPresetsForModAndViewType(vrContext.VRDisplayType.Value.ToString(), modality);
                    if (presetsList.Count > 0)
                    {
                        // User-level names come first, sorted by name. Site and base names are
                        // then merged and sorted together. For example, user {B, A}, site {D} and
                        // base {C} give A, B, C, D.
                        List<string> user3DPresets = presetsList.Where(p => p.Value.ConfigLevel == ConfigFamilyFile.User).OrderBy(p => p.Key.Key).Select(p => string.Format(CultureInfo.CurrentCulture, "{0}", p.Key.Key)).ToList();
                        List<string> customer3DPresets = presetsList.Where(p => p.Value.ConfigLevel == ConfigFamilyFile.Site).OrderBy(p => p.Key.Key).Select(p => string.Format(CultureInfo.CurrentCulture, "{0}", p.Key.Key)).ToList();
                        List<string> internal3DPresets = presetsList.Where(p => p.Value.ConfigLevel == ConfigFamilyFile.Base).OrderBy(p => p.Key.Key).Select(p => string.Format(CultureInfo.CurrentCulture, "{0}", p.Key.Key)).ToList();
                        List<string> sharedPresets = customer3DPresets.Concat(internal3DPresets).ToList();
                        sharedPresets.Sort();
                        presets = user3DPresets.Concat(sharedPresets).ToList();
                    }
                }
            }
            return presets;
        }

        /// <summary>
        /// Returns null if the context is not a sequence context or any link down to the image
        /// modality is missing. Every caller here treats null as "no preset handling".
        /// </summary>
        public static string GetModalityForContext(IContextVR contextVR)
        {
            string modality = null;
            IContextSequence ctxSeq = contextVR as IContextSequence;
            if (ctxSeq != null && ctxSeq.Sequence != null && ctxSeq.Sequence.Value != null && ctxSeq.Sequence.Value.ImageModality != null)
            {
                modality = ctxSeq.Sequence.Value.ImageModality.Code;
            }
            return modality;
        }

        /// <summary>
        /// <para>Checks the VR context's current 3D preset:</para>
        /// <para>Is currentPreset still matching?</para>
        /// <para>If yes: skip as current preset is fine and do nothing.</para>
        /// <para>If no: </para>
        /// <para>     Update currentPreset to match newly applied preset.</para>
        /// <para>     Store updated preset number as last used.</para>
        /// </summary>
        /// <param name="presetName">Name of the 3D preset being applied.</param>
        /// <param name="contextVR">Context for which to evaluate preset.</param>
        public static void SetLastUsedPreset(string presetName, IContextVR contextVR, bool applying3DPreset)
        {
            string modality = GetModalityForContext(contextVR);

            //update last active preset info
            if (modality != null)
            {
                // A valid current preset with the same name leaves the flag, the last-used key and
                // the context untouched.
                if (IsCurrentPresetValid(contextVR))
                {
                    if (contextVR.IntensityTransform3DPreset.Value.Value.Key == presetName)
                    {
                        //skip as current preset is fine and do nothing
                        return;
                    }
                }

                // The flag is stored as given, so a call with false also clears it.
                Applying3DPreset = applying3DPreset;
                // Same key shape as the User3DPresets entries, so later lookups with the stored
                // key can match.
                KeyValuePair<string, PresetAltKey> uniqueKey = new KeyValuePair<string, PresetAltKey>(presetName, new PresetAltKey(contextVR.VRDisplayType.Value.ToString(), modality));
                UpdateLastUsedPreset(uniqueKey);
                contextVR.IntensityTransform3DPreset.Value = uniqueKey;
            }
        }

        public static void UpdateLastUsedPreset(KeyValuePair<string, PresetAltKey> newKey)
        {
            Application.Current.Properties[LastUsed3DPreset] = newKey;
        }

        public static void ResetLastUsedPresetForKey(KeyValuePair<string, PresetAltKey> keyToDelete)
        {
            // A null property casts to an empty nullable, so nothing is reset before any preset
            // was used. A reset happens only when both the name and the PresetAltKey part match.
            var lastUsed = (KeyValuePair<string, PresetAltKey>?)Application.Current.Properties[LastUsed3DPreset];
            if (lastUsed.HasValue && keyToDelete.Key == lastUsed.Value.Key && keyToDelete.Value == lastUsed.Value.Value)
                ResetLastUsedPreset();
        }



        /// <summary>
        /// <para>Check if update preset button/menu item should be disabled</para>
        /// </summary>
        /// <param name="contextVR"></param>
        /// <returns></returns>
        public static bool IsUpdate3DPresetDisabled(IContextVR contextVR)
        {
            // Returns false (enabled) only when all of these hold: there is a context, and the
            // last-used key still exists in the same group. The context's transform must differ
            // from that preset's data, and the preset must be user-level. No valid user preset may
            // currently match the context, meaning delete is disabled. Every other path disables
            // update.
            var lastValidUsed = (KeyValuePair<string, PresetAltKey>?)FindLastValidUsed3DPresetKey();
            if (contextVR != null && lastValidUsed.HasValue && IsSamePresetGroup(contextVR, lastValidUsed.Value))
            {
                if (IsVRValueEqualToPreset(contextVR, ApplicationSettings.Instance.Presets3DSettings.User3DPresets[lastValidUsed.Value] as VRPresetData))
                    return true;

                if (ApplicationSettings.Instance.Presets3DSettings.User3DPresets[lastValidUsed.Value].ConfigLevel == ConfigFamilyFile.User)
                {
                    if (IsDelete3DPresetDisabled(contextVR))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// <para>Check if Delete preset button/menu item should be disabled</para>
        /// </summary>
        /// <param name="contextVR"></param>
        /// <returns></returns>
        public static bool IsDelete3DPresetDisabled(IContextVR contextVR)
        {
            // Delete is allowed only when the context's assigned preset is valid and user-level.
            return contextVR == null || GetNameForDeletePreset(contextVR) == null;
        }

        public static string GetNameForDeletePreset(IContextVR contextVR)
        {
            if (contextVR != null)
            {
                // Passing true means site- and base-level presets never yield a name here.
                var currentKey = (KeyValuePair<string, PresetAltKey>?)GetActive3DPresetKey4Context(contextVR, true);
                if (currentKey != null)
                            return currentKey.Value.Key;
                    
            }
            return null;
        }

        /// <summary>
        /// <para>Check if current preset is matching</para>
        /// </summary>
        /// <param name="contextVR">The context.</param>
        /// <returns>True if current preset is matching</returns>
        public static bool IsCurrentPresetValid(IContextVR contextVR, bool forUserPresetOnly = false)
        {
            if (contextVR != null)
            {
                var modality = GetModalityForContext(contextVR);
                if (modality != null)
                {
                    // The assigned key must carry the context's current display type and modality.
                    // A key from another view type or modality is ignored, even if its name
                    // exists.
                    if (contextVR.IntensityTransform3DPreset.Value != null && contextVR.IntensityTransform3DPreset.Value != null &&
                        contextVR.IntensityTransform3DPreset.Value.Value.Value.ViewType == contextVR.VRDisplayType.Value.ToString() &&
                        contextVR.IntensityTransform3DPreset.Value.Value.Value.Modality == modality)
                    {
                        if (ApplicationSettings.Instance.Presets3DSettings.User3DPresets.ContainsKey(new KeyValuePair<string, PresetAltKey>(contextVR.IntensityTransform3DPreset.Value.Value.Key,
                            new PresetAltKey(contextVR.VRDisplayType.Value.ToString(), modality))))
                        {
                            // Even an existing key fails unless the context's intensity transform
                            // equals the stored transform data.
                            if (IsVRValueEqualToPreset(contextVR, ApplicationSettings.Instance.Presets3DSettings.User3DPresets[contextVR.IntensityTransform3DPreset.Value.Value] as VRPresetData, forUserPresetOnly))
                                return true;
                        }
                    }
                }
            }

            return false;
        }

        public static KeyValuePair<string, PresetAltKey>? GetActive3DPresetKey4Context(IContextVR contextVR, bool forUserPresetOnly)
        {
            if(IsCurrentPresetValid(contextVR, forUserPresetOnly))
                return contextVR.IntensityTransform3DPreset.Value;
            return null;
        }

        /// <summary>
        /// Returns an empty string rather than null when no valid preset applies, unlike
        /// GetNameForDeletePreset.
        /// </summary>
        public static string GetActive3DPresetName4View(IContextVR contextVR, bool forUserPresetOnly)
        {
            if (IsCurrentPresetValid(contextVR, forUserPresetOnly))
            {
                var currentKey = (KeyValuePair<string, PresetAltKey>?)GetActive3DPresetKey4Context(contextVR, forUserPresetOnly);
                if (currentKey != null)
                    return currentKey.Value.Key;
            }
            return "";
        }

        /// <summary>
        /// Returns false only when the modality is known and the key exists but its modality or
        /// view type differs. A null context, missing modality or unknown key all count as the same
        /// group.
        /// </summary>
        public static bool IsSamePresetGroup(IContextVR contextVR, KeyValuePair<string, PresetAltKey> key)
        {
            if (contextVR != null)
            {
                string modality = GetModalityForContext(contextVR);

                if (modality != null && ApplicationSettings.Instance.Presets3DSettings.User3DPresets.ContainsKey(key))
                {
                    bool matchModality = modality == key.Value.Modality;
                    bool matchViewType = contextVR.VRDisplayType.Value.ToString() == key.Value.ViewType;
                    return matchModality && matchViewType;
                }
            }
            return true;
        }

        /// <summary>
        /// With forUserPresetOnly set, a matching transform still fails for a non-user preset. For
        /// example, a site preset equal to the transform yields false under that flag and true
        /// without it.
        /// </summary>
        private static bool IsVRValueEqualToPreset(IContextVR contextVR, VRPresetData appliedPreset, bool forUserPresetOnly = false)
        {
            bool match = contextVR.IntensityTransform.Value.Equals(appliedPreset.IntensityTransformData);
            bool onlyUser = !forUserPresetOnly || appliedPreset.ConfigLevel == ConfigFamilyFile.User;
            if (match)
            {
                return onlyUser;
            }
            return false;
        }


        /// <summary>
        /// <para>find last some valid 3Dpreset information</para>
        /// <para>prefer last applied key if still valid</para>
        /// </summary>
        public static KeyValuePair<string, PresetAltKey>? FindLastValidUsed3DPresetKey()
        {
            // The stored key is returned only while it still exists in User3DPresets. After that
            // preset is removed, this yields null even though the property still holds the old
            // key.
            if (Application.Current.Properties[LastUsed3DPreset] != null)
            {
                KeyValuePair<string, PresetAltKey> lastKey = (KeyValuePair<string, PresetAltKey>)Application.Current.Properties[LastUsed3DPreset];
                WindowLevel3DPresetsSettings settings = ApplicationSettings.Instance.Presets3DSettings;
                if (settings.User3DPresets.ContainsKey(lastKey))
                {
                    return lastKey;
                }
            }
            return null;
        }

        public static string FindLastValidUsed3DPresetName()
        {
            var lastValidUsedKey = (KeyValuePair<string, PresetAltKey>?)FindLastValidUsed3DPresetKey();
            if (lastValidUsedKey != null)
                return lastValidUsedKey.Value.Key;
            return null;
        }

        public static void ResetLastUsedPreset()
        {
            Application.Current.Properties[LastUsed3DPreset] = null;
        }

        /// <summary>
        /// Walks the active study's display protocol through stages, display areas and view
        /// contexts. It clears the assigned preset only on VR contexts whose key exists and is
        /// site-level. User and base assignments, and keys no longer present, are kept.
        /// </summary>
        public static void ResetAllAppliedPresets()
        {
            var root = Root.GetRoot();
            var study = root.ActiveStudyContext;
            var displayProtocol = study.DisplayProtocol;
            foreach (Stage stage in displayProtocol.Stages)
                foreach (DisplayArea displayArea in stage.DisplayAreas)
                    foreach (var viewContext in displayArea.ViewContexts)
                        if (viewContext is IViewContextVR)
                            if (((IContextVR)viewContext).IntensityTransform3DPreset.Value != null)
                                if (ApplicationSettings.Instance.Presets3DSettings.User3DPresets.ContainsKey(((IContextVR)viewContext).IntensityTransform3DPreset.Value.Value))
                                    if(ApplicationSettings.Instance.Presets3DSettings.User3DPresets[((IContextVR)viewContext).IntensityTransform3DPreset.Value.Value].ConfigLevel == ConfigFamilyFile.Site)
                                        ((IContextVR)viewContext).IntensityTransform3DPreset.Value = null;
        }
    }
}
