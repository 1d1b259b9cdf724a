/*
 * Hosts one WPF view control in a Win32 child window that fills the display area window's client
 * rectangle, bridging that native parent to WPF through an HwndSource. Create must run first: it
 * stores the presenter and parent handle that Update and Move use, builds the child window around
 * a fixed Border root, fills it through Update and then raises Initialized. Update swaps only the
 * Border's child, so the window outlives each view control. Terminate raises Terminating, then
 * disposes the control and the window.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.UILogic.Presenters;

namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// The view of a view host (029's ViewHost, made by UIFactory for each view context of a display
    /// area): a child window of the display area holding the WPF view control of the host's view
    /// context: WpfMprViewControl, WpfSprViewControl or WpfVRViewControl by the context's type.
    /// </summary>
    public class WpfViewHost : IViewHostUI
    {
        /// <summary>
        /// Child of the parent window, shown at creation; WS_CLIPCHILDREN keeps painting out of the
        /// areas of the window's own child windows.
        /// </summary>
        const int WS_CHILD = 0x40000000;
        const int WS_VISIBLE = 0x10000000;
        const int WS_CLIPCHILDREN = 0x02000000;

        /// <summary>
        /// Remains the HwndSource's root visual throughout; only its Child changes.
        /// </summary>
        readonly Border _root = new Border();
        IPresenterViewHost _presenter;
        IntPtr _displayAreaWndHandle;
        HwndSource _source;

        public event EventHandler Initialized;

        public event EventHandler Terminating;

        public UIElement Visual
        {
            get { return _root.Child; }
        }

        public UIElement RootVisual
        {
            get { return _root; }
        }

        public IntPtr Handle
        {
            // IntPtr.Zero before Create and after Terminate.
            get { return _source == null ? IntPtr.Zero : _source.Handle; }
        }

        public void Create(IPresenterViewHost presenter, IntPtr displayAreaWndHandle)
        {
            _presenter = presenter;
            _displayAreaWndHandle = displayAreaWndHandle;

            RECT client;
            GetClientRect(displayAreaWndHandle, out client);
            // Win32 gives a client rectangle with Left and Top at 0, so for (0,0,800,600) the
            // window is 800 by 600.
            var parameters = new HwndSourceParameters("ViewHost", client.Right - client.Left, client.Bottom - client.Top)
            {
                ParentWindow = displayAreaWndHandle,
                WindowStyle = WS_CHILD | WS_VISIBLE | WS_CLIPCHILDREN
            };
            _source = new HwndSource(parameters) { RootVisual = _root };

            // Puts a view control in place before Initialized handlers run.
            Update();

            // Reading the event into a local first means a handler removed between the null check
            // and the call cannot cause a null call.
            var handler = Initialized;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows the presenter's view context now, in a new view control.
        /// </summary>
        public void Update()
        {
            // The old control is detached and disposed before the new one is built.
            DisposeViewControl();
            _root.Child = CreateViewControl(_presenter.ViewContext);
        }

        public void Terminate()
        {
            var handler = Terminating;
            if (handler != null)
            {
                // Raised before any disposal, so handlers still find the view control and window
                // in place.
                handler(this, EventArgs.Empty);
            }

            DisposeViewControl();
            if (_source != null)
            {
                _source.Dispose();
                // Afterwards Handle gives Zero, Move does nothing and a second Terminate skips
                // this disposal.
                _source = null;
            }
        }

        /// <summary>
        /// Fills the display area's client rectangle again.
        /// </summary>
        public void Move()
        {
            RECT client;
            if (_source != null && GetClientRect(_displayAreaWndHandle, out client))
            {
                // Places the window at the parent's client origin and repaints it.
                MoveWindow(_source.Handle, 0, 0, client.Right - client.Left, client.Bottom - client.Top, true);
            }
        }

        public void Invalidate()
        {
            _root.InvalidateMeasure();
            _root.InvalidateVisual();
        }

        static UIElement CreateViewControl(IViewContext viewContext)
        {
            // Tested in the order VR, Spr, Mpr, so a context that implements more than one of
            // these gets the first match; none of them leaves the Border empty.
            var vr = viewContext as IViewContextVR;
            if (vr != null)
            {
                return new WpfVRViewControl(vr);
            }

            var spr = viewContext as IViewContextSpr;
            if (spr != null)
            {
                return new WpfSprViewControl(spr);
            }

            var mpr = viewContext as IViewContextMpr;
            if (mpr != null)
            {
                return new WpfMprViewControl(mpr);
            }

            return null;
        }

        void DisposeViewControl()
        {
            // Taken off the Border before Dispose, so the tree no longer holds a control that is
            // being disposed.
            var viewControl = _root.Child as IDisposable;
            _root.Child = null;
            if (viewControl != null)
            {
                viewControl.Dispose();
            }
        }

        /// <summary>
        /// Sequential layout matches the four 32-bit fields of Win32 RECT.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// Win32 BOOL is a 4-byte integer; nonzero means success.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool GetClientRect(IntPtr hWnd, out RECT rect);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, [MarshalAs(UnmanagedType.Bool)] bool repaint);
    }
}
