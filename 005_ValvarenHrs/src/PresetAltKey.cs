using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Alternate key of a 3D preset, made of the view type and the modality.
    /// </summary>
    [DataContract(Name = "PresetAltKey", Namespace = "http://www.imaging.example/Valvaren.Hrs/2009/08")]
    public sealed class PresetAltKey : IEquatable<PresetAltKey>, IExtensibleDataObject
    {
        #region Member Variables

        /// <summary>
        /// Keeps unknown data members so they survive a round trip through this contract.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        #endregion // Member Variables

        /// <summary>
        /// Overridden Constructor 
        /// </summary>
        /// <param name="viewType">view type (MIP/SVR)</param>
        /// <param name="modality">modality</param>
        public PresetAltKey(string viewType, string modality)
        {
            // Null is accepted for either part; equality and hashing below still work with null.
            ViewType = viewType;
            Modality = modality;
        }

        #region Properties

        /// <summary>
        /// Gets the view type of the preset.
        /// </summary>
        [DataMember(Name = "ViewType")]
        public string ViewType { get; private set; }

        /// <summary>
        /// Gets the modality of the preset.
        /// </summary>
        [DataMember(Name = "Modality")]
        public string Modality { get; private set; }

        /// <see cref="IExtensibleDataObject.ExtensionData"/>
        public ExtensionDataObject ExtensionData
                {
                    get { return _extensionDataObject; }
                    set { _extensionDataObject = value; }
                }

        #endregion // Properties

        #region Equality

        public override bool Equals(object obj)
        {
            // Returns false for objects that are not a PresetAltKey, since the cast then gives
            // null.
            return obj != null && Equals(obj as PresetAltKey);
        }

        public bool Equals(PresetAltKey other)
        {
            // The cast to object avoids calling the overloaded == and recursing.
            if ((object)other == null)
                return false;

            // Ordinal, case-sensitive string comparison on both parts.
            return ViewType == other.ViewType && Modality == other.Modality;
        }

        public static bool operator ==(PresetAltKey first, PresetAltKey second)
        {
            // Two null keys are equal; a null key never equals a non-null one.
            if ((object)first == null)
                return (object)second == null;
            return first.Equals(second);
        }

        public static bool operator !=(PresetAltKey first, PresetAltKey second)
        {
            return !(first == second);
        }

        public override int GetHashCode()
        {
            // Concatenation makes keys like ("AB","C") and ("A","BC") share a hash; Equals still
            // tells them apart.
            return (ViewType + Modality).GetHashCode();
        }

        #endregion // Equality
    }
}
