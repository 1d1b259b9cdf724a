/*
 * Coordinates the derived-series upload dialog with the upload manager singleton. The three
 * Canceled methods choose study upload managers (by id for close, all for sweep and exit) and run
 * a check on the dispatcher thread. That check shows the dialog only when some series upload is
 * unfinished, and it reports a cancel if uploads are still unfinished after ShowDialog returns.
 * WaitForCompletion blocks on the dispatcher thread for each busy study in turn. The first
 * ShowDialog subscribes to upload failures, which open the dialog unless _dialogVisible shows one
 * is already running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Valvaren.Hrs.Services.SaveDerivedSeries;
using Valvaren.Hrs.UIIntegration;

namespace Valvaren.Hrs.UILogic
{
    using SUM = Services.SaveDerivedSeries.StudyUploadManager;
    using SRM = Services.SaveDerivedSeries.SeriesUploadManager;
    using UM = Services.SaveDerivedSeries.UploadManager;

    public class DerivedSeriesDialogHandler
    {
        /// <summary>
        /// This is true only while ShowDialog is running; the failure handler reads it so that it
        /// does not open a second dialog.
        /// </summary>
        private static bool _dialogVisible;
        /// <summary>
        /// This is set by Initialize so that the failure handler is subscribed only once.
        /// </summary>
        private static bool _initialized;

        /// <summary>
        /// The Where query is lazy; it is enumerated on the dispatcher thread by ToList. Ids that
        /// match no manager select nothing, and an empty selection returns false.
        /// </summary>
        public static bool CloseStudyCanceled(IEnumerable<int> studyIds)
        {
            var studyManagers = UM.Instance()
                .StudyUploadManagers.Where(s => studyIds.Contains(s.StudyId));

            return OperationCanceled(
                studyManagers, SavedDerivedCaption.AttemptClose);
        }

        public static bool SweepCanceled()
        {
            var studyManagers = UM.Instance().StudyUploadManagers;

            return OperationCanceled(studyManagers, SavedDerivedCaption.AttemptSweep);
        }

        public static bool ExitCanceled()
        {
            var studyManagers = UM.Instance().StudyUploadManagers;

            return OperationCanceled(studyManagers, SavedDerivedCaption.AttemptExit);
        }

        /// <summary>
        /// Wait until the jobs completed or the timeout has expired.
        /// </summary>
        public static void WaitForCompletion(IEnumerable<int> studyIds)
        {
            // Dispatcher.Invoke is synchronous, so the caller blocks until every study's wait has
            // finished.
            Application.Current.Dispatcher.Invoke(() => WaitForCompletionOnThread(studyIds));
        }

        public static void ShowDialogOnStartSave()
        {
            ShowDialog(SavedDerivedCaption.StartSave);
        }

        public static void ShowDialogOnManualInvoke()
        {
            var setManagers = UM.Instance()
                .StudyUploadManagers.SelectMany(s => s.SeriesUploadManagers);

            // The caption depends on whether any series upload across all studies is still
            // unfinished.
            if (setManagers.Any(s => !s.UploadState.IsFinished()))
            {
                ShowDialog(SavedDerivedCaption.ManualInvokeInProgress);
            }
            else
            {
                ShowDialog(SavedDerivedCaption.ManualInvokeAllFinished);
            }
        }

        ///<summary>
        /// Wait until all of the jobs associated with the given studies have completed
        /// or the timeout has elapsed.
        ///</summary>
        private static void WaitForCompletionOnThread(IEnumerable<int> studyIds)
        {
            // HasJobInProgress is re-evaluated lazily as the foreach advances, so studies that
            // finish earlier are skipped.
            var studyManagers =
                UM.Instance().StudyUploadManagers.Where(
                    s => s.HasJobInProgress && studyIds.Contains(s.StudyId));

            foreach (var studyManager in studyManagers)
            {
                Action handler = null;

                using (var waitEvent = new ManualResetEvent(false))
                {
                    handler = () => waitEvent.Set();

                    // Subscribing before rechecking HasJobInProgress covers jobs that finish
                    // between the filter and the subscription. The barrier keeps that read after
                    // the subscription, and each study waits at most 30 seconds, so three stuck
                    // studies take about 90 seconds.
                    studyManager.AllJobsCompleted += handler;
                    Thread.MemoryBarrier();

                    if (studyManager.HasJobInProgress)
                    {
                        waitEvent.WaitOne(TimeSpan.FromSeconds(30));
                    }
                    // The handler is removed while waitEvent still exists, so a later event cannot
                    // set a disposed handle.
                    studyManager.AllJobsCompleted -= handler;
                }
            }
        }
        
        private static void ShowDialog(SavedDerivedCaption caption)
        {
            // Whichever caption is shown first also triggers the failure subscription.
            if (!_initialized)
            {
                Initialize();
            }

            IPresenterDerivedSeriesUpdate presenter = null;
            try
            {
                _dialogVisible = true;
                presenter = UIFactory.Get<IPresenterDerivedSeriesUpdate>();
                presenter.Caption = caption;
                presenter.Execute();
            }
            finally
            {
                // The finally block runs even if getting the presenter or Execute throws;
                // Terminate is skipped when no presenter was obtained.
                _dialogVisible = false;
                if (presenter != null)
                {
                    presenter.Terminate();
                }
            }
        }

        private static bool OperationCanceled(IEnumerable<SUM> studyManagers, SavedDerivedCaption operation)
        {
            // Invoke hands back the bool from OperationCanceledOnThread as an object, which is
            // unboxed here.
            object result = Application.Current.Dispatcher.Invoke(
                () => OperationCanceledOnThread(studyManagers, operation));

            return (bool)result;
        }

        private static bool OperationCanceledOnThread(IEnumerable<SUM> studyManagers, SavedDerivedCaption operation)
        {
            var seriesManagerList = studyManagers.SelectMany(s => s.SeriesUploadManagers).ToList();

            bool CheckJobsInProgress() =>
                seriesManagerList.Any(s => !s.UploadState.IsFinished());

            if (CheckJobsInProgress())
            {
                // The flags are set only while the dialog is shown and are cleared after it
                // returns.
                seriesManagerList.ForEach(s => s.IsCloseStudyCandidate = true);

                ShowDialog(operation);

                // For example, with one finished and one running series, the dialog opens; if the
                // running one finishes before it closes, this returns false and the operation goes
                // ahead.
                var result = CheckJobsInProgress();
                Thread.MemoryBarrier();

                // Dialog is gone, so reset all the managers..
                seriesManagerList.ForEach(s => s.IsCloseStudyCandidate = false);

                return result;
            }

            // The dialog wasn't shown. proceed.
            return false;
        }

        /// <summary>
        /// This handles the manager's UploadFailure event.
        /// </summary>
        private static void ShowDialogOnFailure()
        {
            if (!_dialogVisible)
            {
                ShowDialog(SavedDerivedCaption.UploadFailed);
            }
        }

        private static void Initialize()
        {
            UM.Instance().UploadFailure += ShowDialogOnFailure;

            _initialized = true;
        }
    }
}
