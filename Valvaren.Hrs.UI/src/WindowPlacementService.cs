using System;
using System.Windows;
using System.Windows.Media;
// ReSharper disable once RedundantNameQualifier
using Screen = System.Windows.Forms.Screen;

using Valvaren.Hrs.UIIntegration;

namespace Valvaren.Hrs.UI
{
    /// <summary>
    /// Our windows should be placed on the screen in the following manner:
    /// If the window doesn't fit based on the preferred alignment then center the window
    /// If the window doesn't fit still then align them on the top left between the margins
    /// </summary>
    public class WindowPlacementService
    {
        private Window m_Window;
        // Use this for dpi scaling.  
        private readonly ScalingHelper _scalingHelper = new ScalingHelper();

        public WindowPlacementService(Window window)
        {
            if (window == null)
                throw new ArgumentNullException("window");

            m_Window = window;

            // work out whether we need to update our scaling
            // when the window is moved as DPI may have changed
            m_Window.LocationChanged += (s, e) =>
            {
                var source = PresentationSource.FromVisual(m_Window);
                if (source != null)
                {
                    _scalingHelper.Scale(m_Window.Content as FrameworkElement);
                }
            };
        }

        /// <summary>
        /// Place on screen relative to center of owner window.
        /// </summary>
        public void PlaceOnScreen()
        {
            // make sure we are scaled at the latest DPI
            // DPI may have been changed since our last scale
            _scalingHelper.Scale(m_Window.Content as FrameworkElement);

            // Get topleft in pixels
            var windowPosition = PresentationSource.FromVisual(m_Window).CompositionTarget.TransformToDevice.Transform
                (
                    new Point(m_Window.Left, m_Window.Top)
                );

            // We must pass window width and height in pixels.
            // When width and height are set in properties, they are scaled to units and must be converted back
            var windowSize = PresentationSource.FromVisual(m_Window).CompositionTarget.TransformToDevice.Transform
                (
                    new Point(m_Window.ActualWidth, m_Window.ActualHeight)
                );

            // Need to add one because window can end up slightly bigger than our actual width and height,
            // and on the second placement we add the right offset and so on.            
            windowSize.X = (int)(windowSize.X + 1);
            windowSize.Y = (int)(windowSize.Y + 1);

            var displayPoint = new System.Drawing.Point();
            displayPoint.X = (int)windowPosition.X;
            displayPoint.Y = (int)windowPosition.Y;
            // The monitor is picked by the window's top-left corner, so a window mostly on another
            // screen is still kept within this one.
            var displayRect = Screen.FromPoint(displayPoint).Bounds;

            HrsWindowPosition position = new HrsWindowPosition
            {
                TopLeft = new System.Windows.Point(displayPoint.X, displayPoint.Y),
                MonitorRect = new System.Windows.Rect(displayRect.Left, displayRect.Top, displayRect.Width, displayRect.Height),
                Alignment = HrsWindowAlignment.ParentRect
            };

            // Calculate location of window, return the chosen alignment to allow windowShell layout to be persisted
            var pos = UIHelpers.FindPositionForWindow(position, (int)windowSize.X, (int)windowSize.Y);

            SetPositionFromPixelCoordinates(pos.Left, pos.Top);
        }

        /// <summary>
        /// Attach to an element.  It will be placed inside the active monitor and will not move off screen.
        /// We attach to the top right.
        /// </summary>
        /// <param name="attachmentRect"></param>
        public void PlaceOnScreen(System.Windows.Rect attachmentRect)
        {
            // make sure we are scaled at the latest DPI
            // DPI may have been changed since our last scale
            _scalingHelper.Scale(m_Window.Content as FrameworkElement);
            
            // We must pass window width and height in pixels.
            // When width and height are set in properties, they are scaled to units and must be converted back
            var windowSize = PresentationSource.FromVisual(m_Window).CompositionTarget.TransformToDevice.Transform
                (
                    new Point(m_Window.ActualWidth, m_Window.ActualHeight)
                );

            // Need to add one because window can end up slightly bigger than our actual width and height,
            // and on the second placement we add the right offset and so on.            
            windowSize.X = (int)(windowSize.X + 1);
            windowSize.Y = (int)(windowSize.Y + 1);

            var displayPoint = new System.Drawing.Point();
            displayPoint.X = (int)attachmentRect.Left;
            displayPoint.Y = (int)attachmentRect.Top;
            // The monitor is picked by the attachment rect's top-left corner, before it is
            // inflated.
            var displayRect = Screen.FromPoint(displayPoint).Bounds;

            // make some margins around the rect 
            // we don't want the window to feel as if it is part of the original parent
            attachmentRect.Inflate(-4, -4);

            // attach along top right
            HrsWindowPosition position = new HrsWindowPosition
            {
                ParentRect = attachmentRect,
                TopLeft = new System.Windows.Point(attachmentRect.Right, attachmentRect.Top),
                MonitorRect = new System.Windows.Rect(displayRect.Left, displayRect.Top, displayRect.Width, displayRect.Height),
                // We will use the ParentRect, in order to attach to the topright.  
                Alignment = HrsWindowAlignment.ParentRect
            };

            // Calculate location of window
            var pos = UIHelpers.FindPositionForWindow(position, (int)windowSize.X, (int)windowSize.Y);

            SetPositionFromPixelCoordinates(pos.Left, pos.Top);
        }

        /// <summary>
        /// Takes device pixels and converts them to WPF units before assigning them. Needs a
        /// PresentationSource.
        /// </summary>
        public void SetPositionFromPixelCoordinates(double left, double top)
        {
            // Get window position in unscaled values so we can reposition window.
            var actualPosition = PresentationSource.FromVisual(m_Window).CompositionTarget.TransformFromDevice.Transform
                (
                    new Point(left, top)
                );

            m_Window.Left = actualPosition.X;
            m_Window.Top = actualPosition.Y;
        }

        /// <summary>
        /// position of window in pixels
        /// </summary>
        /// <returns></returns>
        public Point GetPositionInPixelCoordinates()
        {
            // Needs a loaded window. FromVisual is null before that, and this throws.
            return PresentationSource.FromVisual(m_Window).CompositionTarget.TransformToDevice.Transform
                (
                    new Point(m_Window.Left, m_Window.Top)
                );
        }
    }
}
