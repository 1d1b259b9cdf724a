/*
 * Maps each IViewTypeStrings text to a Localized resource for view types that keep the shared
 * wording. A subclass such as SprViewTypeStrings may replace any virtual text and must give the
 * abstract ones. VolumeBasedWpfControl reads MessageModalityNotSupported and TitleGeneralError
 * from whichever instance it was given.
 */
namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// The strings a volume based view shows: those every view type shares, and those each view
    /// type gives itself (out of memory, licence, not accessible).
    /// </summary>
    public abstract class ViewTypeStrings : IViewTypeStrings
    {
        /// <summary>
        /// These are virtual with a shared default, so an override in a subclass replaces only that
        /// one text and leaves the others as they are.
        /// </summary>
        public virtual string Cancel { get { return Localized.Cancel; } }
        public virtual string CancelInstruction { get { return Localized.CancelInstruction; } }
        public virtual string CancelingWillRemoveFromGroup { get { return Localized.CancelingWillRemoveFromGroup; } }
        public virtual string VolumeSubsetSelection { get { return Localized.VolumeSubsetSelection; } }
        public virtual string VolumeSubsetSelectionCancelInstruction { get { return Localized.VolumeSubsetSelectionCancelInstruction; } }
        public virtual string VolumeSubsetSelectionDisplayOriginalSeriesInstruction { get { return Localized.VolumeSubsetSelectionDisplayOriginalSeriesInstruction; } }
        public virtual string VolumeSubsetSelectionInfoText1 { get { return Localized.VolumeSubsetSelectionInfoText1; } }
        public virtual string VolumeSubsetSelectionInfoText2Format { get { return Localized.VolumeSubsetSelectionInfoText2Format; } }
        public virtual string DisplayOriginalSeriesInsteadInstruction { get { return Localized.DisplayOriginalSeriesInsteadInstruction; } }
        public virtual string DisplayOriginalSeriesInsteadLabel { get { return Localized.DisplayOriginalSeriesInsteadLabel; } }
        public virtual string DropThumbnailIntoView { get { return Localized.DropThumbnailIntoView; } }
        public virtual string MessageBadSpatialInfo { get { return Localized.MessageBadSpatialInfo; } }
        public virtual string MessageModalityNotSupported { get { return Localized.MessageModalityNotSupported; } }
        /// <summary>
        /// MessageModalityNotSupported is what VolumeBasedWpfControl puts in its content area, in
        /// place of the view control, when the volume's modality is not in its supported list.
        /// </summary>
        public virtual string MessageNoSequence { get { return Localized.MessageNoSequence; } }
        /// <summary>
        /// There is no shared default here, so a new view type does not compile until it names its
        /// own out-of-memory, licence and not-accessible texts.
        /// </summary>
        public abstract string MessageOutOfMemory { get; }
        public abstract string MessageViewUnlicensed { get; }
        public abstract string MessageViewTypeIsNotAccessible { get; }
        /// <summary>
        /// TitleGeneralError is also the text VolumeBasedWpfControl shows in its content area when
        /// its view control host reports a general error.
        /// </summary>
        public virtual string TitleGeneralError { get { return Localized.TitleGeneralError; } }
        public abstract string TitleOutOfMemory { get; }
        public abstract string TitleViewUnlicensed { get; }
    }
}
