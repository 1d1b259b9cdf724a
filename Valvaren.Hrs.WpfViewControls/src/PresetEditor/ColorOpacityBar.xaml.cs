/*
 * Draws a horizontal strip in which each one-pixel column is colored by sampling a transfer
 * function at that column's fraction of the width. SetColorOpacityPoints only stores the function
 * and raises a dirty flag. A 50 ms timer polls the flag off the UI thread and queues
 * InvalidateVisual on the application dispatcher, and that makes WPF call OnRender. The timer
 * follows the control's Loaded and Unloaded events. Without a function, every column is drawn
 * white.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Valvaren.Hrs.WpfViewControls.PresetEditor
{
    /// <summary>
    /// Interaction logic for ColorOpacityBar.xaml
    /// </summary>
    public partial class ColorOpacityBar
    {
        public ColorOpacityBar()
        {
            InitializeComponent();

            SnapsToDevicePixels = true;

            // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why the handler
            // goes through the dispatcher instead of touching the control directly.
            var updateTimer = new Timer();

            updateTimer.Elapsed += updateTimer_Elapsed;

            updateTimer.Interval = 50;

            updateTimer.Enabled = true;

            // Unloading the bar stops the timer, and loading it again restarts it.
            Loaded += (s, e) => updateTimer.Enabled = true;
            Unloaded += (s, e) => updateTimer.Enabled = false;
        }

        public void SetColorOpacityPoints(TransferFunction transferFunction)
        {
            _transferFunction = transferFunction;

            // Redrawing waits for the next timer tick, so several calls within one 50 ms interval
            // usually end in a single redraw.
            _renderRequired = true;
        }

        private delegate void FunctionInvoke();

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Uses Height and Width rather than ActualHeight and ActualWidth, so both must be set
            // explicitly. An unset Width is NaN, the loop condition is false at once, and nothing
            // is drawn.
            var actualHeight = Height - 1;
            var actualWidth = Width;
            // For a width of 200, column 0 samples at 0 and column 100 samples at 0.5. The last
            // column samples at 199/200, so position 1.0 itself is never drawn.
            for (double x = 0; x < actualWidth; x++)
            {
                drawingContext.DrawLine(
                   ConstructPenFromColorTable(x / actualWidth),
                   new Point(x, 0), new Point(x, actualHeight));
            }
        }

        private void updateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_renderRequired)
            {
                Application.Current.Dispatcher.BeginInvoke(
                   DispatcherPriority.Normal,
                   new Action(
                      delegate
                      {
                             // The flag is cleared on the UI thread. Being volatile, the new value
                             // is seen by the timer thread on a later tick.
                             _renderRequired = false;
                             InvalidateVisual();
                         }
                      )
                   );
            }
        }

        private Pen ConstructPenFromColorTable(double normalizedPosition)
        {
            if (_transferFunction != null)
            {
                var color = _transferFunction.ColorForData(normalizedPosition);

                // Channels are scaled from fractions in 0..1 to bytes by truncation, so 0.5
                // becomes 127. Alpha is fixed at 255, so the strip shows color only.
                var mediaColor = Color.FromArgb(255, (byte)(color.Red * 255),
                 (byte)(color.Green * 255), (byte)(color.Blue * 255));

                var brush = new SolidColorBrush(mediaColor);

                var pen = new Pen(brush, 1);

                return pen;
            }
            else
            {
                return new Pen(Brushes.White, 1);
            }
        }

        private TransferFunction _transferFunction;

        /// <summary>
        /// Starts true, so the first tick after construction forces a draw even before any function
        /// is set.
        /// </summary>
        private volatile bool _renderRequired = true;
    }
}
