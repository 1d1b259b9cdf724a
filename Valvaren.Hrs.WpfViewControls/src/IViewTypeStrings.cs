/*
 * Contract supplying the display text a view needs: cancel and volume subset selection prompts, a
 * hint to drop a thumbnail into the view, and titles and messages for errors such as bad spatial
 * info, an unsupported modality, a missing sequence, running out of memory, no license or no
 * access to the view type.
 */
using System.Runtime.CompilerServices;

using Valvaren.Hrs.Framework.Model;

namespace Valvaren.Hrs.WpfViewControls
{
    public interface IViewTypeStrings
    {
        /// <summary>
        /// All members are get-only string properties, so each implementer decides how every text
        /// is produced.
        /// </summary>
        string Cancel { get; }
        string CancelInstruction { get; }
        string CancelingWillRemoveFromGroup { get; }
        string VolumeSubsetSelection { get; }
        string VolumeSubsetSelectionCancelInstruction { get; }
        string VolumeSubsetSelectionDisplayOriginalSeriesInstruction { get; }
        string VolumeSubsetSelectionInfoText1 { get; }
        string VolumeSubsetSelectionInfoText2Format { get; }
        string DisplayOriginalSeriesInsteadInstruction { get; }
        string DisplayOriginalSeriesInsteadLabel { get; }
        string DropThumbnailIntoView { get; }
        string MessageBadSpatialInfo { get; }
        string MessageModalityNotSupported { get; }
        string MessageNoSequence { get; }
        string MessageOutOfMemory { get; }
        string MessageViewUnlicensed { get; }
        string MessageViewTypeIsNotAccessible { get; }
        string TitleGeneralError { get; }
        string TitleOutOfMemory { get; }
        string TitleViewUnlicensed { get; }
    }
}
