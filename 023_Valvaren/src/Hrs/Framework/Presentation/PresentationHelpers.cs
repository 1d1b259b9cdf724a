/*
 * Returns a WPF element's actual size in device-independent units together with its size in device
 * pixels, scaled by the DPI that a GDI+ Graphics for the zero window handle reports.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using Valvaren.Hrs.Framework.Primitives;
using System;
using System.Drawing;
using System.Windows;

namespace Valvaren.Hrs.Framework.Presentation
{
    public static class PresentationHelpers
    {
        public static WpfElementSize SizesFromWpfElement(FrameworkElement element)
        {
            var logicalElementSize = new Size2(element.ActualWidth, element.ActualHeight);

            IntegerSize2 dpiAwareDeviceElementSize;
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                // Units are 1/96 inch and Floor(x + 0.5) rounds halves up, e.g. 101 units at 120
                // DPI give 126.25, so 126.
                dpiAwareDeviceElementSize = new IntegerSize2(
                    width: (int)Math.Floor((logicalElementSize.Width * graphics.DpiX / 96) + 0.5),
                    height: (int)Math.Floor((logicalElementSize.Height * graphics.DpiY / 96) + 0.5)
                );
            }

            return new WpfElementSize(logicalElementSize, dpiAwareDeviceElementSize);
        }
    }
}
