/*
 * Tracks which volume worker processes are pinned or otherwise in use, and shuts down processes
 * that drop out of use or must go to free memory. UpdateResourceRelevance replaces both sets under
 * a lock and queues the release of dropped processes on the WPF dispatcher without waiting.
 * FreeAvailableMemory snapshots the in-use set and runs a selection synchronously on the
 * dispatcher. That selection releases the smallest single process that is large enough, or else
 * the smallest processes until the target is met. Every release goes through
 * VolumeServicesManager.ReleaseProcess.
 */
using log4net;
using Valvaren.Hrs.ResourceLifetimeManagement;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace Valvaren.Hrs.Framework.Services
{
  /// <summary>
  /// Both list fields are guarded by _lock. FreeAvailableMemory only takes processes from
  /// _otherResourcesInUse, so pinned processes are never released to free memory.
  /// </summary>
  public class VolumeProcessPoolController : IResourcePool, IMemoryStore
  {
    /// <summary>
    /// Returns the instance of the VolumeProcessPoolController
    /// </summary>
    /// <returns></returns>
    public static VolumeProcessPoolController Instance()
    {
      // The shared instance is held only weakly. Once no caller keeps a reference it can be
      // collected, and the next call creates a fresh controller with empty resource lists.
      VolumeProcessPoolController instance = _instance.Target as VolumeProcessPoolController;
      if (instance == null)
      {
        lock (_syncLock)
        {
          instance = new VolumeProcessPoolController();
          _instance.Target = instance;
        }
        // The result is the newly built object held in a local, which keeps it alive while it is
        // returned.
      }

      return instance;
    }

    ///<inheritdoc/>
    public void UpdateResourceRelevance(IEnumerable<string> pinnedResources, IEnumerable<string> otherResourcesInUse)
    {
      if (pinnedResources == null)
      {
        throw new ArgumentNullException("pinnedResources");
      }

      if (otherResourcesInUse == null)
      {
        throw new ArgumentNullException("otherResourcesInUse");
      }

      string loginfo = string.Format(CultureInfo.InvariantCulture,
          "LifetimeMgmt: UpdateResourceRelevance: "
        + "pinned resources: {0}, other: {1}", 
        pinnedResources.Count(), otherResourcesInUse.Count());
      _logger.Info(loginfo);

      IEnumerable<string> discardableProcesses = null;

      lock (_lock)
      {
        // created the merged collection of two ienumerables
        var merged = new List<string>();
        merged.AddRange(_otherResourcesInUse);
        merged.AddRange(_pinnedResources);
        discardableProcesses = merged.AsEnumerable();
        // Except is deferred, uses set semantics and reads the local merged copy. With old pinned
        // {A,B}, old other {C}, new pinned {B} and new other {D}, the discardable set is {A,C}.
        // Each name appears once even if it was in both old lists.
        discardableProcesses = discardableProcesses.Except(pinnedResources);
        discardableProcesses = discardableProcesses.Except(otherResourcesInUse);

        // The new sets replace the old ones wholesale, so a resource missing from both arguments
        // stops being tracked.
        _pinnedResources.Clear();
        _pinnedResources.AddRange(pinnedResources);

        _otherResourcesInUse.Clear();
        _otherResourcesInUse.AddRange(otherResourcesInUse);
      }

      // no need for dispatcher if there's nothing to do
      if (discardableProcesses.Count() > 0)
         Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
          new Action<IEnumerable<string>, ILog>(ShutdownProcesses), discardableProcesses, _logger);
    }

    ///<inheritdoc/>
    public long FreeAvailableMemory(long memorySize)
    {
      Stopwatch watch = Stopwatch.StartNew();
      IEnumerable<string> inuseProcesses = null;
      lock (_lock)
      {
        // ToArray takes a snapshot, so the lock is not held while the dispatcher does the release
        // work.
        inuseProcesses = _otherResourcesInUse.ToArray();
      }

      long freed = 0;

      // Dispatcher.Invoke blocks the caller until the release finishes on the UI thread. With no
      // in-use processes, nothing is released and 0 is returned.
      if (inuseProcesses.Count() > 0)
        freed = (long)Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
            new Func<long, IEnumerable<string>, ILog, long>(FreeAvailableMemoryImpl), memorySize, inuseProcesses, _logger);

      long elapsed = watch.ElapsedMilliseconds;
      _logger.InfoFormat("LifetimeMgmt: VPPC freed {0}MB ({1}) in {2} ms", freed/1024/1024, freed, elapsed);

      return freed;
    }

    /// <summary>
    /// Releases each process one after another on the calling thread, timing and logging each one;
    /// both public paths reach it through the dispatcher.
    /// </summary>
    private static void ShutdownProcesses(IEnumerable<string> processes, ILog logger)
    {
      if (processes == null || logger == null)
      {
        throw new ArgumentException("Null processes or logger");
      }

      VolumeServicesManager volumeServiceManager = ApplicationServices.Instance.VolumeServices;

      foreach (var volumeId in processes)
      {
        Stopwatch watch = Stopwatch.StartNew();
        volumeServiceManager.ReleaseProcess(volumeId);
        long elapsed = watch.ElapsedMilliseconds;
        string loginfo = string.Format(CultureInfo.InvariantCulture,
          "LifetimeMgmt: volume {0} was shutted down in {1}ms", volumeId, elapsed);
        logger.Info(loginfo);
      }
    }
  
    private static long FreeAvailableMemoryImpl(long freeMemoryTarget, IEnumerable<string> discardableProcesses, ILog logger)
    {     
      long freedMemory = 0;

      VolumeServicesManager volumeServicesManager = ApplicationServices.Instance.VolumeServices;
      
      // contains a list of volume worker processes whose memory usage exceeds freeMemoryTarget, if any
      List<KeyValuePair<string, long>> morethan = new List<KeyValuePair<string, long>>();

      // contains a list of volume worker processes whose memory usage is less than the freeMemoryTarget
      List<KeyValuePair<string, long>> lessthan = new List<KeyValuePair<string, long>>();

      // get the memory usage of registered inuse processes
      Stopwatch watch = Stopwatch.StartNew();
      Stopwatch watch1 = Stopwatch.StartNew();
      foreach (var volumeId in discardableProcesses)
      {       
        // The working set measured here is what gets reported as freed; memory is not measured
        // again after shutdown.
        var memoryusage = volumeServicesManager.GetMemoryUsage(volumeId);
        var pair = new KeyValuePair<string, long>(volumeId, memoryusage.WorkingSet);

        if (memoryusage.WorkingSet >= freeMemoryTarget)
        {
          morethan.Add(pair);
        }
        else
        {
          // less than, try out combinations to free up memory 
          lessthan.Add(pair);
        }
      }

      long retrievememtime = watch1.ElapsedMilliseconds;

      VolumeMemorySizePairComparer comparer = new VolumeMemorySizePairComparer();

      // sorted in ascending order, pick the first one that is larger than the size needed to free memory
      morethan.Sort(comparer);
      // Example with a 100 MB target and working sets A=150, B=120, C=40: morethan sorts to B, A,
      // so only B is released and 120 MB is reported. An empty list yields a default pair with a
      // null key, which leads to the else branch.
      var item = morethan.FirstOrDefault();

      // check if we have an item
      if (!string.IsNullOrEmpty(item.Key))
      {
        // release this process only
        ShutdownProcesses(new[] { item.Key }, logger);
        freedMemory = item.Value;       
      }
      else 
      {
        // sorted in ascending order, release processes until enough memory is freed
        lessthan.Sort(comparer);
        List<string> processestodispose = new List<string>();
        // Example with a 100 MB target and C=40, D=70, E=30: sorted E, C, D gives running totals
        // 30, 70, 140, so all three are released and 140 is returned. If no total reaches the
        // target, every candidate is released and the smaller sum is returned.
        foreach (var pair in lessthan)
        {
          freedMemory += pair.Value;
          processestodispose.Add(pair.Key);
          if (freedMemory >= freeMemoryTarget)
          {
            break;
          }              
        }

        ShutdownProcesses(processestodispose, logger);
      }

      long elapsedtime = watch.ElapsedMilliseconds;
      Trace.TraceInformation("LifetimeMgmt: FreeAvailableMemoryImpl: all function = {0}ms, get memory usage = {1}",
        elapsedtime, retrievememtime);
      return freedMemory;
    }

    private class VolumeMemorySizePairComparer : Comparer<KeyValuePair<string, long>>
    {
      /// <summary>
      /// Orders pairs by memory size, ascending. List.Sort is not stable, so equal sizes keep no
      /// fixed order.
      /// </summary>
      public override int Compare(KeyValuePair<string, long> x, KeyValuePair<string, long> y)
      {
        if (x.Value < y.Value)
          return -1;
        else if (x.Value == y.Value)
          return 0;
        else
          return 1;
      }
    }

    private object _lock = new object();
    private List<string> _pinnedResources = new List<string>();
    private List<string> _otherResourcesInUse = new List<string>();
    private ILog _logger = LogManager.GetLogger(typeof(VolumeProcessPoolController));

    private static object _syncLock = new object();
    private static WeakReference _instance = new WeakReference(null);
  }
}
