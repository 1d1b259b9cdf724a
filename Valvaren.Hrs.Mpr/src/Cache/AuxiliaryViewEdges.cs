using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.Cache
{
  public class DerivedAnatomyViewEdge : SimpleDerivedStateCache<ViewEdge>
  {
    public DerivedAnatomyViewEdge(IReadOnlyState<Vector2> anatomyDirectionVector)
    {
      _anatomyDirectionVector = PreconditionHelper.CheckNotNull(anatomyDirectionVector, nameof(anatomyDirectionVector));
      AcceptInput("AnatomyDirectionVector", _anatomyDirectionVector);
    }

    protected override bool TryDoComputation(out ViewEdge value)
    {
      Vector2 anatomyDirectionVector = _anatomyDirectionVector.Value;
      // A near-zero direction has no angle, so Top is only a placeholder and false marks the value
      // invalid.
      if (anatomyDirectionVector.Magnitude() < Helpers.SingleEpsilon)
      {
        value = ViewEdge.Top;
        return false;
      }

      double theta = anatomyDirectionVector.PolarAngle();

      // The four quadrants are centred on the axes, and the edge is the one whose
      // NormalizedDirectionForViewEdge is nearest. PolarAngle negates y, which grows downward in
      // the view, so theta 0 gives Right, pi/2 gives Top, -pi/2 gives Bottom, and pi gives Left.
      // Exactly plus or minus pi/4 goes to Right, and exactly plus or minus 3pi/4 goes to Left.
      value = -3 * System.Math.PI / 4 < theta && theta < -System.Math.PI / 4
        ? ViewEdge.Bottom
        : -System.Math.PI / 4 <= theta && theta <= System.Math.PI / 4
        ? ViewEdge.Right
        : System.Math.PI / 4 < theta && theta < 3 * System.Math.PI / 4
        ? ViewEdge.Top
        : ViewEdge.Left;
      return true;
    }

    private readonly IReadOnlyState<Vector2> _anatomyDirectionVector;
  }

  public class AnteriorViewEdge : DerivedAnatomyViewEdge
  {
    /// <summary>
    /// The patient direction goes through the rotation part only, so translation has no effect.
    /// Dropping z keeps the in-plane part for the edge choice.
    /// </summary>
    public AnteriorViewEdge(IReadOnlyState<Matrix44> patientToView)
            : base(patientToView.Derived(transform => (Vector2)transform.Transform33(_PosteriorToAnteriorInPatient)))
    {
    }

    private static readonly Vector3 _PosteriorToAnteriorInPatient = PlaneOrientation.AnteriorOrientation.Transform33(new Vector3(0.0, 0.0, 1.0));
  }

  public static class AxillaViewEdge
  {
    /// <summary>
    /// Creates an invalidating read-only state for the view edge facing the axilla of the detected laterality.
    /// </summary>
    /// <param name="lateralityState">The detected laterality of the image.</param>
    /// <param name="patientToViewState">A read-only state containing the transform from patient space to view space.</param>
    /// <returns>An invalidating read-only state for the view edge facing the axilla.</returns>
    public static IInvalidatingReadOnlyState<ViewEdge> Create(IReadOnlyState<Laterality> lateralityState, IReadOnlyState<Matrix44> patientToViewState)
    {
      // Any laterality other than Left or Right makes the state invalid instead of choosing an
      // edge.
      IDerivedState<Vector3> leftAxillaInPatient = lateralityState
        .InvalidWhen(laterality => laterality != Laterality.Left && laterality != Laterality.Right)
        .Derived(laterality => laterality == Laterality.Left ? _LeftSuperiorDirection : _RightAxillaDirection);
      IDerivedState<Vector2> leftAxillaInView = patientToViewState.Transform33(leftAxillaInPatient).Derived(v => (Vector2)v);
      return new DerivedAnatomyViewEdge(leftAxillaInView);
    }

    /// <summary>
    /// The left direction mixes +x and +z at equal weight. The right one mirrors x, so it is (-1,
    /// 0, 1) normalised.
    /// </summary>
    private static readonly Vector3 _LeftSuperiorDirection = new Vector3(1.0, 0.0, 1.0).Normalize();
    private static readonly Vector3 _RightAxillaDirection = new Vector3(-1.0, 0.0, 1.0).Normalize();
  }

  public  class DerivedBackToBackImageSpaceOffset : SimpleDerivedStateCache<Vector2>
  {
    public DerivedBackToBackImageSpaceOffset(IReadOnlyState<Size2> volumeImageSizeInImageSpace, IReadOnlyState<Size2> viewSizeInImageSpaceState, IReadOnlyState<ViewEdge> posteriorViewEdgeState)
    {
      _volumeImageSizeInImageSpace = PreconditionHelper.CheckNotNull(volumeImageSizeInImageSpace, nameof(volumeImageSizeInImageSpace));
      _viewSizeInImageSpaceState = PreconditionHelper.CheckNotNull(viewSizeInImageSpaceState, nameof(viewSizeInImageSpaceState));
      _posteriorViewEdgeState = PreconditionHelper.CheckNotNull(posteriorViewEdgeState, nameof(posteriorViewEdgeState));

      AcceptInput("VolumeImageSizeInPatientMmState", _volumeImageSizeInImageSpace);
      AcceptInput("ViewSizeInPatientMmState", _viewSizeInImageSpaceState);
      AcceptInput("PosteriorViewEdgeState", _posteriorViewEdgeState);
    }

    /// <summary>
    /// This moves the image toward the posterior edge so it sits flush against that edge. For
    /// example, a view 300 wide and an image 200 wide across that edge give half difference 50, and
    /// the offset is 50 units toward the posterior edge. When the image is larger than the view,
    /// the sign flips.
    /// </summary>
    protected override Vector2 DoComputation()
    {
      ViewEdge posteriorEdge = _posteriorViewEdgeState.Value;
      double volumeImagePerpendicularDimensionInImageSpace = ViewEdgeHelpers.DimensionPerpendicularToEdge(posteriorEdge, _volumeImageSizeInImageSpace.Value);
      double viewImagePerpendicularDimensionInImageSpace = ViewEdgeHelpers.DimensionPerpendicularToEdge(posteriorEdge, _viewSizeInImageSpaceState.Value);

      double halfLengthDifference = (viewImagePerpendicularDimensionInImageSpace - volumeImagePerpendicularDimensionInImageSpace) / 2.0;
      Vector2 offsetDirection = ViewEdgeHelpers.NormalizedDirectionForViewEdge(posteriorEdge);
      return offsetDirection.ScalarMultiply(halfLengthDifference).Negate();
    }

    private readonly IReadOnlyState<Size2> _volumeImageSizeInImageSpace;
    private readonly IReadOnlyState<Size2> _viewSizeInImageSpaceState;
    private readonly IReadOnlyState<ViewEdge> _posteriorViewEdgeState;
  }
}
