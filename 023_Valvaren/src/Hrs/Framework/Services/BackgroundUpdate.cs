using System;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using log4net;
using Ok.Primitives.Errors;
using Ok.Primitives.Contracts;
using Valvaren.Hrs.Core.Utility;
using Valvaren.Hrs.Logging;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Update;
using Valvaren.Hrs.Framework.Dictionary;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// Represents a thread that periodically executes some updates as background work.
    /// While it doesn't directly support exchanging updates on the fly, it does allow 
    /// for an aggregating interface to stop aggregation, remove update targets,
    /// add de-aggregation targets, and re-start aggregation.
    /// </summary>
    public class BackgroundUpdate : IBackgroundUpdate
    {
        public BackgroundUpdate(string name)
        {
            _name = name;
            _foregroundDispatcher = Application.Current.Dispatcher;
            _thread = new Thread(new ThreadStart(Main)) { IsBackground = true, Name = _name };
            // The lock is taken before the thread starts so the Pulse in Main cannot fire before
            // this Wait; the loop also covers spurious wakeups. The constructor returns only once
            // the background dispatcher exists.
            lock (_backgroundDispatcherLock)
            {
                _thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                _thread.Start();
                while (_backgroundDispatcher == null)
                    Monitor.Wait(_backgroundDispatcherLock);
            }
        }

        #region IBackgroundUpdate members

        public event EventHandler BackgroundUpdateCycleStartEvent;

        public event EventHandler BackgroundUpdateCycleEndEvent;

        /// <summary>
        /// Stops the update thread and kills it.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Starts update processing; server startup will launch an update cycle for
        /// each device-specific context, by calling this method.
        /// </summary>
        public void Start()
        {
            try
            {
                ThrowIfDisposed();

                _foregroundDispatcher.VerifyAccess();

                // A running cycle or an empty queue makes this a no-op.
                if (Started || !HasWork)
                    return;

                // We consult update targets to determine what to do in future cycles, so we move
                // our targets to a local list before beginning a new update cycle; that way, if UpdateTargets
                // gets touched during a cycle, or between cycles, async behavior won't get in the way
                List<Reference<IUpdateTarget>> updateTargets;
                // The queue is emptied into the snapshot, so targets added during the cycle wait
                // for the next Start. RefersTo may later return null; such targets are skipped and
                // dropped on requeue.
                lock (_updateTargets)
                {
                    updateTargets = _updateTargets.Select(i => new Reference<IUpdateTarget>(i)).ToList();
                    _updateTargets.Clear();
                }              

                // The start event is raised on the UI thread; the end event is raised on the
                // background thread.
                OnBackgroundUpdateCycleStartEvent();

                // Clears any earlier Abort so it does not cancel this new cycle.
                _aborter.Reset();

                // Start pushing child updates... the background thread will
                // send alternating messages to itself and the UI thread until
                // the child updates are completed or aborted.
                _backgroundOperation = _backgroundDispatcher.BeginInvoke((Action)(
                    () =>
                        {
                            try 
                            {
                                ProcessUpdateTargets(updateTargets);
                            } 
                            finally 
                            {
                                // In finally so the end event also fires after the early returns
                                // and after exceptions.
                                OnBackgroundUpdateCycleEndEvent();
                            }
                        }
                ));
            }
            catch (Exception e)
            {
                _Log.Fatal("Unhandled exception in BackgroundUpdate.Start:");
                _Log.Fatal(e);
                throw;
            }
        }

        public void Abort(bool waitForCompletion)
        {
            ThrowIfDisposed();

            _foregroundDispatcher.VerifyAccess();

            // Checked first so repeated calls do not abort the aborter again.
            if (!_aborter.HasAborted)
                _aborter.Abort();

            bool waitForForeground = true;
            // Pairs with the lock in ProcessUpdateTargets: either this sees the posted callback
            // and aborts it, or the background thread sees HasAborted before posting one.
            lock (_foregroundOperationLock)
            {
                if (_foregroundOperation != null)
                    waitForForeground = _foregroundOperation.Abort();
            }
            // The wait is skipped whenever the pending UI callback could not be aborted, so this
            // UI thread never blocks on a background cycle that may itself be blocked in Wait on a
            // callback needing this thread.
            if ((waitForCompletion) && (waitForForeground) && (_backgroundOperation != null))
                _backgroundOperation.Wait();
        }

        public void AddUpdateTargets(IEnumerable<IUpdateTarget> targets)
        {
            ThrowIfDisposed();

            lock (_updateTargets)
            {
                // Has no UI-thread check because the background thread requeues through here.
                // Duplicates collapse in the set.
                _updateTargets.UnionWith(targets);
            }
        }

        public void RemoveUpdateTarget(IUpdateTarget target)
        {
            ThrowIfDisposed();

            _foregroundDispatcher.VerifyAccess();

            // A running cycle works on its own snapshot, so removing from the queue now would not
            // stop it.
            if (Started)
                throw new InvalidOperationException("Cannot remove target from a running thread");

            lock (_updateTargets)
            {
                _updateTargets.Remove(target);
            }
        }

        /// <summary>
        /// Returns false if no background updates are running.  True otherwise
        /// </summary>
        public bool Started
        {
            get
            {
                ThrowIfDisposed();

                _foregroundDispatcher.VerifyAccess();

                if (_backgroundOperation == null)
                    return false;

                DispatcherOperationStatus status = _backgroundOperation.Status;
                // Completed or Aborted operations count as not started.
                if ((status == DispatcherOperationStatus.Pending) || (status == DispatcherOperationStatus.Executing))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Are we out of work? If so, we could probably just stop running.
        /// </summary>
        public bool HasWork
        {
            get
            {
                ThrowIfDisposed();

                bool hasWork;
                lock (_updateTargets)
                {
                    // Only queued targets count; targets held by a running cycle's snapshot do
                    // not.
                    hasWork = _updateTargets.Any();
                }
                return hasWork;
            }
        }

        /// <summary>
        /// How many microseconds should we spent doing updates in each cycle?
        /// </summary>
        public long DesiredFrameTime
        {
            get 
            {
                ThrowIfDisposed();

                return _desiredFrameTime;
            }

            set 
            {
                ThrowIfDisposed();

                // Zero is accepted; only negative values throw.
                if (value < 0)
                {
                    throw new ArgumentException("Desired frame time must be > 0");
                }
                _desiredFrameTime = value; 
            }
        }

        /// <summary>
        /// The dispatcher of the background update thread.
        /// </summary>
        public Dispatcher Dispatcher
        {
            get
            {
                return _backgroundDispatcher;
            }
        }

        #endregion

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Order matters: Abort calls ThrowIfDisposed, so it must run before _disposed
                    // is set; the cycle is drained before the dispatcher shuts down, and Join
                    // waits for Dispatcher.Run to return. Like Abort, this must run on the UI
                    // thread.
                    Abort(true);
                    _backgroundDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                    _thread.Join();
                }

                _disposed = true;
            }
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(_name);
            }
        }

        private void Main()
        {
            lock (_backgroundDispatcherLock)
            {
                // CurrentDispatcher creates the dispatcher owned by this thread.
                _backgroundDispatcher = Dispatcher.CurrentDispatcher;
                _backgroundDispatcher.UnhandledException += UnhandledExceptionHandler;
                // Wake up anyone waiting for our dispatcher to be valid
                Monitor.Pulse(_backgroundDispatcherLock);
            }
            // Blocks until BeginInvokeShutdown in Dispose.
            Dispatcher.Run();
        }

        /// <summary>
        /// Handled is left false, so after logging the exception still propagates out of
        /// Dispatcher.Run.
        /// </summary>
        private static void UnhandledExceptionHandler(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            _Log.Fatal("Unhandled exception in background thread:");
            _Log.Fatal(e.Exception);
        }

        private void ProcessUpdateTargets(IList<Reference<IUpdateTarget>> updateTargets)
        {
            // NOTE: This method is the meat of the Background Update processor.  It consumes the list
            //       of updateTargets and updates them within a time budget.
            //       There are three work phases:
            //       1) Find a resolution that the updateTargets can complete background work on within the budget
            //       2) Do background work on all updateTargets
            //       3) Requeue update targets for more work when needed, and hand results to the foreground thread
            using (var csub = new AutoTimedEvent(TimedEventIds.BackgroundDoBackgroundUpdate))
            {
                // Inform our targets that a cycle is starting
                foreach (var wTarget in updateTargets)
                {
                    // Every live target is prepared before the resolution search queries it.
                    var target = wTarget.RefersTo;
                    if (target != null)
                        target.PrepareForUpdate();
                }

                long unitTime;
                Resolution updateResolution;
                IEnumerable<Resolution> badResolutions;
                // The budget is twice the desired frame time, e.g. 100 gives 200. Values above
                // long.MaxValue / 2 are clamped to long.MaxValue so the doubling cannot wrap to a
                // negative number.
                unitTime = DesiredFrameTime > long.MaxValue / 2 ? long.MaxValue : DesiredFrameTime * 2;

                var successfulUpdateTargets = new List<Reference<IUpdateTarget>>();
                var invalidUpdateTargets = new List<Reference<IUpdateTarget>>();

                FindAcceptableBackgroundUpdateResolution(updateTargets, unitTime, out updateResolution, out badResolutions);

                // Due to update request compression (on the command side), it can be the case that an empty background
                // work unit is submitted to the update system.  If nothing responded to the given resolutions, we don't
                // need to do any work, so we respect that.
                if (badResolutions.Any())
                {
                    // Call background update work on all targets
                    foreach (var wTarget in updateTargets)
                    {
                        // See if anyone else besides this for-loop has a reference to the target
                        var target = wTarget.RefersTo;
                        if (target != null)
                        {
                            // Verify that we actually should update this resolution
                            if (_aborter.HasAborted)
                            {
                                // Re-compress and re-queue our update requests
                                AddUpdateTargets(updateTargets); return;
                            }

                            if (!target.IsResolutionBackgroundWorkDone(updateResolution))
                            {
                                // Run a background-work update
                                switch (target.BackgroundUpdateStep(_aborter, updateResolution))
                                {
                                    // Status codes other than these three leave the target in
                                    // neither list, so it is also treated as successful.
                                    case StatusCode.Failed:
                                        invalidUpdateTargets.Add(wTarget); break;
                                    // The whole snapshot is requeued and no foreground handoff
                                    // happens for this cycle.
                                    case StatusCode.Required:
                                        // We've run out of time; we need to finish this work in the foreground...
                                        AddUpdateTargets(updateTargets); return;
                                    case StatusCode.Success:
                                        successfulUpdateTargets.Add(wTarget); break;
                                }
                            }
                        }
                    }
                }

                // Clump together all non-invalid and unsuccessful targets
                var resolutionDirtyTargets = updateTargets.Except(successfulUpdateTargets).Except(invalidUpdateTargets);
                // E.g. with three targets, one OK, one invalid and one skipped, the successful
                // list ends with two entries. Except also drops duplicates.
                successfulUpdateTargets.AddRange(resolutionDirtyTargets);

                // Check for more aborting...
                if (_aborter.HasAborted)
                {
                    // Re-compress and re-queue our update requests; this is the last branch that allows us to
                    // abort immediately, minimizing wasted work when our background thread gets aborted...
                    AddUpdateTargets(updateTargets); return;
                }

                // Find update targets that still need more updates
                var moreUpdateTargets = new List<Reference<IUpdateTarget>>();
                foreach (var wTarget in updateTargets)
                {
                    var target = wTarget.RefersTo;
                    // Only targets still needing work are requeued; the rest leave the queue after
                    // this cycle.
                    if ((target != null) && UpdateManager.TargetNeedsFurtherUpdate(target, updateResolution))
                        moreUpdateTargets.Add(wTarget);
                }

                // Re-compress and re-queue our update requests
                AddUpdateTargets(moreUpdateTargets);

                // Notify the foreground thread of completed and invalid objects
                if ((successfulUpdateTargets.Any() || invalidUpdateTargets.Any()))
                {
                    lock (_foregroundOperationLock)
                    {
                        // If we get an abort request at this point, we need to abort before we actually call
                        // back to the foreground thread.
                        if (_aborter.HasAborted)
                        {
                            AddUpdateTargets(updateTargets); return;
                        }

                        // Posted under the lock and only after the abort check, so Abort cannot
                        // miss an operation created between its check and this assignment.
                        _foregroundOperation = _foregroundDispatcher.BeginInvoke(
                            (Action)(() =>
                                {
                                    DoForegroundUpdate(updateResolution, invalidUpdateTargets, successfulUpdateTargets);
                                })
                        );
                    }

                    // We can't kick-off future actions until foreground work is done, so block here..
                    if (_foregroundOperation.Wait() == DispatcherOperationStatus.Aborted)
                        AddUpdateTargets(updateTargets);

                    // Cleared under the lock so a later Abort never aborts a stale operation.
                    lock (_foregroundOperationLock)
                        _foregroundOperation = null;
                }
            }
        }

        private void DoForegroundUpdate(Resolution resolution, IList<Reference<IUpdateTarget>> invalidUpdateTargets, IList<Reference<IUpdateTarget>> successfulUpdateTargets)
        {
            using (new AutoTimedEvent(TimedEventIds.BackgroundDoForegroundUpdate))
            {
                // Update invalid and valid targets in the foreground thread, but also
                // notify both classes of target that a resolution is no longer active.
                var updateRecords = new[]{ new {Targets = invalidUpdateTargets, Invalid = true },
                                           new {Targets = successfulUpdateTargets, Invalid = false } };
                foreach (var updateRecord in updateRecords)
                {
                    foreach (var wTarget in updateRecord.Targets)
                    {
                        // An abort here requeues both lists whole, including targets already
                        // stepped in this loop.
                        if (_aborter.HasAborted)
                        {
                            AddUpdateTargets(invalidUpdateTargets.Concat(successfulUpdateTargets)); return;
                        }

                        var target = wTarget.RefersTo;
                        if (target != null)
                            target.ForegroundUpdateStep(resolution, updateRecord.Invalid);
                    }
                }
            }
        }

        private void AddUpdateTargets(IEnumerable<Reference<IUpdateTarget>> weakTargets)
        {
            // Dead references are dropped, so their targets leave the queue for good.
            AddUpdateTargets(weakTargets.Select(i => i.RefersTo).Where(i => i != null));
        }

        /// <summary>
        /// For each live target, the first resolution whose background work is not done counts as
        /// pending. The budget-chosen resolution is raised to the lowest pending one, or to
        /// Resolution.Minimum when none are pending.
        /// </summary>
        private static void FindAcceptableBackgroundUpdateResolution(IEnumerable<Reference<IUpdateTarget>> updateTargets, long backgroundUpdateTime, out Resolution updateResolution, out IEnumerable<Resolution> invalidResolutions)
        {
            // Pull out all working update targets as a list
            var workingUpdateTargets = updateTargets.Select(target => target.RefersTo).Where(target => target != null).ToList();

            // Find invalid resolutions
            invalidResolutions = (from target in workingUpdateTargets
                        let badResolution = target.GetResolutionEnumerator(true).FirstOrDefault(res => !target.IsResolutionBackgroundWorkDone(res))
                        where badResolution != default(Resolution)
                        select badResolution).ToList();

            // Find the best resolution that the targets can achieve within the specified time
            long timeUsed;
            // Only the chosen resolution is used; this second output is ignored.
            Resolution crapDontCare;
            UpdateManager.FindAcceptableForegroundUpdateResolution(workingUpdateTargets, backgroundUpdateTime, out updateResolution, out crapDontCare, out timeUsed);

            // If a resolution is currently invalid, then we can't update it, because the bad resolutions can only get better...
            var goodResolution = invalidResolutions.Any() ? invalidResolutions.Min() : Resolution.Minimum;

            // Finally, we need to make sure that whatever resolution we chose can be responded to
            if(updateResolution < goodResolution)
                updateResolution = goodResolution;
        }

        private void OnBackgroundUpdateCycleStartEvent()
        {
            _reportedUpdateCycle = true; EventHelper.RaiseEvent(BackgroundUpdateCycleStartEvent, this, EventArgs.Empty);
        }

        private void OnBackgroundUpdateCycleEndEvent()
        {
            // The end event fires only after a start event and at most once per start.
            if (_reportedUpdateCycle)
            {
                _reportedUpdateCycle = false; EventHelper.RaiseEvent(BackgroundUpdateCycleEndEvent, this, EventArgs.Empty);
            }
        }

        private static readonly ILog _Log = LogManager.GetLogger(typeof(BackgroundUpdate));

        private readonly object _backgroundDispatcherLock = new object();
        private readonly object _foregroundOperationLock = new object();

        /// <summary>
        /// The set is its own lock object, and its equality decides which targets count as
        /// duplicates.
        /// </summary>
        private readonly HashSet<IUpdateTarget> _updateTargets = new HashSet<IUpdateTarget>();

        // How many microseconds do we have to do background work in each cycle?
        private long _desiredFrameTime = 100L;

        /// <summary>
        /// One aborter serves every cycle; Start resets it.
        /// </summary>
        private readonly IAborter _aborter = new OkAborterProxy();

        private readonly string _name;

        private Dispatcher _backgroundDispatcher;
        private DispatcherOperation _backgroundOperation;
        private readonly Dispatcher _foregroundDispatcher;
        private DispatcherOperation _foregroundOperation;

        private readonly Thread _thread;

        private bool _disposed;
        private bool _reportedUpdateCycle;
    }
}
