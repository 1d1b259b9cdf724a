/*
 * Loads 3D window-level presets from three raw configuration streams (base, site and user) and
 * merges them so that a user entry hides a site entry and a site entry hides a base entry. It
 * writes the site and user streams back when they have changed. The constructor reads settings and
 * default preset names first, then loads the presets, which creates the site dictionary and the
 * serializer that logging, default lookup and saving need. Callers edit user presets with
 * SetUser3DPreset and DeletePreset3D, replace the site set through Site3DPresetsCollection, and
 * persist with SaveConfigFiles. Default presets per view type and modality come from the site and
 * base sets only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using log4net;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Configuration
{
    #region WindowLevel3DPresetsSettings
    /// <summary>
    /// All preset state lives in instance fields, apart from the shared logger. Creating an
    /// instance reads configuration through HrsConfiguration.Instance, so each new instance reloads
    /// all three preset streams.
    /// </summary>
    public class WindowLevel3DPresetsSettings
    {
        #region class level vars
        /// <summary>
        /// Shared by the static dump helpers, including the public DumpPresetData.
        /// </summary>
        private static log4net.ILog log_ = LogManager.GetLogger(typeof(WindowLevel3DPresetsSettings));

        #region for 3DPresets
        /// <summary>
        /// Base-level presets. When stream 0 exists, this is replaced by the dictionary
        /// deserialized from it; otherwise it stays this empty dictionary. It is the same object as
        /// the load's working slot 0, so the ConfigLevel assigned during the merge lands on these
        /// entries too. It is read by the site-driven rebuild and as the fallback in default
        /// lookup.
        /// </summary>
        private Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> base3DPresets_ = new Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>(PresetKeyComparer.Instance);
        /// <summary>
        /// Merged presets: for a key present at several levels, the user entry wins over the site
        /// entry and the site entry over the base entry. The site setter rebuilds it wholesale.
        /// Saving the user file writes only its entries whose ConfigLevel is User.
        /// </summary>
        private Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> all3DPresetsForThisUser_;
        /// <summary>
        /// Site presets held as fresh VRPresetData copies tagged Site. It is created anew on each
        /// load even when no stream data exists, and the site setter replaces its contents. It is
        /// the source for the site file and the first place the default lookup searches.
        /// </summary>
        private ObservableDictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> site3DPresets_;

        /// <summary>
        /// Built once while loading and reused for saving, so TrySaveAll3DPresets depends on
        /// InitializeAll3DPresets having run first, which the constructor ensures.
        /// </summary>
        private DataContractSerializer _cachedSearializer = null;

        /// <summary>
        /// Set by SetUser3DPreset and by a successful DeletePreset3D. SaveAllUser3DPresets clears
        /// it whether or not a write happened.
        /// </summary>
        private bool isUserPresetsDirty_ = false;
        /// <summary>
        /// Set only by the site setter and cleared by SaveAllSite3DPresets.
        /// </summary>
        private bool isSitePresetsDirty_ = false;

        /// <summary>
        /// Configured default preset names keyed by (view type, modality), both upper-cased, for
        /// example (MIP, MR) mapping to a preset name. They are filled once from configuration, and
        /// the first entry for a pair is kept.
        /// </summary>
        private Dictionary<KeyValuePair<string, string>, string> default3DPresetsWithSegmentationNames_ = new Dictionary<KeyValuePair<string, string>, string>();
        private Dictionary<KeyValuePair<string, string>, string> default3DPresetsWithoutSegmentationNames_ = new Dictionary<KeyValuePair<string, string>, string>();
        /// <summary>
        /// Resolved default presets, keyed by the matching preset's own key. Each value is a copy
        /// tagged with the level it came from, and GetAll3DDefaultPresets clears and rebuilds the
        /// contents.
        /// </summary>
        private Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> default3DPresetsWithSegmentation_ = new Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>(PresetKeyComparer.Instance);
        private Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> default3DPresetsWithoutSegmentation_ = new Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>(PresetKeyComparer.Instance);

        /// <summary>
        /// Typed form of the configured default keys, mapping (VRDisplayType, Modality) to (name,
        /// PresetAltKey). It is filled only while reading configuration in the constructor and is
        /// never cleared, unlike the resolved values.
        /// </summary>
        private readonly Dictionary<KeyValuePair<VRDisplayType, Modality>, KeyValuePair<string, PresetAltKey>> default3DPresetsKeysWithoutSegmentation_ =
            new Dictionary<KeyValuePair<VRDisplayType, Modality>, KeyValuePair<string, PresetAltKey>>();
        
        private readonly Dictionary<KeyValuePair<VRDisplayType, Modality>, KeyValuePair<string, PresetAltKey>> default3DPresetsKeysWithSegmentation_ =
            new Dictionary<KeyValuePair<VRDisplayType, Modality>, KeyValuePair<string, PresetAltKey>>(); 
        #endregion
        #endregion

        #region ctr
        /// <summary>
        /// The order matters. InitializeConfigVariables fills the default names before
        /// GetAll3DDefaultPresets reads them. InitializeAll3DPresets creates site3DPresets_, which
        /// DumpAllPresets and the default lookup read and would otherwise find null.
        /// </summary>
        public WindowLevel3DPresetsSettings()
        {
            InitializeConfigVariables();

            this.all3DPresetsForThisUser_ = this.InitializeAll3DPresets();

            DumpAllPresets();

            GetAll3DDefaultPresets(true);
            GetAll3DDefaultPresets(false);

        }
        #endregion

        #region properties

        #region For Presets command registration
        /// <summary>
        /// The 3D presets commands that the system support.  (these will become keyboard shortcuts)
        /// </summary>
        public IEnumerable<RoutedHrsCommand> Presets3DCommands
        {
            // Lazily enumerated: each pass over the result walks the merged dictionary anew and
            // builds new command objects. Changing that dictionary during a pass makes the
            // Dictionary enumerator throw InvalidOperationException.
            get { return this.GetPresets3DCommands(); }
        }
        #endregion 

        /// <summary>
        /// Returns all the 3D presets (base, site and user) for this user.
        /// </summary>
        public Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> User3DPresets
        {
            get
            {
                // Returns the live dictionary. Edits made directly through it bypass
                // isUserPresetsDirty_, so only changes through SetUser3DPreset or DeletePreset3D
                // make SaveConfigFiles write the user file.
                return all3DPresetsForThisUser_;
            }
        }

        public ObservableDictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> Site3DPresets
        {
            // Live site dictionary. Replacing the site set with validation, the merged rebuild and
            // default recomputation goes through Site3DPresetsCollection instead.
            get { return site3DPresets_; }
        }

        public ImmutableDictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> Site3DPresetsCollection
        {
            get
            {
                // Builds a new ImmutableDictionary from the site dictionary on each read.
                return new ImmutableDictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>(this.site3DPresets_, PresetKeyComparer.Instance);
            }
            set
            {
                // The bool result is discarded, so a set containing an invalid view type is only
                // logged and leaves all state unchanged.
                SetSite3DPresetsCollection(value);

            }
        }

        public Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> Default3DPresetsWithSegmentation
        {
            get
            {
                return default3DPresetsWithSegmentation_;
            }
        }

        public Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> Default3DPresetsWithoutSegmentation
        {
            get
            {
                return default3DPresetsWithoutSegmentation_;
            }
        }

        public Dictionary<KeyValuePair<VRDisplayType, Modality>, KeyValuePair<string, PresetAltKey>> Default3DPresetsKeysWithSegmentation
        {
            get { return default3DPresetsKeysWithSegmentation_; }
        }

        public Dictionary<KeyValuePair<VRDisplayType, Modality>, KeyValuePair<string, PresetAltKey>> Default3DPresetsKeysWithoutSegmentation
        {
            get { return default3DPresetsKeysWithoutSegmentation_; }
        }

        /// <summary>
        /// Set a selected 3D preset value..
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void SetUser3DPreset(KeyValuePair<string, PresetAltKey> key, VRPresetCommonData value)
        {
            // Removing and then adding gives replace-or-insert behaviour for the key under
            // PresetKeyComparer. Only a value whose ConfigLevel is User is later written to the
            // user file, so a value tagged Base or Site stays in memory but is not persisted.
            if (all3DPresetsForThisUser_.ContainsKey(key))
            {
                all3DPresetsForThisUser_.Remove(key);
            }
            all3DPresetsForThisUser_.Add(key, value);

            this.isUserPresetsDirty_ = true;

           
            
        }

        /// <summary>
        /// Set in InitializeConfigVariables, and 20 when the configuration holds no value. This
        /// class only stores it.
        /// </summary>
        public int MaxNoOfUser3DPresets { get; private set; }
         
        /// <summary>
        /// False unless the configuration holds a non-null value for it.
        /// </summary>
        public bool Invoke3DPresetEditor { get; private set; }
        #endregion
        #region public methods

        /// <summary>
        /// return all 3D presets for given viewtype(SVR/MIP) and given modality..
        /// </summary>
        /// <param name="type"></param>
        /// <param name="mod"></param>
        /// <returns></returns>
        public Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> Get3DPresetsForModAndViewType(string type, string mod)
        {
            // View type and modality are both matched with case-sensitive ==, so "svr" does not
            // match a stored "SVR". The result is a new dictionary using PresetKeyComparer: adding
            // to or removing from it leaves the stored presets alone, while its values are the
            // stored objects.
            return all3DPresetsForThisUser_.Where(pair => (pair.Key.Value.ViewType == type &&
                    pair.Key.Value.Modality == mod))
                    .ToDictionary(pair => pair.Key, pair => pair.Value, PresetKeyComparer.Instance);
        }

        /// <summary>
        /// returns a collection of presets for the given view type, modality and configuration file..
        /// </summary>
        /// <param name="type"></param>
        /// <param name="mod"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        public Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> Get3DPresetsForModViewTypeAndConfig(string type, string mod, ConfigFamilyFile config)
        {
            // Same filter as Get3DPresetsForModAndViewType plus a ConfigLevel test. The indexer
            // rebuilds the entry's own key, so the level tested is that of pair.Value itself.
            // After loading, each level is Base, Site or User according to the stream the entry
            // came from.
            return all3DPresetsForThisUser_.Where(pair => (pair.Key.Value.ViewType == type &&
                    pair.Key.Value.Modality == mod && all3DPresetsForThisUser_[new KeyValuePair<string, PresetAltKey>(pair.Key.Key, pair.Key.Value)].ConfigLevel == config))
                    .ToDictionary(pair => pair.Key, pair => pair.Value, PresetKeyComparer.Instance);
        }


        /// <summary>
        /// returns a collection of presets for the given view type, modality and not for this perticular configuration file..
        /// </summary>
        /// <param name="type"></param>
        /// <param name="mod"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        public Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> Get3DPresetsForModViewTypeAndNotConfig(string type, string mod, ConfigFamilyFile config)
        {
            // Complement of the level filter within the same view type and modality. For example,
            // passing User returns the site and base entries that no user entry hides.
            return all3DPresetsForThisUser_.Where(pair => (pair.Key.Value.ViewType == type &&
                    pair.Key.Value.Modality == mod && all3DPresetsForThisUser_[new KeyValuePair<string, PresetAltKey>(pair.Key.Key, pair.Key.Value)].ConfigLevel != config))
                    .ToDictionary(pair => pair.Key, pair => pair.Value, PresetKeyComparer.Instance);
        }


        /// <summary>
        /// Delete a previously created 3DPreset..
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool DeletePreset3D(KeyValuePair<string, PresetAltKey> key)
        {
            // Removes only from the merged dictionary. The user file is written from User-level
            // entries, and a delete does not rewrite the site or base streams. So a deleted Base
            // or Site entry stays gone only until the next load, when the merge brings it back. A
            // missing key returns false and leaves the dirty flag unchanged.
            if (all3DPresetsForThisUser_.ContainsKey(key))
            {
                all3DPresetsForThisUser_.Remove(key);

                isUserPresetsDirty_ = true;
                return true;
            }
            else
            {
                return false;
            }
        }        


        /// <summary>
        /// Saves the site and the user 3D presets
        /// </summary>
        public void SaveConfigFiles()
        {
            //Save if it's dirty:
            this.SaveAllSite3DPresets();
            // Site is written before user, and each call writes only when its own dirty flag is
            // set.
            this.SaveAllUser3DPresets();

        }
        #endregion


        #region private methods

        /// <summary>
        /// Dynamically create a control command per 3dPreset..
        /// </summary>
        /// <returns></returns>
        private IEnumerable<RoutedHrsCommand> GetPresets3DCommands()
        {
            // Each preset yields one command built from its Id and its name (key.Key). The lookup
            // through User3DPresets reads the same dictionary being enumerated.
            foreach (KeyValuePair<string, PresetAltKey> key in this.all3DPresetsForThisUser_.Keys)
            {
                RoutedHrsCommand cmd = new RoutedHrsPrefixedDisplayCommand(this.User3DPresets[key].Id,
                     CommandCategories.WindowLevel3D, HrsCommandClassTypes.Command,
                      HrsCommandViewType.Layout, key.Key, Localized.Preset3DDescription,
                      Localized.Preset3DPrefix, true);
                yield return cmd;
            }


        }

        /// <summary>
        /// Loads  presets from files
        /// </summary>
        private Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> InitializeAll3DPresets()
        {
            // Stream index 0 holds base data, 1 site data and 2 user data. TrySaveAll3DPresets
            // uses the same indices when writing site (1) and user (2).
            MemoryStream[] presetsData = HrsConfiguration.Instance.LoadRawConfiguration(WindowLevel3DConfigurationGroup.ConfigurationFamily);

            if (_cachedSearializer == null)
            {
                // The known types let the serializer read and write the concrete classes that
                // appear inside Presets3DData, such as VRPresetData values stored under the
                // VRPresetCommonData type.
                var knownTypes = new Collection<Type>()
                    {
                        typeof(FloatColor),
                        typeof(ColorOpacityPoint),
                        typeof(ImmutableCollection<ColorOpacityPoint>),
                        typeof (VRPresetData),
                        typeof(PresetAltKey),
                        typeof(Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>),
                        typeof(Presets3DData)
                    };

                _cachedSearializer = new DataContractSerializer(typeof(Presets3DData), knownTypes);

            }
            // One slot per level. A slot whose stream is missing receives an empty dictionary, so
            // the merge and the user-count log below can index all three.
            Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>[] allPresetsCollection = new Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>[3];
            Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> presets = new Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>(PresetKeyComparer.Instance);
            // Created before the null check so that site3DPresets_ exists even when no raw data
            // was returned.
            site3DPresets_ = new ObservableDictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>(PresetKeyComparer.Instance);

            if (presetsData != null)
            {
                //presetsData[0] should be the base 3DPresetsConfig and store it as the base 3D presets..
                //presetsData[1] should be the site 3DPresetsConfig..

                for (int i = 0; i < 3; i++)
                {
                    // A missing stream at index i leaves that level empty. Each stream that is
                    // read is closed after deserializing.
                    if (presetsData[i] != null)
                    {
                        var tmpFile = (Presets3DData)_cachedSearializer.ReadObject(presetsData[i]);
                        allPresetsCollection[i] = tmpFile.Presets3D;
                        if (i == 0)
                        {
                            // Keeps a reference, not a copy, so later ConfigLevel assignments on
                            // these entries also show in base3DPresets_.
                            this.base3DPresets_ = allPresetsCollection[i];
                        }

                        presetsData[i].Close();
                    }
                    else
                    {
                        allPresetsCollection[i] = new Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>();

                    }
                }

                //Iterate files backwards so that user-configured settings override the base ones, updating the presets config level and adding them to the one dictionary..
                for (int i = 2; i >= 0; i--)
                {
                    // Walking from slot 2 down to slot 0 and adding only absent keys makes the
                    // first level seen win. Example: for a key present in both base and user, the
                    // entry is added from slot 2 with ConfigLevel User. The base entry is then
                    // skipped, though it is still tagged Base.
                    if (allPresetsCollection[i] != null)
                    {
                        foreach (var presetData in allPresetsCollection[i].Keys)
                        {
                            // The slot index is cast to ConfigFamilyFile, so enum values 0, 1 and
                            // 2 stand for the base, site and user slots. The level is set on every
                            // entry, including entries that a higher level hides.
                            allPresetsCollection[i][presetData].ConfigLevel = (ConfigFamilyFile)i;
                             
                            if (!presets.ContainsKey(presetData))
                            {
                                presets.Add(presetData, allPresetsCollection[i][presetData]);
                            }
                        }
                    }
                }

                // Only the user slot is dumped here. Site, base and merged sets are dumped by
                // DumpAllPresets after the constructor's load.
                log_.InfoFormat(CultureInfo.InvariantCulture, "\t\tWL3DPresets: {0} User Level Presets:", allPresetsCollection[2].Count());
                DumpAllPresetsFor(allPresetsCollection[2]);

                //iterate the site presets collection and create 3dpresetsdata objects for the data saved in the configuration file..

                if (allPresetsCollection[1] != null)
                {
                    foreach (KeyValuePair<string, PresetAltKey> presetKvp in allPresetsCollection[1].Keys)
                    {
                        // Only VRPresetData entries are copied into the site dictionary, each as a
                        // new object tagged Site. Entries of any other VRPresetCommonData type are
                        // left out here.
                        if (!site3DPresets_.ContainsKey(presetKvp))
                        {
                            if (allPresetsCollection[1][presetKvp] is VRPresetData)
                            {
                                site3DPresets_.Add(new KeyValuePair<string, PresetAltKey>(presetKvp.Key, presetKvp.Value), new VRPresetData(allPresetsCollection[1][presetKvp].Id, ConfigFamilyFile.Site,
                                ((VRPresetData)allPresetsCollection[1][presetKvp]).IntensityTransformData));
                            }
                        }
                    }
                }
            }
            // When no raw data was returned, the result is empty and base stays empty, but the
            // serializer has still been created.
            return presets;
        }

        /// <summary>
        /// Returns false with nothing changed at the first key whose ViewType is not exactly a
        /// VRDisplayType name; the check is case-sensitive because it uses Contains on the name
        /// array. Otherwise it rebuilds the merged dictionary, replaces the site set, marks the
        /// site level dirty, recomputes the defaults and returns true.
        /// </summary>
        private bool SetSite3DPresetsCollection(ImmutableDictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> newSite)
        {
            bool didIt = false;

            foreach (var pair in newSite.Keys)
            {
                if (!Enum.GetNames(typeof(VRDisplayType)).Contains(pair.Value.ViewType))
                {
                    log_.ErrorFormat(CultureInfo.InvariantCulture, "Site 3DPresets Collection contains invalid VRDisplayType = {0}; Valid values are: {1}, {2}", pair.Value.ViewType, VRDisplayType.SVR.ToString(), VRDisplayType.MIP.ToString());
                    return false;
                }
            }

            // The merged dictionary is rebuilt in priority order. User presets go in first, base
            // presets fill the keys still free, and site presets are added last. A site preset
            // only replaces an existing entry that is already Site or Base, so a user preset is
            // never overwritten. A replaced entry keeps its old Id and takes the new transfer
            // data.
            var tempDic = new Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>(all3DPresetsForThisUser_.Where(pair => pair.Value.ConfigLevel == ConfigFamilyFile.User).ToDictionary(e => e.Key, e => e.Value, PresetKeyComparer.Instance));

            // Example: the user has ("Bone", CT/SVR), base has ("Bone", CT/SVR) and ("Lung",
            // CT/SVR), and the new site set has both. Bone stays the user entry. Lung enters from
            // base and is then replaced by a Site entry with the base Id and the site transfer
            // data. A site preset missing from newSite falls back to the base entry, if there is
            // one.
            foreach (KeyValuePair<string, PresetAltKey> baseKey in base3DPresets_.Keys)
            {
                if (!tempDic.ContainsKey(baseKey))
                {
                    tempDic.Add(new KeyValuePair<string, PresetAltKey>(baseKey.Key, baseKey.Value), new VRPresetData(base3DPresets_[baseKey].Id, ConfigFamilyFile.Base,
                        ((VRPresetData)base3DPresets_[baseKey]).IntensityTransformData));
                }
            }
            foreach (KeyValuePair<string, PresetAltKey> newSiteKey in newSite.Keys)
            {
                // Site entries with an empty Id, or of another VRPresetCommonData type, are
                // ignored both here and in the ReplaceAll below. This keeps the merged view and
                // site3DPresets_ in agreement on which site entries count.
                if ((newSite[newSiteKey] is VRPresetData) && newSite[newSiteKey].Id != Guid.Empty)
                {
                    if (!tempDic.ContainsKey(newSiteKey))
                    {
                        tempDic.Add(new KeyValuePair<string, PresetAltKey>(newSiteKey.Key, newSiteKey.Value), new VRPresetData(newSite[newSiteKey].Id, ConfigFamilyFile.Site,
                        ((VRPresetData)newSite[newSiteKey]).IntensityTransformData));
                    }
                    else
                    {
                        if (tempDic[newSiteKey].ConfigLevel == ConfigFamilyFile.Site || tempDic[newSiteKey].ConfigLevel == ConfigFamilyFile.Base)
                        {
                            tempDic[newSiteKey] = new VRPresetData(tempDic[newSiteKey].Id, ConfigFamilyFile.Site, ((VRPresetData)newSite[newSiteKey]).IntensityTransformData);

                        }
                    }
                }
            }

            // Copied into a dictionary that uses PresetKeyComparer, so later key lookups behave as
            // they do after a load.
            all3DPresetsForThisUser_ = new Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>(tempDic, PresetKeyComparer.Instance);
            // Logs the old site set before ReplaceAll; the log after it shows the new set.
            log_.InfoFormat(CultureInfo.InvariantCulture, "WL3DPresets:  Updated 3D site presets from:");
            DumpAllPresetsFor(this.site3DPresets_);

            // The new site set holds fresh VRPresetData copies tagged Site, filtered the same way
            // as in the merge.
            site3DPresets_.ReplaceAll(newSite.Where(p => p.Value.Id != Guid.Empty && p.Value as VRPresetData != null).Select(p => new KeyValuePair<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>(new KeyValuePair<string, PresetAltKey>(p.Key.Key, p.Key.Value), new VRPresetData(p.Value.Id, ConfigFamilyFile.Site, ((VRPresetData)p.Value).IntensityTransformData))).ToDictionary(pair => pair.Key, pair => pair.Value));

            this.isSitePresetsDirty_ = true;

            if (didIt)
            {
                isUserPresetsDirty_ = true;

            }

            log_.InfoFormat(CultureInfo.InvariantCulture, "WL3DPresets: TO:");
            DumpAllPresetsFor(this.site3DPresets_);

            // Defaults are re-resolved because site3DPresets_ is their first source. The
            // configured names are not reread.
            GetAll3DDefaultPresets(true);
            GetAll3DDefaultPresets(false);

            //update the database's default v3dpresets collection..
            Context3DPresets.Instance.Default3DPresetsWithSegmentation.Value = new Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>(this.default3DPresetsWithSegmentation_, PresetKeyComparer.Instance);
            Context3DPresets.Instance.Default3DPresetsWithoutSegmentation.Value = new Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>(this.default3DPresetsWithoutSegmentation_, PresetKeyComparer.Instance);

            return true;
        }

        private void SaveAllUser3DPresets()
        {
            // The flag is cleared even when nothing was dirty, and after a write regardless of the
            // write's result.
            if (this.isUserPresetsDirty_)
            {
                this.TrySaveAll3DPresets(ConfigFamilyFile.User);
            }
            this.isUserPresetsDirty_ = false;
        }

        private void SaveAllSite3DPresets()
        {
            // Same pattern as the user save, for the site stream at index 1.
            if (this.isSitePresetsDirty_)
            {
                this.TrySaveAll3DPresets(ConfigFamilyFile.Site);
            }
            this.isSitePresetsDirty_ = false;
        }

        private bool TrySaveAll3DPresets(ConfigFamilyFile family)
        {
            // Serializes the chosen level into a fresh memory stream and hands it to
            // HrsConfiguration under the same stream index used when loading. Any other family
            // value writes nothing, and the method always returns true.
            MemoryStream presetMemoryStream = new MemoryStream();

            if (family == ConfigFamilyFile.Site)
            {

                // The site file is written from site3DPresets_, not from the merged dictionary.
                _cachedSearializer.WriteObject(presetMemoryStream, new Presets3DData(new Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>(site3DPresets_, PresetKeyComparer.Instance)));
                HrsConfiguration.Instance.SaveRawConfigurationFile(WindowLevel3DConfigurationGroup.ConfigurationFamily, 1, presetMemoryStream);
            }
            else if (family == ConfigFamilyFile.User)
            {
                // Only merged entries tagged User are saved.
                Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> user3DPresets = new Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>(all3DPresetsForThisUser_.Where(pair => pair.Value.ConfigLevel == ConfigFamilyFile.User).ToDictionary(e => e.Key, e => e.Value, PresetKeyComparer.Instance));
                _cachedSearializer.WriteObject(presetMemoryStream, new Presets3DData(new Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>(user3DPresets)));
                HrsConfiguration.Instance.SaveRawConfigurationFile(WindowLevel3DConfigurationGroup.ConfigurationFamily, 2, presetMemoryStream);
            }
            presetMemoryStream.Close();

            return true;
        }

        private void DumpAllPresets()
        {
            // Logs a count and then the entries for the site, base and merged sets, in that order.
            log_.InfoFormat(CultureInfo.InvariantCulture, "\t\tWL3DPresets: {0} Site Level Presets:", this.site3DPresets_.Count());
            DumpAllPresetsFor(this.site3DPresets_);
            log_.InfoFormat(CultureInfo.InvariantCulture, "\t\tWL3DPresets: {0} Base Level Presets:", this.base3DPresets_.Count());
            DumpAllPresetsFor(this.base3DPresets_);
            log_.InfoFormat(CultureInfo.InvariantCulture, "\t\tWL3DPresets: {0} All Presets for this user:", this.all3DPresetsForThisUser_.Count());
            DumpAllPresetsFor(this.all3DPresetsForThisUser_);

        }

        /// <summary>
        /// For each modality in CTMRStudyModalities, logs the SVR keys and then the MIP keys, each
        /// sorted by preset name. View type is compared case-sensitively with the enum name, and
        /// modality ignoring case. Modalities with no matches are not logged, and presets of other
        /// view types or modalities never appear.
        /// </summary>
        private static void DumpAllPresetsFor(IDictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> dict)
        {
            foreach (Modality mod in Modalities.CTMRStudyModalities)
                {
                    var svr = dict.Where(p => p.Key.Value.ViewType == VRDisplayType.SVR.ToString() && p.Key.Value.Modality.Equals(mod.Code.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    .OrderBy(p => p.Key.Key)
                    .Select(p => p.Key)
                    .ToList();

                    var mip = dict.Where(p => p.Key.Value.ViewType == VRDisplayType.MIP.ToString() && p.Key.Value.Modality.Equals(mod.Code.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    .OrderBy(p => p.Key.Key)
                    .Select(p => p.Key)
                    .ToList();

                    if ((svr != null && svr.Count() > 0) || (mip != null && mip.Count() > 0))
                    {
                        log_.InfoFormat(CultureInfo.InvariantCulture, "Modality = {0}", mod.Code.ToString());
                        if (svr != null && svr.Count() > 0)
                        {
                            foreach (var key in svr)
                            {
                                DumpPreset(key, dict);
                            }
                        }

                        if (mip != null && mip.Count() > 0)
                        {
                            foreach (var key in mip)
                            {
                                DumpPreset(key, dict);
                            }
                        }
                    }
                }
            
        }

        /// <summary>
        /// Writes one log line per preset: modality, view type, level, Id, range-descriptor kind,
        /// segmentation and bone state, then the name. The kind is "null" when there is no
        /// descriptor or it is of another class. The labels are padded to similar widths.
        /// </summary>
        public static void DumpPresetData(KeyValuePair<string, PresetAltKey> key, VRPresetData presetData)
        {
            var fromFile = "null";
            if (presetData.IntensityTransformData != null && presetData.IntensityTransformData.RangeDescriptor != null)
            {
                if (presetData.IntensityTransformData.RangeDescriptor is DicomWindowLevelRangeDescriptor)
                {
                    fromFile = "DicomWL";
                }
                else if (presetData.IntensityTransformData.RangeDescriptor is FixedRangeDescriptor)
                {
                    fromFile = "Fixed  ";
                }
                else if (presetData.IntensityTransformData.RangeDescriptor is MinMaxRangeDescriptor)
                {
                    fromFile = "MinMax ";
                }
            }
            TransferFunction tf;
            string seg = "NA     ";
            string boneDim = "NA      ";
            // A "bone" segmented object is checked before "HUDimBone", so when both exist only the
            // bone entry is reported. DimmingFactor prints with two decimals, so 0.5 appears as
            // 0.50.
            if (presetData.IntensityTransformData != null && presetData.IntensityTransformData.SegmentedObjects != null && presetData.IntensityTransformData.SegmentedObjects.TryGetValue("bone", out tf)
               )
            {
                seg = "Bone     ";

                if (!tf.Visible)
                {
                    boneDim = string.Format(CultureInfo.InvariantCulture, "NOT vis {0:N2}", tf.DimmingFactor);
                }
                else
                {
                    boneDim = string.Format(CultureInfo.InvariantCulture, "Visible {0:N2}", tf.DimmingFactor);
                }
            }
            else if (presetData.IntensityTransformData != null && presetData.IntensityTransformData.SegmentedObjects != null && presetData.IntensityTransformData.SegmentedObjects.TryGetValue("HUDimBone", out tf)
               )
            {
                seg = "HUDimBone";

                if (!tf.Visible)
                {
                    boneDim = string.Format(CultureInfo.InvariantCulture, "NOT vis {0:N2}", tf.DimmingFactor);
                }
                else
                {
                    boneDim = string.Format(CultureInfo.InvariantCulture, "Visible {0:N2}", tf.DimmingFactor);
                }
            }


            log_.InfoFormat(CultureInfo.InvariantCulture,
                string.Format(CultureInfo.InvariantCulture, ">{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}",
                    key.Value.Modality, key.Value.ViewType, presetData.ConfigLevel.ToString(), presetData.Id.ToString(), fromFile, seg, boneDim, key.Key));

        }

        private static void DumpPreset(KeyValuePair<string, PresetAltKey> key,
            IDictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> dict)
        {
            // Entries that are not VRPresetData are skipped without logging.
            var presetDataX = dict[key] as VRPresetData;
            if (presetDataX == null)
            {
                return;
            }

            DumpPresetData(key, presetDataX);

        }

        /// <summary>
        /// Loads the 3D presets configuration values.
        /// </summary>
        private void InitializeConfigVariables()
        {
            // The configuration file is loaded before any value is read from it, and every value
            // here is read at the Top level.
            HrsConfiguration theConfig = HrsConfiguration.Instance;
            string cfgFile = WindowLevel3DConfigurationGroup.ConfigurationFile;
            theConfig.LoadConfigurationFile(cfgFile);


            int tmp;
            // 20 is kept when TryGetConfigLong fails.
            MaxNoOfUser3DPresets = tmp = 20;
            if (theConfig.TryGetConfigLong(cfgFile, ConfigurationLevel.Top, WindowLevel3DConfigurationGroup.MaxNoOfUser3DPresets, out tmp))
            {
                MaxNoOfUser3DPresets = tmp;
                log_.InfoFormat(CultureInfo.InvariantCulture, "WL3DPresets: MaxNoOfUser3DPresets {0}", MaxNoOfUser3DPresets);

            }

            ValueType tmp1;
            if (theConfig.TryGetConfigBool(cfgFile, ConfigurationLevel.Top, WindowLevel3DConfigurationGroup.Invoke3DPresetEditor, out tmp1))
            {
                if (tmp1 != null)
                {
                    Invoke3DPresetEditor = (bool)tmp1;
                }
                else
                {
                    Invoke3DPresetEditor = false;
                }
            }
            else
            {
                Invoke3DPresetEditor = false;
            }


            // Fills the default names and typed keys for both segmentation variants.
            // GetAll3DDefaultPresets later resolves them to presets.
            this.GetDefaultPresetsNames(theConfig, cfgFile, true);
            this.GetDefaultPresetsNames(theConfig, cfgFile, false);
        }

        /// <summary>
        /// With no configured names, the resolved dictionary is left as it was and a warning is
        /// logged. Otherwise it is cleared, and each configured (view type, modality) is looked up
        /// first in the site set and then in the base set, never among user presets. An empty
        /// result after the lookup only logs a warning.
        /// </summary>
        private void GetAll3DDefaultPresets(bool withSegmentation)
        {
            var default3DPresetsNames = withSegmentation ? default3DPresetsWithSegmentationNames_ : default3DPresetsWithoutSegmentationNames_;
            var default3DPresetsValues = withSegmentation ? default3DPresetsWithSegmentation_ : default3DPresetsWithoutSegmentation_;

            if (default3DPresetsNames.Count > 0)
            {
                default3DPresetsValues.Clear();
                foreach (KeyValuePair<KeyValuePair<string, string>, string> kvp in default3DPresetsNames)
                {
                    // kvp.Key.Key is the view type and kvp.Key.Value is the modality, matching the
                    // key built in GetDefaultPresetsNames.
                    this.Get3DDefaultPresetValue(kvp.Value, kvp.Key.Key, kvp.Key.Value, default3DPresetsValues);
                }


                if (default3DPresetsValues.Count() == 0)
                {
                    log_.WarnFormat(CultureInfo.InvariantCulture, "WL3DPresets: Cannot find the DEFAULT 3DPresets Values");
                }
            }
            else
            {
                log_.WarnFormat(CultureInfo.InvariantCulture, "WL3DPresets: Cannot find the DEFAULT 3DPresets' NAMES in EMViewer");
            }
        }

        /// <summary>
        /// A site match ends the search, and the base set is tried only when the site set has no
        /// match. A miss in both only logs a warning and leaves no entry for that pair.
        /// </summary>
        private void Get3DDefaultPresetValue(string name, string view, string modality, Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> default3DPresets)
        {
            //We found a default for this moadlity and view type - try the site
            if (!TryGet3DDefaultPresetValueFor(name, view, modality, default3DPresets, this.site3DPresets_, ConfigFamilyFile.Site))
            {
                //Try the base
                if (!TryGet3DDefaultPresetValueFor(name, view, modality, default3DPresets, this.base3DPresets_, ConfigFamilyFile.Base))
                {
                    log_.WarnFormat(CultureInfo.InvariantCulture, "WL3DPresets: 3D Default Preset for {0},{1} '{2}' NOT FOUND", modality, view.ToString(), name);
                }
                else
                {
                    log_.InfoFormat(CultureInfo.InvariantCulture, ">Found 3D Default Preset for {0}, {1} in BASE file: '{2}' ", modality, view.ToString(), name);
                }
            }
            else
            {
                log_.InfoFormat(CultureInfo.InvariantCulture, ">Found 3D Default Preset for {0}, {1} in SITE file: '{2}' ", modality, view.ToString(), name);
            }
        }

        private static bool TryGet3DDefaultPresetValueFor(string name, string view, string modality,
                                                         Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> default3DPresets,
                                                         IDictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> presets,
                                                         ConfigFamilyFile family)
        {
            // The match is on the preset name, view type and modality, each ignoring case, so a
            // name shared by several modalities or view types gives the one configured. A
            // default(KeyValuePair) result means nothing was found.
            var temp = presets.FirstOrDefault(kvp => kvp.Key.Key.Equals(name, StringComparison.InvariantCultureIgnoreCase) &&
                string.Equals(kvp.Key.Value.ViewType, view, StringComparison.InvariantCultureIgnoreCase) && string.Equals(kvp.Key.Value.Modality, modality, StringComparison.InvariantCultureIgnoreCase));
            if (temp.Equals(new KeyValuePair<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>()))
            {
                return false;
            }
            // Stores a new VRPresetData tagged with the searched level under the found preset's
            // own key, keeping that key's casing. Assigning through the indexer makes a repeated
            // key overwrite rather than throw.
            default3DPresets[temp.Key] = new VRPresetData(temp.Value.Id, family, ((VRPresetData)temp.Value).IntensityTransformData);
            return true;
        }

        /// <summary>
        /// Reads the localized vector of entries for the chosen segmentation variant and keeps only
        /// well-formed ones. A missing or empty vector leaves both dictionaries untouched.
        /// </summary>
        private void GetDefaultPresetsNames(HrsConfiguration cfg, string cfgFile, bool withSegmentation)
        {
            var default3DPresetsNames = withSegmentation ? default3DPresetsWithSegmentationNames_ : default3DPresetsWithoutSegmentationNames_;
            var default3DPresetsKeys = withSegmentation ? this.default3DPresetsKeysWithSegmentation_ : this.default3DPresetsKeysWithoutSegmentation_;

            //Get a collection of "FirstPointPreset.MR.MIP;SecondPointPreset.MR.SVR"
            string[] namesMap;
            cfg.TryGetLocalizedConfigVectorString(cfgFile, ConfigurationLevel.Top,
                                                  WindowLevel3DConfigurationGroup.GetDefault3DPresets(withSegmentation),
                                                  out namesMap);


            if (namesMap == null || namesMap.Length == 0)
            {
                return;
            }

            foreach (string entry in namesMap)
            {
                // Splits on every dot, so a name that itself contains a dot yields more than three
                // parts and is skipped. Example: "Angio.mr.mip" gives name "Angio", modality "MR"
                // and view type "MIP". The entry is kept if MIP is a VRDisplayType name and MR is
                // a code in CTMRStudyModalities.
                string[] parts = entry.Split(new[] { '.' });
                if (parts.Length != 3)
                {
                    log_.WarnFormat(CultureInfo.InvariantCulture, "WindowLevel3DPresets -> Inavlid config preset (should have 3 parts - name/modality.viewType): {0}", entry);
                    continue;
                }
                string name = parts[0];
                string modality = parts[1].ToUpper(CultureInfo.InvariantCulture);
                string viewType = parts[2].ToUpper(CultureInfo.InvariantCulture);
                
                #region empty/ malformed

                // The view type is checked against the enum names ignoring case.
                if (!Enum.GetValues(typeof(VRDisplayType)).Cast<VRDisplayType>().Any(dt => dt.ToString().Equals(viewType, StringComparison.InvariantCultureIgnoreCase)))
                {
                    log_.WarnFormat(CultureInfo.InvariantCulture, "WindowLevel3DPresets -> Invalid viewType in config preset: {0}", viewType);
                    continue;
                }

                if (!Modalities.CTMRStudyModalities.Any(mod => mod.Code.Equals(modality, StringComparison.InvariantCultureIgnoreCase)))
                {
                    log_.WarnFormat(CultureInfo.InvariantCulture, "WindowLevel3DPresets -> Invalid modality in config preset: {0}", modality);
                    continue;
                }

                #endregion empty/ malformed

                var key = new KeyValuePair<string, string>(viewType, modality);
                // For a repeated (view type, modality) pair, the first name is kept and later ones
                // are logged and skipped. So within one call, the Add into default3DPresetsKeys
                // below does not receive the same pair twice.
                if (default3DPresetsNames.ContainsKey(key))
                {
                    // This modality already has a view type configured
                    log_.WarnFormat("WindowLevel3DPresets -> Duplicate preset found in config for modality = {0} and viewType = {1}", modality, viewType);
                    continue;
                }

                default3DPresetsNames[key] = name;

                // The PresetAltKey uses the enum's own spelling and the modality's Code. It may
                // therefore differ in case from the name entries, which use the upper-cased
                // configuration text.
                var displayType = (VRDisplayType)Enum.Parse(typeof(VRDisplayType), viewType, true);
                var mod = Modalities.CTMRStudyModalities.FirstOrDefault(mm => mm.Code.Equals(modality, StringComparison.InvariantCultureIgnoreCase));
                default3DPresetsKeys.Add(new KeyValuePair<VRDisplayType, Modality>(displayType, mod), new KeyValuePair<string, PresetAltKey>(name, new PresetAltKey(displayType.ToString(), mod.Code)));
            }
            return;
        }

        #endregion

    }
    #endregion
}
