/*
 * Derives where to draw a scale bar along one edge of a view from six observed states, as a cache
 * whose value is computed from them. The constructor stores each state and registers it through
 * AcceptInput under a name. DoComputation reads every input, then returns an empty
 * ScaleIndicatorInformation if the overlay is off or less than one 10-unit patient-space step
 * fits. Otherwise it picks a whole number of such steps, rounds it, converts it back to a view
 * length and centres the segment along the chosen edge, inset by a bar length.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Cache
{
    public class ScaleIndicator : SimpleDerivedStateCache<ScaleIndicatorInformation>
    {
        public ScaleIndicator(
            IReadOnlyState<ViewEdge> viewEdge,
            IReadOnlyState<bool> showScaleIndicatorOverlay,
            IReadOnlyState<Matrix44> patientToView,
            IReadOnlyState<Matrix44> viewToPatient,
            IReadOnlyState<IntegerSize2> viewSize,
            IReadOnlyState<double> pixelsPerMM)
        {
            PreconditionHelper.CheckNotNull(viewEdge, "viewEdge");
            PreconditionHelper.CheckNotNull(showScaleIndicatorOverlay, "showScaleIndicatorOverlay");
            PreconditionHelper.CheckNotNull(patientToView, "patientToView");
            PreconditionHelper.CheckNotNull(viewToPatient, "viewToPatient");
            PreconditionHelper.CheckNotNull(viewToPatient, "viewSize");
            PreconditionHelper.CheckNotNull(pixelsPerMM, "pixelsPerMM");

            _viewEdge = viewEdge;
            _showScaleIndicatorOverlay = showScaleIndicatorOverlay;
            _patientToView = patientToView;
            _viewToPatient = viewToPatient;
            _viewSize = viewSize;
            _pixelsPerMM = pixelsPerMM;
            AcceptInput("ViewEdge", viewEdge);
            AcceptInput("ShowScaleIndicatorOverlay", _showScaleIndicatorOverlay);
            AcceptInput("PatientToView", _patientToView);
            AcceptInput("ViewToPatient", _viewToPatient);
            AcceptInput("ViewSize", _viewSize);
            AcceptInput("PixelsPerMM", _pixelsPerMM);
        }

        protected override ScaleIndicatorInformation DoComputation()
        {
            var viewSize = _viewSize.Value;
            var patientToView = _patientToView.Value;
            var viewToPatient = _viewToPatient.Value;
            var viewEdge = _viewEdge.Value;
            var pixelsPerMM = _pixelsPerMM.Value;

            if (!_showScaleIndicatorOverlay.Value)
            {
                return new ScaleIndicatorInformation();
            }

            // Builds a horizontal line from the origin of length viewSize.Width * pixelsPerMM and
            // passes it through AdjustLineLengthForCrosshairLength with CrosshairLength.Short;
            // only the resulting length is used below.
            var r = IntersectionLineHelpers.AdjustLineLengthForCrosshairLength(new Line2(new Vector2(0, 0), new Vector2(viewSize.Width * pixelsPerMM, 0)), CrosshairLength.Short, pixelsPerMM);

            // The length is truncated and padded by 12 on each side, e.g. 15.7 becomes 15 and then
            // 39; barLength is both the inset from the edge and part of the space limit.
            var barLength0 = (int)r.Length;
            var barLength = barLength0 + 2 * 12;

            double space = 0;
            double distance = 0;
            // Space starts as half the view extent along the edge and distance as that extent
            // minus twice barLength; the smaller one is kept, e.g. height 512 with barLength 40
            // keeps 256, height 100 keeps 20.
            switch (viewEdge)
            {
                case ViewEdge.Left:
                case ViewEdge.Right:
                    space = viewSize.Height / 2.0;
                    distance = viewSize.Height - 2.0 * barLength;
                    break;

                case ViewEdge.Top:
                case ViewEdge.Bottom:
                    space = viewSize.Width / 2.0;
                    distance = viewSize.Width - 2.0 * barLength;
                    break;
            }

            if (distance < space)
            {
                space = distance;
            }

            // The available view length is mapped into patient space with Transform33 along x for
            // every edge, then divided by 10 and truncated to whole steps.
            var c = (int)(viewToPatient.Transform33(new Vector3(space, 0, 0)).Magnitude() / 10.0);
            // Counts above 4 are rounded down to the larger of the nearest multiples of 4 and 5,
            // e.g. 13 gives 12, 23 gives 20 and 27 gives 25.
            if (c > 4)
            {
                var c1 = c / 4 * 4;
                var c2 = c / 5 * 5;

                c = c2 > c1
                    ? c2
                    : c1;
            }
            else if (c < 1)
            {
                // Fewer than one step fits, so no bar is shown; counts from 1 to 4 are kept
                // unchanged.
                return new ScaleIndicatorInformation();
            }

            // The view length of one 10-unit step times the rounded count gives the bar length in
            // view units, e.g. 20 steps at 12.5 give 250.
            var lengthPerCM = patientToView.Transform33(new Vector3(10, 0, 0)).Magnitude();

            space = c * lengthPerCM;

            Vector2 start;
            Vector2 end;
            int dir;

            // Start is inset by barLength from the chosen edge and centred along it; dir is -1 for
            // Left and Top and 1 for Right and Bottom.
            switch (viewEdge)
            {
                case ViewEdge.Left:
                    start = new Vector2(barLength, (viewSize.Height - space) / 2.0);
                    end = start + new Vector2(0, space);
                    dir = -1;
                    break;
                case ViewEdge.Right:
                    start = new Vector2(viewSize.Width - barLength, (viewSize.Height - space) / 2.0);
                    end = start + new Vector2(0, space);
                    dir = 1;
                    break;
                case ViewEdge.Top:
                    start = new Vector2((viewSize.Width - space) / 2.0, barLength);
                    end = start + new Vector2(space, 0);
                    dir = -1;
                    break;

                case ViewEdge.Bottom:
                    start = new Vector2((viewSize.Width - space) / 2.0, viewSize.Height - barLength);
                    end = start + new Vector2(space, 0);
                    dir = 1;
                    break;

                // Any other edge value gives a zero-length segment at the origin and a dir of 0.
                default:
                    start = new Vector2();
                    end = new Vector2();
                    dir = 0;
                    break;
            }

            // The bar length is truncated to an int here, while start and end keep the fractional
            // positions.
            return new ScaleIndicatorInformation(start, end, (int)space, c, dir);
        }

        private readonly IReadOnlyState<bool> _showScaleIndicatorOverlay;

        private readonly IReadOnlyState<ViewEdge> _viewEdge;
        private readonly IReadOnlyState<Matrix44> _patientToView;
        private readonly IReadOnlyState<Matrix44> _viewToPatient;
        private readonly IReadOnlyState<IntegerSize2> _viewSize;
        private readonly IReadOnlyState<double> _pixelsPerMM;
    }
}
