using System.Collections.Generic;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Framework.Tools
{
    public static class PresetHelpers
    {
        /// <summary>
        /// Fetch the default preset for the given display type and modality.
        /// </summary>
        /// <param name="withSegmentation">value indicating whether we need a preset for a segmented volume</param>
        /// <param name="displayType">VR Display Type</param>
        /// <param name="modality">Modality</param>
        /// <returns>Returns the default intensity transform, or null when none is found</returns>
        public static IntensityTransform GetDefaultPreset(bool withSegmentation, VRDisplayType displayType, Modality modality)
        {
            // Segmented and unsegmented volumes each have their own key and preset tables.
            IContext3DPresets context3DPresets = ApplicationServices.Instance.Context3DPresets;

            IDictionary<KeyValuePair<VRDisplayType, Modality>, KeyValuePair<string, PresetAltKey>> displayTypeKeys;
            IDictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> presets;

            if (withSegmentation)
            {
                displayTypeKeys = context3DPresets.Default3DPresetsKeysWithSegmentation.Value;
                presets = context3DPresets.Default3DPresetsWithSegmentation.Value;
            }
            else
            {
                displayTypeKeys = context3DPresets.Default3DPresetsKeysWithoutSegmentation.Value;
                presets = context3DPresets.Default3DPresetsWithoutSegmentation.Value;
            }

            // Tables not yet loaded give null, the same as no match.
            if (displayTypeKeys == null || presets == null)
                return null;

            KeyValuePair<string, PresetAltKey> keyPair;
            if (!displayTypeKeys.TryGetValue(new KeyValuePair<VRDisplayType, Modality>(displayType, modality), out keyPair))
                return null;

            VRPresetCommonData cData;
            if (!presets.TryGetValue(keyPair, out cData))
                return null;

            // Presets that are not VRPresetData carry no intensity transform and give null.
            VRPresetData preset = cData as VRPresetData;
            if (preset == null)
                return null;

            return preset.IntensityTransformData;
        }
    }
}
