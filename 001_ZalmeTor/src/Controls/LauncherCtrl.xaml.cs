/*
 * Runs an external executable inside this control. After a short timer delay it copies resources
 * into a Data\build folder, starts CA3D.exe, waits until that process is idle, and reparents its
 * main window into the HWND that hosts griHost. It then centers the window and clips it to size.
 * Each size change of griHost re-runs the same placement, which relies on ChildHandle having been
 * set by an earlier StartLaunching.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Lógica de interacción para LauncherCtrl.xaml
    /// </summary>
    public partial class LauncherCtrl : UserControl
    {
        /// <summary>
        /// Both handles are set by Launch. HostHandle is the Win32 handle of the HwndSource that
        /// contains griHost, and ChildHandle is the launched process's main window.
        /// </summary>
        private IntPtr HostHandle, ChildHandle;
        private Process ChildProcess = null;
        DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();


        [DllImport("user32.dll")]
        static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        public LauncherCtrl()
        {
            InitializeComponent();

            timer.Interval = new TimeSpan(0, 0, 0, 0, 100); // 0.1 second
            timer.Tick += Timer_Tick;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer first means each StartLaunching call produces a single Launch
            // call.
            timer.Stop();
            Launch();
        }

        public void StartLaunching()
        {
            //Resume a little for loading layout before do it
            timer.Start();
        }

        private void Launch()
        {
            // Any exception from creating the folder, copying, starting the process or reparenting
            // is caught and ignored here.
            try
            {
                // Copy the contents to build from data container to a temp directory, the engine will execute it
                string temp_dir = App.CurrentDirectory + "Data\\build";
                if (!System.IO.Directory.Exists(temp_dir))
                    System.IO.Directory.CreateDirectory(temp_dir);
                App.MainWin.resources.CopyResourcesTo(false,temp_dir);

                ChildProcess = Process.Start(App.CurrentDirectory + "CA3D.exe");
                // Blocks the UI thread until the started process is waiting for input, before
                // MainWindowHandle is read.
                ChildProcess.WaitForInputIdle();

                ChildHandle = ChildProcess.MainWindowHandle;
                var source = (HwndSource)HwndSource.FromVisual(griHost);
                HostHandle = source.Handle;

                SetParent(ChildHandle, HostHandle);
                SetLaunchedWindowSizeAndPos();

            }
            catch { }

        }


        /// <summary>
        /// With no arguments the control's ActualWidth and ActualHeight are used, and only nheight
        /// is tested for -1. The window is centered when the area is larger than the game's gobject
        /// size, and clipped to that size. For example, a 1000x700 area with an 800x600 game gives
        /// offsets 100 and 50 and a size of 800x600, while a 600x400 area gives offsets 0 and 0 and
        /// keeps 600x400.
        /// </summary>
        private void SetLaunchedWindowSizeAndPos(int nwidth = -1, int nheight = -1)
        {
            if (nheight == -1)
            {
                nwidth = (int)ActualWidth;
                nheight = (int)ActualHeight;
            }

            Model.Game set = App.MainWin.resources.GetGameSettings();

            int whost_minus = Math.Max((int)((nwidth - set.gobject.width) * 0.5f),0);
            int hhost_minus = Math.Max((int)((nheight - set.gobject.height) * 0.5f),0);

            if (nwidth > set.gobject.width) { nwidth = (int)set.gobject.width; }
            if (nheight > set.gobject.height) { nheight = (int)set.gobject.height; }

            // Offsets are measured from the top-left corner of App.MainWin, so the child lands
            // where this control sits inside the main window.
            Point ofssetScreenPos = this.TranslatePoint(new Point(0, 0), App.MainWin);

            MoveWindow(ChildHandle,              // window handle
                        whost_minus + (int)ofssetScreenPos.X,                   // horizontal position 
                        hhost_minus + (int)ofssetScreenPos.Y,                   // vertical position 
                         nwidth,                  // width
                         nheight,                  // height
                         true);                  // repaint

        }

        private void GriHost_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetLaunchedWindowSizeAndPos((int)e.NewSize.Width, (int)e.NewSize.Height);
        }
    }
}
