/*
 * Decides whether the current image may be flagged and, if so, asks the study's key-view
 * controller to flag it. A global command binding routes ToggleFlagStatus to ToggleFlag, whose
 * availability depends only on the session and licence check. On execution the handler picks a
 * view context and runs CanModifyStudy's chain: role and confirmation, images, MPR licence, PGP
 * study, persistent annotations, derived-image permission and finally a study write lock. Each
 * failing check can show a warning or confirmation dialog and log a reason. Several checks persist
 * "do not ask again" choices in ApplicationSettings, so later calls skip those dialogs.
 */
using System.Windows;
using System.Windows.Input;
using Valvaren.Hrs.Configuration;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Sal;
using Valvaren.Hrs.UILogic.KeyViewController;
using log4net;

namespace Valvaren.Hrs.UILogic
{
    /// <summary>
    /// The flag commands handler.
    /// </summary>
    internal class FlagCommandsHandler
    {
        /// <summary>
        /// Initializes a new instance of the FlagCommandsHandler class.
        /// </summary>
        public FlagCommandsHandler()
        {
            // The binding is registered on a class, not on one element, so ToggleFlagStatus raised
            // on any instance of the global target type is handled by the static methods below.
            CommandManager.RegisterClassCommandBinding(CommandTargetProvider.GlobalTarget,
            new CommandBinding(
                FlagCommands.ToggleFlagStatus,
                ToggleFlag, CanToggleFlag));
        }

        /// <summary>
        /// Can execute delegates
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static private void CanToggleFlag(object sender, CanExecuteRoutedEventArgs e)
        {
            // Availability covers only the web-session licence rule; the heavier checks, which may
            // open dialogs or lock the study, run only when the command actually executes.
            e.CanExecute = IsSaveKeyViewAvailableInHRSD();
        }

        /// <summary>
        /// Determines whether saving key views is available; in a web session it requires the feature license.
        /// </summary>
        /// <returns>True if saving key views is available</returns>
        static private bool IsSaveKeyViewAvailableInHRSD()
        {
            // Expects the application properties to hold a bool under IsWebSession; a missing
            // entry makes the unboxing cast throw. Outside a web session the result is always
            // true, whatever the licence says.
            bool bIsWebSession = (bool)Application.Current.Properties["IsWebSession"];
            bool bSaveKeyViewLicensed = ContextApplication.Instance.IsFeatureAvailable(AvailableFeatures.SaveKeyViewInHRSD);

            bool bNotAvailable = bIsWebSession && !bSaveKeyViewLicensed;
            return !bNotAvailable;
        }

        /// <summary>
        /// Handles the event of toggling flag status of current image in current study.
        /// </summary>
        /// <param name="sender">The Sender</param>
        /// <param name="e">Executed Routed Event Args</param>
        static private void ToggleFlag(object sender, ExecutedRoutedEventArgs e)
        {
            // Marked handled before any check, so the command stops routing even when nothing ends
            // up flagged.
            e.Handled = true;

            // An explicit command parameter wins; otherwise the focused view is used, and the
            // active view only when nothing has focus.
            IViewContext viewContext = e.Parameter as IViewContext;

            if (viewContext == null)
            {
                viewContext = FocusViewProvider.FocusViewContext ?? ActiveViewProvider.ActiveViewContext;
            }

            // CanModifyStudy can show dialogs, persist settings and take the study lock, so it
            // must run before the controller is asked to flag.
            if (viewContext == null || !CanModifyStudy(viewContext))
            {
                return;
            }

            // With no key-view controller for this context the command ends silently, without a
            // dialog or log entry.
            if (TryGetKeyViewController(viewContext, out StudyContextKeyViewListener keyViewController))
            {
                keyViewController.FlagImage(viewContext);
            }
        }

        /// <summary>
        /// Used for warnings shown without a check box (PGP study, lock failure), so the returned
        /// "do not show again" state is discarded.
        /// </summary>
        static private void ShowWarningDialog(string caption, string msg1, string msg2,
            bool chkboxVisible, bool doNotShowAgain)
        {
            DoShowWarningDialog(caption, msg1, msg2, chkboxVisible, doNotShowAgain);
        }

        static private bool DoShowWarningDialog(string caption, string msg1, string msg2,
            bool chkboxVisible, bool doNotShowAgain)
        {
            IPresenterWarning warningDlg = UIFactory.Get<IPresenterWarning>();
            warningDlg.Caption = caption;
            warningDlg.Message1 = msg1;
            warningDlg.Message2 = msg2;
            warningDlg.CheckBoxVisible = chkboxVisible;
            warningDlg.DoNotShowAgain = doNotShowAgain;
            warningDlg.MessageType = WarningMessageType.Warning;
            warningDlg.Execute();

            // Read after Execute, so it reflects the check-box state the user left; callers
            // compare it with the value they passed in to decide whether to save.
            return warningDlg.DoNotShowAgain;
        }

        static private ResponseType DoShowConfirmationDialog(string caption, string msg1, string msg2,
            string yesText, string noText,
            bool chkboxVisible, bool doNotShowAgain)
        {
            ResponseType response = ResponseType.None;

            IPresenterYesNo warningDlg = UIFactory.Get<IPresenterYesNo>();
            warningDlg.Caption = caption;
            warningDlg.Message1 = msg1;
            warningDlg.Message2 = msg2;
            warningDlg.YesText = yesText;
            warningDlg.NoText = noText;
            warningDlg.CheckBoxVisible = chkboxVisible;
            // The check box always starts unchecked here, whatever value the caller passes for
            // doNotShowAgain.
            warningDlg.DoNotShowAgain = false;
            warningDlg.NavigateUriVisible = false;

            warningDlg.MessageType = WarningMessageType.Warning;
            warningDlg.Execute();

            // Determine the response
            if (warningDlg.Confirmed)
            {
                response = ResponseType.Confirmed;
            }
            else
            {
                response = ResponseType.Declined;
            }
            // Combines the two dialog outputs into one of four values; for example Yes with the
            // box ticked gives ConfirmedWithDoNotShowAgain, No without it gives Declined.
            if (warningDlg.DoNotShowAgain)
            {
                if (warningDlg.Confirmed)
                {
                    response = ResponseType.ConfirmedWithDoNotShowAgain;
                }
                else
                {
                    response = ResponseType.DeclinedWithDoNotShowAgain;
                }
            }

            return response;
        }

        static private bool HasValidImages(IContextViewport viewport)
        {
            IContextCommon contextCommon = viewport as IContextCommon;
            // Fails for a null viewport (from a failed cast by the caller) or one that is not also
            // IContextCommon, as well as when no 3D volume is loaded.
            return contextCommon != null && contextCommon.Volume3d.Value != null;
        }

        static private bool TryGetKeyViewController(IViewContext viewContext, out StudyContextKeyViewListener keyViewController)
        {
            var modelListener = RootListener.GetRootListener();
            keyViewController = modelListener.GetKeyViewController(viewContext);

            // A null controller from the root listener is reported as false, leaving the out value
            // null.
            return keyViewController != null ? true : false;
        }

        static private bool CanModifyStudy(IViewContext viewContext)
        {
            // Order matters to the user: the authorization prompt comes first, then the licence,
            // PGP, annotation, derived-image and lock checks, each of which may show its own
            // dialog. Only the first failing check runs; later ones are skipped.
            if (
                viewContext != null &&
                IsUserAllowedToFlag(viewContext) &&
                HasValidImages(viewContext as IContextViewport) 
                )
            {
                // SPR contexts skip the MPR licence check entirely.
                bool bSprEditing = viewContext is IViewContextSpr;

                if ( bSprEditing ||
                    IsZeusTier2LicenceValid() 
                    )
                {
                    if (!IsStudyPgp(viewContext))
                        {
                        if (IsUserAllowedToUsePersistentAnnotationsInHRSD(
                            viewContext)
                            )
                        {
                            if (IsUserAllowedToSaveDerivedImage(
                                viewContext)
                                )
                            {
                                // TryToLockStudyForWriting returns true when the lock was refused,
                                // so false here means the lock was taken or no study could be
                                // resolved, and flagging may proceed.
                                if ((false == TryToLockStudyForWriting(viewContext)))
                                {
                                    return true;
                                }
                                else
                                {
                                    LogManager.GetLogger(typeof(FlagCommandsHandler)).Error("MPR image cannot be flagged becuase a stuyd write lock could not be aquired.");
                                }
                            }
                            else
                            {
                                LogManager.GetLogger(typeof(FlagCommandsHandler)).Warn("MPR image cannot be flagged becuase user is not allowed to save derived images.");
                            }
                        }
                        else
                        {
                            LogManager.GetLogger(typeof(FlagCommandsHandler)).Warn("MPR image cannot be flagged becuase user is not allowed to use persistent annotations.");
                        }
                    }
                    else
                    {
                        LogManager.GetLogger(typeof(FlagCommandsHandler)).Warn("MPR image cannot be flagged becuase study is PGP.");
                    }
                }
                else
                {
                    LogManager.GetLogger(typeof(FlagCommandsHandler)).Warn("MPR image cannot be flagged becuase a Zeus Tier 2 license in not available and it is not an SPR image.");
                }
            }

            // Reached for every failed check, including the first group, which logs nothing here.
            return false;
        }

        /// <summary>
        /// This method determines if persistent annotations may be used when flagging an image.
        /// In a web session this requires the feature to be licensed and derived images to be created automatically.
        /// </summary>
        /// <param name="viewContext">Current View Context</param>
        /// <returns>True or false, whether persistent annotations may be used or not</returns>
        private static bool IsUserAllowedToUsePersistentAnnotationsInHRSD(IViewContext viewContext)
        {
            // The DICOM MPR object created when flagging an MPR image involves adding the ADD_FLAG_MPR
            // grayscale softcopy presentation state (GSPS) as a reference which is a persitent annotation

            bool bSprEditing = viewContext is ViewContextSpr;

            // In a desktop session the result is always true; the licence and settings only matter
            // for web sessions.
            bool bIsWebSession = (bool)Application.Current.Properties["IsWebSession"];
            // SPR contexts read the SPR-specific auto-create setting; all others read the general
            // one.
            bool bPersistentAnnotationsAllowed = (bSprEditing) ? ApplicationSettings.Instance.SprAutomaticallyCreateDerivedImages : ApplicationSettings.Instance.AutomaticallyCreateDerivedImages;
            // SPR editing counts as licensed without consulting the feature licence.
            bool bPersistentAnnotationsLicensed = bSprEditing ||
                ContextApplication.Instance.IsFeatureAvailable(AvailableFeatures.SaveKeyViewInHRSD);

            // && binds tighter than ?:, so the result is false only in a web session where the
            // feature is unlicensed or auto-creation is off; e.g. web, licensed, setting off gives
            // false.
            bool bIsAllowed = bIsWebSession && (!bPersistentAnnotationsLicensed || !bPersistentAnnotationsAllowed) ? false : true;
            return bIsAllowed;
        }

        /// <summary>
        /// This method determines if current user is allowed to flag image.
        /// License checks are not peformed, only on user's role.
        /// </summary>
        /// <param name="viewContext">Current View Context</param>
        /// <returns>True or false, whether user is allowed to flag image or not</returns>
        static private bool IsUserAllowedToFlag(IViewContext viewContext)
        {
            IContextCommon contextCommon = viewContext as IContextCommon;
            if (contextCommon == null ||
                contextCommon.Sequence == null ||
                contextCommon.Sequence.Value == null ||
                contextCommon.Sequence.Value.Study == null)
            {
                // Without a resolvable study the user is treated as not allowed, which stops the
                // whole chain.
                return false;
            }

            // The study is looked up again by id rather than using the sequence's object directly.
            Study targetStudy = Study.FromId(contextCommon.Sequence.Value.Study.Id);


            bool bAuthorizationAlreadyConfirmed = false;
            bool userAuthorizationRequired = false;
            bool userMustExplicitlyConfirm = false;
            string authorizationConfirmationMessageExtra = "";

            ContextApplication app = (ContextApplication)ContextApplication.Instance;
            // Sets the flag when the user earlier confirmed with "do not ask again", recorded by
            // SetConfirmedActivity below.
            app.GetConfirmedActivity("FlagImages", ref bAuthorizationAlreadyConfirmed);

            // An earlier persistent confirmation skips the role check entirely; both SAL events
            // are logged as if the dialog had been confirmed and dismissed. Logging failures are
            // recorded but do not block flagging.
            if (bAuthorizationAlreadyConfirmed)
            {
                // Log to SAL the fact that the operation has already been confirmed
                // Log eActivityConfirmed event to SAL
                if (false == HrsSal.Instance.LogActivityConfirmationEvent("FlagImages", (int)ConfirmedActivityEvent.ActivityConfirmed))
                {
                    LogManager.GetLogger(typeof(FlagCommandsHandler)).Error("Failed to log eActivityConfirmed event");
                }
                // Log the eConfirmationDismissed event to SAL
                if (false == HrsSal.Instance.LogActivityConfirmationEvent("FlagImages", (int)ConfirmedActivityEvent.ConfirmationDismissed))
                {
                    LogManager.GetLogger(typeof(FlagCommandsHandler)).Error("Failed to log eConfirmationDismissed event");
                }
                return true;
            }


            // The role check also reports whether authorization is needed and whether it must be
            // explicitly confirmed, through the ref flags.
            bool bAllowed = ContextApplication.Instance.CurrentUser.IsActivityAllowedByDefault(
                    targetStudy, "FlagImages",
                    authorizationConfirmationMessageExtra, 
                    ref userAuthorizationRequired,
                    ref userMustExplicitlyConfirm);

            if (false == bAllowed)
            {
                return false;
            }

            // When no authorization is required, or it is required without explicit confirmation,
            // flagging is allowed without a dialog.
            if (userAuthorizationRequired)
            {
                if (userMustExplicitlyConfirm)
                {
                    // Show warning dialog and ask user to confirm if we should proceed with the operation
                    string message = Localized._authorizationConfirmationMessage1;
                    message += "\n\n";
                    message += Localized._authorizationConfirmationMessage2;

                    // The body ends with the extra text when there is any, otherwise with the
                    // activity name.
                    if (authorizationConfirmationMessageExtra.Length > 0)
                    {
                        message += authorizationConfirmationMessageExtra;
                    }
                    else
                    {
                        message += "FlagImages";
                    }

                    string message2 = Localized._authorizationConfirmationQuestion;
                    string yesText = Localized._authorizationConfirmationYes;
                    string noText = Localized._authorizationConfirmationNo;
                    ResponseType response = DoShowConfirmationDialog(Localized._authorizationConfirmationCaption,
                        message, message2,yesText,noText,
                        true, ApplicationSettings.Instance.DoNotAskMeAgainCannotFlagMpr);

                    // Ticking the box counts as dismissal whether the user said yes or no, but it
                    // is only acted on for a yes; a no with the box ticked just returns false and
                    // nothing is persisted.
                    bool bConfirmed = (response == ResponseType.Confirmed) || (response == ResponseType.ConfirmedWithDoNotShowAgain);
                    bool bConfirmationDismissed = (response == ResponseType.DeclinedWithDoNotShowAgain) || (response == ResponseType.ConfirmedWithDoNotShowAgain);

	                if (bConfirmed)
	                {
                        // Log the SAL event that the user has confirmed the operation
		                if(false == HrsSal.Instance.LogActivityConfirmationEvent("FlagImages", (int)ConfirmedActivityEvent.ActivityConfirmed))
		                {
			                LogManager.GetLogger(typeof(FlagCommandsHandler)).Error("Failed to log eActivityConfirmed event");
		                }

		                if (bConfirmationDismissed)
		                {
			                // Log the SAL event that the user has seleted to not be asked again
			                if(false == HrsSal.Instance.LogActivityConfirmationEvent("FlagImages", (int)ConfirmedActivityEvent.ConfirmationDismissed))
			                {
				                LogManager.GetLogger(typeof(FlagCommandsHandler)).Error("Failed to log eConfirmationDismissed event");
			                }

                            // Mark application setting as don't ask again
			                app.SetConfirmedActivity("FlagImages");
		                }
	                }
	                else
	                {
		                // User did not confirm operation - do not allow
		                return false;
	                }
                }   //  if (userMustExplicitlyConfirm)
            }   //  if (userAuthorizationRequired)

            // Reached after a confirmed dialog or when no explicit confirmation was needed.
            return true;
        }

        private static bool IsUserAllowedToSaveDerivedImage(IViewContext viewContext)
        {
            // Study permission to flag mpr consists of permission to save key views and
            //  permission to save derived images.

            IContextCommon contextCommon = viewContext as IContextCommon;
            if (contextCommon == null ||
                contextCommon.Sequence == null ||
                contextCommon.Sequence.Value == null ||
                contextCommon.Sequence.Value.Study == null)
            {
                return false;
            }

            Study targetStudy = Study.FromId(contextCommon.Sequence.Value.Study.Id);

            // Flagging also needs the SaveDerivImg permission on the same study.
            if (false == ContextApplication.Instance.CurrentUser.IsActivityAllowed(
                                    targetStudy, "SaveDerivImg"))
            {
                // Reloads settings so a "do not ask again" choice saved since the last read is
                // honoured.
                ApplicationSettings.Instance.Reload();
                bool bSprEditing = viewContext is IViewContextSpr;
                // SPR and MPR keep separate "do not ask again" flags.
                bool doNotShowAgain = (bSprEditing) ? ApplicationSettings.Instance.DoNotAskMeAgainSaveDerivedImage : ApplicationSettings.Instance.DoNotAskMeAgainCannotFlagMpr;

                if ( false == doNotShowAgain)
                {
                    string caption, message1, message2;

                    if (bSprEditing)
                    {
                        caption = Localized._derivedImagesWarningCaptionSpr;
                        message1 = Localized._derivedImagesMessage1Spr;
                        message2 = Localized._studyLockedMessageSpr;
                    }
                    else
                    {
                        caption = Localized._derivedImagesWarningCaption;
                        message1 = Localized._derivedImagesMessage1;
                        // The MPR warning has no second message.
                        message2 = "";
                    }
                            
                    bool updatedDoNotShowAgain = DoShowWarningDialog(caption, message1, message2,
                        true, doNotShowAgain);
                    // Settings are written only when the user changed the check box, avoiding a
                    // save on every denial.
                    if (doNotShowAgain != updatedDoNotShowAgain)
                    {
                        if (bSprEditing)
                        {
                            ApplicationSettings.Instance.DoNotAskMeAgainSaveDerivedImage = updatedDoNotShowAgain;
                        }
                        else
                        {
                            ApplicationSettings.Instance.DoNotAskMeAgainCannotFlagMpr = updatedDoNotShowAgain;
                        }

                        ApplicationSettings.Instance.Save();
                    }
                }

                // Permission is denied whether or not the warning was shown.
                return false;
            }
            return true;
        }

        private static bool IsZeusTier2LicenceValid()
        {
            FeatureAvailabilityFailureReason reason;
            // The boolean result is ignored; only the failure reason decides, so any reason other
            // than NoFailure counts as unlicensed.
            ContextApplication.Instance.IsFeatureAvailableEx(AvailableFeatures.Mpr, out reason);
            if (reason != FeatureAvailabilityFailureReason.NoFailure)
            {
                // Reloads so a choice saved elsewhere suppresses the dialog here.
                ApplicationSettings.Instance.Reload();
                if (false == ApplicationSettings.Instance.DoNotAskMeAgainZeusLicence)
                {
                    bool updatedDoNotShowAgain = DoShowWarningDialog(
                        Localized._licensingWarningCaption,
                        Localized._flagLicensingMessage1,
                        Localized._flagLicensingMessage2,
                        true, // show checkbox
                        ApplicationSettings.Instance.DoNotAskMeAgainZeusLicence);
                    // Saved only on change, the same pattern as the derived-image warning.
                    if (ApplicationSettings.Instance.DoNotAskMeAgainZeusLicence != updatedDoNotShowAgain)
                    {
                        ApplicationSettings.Instance.DoNotAskMeAgainZeusLicence = updatedDoNotShowAgain;
                        ApplicationSettings.Instance.Save();
                    }
                }

                // Returns false whether or not the dialog was suppressed.
                return false;
            }
            return true;
        }

        static private bool IsStudyPgp(IViewContext viewContext)
        {
            IContextCommon contextCommon = viewContext as IContextCommon;
            if (contextCommon == null ||
                contextCommon.Sequence == null ||
                contextCommon.Sequence.Value == null ||
                contextCommon.Sequence.Value.Study == null)
            {
                // A context without a study counts as not PGP, so the chain continues to the next
                // check.
                return false;
            }
            if (contextCommon.Sequence.Value.Study.IsPgpOrMaster)
            {
                // No check box is shown, so this warning appears every time a PGP or master study
                // is flagged.
                ShowWarningDialog(Localized._notSupportedPgpStudyCaption, Localized._notSupportedPgpStudy1,
                    Localized._notSupportedPgpStudy2, false, true);
                return true;
            }
            return false;
        }

        static private bool TryToLockStudyForWriting(IViewContext viewContext)
        {
            IContextCommon contextCommon = viewContext as IContextCommon;
            if ( contextCommon == null ||
                 contextCommon.Sequence == null ||
                 contextCommon.Sequence.Value == null ||
                 contextCommon.Sequence.Value.Study == null )
            {
                // Without a study no lock is attempted, and false lets flagging proceed.
                return false;
            }
            Study targetStudy = Study.FromId(contextCommon.Sequence.Value.Study.Id);

            // On failure the user sees an SPR- or MPR-specific warning and true is returned to
            // stop flagging.
            if (!targetStudy.TryLockStudy())
            {
                string caption, message1, message2;
                bool bSprEditing = viewContext is IViewContextSpr;

                if (bSprEditing)
                {
                    caption = Localized._flagWarningCaptionSpr; 
                    message1 = Localized._studyLockedMessage1Spr;
                    message2 = Localized._studyLockedMessageSpr;
                }
                else
                {
                    caption = Localized._flagWarningCaption;
                    message1 = Localized._studyLockedMessage1;
                    message2 = Localized._studyLockedMessage2;
                }
                ShowWarningDialog(caption, message1, message2, false, true);
                return true;
            }

            // False here means the lock was acquired.
            return false;
        }
    }
}
