/*
 * Sets a ScaleTransform on WPF elements so their size follows the pixel density of the monitor
 * they are on, relative to the primary screen's DPI and a configured UI scale factor. Scale works
 * per instance and skips repeated work for the same element and monitor DPI. SetLayoutTransform
 * keeps no state and finds the monitor from another visual or from the mouse cursor. Both read the
 * primary screen's DPI through GetWindowsDPI.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Valvaren.Hrs.Configuration;

namespace Valvaren.Hrs.UI
{
    public class ScalingHelper
    {
        private FrameworkElement _element;
        private double _hrsMonitorDpi;

        public void Scale(FrameworkElement element)
        {
            if (element == null)
            {
                return;
            }
            var nhrsMonitorInformation = PresentationModel.ContextApplication.Instance.DesktopInformation.Value.GetMonitorInformationForPoint(element.PointToScreen(new Point(0.0, 0.0)));
            double dpi = nhrsMonitorInformation.PixelsPerInch;
            // Recomputes only when the element or the DPI of the monitor under its top-left corner
            // has changed; the two fields hold the last pair applied.
            if (!ReferenceEquals(_element, element) || dpi != _hrsMonitorDpi)
            {
                _element = element;
                _hrsMonitorDpi = dpi;

                double scale = ApplicationSettings.Instance.HrsUIScaleFactor;
                var windowsdpi = GetWindowsDPI();
                // Reduces to factor × monitor DPI / Windows DPI: factor 1.0, Windows DPI 144 and a
                // 96 DPI monitor give 96/144 × 96/96 ≈ 0.667.
                double scaleX = scale * (96 / (double)windowsdpi.First) * (_hrsMonitorDpi / 96);
                double scaleY = scale * (96 / (double)windowsdpi.Second) * (_hrsMonitorDpi / 96);

                _element.LayoutTransform = new ScaleTransform(scaleX, scaleY);
                _element.UpdateLayout();
            }
        }

        public static void SetLayoutTransform(Visual elementForPosition, FrameworkElement elementToScale)
        {
            if (elementToScale == null)
                return;

            Point	mousePoint = new Point(0, 0);
            bool	mousePointIsKnown = false;
            if (elementForPosition != null)
            {
                var relativePoint = PresentationSource.FromVisual(elementForPosition);
                // PointToScreen needs the visual to be connected to a presentation source, so
                // otherwise the cursor position chooses the monitor.
                if (relativePoint != null && relativePoint.CompositionTarget != null)
                {
                    mousePoint = elementForPosition.PointToScreen(mousePoint);
                    mousePointIsKnown = true;
                }
            }

            if (!mousePointIsKnown)
            {
                NativeMethods.POINT p;
                NativeMethods.GetCursorPos(out p);

                mousePoint.X = p.X;
                mousePoint.Y = p.Y;
            }

            var nhrsMonitorInformation = PresentationModel.ContextApplication.Instance.DesktopInformation.Value.GetMonitorInformationForPoint(mousePoint);
            double dpi = nhrsMonitorInformation.PixelsPerInch;

            double scale = ApplicationSettings.Instance.HrsUIScaleFactor;
            var windowsdpi = GetWindowsDPI();
            double scaleX = scale * (96 / (double)windowsdpi.First) * (dpi / 96);
            double scaleY = scale * (96 / (double)windowsdpi.Second) * (dpi / 96);

            elementToScale.LayoutTransform = new ScaleTransform(scaleX, scaleY);
        }

        public static Pair<int> GetWindowsDPI()
        {
            string devName = System.Windows.Forms.Screen.PrimaryScreen.DeviceName;
            return GetMonitorDPI(devName);
        }

        private static Pair<int> GetMonitorDPI(string name)
        {
            // The device context of the named screen gives the horizontal and vertical logical
            // DPI, returned as First and Second, and is deleted after reading.
            IntPtr info = NativeMethods.CreateDC(name, null, null, IntPtr.Zero);

            Pair<int> dpis = new Pair<int>(
                NativeMethods.GetDeviceCaps(info, NativeMethods.LOGPIXELSX),
                NativeMethods.GetDeviceCaps(info, NativeMethods.LOGPIXELSY));

            NativeMethods.DeleteDC(info);

            return dpis;
        }
    }
}
