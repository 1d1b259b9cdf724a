/*
 * Answers platform questions for a WPF desktop app through Win32 calls in NativeMethods, the WPF
 * Mouse class and Windows Forms SystemInformation. Timers are DispatcherTimers on the
 * application's dispatcher, and their Tick event goes through a weak-reference wrapper.
 * CreateTimer returns an opaque boxed TimerCookie, and that same cookie must be passed to
 * StopTimer to stop and detach the timer. DisableScreensaver adds a message hook to a window so
 * that screensaver and monitor power-off system commands are swallowed. Memory and input queries
 * read fresh system state on every call and keep no state between calls.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

namespace Valvaren.Hrs.Framework.Services.Win32
{
    /// <summary>
    /// Implementation of platform-specific services for the Win32 platform
    /// </summary>
    internal class Win32PlatformServices : IPlatformServices
    {
        /// <summary>
        /// <see cref="IPlatformServices.CopyMemory"/>
        /// </summary>
        public void CopyMemory(IntPtr destination, IntPtr source, uint length)
        {
            NativeMethods.CopyMemory(destination, source, length);
        }

        /// <summary>
        /// <see cref="IPlatformServices.IsKeyOrMouseButtonPressed"/>
        /// </summary>
        public bool IsKeyOrMouseButtonPressed()
        {
            // GetAsyncKeyState sets the most significant bit of its 16-bit result while a key is
            // down, so only that bit is tested and the low bit is ignored.
            const int KEY_PRESSED_MASK = 0x8000;

            bool isKeyPressed = false;

            // Polls each value of the VirtualKeys enumeration and stops at the first key or button
            // found down; if none is down, the result stays false.
            foreach (int keyid in Enum.GetValues(typeof(NativeMethods.VirtualKeys)))
            {
                if ((NativeMethods.GetAsyncKeyState(keyid) & KEY_PRESSED_MASK) == KEY_PRESSED_MASK)
                {
                    isKeyPressed = true;
                    break;
                }
            }

            return isKeyPressed;
        }

        /// <summary>
        /// <see cref="IPlatformServices.AreAnyMouseButtonsPressed"/>
        /// </summary>
        public bool AreAnyMouseButtonsPressed()
        {
            // True when WPF's input system reports any of the five mouse buttons as down.
            return Mouse.LeftButton == MouseButtonState.Pressed
                || Mouse.RightButton == MouseButtonState.Pressed
                || Mouse.MiddleButton == MouseButtonState.Pressed
                || Mouse.XButton1 == MouseButtonState.Pressed
                || Mouse.XButton2 == MouseButtonState.Pressed;
        }

        /// <summary>
        /// <see cref="IPlatformServices.IsMouseCaptured"/>
        /// </summary>
        public bool IsMouseCaptured()
        {
            // True while any WPF element holds mouse capture.
            return Mouse.Captured != null;
        }

        /// <summary>
        /// <see cref="IPlatformServices.CreateTimer"/>
        /// </summary>
        public object CreateTimer(int interval, TimerCallback timerDelegate)
        {
            // Ticks are raised on the application's dispatcher thread at Normal priority, so
            // Application.Current must exist and callbacks run on that thread; the interval is in
            // milliseconds.
            DispatcherTimer dt = new DispatcherTimer(DispatcherPriority.Normal, Application.Current.Dispatcher);
            dt.Interval = TimeSpan.FromMilliseconds(interval);

            // Attach a weak event to cover cases when the timer might not be
            // released properly.  A dangling DispatcherTimer prevents us from
            // reclaiming resources from any controls hosted in the monitor that
            // have been removed.
            TimerDispatcherWeakEventHandler weakHandler = new TimerDispatcherWeakEventHandler(timerDelegate);

            // The timer holds only the wrapper's Handler, not timerDelegate itself, so the
            // callback's target can be collected if nothing else keeps it alive.
            dt.Tick += weakHandler.Handler;
            dt.Start();

            // The cookie records the exact handler instance so that StopTimer can remove it, and
            // it keeps the callback referenced for as long as the caller holds the cookie.
            return new TimerCookie(dt, weakHandler.Handler, timerDelegate);
        }

        /// <summary>
        /// Opaque handle returned boxed as object from CreateTimer; the callback field is never
        /// read, but it keeps the delegate reachable for as long as the cookie is.
        /// </summary>
        private struct TimerCookie
        {
            public TimerCookie(DispatcherTimer timer, EventHandler tickHandler, TimerCallback callback)
            {
                _timer = timer;
                _tickHandler = tickHandler;
                _timerCallback = callback;
            }

            public DispatcherTimer Timer
            {
                get { return _timer; }
            }

            public EventHandler TickHandler
            {
                get { return _tickHandler; }
            }

            private DispatcherTimer _timer;
            private EventHandler _tickHandler;
            private TimerCallback _timerCallback;
        }

        /// <summary>
        /// Holds the callback through a weak reference, and once the delegate has been collected
        /// the next tick unsubscribes this handler from the timer.
        /// </summary>
        private class TimerDispatcherWeakEventHandler : WeakReference
        {
            public TimerDispatcherWeakEventHandler(TimerCallback callback)
                : base(callback)
            {
            }

            public void Handler(object sender, EventArgs args)
            {
                TimerCallback callback = (TimerCallback)Target;

                if (callback != null)
                {
                    callback();
                }
                else
                {
                    // Sender is the timer that raised Tick, so the handler can detach itself
                    // without storing a timer reference.
                    DispatcherTimer timer = sender as DispatcherTimer;
                    if (timer != null)
                    {
                        timer.Tick -= Handler;
                    }
                }
            }
        }

        /// <summary>
        /// <see cref="IPlatformServices.StopTimer"/>
        /// </summary>
        public void StopTimer(object timerCookie)
        {
            // Unboxes the cookie, and anything not created by CreateTimer fails this cast with an
            // InvalidCastException.
            TimerCookie cookie = (TimerCookie)timerCookie;

            DispatcherTimer timer = cookie.Timer;
            timer.Stop();

            // Removing the same handler instance that the cookie recorded lets the timer release
            // the wrapper.
            timer.Tick -= cookie.TickHandler;
        }

        /// <summary>
        /// <see cref="IPlatformServices.DisableScreensaver"/>
        /// </summary>
        public void DisableScreensaver(Window window)
        {
            // The window must already have a Win32 handle, because the hook is added to its
            // HwndSource; before the window is shown there is no presentation source to hook.
            HwndSource hwndSource = (HwndSource)PresentationSource.FromVisual(window);
            hwndSource.AddHook(WindowHookToDisableScreenSaver);
        }

        /// <summary>
        /// <see cref="IPlatformServices.SetCursorPosition"/>
        /// </summary>
        public void SetCursorPosition(int x, int y)
        {
            // On failure, the Win32Exception is built from the last Win32 error code.
            bool success = NativeMethods.SetCursorPos(x, y);
            if (!success)
            {
                throw new Win32Exception();
            }
        }

        /// <summary>
        /// <see cref="IPlatformServices.DoubleClickSize"/>
        /// </summary>
        public Size2 DoubleClickSize
        {
            get
            {
                // Reads the Windows Forms system setting on every access and copies its width and
                // height into a Size2.
                System.Drawing.Size doubleClickSize = System.Windows.Forms.SystemInformation.DoubleClickSize;
                return new Size2(doubleClickSize.Width, doubleClickSize.Height);
            }
        }

        /// <summary>
        /// <see cref="IPlatformServices.DoubleClickTime"/>
        /// </summary>
        public int DoubleClickTime
        {
            get { return System.Windows.Forms.SystemInformation.DoubleClickTime; }
        }

        /// <summary>
        /// <see cref="IPlatformServices.CaretBlinkTime"/>
        /// </summary>
        public int CaretBlinkTime
        {
            get { return System.Windows.Forms.SystemInformation.CaretBlinkTime; }
        }

        /// <summary>
        /// <see cref="IPlatformServices.TotalPhysicalMemory"/>
        /// </summary>
        public ulong TotalPhysicalMemory
        {
            get
            {
                // Every read queries the system again; the total is reported in bytes, and a
                // failed query surfaces as a Win32Exception.
                NativeMethods.MEMORYSTATUSEX memStatus = new NativeMethods.MEMORYSTATUSEX();
                bool success = NativeMethods.GlobalMemoryStatusEx(memStatus);

                if (!success)
                {
                    throw new Win32Exception();
                }

                return memStatus.ullTotalPhys;
            }
        }

        /// <summary>
        /// <see cref="IPlatformServices.AvailablePhysicalMemory"/>
        /// </summary>
        public ulong AvailablePhysicalMemory
        {
            get
            {
                // Available memory changes over time, so it is queried fresh on every read instead
                // of being cached.
                NativeMethods.MEMORYSTATUSEX memStatus = new NativeMethods.MEMORYSTATUSEX();
                bool success = NativeMethods.GlobalMemoryStatusEx(memStatus);

                if (!success)
                {
                    throw new Win32Exception();
                }

                return memStatus.ullAvailPhys;
            }
        }

        /// <summary>
        /// Installed by DisableScreensaver and always returns zero; for the two blocked commands it
        /// marks the message handled, so WPF does not pass it on to default processing, which would
        /// start the screensaver or power the monitor down.
        /// </summary>
        private static IntPtr WindowHookToDisableScreenSaver(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // See - http://msdn.microsoft.com/en-us/library/windows/desktop/ms633548(v=vs.85).aspx
            const int WM_SYSCOMMAND = 0x112;

            if (msg == WM_SYSCOMMAND)
            {
                // See - http://msdn.microsoft.com/en-us/library/windows/desktop/ms646360(v=vs.85).aspx
                const long SC_SCREENSAVE = 0xF140;
                const long SC_MONITORPOWER = 0xF170;
                const long SETTINGS_OVERRIDE_BITS = 0xFFF0;

                long wParamAsLong = (long)wParam;
                // The system uses the low four bits of a system command, so they are masked off
                // before comparing; for example, 0xF142 masked with 0xFFF0 gives 0xF140, which
                // matches SC_SCREENSAVE.
                long wParamWithoutLastFourBits = wParamAsLong & SETTINGS_OVERRIDE_BITS;

                if (wParamWithoutLastFourBits == SC_SCREENSAVE || wParamWithoutLastFourBits == SC_MONITORPOWER)
                {
                    handled = true;
                }
            }

            return IntPtr.Zero;
        }
    }
}
