/*
 * Typical drawing flow: CreateCompatibleDc makes a memory DC, then a DibSectionHandle is built on
 * it and selected into it. The caller writes pixels through the bits pointer it gets back, for
 * example with CopyMemory, and BitBlt copies from the memory DC to a target DC. So the DC must
 * exist before the section, and both stay alive until the copy is done. GetDC and ReleaseDC give
 * the target DC. The monitor, key, cursor and memory calls stand alone.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

namespace Valvaren.Hrs.Framework
{
    /// <summary>
    /// The user32, gdi32 and kernel32 calls the framework makes: monitor enumeration, memory DCs
    /// and DIB sections for GDI drawing, key state, cursor position and memory figures.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal static class NativeMethods
    {
        /// <summary>GetDeviceCaps index: bits per pixel.</summary>
        public const int BITSPIXEL = 12;

        /// <summary>
        /// Callback for EnumDisplayMonitors, called once per monitor with its handle and rectangle;
        /// returning false stops the enumeration.
        /// </summary>
        public delegate bool EnumMonitorsDelegate(IntPtr hMonitor, IntPtr hdcMonitor, ref Rect lprcMonitor, IntPtr dwData);

        /// <summary>
        /// Matches the Win32 RECT: four ints in the order left, top, right, bottom. Sequential
        /// layout keeps that order when it is marshaled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Rect
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        /// <summary>
        /// Backed by uint so it has the same size as the DWORD biCompression field. BI_RGB means
        /// uncompressed pixels.
        /// </summary>
        public enum BitmapInfoHeaderCompression : uint
        {
            BI_RGB = 0,
            BI_RLE8 = 1,
            BI_RLE4 = 2,
            BI_BITFIELDS = 3
        }

        /// <summary>
        /// Tells CreateDIBSection whether bmiColors holds RGB values or palette indices.
        /// </summary>
        public enum DibSectionUsage : uint
        {
            DIB_RGB_COLORS = 0,
            DIB_PAL_COLORS = 1
        }

        public enum TernaryRasterOperations : uint
        {
            /// <summary>
            /// Copies source pixels to the destination unchanged in BitBlt.
            /// </summary>
            SRCCOPY = 0x00CC0020
        }

        /// <summary>
        /// The virtual keys (mouse buttons included) polled to tell whether the user is pressing
        /// anything.
        /// </summary>
        public enum VirtualKeys
        {
            /// <summary>
            /// Win32 virtual-key codes, passed as ints to GetAsyncKeyState.
            /// </summary>
            LBUTTON = 0x01,
            RBUTTON = 0x02,
            MBUTTON = 0x04,
            XBUTTON1 = 0x05,
            XBUTTON2 = 0x06,
            BACK = 0x08,
            TAB = 0x09,
            RETURN = 0x0D,
            SHIFT = 0x10,
            CONTROL = 0x11,
            MENU = 0x12,
            ESCAPE = 0x1B,
            SPACE = 0x20,
            PRIOR = 0x21,
            NEXT = 0x22,
            END = 0x23,
            HOME = 0x24,
            LEFT = 0x25,
            UP = 0x26,
            RIGHT = 0x27,
            DOWN = 0x28,
            DELETE = 0x2E
        }

        /// <summary>
        /// Field order and sizes must match the native header. biSize must hold the size of this
        /// struct. A negative biHeight gives top-down rows, a positive one bottom-up.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BITMAPINFOHEADER
        {
            public uint biSize;
            public int biWidth;
            public int biHeight;
            public ushort biPlanes;
            public ushort biBitCount;
            public BitmapInfoHeaderCompression biCompression;
            public uint biSizeImage;
            public int biXPelsPerMeter;
            public int biYPelsPerMeter;
            public uint biClrUsed;
            public uint biClrImportant;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RGBQUAD
        {
            /// <summary>
            /// Blue comes first, the byte order GDI uses for colour table entries.
            /// </summary>
            public byte rgbBlue;
            public byte rgbGreen;
            public byte rgbRed;
            public byte rgbReserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct BITMAPINFO
        {
            public BITMAPINFOHEADER bmiHeader;
            /// <summary>
            /// Marshaled as exactly 256 inline entries, so the array must be allocated with 256
            /// elements before the struct is passed.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public RGBQUAD[] bmiColors;
        }

        /// <summary>
        /// A class, so GlobalMemoryStatusEx gets it by reference, and [In, Out] copies the results
        /// back into the same object.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class MEMORYSTATUSEX
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;

            public MEMORYSTATUSEX()
            {
                // GlobalMemoryStatusEx requires dwLength to equal the struct size, so every
                // instance sets it here.
                dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX));
            }
        }

        /// <summary>
        /// A memory DC, deleted when disposed.
        /// </summary>
        public sealed class DcHandle : SafeHandleZeroOrMinusOneIsInvalid
        {
            /// <summary>
            /// The P/Invoke marshaler uses this constructor to wrap the handle CreateCompatibleDC
            /// returns. Passing true means the handle is owned and freed by ReleaseHandle.
            /// </summary>
            private DcHandle() : base(true)
            {
            }

            public static DcHandle CreateCompatibleDc(IntPtr hdc)
            {
                DcHandle handle = CreateCompatibleDC(hdc);
                // A zero handle means failure. Because CreateCompatibleDC sets the last error,
                // Win32Exception reports why.
                if (handle.IsInvalid)
                {
                    throw new System.ComponentModel.Win32Exception();
                }
                return handle;
            }

            protected override bool ReleaseHandle()
            {
                return DeleteDC(handle);
            }
        }

        /// <summary>
        /// A DIB section selected into a memory DC; its pixels are at the pointer given back on
        /// creation. Deleted when disposed.
        /// </summary>
        public sealed class DibSectionHandle : SafeHandleZeroOrMinusOneIsInvalid
        {
            public DibSectionHandle(DcHandle hdc, ref BITMAPINFO pbmi, DibSectionUsage usage, out IntPtr bits, IntPtr hSection, uint offset)
                : base(true)
            {
                // bits receives the pointer to the section's pixel memory. It is only valid while
                // this handle is alive.
                SetHandle(CreateDIBSection(hdc, ref pbmi, usage, out bits, hSection, offset));
                if (IsInvalid)
                {
                    throw new System.ComponentModel.Win32Exception();
                }
                // Selecting the section into the DC makes drawing on that DC, and BitBlt from it,
                // use these pixels. The previously selected object that SelectObject returns is
                // discarded.
                SelectObject(hdc, handle);
            }

            protected override bool ReleaseHandle()
            {
                return DeleteObject(handle);
            }
        }

        /// <summary>
        /// Each DC from GetDC must be released with ReleaseDC, using the same window handle.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool EnumDisplayMonitors(IntPtr hdc, IntPtr lprcClip, EnumMonitorsDelegate lpfnEnum, IntPtr dwData);

        /// <summary>
        /// The result is negative (high bit set) while the key is down at the time of the call.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern short GetAsyncKeyState(int vKey);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetCursorPos(int x, int y);

        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        /// <summary>
        /// Returns a DcHandle directly, so the handle is owned from the moment the call returns.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern DcHandle CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteDC(IntPtr hdc);

        /// <summary>
        /// The [In] ref passes the BITMAPINFO by pointer without copying it back.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern IntPtr CreateDIBSection(DcHandle hdc, [In] ref BITMAPINFO pbmi, DibSectionUsage iUsage, out IntPtr ppvBits, IntPtr hSection, uint dwOffset);

        [DllImport("gdi32.dll")]
        private static extern IntPtr SelectObject(DcHandle hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Passing the source as a DcHandle keeps it from being released during the copy.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool BitBlt(IntPtr hdc, int nXDest, int nYDest, int nWidth, int nHeight, DcHandle hdcSrc, int nXSrc, int nYSrc, TernaryRasterOperations dwRop);

        /// <summary>
        /// RtlMoveMemory allows overlapping ranges; length is in bytes.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory")]
        public static extern void CopyMemory(IntPtr destination, IntPtr source, uint length);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GlobalMemoryStatusEx([In, Out] MEMORYSTATUSEX lpBuffer);
    }
}
