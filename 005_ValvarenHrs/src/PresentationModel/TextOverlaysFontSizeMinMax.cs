/*
 * Carries the minimum and maximum font size and a percentage for text overlays as a data contract;
 * the constructor stores the three integers as given, with no range or ordering check.
 */
using System.Runtime.Serialization;

namespace Valvaren.Hrs.PresentationModel
{
    [DataContract(Namespace = "http://www.mig.example/Valvaren.Hrs/2009/08")]
    public class TextOverlaysFontSizeMinMax : IExtensibleDataObject
    {
        public TextOverlaysFontSizeMinMax(int minFont, int maxFont, int percentageFont)
        {
            MaxFont = maxFont;
            MinFont = minFont;
            PercentageFont = percentageFont;
        }
        [DataMember(Name = "MinFont")]
        public int MinFont { get; private set; }
        [DataMember(Name = "MaxFont")]
        public int MaxFont { get; private set; }
        [DataMember(Name = "PercentageFont")]
        public int PercentageFont { get; private set; }
        /// <summary>
        /// DataContractSerializer fills this with members it does not recognise, so they are
        /// written out again on the next serialization.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;
        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }
}
