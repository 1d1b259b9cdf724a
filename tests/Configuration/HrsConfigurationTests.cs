/*
 * Runs the configuration singleton and the settings providers against a folder made for each test,
 * so that values written by one test are not seen by another. The constructor points the
 * configuration server at a new temporary directory and Dispose deletes it. Each instance also
 * makes its own random family name. The tests cover typed values set and read back across levels,
 * failed reads, provider defaults, raw files per level, the choice of the default 3D preset, and
 * the change event.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Runtime.Serialization;
using Valvaren.Hrs;
using Valvaren.Hrs.Configuration;
using Xunit;

namespace Tests.Configuration
{
    public class HrsConfigurationTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder under the
        /// temp path.
        /// </summary>
        private readonly string _directory = Path.Combine(Path.GetTempPath(), "HrsConfigurationTests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A fresh family name keeps this test's keys apart from any other family the singleton
        /// holds, including the shared "EMViewer" one.
        /// </summary>
        private readonly string _family = "EMTest" + Guid.NewGuid().ToString("N");

        public HrsConfigurationTests()
        {
            // Set in the constructor so the directory is in place before any configuration call
            // the test makes.
            SAL.ConfigurationServer.Current.Directory = _directory;
        }

        public void Dispose()
        {
            // The check is needed because a test may write nothing, and Directory.Delete throws on
            // a folder that does not exist.
            if (Directory.Exists(_directory))
            {
                // The recursive delete removes every file the test's writes left under the folder.
                Directory.Delete(_directory, true);
            }
        }

        [Fact]
        public void ValuesSetAreReadBackAtTheirLevelAndAtTheTop()
        {
            HrsConfiguration configuration = HrsConfiguration.Instance;
            // The value is written at Site but read below at Top, so the top level is expected to
            // yield a lower level's value when nothing overrides it.
            Assert.True(configuration.TrySetConfigString(_family, ConfigurationLevel.Site, "OVERLAY.NAME", "site"));
            // The value is stored as a long, yet the matching getter below hands it back through
            // an int out parameter.
            Assert.True(configuration.TrySetConfigLong(_family, ConfigurationLevel.User, "OVERLAY.SIZE", 12));
            Assert.True(configuration.TrySetConfigBool(_family, ConfigurationLevel.User, "OVERLAY.SHOW", true));

            string name;
            int size;
            // The bool comes back boxed as a ValueType, so the assertion below compares it with a
            // boxed true.
            ValueType show;
            Assert.True(configuration.TryGetConfigString(_family, ConfigurationLevel.Top, "OVERLAY.NAME", out name));
            Assert.Equal("site", name);
            Assert.True(configuration.TryGetConfigLong(_family, ConfigurationLevel.User, "OVERLAY.SIZE", out size));
            Assert.Equal(12, size);
            Assert.True(configuration.TryGetConfigBool(_family, ConfigurationLevel.Top, "OVERLAY.SHOW", out show));
            Assert.Equal(true, show);
        }

        [Fact]
        public void UnknownOrUnreadableValuesReturnFalse()
        {
            HrsConfiguration configuration = HrsConfiguration.Instance;
            string text;
            int number;
            ValueType flag;
            // An unknown key gives false rather than throwing, and the out value is left null.
            Assert.False(configuration.TryGetConfigString(_family, ConfigurationLevel.Top, "NO.SUCH.KEY", out text));
            Assert.Null(text);

            // A text value is written under keys that are then read as a number and a flag. These
            // reads are expected to fail with false rather than throw.
            configuration.TrySetConfigString(_family, ConfigurationLevel.User, "OVERLAY.SIZE", "large");
            configuration.TrySetConfigString(_family, ConfigurationLevel.User, "OVERLAY.SHOW", "maybe");
            Assert.False(configuration.TryGetConfigLong(_family, ConfigurationLevel.User, "OVERLAY.SIZE", out number));
            Assert.False(configuration.TryGetConfigBool(_family, ConfigurationLevel.User, "OVERLAY.SHOW", out flag));
        }

        [Fact]
        public void MissingLinkingAndSprEntriesGiveTheirDefaults()
        {
            // There is no settings context, and none of the requested names has been configured,
            // so each value must come from the provider's own default.
            SettingsPropertyValueCollection linking = new LinkingConfigurationSettingsProvider().GetPropertyValues(null,
                Properties("CrossReferenceThresholdAngle", "LinkedScrollThresholdAngle"));
            SettingsPropertyValueCollection spr = new SPRSettingsConfigurationSettingsProvider().GetPropertyValues(null,
                Properties("MaxTomoSlabThickness", "SprAutomaticallyCreateDerivedImages"));

            // The angle defaults are in radians: 40 degrees is about 0.698132 and 25 degrees about
            // 0.436332, compared here to 9 decimal places.
            Assert.Equal(40 * Math.PI / 180, (double)linking["CrossReferenceThresholdAngle"].SerializedValue, 9);
            Assert.Equal(25 * Math.PI / 180, (double)linking["LinkedScrollThresholdAngle"].SerializedValue, 9);
            // The slab default is a boxed int, so it must equal 121 as an int.
            Assert.Equal(121, spr["MaxTomoSlabThickness"].SerializedValue);
            Assert.Equal(true, spr["SprAutomaticallyCreateDerivedImages"].SerializedValue);
        }

        [Fact]
        public void ASegmentationStepWithoutItsEntriesIsLeftOut()
        {
            // The step list names a step, this test's random family, that has no entries of its
            // own, so the provider is expected to drop it.
            HrsConfiguration.Instance.TrySetConfigString("EMViewer", ConfigurationLevel.Base, "SEGMENTATION.PROCESSING_STEPS", _family);
            SettingsPropertyValueCollection segmentation = new SegmentationConfigurationSettingsProvider().GetPropertyValues(null,
                Properties("SegmentationProcessingSteps"));

            // The result is an empty sequence, not null, since Assert.Empty would fail on null.
            Assert.Empty((IEnumerable<SegmentationProcessingItem>)segmentation["SegmentationProcessingSteps"].SerializedValue);
        }

        /// <summary>
        /// Wraps each name in a bare SettingsProperty so the providers can be asked for those names
        /// alone.
        /// </summary>
        private static SettingsPropertyCollection Properties(params string[] names)
        {
            SettingsPropertyCollection properties = new SettingsPropertyCollection();
            foreach (string name in names)
            {
                properties.Add(new SettingsProperty(name));
            }
            return properties;
        }

        [Fact]
        public void RawFilesOfAFamilyAreSavedAndLoadedPerLevel()
        {
            HrsConfiguration configuration = HrsConfiguration.Instance;
            using (MemoryStream site = new MemoryStream(new byte[] { 1, 2, 3 }))
            {
                // Only the slot with index 1 is written; the other two are left without a file.
                configuration.SaveRawConfigurationFile(_family, 1, site);
            }

            // One stream per level comes back, with null for each level that has no file.
            MemoryStream[] streams = configuration.LoadRawConfiguration(_family);

            Assert.Equal(3, streams.Length);
            Assert.Null(streams[0]);
            Assert.Equal(new byte[] { 1, 2, 3 }, streams[1].ToArray());
            Assert.Null(streams[2]);
        }

        [Fact]
        public void TheDefaultPresetIsTheOneOfTheConfiguredModalityAndViewType()
        {
            Guid mip = Guid.NewGuid(), svr = Guid.NewGuid();
            Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> presets = new Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>();
            // The two presets share the name "Bone" and the modality "MR" and differ only in view
            // type, so only the configured key can tell them apart.
            presets.Add(new KeyValuePair<string, PresetAltKey>("Bone", new PresetAltKey("MIP", "MR")), new VRPresetData(mip, ConfigFamilyFile.Base, null));
            presets.Add(new KeyValuePair<string, PresetAltKey>("Bone", new PresetAltKey("SVR", "MR")), new VRPresetData(svr, ConfigFamilyFile.Base, null));
            using (MemoryStream stream = new MemoryStream())
            {
                // The dictionary values are typed as VRPresetCommonData, so VRPresetData has to be
                // passed as a known type for the serializer to write them.
                new DataContractSerializer(typeof(Presets3DData), new[] { typeof(VRPresetData) }).WriteObject(stream, new Presets3DData(presets));
                HrsConfiguration.Instance.SaveRawConfigurationFile(WindowLevel3DConfigurationGroup.ConfigurationFamily, 0, stream);
            }
            // "Bone.MR.SVR" joins the preset name, the modality and the view type, and so picks
            // the second preset over the MIP one.
            HrsConfiguration.Instance.TrySetConfigString("EMViewer", ConfigurationLevel.Base, WindowLevel3DConfigurationGroup.GetDefault3DPresets(false), "Bone.MR.SVR");

            // Assert.Single also checks that exactly one default preset results.
            KeyValuePair<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> chosen = Assert.Single(new WindowLevel3DPresetsSettings().Default3DPresetsWithoutSegmentation);

            Assert.Equal("SVR", chosen.Key.Value.ViewType);
            Assert.Equal(svr, chosen.Value.Id);
        }

        [Fact]
        public void ConfigurationChangedIsRaisedOnAChange()
        {
            HrsConfiguration configuration = HrsConfiguration.Instance;
            List<HrsConfigurationEventArgs> changes = new List<HrsConfigurationEventArgs>();
            // ConfigurationChanged belongs to the shared singleton and other writes may raise it,
            // so only events for this test's family are kept.
            EventHandler<HrsConfigurationEventArgs> handler = (sender, e) => { if (e.ConfigurationFile == _family) changes.Add(e); };
            configuration.ConfigurationChanged += handler;
            try
            {
                configuration.TrySetConfigString(_family, ConfigurationLevel.Site, "LAYOUT.COLUMNS", "3");
            }
            finally
            {
                // Removing the handler in finally keeps the lambda and its list from staying
                // attached to the singleton after the test.
                configuration.ConfigurationChanged -= handler;
            }

            // One set call is expected to raise exactly one event, with the key reported as the
            // configuration group.
            HrsConfigurationEventArgs change = Assert.Single(changes);
            Assert.Equal(ConfigurationLevel.Site, change.ConfigurationLevel);
            Assert.Equal("LAYOUT.COLUMNS", change.ConfigurationGroup);
        }
    }
}
