using System.Collections.Generic;
using Ok.Rendering;

namespace Valvaren.Hrs.Framework.Services {
  /// <summary>
  /// Repository for volume segmentation domains and status.  If we put a class like this
  /// in a spring container it should act as an "application wide" repository that can
  /// store volume segmentation domains and status.
  /// </summary>
  public class VolumeSegmentationStateAndResults : VolumeSegmentationState, IVolumeAnalysisResults {
    // Store segmentation domains by domain.
    private readonly Dictionary<Domain, BitVolume> _domains;

    /// <summary>
    /// Guards only the dictionary. Status updates happen outside the lock.
    /// </summary>
    private readonly object _lockObject = new object();

    public VolumeSegmentationStateAndResults() {
      _domains = new Dictionary<Domain, BitVolume>();
    }


    /// <summary>
    /// Store segmentation domain and update status
    /// based on whether not the volume has results undefined
    /// </summary>
    /// <param name="domain">mask domain</param>
    /// <param name="value">null if results are undefined</param>
    public void SetDomain(Domain domain, BitVolume value) {
      // A null value is stored as an entry too, so TryGetValue still returns true for it, with a
      // null volume.
      lock (_lockObject) {
        _domains[domain] = value;
      }

      // Null means the results are undefined, so the status goes back to None. Any volume counts
      // as Completed.
      if (value == null)
        SetSegmentationStatus(domain, SegmentationStatus.None);
      else
        SetSegmentationStatus(domain, SegmentationStatus.Completed);
    }


    /// <summary>
    /// Retrieve segmentation domain for passed domain key.
    /// </summary>
    /// <param name="key">mask domain</param>
    /// <param name="value">segmentation domain - null if not found</param>
    /// <returns>true - found domain, false - did not find domain for passed key</returns>
    public bool TryGetValue(Domain key, out BitVolume value) {
      // Returns false and a null value when the key was never set or has been invalidated.
      lock (_lockObject) {
        return _domains.TryGetValue(key, out value);
      }
    }


    /// <summary>
    /// Remove specified domains and update status to indicate
    /// that the segmentation has never been done.
    /// </summary>
    /// <param name="domains">list of domains we want to invalidate/clear</param>
    public void Invalidate(IEnumerable<Domain> domains) {
      // Removing a domain that is not present does nothing, so duplicates or unknown domains are
      // harmless here.
      lock (_lockObject) {
        foreach (Domain domain in domains) {
          _domains.Remove(domain);
        }
      }

      // The sequence is enumerated a second time, so the caller should pass one that yields the
      // same domains on every pass.
      foreach (Domain domain in domains) {
        SetSegmentationStatus(domain, SegmentationStatus.None);
      }
    }
  }
}
