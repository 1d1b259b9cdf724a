using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Threading;
using Valvaren.Hrs.Framework.Dictionary;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Update;
using Valvaren.Hrs.Logging;

namespace Valvaren.Hrs.Framework.Services {
    /// <summary>
    /// The <see cref="UpdateManager"/> class is responsible for most of the Update management in the Ops system.
    /// It tracks which targets need work and keeps the background thread fed with work. It is also used by the foreground
    /// to cause the immediate updating of target tree branches that need to be up to date before specific foreground operations,
    /// like rendering.
    /// 
    /// Property Changed occurs. Target is added to list of TargetsWithWork waiting to be processed as Foreground Update targets.
    /// 
    /// The UpdateManager stops the background update thread.
    /// When the background update is stopped, the Targets are moved from the background update queues to the foreground update queues.
    /// 
    /// The UI thread drains the Foreground targets until it has expended the remaining frame time.
    /// When the UI thread is out of time, any remaining Foreground Targets are moved back to the background update thread and the background update thread is restarted.
    /// </summary>
    public class UpdateManager : IUpdateManager, IDisposable {
        /// <summary>
        /// The UpdateCycleStart event is */not/* nested so if the UpdateManager is called from within its own event handler
        /// or indirectly triggers an action that will try to perform another foreground update, the event won't be called again.
        /// If UpdateCycleStart events were nested they would lead to infinite regress if improperly handled.
        /// </summary>
        public event EventHandler UpdateCycleStartEvent;   // fire BEFORE Update is called
        public event EventHandler UpdateCycleEndEvent;     // fire AFTER Update is called

        private readonly Dispatcher _dispatcher;
        private readonly IBackgroundUpdate _backgroundUpdate;
        // Acting under the asumption that we have a small number of update targets, we can avoid using a HashTable and just do a List.Contains to avoid duplicates.
        // If we end-up with a huge number of update targets change it to an Hashset.
        private readonly IList<IUpdateTarget> _updateTargets = new List<IUpdateTarget>();

        // In order to avoid infinite event notification regress we only start the process of updating
        // the UI objects on the way into nesting (transition from zero to one notification) and allow the UI
        // objects to be updated on exit from the */last/* notification.
        private readonly object _updateCycleCountLock = new object();
        private int _updateCycleNotificationCount;

        // IUpdateTargets that need processing per requests made by calls to AddWork
        private readonly IList<IUpdateTarget> _updateTargetsRequiringWork = new List<IUpdateTarget>();
        private readonly IList<IUpdateTarget> _immediateUpdateTargets = new List<IUpdateTarget>();

        // A class that will notify us when it is ok to call the UpdateCycleEndEvent method
        // we need it to be done on the dispatcher thread
        private readonly object _scheduledOnUpdateCycleEndEventLock = new object();
        private DispatcherOperation _scheduledOnUpdateCycleEndEvent;

        private bool _disposed;

        /// <summary>
        /// Must be created after the WPF Application exists; its dispatcher is taken as the UI
        /// thread for every access check.
        /// </summary>
        public UpdateManager(IBackgroundUpdate backgroundUpdate) {
            // Find the dispatcher for the current UI thread
            _dispatcher = System.Windows.Application.Current.Dispatcher;

            _backgroundUpdate = backgroundUpdate;

            // The start handler verifies UI access, so the background update must raise its start
            // on the dispatcher thread; the end may come from any thread.
            _backgroundUpdate.BackgroundUpdateCycleStartEvent += (s, e) => BackgroundUpdateCycleStart();
            _backgroundUpdate.BackgroundUpdateCycleEndEvent += (s, e) => BackgroundUpdateCycleEnd();
        }

        #region Methods

        /// <summary>
        /// Releases the resources (other than memory) that are held by an object.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// If work is needed on update targets that reside on the UI thread, we will do a foreground
        /// update of them and push the rest to the background thread and start it.
        /// </summary>
        public void StartUpdate() {
            // Guards against re-entry from cycle event handlers or dirty notifications raised
            // while targets update.
            if (_inStartUpdate) {
                return;
            }

            _inStartUpdate = true;
            try {
                // don't do anything if we have a background update running
                if (_backgroundUpdate.Started) {
                    return;
                }

                // if we waited for the background update to finish earlier, sink our
                // OnUpdateCycleEnd event handler again so that it is delayed until we
                // know we are not updating any more foreground update targets
                HandleAnyScheduledOnUpdateCycleEndEvent();

                // no foreground work required
                if (!_updateTargetsRequiringWork.Any()) {
                    if (!_backgroundUpdate.HasWork) {
                        return;
                    }
                    _backgroundUpdate.Start();

                } else {
                    ApplicationServices.EventLogger.LogCurrentFrameDuration();
                    using (new AutoTimedEvent(TimedEventIds.UpdateCycle)) {
                        DoForegroundUpdate();
                    }
                    // Targets that became dirty during the foreground pass are left for the next
                    // call rather than starting the background update over them.
                    if (!_updateTargetsRequiringWork.Any()) {
                        _backgroundUpdate.Start();
                    }
                }
            } finally {
                _inStartUpdate = false;
            }
        }

        /// <summary>
        /// Aborts the background update if it is running. Only permitted
        /// if this method is being called from the UI thread.
        /// </summary>
        /// <param name="waitForCompletion">if true, waits for the background thread to finish up before returning.</param>
        public void AbortBackgroundUpdate(bool waitForCompletion) {
            // Throws off the UI thread, since the manager's lists and pending end event belong to
            // it.
            _dispatcher.VerifyAccess();

            _backgroundUpdate.Abort(waitForCompletion);

            // if we waited for the abort to complete from a Dispatcher thread,
            // make it safe to get the UpdateCycleEndEvent called for the background thread
            // sequence we've been waiting for
            if (waitForCompletion) {
                // Once the worker has finished, any end notification it posted can be delivered
                // now instead of later from the queue.
                HandleAnyScheduledOnUpdateCycleEndEvent();
            }
        }

        /// <summary>
        /// <see cref="IUpdateManager.RegisterUpdateTarget"/>
        /// </summary>
        public void RegisterUpdateTarget(IUpdateTarget target) {
            if (target == null) {
                throw new ArgumentNullException("target");
            }

            if (!_updateTargets.Contains(target)) {
                _updateTargets.Add(target);
                target.PropertyChanged += OnPropertyChanged;
            }

            // A newly registered or re-registered target is queued for a foreground update on the
            // next StartUpdate.
            if (!_updateTargetsRequiringWork.Contains(target)) {
                _updateTargetsRequiringWork.Add(target);
            }
        }

        /// <summary>
        /// <see cref="IUpdateManager.RevokeUpdateTarget"/>
        /// </summary>
        public void RevokeUpdateTarget(IUpdateTarget target) {
            // make sure any background update in progress is safely over
            AbortBackgroundUpdate(waitForCompletion: true);

            // The background update was aborted and waited for above, so no worker touches the
            // target while it is removed. The handler is detached only if the target was
            // registered.
            if (_updateTargets.Remove(target)) {
                target.PropertyChanged -= OnPropertyChanged;
            }

            _updateTargetsRequiringWork.Remove(target);
            _immediateUpdateTargets.Remove(target);
            _backgroundUpdate.RemoveUpdateTarget(target);
        }

        /// <summary>
        /// Desired Frame Time is the target duration for the entire UI update
        /// cycle including processor time spent in all update targets and any
        /// managed or OS overhead the application causes.</summary>
        public long DesiredFrameTime {
            get {
                return _backgroundUpdate.DesiredFrameTime;
            }
            set {
                _backgroundUpdate.DesiredFrameTime = value;
            }
        }

        public bool CycleStarted {
            get {
                lock (_updateCycleCountLock) {
                    // True while any start is still awaiting its matching end.
                    return _updateCycleNotificationCount > 0;
                }
            }
        }

        /// <summary>
        /// Releases the resources (other than memory) that are held by an object.
        /// </summary>
        /// <param name="disposing">true if disposing</param>
        protected virtual void Dispose(bool disposing) {
            if (!_disposed) {
                if (disposing) {
                    // The background update is disposed here only when disposing is true.
                    _backgroundUpdate.Dispose();
                }
            }

            _disposed = true;
        }

        #endregion

        private void OnUpdateCycleStartEvent() {
            lock (_updateCycleCountLock) {
                // Only the transition from zero to one raises the start event; nested starts just
                // count.
                if (++_updateCycleNotificationCount > 1) {
                    return;
                }
            }
            // Raised outside the lock so handlers can call back into the manager.
            EventHelper.RaiseEvent(UpdateCycleStartEvent, this, EventArgs.Empty);
        }

        private void OnUpdateCycleEndEvent() {
            lock (_updateCycleCountLock) {
                // Clamped at zero so an unmatched end never drives the count negative; the event
                // fires only when the count returns to zero.
                _updateCycleNotificationCount = Math.Max(0, _updateCycleNotificationCount - 1);
                if (_updateCycleNotificationCount > 0) {
                    // hold off and wait for the last so as to
                    // give any nesting enough time to complete before we move targets to the background
                    return;
                }
            }
            EventHelper.RaiseEvent(UpdateCycleEndEvent, this, EventArgs.Empty);
        }

        private void DoForegroundUpdate() {
            // Copy updateTargets list that need work to the main updateTargets list and clear it.
            foreach (IUpdateTarget target in _updateTargetsRequiringWork) {
                // Taken out of the background queue so the same target is never updated on both
                // threads at once.
                _backgroundUpdate.RemoveUpdateTarget(target);
                _immediateUpdateTargets.Add(target);
            }
            _updateTargetsRequiringWork.Clear();

            // No start or end event is raised when there is nothing to update.
            if (_immediateUpdateTargets.Count == 0) {
                return;
            }

            // When we know we will update foreground targets, start the UpdateCycle notification
            // so any work caused by this work is processed in-band. If we don't have any work to do, don't
            // trigger the update cycle notification as it may cause unneccesary UI traffic.
            OnUpdateCycleStartEvent();

            try {
                UpdateForegroundViews();
            } finally {
                // In finally so the end always balances the start, even when a target throws.
                OnUpdateCycleEndEvent();
            }
        }

        /// <summary>
        /// Due to update to UpdateCycleEnd code, the update cycle end event is no longer guaranteed to come when it is 
        /// necessary for hit-testing.
        ///
        /// We have not reviewed the full scope of the problem, and so we have provided this method to try and paper over
        /// the problems in the hopes of not introducing another regression.
        /// </summary>
        private void UpdateForegroundViews() {
            // One frame-time budget shared by all unforced targets in this call.
            IAborter updateAborter = new OkAborterProxy(new Ok.Rendering.Aborter(DesiredFrameTime));

            // Prepare our foreground update targets to do their work.
            // This lets us mark a target as "going to be updated" so that it
            // can avoid doing unnecessary work or updating (e.g. so that if it is
            // visible, it won't bother marking the whole Primitive plane as dirty
            // because it will just update the whole thing anyway)
            foreach (IUpdateTarget target in _immediateUpdateTargets) {
                target.PrepareForUpdate();
            }

            // perform foreground update of the update targets until either
            // there is no immediate work left or there is no time left.
            while (_immediateUpdateTargets.Count > 0) {
                // Pull out any targets that require a specific resolution.
                var targetsNeedingSpecificResolution =
                    _immediateUpdateTargets.Where(target => target.ForcedUpdateResolution != null).ToList();
                // Both lists are snapshots, so removing targets from _immediateUpdateTargets
                // inside the loops doesn't disturb enumeration.
                var targetsNotNeedingSpecificResolution =
                    _immediateUpdateTargets.Where(target => target.ForcedUpdateResolution == null).ToList();

                foreach (IUpdateTarget target in targetsNeedingSpecificResolution) {
                    // We only need to do these updates if our foreground thread still contains this target.
                    if (_updateTargets.Contains(target)) {
                        //Called from Dispacther thread, we want to update them to a specific resolution. 
                        Resolution resolution = target.ForcedUpdateResolution;
                        // Cleared before updating, so a forced resolution set again during the
                        // update is kept for a later pass.
                        target.ForcedUpdateResolution = null;

                        // Per-target aborters carry no time limit: a target must finish, and
                        // ABORTED is treated as an error.
                        IAborter aborter = new OkAborterProxy(new Ok.Rendering.Aborter());
                        StatusCode status = UpdateTargetForeground(target, resolution, aborter);
                        if (status == StatusCode.Aborted) {
                            throw new InvalidOperationException("The update target unexpectedly aborted");
                        }

                        // they aren't allowed to abort, if it was still there, it should be removed.
                        if (_immediateUpdateTargets.Remove(target)) {
                            // if they are still dirty, schedule them back for another update.
                            if (TargetNeedsFurtherUpdate(target, resolution)) {
                                var targets = new[] {target};
                                _backgroundUpdate.AddUpdateTargets(targets);
                            }
                        }
                    }
                }

                // Update the rest of them.  
                // We must update ALL foreground targets before returning
                Resolution updateResolution;
                Resolution lowestSupportedResolution;
                long estimatedTimeToUpdate;

                FindAcceptableForegroundUpdateResolution(
                    targetsNotNeedingSpecificResolution, updateAborter.TimeLeft, out updateResolution, out lowestSupportedResolution, out estimatedTimeToUpdate);

                foreach (IUpdateTarget target in targetsNotNeedingSpecificResolution) {
                    // don't bother updating targets that aren't listed on our foreground thread
                    if (_updateTargets.Contains(target)) {
                        // Once the budget is spent the remaining targets still update, but at the
                        // lowest supported level, with any further levels left to the background.
                        if (updateAborter.HasAborted) {
                            updateResolution = lowestSupportedResolution;
                        }

                        IAborter aborter = new OkAborterProxy(new Ok.Rendering.Aborter());
                        StatusCode status = UpdateTargetForeground(target, updateResolution, aborter);
                        if (status == StatusCode.Aborted) {
                            throw new InvalidOperationException("The update target unexpectedly aborted");
                        }

                        if (_immediateUpdateTargets.Remove(target)) {
                            if (TargetNeedsFurtherUpdate(target, updateResolution)) {
                                var targets = new[] {target};
                                _backgroundUpdate.AddUpdateTargets(targets);
                            }
                        }
                    }
                }
            }
        }

        private static StatusCode UpdateTargetForeground(IUpdateTarget target, Resolution resolution, IAborter updateAborter) {
            StatusCode status;
            using (new AutoTimedEvent(TimedEventIds.ForegroundDoBackgroundUpdateStep)) {
                // The background step runs here on the UI thread. The foreground step is skipped
                // if it aborted, and is told whether the background step reported REQUIRED.
                status = target.BackgroundUpdateStep(updateAborter, resolution);
            }

            using (var eventTracker = new AutoTimedEvent(TimedEventIds.ForegroundDoForegroundUpdateStep)) {
                if (status != StatusCode.Aborted) {
                    bool required = status == StatusCode.Required;
                    target.ForegroundUpdateStep(resolution, required);
                }
            }

            return status;
        }

        private void OnPropertyChanged(object source, System.ComponentModel.PropertyChangedEventArgs e) {
            if (e.PropertyName == NotifyProperty.Dirty) {
                // The target lists are not synchronized, so dirty notifications are accepted only
                // on the UI thread.
                _dispatcher.VerifyAccess();

                IUpdateTarget updateTarget = source as IUpdateTarget;
                if (updateTarget == null) {
                    throw new InvalidOperationException(
                        String.Format(CultureInfo.InvariantCulture, "PropertyChanged notification received from unexpected source[source={0}]", source.GetType()));
                }

                ApplicationServices.EventLogger.Add(new DetailedEvent("UpdateManager.OnPropertyChanged", string.Format(CultureInfo.InvariantCulture,
                    "Target: {0} ",
                    updateTarget)));

                if (!_updateTargetsRequiringWork.Contains(updateTarget)) {
                    _updateTargetsRequiringWork.Add(updateTarget);
                }

                // Does not wait, so the UI thread isn't blocked; the target stays queued for the
                // next StartUpdate.
                AbortBackgroundUpdate(waitForCompletion: false);
            }
        }

        /// <summary>
        /// Walks the distinct target resolutions from highest to lowest and picks the first whose
        /// summed estimate across all targets stays under the remaining time; the lowest is taken
        /// without estimating. For example, with levels 4, 2 and 1, two targets and 16 left: at 4
        /// the estimates 10 + 8 = 18 miss, at 2 the estimates 5 + 4 = 9 fit, so 2 is chosen and 9
        /// is reported.
        /// </summary>
        internal static void FindAcceptableForegroundUpdateResolution(IList<IUpdateTarget> immediateUpdateTargets, long remainingTimeForUpdate, out Resolution resolution,
            out Resolution lowestSupportedResolution, out long estimatedTimeToUpdate) {
            resolution = Resolution.Minimum;
            lowestSupportedResolution = Resolution.Minimum;
            estimatedTimeToUpdate = 0;

            // if there are no targets, the default resolution and time are fine 
            if (immediateUpdateTargets == null || immediateUpdateTargets.Count == 0) {
                return;
            }

            // Find the lowest resolution allowed for this update and make a list of the resolutions requested by our targets.
            // When we reach the lowest allowable resolution, we will just do it.
            List<Resolution> targetResolutions = immediateUpdateTargets.SelectMany(target => target.GetResolutionEnumerator(false))
                .Where(targetResolution => targetResolution != null && targetResolution != Resolution.Null)
                .Distinct().OrderByDescending(res => res).ToList();

            // If every target reports only null or Resolution.Null, the out values stay at
            // Resolution.Minimum.
            if (targetResolutions.Count == 0) {
                return;
            }

            // The list is sorted descending, so the last entry is the lowest level any target
            // supports.
            lowestSupportedResolution = targetResolutions.Last();

            // With no time left, skip the estimates and go straight to the lowest level.
            if (remainingTimeForUpdate <= 0) {
                resolution = lowestSupportedResolution;
                return;
            }

            double estimatedTime = 0.0;
            // Starting at the highest resolution, see if we can make the resolution set
            foreach (Resolution targetResolution in targetResolutions) {
                // The lowest level is accepted whatever it costs, since every target must be
                // updated in this pass.
                if (targetResolution == lowestSupportedResolution) {
                    resolution = targetResolution;
                    break;
                }

                estimatedTime = 0.0;
                // Find the new estimated update time
                foreach (IUpdateTarget target in immediateUpdateTargets) {
                    estimatedTime += target.GetEstimatedUpdateTime(targetResolution);

                    // stop when we time-out
                    if (estimatedTime >= remainingTimeForUpdate) {
                        // Summing stops once the budget is reached, because that level is already
                        // rejected.
                        break;
                    }
                }

                if (estimatedTime < remainingTimeForUpdate) {
                    resolution = targetResolution;
                    break;
                }
            }

            estimatedTimeToUpdate = (long)estimatedTime;
        }

        /// <summary>
        /// True when the target has any resolution at or above the one just used that is still not
        /// up to date; such targets go back to the background queue.
        /// </summary>
        internal static bool TargetNeedsFurtherUpdate(IUpdateTarget target, Resolution resolution) {
            return target.GetResolutionEnumerator(false).Where(res => res.CompareTo(resolution) >= 0).Any(res => !target.IsResolutionUpToDate(res));
        }

        private void BackgroundUpdateCycleStart() {
            _dispatcher.VerifyAccess();

            OnUpdateCycleStartEvent();
        }

        private void BackgroundUpdateCycleEnd() {
            if (_dispatcher.CheckAccess()) {
                // we are on the dispatcher thread so it is safe to call the OnUpdateCycleEnd handlers now
                OnUpdateCycleEndEvent();
                return;
            }

            // care for the infinite loop/stack overflow """issue""" when async
            lock (_scheduledOnUpdateCycleEndEventLock) {
                // Off the UI thread the end notification is posted. The field marks it as pending,
                // and the posted callback only raises it if the field is still set.
                // HandleAnyScheduledOnUpdateCycleEndEvent can therefore claim it first and raise
                // it itself without the count being decremented twice.
                _scheduledOnUpdateCycleEndEvent = _dispatcher.BeginInvoke((Action)(() => {
                    bool doInvoke;
                    lock (_scheduledOnUpdateCycleEndEventLock) {
                        doInvoke = _scheduledOnUpdateCycleEndEvent != null;
                        if (doInvoke) {
                            _scheduledOnUpdateCycleEndEvent = null;
                        }
                    }
                    if (doInvoke) {
                        OnUpdateCycleEndEvent();
                    }
                }));
            }
        }

        /// <summary>
        ///     Check to see if there are any scheduled OnUpdateCycleEndEvents still waiting to be completed
        ///     and allow them to be completed if they are still scheduled.  Only works
        ///     if called from the Dispatcher Thread.
        /// </summary>
        private void HandleAnyScheduledOnUpdateCycleEndEvent() {
            _dispatcher.VerifyAccess();

            // What we want to avoid is this scenario:
            // 1) UpdateManager aborts BackgroundUpdate operation.
            //    This aborts the global refresh because it was running on a background thread
            //    and puts the remaining OnUpdateCycleEnd event on the DispatcherQueue. 
            // 2) UpdateManager forceRefresh the remaining items in the TreeView, but needs to refresh the TreeView UpdateSites
            //    and triggers the BackgroundUpdate again, causing another scheduled OnUpdateCycleEndEvent to be put on the dispatcher thread.
            // 3) We unwind out and we now have 2 scheduled OnUpdateCycleEndEvents where the second is trying to
            //    start up a new BackgroundUpdate that is already running.
            bool scheduledEventFound;
            // Aborting and clearing under the same lock the posted callback takes means only one
            // side sees the pending operation.
            lock (_scheduledOnUpdateCycleEndEventLock) {
                scheduledEventFound = _scheduledOnUpdateCycleEndEvent != null;
                if (scheduledEventFound) {
                    _scheduledOnUpdateCycleEndEvent.Abort();
                    _scheduledOnUpdateCycleEndEvent = null;
                }
            }

            // OnUpdateCycleEnd events are not reentrant, so we should permit them to
            // happen after we finish doing other update stuff so that the event code incremental update
            // we fire can notice that there might be more work to be done.
            if (scheduledEventFound) {
                // Raised outside the lock because end handlers may start another update and reach
                // this lock again.
                OnUpdateCycleEndEvent();
            }
        }

        private bool _inStartUpdate;
    }
}
