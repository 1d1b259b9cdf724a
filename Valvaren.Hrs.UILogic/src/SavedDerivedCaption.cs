namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// Enum for the various states of the Save Derived Series caption.
    /// The caption is the title that is displayed over the progress.
    /// </summary>
    public enum SavedDerivedCaption
    {
        /// <summary>User has just chosen to save the series. </summary>
        StartSave,
        /// <summary>It is all happening now ...</summary>
        ManualInvokeInProgress,
        /// <summary>Saving is complete ... </summary>
        ManualInvokeAllFinished,
        /// <summary>Saving is fail ... </summary>
        UploadFailed,
        /// <summary>Hrs is just closing .... </summary>
        AttemptClose,
        /// <summary>Something else is going on ... </summary>
        AttemptSweep,
        /// <summary>Something else is going on ... </summary>
        AttemptExit,
        /// <summary>Warnings are always shown with the series.</summary>
        AlwaysWarnings,
        /// <summary>Only oblique series warn; errors are shown.</summary>
        ObliqueOnlyWarningsAndErrors,
        /// <summary>Coronal, sagittal and oblique series warn.</summary>
        CoronalSagittalWarningsAndOblique
    }
}
