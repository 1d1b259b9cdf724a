using System.Runtime.Serialization;
using Valvaren.Hrs.Configuration;

#region NameSpaces & Usings

#endregion // NameSpaces & Usings

namespace Valvaren.Hrs
{
    /// <summary>
    /// This class represents the common properties (modality/ViewType) associated with 
    /// the MIP and SVR.
    /// </summary>
    [DataContract(Name = "VRPresetCommonData", Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08")]
    public class VRPresetCommonData : IExtensibleDataObject
    {
        #region Member Variables

        /// <summary>
        /// Keeps data members unknown to this contract version so they survive a serialization
        /// round trip.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        #endregion // Member Variables

        /// <summary>
        /// Overridden Constructor 
        /// </summary>
        /// <param name="id">preset key</param>
        /// <param name="configLevel">preset config level</param>
        public VRPresetCommonData(System.Guid id, ConfigFamilyFile configLevel)
        {
            // Id has a private setter, so it can be set only here or by the data contract
            // serializer.
            Id = id;
            // ConfigLevel has no DataMember, so it is not serialized and is not restored on
            // deserialization.
            ConfigLevel = configLevel;
        }

        #region Properties

        /// <summary>
        /// Gets Id of the preset art.
        /// </summary>
        [DataMember(Name = "Id")]
        public System.Guid Id { get; private set; }

        /// <summary>
        /// Gets the config level in which the Preset is read.
        /// </summary>
        public ConfigFamilyFile ConfigLevel { get; set; }
        
        /// <see cref="IExtensibleDataObject.ExtensionData"/>
        public virtual ExtensionDataObject ExtensionData 
                { 
                    // Virtual so that the derived data contract can hold its own extension data.
                    get { return _extensionDataObject; }
                    set { _extensionDataObject = value; }
                }
    
        #endregion // Properties
    }

    /// <summary>
    /// This class represents the 3D Volume rendering Preset settings of the Modality.
    /// It contains the common properties (modality/ViewType) and optionally same references to  
    /// representing 3 sub groups of settings.
    /// </summary>
    [DataContract(Name = "VRPresetData", Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08")]
    public sealed class VRPresetData : VRPresetCommonData
    {
        #region Member Variables

        /// <summary>
        /// Holds the extension data of this derived contract, separate from the field in the base
        /// class.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        #endregion // Member Variables

        /// <summary>
        /// Overridden Constructor 
        /// </summary>
        /// <param name="id">preset key</param>
        /// <param name="configLevel">config file</param>
        /// <param name="intensityTransformData">Intensity Transform Data</param>
        public VRPresetData(System.Guid id, ConfigFamilyFile configLevel, IntensityTransform intensityTransformData)
            : base(id, configLevel)
        {
            // The intensity transform is stored as given and may be null.
            IntensityTransformData = intensityTransformData;
        }

        #region Properties

        /// <summary>
        /// Gets Intensity Transformation Data(OpacityTransformation, ColorTransformation, Lighting )
        /// </summary>
        [DataMember(Name = "IntensityTransformData")]
        public IntensityTransform IntensityTransformData { get; private set; }
        
        /// <see cref="IExtensibleDataObject.ExtensionData"/>
        public override ExtensionDataObject ExtensionData 
                { 
                    // Reads and writes only this class's field, so the base field is not used for
                    // VRPresetData instances.
                    get { return _extensionDataObject; }
                    set { _extensionDataObject = value; }
                }
    
        #endregion // Properties
    }
}
