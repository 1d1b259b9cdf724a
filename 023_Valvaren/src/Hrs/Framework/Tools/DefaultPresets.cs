/*
 * Holds a fixed set of named volume-rendering presets and chooses a default preset for a view. A
 * static constructor builds every preset once, before the class is first used: two shared
 * control-point tables, the two default transforms, and the name-to-transform dictionary that
 * reuses them. GetDefaultPreset does not use that dictionary. It looks up a preset in the
 * application's 3D preset maps, keyed by display type and modality, with separate maps for
 * segmented and unsegmented data. If that lookup fails, it logs an error and returns one of the
 * two hardcoded defaults.
 */
namespace Valvaren.Hrs.Framework.Tools
{
    using System.Collections.Generic;
    using System.Globalization;
    using log4net;
    using Valvaren.Hrs.ConsoleContracts.DataContracts;
    using Valvaren.Hrs.Framework.Services;
    using Valvaren.Hrs.PresentationModel;

    /// <summary>
    /// Exposes its presets only through static properties that the static constructor fills, so
    /// there is no instance state.
    /// </summary>
    public static class DefaultPresets
    {
        /// <summary>
        /// The order of the assignments matters: DefaultMipPreset and DefaultColourPreset must be
        /// built before Presets, because the dictionary stores those same instances under "MIP
        /// DICOM W/L" and "Bone". If the dictionary came first, those entries would be null.
        /// </summary>
        static DefaultPresets()
        {
            // Log is assigned first so that the logger exists before anything else in the class
            // can run.
            Log = LogManager.GetLogger(typeof(DefaultPresets));

            // Uses two control points, running from an all-zero colour at key 0.0 to an all-one
            // colour at key 1.0. This one instance is both the main function and the "bone" entry
            // of DefaultMipPreset and of "MIP Example".
            var presetLinear = new PiecewiseLinear(new ImmutableDictionary<double, FloatColor>(new Dictionary<double, FloatColor>()
            {
                {0.0, new FloatColor(0,0,0,0)},
                {1.0, new FloatColor(1,1,1,1)}
            }), true, 1.0);
            
            // The MIP default pairs the two-point table with a DicomWindowLevelRangeDescriptor.
            // "MIP Example" uses the same table but a MinMaxRangeDescriptor, and that range
            // descriptor is the only argument where the two differ.
            DefaultMipPreset = new IntensityTransform(
                presetLinear,
                new ImmutableDictionary<string, TransferFunction>(new Dictionary<string, TransferFunction>()
                {
                    {"bone", presetLinear}
                }),
                GlossinessType.High,
                VRProjectionMode.Shaded,
                new DicomWindowLevelRangeDescriptor ());
            
            // Has seven control points in ascending key order, and the first two (0.2791 and
            // 0.2793) both map to an all-zero colour. The same instance is the "bone" entry of
            // every colour preset below, so changing a point here changes the "bone" function of
            // all of them.
            var presetLinear2 = new PiecewiseLinear(new ImmutableDictionary<double, FloatColor>(new Dictionary<double, FloatColor>()
            {
                {0.2791, new FloatColor(0,0,0,0)},
                {0.2793, new FloatColor(0,0,0,0)},
                {0.2888, new FloatColor(0.498f,0,0,0.2f)},
                {0.2983, new FloatColor(0.729f,0.459f,0.231f,0.43f)},
                {0.3557, new FloatColor(0.996f,0.996f,0.498f,0.83f)},
                {0.4128, new FloatColor(1,1,0.749f,0.92f)},
                {0.9124, new FloatColor(1,1,1,1)}
            }), true, 1.0);

            // The colour default uses the seven-point table as its main function and as its "bone"
            // function. It is built with FixedRangeDescriptor.CT, High glossiness and Shaded
            // projection, the same settings every colour preset in Presets uses.
            DefaultColourPreset = new IntensityTransform(
                presetLinear2,
                new ImmutableDictionary<string, TransferFunction>(new Dictionary<string, TransferFunction>()
                {
                    {"bone", presetLinear2}
                }),
                GlossinessType.High,
                VRProjectionMode.Shaded,
                FixedRangeDescriptor.CT);

            // Maps eleven display names to transforms. The collection initializer calls Add for
            // each entry, so a repeated name, or a repeated key inside any control-point
            // dictionary, throws during the static constructor and the whole class becomes
            // unusable. Most tables end at key 0.9124 with an all-one colour. "CTA Body" ends at
            // 0.524 instead. "Lung transparent" gives its last four points a zero fourth
            // component. Pairs of keys very close together, such as 0.4941 and 0.4944 in "Bone
            // with metal", place quite different colours side by side.
            Presets = new Dictionary<string, IntensityTransform>
            {
                { "Bone", DefaultColourPreset },
                {
                    "Bone with metal",
                    new IntensityTransform(
                        new PiecewiseLinear(new ImmutableDictionary<double, FloatColor>(new Dictionary<double, FloatColor>()
                            {
                                {0.2791, new FloatColor(0,0,0,0)},
                                {0.2793, new FloatColor(0,0,0,0)},
                                {0.2888, new FloatColor(0.502f,0,0,0.2f)},
                                {0.2983, new FloatColor(0.729f,0.459f,0.376f,0.37f)},
                                {0.3962, new FloatColor(0.996f,0.996f,0.812f,0.71f)},
                                {0.4941, new FloatColor(1,1,0.816f,0.71f)},
                                {0.4944, new FloatColor(0,1,1,0.75f)}
                            }), true, 1.0),
                        new ImmutableDictionary<string, TransferFunction>(new Dictionary<string, TransferFunction>()
                        {
                            {"bone", presetLinear2}
                        }),
                        GlossinessType.High,
                        VRProjectionMode.Shaded,
                        FixedRangeDescriptor.CT
                        )
                },
                {
                    "CT CoW",
                    new IntensityTransform(
                        new PiecewiseLinear(new ImmutableDictionary<double, FloatColor>(new Dictionary<double, FloatColor>()
                            {
                                {0.269, new FloatColor(0,0,0,0)},
                                {0.2693, new FloatColor(0,0,0,0)},
                                {0.2791, new FloatColor(0.498f,0,0,0.2f)},
                                {0.2886, new FloatColor(0.663f,0.408f,0.322f,0.43f)},
                                {0.3459, new FloatColor(0.824f,0.82f,0.647f,0.83f)},
                                {0.4033, new FloatColor(0.902f,0.902f,0.812f,0.92f)},
                                {0.9124, new FloatColor(1,1,1,1)}
                            }), true, 1.0),
                        new ImmutableDictionary<string, TransferFunction>(new Dictionary<string, TransferFunction>()
                        {
                            {"bone", presetLinear2}
                        }),
                        GlossinessType.High,
                        VRProjectionMode.Shaded,
                        FixedRangeDescriptor.CT
                        )
                },
                {
                    "CT Muscle",
                    new IntensityTransform(
                        new PiecewiseLinear(new ImmutableDictionary<double, FloatColor>(new Dictionary<double, FloatColor>()
                            {
                                {0.2205, new FloatColor(0,0,0,0)},
                                {0.2207, new FloatColor(0,0,0,0.2f)},
                                {0.2412, new FloatColor(0.502f,0,0,0.2f)},
                                {0.2615, new FloatColor(0.737f,0.471f,0.235f,0.43f)},
                                {0.3032, new FloatColor(1,1,0.502f,0.83f)},
                                {0.345, new FloatColor(1,1,0.741f,0.92f)},
                                {0.9124, new FloatColor(1,1,1,1)}
                            }), true, 1.0),
                        new ImmutableDictionary<string, TransferFunction>(new Dictionary<string, TransferFunction>()
                        {
                            {"bone", presetLinear2}
                        }),
                        GlossinessType.High,
                        VRProjectionMode.Shaded,
                        FixedRangeDescriptor.CT
                        )
                },
                {
                    "CT Skin",
                    new IntensityTransform(
                        new PiecewiseLinear(new ImmutableDictionary<double, FloatColor>(new Dictionary<double, FloatColor>()
                            {
                                {0.0, new FloatColor(0,0,0,0)},
                                {0.1035, new FloatColor(0,0,0,0)},
                                {0.1279, new FloatColor(0.482f,0.322f,0.247f,0.5f)},
                                {0.1523, new FloatColor(0.969f,0.651f,0.502f,1)},
                                {0.2573, new FloatColor(0.973f,0.655f,0.506f,1)},
                                {0.2576, new FloatColor(0.502f,0,0,0.8f)},
                                {0.2729, new FloatColor(0.502f,0,0,0.8f)},
                                {0.2778, new FloatColor(0.992f,0.988f,0.804f,0.89f)},
                                {0.3062, new FloatColor(1,1,0.82f,0.89f)},
                                {0.311, new FloatColor(1,1,0.89f,0.95f)},
                                {0.9124, new FloatColor(1,1,1,1)}
                            }), true, 1.0),
                        new ImmutableDictionary<string, TransferFunction>(new Dictionary<string, TransferFunction>()
                        {
                            {"bone", presetLinear2}
                        }),
                        GlossinessType.High,
                        VRProjectionMode.Shaded,
                        FixedRangeDescriptor.CT
                        )
                },
                {
                    "CTA Body",
                    new IntensityTransform(
                        new PiecewiseLinear(new ImmutableDictionary<double, FloatColor>(new Dictionary<double, FloatColor>()
                            {
                                {0.212, new FloatColor(0,0,0,0)},
                                {0.258, new FloatColor(0.247f,0,0,0)},
                                {0.303, new FloatColor(0.733f,0.09f,0.09f,0.015f)},
                                {0.311, new FloatColor(0.996f,0.196f,0.196f,0.03f)},
                                {0.318, new FloatColor(0.89f,0.431f,0.325f,0.48f)},
                                {0.334, new FloatColor(0.753f,0.749f,0.498f,0.93f)},
                                {0.35, new FloatColor(0.867f,0.867f,0.733f,0.97f)},
                                {0.524, new FloatColor(1,1,1,1)}
                            }), true, 1.0),
                        new ImmutableDictionary<string, TransferFunction>(new Dictionary<string, TransferFunction>()
                        {
                            {"bone", presetLinear2}
                        }),
                        GlossinessType.High,
                        VRProjectionMode.Shaded,
                        FixedRangeDescriptor.CT
                        )
                },
                {
                    "Lung transparent",
                    new IntensityTransform(
                        new PiecewiseLinear(new ImmutableDictionary<double, FloatColor>(new Dictionary<double, FloatColor>()
                            {
                                {0.0, new FloatColor(0,0,0,0)},
                                {0.0547, new FloatColor(0.494f,0.247f,0.247f,0.15f)},
                                {0.0718, new FloatColor(0.969f,0.486f,0.486f,0.3f)},
                                {0.167, new FloatColor(0.976f,0.49f,0.49f,0.3f)},
                                {0.1926, new FloatColor(0,0,0,0)},
                                {0.272, new FloatColor(0,0,0,0)},
                                {0.2866, new FloatColor(0.988f,0.988f,0.659f,0)},
                                {0.3267, new FloatColor(1,1,0.667f,0)},
                                {0.3269, new FloatColor(1,1,1,0)}
                            }), true, 1.0),
                        new ImmutableDictionary<string, TransferFunction>(new Dictionary<string, TransferFunction>()
                        {
                            {"bone", presetLinear2}
                        }),
                        GlossinessType.High,
                        VRProjectionMode.Shaded,
                        FixedRangeDescriptor.CT
                        )
                },
                {
                    "Lung with bone",
                    new IntensityTransform(
                        new PiecewiseLinear(new ImmutableDictionary<double, FloatColor>(new Dictionary<double, FloatColor>()
                            {
                                {0.0, new FloatColor(0,0,0,0)},
                                {0.0547, new FloatColor(0.494f,0.247f,0.247f,0.09f)},
                                {0.0718, new FloatColor(0.969f,0.486f,0.486f,0.18f)},
                                {0.2061, new FloatColor(1,0.502f,0.502f,0.18f)},
                                {0.2063, new FloatColor(0,0,0,0)},
                                {0.2549, new FloatColor(0,0,0,0)},
                                {0.2634, new FloatColor(0.929f,0.929f,0.62f,0)},
                                {0.2903, new FloatColor(1,1,0.667f,0)},
                                {0.2944, new FloatColor(1,1,0.741f,0.76f)},
                                {0.9124, new FloatColor(1,1,1,1)}
                            }), true, 1.0),
                        new ImmutableDictionary<string, TransferFunction>(new Dictionary<string, TransferFunction>()
                        {
                            {"bone", presetLinear2}
                        }),
                        GlossinessType.High,
                        VRProjectionMode.Shaded,
                        FixedRangeDescriptor.CT
                        )
                },
                {
                    "MRA CoW",
                    new IntensityTransform(
                        new PiecewiseLinear(new ImmutableDictionary<double, FloatColor>(new Dictionary<double, FloatColor>()
                            {
                                {0.0, new FloatColor(0,0,0,0)},
                                {0.2622, new FloatColor(0,0,0,0)},
                                {0.2776, new FloatColor(0.247f,0,0,0)},
                                {0.2949, new FloatColor(0.494f,0,0,0)},
                                {0.3123, new FloatColor(0.733f,0.412f,0.294f,0.25f)},
                                {0.3293, new FloatColor(0.996f,0.875f,0.62f,0.5f)},
                                {0.3464, new FloatColor(1,0.937f,0.565f,0.75f)},
                                {0.364, new FloatColor(1,0.996f,0.502f,1)},
                                {0.3813, new FloatColor(1,1,0.733f,1)},
                                {0.9124, new FloatColor(1,1,1,1)}
                            }), true, 1.0),
                        new ImmutableDictionary<string, TransferFunction>(new Dictionary<string, TransferFunction>()
                        {
                            {"bone", presetLinear2}
                        }),
                        GlossinessType.High,
                        VRProjectionMode.Shaded,
                        FixedRangeDescriptor.CT
                        )
                },
                {
                    "MIP Example",
                    new IntensityTransform(
                            presetLinear,
                            new ImmutableDictionary<string, TransferFunction>(new Dictionary<string, TransferFunction>()
                            {
                                {"bone", presetLinear}
                            }),
                            GlossinessType.High,
                            VRProjectionMode.Shaded,
                            new MinMaxRangeDescriptor()
                            )
                },
                { "MIP DICOM W/L", DefaultMipPreset }
            };
        }

        /// <summary>
        /// The setter is private and is assigned only in the static constructor. The getter returns
        /// the live Dictionary, so any entry a caller adds or removes is seen by every later
        /// reader.
        /// </summary>
        public static Dictionary<string, IntensityTransform> Presets { get; private set; }
        
        /// <summary>
        /// The same instance appears in Presets as "MIP DICOM W/L" and is returned by
        /// GetDefaultPreset as the fallback for the MIP display type.
        /// </summary>
        public static IntensityTransform DefaultMipPreset { get; private set; }

        /// <summary>
        /// The same instance appears in Presets as "Bone" and is returned by GetDefaultPreset as
        /// the fallback for every display type other than MIP.
        /// </summary>
        public static IntensityTransform DefaultColourPreset { get; private set; }

        /// <summary>
        /// Replaces the hardcoded DefaultMipPreset and DefaultColourPreset by getting the Default Preset based on Modality, DispayType & Segmentation options. 
        /// </summary>
        public static KeyValuePair<KeyValuePair<string, PresetAltKey>?, IntensityTransform> GetDefaultPreset(
            bool withSegmentation,
            VRDisplayType displayType,
            Valvaren.Hrs.DomainObjects.Modality modality)
        {
            // Reads the preset context from the application services singleton on every call, so
            // the result reflects whatever maps that context holds at the time of the call rather
            // than anything cached in this class.
            var context3DPresets = ApplicationServices.Instance.Context3DPresets;
            IDictionary<KeyValuePair<VRDisplayType, Valvaren.Hrs.DomainObjects.Modality>,
                KeyValuePair<string, PresetAltKey>> map3DPresetsKeys;
            IDictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> map3DPresets;
            // The segmentation flag selects a matching pair of maps: one from (display type,
            // modality) to a preset name key, and one from that name key to the preset data. Both
            // come from the same variant so that the two lookups agree.
            if (withSegmentation)
            {
                map3DPresetsKeys = context3DPresets.Default3DPresetsKeysWithSegmentation.Value;
                map3DPresets = context3DPresets.Default3DPresetsWithSegmentation.Value;
            }
            else
            {
                map3DPresetsKeys = context3DPresets.Default3DPresetsKeysWithoutSegmentation.Value;
                map3DPresets = context3DPresets.Default3DPresetsWithoutSegmentation.Value;
            }

            KeyValuePair<string, PresetAltKey> presetNameKey;
            VRPresetCommonData vrPresetCommonData;
            // Succeeds only if both maps exist and both lookups hit, in that order. For example, a
            // (MIP, some modality) pair with no entry in the key map, or a name key with no entry
            // in the preset map, skips this block and goes to the error log and the hardcoded
            // fallback.
            if (map3DPresetsKeys != null
                && map3DPresets != null
                && map3DPresetsKeys.TryGetValue(
                    new KeyValuePair<VRDisplayType, Valvaren.Hrs.DomainObjects.Modality>(displayType, modality),
                    out presetNameKey)
                && map3DPresets.TryGetValue(presetNameKey, out vrPresetCommonData))
            {
                // An entry of some other VRPresetCommonData type makes the "as" cast return null,
                // and that case falls through to the same fallback as a failed lookup.
                var vrPresetData = vrPresetCommonData as VRPresetData;
                if (vrPresetData != null)
                {
                    // Logs the preset that was found, with invariant culture so the message format
                    // does not depend on the machine's locale. The view type and modality come
                    // from the stored name key rather than from the arguments.
                    Log.InfoFormat(
                        CultureInfo.InvariantCulture,
                        "Default Preset Obtained (Name: {0}, ViewType: {1}, Modality: {2}, Segmentation: {3})",
                        presetNameKey.Key,
                        presetNameKey.Value.ViewType,
                        presetNameKey.Value.Modality,
                        withSegmentation.ToString());

                    // The name key is wrapped as a nullable value, which is what lets callers tell
                    // a configured preset from a fallback. Here it is present; the fallback paths
                    // below return null.
                    return
                        new KeyValuePair<KeyValuePair<string, PresetAltKey>?, IntensityTransform>(
                            presetNameKey,
                            vrPresetData.IntensityTransformData);
                }
            }

            // Reached for every failure: a missing map, a missed lookup, or a preset that is not
            // VRPresetData. The modality is logged by its Code, whereas the success message uses
            // the modality stored in the preset key.
            Log.ErrorFormat(
                CultureInfo.InvariantCulture,
                "No Default Preset Available (ViewType: {0}, Modality: {1}, Segmentation: {2})",
                displayType.ToString(),
                modality.Code,
                withSegmentation.ToString());

            // Both fallback paths return the instances built in the static constructor rather than
            // new objects, so callers share them with the Presets dictionary.
            var defaultMipPreset = DefaultPresets.DefaultMipPreset;
            // Only VRDisplayType.MIP gets the window-level MIP default. Every other display type,
            // including ones added later, falls through to the colour default below.
            if (displayType == VRDisplayType.MIP)
            {
                return new KeyValuePair<KeyValuePair<string, PresetAltKey>?, IntensityTransform>(null, defaultMipPreset);
            }

            //// hardcoded default for DVR
            var defaultColourPreset = DefaultPresets.DefaultColourPreset;
            // The null name key tells the caller that no configured preset matched and this
            // transform is the built-in colour default.
            return new KeyValuePair<KeyValuePair<string, PresetAltKey>?, IntensityTransform>(null, defaultColourPreset);
        }

        /// <summary>
        /// Private and set once in the static constructor. Only GetDefaultPreset uses it, for the
        /// success and failure messages.
        /// </summary>
        private static ILog Log { get; set; } 
    }
}
