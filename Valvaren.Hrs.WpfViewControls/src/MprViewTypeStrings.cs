using Valvaren.Hrs.Common;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// Class implementing MPR view type related strings.
    /// </summary>
    public sealed class MprViewTypeStrings : ViewTypeStrings
    {
        /// <summary>
        /// String to display when the program runs out of memory.
        /// </summary>
        public override string MessageOutOfMemory
        {
            get { return Localized.MessageOutOfMemoryMpr; }
        }

        /// <summary>
        /// String to display when MPR view type fails to obtain a license.
        /// </summary>
        public override string MessageViewUnlicensed
        {
            // The license message is the same resource that the VR strings use, so a wording
            // change there shows in both view types.
            get { return Localized.MessageUnableToObtainVTRIPLicense; }
        }

        /// <summary>
        /// Title string for out of memory errors.
        /// </summary>
        public override string TitleOutOfMemory
        {
            get { return Localized.TitleOutOfMemoryMpr; }
        }

        /// <summary>
        /// Title string for unable to obtain a license.
        /// </summary>
        public override string TitleViewUnlicensed
        {
            // The license title is shared with the VR strings as well, unlike the out-of-memory
            // texts, which are MPR-specific.
            get { return Localized.TitleUnableToObtainVTRIPLicense; }
        }

        /// <summary>
        /// Get the message string displayed.
        /// </summary>
        public override string MessageViewTypeIsNotAccessible
        {
            get { return Localized.MessageMprIsNotAccessible; }
        }
    }
}
