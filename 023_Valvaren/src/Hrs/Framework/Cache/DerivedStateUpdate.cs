/*
 * A derived-state base class that tracks, per resolution, whether the computed result and its
 * inputs are current, how long updates take and a serial number that changes when a result
 * changes. Update copies the shared state under a lock, runs the subclass's DoUpdate outside it on
 * those copies, and writes them back in a finally block. OnInputChanged can invalidate a running
 * update by clearing _updateResultValid; the write-back then keeps the out-of-date flags it set.
 * TranslateUpdateResolution maps a requested resolution to the one actually computed according to
 * the UpdateType, and most queries go through it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Cache
{

  /// <summary>
  /// Updateable derived state base class.
  /// </summary>
  public abstract class DerivedStateUpdate : DerivedStateInputs, IDerivedState
  {
    #region constructor

    /// <summary>
    /// Default constructor.
    /// </summary>
    protected internal DerivedStateUpdate()
      : this(UpdateType.SingleResolutionOnly, Resolution.Full, new Resolution[] { })
    {
    }

    /// <summary>
    /// Constructor that specifies the update type, the default resolution and any other valid resolutions.
    /// </summary>
    protected internal DerivedStateUpdate(UpdateType updateType, Resolution defaultResolution, params Resolution[] otherValidResolutions)
    {
      // The checks run in this order, so a null resolution is reported as null before the
      // Resolution.Null comparison.
      if (defaultResolution == null)
      {
        throw new ArgumentNullException("defaultResolution");
      }

      if (defaultResolution == Resolution.Null)
      {
        throw new ArgumentException("Resolution.Null is not a valid default resolution", "defaultResolution");
      }

      if (updateType == UpdateType.SingleResolutionOnly && defaultResolution != Resolution.Full)
      {
        throw new ArgumentException("Single resolution derived states must be at full resolution by default", "defaultResolution");
      }

      if (otherValidResolutions.Contains(Resolution.Null))
      {
        throw new ArgumentException("Resolution.Null is not a valid resolution", "otherValidResolutions");
      }

      // The default resolution is always added to the valid set, so a caller may omit it from
      // otherValidResolutions and duplicates are harmless.
      Set<Resolution> validResolutions = new Set<Resolution>(otherValidResolutions);
      validResolutions.Add(defaultResolution);

      _defaultResolution = defaultResolution;
      _updateType = updateType;
      _validResolutions = new ImmutableSet<Resolution>(validResolutions);

      // Every valid resolution starts with the same serial number, and only changes it
      // independently when Update records a new result.
      long serialNumber = InstanceHelper.NewSerialNumber;
      foreach (Resolution resolution in Resolution.Resolutions)
      {
        // Per-resolution result state exists only for valid resolutions, but input flags are kept
        // for every resolution, because inputs are tracked by the requested resolution rather than
        // the translated one.
        if (((ReadOnlySet<Resolution>)_validResolutions).Contains(resolution))
        {
          _upToDate.Add(resolution, false);
          // Each history holds at most _MaxSamples timings and starts from a 20000 ms guess, so
          // GetEstimatedUpdateTime has a value before any update has run.
          _updateTimes = _updateTimes.WithAdded(new[] { new KeyValuePair<Resolution, OutlierStatistics>(resolution, new OutlierStatistics(_MaxSamples, 20000.0)) }); // start by guessing 20 seconds to calculate resolution
          _serialNumbers.Add(resolution, serialNumber);
        }
        _inputsUpToDate.Add(resolution, false);
      }
    }

    /// <summary>
    /// Called by Update when a resolution first moves into the Failed state, before its serial
    /// number is bumped.
    /// </summary>
    protected abstract void MarkResolutionInvalid(Resolution resolution);

    #endregion constructor

    #region public methods
    /// <summary>
    /// Returns the status recorded for the last computed resolution after the write-back, and sets
    /// updatedResolution to the resolution actually computed, which may differ from the one
    /// requested.
    /// </summary>
    public StatusCode Update(IAborter aborter, Resolution resolution, out Resolution updatedResolution)
    {
      if (aborter == null)
      {
        throw new ArgumentNullException("aborter");
      }

      if (resolution == null)
      {
        throw new ArgumentNullException("resolution");
      }

      if (resolution == Resolution.Null)
      {
        throw new ArgumentOutOfRangeException("resolution", "The resolution specified for the Update method cannot be Resolution.Null.");
      }

      Dictionary<Resolution, StatusCode> lastComputationStatus;
      Dictionary<Resolution, bool> upToDate;
      Dictionary<Resolution, bool> inputsUpToDate;

      Resolution lastResolution;
      Stopwatch stopwatch;
      ImmutableDictionary<Resolution, OutlierStatistics> updateTimes;
      Dictionary<Resolution, long> serialNumbers;
      StatusCode resultStatus;

      // Setting _updateResultValid here arms the commit; an input change or an
      // InvalidDerivedStateException during the update clears it, so stale up-to-date flags are
      // not written back.
      lock (_lockObject)
      {
        _updateResultValid = true;
        lastComputationStatus = new Dictionary<Resolution, StatusCode>(_lastComputationStatus);
        upToDate = new Dictionary<Resolution, bool>(_upToDate);
        inputsUpToDate = new Dictionary<Resolution, bool>(_inputsUpToDate);
        lastResolution = _lastResolution;
        stopwatch = _stopwatch;
        updateTimes = new ImmutableDictionary<Resolution, OutlierStatistics>(_updateTimes);
        serialNumbers = new Dictionary<Resolution, long>(_serialNumbers);
      }

      try
      {
        updatedResolution = TranslateUpdateResolution(resolution);

        // Even an early abort is recorded in the copied status, and the finally block then returns
        // Aborted from the stored state.
        if (aborter.HasAborted)
        {
          lastComputationStatus[updatedResolution] = StatusCode.Aborted;
          return StatusCode.Aborted;
        }

        // A current result is not recomputed: a previous failure stays Failed, anything else
        // reports SuccessWithNoChange.
        if (upToDate[updatedResolution])
        {
          if (lastComputationStatus[updatedResolution] == StatusCode.Failed)
          {
            return StatusCode.Failed;
          }
          lastComputationStatus[updatedResolution] = StatusCode.SuccessWithNoChange;
          return StatusCode.SuccessWithNoChange;
        }

        StatusCode inputUpdateStatus;

        // Input flags are keyed by the requested resolution while result flags use the translated
        // one.
        if (inputsUpToDate[resolution])
        {
          inputUpdateStatus = StatusCode.SuccessWithNoChange;
        }
        else
        {
          bool inputsInvalid;
          inputUpdateStatus = UpdateInputs(aborter, resolution, updatedResolution, out inputsInvalid);
          if (inputUpdateStatus == StatusCode.Aborted || aborter.HasAborted)
          {
            lastComputationStatus[updatedResolution] = StatusCode.Aborted;
            return StatusCode.Aborted;
          }
          // Inputs count as current only if UpdateInputs did not report them invalid; an abort
          // leaves the flag unchanged so the next call retries.
          inputsUpToDate[resolution] = !inputsInvalid;
        }

        // Unchanged inputs reuse the previous outcome for this resolution unless that outcome was
        // Aborted or none exists; in those cases the status is promoted to Success so the
        // computation below still runs.
        if (inputUpdateStatus == StatusCode.SuccessWithNoChange)
        {
          StatusCode status;
          if (lastComputationStatus.TryGetValue(updatedResolution, out status))
          {
            if (status != StatusCode.Aborted)
            {
              upToDate[updatedResolution] = inputsUpToDate[resolution];
              if (status == StatusCode.Failed)
              {
                return StatusCode.Failed;
              }
              lastComputationStatus[updatedResolution] = StatusCode.SuccessWithNoChange;
              return StatusCode.SuccessWithNoChange;
            }
          }
          inputUpdateStatus = StatusCode.Success;
        }

        bool freshStart = true;

        // A retry at the same resolution right after an abort resumes: DoUpdate gets freshStart
        // false and the stopwatch keeps the time already spent, so the recorded timing covers the
        // whole computation.
        if (lastResolution == updatedResolution && lastComputationStatus.ContainsKey(updatedResolution) && lastComputationStatus[updatedResolution] == StatusCode.Aborted)
        {
          freshStart = false;
        }
        else
        {
          stopwatch.Reset();
        }

        stopwatch.Start();
        lastResolution = updatedResolution;

        StartPerformanceTimer();
        // Failed is the fallback, so an InvalidDerivedStateException from DoUpdate is recorded as
        // a failure.
        StatusCode updateStatus = StatusCode.Failed;

        try
        {
          updateStatus = DoUpdate(aborter, updatedResolution, freshStart, inputUpdateStatus != StatusCode.Failed);
        }
        catch (InvalidDerivedStateException)
        {
          lock (_lockObject)
          {
            _updateResultValid = false;
          }
        }

        StopPerformanceTimer();

        OutlierStatistics outlierStatistics = updateTimes[lastResolution];

        // An aborted run only pauses the stopwatch, leaving both the up-to-date flag and the
        // timing history alone until a resumed run finishes.
        if (updateStatus == StatusCode.Aborted)
        {
          stopwatch.Stop();
        }
        else
        {
          upToDate[lastResolution] = inputsUpToDate[resolution];
          outlierStatistics.Add(_stopwatch.Elapsed.TotalMilliseconds);
          stopwatch.Reset();

          if (updateStatus == StatusCode.Failed)
          {
            // Only the transition into Failed invalidates the resolution and bumps its serial
            // number; repeated failures leave the serial number unchanged, as does
            // SuccessWithNoChange.
            if (!lastComputationStatus.ContainsKey(lastResolution) || lastComputationStatus[lastResolution] != StatusCode.Failed)
            {
              MarkResolutionInvalid(lastResolution);
              serialNumbers[lastResolution] = InstanceHelper.IncrementSerialNumber(serialNumbers[lastResolution]);
            }
          }
          else if (updateStatus == StatusCode.Success)
          {
            serialNumbers[lastResolution] = InstanceHelper.IncrementSerialNumber(_serialNumbers[lastResolution]);
          }
        }

        lastComputationStatus[lastResolution] = updateStatus;
      }
      finally
      {
        // Flags are committed only while _updateResultValid is still set, and the flag is cleared
        // so later commits require a new Update; statuses, timings, stopwatch and serial numbers
        // are always written back.
        lock (_lockObject)
        {
          if (_updateResultValid)
          {
            _upToDate = upToDate;
            _inputsUpToDate = inputsUpToDate;
            _updateResultValid = false;
          }

          _lastResolution = lastResolution;
          _lastComputationStatus = lastComputationStatus;
          _stopwatch = stopwatch;
          _updateTimes = updateTimes;
          _serialNumbers = serialNumbers;

          // With no recorded status for the last resolution the result is Failed.
          if (_lastResolution == null || !_lastComputationStatus.ContainsKey(_lastResolution))
          {
            resultStatus = StatusCode.Failed;
          }
          else
          {
            resultStatus = _lastComputationStatus[_lastResolution];
          }
        }
      }
      return resultStatus;
    }

    /// <summary>
    /// Returns estimate for how long the derived state will take to update.
    /// </summary>
    public virtual double GetEstimatedUpdateTime(Resolution resolution)
    {
      // An up-to-date result costs 0; otherwise the estimate is the average of the stored timings
      // plus the input estimate when inputs are stale, e.g. an average of 1500 ms plus 500 ms for
      // inputs gives 2000.
      lock (_lockObject)
      {
        Resolution computedResolution = TranslateUpdateResolution(resolution);
        if (_upToDate[computedResolution])
        {
          return 0;
        }
        double totalTimeMs = _updateTimes[computedResolution].Average;
        if (!_inputsUpToDate[resolution])
        {
          totalTimeMs += GetInputEstimatedUpdateTime(resolution);
        }
        return totalTimeMs;
      }
    }

    /// <summary>
    /// For single-resolution states a missing entry counts as needing an update; other types
    /// compare the requested resolution with HighestUpToDateResolution, which is Resolution.Null
    /// when nothing is current.
    /// </summary>
    public virtual bool DoesResolutionNeedUpdate(Resolution resolution)
    {
      lock (_lockObject)
      {
        bool upToDate;
        switch (_updateType)
        {
          case UpdateType.SingleResolutionOnly:
            bool couldGet = _upToDate.TryGetValue(resolution, out upToDate);
            if (!couldGet)
            {
              return true;
            }
            return !upToDate;
          default:
            return HighestUpToDateResolution < resolution;
        }
      }
    }

    /// <summary>
    /// No lock is taken because the valid set is readonly and immutable after construction.
    /// </summary>
    public IEnumerable<Resolution> GetResolutionEnumerator(bool lowestResolutionFirst)
    {
      if (lowestResolutionFirst)
      {
        return _validResolutions.OrderBy(resolution => resolution);
      }
      return _validResolutions.OrderByDescending(resolution => resolution);
    }

    /// <summary>
    /// The lookup follows the translation, so asking for a resolution that is served by another
    /// returns that resolution's serial number; a resolution TranslateUpdateResolution cannot map
    /// throws there before this check.
    /// </summary>
    public long SerialNumberForResolution(Resolution resolution)
    {
      lock (_lockObject)
      {
        Resolution computedResolution = TranslateUpdateResolution(resolution);
        long serialNumber;
        if (_serialNumbers.TryGetValue(computedResolution, out serialNumber))
        {
          return serialNumber;
        }
        throw new InvalidOperationException("Resolution is not valid for this state");
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    #endregion

    #region protected methods
    protected abstract StatusCode DoUpdate(IAborter aborter, Resolution resolution, bool freshStart, bool inputsValid);

    #endregion

    #region public properties
    public UpdateType UpdateType
    {
      get { return _updateType; }
    }

    public Resolution DefaultResolution
    {
      get { return _defaultResolution; }
    }

    /// <summary>
    /// Reports the serial number of the default resolution only.
    /// </summary>
    public long SerialNumber
    {
      get
      {
        lock (_lockObject)
        {
          return _serialNumbers[_defaultResolution];
        }
      }
    }
    #endregion

    #region protected properties
    /// <summary>
    /// The Dirty notification is raised only when there was something to invalidate: a pending
    /// update commit, any current input flag, or a state with no inputs at all. It is raised
    /// outside the lock so handlers cannot run while it is held.
    /// </summary>
    protected sealed override void OnInputChanged()
    {
      bool raiseEvent = false;
      lock (_lockObject)
      {
        raiseEvent = _updateResultValid || _inputsUpToDate.Any(i => i.Value) || !Inputs.Any();
        MarkAllResolutionsOutOfDate();
        _updateResultValid = false;
      }
      if (raiseEvent)
      {
        PropertyChanged.RaiseEvent(this, new PropertyChangedEventArgs(NotifyProperty.Dirty));
      }
    }

    /// <summary>
    /// Throws InvalidOperationException when no valid resolution can serve the request, so callers
    /// such as GetEstimatedUpdateTime propagate that exception.
    /// </summary>
    protected virtual Resolution TranslateUpdateResolution(Resolution requestedResolution)
    {
      lock (_lockObject)
      {
        switch (_updateType)
        {
          case UpdateType.SingleResolutionOnly:
            return _defaultResolution;
          case UpdateType.ValidAtExactResolutionOrHigher:
            // Walking Resolution.Resolutions in order, a valid resolution greater than the
            // requested one is used only if its result is already current; reaching the requested
            // resolution itself returns it if valid.
            foreach (Resolution resolution in Resolution.Resolutions)
            {
              if (_validResolutions.Contains(resolution))
              {
                if (resolution > requestedResolution)
                {
                  if (_upToDate[resolution])
                  {
                    return resolution;
                  }
                  continue;
                }
                if (resolution == requestedResolution)
                {
                  return requestedResolution;
                }
              }
            }
            // If nothing current was found and the requested resolution is not valid, the first
            // valid resolution at or above it in the set's enumeration order is computed instead.
            foreach (Resolution resolution in _validResolutions)
            {
              if (resolution >= requestedResolution)
              {
                return resolution;
              }
            }
            break;
          case UpdateType.ValidOnlyAtExactResolution:
            if (_validResolutions.Contains(requestedResolution))
            {
              return requestedResolution;
            }
            break;
        }
        throw new InvalidOperationException("Requested resolution is not available");
      }
    }

    /// <summary>
    /// Returns the first resolution in Resolution.Resolutions order whose result is current, or
    /// Resolution.Null when none is.
    /// </summary>
    protected Resolution HighestUpToDateResolution
    {
      get
      {
        lock (_lockObject)
        {
          foreach (Resolution resolution in Resolution.Resolutions)
          {
            if (_upToDate.ContainsKey(resolution) && _upToDate[resolution])
            {
              return resolution;
            }
          }
          return Resolution.Null;
        }
      }
    }
    #endregion

    #region private methods
    private void MarkAllResolutionsOutOfDate()
    {
      lock (_lockObject)
      {
        foreach (Resolution resolution in Resolution.Resolutions)
        {
          // Input flags exist for every resolution, but result flags only for valid ones, hence
          // the key check.
          _inputsUpToDate[resolution] = false;
          if (_upToDate.ContainsKey(resolution))
          {
            _upToDate[resolution] = false;
          }
        }
      }
    }

    #endregion

    #region private fields
    /// <summary>
    /// Number of timing samples kept per resolution for the update-time average.
    /// </summary>
    private const int _MaxSamples = 3;
    private readonly UpdateType _updateType;
    private readonly Resolution _defaultResolution;
    private readonly ImmutableSet<Resolution> _validResolutions;

    private Dictionary<Resolution, Boolean> _upToDate = new Dictionary<Resolution, bool>();
    private ImmutableDictionary<Resolution, OutlierStatistics> _updateTimes = new ImmutableDictionary<Resolution, OutlierStatistics>();
    private Dictionary<Resolution, StatusCode> _lastComputationStatus = new Dictionary<Resolution, StatusCode>();
    private Dictionary<Resolution, long> _serialNumbers = new Dictionary<Resolution, long>();
    private Resolution _lastResolution;
    private Dictionary<Resolution, bool> _inputsUpToDate = new Dictionary<Resolution, bool>();
    private Stopwatch _stopwatch = new Stopwatch();
    /// <summary>
    /// Set at the start of Update and cleared by OnInputChanged, by an InvalidDerivedStateException
    /// from DoUpdate and after each commit, so it is true only while an update's flags may still be
    /// written back.
    /// </summary>
    private bool _updateResultValid;
    private object _lockObject = new object();

    /// <summary>
    /// Same value as the initial timing guess used in the constructor.
    /// </summary>
    protected const int DefaultUpdateTimeInMs = 20000;
    #endregion

  }
}
