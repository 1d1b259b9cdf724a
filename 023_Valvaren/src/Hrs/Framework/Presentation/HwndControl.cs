using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Interop;

namespace Valvaren.Hrs.Framework.Presentation
{
    /// <summary>
    /// Hosts a Windows Forms child window in WPF whose paint events are handed to an
    /// <see cref="IPaintable"/>, so it can be painted with GDI.
    /// </summary>
    public class HwndControl : HwndHost
    {
        private readonly IPaintable _paintable;
        private PaintedControl _control;

        public HwndControl(IPaintable paintable)
        {
            _paintable = paintable;
        }

        /// <summary>Width of the child window in device pixels.</summary>
        public int PixelWidth
        {
            get { return _control == null ? 0 : _control.Width; }
            set { if (_control != null) _control.Width = value; }
        }

        /// <summary>Height of the child window in device pixels.</summary>
        public int PixelHeight
        {
            get { return _control == null ? 0 : _control.Height; }
            set { if (_control != null) _control.Height = value; }
        }

        /// <summary>
        /// Repaints the child window now.
        /// </summary>
        public void PaintChild()
        {
            if (_control != null)
            {
                _control.Invalidate();
                _control.Update();
            }
        }

        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            _control = new PaintedControl(_paintable);
            SetParent(_control.Handle, hwndParent.Handle);
            return new HandleRef(this, _control.Handle);
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            if (_control != null)
            {
                _control.Dispose();
                _control = null;
            }
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        private sealed class PaintedControl : System.Windows.Forms.Control
        {
            private readonly IPaintable _paintable;

            public PaintedControl(IPaintable paintable)
            {
                _paintable = paintable;
                SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Opaque, true);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                _paintable.Paint(e);
            }
        }
    }
}
