/*
 * Hosts a floating WPF window and tells App.MainWin when the user finishes moving it, when it
 * moves while active, and when it closes. A Win32 hook catches the end of each move or resize
 * loop. The sizeChenged flag is set on every resize and cleared on the next move-end or active
 * location change, so resizes are not reported as drags. Escape closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
//----------
using ZalmeTor.Windows;
using ZalmeTor.Source;

namespace ZalmeTor.Windows
{
    /// <summary>
    /// Interaction logic for FloatingWin.xaml
    /// </summary>
    public partial class FloatingWin : Window
    {
        /// <summary>
        /// The constructor sets this to -1, and nothing in this class changes it afterwards.
        /// </summary>
        public int PanelIndex;
        private FrameworkElement _control;
        private Panel _originalParent;
        private int _originalIndex;
        private Window _fullscreenWindow;
        private bool sizeChenged = false;
        /// <summary>
        /// Win32 message sent once a move or resize loop ends.
        /// </summary>
        private const int WM_EXITSIZEMOVE = 0x0232;
        //-------------------------------
        public FloatingWin()
        {
            PanelIndex = -1;
            InitializeComponent();
        }

        /// <summary>
        /// The hook is added here because the HwndSource exists only after the native window has
        /// been created.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            var source = PresentationSource.FromVisual(this) as HwndSource;
            source.AddHook(new HwndSourceHook(WndProc));
        }
        /// <summary>
        /// The handled flag is left false and zero is returned, so WPF still processes every
        /// message normally.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                // When the title bar is dragged, no SizeChanged fires, so CheckDragWindow runs.
                // When a border is dragged, the flag is set, the call is skipped and the flag is
                // reset.
                case WM_EXITSIZEMOVE:
                    if (!sizeChenged)
                    {
                        App.MainWin.CheckDragWindow(this);
                    }
                    sizeChenged = false;
                break;
            }
            //---------------
            return IntPtr.Zero;
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            //---------------------
            if (IsActive)
            {
                // Location changes while the window is inactive are ignored and leave the flag
                // untouched.
                if (!sizeChenged) App.MainWin.ChildWindowChangedLocation(this);
                sizeChenged = false;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // PreCloseWindow runs before CheckForClosePanel, which receives this window and a null
            // second argument.
            App.MainWin.PreCloseWindow();
            App.MainWin.CheckForClosePanel(this, null);
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            sizeChenged = true;
            App.MainWin.PreCloseWindow();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Hands keyboard focus back to the owner, if one is set, once this window is gone.
            if (Owner != null) Owner.Focus();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) Close();
        }
    }
}
