using System.Collections.Generic;
using Valvaren.Hrs.Framework.Primitives.Update;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// Update target that manages single-fire completion / false->true
    /// completion events for associated read-only states.
    /// </summary>
    public class ReadOnlyStateBindingUpdateTarget : ImmediateUpdateTargetBase
    {
        /// <summary>
        /// Queue of update operations.
        /// </summary>
        Queue<Reference<IUpdateNotification>> _updateQueue
            = new Queue<Reference<IUpdateNotification>>();

        public override void ForegroundUpdateStep
            (Resolution resolution, bool backgroundStepFailed)
        {
            // Items are held through Reference, so an updater that is no longer referred to is
            // skipped rather than run.
            Reference<IUpdateNotification>[] pending = _updateQueue.ToArray();

            // Clearing before the loop makes each queued notification fire at most once per Queue
            // call; items queued during the loop wait for the next step.
            _updateQueue.Clear();

            foreach (Reference<IUpdateNotification> updater in pending)
            {
                IUpdateNotification actualUpdater = updater.RefersTo;

                if (actualUpdater != null)
                {
                    actualUpdater.PerformUpdate();
                }
            }
        }

        /// <summary>
        /// Queues an update notification to be performed on the next foreground update step.
        /// </summary>
        public void Queue(IUpdateNotification queueItem
)
        {
            if (queueItem == null)
                throw new System.ArgumentNullException("queueItem");

            // Queue the item
            _updateQueue.Enqueue(new Reference<IUpdateNotification
            >(queueItem
));
            // Invalidating is what schedules the next ForegroundUpdateStep, so without it queued
            // items would wait for an unrelated update.
            base.Invalidate();
        }
    }
}
