using System;
using log4net;

namespace Valvaren.Hrs.Framework.Services {
  /// <summary>
  /// Stores state on segmentation.  If this object is put into our Prism/Spring container then it is
  /// shared by all services, ViewModels and Views via dependency injection.  If some component changes
  /// the segmentation state then other components can update based on those state changes.
  /// </summary>
  public class VolumeSegmentationState : VolumeServiceStateBase {
    /// <summary>
    /// One state object per domain, so body and bone status change and notify independently.
    /// </summary>
    private readonly IReadWriteState<SegmentationStatus> _bodyDomainStatus;
    private readonly IReadWriteState<SegmentationStatus> _boneDomainStatus;

    /// <summary>
    /// Shared by all instances; it only logs status transitions.
    /// </summary>
    static readonly ILog _Log = LogManager.GetLogger(typeof(VolumeSegmentationState));


    /// <summary>
    /// Each state is registered under its own method id, so listeners can tell which domain
    /// changed.
    /// </summary>
    public VolumeSegmentationState() {
      _bodyDomainStatus = new ThreadSafeReadWriteState<SegmentationStatus>();
      NotifyWhenStateChanges(VolumeSegmentationStateMethodIds.BodyDomainStatus, _bodyDomainStatus);

      _boneDomainStatus = new ThreadSafeReadWriteState<SegmentationStatus>();
      NotifyWhenStateChanges(VolumeSegmentationStateMethodIds.BoneDomainStatus, _boneDomainStatus);
    }



    /// <summary>
    /// Logs only when the value differs, but always assigns, so an equal value is still written to
    /// the state. An unsupported domain throws NotSupportedException before anything is read or
    /// written.
    /// </summary>
    public void SetSegmentationStatus(Domain domain, SegmentationStatus value) {
      IReadWriteState<SegmentationStatus> state = GetStatusState(domain);
      SegmentationStatus oldValue = state.Value;
      if (value != oldValue) {
        _Log.InfoFormat("Segmentation Status Change: Domain= {0}, SegmentationStatus= {1}", domain, value);
      }
      state.Value = value;
    }

    #region "Accessors to state"
    public IReadWriteState<SegmentationStatus> BodyDomainStatus {
      get { return _bodyDomainStatus; }
    }

    public IReadWriteState<SegmentationStatus> BoneDomainStatus {
      get { return _boneDomainStatus; }
    }
    #endregion


    #region "Helper methods"
    /// <summary>
    /// Domain.NotBody is kept in the body status and Domain.Bone in the bone status. Any other
    /// domain value throws.
    /// </summary>
    private IReadWriteState<SegmentationStatus> GetStatusState(Domain domain) {
      switch (domain) {
        case Domain.NotBody:
          return BodyDomainStatus;
        case Domain.Bone:
          return BoneDomainStatus;
        default:
          throw new NotSupportedException();
      }
    }
    #endregion
  }
}
