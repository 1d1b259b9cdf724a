/*
 * Connects a native delete-image tool control to dispatcher-thread work on key-view annotations
 * and a saving-images dialog. The two public methods run their handler synchronously on the
 * application thread, and UpdateAll3DAnnotations packs its arguments into an object array first.
 * Most handlers check that they are on the dispatcher thread, then unpack the array by position. A
 * flag shared by the dialog handlers records whether the dialog is open, so a repeated show
 * becomes a progress update. A declined dialog is reported to the native parent as a discard
 * command.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using Valvaren.Hrs;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.UILogic.KeyViewController;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.DomainObjects;
using System.Windows.Threading;


internal class ManagedHelper
{
    /// <summary>
    /// This is the native control that receives the discard event; it is held as a raw pointer, so
    /// it must stay valid while the dialog can report.
    /// </summary>
    unsafe CValvaRenDeleteImageToolControl* _parent;
    /// <summary>
    /// Starts as Guid.Empty; Update3DAnnotationOnSTA passes it as the annotation to mark.
    /// </summary>
    Guid _sourceGuid;
    /// <summary>
    /// True only while ShowSavingImagesDialog is running; it turns repeated show requests into
    /// progress updates and lets close act only on an open dialog.
    /// </summary>
    bool _bIsOnPendingDerivedImagesDlg;

    public unsafe ManagedHelper(CValvaRenDeleteImageToolControl* parent)
    {
        _parent = parent;
        _sourceGuid = Guid.Empty;
        _bIsOnPendingDerivedImagesDlg = false;
    }

    /// <summary>
    /// Boxes studyId and isDelete in the order UpdateAll3DAnnotationsOnSTA unboxes them; U1
    /// marshals isDelete as a one-byte native bool.
    /// </summary>
    public void UpdateAll3DAnnotations(int studyId, [MarshalAs(UnmanagedType.U1)]bool isDelete)
    {
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, UpdateAll3DAnnotationsOnSTA, new object[] { studyId, isDelete });
    }

    public void CloseSavingImagesDlg()
    {
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, CloseSavingImagesDlgOnSTA, null);
    }

    /// <summary>
    /// VerifyAccess throws InvalidOperationException when called off the dispatcher thread, so the
    /// update can only run there.
    /// </summary>
    private void Update3DAnnotationOnSTA(object[] args)
    {
        // Ensure this is run on the STA thread
        Application.Current.Dispatcher.VerifyAccess();

        // Expects args as [studyId int, modality string, isDelete bool]; any null entry makes the
        // call do nothing.
        if (args != null)
        {
            object objectIndex = args[0];
            if (objectIndex != null)
            {
                object objectModality = args[1];
                if (objectModality != null)
                {
                    object objectisDelete = args[2];
                    if (objectisDelete != null)
                    {
                        // These unboxing casts throw InvalidCastException if an entry holds
                        // another type, for example a long instead of an int study id.
                        int studyId = (int)objectIndex;
                        string modality = (string)objectModality;
                        bool isDelete = (bool)objectisDelete;

                        Root root = Root.GetRoot();
                        // If the root, its active study context or the root listener is missing,
                        // the request is dropped without error.
                        if ((root != null) && (root.ActiveStudyContext != null) && (RootListener.GetRootListener() != null))
                        {
                            var kvController = RootListener.GetRootListener().GetKeyViewController(root.ActiveStudyContext);
                            if (kvController != null)
                            {
                                // Deleting marks the annotation by _sourceGuid alone; undeleting
                                // also passes the study id and the modality.
                                if (isDelete)
                                {
                                    kvController.MarkAnnotationAsDeleted(_sourceGuid);
                                }
                                else
                                {
                                    kvController.MarkAnnotationAsUndeleted(_sourceGuid, studyId, modality);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the same thread check and null-skipping as the single-annotation handler, but hands the
    /// study id and flag to MarkAllAnnotationsForDeletion in one call.
    /// </summary>
    private void UpdateAll3DAnnotationsOnSTA(object[] args)
    {
        // Ensure this is run on the STA thread
        Application.Current.Dispatcher.VerifyAccess();

        // Expects args as [studyId int, isDelete bool]; a null array or entry skips the update.
        if (args != null)
        {
            object objectIndex = args[0];
            if (objectIndex != null)
            {
                object objectisDelete = args[1];
                if (objectisDelete != null)
                {
                    int studyId = (int)objectIndex;
                    bool isDelete = (bool)objectisDelete;

                    Root root = Root.GetRoot();
                    if ((root != null) && (root.ActiveStudyContext != null) && (RootListener.GetRootListener() != null))
                    {
                        var kvController = RootListener.GetRootListener().GetKeyViewController(root.ActiveStudyContext);
                        if (kvController != null)
                        {
                            // isDelete is passed through unchanged, so the same call covers both
                            // marking and unmarking.
                            kvController.MarkAllAnnotationsForDeletion(studyId, isDelete);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Expects five entries: modality, progress, patientId, patientName, seriesDescription. `as
    /// string` turns a wrong-typed entry into null, while an array that is too short throws
    /// IndexOutOfRangeException.
    /// </summary>
    private unsafe void ShowSavingImagesDlgOnSTA(object[] args)
    {
        // Ensure this is run on the STA thread
        Application.Current.Dispatcher.VerifyAccess();

        // Get data
        string modality = args[0] as string;
        string progress = args[1] as string;
        string patientId = args[2] as string;
        string patientName = args[3] as string;
        string seriesDescription = args[4] as string;

        // The flag stays true for as long as ShowSavingImagesDialog runs, so a call that arrives
        // while the dialog is open only updates its progress text.
        if (!_bIsOnPendingDerivedImagesDlg)
        {
            _bIsOnPendingDerivedImagesDlg = true;
            // Here patientId comes before progress, unlike their order in args.
            bool proceed = SavingImages.ShowSavingImagesDialog(modality, patientId, progress, patientName, seriesDescription);
            _bIsOnPendingDerivedImagesDlg = false;

            // Put the result where the ImageManipUIManager can get it
            if (!proceed)
            {
                // A false result sends CMD_DISCARD_SAVING_DERIVED_IMAGES to the native parent; a
                // true result needs no reply.
                NativeMethods.OnProcessEvent(_parent, NativeMethods.CMD_DISCARD_SAVING_DERIVED_IMAGES);
            }
        }
        else
        {
            SavingImages.SetProgress(progress);
        }
    }

    /// <summary>
    /// Expects the progress text at index 0; the dialog is updated whether or not the flag shows it
    /// as open.
    /// </summary>
    private void SetProgressOnSTA(object[] args)
    {
        // Ensure this is run on the STA thread
        Application.Current.Dispatcher.VerifyAccess();

        string progress = args[0] as string;

        SavingImages.SetProgress(progress);
    }

    /// <summary>
    /// Closes the dialog only when the flag says it is open, and clears the flag either way so that
    /// the next show request opens a new dialog.
    /// </summary>
    private void CloseSavingImagesDlgOnSTA(object[] args)
    {
        if (_bIsOnPendingDerivedImagesDlg)
        {
            SavingImages.CloseSavingImagesDlg();
        }

        _bIsOnPendingDerivedImagesDlg = false;
    }

    /// <summary>
    /// Expects the caption at index 0 and the message at index 1. The message goes in the second
    /// line, the first line stays empty, and the checkbox and link are hidden.
    /// </summary>
    private void ShowErrorDialogOnSTA(object[] args)
    {
        // Ensure this is run on the STA thread
        Application.Current.Dispatcher.VerifyAccess();

        // Data
        string caption = args[0] as string;
        string message = args[1] as string;

        var warning = UIFactory.Get("IPresenterWarning") as IPresenterWarning;
        warning.Caption = caption;
        warning.Message1 = "";
        warning.Message2 = message;
        warning.CheckBoxVisible = false;
        warning.DoNotShowAgain = false;
        warning.NavigateUriVisible = false;
        warning.MessageType = WarningMessageType.Error;
        warning.Execute();
    }
}
