/*
 * Works out which 3D volume ids are pinned and which are other, and passes both sets to resource
 * pools loaded from a Spring XML context. Pinned ids are the volumes of the active stage's view
 * contexts plus each pinned user's ResourceInUse. Other ids are the volumes of non-visible 3D
 * contexts that are not pinned. Tracked queries built in the constructor raise CollectionChanged,
 * and so do pin and unpin calls. Each of these posts CheckForRelevantVolumeChanges to the WPF
 * dispatcher. That method compares fresh sets with the stored ones and queues a background update
 * of every pool only when either set differs.
 */
using System.Collections.Specialized;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using Valvaren.Hrs.PresentationModel;
using Spring.Context.Support;

namespace Valvaren.Hrs.ResourceLifetimeManagement
{
    // Inside the namespace, so its tracking query operators are found before System.Linq's.
    using Valvaren.Hrs.LinqTracking;

    /// <summary>
    /// The ResourceMonitor will monitor the relevance of the resources and notify the resource pools that implement IResourcePool.
    /// </summary>
    public class ResourceMonitor
    {
        /// <summary>
        /// Copies the pool list and both id sets into arrays, so the background task reads fixed
        /// values while the dispatcher thread keeps replacing _pinnedVolumes and _otherVolumes.
        /// </summary>
        private class TaskParam
        {
            public TaskParam(IEnumerable<IResourcePool> resourcePools, IEnumerable<string> visibleVolumes, IEnumerable<string> nonVisibleVolumes)
            {
                ResourcePools = resourcePools.ToArray();
                VisibleVolumes = visibleVolumes.ToArray();
                NonVisibleVolumes = nonVisibleVolumes.ToArray();
            }

            public IEnumerable<IResourcePool> ResourcePools { get; private set; }
            public IEnumerable<string> VisibleVolumes { get; private set; }
            public IEnumerable<string> NonVisibleVolumes { get; private set; }
        }

        /// <summary>
        /// Name of the Spring object that holds the ids of the resource pool objects to load.
        /// </summary>
        private const string ConfiguredResourcePools = "configuredResourcePools";

        private IEnumerable<Relevance> _relevanceSet;
        private IEnumerable<IContextCommon> _all3DViewContexts;
        private IEnumerable<string> _visibleVolumesSet;
        /// <summary>
        /// _otherVolumes and _pinnedVolumes hold the last sets sent to the pools. They are
        /// replaced, never changed in place, so an older snapshot does not change under a queued
        /// task.
        /// </summary>
        private HashSet<string> _otherVolumes;
        private HashSet<string> _pinnedVolumes;
        private List<IResourceUser> _resourceUsers;
        private List<IResourcePool> _resourcePools;
        private log4net.ILog _logger;
        
        private readonly BackgroundWorkerQueue _updateQueue;

        /// <summary>
        /// Initializes the ResourceMonitor by setting up the sources for context relevance and visible volumes.
        /// </summary>
        public ResourceMonitor() : this(Root.GetRoot())
        {
        }

        /// <summary>
        /// Initializes the ResourceMonitor by setting up the sources for context relevance and visible volumes.
        /// For unit testing purposes use this constructor to inject a Root instance.
        /// </summary>
        /// <param name="root">Root instance.</param>
        public ResourceMonitor(Root root)
        {
            _otherVolumes = new HashSet<string>();
            _pinnedVolumes = new HashSet<string>();
            _resourceUsers = new List<IResourceUser>();
            _resourcePools = new List<IResourcePool>();
            // Created with OnlyLast mode. Every queued task carries complete sets rather than a
            // delta, so any single task gives the pools a full picture.
            _updateQueue = new BackgroundWorkerQueue(ExecutionMode.OnlyLast);
            _logger = log4net.LogManager.GetLogger(typeof (ResourceMonitor));

            // There is no catch, so a configuration or query failure leaves the constructor. The
            // finally block still logs how many pools were added and whether the visible-volume
            // query was built.
            try
            {
                // Build the path of the configuration file needed for spring
                string filePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\resourceLifetimeManagement.xml";

                var ctx = new XmlApplicationContext(filePath);
                var resourcePoolIds = ctx.GetObject(ConfiguredResourcePools) as IEnumerable<string>;
                foreach (var id in resourcePoolIds)
                {
                    var resourcePool = ctx.GetObject(id) as IResourcePool;
                    // Configured objects that are not IResourcePool are skipped without a log
                    // entry.
                    if (resourcePool != null)
                    {
                        _resourcePools.Add(resourcePool);
                        _logger.InfoFormat("Resource Monitor adds {0} resource pool", resourcePool);
                    }
                }

                // Relevance of all contexts
                _all3DViewContexts =
                    (from vc in root.ViewContexts where (vc is IContextCommon && (vc as IContextCommon).Volume3d != null && (vc as IContextCommon).Volume3d.Value != null) select vc as IContextCommon);
                // Projects the Relevance value of each 3D context. The constructor subscribes to
                // this query's change notification so that relevance changes trigger a recheck.
                _relevanceSet = from vc in _all3DViewContexts select ((IViewContext) vc).Relevance.Value;

                // register to receive notification when any relevance state changes
                ((INotifyCollectionChanged)_relevanceSet).CollectionChanged += StateChangedEventHandler;

                // set of visible volumes
                _visibleVolumesSet =
                    (from vc in StateTracking.Track<Root, IEnumerable<IViewContext>>(root, r => r.ActiveStudyContext.DisplayProtocol.ActiveStage.ViewContexts) where (vc is IContextCommon && (vc as IContextCommon).Volume3d.Value != null) select (vc as IContextCommon).Volume3d.Value.Id);
                // register to receive notification when any volume state changes
                ((INotifyCollectionChanged)_visibleVolumesSet).CollectionChanged += StateChangedEventHandler;
            }
            finally
            {
                string message = String.Format(CultureInfo.InvariantCulture, "ResourceMonitor was initialized with {0} resource pools. " + 
                    "Initialization succeeded for: visible 3D volumes = {1}, " + 
                    "updateQueue= {2}", 
                    _resourcePools.Count, _visibleVolumesSet != null, 
                    _updateQueue);

                _logger.Info(message);
            }
        }

        /// <summary>
        /// Add the resource user to the pinned resources list.
        /// </summary>
        public void PinResource(IResourceUser resourceUser)
        {
            // Throws if called off the application's dispatcher thread. _resourceUsers is a plain
            // list that is only read by CheckForRelevantVolumeChanges on that same thread.
            Application.Current.Dispatcher.VerifyAccess();

            // The same user can be added twice. Remove takes out only one entry, so that user then
            // needs two unpins.
            _resourceUsers.Add(resourceUser);
            // The arguments are ignored; this call only schedules a recheck.
            StateChangedEventHandler(null, null);
        }


        /// <summary>
        /// Remove the resource from the pinned resources list.
        /// </summary>
        public bool UnpinResource(IResourceUser resourceUser)
        {
            Application.Current.Dispatcher.VerifyAccess();

            bool removed = false;
            // False when the user was not pinned; a recheck is scheduled anyway.
            removed = _resourceUsers.Remove(resourceUser);
            StateChangedEventHandler(null, null);
            return removed;
        }


        private void StateChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Each trigger posts its own recheck. A recheck that finds no set difference does
            // nothing.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action) CheckForRelevantVolumeChanges);
        }

        private void CheckForRelevantVolumeChanges()
        {
            // Pinned volumes
            var pinnedVolumeIds = _visibleVolumesSet.Union(_resourceUsers.Select(u => u.ResourceInUse)).Distinct();

            // other volumes
            var allVolumeVisibilityRelevance = _all3DViewContexts.Select(vc => new {Visible = ((IViewContext) vc).IsVisible.Value, Relevance = ((IViewContext) vc).Relevance.Value, vc.Volume3d.Value.Id});
                
            // Grouping by relevance and then flattening keeps every non-visible context, only
            // ordered by group. Order is lost anyway once the ids enter a HashSet.
            var lowPriorityContexts = from vc in allVolumeVisibilityRelevance where !vc.Visible group vc by vc.Relevance into vcg from relVc in vcg select relVc;

            var lowPriorityVolumeIds = (from vc in lowPriorityContexts select vc.Id).Distinct();

            var otherVolumeIds = new HashSet<string>(lowPriorityVolumeIds);
            // Keeps a volume from appearing in both sets. For example, active stage volume v1,
            // hidden contexts on v1 and v2, no pinned users: pinned {v1}, low priority {v1, v2},
            // other {v2}.
            otherVolumeIds.ExceptWith(pinnedVolumeIds);

            var notify = false;

            // SetEquals ignores order and duplicates, so only a real membership change sets
            // notify.
            if (!(_otherVolumes.SetEquals(otherVolumeIds)))
            {
                _otherVolumes = new HashSet<string>(otherVolumeIds);
                notify = true;
            }

            if (!(_pinnedVolumes.SetEquals(pinnedVolumeIds)))
            {
                _pinnedVolumes = new HashSet<string>(pinnedVolumeIds);
                notify = true;
            }

            // The stored sets are copied into arrays for the task, so later rechecks do not alter
            // what an earlier task sends.
            if (notify)
            {
                StringBuilder pinnedVolumeIdsNames = new StringBuilder("Pinned volumes: ");
                foreach (string name in _pinnedVolumes)
                {
                    pinnedVolumeIdsNames.AppendFormat("{0} | ", name);
                }

                StringBuilder otherVolumeIdsNames = new StringBuilder("Other volumes: ");
                foreach (string name in _otherVolumes)
                {
                    otherVolumeIdsNames.AppendFormat("{0} | ", name);
                }

                var log = log4net.LogManager.GetLogger(typeof(ResourceMonitor));
                if (log != null)
                {
                    log.InfoFormat(CultureInfo.InvariantCulture, "LifetimeMgmt: volume relevance change detected ({0}/{1}): {2} & {3}",
                                    _pinnedVolumes.Count, _otherVolumes.Count,
                                    pinnedVolumeIdsNames.ToString(), otherVolumeIdsNames.ToString());
                }


                // notify the resource pool
                _updateQueue.AddBackgroudTask(UpdateResourceRelevance, new TaskParam(_resourcePools, _pinnedVolumes.ToArray(), _otherVolumes.ToArray()));
            }
        }

        /// <summary>
        /// Runs on the background worker. Exceptions are caught here and logged with only their
        /// message. A pool that throws stops the remaining pools in the list from being notified
        /// for that task.
        /// </summary>
        private static void UpdateResourceRelevance(object param)
        {
            try
            {
                TaskParam taskParam = param as TaskParam;
                if (taskParam == null)
                {
                    // Thrown only so that the catch below logs the bad parameter.
                    throw new ArgumentException("Null task param");
                }

                foreach (var resourcePool in taskParam.ResourcePools)
                {
                    // Pinned ids are passed as the visible volumes and other ids as the
                    // non-visible volumes.
                    resourcePool.UpdateResourceRelevance(taskParam.VisibleVolumes, taskParam.NonVisibleVolumes);
                }
            }
            catch(Exception e)
            {
                var log = log4net.LogManager.GetLogger(typeof(ResourceMonitor));
                if (log != null)
                {
                    log.ErrorFormat("error occured while notifying the resource pools: {0}", e.Message);
                }
            }
        }
    }
}
