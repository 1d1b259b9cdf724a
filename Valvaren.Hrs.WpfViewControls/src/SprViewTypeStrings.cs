/*
 * Gives the SPR view type its own wording by overriding each property of ViewTypeStrings with the
 * matching Localized resource, so any view built with this instance shows these texts wherever it
 * reads IViewTypeStrings.
 */
namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// SPR view type related strings (the *Spr resources beside the MPR and VR ones).
    /// </summary>
    public sealed class SprViewTypeStrings : ViewTypeStrings
    {
        /// <summary>
        /// Each override replaces one shared default; without it the SPR view would show the text
        /// ViewTypeStrings returns.
        /// </summary>
        public override string Cancel { get { return Localized.CancelSpr; } }
        public override string CancelInstruction { get { return Localized.CancelInstructionSpr; } }
        public override string CancelingWillRemoveFromGroup { get { return Localized.CancelingSprWillRemoveFromGroup; } }
        public override string VolumeSubsetSelection { get { return Localized.VolumeSubsetSelectionSpr; } }
        public override string VolumeSubsetSelectionCancelInstruction { get { return Localized.VolumeSubsetSelectionCancelInstructionSpr; } }
        public override string VolumeSubsetSelectionDisplayOriginalSeriesInstruction { get { return Localized.VolumeSubsetSelectionDisplayOriginalSeriesInstructionSpr; } }
        public override string VolumeSubsetSelectionInfoText1 { get { return Localized.VolumeSubsetSelectionInfoText1Spr; } }
        /// <summary>
        /// Like the base property, this one is a format pattern, so the SPR text is used the same
        /// way the shared one is.
        /// </summary>
        public override string VolumeSubsetSelectionInfoText2Format { get { return Localized.VolumeSubsetSelectionInfoText2FormatSpr; } }
        public override string DisplayOriginalSeriesInsteadInstruction { get { return Localized.DisplayOriginalSeriesInsteadInstructionSpr; } }
        public override string DisplayOriginalSeriesInsteadLabel { get { return Localized.DisplayOriginalSeriesInsteadLabelSpr; } }
        public override string DropThumbnailIntoView { get { return Localized.DropThumbnailIntoViewSpr; } }
        public override string MessageBadSpatialInfo { get { return Localized.MessageBadSpatialInfoSpr; } }
        public override string MessageModalityNotSupported { get { return Localized.MessageModalityNotSupportedSpr; } }
        public override string MessageNoSequence { get { return Localized.MessageNoSequenceSpr; } }
        /// <summary>
        /// MessageOutOfMemory, both licence texts, the not-accessible message, TitleOutOfMemory and
        /// TitleViewUnlicensed are abstract in the base, so this class must supply them.
        /// TitleGeneralError and the earlier lines only replace shared defaults.
        /// </summary>
        public override string MessageOutOfMemory { get { return Localized.MessageOutOfMemorySpr; } }
        /// <summary>
        /// The licence texts come from the TomoSlab resources rather than from Spr-suffixed ones.
        /// Changing those resources therefore changes these messages as well.
        /// </summary>
        public override string MessageViewUnlicensed { get { return Localized.MessageUnableToObtainTomoSlabLicense; } }
        /// <summary>
        /// This resource name also breaks the suffix pattern and has Spr in the middle.
        /// </summary>
        public override string MessageViewTypeIsNotAccessible { get { return Localized.MessageSprIsNotAccessible; } }
        public override string TitleGeneralError { get { return Localized.TitleGeneralErrorSpr; } }
        public override string TitleOutOfMemory { get { return Localized.TitleOutOfMemorySpr; } }
        public override string TitleViewUnlicensed { get { return Localized.TitleUnableToObtainTomoSlabLicense; } }
    }
}
