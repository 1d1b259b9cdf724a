/*
 * Declares P/Invoke entry points into user32 and gdi32, with the constants and structs they take,
 * so the HRS windows can set an owner, z-order, focus and activation, read or move the cursor, and
 * read a screen's pixels per inch. SetWindowLongPtr picks the 64-bit or 32-bit export by
 * IntPtr.Size, and its enum overloads cast to int and forward to it. A device context from
 * CreateDC must be released with DeleteDC once GetDeviceCaps has been read.
 */
using System;
using System.Runtime.InteropServices;

namespace Valvaren.Hrs.UI
{
    /// <summary>
    /// The Win32 calls the HRS windows make: owner, z-order, focus and activation of their HWNDs,
    /// the cursor position and a screen's pixels per inch.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// As the index to SetWindowLongPtr, -8 sets the window's owner; both names carry the same
        /// value.
        /// </summary>
        public const int GWL_HWNDPARENT = -8;
        public const int GWLP_HWNDPARENT = -8;
        /// <summary>
        /// GetDeviceCaps indices for horizontal and vertical pixels per logical inch, for example
        /// 96 at 100% scaling.
        /// </summary>
        public const int LOGPIXELSX = 88;
        public const int LOGPIXELSY = 90;
        /// <summary>
        /// Combined in SetWindowPos, these keep size and position and skip activation, so only the
        /// z-order changes.
        /// </summary>
        public const uint SWP_NOSIZE = 0x0001;
        public const uint SWP_NOMOVE = 0x0002;
        public const uint SWP_NOACTIVATE = 0x0010;
        /// <summary>
        /// As hWndInsertAfter, -1 places the window above all non-topmost windows.
        /// </summary>
        public static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);

        public enum GWL
        {
            STYLE = -16,
            EXSTYLE = -20
        }

        public enum GWLP
        {
            HWNDPARENT = -8
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetCursorPos(out POINT point);

        [DllImport("user32.dll", EntryPoint = "SetCursorPos")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IntSetCursorPos(int x, int y);

        [DllImport("user32.dll")]
        public static extern IntPtr SetActiveWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr SetFocus(IntPtr hWnd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateDC(string driver, string device, string output, IntPtr initData);

        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(IntPtr hdc, int index);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteDC(IntPtr hdc);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
        static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int index, IntPtr newLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        static extern int SetWindowLong32(IntPtr hWnd, int index, int newLong);

        /// <summary>
        /// SetWindowLongPtr on 64-bit Windows; 32-bit user32 exports it as SetWindowLong only.
        /// </summary>
        public static IntPtr SetWindowLongPtr(IntPtr hWnd, int index, IntPtr newLong)
        {
            // In a 32-bit process IntPtr is 4 bytes, so ToInt32 loses nothing and the int result
            // widens back to IntPtr.
            return IntPtr.Size == 8 ? SetWindowLongPtr64(hWnd, index, newLong) : new IntPtr(SetWindowLong32(hWnd, index, newLong.ToInt32()));
        }

        public static IntPtr SetWindowLongPtr(IntPtr hWnd, GWL index, IntPtr newLong)
        {
            return SetWindowLongPtr(hWnd, (int)index, newLong);
        }

        public static IntPtr SetWindowLongPtr(IntPtr hWnd, GWLP index, IntPtr newLong)
        {
            return SetWindowLongPtr(hWnd, (int)index, newLong);
        }
    }

    /// <summary>
    /// The window rectangle call WindowLevelDlg places itself by.
    /// </summary>
    internal static class Win32
    {
        /// <summary>
        /// Filled by GetWindowRect in screen coordinates; width is Right minus Left.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);
    }
}
