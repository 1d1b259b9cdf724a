using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Valvaren.Hrs.Common.Mathematics;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Model
{
  /// <summary>
  /// Shows how far the view has scrolled through a sequence of scroll positions, and the total
  /// span, in millimetres.
  /// </summary>
  public class DemographicsLocationField : SimpleDerivedStateCache<string>
  {
    public DemographicsLocationField(IReadOnlyState<Vector3> intersectionPoint, IReadOnlyState<ImmutableCollection<Vector3>> scrollPositions)
    {
      if (intersectionPoint == null)
      {
        throw new ArgumentNullException("intersectionPoint");
      }
      if (scrollPositions == null)
      {
        throw new ArgumentNullException("scrollPositions");
      }

      _intersectionPoint = intersectionPoint;
      _scrollPositions = scrollPositions;

      AcceptInput("IntersectionPoint", _intersectionPoint);
      AcceptInput("ScrollPositions", _scrollPositions);
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Because of the customization which will be changed in future.")]
    protected override String DoComputation()
    {
      var displayText = new StringBuilder();

      // The formatting is needed when this is the input of the Demographics Cache
      // Hard coding it here rather than in the Cache to avoid having additional cache 
      // for a simple text formatting thus also preventing an additional cache update.
      Vector3 intersectionPoint = _intersectionPoint.Value;
      ImmutableCollection<Vector3> scrollPositions = _scrollPositions.Value;
      // A null or empty list of positions falls through to the not-applicable text. Setting
      // distanceRemaining to -1 makes the range check below fail.
      bool computeLocationData = scrollPositions != null && scrollPositions.Count > 0;
      // Distance is measured from the first scroll position, not the nearest one. For example,
      // with positions at 0, 10 and 20 mm along one axis and the point at 5 mm, this gives 5 of
      // 20.
      double distanceRemaining = computeLocationData ? intersectionPoint.Distance(scrollPositions[0]) : -1;
      double distanceTravelled = computeLocationData ? scrollPositions[scrollPositions.Count - 1].Distance(scrollPositions[0]) : 0;
      // The point must lie strictly inside the span, allowing a single-precision tolerance. A
      // point at either end, or a span of zero with a single position, shows not-applicable
      // indicators.
      if (Helpers.IsGreaterThan(distanceRemaining, 0, Helpers.SingleEpsilon) && Helpers.IsLessThan(distanceRemaining, distanceTravelled, Helpers.SingleEpsilon))
      {
        displayText.AppendFormat(CultureInfo.CurrentUICulture,
                        Localized.LocationFormat, distanceRemaining, distanceTravelled, Localized.DistanceUnitsMm);
      }
      else
      {
        // There's no change in the scrollability. So print the LocationFormat with not applicable indicators.
        displayText.AppendFormat(CultureInfo.CurrentUICulture, 
                                 Localized.LocationFormat, Localized.NotApplicableIndicator, Localized.NotApplicableIndicator, Localized.DistanceUnitsMm);
      }
      return displayText.ToString();
    }

    private IReadOnlyState<Vector3> _intersectionPoint;
    private IReadOnlyState<ImmutableCollection<Vector3>> _scrollPositions;
  }
}
