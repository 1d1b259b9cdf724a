using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Valvaren.Hrs.Configuration;

#region NameSpaces & Usings

#endregion // NameSpaces & Usings

namespace Valvaren.Hrs
{
    /// <summary>
    /// This class represents the 3D volume rendering preset settings for each of the 
    /// modality(ViewType).
    /// </summary>
    [DataContract(Name = "Presets3DData", Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08")]
    public sealed class Presets3DData
    {
        #region Member Variables

        /// <summary>
        /// Backs ExtensionData; this class does not implement IExtensibleDataObject, so the
        /// serializer does not fill it.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        #endregion // Member Variables

        /// <summary>
        /// Overridden Constructor 
        /// </summary>
        /// <param name="presets3D">Dictionary with Preset key (ViewType and Modality) and value (VRPresetCommonData)</param>
        public Presets3DData(Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> presets3D)
        {
            // The dictionary is stored as given, so later changes to it are not reflected in the
            // counts below.
            Presets3D = presets3D;

            // Counts are computed once, here; the view type match is exact and case sensitive. For
            // keys with view types MIP, MIP and SVR, MIPPresetsCount is 2 and SVRPresetsCount is
            // 1.
            MIPPresetsCount = Presets3D.Where(pair => pair.Key.Value.ViewType == "MIP").ToDictionary(e => e.Key, e => e.Value).Count;
            // Keys whose view type is neither MIP nor SVR are counted in neither total.
            SVRPresetsCount = Presets3D.Where(pair => pair.Key.Value.ViewType == "SVR").ToDictionary(e => e.Key, e => e.Value).Count;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the 3D preset count for the SVR modality.
        /// </summary>
        [DataMember(Name = "SVRPresetsCount", Order = 0)]
        public int SVRPresetsCount {get; private set;}

        /// <summary>
        /// Gets or sets the 3D preset count for the MIP modality.
        /// </summary>
        [DataMember(Name = "MIPPresetsCount", Order = 0)]
        public int MIPPresetsCount {get; private set;} 

        /// <summary>
        /// Dictionary contains Modality and VRPresetCommonData.
        /// </summary>
        [DataMember(Name = "Presets3D", Order = 1)]
        public Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> Presets3D {get; private set;} 

        /// <summary>
        /// Gets/Sets the ExtensionData.
        /// </summary>
        public ExtensionDataObject ExtensionData
                {
                    // Holds extension data only when it is set explicitly.
                    get { return _extensionDataObject; }
                    set { _extensionDataObject = value; }
                }
    
        #endregion // Properties
    }
}
