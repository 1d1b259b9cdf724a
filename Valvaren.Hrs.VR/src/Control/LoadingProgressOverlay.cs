using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Threading;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.VR.Control
{
    /// <summary>
    /// A spinning indicator whose purpose is to inform the user that an operation
    /// is which could possibly take a considerable amount of time to process is under way.
    /// </summary>
    public class LoadingProgressOverlay : Overlay
    {
        /// <summary>
        /// Must match the length of _IndicatorPens, since GetPen indexes that array modulo this
        /// count.
        /// </summary>
        private const int _NumberOfIndicators = 12;

        // Lines surround a circle indicator which spins. In this vector,
        // measured in world units, we store the lengths and direction
        // the lines will assume.
        private static Vector3 _LineDirection = new Vector3(0, -30, 0);

        // Pens which represent each line in the progress indicator,
        // in the order the indicators are drawn.
        private static readonly Pen[] _IndicatorPens = new[]
            {
                HrsPens.ProgressIndicatorHighlighted1,
                HrsPens.ProgressIndicatorHighlighted2,
                HrsPens.ProgressIndicatorHighlighted3,
                HrsPens.ProgressIndicatorHighlighted4,
                HrsPens.ProgressIndicatorNormal,
                HrsPens.ProgressIndicatorNormal,
                HrsPens.ProgressIndicatorNormal,
                HrsPens.ProgressIndicatorNormal,
                HrsPens.ProgressIndicatorNormal,
                HrsPens.ProgressIndicatorNormal,
                HrsPens.ProgressIndicatorNormal,
                HrsPens.ProgressIndicatorNormal,
            };

        /// <summary>
        /// The handler is held in a field so the weak reference below stays alive exactly as long
        /// as this overlay does.
        /// </summary>
        private delegate void TimerHandler();
        private readonly TimerHandler _timerHandler;
        private readonly IReadOnlyState<bool> _volumeMayBeIncomplete;
        private readonly IReadOnlyState<bool> _imagesAreBeingReplaced;
        private readonly IReadWriteState<int> _highlightedCounter;
        private readonly DispatcherTimer _timer = new DispatcherTimer();

        /// <summary>
        /// Initializes a new instance of <see cref="LoadingProgressOverlay"/>
        /// </summary>
        /// <param name="volumeMayBeIncomplete">
        /// State which informs us whether the volume is (possibly) incomplete or not.
        /// </param>
        /// <param name="imagesAreBeingReplaced">
        /// State which informs us whether images are being replaced or not.
        /// </param>
        public LoadingProgressOverlay(
            IReadOnlyState<bool> volumeMayBeIncomplete,
            IReadOnlyState<bool> imagesAreBeingReplaced)
        {
            PreconditionHelper.CheckNotNull(volumeMayBeIncomplete, "volumeMayBeIncomplete");
            PreconditionHelper.CheckNotNull(imagesAreBeingReplaced, "imagesBeingReplaced");

            _volumeMayBeIncomplete = volumeMayBeIncomplete;
            _imagesAreBeingReplaced = imagesAreBeingReplaced;
            // The counter is a state accepted as input, so changing it on each tick invalidates
            // and recomputes the drawing.
            _highlightedCounter = new ReadWriteState<int>(0);

            // Accept inputs.
            AcceptInput("VolumeMayBeIncomplete", _volumeMayBeIncomplete);
            AcceptInput("ImagesAreBeingReplaced", _imagesAreBeingReplaced);
            AcceptInput("HighlightedCounter", _highlightedCounter);

            // 100 ms per step with 12 indicators gives one full turn of the highlight every 1.2
            // seconds.
            _timerHandler = UpdateTimerTick;
            _timer.Interval = TimeSpan.FromMilliseconds(100);

            // This bogus class is used to get around an issue where our overlay leaked ghost
            // listener instances even though we followed Microsoft's recommendations in their
            // documentation regarding weak event handling. For more information about the leak,
            // read the documentation of the Reference class.
            {
                // The Tick lambda reaches the handler only through this reference; once it no
                // longer refers to the handler, the timer stops itself instead of calling into a
                // dead overlay.
                var weakReferenceTimerHandler = new Reference<TimerHandler>(_timerHandler);
                _timer.Tick += (s, e) =>
                {
                    var timerHandler = weakReferenceTimerHandler.RefersTo;
                    if (timerHandler != null)
                    {
                        timerHandler();
                    }
                    else
                    {
                        // Stopping here releases the timer once the overlay is gone, so ticks do
                        // not continue forever.
                        _timer.Stop();
                    }
                };
            }
        }

        /// <summary>
        /// Create a single progress indicator.
        /// </summary>
        /// <param name="aborter">Aborter object.</param>
        /// <param name="resolution">The resolution.</param>
        /// <param name="freshStart">if set to <c>true</c> [fresh start].</param>
        /// <param name="value">Resulting drawing instructions.</param>
        /// <returns>
        /// <c>true</c> on success.
        /// </returns>
        protected override bool TryDoComputation(
            IAborter aborter,
            Resolution resolution,
            bool freshStart,
            out ImmutableCollection<IDrawList> value)
        {
            // If not loading, return nothing.
            if (!_volumeMayBeIncomplete.Value && !_imagesAreBeingReplaced.Value)
            {
                // When neither loading state is set, nothing is drawn and the timer is not
                // restarted, so the spinner stops advancing.
                value = ImmutableCollection<IDrawList>.Empty;
                return true;
            }

            var results = new List<IDrawList>();

            var dl = new DrawList("Progress", Emphasis.None);
            results.Add(dl);

            // Line i is rotated by -2π/12·i, i.e. 30 degrees per step, starting from straight up
            // at length 30.
            IntegerSize2 viewDimensions = ViewSize.Value;

            // Get the center of the view. This is what we'll rotate about.
            Vector2 pivot = new Vector2(viewDimensions.Width * 0.5, viewDimensions.Height * 0.5);

            // Draw the lines surrounding the circle.
            for (int i = 0; i < _NumberOfIndicators; i++)
            {
                // Rotate the line about the z-axis.
                var rotationMatrix = Matrix44.RotateZ(-2 * Math.PI / _NumberOfIndicators * i);

                // Transform the untransformed line direction vector, discarding the z component.
                var end = (Vector2)rotationMatrix.Transform33(_LineDirection) + pivot;

                // Draw the line starting at the center of the view and extending to the end.
                dl.Add(new Line(pivot, end, GetPen(i, _NumberOfIndicators)));
            }

            // A circle rendered between the lines. The purpose of the filled circle is to indicate
            // visually that the transition occurs in geometric space, not simply due to masking the
            // rasterized lines.
            var size = new Size2(_LineDirection.Magnitude(), _LineDirection.Magnitude());
            // The ellipse is placed by its top-left corner, so half its size is subtracted from
            // the view center to center it; with length 30 it spans 30×30 around the pivot.
            Vector2 center = pivot - new Vector2(size.Width / 2, size.Height / 2);
            dl.Add(new FilledEllipse(center, size, HrsBrushes.Background));

            // The timer is restarted on every computation; each tick advances the counter once and
            // stops, and the recomputation that follows starts it again.
            value = new ImmutableCollection<IDrawList>(results);

            // Start timer.
            _timer.Start();

            return true;
        }

        /// <summary>
        /// Alter the highlight state.
        /// </summary>
        private void UpdateTimerTick()
        {
            // Wraps the counter within 0..11 so it always indexes the pen array.
            _highlightedCounter.Value = (_highlightedCounter.Value + 1) % _NumberOfIndicators;
            _timer.Stop();
        }

        /// <summary>
        /// Get a Pen based on index and highlighted state.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="total">The total.</param>
        /// <returns>Pen.</returns>
        private Pen GetPen(int index, int total)
        {
            // Offsetting the index by the counter moves the four highlighted pens round by one
            // line per tick.
            int highlighted = _highlightedCounter.Value;
            return _IndicatorPens[(index + highlighted) % total];
        }
    }
}
