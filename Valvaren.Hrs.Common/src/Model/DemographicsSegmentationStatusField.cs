/*
 * Turns a segmentation status and an anatomical region into one localized status line. Both states
 * are registered as inputs. `DoComputation` maps the status to a localized phrase; only the
 * Completed status also uses the region to choose the phrase. The chosen phrase is then wrapped in
 * `SegmentationStatusFormat`.
 */
using System;
using System.Globalization;
using System.Text;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Model
{
  public class DemographicsSegmentationStatusField : SimpleDerivedStateCache<string>
  {
    public DemographicsSegmentationStatusField(IReadOnlyState<SegmentationStatus> segmentationStatus, IReadOnlyState<AnatomicalRegion> anatomicalRegion)
    {
      // Null checks are done through `PreconditionHelper` before any state is stored.
      PreconditionHelper.CheckNotNull(segmentationStatus, "segmentationStatus");
      PreconditionHelper.CheckNotNull(anatomicalRegion, "anatomicalRegion");

      _segmentationStatus = segmentationStatus;
      _anatomicalRegion = anatomicalRegion;

      // Both states are registered, so a change to either one feeds a new computation, even though
      // the region is used only for Completed.
      AcceptInput("SegmentationStatus", _segmentationStatus);
      AcceptInput("AnatomicalRegion", _anatomicalRegion);
    }

    protected override String DoComputation()
    {
      var displayText = new StringBuilder();
      string status = string.Empty;

      switch (_segmentationStatus.Value)
      {
        case SegmentationStatus.None:
          status = Localized.SegmentationStatusNone;
          break;
        case SegmentationStatus.NotCompleted:
          status = Localized.SegmentationStatusNotCompleted;
          break;
        case SegmentationStatus.Started:
          status = Localized.SegmentationStatusStarted;
          break;
        case SegmentationStatus.Completed:
          // The region is read only when the status is Completed, so an unsupported region has no
          // effect for other statuses.
          switch (_anatomicalRegion.Value)
          {
            case AnatomicalRegion.Thorax:
              status = Localized.SegmentationStatusPerformedThorax;
              break;
            case AnatomicalRegion.Abdomen:
              status = Localized.SegmentationStatusPerformedAbdomen;
              break;
            case AnatomicalRegion.Thighs:
              status = Localized.SegmentationStatusPeformedThighs;
              break;
            case AnatomicalRegion.All:
              status = Localized.SegmentationStatusPerformedAll;
              break;
            default:
              // A region not listed above throws `NotSupportedException` during computation, not
              // during construction.
              throw new NotSupportedException("Anatomical region not supported");
          }
          break;
        default:
          // Any status value not listed throws `NotSupportedException` during computation.
          throw new NotSupportedException("Segmentation status not supported");
      }
      // Every supported path ends with a non-empty phrase wrapped in the same outer format.
      displayText.AppendFormat(CultureInfo.CurrentUICulture, Localized.SegmentationStatusFormat, status);
      return displayText.ToString();
    }

    private readonly IReadOnlyState<SegmentationStatus> _segmentationStatus;
    private readonly IReadOnlyState<AnatomicalRegion> _anatomicalRegion;
  }
}
