/*
 * Declares the user32 entry points for releasing mouse capture, sending a window message, showing
 * a window's system menu, and finding the monitor a window is on with that monitor's bounds and
 * work area. It also declares the RECT and MONITORINFOEX layouts that GetMonitorInfo fills.
 */
using System;
using System.Runtime.InteropServices;

namespace NoMansSaveEditor.Libraries.LogicUI.Controls
{
    /// <summary>
    /// The user32 calls LogicForm makes for its own window chrome.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern int TrackPopupMenuEx(IntPtr hmenu, uint fuFlags, int x, int y, IntPtr hwnd, IntPtr lptpm);

        [DllImport("user32.dll")]
        public static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        public static extern IntPtr MonitorFromWindow(IntPtr hwnd, int dwFlags);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetMonitorInfo(HandleRef hmonitor, [In, Out] MONITORINFOEX info);

        /// <summary>
        /// The fields must stay in the order left, top, right, bottom to match the native layout;
        /// right and bottom are edges, so left 100 and right 1380 give a Width of 1280.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;

            public int Width() => right - left;
            public int Height() => bottom - top;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class MONITORINFOEX
        {
            /// <summary>
            /// GetMonitorInfo reads cbSize to tell which structure it was given, so it is set to
            /// the marshaled size at construction and must not change.
            /// </summary>
            public int cbSize = Marshal.SizeOf(typeof(MONITORINFOEX));
            public RECT rcMonitor;
            public RECT rcWork;
            public int dwFlags;
            /// <summary>
            /// A fixed array of 32 chars marshaled inline, so the managed layout's size matches the
            /// native size that cbSize reports.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public char[] szDevice = new char[32];
        }
    }
}
