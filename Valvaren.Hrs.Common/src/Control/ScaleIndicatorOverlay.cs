/*
 * Draws a scale bar in view space, with a main line, evenly spaced ticks and a length label placed
 * along the edge chosen by the viewEdge state. A ScaleIndicator state built in the constructor
 * works out the bar's endpoints, lengths and tick direction from the edge, visibility, transforms,
 * view size and pixel density. TryDoComputation reads that result and turns it into a single draw
 * list. When the computed information is invalid it produces an empty collection, and every path
 * reports success.
 */
using AnnotationMeasurementUnits = Valvaren.Hrs.Configuration.AnnotationMeasurementUnits;
using System.Collections.Generic;
using System.Globalization;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.MathUtils;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Presentation;

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    /// Draws the Scale Indicator Overlay in the selected corner on the currently focused view.
    /// </summary>
    public class ScaleIndicatorOverlay : Overlay
    {

        /// <summary>
        /// Hold the scale indicator information.
        /// </summary>
        private readonly IReadOnlyState<ScaleIndicatorInformation> _scaleIndicatorInformation;

        private readonly IReadOnlyState<Matrix44> _patientToView;

        private readonly IReadOnlyState<ViewEdge> _viewEdge;

        private readonly IReadOnlyState<AnnotationMeasurementUnits> _measurementUnits;

        private readonly IReadOnlyState<ITextExtents> _textExtents;

        public ScaleIndicatorOverlay(
            IReadOnlyState<ViewEdge> viewEdge,
            IReadOnlyState<bool> showScaleIndicatorOverlay,
            IReadOnlyState<Matrix44> patientToView,
            IReadOnlyState<Matrix44> viewToPatient,
            IReadOnlyState<AnnotationMeasurementUnits> measurementUnits,
            IReadOnlyState<double> pixelsPerMM,
            IReadOnlyState<ITextExtents> textExtents)
        {
            PreconditionHelper.CheckNotNull(viewEdge, "viewEdge");
            PreconditionHelper.CheckNotNull(showScaleIndicatorOverlay, "showScaleIndicatorOverlay");
            PreconditionHelper.CheckNotNull(patientToView, "patientToView");
            PreconditionHelper.CheckNotNull(viewToPatient, "viewToPatient");
            PreconditionHelper.CheckNotNull(measurementUnits, "measurementUnits");
            PreconditionHelper.CheckNotNull(pixelsPerMM, "pixelsPerMM");
            PreconditionHelper.CheckNotNull(textExtents, "textExtents");

            // The base Overlay's ViewSize feeds the layout; showScaleIndicatorOverlay,
            // viewToPatient and pixelsPerMM are used only by this derived state.
            _scaleIndicatorInformation = new ScaleIndicator(
                viewEdge, showScaleIndicatorOverlay,
                patientToView,
                viewToPatient,
                ViewSize,
                pixelsPerMM);

            _viewEdge = viewEdge;
            _patientToView = patientToView;
            _measurementUnits = measurementUnits;

            _textExtents = textExtents;

            // The derived state is registered alongside the direct inputs that TryDoComputation
            // reads.
            AcceptInput("ScaleIndicatorInformation", _scaleIndicatorInformation);
            AcceptInput("ViewEdge", _viewEdge);
            AcceptInput("PatientToView", _patientToView);
            AcceptInput("MeasurementUnits", _measurementUnits);
            AcceptInput("TextExtents", _textExtents);
        }


        protected override bool TryDoComputation(
            IAborter aborter, Framework.Primitives.Resolution resolution, bool freshStart,
            out ImmutableCollection<IDrawList> value)
        {
            ScaleIndicatorInformation scaleIndicatorInformation = _scaleIndicatorInformation.Value;

            // if not valid return empty
            if (!scaleIndicatorInformation.IsValid)
            {
                // An invalid indicator yields an empty collection and true, so nothing is drawn
                // and the computation does not fail.
                value = ImmutableCollection<IDrawList>.Empty;
                return true;
            }

            // Tick spacing comes from this transform: a 10-unit patient vector along X is mapped
            // by Transform33 and its magnitude taken, so a rotated view does not change the
            // spacing.
            Matrix44 patientToView = _patientToView.Value;
            ViewEdge viewEdge = _viewEdge.Value;

            // figure out the distance between 2 ticks
            double viewSpace = patientToView.Transform33(new Vector3(10, 0, 0)).Magnitude();

            // the list of lists to draw.
            List<IDrawList> drawlists = new List<IDrawList>();

            // create our new draw list
            DrawList drawList = new DrawList("ScaleIndicatorOverlay", Emphasis.Title);
            // Only one draw list is created, drawn with title emphasis.
            drawlists.Add(drawList);

            Vector2 lineStart = scaleIndicatorInformation.Start;
            Vector2 lineEnd = scaleIndicatorInformation.End;


            // text to draw
            string unit = Localized.DistanceUnitsCm;
            // The length starts in centimetres with the cm label. Mm multiplies it by ten, so 5 cm
            // becomes 50, and any other unit value keeps the centimetre figure and label.
            int lengthOfScaleIndicator = scaleIndicatorInformation.LengthInCentimeters;

            switch (_measurementUnits.Value)
            {
                case AnnotationMeasurementUnits.Mm:
                    lengthOfScaleIndicator = lengthOfScaleIndicator * 10;
                    unit = Localized.DistanceUnitsMm;
                    break;
                case AnnotationMeasurementUnits.Cm:
                    break;
            }

            // use the current UI culture format provider to convert to a string
            string text = lengthOfScaleIndicator.ToString(CultureInfo.CurrentUICulture);

            // Calculate the size of the text in arbitrary units. 
            // We'll use this to center the text on the ScaleIndicator.
            ITextExtents textExtents = _textExtents.Value;
            // Measured before the unit is appended, so centring uses only the number's width and
            // not the full label.
            Size2 scaleIndicatorTextSize =
                textExtents.GetArbitraryTextExtents(HrsFontInfos.Default, text);

            text = text + " " + unit;

            // lengthInCm drives the tick count, and lengthInPixel is used only to place the
            // Top/Bottom label.
            int direction = scaleIndicatorInformation.TickDirection;
            int lengthInPixel = scaleIndicatorInformation.LengthInPixels;
            int lengthInCm = scaleIndicatorInformation.LengthInCentimeters;

            // main line
            drawList.Add(new Line(lineStart, lineEnd, HrsPens.DefaultText));

            // Left/Right bars run vertically and Top/Bottom bars horizontally; any other edge
            // value draws just the main line, with no ticks or label.
            switch (viewEdge)
            {
                // For a vertical bar, ticks step along Y from lineStart. The label sits above
                // lineStart, centred on it by half the number's width, shifted 3 more left on the
                // Left edge and raised by its height plus 2.
                case ViewEdge.Left:
                case ViewEdge.Right:
                    // Each tick starts one unit off the line in the tick direction and extends
                    // three units further. The loop draws lengthInCm + 1 ticks so both ends are
                    // marked: 5 cm gives 6 ticks at Y offsets 0 to 5 × viewSpace.
                    Vector2 offset = new Vector2(3 * direction, 0);

                    // draw ticks
                    for (int i = 0; i < lengthInCm + 1; i++)
                    {
                        // each part of the scale indicator line
                        Vector2 currentLineStart = lineStart + new Vector2(direction, i * viewSpace);
                        Vector2 currentLineEnd = currentLineStart + offset;

                        drawList.Add(new Line(currentLineStart, currentLineEnd, HrsPens.DefaultText));
                    }

                    // add the text
                    drawList.Add(
                        new UnjustifiedText(lineStart -
                                            new Vector2(
                                                scaleIndicatorTextSize.Width / 2 +
                                                (viewEdge == ViewEdge.Left ? 3 : 0),
                                                scaleIndicatorTextSize.Height + 2),
                            HrsFontInfos.Default, HrsBrushes.DefaultText, text));

                   
                    break;
                case ViewEdge.Top:
                case ViewEdge.Bottom:
                    // The same tick layout turned sideways: ticks step along X and are offset in Y
                    // by direction.
                    offset = new Vector2(0, 3 * direction);

                    // draw ticks
                    for (int i = 0; i < lengthInCm + 1; i++)
                    {
                        // each part of the scale indicator line
                        Vector2 currentLineStart = lineStart + new Vector2(i * viewSpace, direction);
                        Vector2 currentLineEnd = currentLineStart + offset;

                        drawList.Add(new Line(currentLineStart, currentLineEnd, HrsPens.DefaultText));
                    }

                    // add the text
                    double height = scaleIndicatorTextSize.Height / 2;

                    // get the text to be a little closer if the line is on the bottom of the image
                    double tickDirection = 1;

                    // The label starts 3 units past the bar's pixel length and is centred
                    // vertically on the line by half the text height, then nudged by direction.
                    // tickDirection is fixed at 1, so the nudge is one unit toward the tick side.
                    drawList.Add(new UnjustifiedText(lineStart +
                                                     new Vector2(lengthInPixel + 3,
                                                         -height + direction * tickDirection),
                        HrsFontInfos.Default, HrsBrushes.DefaultText, text));
                    break;
            }


            // The single draw list is wrapped in an immutable collection as the overlay's result.
            value = new ImmutableCollection<IDrawList>(drawlists);
            return true;
        }

    }
}
