/*
 * Embeds a native child window in a WPF layout. BuildWindowCore creates a "static" class window,
 * sized from the constructor's height and width, under the parent handle that WPF supplies. It
 * attaches a brush to that window and returns its handle. DestroyWindowCore later receives that
 * same handle and destroys it. WndProc adds no message handling, and hwndListBox exposes
 * hwndControl, which BuildWindowCore sets to zero.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace ZalmeTor.Source
{
    public class ControlHost : HwndHost
    {
        internal const int WS_CHILD = 0x40000000;
        internal const int WS_VISIBLE = 0x10000000;
        internal const int LBS_NOTIFY = 0X00000001;
        internal const int HOST_ID = 0x00000002;
        internal const int LISTBOX_ID = 0x00000001;
        internal const int WS_VSCROLL = 0x00200000;
        internal const int WS_EX_TRANSPARENT = 0x00000020;
        internal const int WS_BORDER = 0x00800000;

        [DllImport("user32.dll", EntryPoint = "CreateWindowEx", CharSet = CharSet.Unicode)]
        internal static extern IntPtr CreateWindowEx(
            int dwExStyle,
            string lpszClassName,
            string lpszWindowName,
            int style,
            int x, int y,
            int width, int height,
            IntPtr hwndParent,
            IntPtr hMenu,
            IntPtr hInst,
            [MarshalAs(UnmanagedType.AsAny)] object pvParam);
        [DllImport("user32.dll", EntryPoint = "DestroyWindow", CharSet = CharSet.Unicode)]
        internal static extern bool DestroyWindow(IntPtr hwnd);

        [DllImport("gdi32.dll", EntryPoint = "CreateSolidBrush", CharSet = CharSet.Unicode)]
        internal static extern IntPtr CreateSolidBrush(uint theColor);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongW")]
        private static extern IntPtr SetWindowLongPtr32(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        private IntPtr hwndControl;
        private IntPtr hwndHost;

        private int hostHeight;
        private int hostWidth;

        /// <summary>
        /// The casts truncate toward zero, so a height of 120.7 becomes a 120-pixel window.
        /// </summary>
        public ControlHost(double height, double width)
        {
            hostHeight = (int)height;
            hostWidth = (int)width;
        }
        /// <summary>
        /// Leaves both sizes at zero, so BuildWindowCore creates a 0 by 0 window.
        /// </summary>
        public ControlHost()
        {
        }
        public IntPtr hwndListBox { get { return hwndControl; } }
        /// <summary>
        /// Sets handled to false and returns zero for every message.
        /// </summary>
        protected override IntPtr
        WndProc(IntPtr hwnd, int msg, IntPtr wParam,
            IntPtr lParam, ref bool handled)
        {
            handled = false;
            return IntPtr.Zero;
        }
        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            DestroyWindow(hwnd.Handle);
        }

        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            // Both handles are cleared first, so a rebuild never exposes a handle from an earlier
            // build.
            hwndControl = IntPtr.Zero;
            hwndHost = IntPtr.Zero;

            // For a child window the hMenu argument carries the control identifier, here HOST_ID.
            // The window is placed at the parent's top-left corner.
            hwndHost = CreateWindowEx(0, "static", "",
                        WS_CHILD | WS_VISIBLE,
                        0, 0,
                        hostWidth, hostHeight,
                        hwndParent.Handle,
                        (IntPtr)HOST_ID,
                        IntPtr.Zero,
                        0);
            // Creates a solid brush from color value zero and passes it to SetWindowLongW on the
            // host window at index -10.
            IntPtr brush = CreateSolidBrush(0x00000000);
            SetWindowLongPtr32(hwndHost, -10, brush);
            // The returned HandleRef is what WPF later passes back to DestroyWindowCore.
            return new HandleRef(this, hwndHost);
        }


    }
}
