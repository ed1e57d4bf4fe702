using System;
using System.Runtime.InteropServices;
using static CA3DCLR.Module1;

namespace CA3DCLR
{
    /// <summary>
    /// Plays the game inside the editor: a GL child window of its own, in which the engine's game
    /// player runs the game saved into the build folder (see CA3D.SaveInit_CA3D). Setup loads the
    /// game; Start, Pause and Stop run it; GameRender draws one frame.
    /// </summary>
    public unsafe class CA3DLauncher : System.Windows.Interop.HwndHost
    {
        int hostHeight;
        int hostWidth;
        HDC__* m_hDC;
        HWND__* hWnd;
        HGLRC__* m_hglrc;

        /// <summary>
        /// Size is truncated toward zero, as in CA3D; ReSizeGLScene sets the real size later.
        /// </summary>
        public CA3DLauncher(double height, double width)
        {
            this.hostHeight = (int)height;
            this.hostWidth = (int)width;
        }

        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            HDC__* hdc;
            hWnd = CA3D.CreateGLWindow(hwndParent, hostWidth, hostHeight, out hdc);
            m_hDC = hdc;
            m_hglrc = wglCreateContext(m_hDC);
            return new HandleRef(this, (IntPtr)hWnd);
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            wglDeleteContext(m_hglrc);
            m_hglrc = null;
            DestroyWindow((HWND__*)hwnd.Handle.ToPointer());
        }

        public void Setup()
        {
            wglMakeCurrent(m_hDC, m_hglrc);
            LauncherSetup(m_hDC);
        }

        public void Start()
        {
            LauncherStart();
        }

        public void Pause()
        {
            LauncherPause();
        }

        public void Stop()
        {
            LauncherStop();
        }

        public void GameRender()
        {
            wglMakeCurrent(m_hDC, m_hglrc);
            LauncherRender();
            SwapBuffers(m_hDC);
        }

        public void RenderToFile()
        {
            LauncherRenderToFile();
        }

        /// <summary>
        /// The screen position of the window, in device pixels.
        /// </summary>
        public void UpdateWindPos(float x, float y)
        {
            LauncherWindowPos(x, y);
        }

        /// <summary>
        /// Fits the game's aspect ratio (GetWidth : GetHeight) inside a w by h box, as
        /// CA3D.ReSizeGLScene does: the scale is the smaller of w / width and h / height. The
        /// window is moved to (x, y) at the truncated size, and that size is returned.
        /// </summary>
        public System.Drawing.Point ReSizeGLScene(int x, int y, float w, float h, bool game_change, bool update)
        {
            wglMakeCurrent(m_hDC, m_hglrc);
            if (h == 0) h = 1;
            float width = GetWidth();
            float height = GetHeight();
            float gscale = Math.Min(w / width, h / height);
            width *= gscale;
            height *= gscale;

            if (game_change) LauncherChangeWinSize(width, height, update);
            // Flag 4 is SWP_NOZORDER.
            SetWindowPos(hWnd, null, x, y, (int)width, (int)height, 4);

            return new System.Drawing.Point((int)width, (int)height);
        }

        /// <summary>
        /// Hides UIElement.MouseMove, the event of the same name.
        /// </summary>
        public new void MouseMove(float x, float y)
        {
            LauncherMouseMove(x, y);
        }

        public void MouseLButtonDown(float x, float y)
        {
            LauncherMouseLButtonDown(x, y);
        }

        public void MouseLButtonUp()
        {
            LauncherMouseLButtonUp();
        }

        public void MouseRButtonDown()
        {
            LauncherMouseRButtonDown();
        }

        public void MouseRButtonUp()
        {
            LauncherMouseRButtonUp();
        }

        /// <summary>
        /// key is a Win32 virtual-key code; down is true on press and false on release.
        /// </summary>
        public void KeyInput(int key, bool down)
        {
            LauncherKeyInput(key, down);
        }

        public void CharacterInput(int code)
        {
            LauncherCharacterInput(code);
        }
    }
}
