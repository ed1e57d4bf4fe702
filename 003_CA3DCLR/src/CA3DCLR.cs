/*
 * Hosts a native OpenGL game engine inside a WPF window by deriving from HwndHost and forwarding
 * most public calls to statically imported Module1 functions. The wrappers convert .NET strings
 * into native character pointers before each engine call. Every rendering method works the same
 * way: it makes the shared primary GL context m_hglrc1 current on m_hDC for the calling thread,
 * draws, and then swaps buffers. A second context, m_hglrc2, can be created for a worker thread
 * and shares lists with the first. The load and runsetup flags decide whether Setup runs
 * first-time setup, a reload or nothing; ResetEngine and EmptyEngine set those flags again.
 * Private helpers copy control, button, view box and physics settings between managed CA3D_
 * objects and native WRP_ structures, one field at a time.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Linq.Expressions;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Interop;
using System.Security.Permissions;
using System.Runtime.ExceptionServices;
using CA3DCLR;
using static CA3DCLR.Module1;
using System.Windows.Media.Media3D;

namespace CA3DCLR
{
    public unsafe partial class CA3D : System.Windows.Interop.HwndHost
    {
        /// <summary>
        /// Bit masks for glClear; ClearScreen ORs the two so that colour and depth are cleared in a
        /// single call.
        /// </summary>
        const uint GL_COLOR_BUFFER_BIT = 0x00004000;
        const uint GL_DEPTH_BUFFER_BIT = 0x00000100;

        /// <summary>
        /// True when Setup should run the engine's setup or reload. The constructor sets it only
        /// for an instance created without a source CA3D, and ResetEngine and EmptyEngine set it
        /// again.
        /// </summary>
        bool load;
        /// <summary>
        /// Records whether GameSetup has already run, so the next Setup with load set calls
        /// GameReload instead. ResetEngine and EmptyEngine clear it to force a fresh GameSetup.
        /// </summary>
        bool runsetup;
        /// <summary>
        /// Requested host size, truncated from the double passed to the constructor; for example,
        /// 300.7 becomes 300.
        /// </summary>
        int hostHeight;
        int hostWidth;
        /// <summary>
        /// Device context used by every wglMakeCurrent, SwapBuffers and SetHDC call in this class;
        /// both GL contexts are bound to it.
        /// </summary>
        HDC__* m_hDC;
        /// <summary>
        /// Native window that WndProc paints and that ReSizeGLScene moves and resizes through
        /// SetWindowPos.
        /// </summary>
        HWND__* hWnd;
        /// <summary>
        /// Primary GL context used by every rendering method here. A CA3D built from another
        /// instance copies that instance's pointer rather than holding its own.
        /// </summary>
        HGLRC__* m_hglrc1 = null;
        /// <summary>
        /// Optional context for a worker thread, created by UseSecondThread and freed by
        /// DeleteSecondThread. It is null when absent or when sharing with m_hglrc1 failed.
        /// </summary>
        HGLRC__* m_hglrc2 = null;
        IntPtr hwndHost;
        /// <summary>
        /// Handle returned by the hwndListBox property.
        /// </summary>
        IntPtr hwndControl;

        /// <summary>
        /// When disposing, ReleaseHost runs first, and base.Dispose(true) sits in finally so the
        /// HwndHost base is still disposed if ReleaseHost throws. On the finalizer path only the
        /// base runs.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseHost();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(disposing);
            }
        }
        void ReleaseHost()
        {
        }

        /// <summary>
        /// Read-only view of hwndControl under a different name.
        /// </summary>
        public IntPtr hwndListBox { get { return hwndControl; } }


        /// <summary>
        /// Creates a host of the given size and starts the engine through GameStartPoint. Passing
        /// an existing CA3D reuses its primary context and leaves load false, so Setup on this
        /// instance only makes the context current. Passing null marks this instance as the one
        /// that must set up the engine.
        /// </summary>
        public CA3D(CA3D ca3d, double height, double width)
        {
            // Stays false only if GameStartPoint or an earlier step throws. The finally block then
            // disposes the base host before the exception propagates to the caller.
            bool flag = false;

            try
            {
                this.runsetup = false;
                this.hostHeight = (int)height;
                this.hostWidth = (int)width;
                GameStartPoint();

                // A second view over an engine that is already set up. Only the context pointer is
                // copied, so the source instance's m_hglrc1 must stay alive for as long as this
                // one renders with it.
                if (ca3d != null)
                {
                    this.load = false;
                    this.m_hglrc1 = ca3d.m_hglrc1;
                    flag = true;
                }
                else
                {
                    this.load = true;
                    this.m_hglrc1 = null;
                    this.m_hglrc2 = null;
                    flag = true;
                }
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Neither calls GameStartPoint nor sets load, which stays false by default. Setup
        /// therefore only binds the context until ResetEngine or EmptyEngine sets load.
        /// </summary>
        public CA3D()
        {
            this.m_hglrc1 = null;
            this.m_hglrc2 = null;
        }

        /// <summary>
        /// Only message 0x0F is acted on, with a BeginPaint and EndPaint pair on hWnd and nothing
        /// drawn between them; GL frames appear only through the explicit render methods. Every
        /// message returns IntPtr.Zero, and handled is never changed.
        /// </summary>
        protected override IntPtr WndProc(IntPtr hwnd,
        int msg,
        IntPtr wParam,
        IntPtr lParam,
        ref bool handled)
        {
            switch (msg)
            {
                case 0x0F:
                    BeginPaint(hWnd, null);
                    EndPaint(hWnd, null);
                    break;

                default:
                    break;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Called when the HwndHost tears down its window; the handle is cast back to the native
        /// window pointer type for DestroyWindow.
        /// </summary>
        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            DestroyWindow((HWND__*)hwnd.Handle.ToPointer());
        }

        /// <summary>
        /// Run this on the worker thread that will use the context, after m_hglrc1 exists. It
        /// creates a context on m_hDC and shares lists with m_hglrc1, so shared objects are visible
        /// to both. If sharing fails, the new context is deleted and m_hglrc2 becomes null; the
        /// final wglMakeCurrent then passes null and the thread ends with no context current.
        /// </summary>
        public void UseSecondThread()
        {
            this.m_hglrc2 = wglCreateContext(this.m_hDC);
            if (wglShareLists(this.m_hglrc1, this.m_hglrc2) == 0)
            {
                wglDeleteContext(this.m_hglrc2);
                this.m_hglrc2 = null;
            }
            wglMakeCurrent(this.m_hDC, this.m_hglrc2);
        }

        /// <summary>
        /// Rebinds the worker context after UnuseSecondThread; does nothing when UseSecondThread
        /// left m_hglrc2 null.
        /// </summary>
        public void MakeCurrentSecondThread()
        {
            if (this.m_hglrc2 != null)
            {
                wglMakeCurrent(this.m_hDC, this.m_hglrc2);
            }
        }

        /// <summary>
        /// Releases whatever context is current on the calling thread. A GL context can be current
        /// on only one thread at a time, so call this on the worker before another thread binds
        /// m_hglrc2 or before DeleteSecondThread.
        /// </summary>
        public void UnuseSecondThread()
        {
            wglMakeCurrent(this.m_hDC, null);
        }

        /// <summary>
        /// Deletes m_hglrc2 and sets it to null, so a repeated call does nothing.
        /// </summary>
        public void DeleteSecondThread()
        {
            if (this.m_hglrc2 != null)
            {
                wglDeleteContext(this.m_hglrc2);
                this.m_hglrc2 = null;
            }
        }

        /// <summary>
        /// Builds a managed string from a zero-terminated narrow buffer; GetCA3DControl uses it to
        /// read tagval1 back from native memory.
        /// </summary>
        public unsafe string CharToString(sbyte* s)
        {
            string r_str = null;

            r_str = new string(s);

            return r_str;
        }

        /// <summary>
        /// Wide-character counterpart of CharToString; it reads up to the first zero char.
        /// </summary>
        public unsafe string WCharToString(char* s)
        {
            string r_str = null;

            r_str = new string(s);

            return r_str;
        }

        /// <summary>
        /// Pointer position goes to the engine unchanged. Left-button down also carries
        /// coordinates, while the other button wrappers pass no arguments.
        /// </summary>
        public void MouseMove_CA3D(float xpos, float ypos)
        {
            MouseMoveCA3D(xpos, ypos);
        }

        public void MouseLButtonDown_CA3D(float mousex, float mousey)
        {
            MouseLButtonDown(mousex, mousey);
        }

        public void MouseLButtonUp_CA3D()
        {
            MouseLButtonUp();
        }

        public void MouseRButtonDown_CA3D()
        {
            MouseRButtonDown();
        }

        public void MouseRButtonUp_CA3D()
        {
            MouseRButtonUp();
        }

        /// <summary>
        /// Forwards the character code to CharacterInput unchanged.
        /// </summary>
        public void CharacterInput_CA3D(int code)
        {
            CharacterInput(code);
        }

        /// <summary>
        /// Forwards to EnableGameControl with enable and input in the same order.
        /// </summary>
        public void EnableGameInput(bool enable, int input)
        {
            EnableGameControl(enable, input);
        }

        /// <summary>
        /// Returns the engine's GetWidth value, the same width ReSizeGLScene uses as its aspect
        /// source.
        /// </summary>
        public float GetGameWidth()
        {
            float r_gwidth = GetWidth();

            return r_gwidth;
        }

        public float GetGameHeight()
        {
            float r_gheight = GetHeight();

            return r_gheight;
        }

        /// <summary>
        /// Names go to the engine through StringToChar, whereas file paths in this class go through
        /// StringToWChar.
        /// </summary>
        public void SetGameName_CA3D(string name)
        {
            SetGameName(StringToChar(name));
        }

        /// <summary>
        /// The name takes the same narrow conversion; fullscreen is passed through unchanged.
        /// </summary>
        public void UpdateGameSettings_CA3D(string name, bool fullscreen)
        {
            UpdateGameSettings(StringToChar(name), fullscreen);
        }

        public void UpdateGameResolution_CA3D(float w, float h)
        {
            UpdateGameResolution(w, h);
        }

        public void SetFixWidthAndHeight_CA3D(float w, float h)
        {
            SetFixWidthAndHeight(w, h);
        }

        /// <summary>
        /// Binds the primary context before SetRenderState, so the engine call runs with that
        /// context current on this thread, as in every rendering entry point here.
        /// </summary>
        public unsafe void SetSceneState(int state)
        {
            wglMakeCurrent(m_hDC, m_hglrc1);
            SetRenderState(state);
        }

        /// <summary>
        /// Fits the engine's game size, taken from GetWidth and GetHeight, into a w by h box at the
        /// same aspect ratio. It then places the native window at x, y with that size and returns
        /// it as a Point whose X is the width and Y the height. For an 800 by 600 game in a 1000 by
        /// 500 box, height becomes 500 and width 500 times 800/600, about 666.7; that fits, giving
        /// 666 by 500 after truncation.
        /// </summary>
        public unsafe System.Drawing.Point ReSizeGLScene(int x, int y, float w, float h, bool game_change, bool update)
        {
            float width = 0.0f;
            float height = 0.0f;
            float gscale = 0.0f;
            wglMakeCurrent(m_hDC, m_hglrc1);

            // A zero box height is raised to 1 so that a branch fitting to h never yields zero
            // height.
            if (h == 0) h = 1;
            width = GetWidth();
            height = GetHeight();

            // Portrait game: the branches first fit one side of the box, then refit to the other
            // side if the first result overflows.
            if (width < height)
            {
                // Box wider than tall: fit height to h first. Example: a 600 by 800 game in a 1000
                // by 500 box gives gscale 0.75, height 500 and width 375, which fits within 1000.
                if (w > h)
                {
                    gscale = width / height;
                    height = h;
                    width = height * gscale;
                    if (width > w)
                    {
                        gscale = height / width;
                        width = w;
                        height = width * gscale;
                    }
                }
                else
                {
                    // Box taller than or as tall as it is wide: fit width to w first, then fall
                    // back to fitting height when the result exceeds h.
                    gscale = height / width;
                    width = w;
                    height = width * gscale;
                    if (height > h)
                    {
                        gscale = width / height;
                        height = h;
                        width = height * gscale;
                    }
                }
            }
            else
            {
                // Landscape or square game in a tall box: fit width first. Example: 800 by 600 in
                // 400 by 500 gives gscale 0.75, width 400 and height 300, which fits within 500.
                if (w < h)
                {
                    gscale = height / width;
                    width = w;
                    height = width * gscale;
                    if (height > h)
                    {
                        gscale = width / height;
                        height = h;
                        width = height * gscale;
                    }
                }
                else
                {
                    // Landscape game in a wide box: fit height first. Example: 800 by 600 in 700
                    // by 600 would give width 800, which overflows, so it refits with gscale 0.75
                    // to width 700 and height 525.
                    gscale = width / height;
                    height = h;
                    width = height * gscale;
                    if (width > w)
                    {
                        gscale = height / width;
                        width = w;
                        height = width * gscale;
                    }
                }
            }

            // The engine is told about the new size only when game_change is set; update goes with
            // it.
            if (game_change) ChangeWinSize(width, height, update);
            // The fitted size is truncated to whole pixels for SetWindowPos; the same truncated
            // values are returned.
            SetWindowPos(hWnd, null, x, y, (int)width, (int)height, 4);

            return new System.Drawing.Point((int)width, (int)height);
        }

        /// <summary>
        /// Always binds the primary context. With load set, the first call runs GameSetup and later
        /// calls run GameReload; either way, SetHDC then hands m_hDC to the engine. With load
        /// false, nothing else happens.
        /// </summary>
        public unsafe void Setup()
        {
            wglMakeCurrent(m_hDC, m_hglrc1);
            if (load == true)
            {
                if (runsetup == false)
                {
                    // Set before GameSetup runs, so even if GameSetup throws, the next Setup takes
                    // the reload path.
                    runsetup = true;
                    GameSetup();
                }
                else
                {
                    GameReload();
                }

                SetHDC(m_hDC);
            }
        }

        /// <summary>
        /// Resets the engine and sets load and runsetup so that the next Setup performs a full
        /// GameSetup rather than a reload. This also makes Setup active on an instance that started
        /// with load false.
        /// </summary>
        public void ResetEngine()
        {
            Reset();
            load = true; runsetup = false;
        }

        /// <summary>
        /// Sets the flags the same way as ResetEngine, after Empty instead of Reset.
        /// </summary>
        public void EmptyEngine()
        {
            Empty();
            load = true; runsetup = false;
        }

        public void Pause()
        {
            GamePause();
        }

        public void Stop()
        {
            GameStop();
        }

        // Release Game
        public void Release()
        {
            ReleaseGame();
        }

        public void GameRender()
        {
        }

        /// <summary>
        /// Clears colour and depth on the primary context and swaps, so the window shows an empty
        /// frame.
        /// </summary>
        public unsafe void ClearScreen()
        {
            wglMakeCurrent(m_hDC, m_hglrc1);

            glClear(GL_COLOR_BUFFER_BIT | GL_DEPTH_BUFFER_BIT);

            SwapBuffers(m_hDC);
        }

        /// <summary>
        /// Draws the engine's screen with the primary context current, then swaps to present it.
        /// </summary>
        public unsafe void ScreenRender()
        {
            wglMakeCurrent(m_hDC, m_hglrc1);
            RenderScreen();
            SwapBuffers(m_hDC);
        }


        /// <summary>
        /// Speed and camera setters below pass their float values to the engine unchanged.
        /// </summary>
        public void GameSpeed(float spd)
        {
            SetGameSpeed(spd);
        }

        public void SetCameraSpeed_CA3D(float spd)
        {
            SetCameraSpeed(spd);
        }

        public void SetCameraSpeedMultiply_CA3D(float mul)
        {
            SetCameraSpeedMultiply(mul);
        }

        /// <summary>
        /// Returns the engine's current camera speed unchanged.
        /// </summary>
        public float GetCameraSpeed_CA3D()
        {
            float r_res = GetCameraSpeed();
            return r_res;
        }

        public void SetRenderSettings_CA3D(bool grid2d, bool grid3d, bool bbox)
        {
            SetRenderSettings(grid2d, grid3d, bbox);
        }

        /// <summary>
        /// Path strings such as this one are converted with StringToWChar before the engine call.
        /// </summary>
        public unsafe void SaveGameItems_CA3D(string path)
        {
            SaveGameItems(StringToWChar(path));
        }

        public void AddGameIndex_CA3D(int type, int lidx, int sidx)
        {
            AddGameIndex(type, lidx, sidx);
        }

        public void RenderToFile_CA3D()
        {
            RenderToFile();
        }

        /// <summary>
        /// Always passes true as the second argument to SetViewMode.
        /// </summary>
        public void SetViewMode_CA3D(int vmode)
        {
            SetViewMode(vmode, true);
        }

        public void RestoreDeletedObject_CA3D(int lidx, int idx, int type)
        {
            RestoreDeletedObject(lidx, idx, type);
        }

        public void UnselectObject_CA3D(int lidx, int idx, int type)
        {
            UnselectObject(lidx, idx, type);
        }

        /// <summary>
        /// Returns the engine's result for adding mesh idx to level lidx at x, y, z, unchanged.
        /// </summary>
        public int AddPrimaryMeshToLevel_CA3D(int idx, int lidx, float x, float y, float z)
        {
            int r_res = AddPrimaryMeshToLevel(idx, lidx, x, y, z);
            return r_res;
        }

        public unsafe void SaveInit_CA3D(string str)
        {
            SaveInit(StringToWChar(str));
        }

        public void SaveAll_CA3D()
        {
            SaveAll();
        }

        /// <summary>
        /// Any exception, including access violations from native code allowed by the attribute, is
        /// turned into the -1 failure result. The caller cannot tell a thrown failure from the
        /// engine itself returning -1. load_data is true unless the asset's data (a sound file's
        /// sound) is to be loaded later.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public unsafe int Load_CA3D(int idx, int sidx, int type, string filepath, bool load_data = true)
        {
            int r_res = -1;

            try
            {
                // StringToWChar runs inside the try as well, so a failure while converting
                // filepath also ends in the failure result.
                r_res = Load(idx, sidx, type, StringToWChar(filepath), load_data);
            }
            catch
            {
                r_res = -1;
            }

            return r_res;
        }

        /// <summary>
        /// An exception from the native save reaches the caller, so it sees that the save failed.
        /// </summary>
        public unsafe void Save_CA3D(int idx, int sidx, int type, string filepath)
        {
            Save(idx, sidx, type, StringToWChar(filepath));
        }

        public unsafe void UpdateAssetName_CA3D(int idx, int sidx, int type, string name)
        {
            UpdateAssetName(idx, sidx, type, StringToWChar(name));
        }

        public unsafe int GetAssetFileType_CA3D(string path)
        {
            int r_res = GetAssetFileType(StringToWChar(path));
            return r_res;
        }

        /// <summary>
        /// Like the other Add wrappers in this class, returns the engine's result unchanged.
        /// </summary>
        public int AddAction_CA3D()
        {
            int r_res = AddAction();
            return r_res;
        }

        public int GetFunctionsCount_CA3D()
        {
            int r_res = GetFunctionsCount();
            return r_res;
        }

        public int GetActionsCount_CA3D() // action
        {
            int r_res = GetActionsCount();
            return r_res;
        }

        public int GetActionCommandCount_CA3D(int idx) // action
        {
            int r_res = GetActionCommandCount(idx);
            return r_res;
        }

        /// <summary>
        /// Returns the engine's result; the name is converted with StringToWChar, unlike
        /// SetGameName_CA3D, which uses the narrow conversion.
        /// </summary>
        public unsafe int SetActionName_CA3D(int idx, string name)
        {
            int r_res = SetActionName(idx, StringToWChar(name));
            return r_res;
        }

        /// <summary>
        /// The action's code text is passed as a wide string.
        /// </summary>
        public unsafe void UpdateAction_CA3D(int idx, string code)
        {
            UpdateAction(idx, StringToWChar(code));
        }

        public void DeleteAction_CA3D(int idx)
        {
            DeleteAction(idx);
        }

        public void SetReferenced_CA3D(int idx, int sidx, int type, bool @ref)
        {
            SetReferenced(idx, sidx, type, @ref);
        }

        #region SCREEN

        /// <summary>
        /// Returns the engine's result for the new screen unchanged.
        /// </summary>
        public int AddScreen_CA3D()
        {
            int r_res = AddScreen();
            return r_res;
        }

        public void AddScreenChild_CA3D(int idx, int sidx, int type)
        {
            AddScreenChild(idx, sidx, type);
        }

        /// <summary>
        /// Argument order here is idx, type, cidx, unlike AddScreenChild, which takes idx, sidx,
        /// type.
        /// </summary>
        public void DeleteScreenChild_CA3D(int idx, int type, int cidx)
        {
            DeleteScreenChild(idx, type, cidx);
        }

        public void AddScreenKeyboard_CA3D(int idx, int key)
        {
            AddScreenKeyboard(idx, key);
        }

        public void DeleteScreenKeyboard_CA3D(int idx, int kidx)
        {
            DeleteScreenKeyboard(idx, kidx);
        }

        public void AddScreenMouse_CA3D(int idx, int key)
        {
            AddScreenMouse(idx, key);
        }

        public void DeleteScreenMouse_CA3D(int idx, int kidx)
        {
            DeleteScreenMouse(idx, kidx);
        }

        public void AddScreenTimer2D_CA3D(int idx, int key)
        {
            AddScreenTimer2D(idx, key);
        }

        public void DeleteScreenTimer2D_CA3D(int idx, int kidx)
        {
            DeleteScreenTimer2D(idx, kidx);
        }

        public void AddScreenAnimate2D_CA3D(int idx, int key)
        {
            AddScreenAnimate2D(idx, key);
        }

        public void DeleteScreenAnimate2D_CA3D(int idx, int kidx)
        {
            DeleteScreenAnimate2D(idx, kidx);
        }

        public void UnselectControls_CA3D()
        {
            UnselectControls();
        }

        public void SelectAll_CA3D()
        {
            SelectAll();
        }

        public void SetControlsAlignment_CA3D(int align)
        {
            SetControlsAlignment(align);
        }

        /// <summary>
        /// Both corners and the enable flag go to the engine together in one call.
        /// </summary>
        public void SetSelectRect_CA3D(float x1, float y1, float x2, float y2, bool enable)
        {
            SetSelectRect(x1, y1, x2, y2, enable);
        }

        public void SelectedControls_CA3D(float x, float y, int state)
        {
            SelectedControls(x, y, state);
        }

        /// <summary>
        /// These four wrappers use another naming style: ChangeScreenIndex forwards to
        /// ChangeScreen, ChangeControlPos to MoveControl, ChangeControlRot to RotateControl, and
        /// ResizeSelectedControl to ResizeControl.
        /// </summary>
        public void ChangeScreenIndex(int idx)
        {
            ChangeScreen(idx);
        }

        public void ChangeControlPos(float x, float y)
        {
            MoveControl(x, y);
        }

        public void ChangeControlRot(float x, float y)
        {
            RotateControl(x, y);
        }

        public void ResizeSelectedControl(int ang, float sx, float sy, bool fit)
        {
            ResizeControl(ang, sx, sy, fit);
        }

        public void CloneSelectedControl_CA3D()
        {
            CloneSelectedControl();
        }

        public void DeleteScreen_CA3D(int idx)
        {
            DeleteScreen(idx);
        }

        /// <summary>
        /// The zoom, the cx, cy point and center are passed unchanged for screen idx.
        /// </summary>
        public void SetScreenZoom_CA3D(int idx, float zoom, float cx, float cy, bool center)
        {
            SetScreenZoom(idx, zoom, cx, cy, center);
        }

        public void ResetScreenIndexes_CA3D(int idx)
        {
            ResetScreenIndexes(idx);
        }

        public void ChangeScreenChildOrder_CA3D(int idx, int cidx, int cnidx)
        {
            ChangeScreenChildOrder(idx, cidx, cnidx);
        }

        #endregion

        #region LEVEL

        /// <summary>
        /// Level wrappers follow the same forwarding pattern; the few that add logic are noted
        /// where they appear.
        /// </summary>
        public int AddLevel_CA3D()
        {
            int r_res = AddLevel();
            return r_res;
        }

        /// <summary>
        /// with_references is passed straight to CloneSelectedObject.
        /// </summary>
        public void CloneSelectedObject_CA3D(bool with_references)
        {
            CloneSelectedObject(with_references);
        }

        /// <summary>
        /// Converts the engine's integer to bool: exactly 1 is true, and any other value, such as 2
        /// or -1, is false.
        /// </summary>
        public bool IsObjectMoving_CA3D()
        {
            bool r_res = IsObjectMoving() == 1;
            return r_res;
        }

        public void SetTranslationType_CA3D(int type)
        {
            SetTranslationType(type);
        }

        public void MoveObject_CA3D(float mousex, float mousey)
        {
            MoveObject(mousex, mousey);
        }

        public void DeleteLevelObject_CA3D(int lidx, int idx, int type)
        {
            DeleteLevelObject(lidx, idx, type);
        }

        public void UnselectObjects_CA3D()
        {
            UnselectObjects();
        }

        public void ChangeSelectedAxis_CA3D(int axis)
        {
            ChangeSelectedAxis(axis);
        }

        public void ChangeSelectedView_CA3D(int view)
        {
            ChangeSelectedView(view);
        }

        public void ChangeSelectedRenderMode_CA3D(int mode)
        {
            ChangeSelectedRenderMode(mode);
        }

        public void EnablePhysix_CA3D(bool enable)
        {
            EnablePhysix(enable);
        }

        public void ResetCurrentLevel_CA3D()
        {
            ResetCurrentLevel();
        }

        public void AddLevelTexture_CA3D(int idx, int tidx)
        {
            AddLevelTexture(idx, tidx);
        }

        public void DeleteLevelTexture_CA3D(int idx, int tidx)
        {
            DeleteLevelTexture(idx, tidx);
        }

        public void AddLevelSoundFile_CA3D(int idx, int sidx)
        {
            AddLevelSoundFile(idx, sidx);
        }

        public void DeleteLevelSoundFile_CA3D(int idx, int sidx)
        {
            DeleteLevelSoundFile(idx, sidx);
        }

        /// <summary>
        /// Negative indexes such as -1 are dropped without calling the engine; 0 and above are
        /// passed on.
        /// </summary>
        public void ChangeLevel_CA3D(int idx)
        {
            if (idx > -1) ChangeLevel(idx);
        }

        public void GoForwardBackward_CA3D(float forward)
        {
            GoForwardBackward(forward);
        }

        public void GoRightLeftUpDown_CA3D(float deltax, float deltay)
        {
            GoRightLeftUpDown(deltax, deltay);
        }

        public void SetRotateAroundObject_CA3D(bool enable)
        {
            SetRotateAroundObject(enable);
        }

        /// <summary>
        /// Renders one level frame with the primary context current and presents it; x, y and
        /// rpress go to the engine unchanged.
        /// </summary>
        public unsafe void RenderLevel_CA3D(float x, float y, bool rpress)
        {
            wglMakeCurrent(m_hDC, m_hglrc1);
            RenderLevel(x, y, rpress);
            SwapBuffers(m_hDC);
        }

        public void SetObjectsAlignment_CA3D(int align)
        {
            SetObjectsAlignment(align);
        }

        /// <summary>
        /// Follows the same bind, draw and swap sequence as RenderLevel_CA3D, using RenderObject.
        /// </summary>
        public unsafe void RenderObject_CA3D(float x, float y)
        {
            wglMakeCurrent(m_hDC, m_hglrc1);
            RenderObject(x, y);
            SwapBuffers(m_hDC);
        }

        public void SetCameraPositionToCurrentCameraLevel_CA3D(int camidx)
        {
            SetCameraPositionToCurrentCameraLevel(camidx);
        }

        public void SelectObjectByTypeAndIndex_CA3D(int type, int lidx, int index)
        {
            SelectObjectByTypeAndIndex(type, lidx, index);
        }

        /// <summary>
        /// Selection is always attempted first. Because of the &amp;&amp; order, the camera moves
        /// only when SelectObjectByTypeAndIndex returns true and go_near is set.
        /// </summary>
        public void SelectAndGoNearObject_CA3D(int type, int lidx, int index, bool go_near)
        {
            if (SelectObjectByTypeAndIndex(type, lidx, index) && go_near) SetObjectCameraInScene();
        }

        public void SetObjectCameraInScene_CA3D()
        {
            SetObjectCameraInScene();
        }

        public void RemoveSelectedObjects_CA3D()
        {
            RemoveSelectedObjects();
        }

        /// <summary>
        /// Both filename and path are converted to wide strings; others is passed through.
        /// </summary>
        public unsafe void SaveLevelMeshes_CA3D(int idx, string filename, string path, bool others)
        {
            SaveLevelMeshes(idx, StringToWChar(filename), StringToWChar(path), others);
        }

        public void AfterLoadLevelItems_CA3D(int idx)
        {
            AfterLoadLevelItems(idx);
        }

        #endregion

        #region REST

        public void DeleteLevel_CA3D(int idx)
        {
            DeleteLevel(idx);
        }

        public int AddShader_CA3D()
        {
            int r_res = AddShader();
            return r_res;
        }

        /// <summary>
        /// Shader source goes through StringToChar, the narrow conversion, unlike file paths.
        /// </summary>
        public unsafe void UpdateShader_CA3D(int idx, string shader)
        {
            UpdateShader(idx, StringToChar(shader));
        }

        public void DeleteShader_CA3D(int idx)
        {
            DeleteShader(idx);
        }

        public int AddFont_CA3D()
        {
            int r_res = AddFont();
            return r_res;
        }

        /// <summary>
        /// There are two ways to load a font file at idx: this one calls
        /// LoadFontWithoutUpdateAllText, while FontLoad calls LoadFont.
        /// </summary>
        public unsafe void FontLoadWithoutUpdateAllText(int idx, string path)
        {
            LoadFontWithoutUpdateAllText(idx, StringToWChar(path));
        }

        public unsafe void FontLoad(int idx, string path)
        {
            LoadFont(idx, StringToWChar(path));
        }

        public void DeleteFont_CA3D(int idx)
        {
            DeleteFont(idx);
        }

        // Language
        public void AddLanguage_CA3D()
        {
            AddLanguage();
        }

        public void DeleteLanguage_CA3D(int idx)
        {
            DeleteLanguage(idx);
        }

        public int AddGameString_CA3D()
        {
            int r_res = AddGameString();
            return r_res;
        }

        public void DeleteGameSubString_CA3D(int idx, int sidx)
        {
            DeleteGameSubString(idx, sidx);
        }

        /// <summary>
        /// Forwards to DeleteGString, whose name differs from the wrapper's.
        /// </summary>
        public void DeleteGameString_CA3D(int idx)
        {
            DeleteGString(idx);
        }

        public int AddTexture_CA3D()
        {
            int r_res = AddTexture();
            return r_res;
        }

        public unsafe void TextureLoad(int idx, string path)
        {
            LoadTexture(idx, StringToWChar(path));
        }
        public void DeleteTexture_CA3D(int idx)
        {
            DeleteTexture(idx);
        }

        /// <summary>
        /// Passes idx, the size and the int colour to FillTexture unchanged.
        /// </summary>
        public void FillTexture_CA3D(int idx, int width, int height, int color)
        {
            FillTexture(idx, width, height, color);
        }

        public int AddSoundFile_CA3D()
        {
            int r_res = AddSoundFile();
            return r_res;
        }

        public unsafe void SoundFileLoad(int idx, string path)
        {
            LoadSoundFile(idx, StringToWChar(path));
        }

        /// <summary>
        /// path is converted and passed whether play is true or false.
        /// </summary>
        public unsafe void SoundFileCtrl(int idx, bool play, string path)
        {
            SoundFileControl(idx, play, StringToWChar(path));
        }

        public void DeleteSoundFile_CA3D(int idx)
        {
            DeleteSoundFile(idx);
        }

        public int AddVideoFile_CA3D()
        {
            int r_res = AddVideoFile();

            return r_res;
        }

        public void DeleteVideoFile_CA3D(int idx)
        {
            DeleteVideoFile(idx);
        }

        public int AddVariable_CA3D()
        {
            int r_res = AddVariable();
            return r_res;
        }

        public void DeleteVariable_CA3D(int idx)
        {
            DeleteVariable(idx);
        }

        public int AddList_CA3D()
        {
            int r_res = AddList();
            return r_res;
        }

        public void DeleteList_CA3D(int idx)
        {
            DeleteList(idx);
        }

        public int AddFile_CA3D()
        {
            int r_res = AddFile();
            return r_res;
        }

        /// <summary>
        /// A single entry point for both directions: add true calls AddFileVariable, and false
        /// calls DeleteFileVariable, with the same fidx and vidx.
        /// </summary>
        public void AddDeleteFileVariable_CA3D(int fidx, int vidx, bool add)
        {
            if (add) AddFileVariable(fidx, vidx);
            else DeleteFileVariable(fidx, vidx);
        }

        /// <summary>
        /// Same switch for lists: add true calls AddFileList, and false calls DeleteFileList.
        /// </summary>
        public void AddDeleteFileList_CA3D(int fidx, int lidx, bool add)
        {
            if (add) AddFileList(fidx, lidx);
            else DeleteFileList(fidx, lidx);
        }

        public void DeleteGFile_CA3D(int idx)
        {
            DeleteGFile(idx);
        }

        public int AddMaterial_CA3D()
        {
            int r_res = AddMaterial();
            return r_res;
        }

        public void DeleteMaterial_CA3D(int idx)
        {
            DeleteMaterial(idx);
        }

        /// <summary>
        /// Keyboard and mouse items are added for screen sidx and deleted by idx and sidx.
        /// </summary>
        public int AddKeyboard_CA3D(int sidx)
        {
            int r_res = AddKeyboard(sidx);
            return r_res;
        }

        public void DeleteKeyboard_CA3D(int idx, int sidx)
        {
            DeleteKeyboard(idx, sidx);
        }

        public int AddMouse_CA3D(int sidx)
        {
            int r_res = AddMouse(sidx);
            return r_res;
        }

        public void DeleteMouse_CA3D(int idx, int sidx)
        {
            DeleteMouse(idx, sidx);
        }



        #endregion

        #region GUI

        /// <summary>
        /// Copies a managed control description into a native WRP_CONTROL field by field;
        /// GetCA3DControl does the reverse.
        /// </summary>
        private unsafe void GetWRPControl(WRP_CONTROL* co, CA3D_CONTROL c)
        {
            co->x = c.x;
            co->y = c.y;
            co->w = c.w;
            co->h = c.h;
            co->s = c.s;
            co->xp = c.xp;
            co->yp = c.yp;
            co->wp = c.wp;
            co->hp = c.hp;
            co->mhp = c.mhp;
            co->mvp = c.mvp;
            co->@lock = c.@lock;
            co->flipv = c.flipv;
            co->fliph = c.fliph;
            co->lhand = c.lhand;
            co->effect = c.effect;
            co->enable = c.enable;
            co->visible = c.visible;
            // Collapses vstatus to 0 or 1: any positive value, such as 5, becomes 1, and 0 or a
            // negative value becomes 0. GetCA3DControl copies the stored value back unchanged.
            co->vstatus = (byte)(c.vstatus > 0 ? 1 : 0);
            co->margin.x = c.margin.x;
            co->margin.y = c.margin.y;
            co->margin.z = c.margin.z;
            co->margin.w = c.margin.w;
            co->alignm = c.alignm;
            co->focusv = c.focusv;
            co->mmacti = c.mmacti;
            co->degree = c.degree;
            co->rottype = c.rottype;
            co->center.x = c.center.x;
            co->center.y = c.center.y;
            co->sidx = c.sidx;
            co->pidx = c.pidx;
            co->ptyp = c.ptyp;
            // The tag is converted to narrow characters and copied into tagval1, with 20 passed to
            // strcpy_s as the destination size.
            strcpy_s(co->tagval1, 20, StringToChar(c.tagval1));
        }

        /// <summary>
        /// Copies every native control field back into c, converting tagval1 with CharToString.
        /// </summary>
        private unsafe void GetCA3DControl(CA3D_CONTROL c, WRP_CONTROL* wc)
        {
            c.x = wc->x;
            c.y = wc->y;
            c.w = wc->w;
            c.h = wc->h;
            c.s = wc->s;
            c.xp = wc->xp;
            c.yp = wc->yp;
            c.wp = wc->wp;
            c.hp = wc->hp;
            c.mhp = wc->mhp;
            c.mvp = wc->mvp;
            c.@lock = wc->@lock;
            c.flipv = wc->flipv;
            c.fliph = wc->fliph;
            c.lhand = wc->lhand;
            c.effect = wc->effect;
            c.enable = wc->enable;
            c.visible = wc->visible;
            c.vstatus = wc->vstatus;
            c.margin.x = wc->margin.x;
            c.margin.y = wc->margin.y;
            c.margin.z = wc->margin.z;
            c.margin.w = wc->margin.w;
            c.alignm = wc->alignm;
            c.focusv = wc->focusv;
            c.mmacti = wc->mmacti;
            c.degree = wc->degree;
            c.rottype = wc->rottype;
            c.center.x = wc->center.x;
            c.center.y = wc->center.y;
            c.sidx = wc->sidx;
            c.pidx = wc->pidx;
            c.ptyp = wc->ptyp;
            c.tagval1 = CharToString(wc->tagval1);
        }

        /// <summary>
        /// Copies native physics settings into cp, building a new CA3D_VEC3 for each vector and
        /// casting colsha to int.
        /// </summary>
        private unsafe void GetCA3DPhysix(CA3D_PHYSIX cp, WRP_PHYSIX* wp)
        {
            cp.colsha = (int)wp->colsha;
            cp.massob = wp->massob;
            cp.fricti = wp->fricti;
            cp.restit = wp->restit;
            cp.lindam = wp->lindam;
            cp.angdam = wp->angdam;
            cp.radiu1 = wp->radiu1;
            cp.radiu2 = wp->radiu2;
            cp.hheigh = wp->hheigh;
            cp.lfacto = new CA3D_VEC3(wp->lfacto.x, wp->lfacto.y, wp->lfacto.z);
            cp.afacto = new CA3D_VEC3(wp->afacto.x, wp->afacto.y, wp->afacto.z);
            // Constraint values are copied only into an existing cp.constr. When it is null, a
            // default CA3D_CONSTRAINT is assigned and the native constraint is not read.
            if (cp.constr != null)
            {
                cp.constr.cccoli = wp->constr.cccoli;
                cp.constr.cntype = (int)wp->constr.cntype;
                cp.constr.factor = wp->constr.factor;
                cp.constr.relaxa = wp->constr.relaxa;
                cp.constr.softva = wp->constr.softva;
                cp.constr.userfa = wp->constr.userfa;
                cp.constr.axisia = new CA3D_VEC3(wp->constr.axisia.x, wp->constr.axisia.y, wp->constr.axisia.z);
                cp.constr.axisib = new CA3D_VEC3(wp->constr.axisib.x, wp->constr.axisib.y, wp->constr.axisib.z);
                cp.constr.movmax = new CA3D_VEC3(wp->constr.movmax.x, wp->constr.movmax.y, wp->constr.movmax.z);
                cp.constr.movmin = new CA3D_VEC3(wp->constr.movmin.x, wp->constr.movmin.y, wp->constr.movmin.z);
                cp.constr.rotmax = new CA3D_VEC3(wp->constr.rotmax.x, wp->constr.rotmax.y, wp->constr.rotmax.z);
                cp.constr.rotmin = new CA3D_VEC3(wp->constr.rotmin.x, wp->constr.rotmin.y, wp->constr.rotmin.z);
                cp.constr.pivfra = new CA3D_VEC3(wp->constr.pivfra.x, wp->constr.pivfra.y, wp->constr.pivfra.z);
                cp.constr.pivfrb = new CA3D_VEC3(wp->constr.pivfrb.x, wp->constr.pivfrb.y, wp->constr.pivfrb.z);
            }
            else
            {
                cp.constr = new CA3D_CONSTRAINT();
            }

            // An attached object is created only when idx is above 0, so an idx of 0 or below
            // leaves attobj null.
            if (wp->attobj.idx > 0) cp.attobj = new CA3D_COBJECT(wp->attobj.objt, wp->attobj.objl, wp->attobj.idx);
            else cp.attobj = null;
        }

        #endregion

        #region GUI_CONTROLS

        /// <summary>
        /// GUI control wrappers: Add calls take the screen index sidx and return the engine's
        /// result; Delete calls take the control idx and its sidx.
        /// </summary>
        public int AddText_CA3D(int sidx)
        {
            int r_res = AddText(sidx);
            return r_res;
        }

        public void DeleteText_CA3D(int idx, int sidx)
        {
            DeleteText(idx, sidx);
        }

        public int AddTextBox_CA3D(int sidx)
        {
            int r_res = AddTextBox(sidx);
            return r_res;
        }

        public void DeleteTextBox_CA3D(int idx, int sidx)
        {
            DeleteTextBox(idx, sidx);
        }

        public int AddListBox_CA3D(int sidx)
        {
            int r_res = AddListBox(sidx);
            return r_res;
        }

        public void DeleteListBox_CA3D(int idx, int sidx)
        {
            DeleteListBox(idx, sidx);
        }

        public int AddComboBox_CA3D(int sidx)
        {
            int r_res = AddComboBox(sidx);
            return r_res;
        }

        public void DeleteComboBox_CA3D(int idx, int sidx)
        {
            DeleteComboBox(idx, sidx);
        }

        public int AddVideoCtrl_CA3D(int sidx)
        {
            int r_res = AddVideoCtrl(sidx);
            return r_res;
        }

        public void DeleteVideoCtrl_CA3D(int idx, int sidx)
        {
            DeleteVideoCtrl(idx, sidx);
        }

        /// <summary>
        /// play is passed to VideoCtrlPlayPause for control idx on screen sidx.
        /// </summary>
        public void VideoCtrlPlayPause_CA3D(int idx, int sidx, bool play)
        {
            VideoCtrlPlayPause(idx, sidx, play);
        }

        public int AddImage_CA3D(int sidx)
        {
            int r_res = AddImage(sidx);
            return r_res;
        }

        public void DeleteImage_CA3D(int idx, int sidx)
        {
            DeleteImage(idx, sidx);
        }

        public int AddProgressBar_CA3D(int sidx)
        {
            int r_res = AddProgressBar(sidx);
            return r_res;
        }

        public void DeleteProgressBar_CA3D(int idx, int sidx)
        {
            DeleteProgressBar(idx, sidx);
        }

        public int AddJoystickButton_CA3D(int sidx)
        {
            int r_res = AddJoystickButton(sidx);
            return r_res;
        }

        public void DeleteJoystickButton_CA3D(int idx, int sidx)
        {
            DeleteJoystickButton(idx, sidx);
        }

        public int AddSoundCtrl_CA3D(int sidx)
        {
            int r_res = AddSoundCtrl(sidx);
            return r_res;
        }

        public void DeleteSoundCtrl_CA3D(int idx, int sidx)
        {
            DeleteSoundCtrl(idx, sidx);
        }

        public int AddButton_CA3D(int sidx)
        {
            int r_res = AddButton(sidx);
            return r_res;
        }

        /// <summary>
        /// Copies native button settings into b; fields written with an (int) cast are converted
        /// from their native type, and the rest, including both margins per component, are assigned
        /// as they are.
        /// </summary>
        private unsafe void GetButtonClass(CA3D_BUTTON b, WRP_BUTTON* bc)
        {
            b.useiwi = bc->useiwi;
            b.useihe = bc->useihe;
            b.twosta = bc->twosta;
            b.jusorp = bc->jusorp;
            b.borena = bc->borena;
            b.sstfve = bc->sstfve;
            b.sstfho = bc->sstfho;
            b.reback = bc->reback;
            b.retext = bc->retext;
            b.progra = (int)bc->progra;
            b.blendf = (int)bc->blendf;
            b.groupb = (int)bc->groupb;
            b.imgali = (int)bc->imgali;
            b.borcol = (int)bc->borcol;
            b.preact = (int)bc->preact;
            b.fstact = (int)bc->fstact;
            b.fsttex = (int)bc->fsttex;
            b.fstcol = (int)bc->fstcol;
            b.fstble = (int)bc->fstble;
            b.fsthte = (int)bc->fsthte;
            b.fsthco = (int)bc->fsthco;
            b.fsthbl = (int)bc->fsthbl;
            b.sstact = (int)bc->sstact;
            b.ssttex = (int)bc->ssttex;
            b.sstcol = (int)bc->sstcol;
            b.sstble = (int)bc->sstble;
            b.ssthte = (int)bc->ssthte;
            b.ssthco = (int)bc->ssthco;
            b.ssthbl = (int)bc->ssthbl;
            b.textva = (int)bc->textva;
            b.textfc = (int)bc->textfc;
            b.texfhc = (int)bc->texfhc;
            b.textsc = (int)bc->textsc;
            b.texshc = (int)bc->texshc;
            b.textal = (int)bc->textal;
            b.texsal = (int)bc->texsal;
            b.texfst = (int)bc->texfst;
            b.texsst = (int)bc->texsst;
            b.clicsn = (int)bc->clicsn;
            b.hovesn = (int)bc->hovesn;
            b.rotati = bc->rotati;
            b.hovsiz = bc->hovsiz;
            b.imgwid = bc->imgwid;
            b.imghei = bc->imghei;
            b.borthi = bc->borthi;
            b.textfs = bc->textfs;
            b.texthf = bc->texthf;
            b.imgmar.x = bc->imgmar.x;
            b.imgmar.y = bc->imgmar.y;
            b.imgmar.z = bc->imgmar.z;
            b.imgmar.w = bc->imgmar.w;
            b.txtmar.x = bc->txtmar.x;
            b.txtmar.y = bc->txtmar.y;
            b.txtmar.z = bc->txtmar.z;
            b.txtmar.w = bc->txtmar.w;
        }

        public void DeleteButton_CA3D(int idx, int sidx)
        {
            DeleteButton(idx, sidx);
        }

        public int AddViewBox_CA3D(int sidx)
        {
            int r_res = AddViewBox(sidx);
            return r_res;
        }

        /// <summary>
        /// Same pattern as GetButtonClass for view boxes: cast fields become int, and the rest are
        /// assigned directly.
        /// </summary>
        private unsafe void GetViewBoxClass(CA3D_VIEWBOX v, WRP_VIEWBOX* vb)
        {
            v.sortit = vb->sortit;
            v.renbac = vb->renbac;
            v.renmas = vb->renmas;
            v.renfwv = vb->renfwv;
            v.renbor = vb->renbor;
            v.vscena = vb->vscena;
            v.hscena = vb->hscena;
            v.zoopan = vb->zoopan;
            v.hitest = vb->hitest;
            v.progra = (int)vb->progra;
            v.bactex = (int)vb->bactex;
            v.baccol = (int)vb->baccol;
            v.bacble = (int)vb->bacble;
            v.bacblf = (int)vb->bacblf;
            v.mastex = (int)vb->mastex;
            v.masfor = (int)vb->masfor;
            v.borcol = (int)vb->borcol;
            v.effect = (int)vb->effect;
            v.vsctex = (int)vb->vsctex;
            v.hsctex = (int)vb->hsctex;
            v.scrcol = (int)vb->scrcol;
            v.scrble = (int)vb->scrble;
            v.childc = (int)vb->childc;
            v.mashei = vb->mashei;
            v.borthi = vb->borthi;
            v.effrad = vb->effrad;
            v.effval = vb->effval;
            v.vscspd = vb->vscspd;
            v.hscspd = vb->hscspd;
            v.vscpos = vb->vscpos;
            v.hscpos = vb->hscpos;
            v.vscmin = vb->vscmin;
            v.vscmax = vb->vscmax;
            v.hscmin = vb->hscmin;
            v.hscmax = vb->hscmax;
            v.vscllx = vb->vscllx;
            v.hsclly = vb->hsclly;
            v.vscwid = vb->vscwid;
            v.hschei = vb->hschei;
            v.vscbwi = vb->vscbwi;
            v.hscbhe = vb->hscbhe;
            v.zoomva = vb->zoomva;
        }

        /// <summary>
        /// Forwards to AddViewBoxChild with idx, sidx, id and type in that order.
        /// </summary>
        public void AddViewBoxCtrlChild(int idx, int sidx, int id, int type)
        {
            AddViewBoxChild(idx, sidx, id, type);
        }

        public void DeleteViewBoxCtrlChild(int idx, int sidx, int id)
        {
            DeleteViewBoxChild(idx, sidx, id);
        }

        /// <summary>
        /// Passes type as well as id, unlike DeleteViewBoxCtrlChild, which passes only idx, sidx
        /// and id.
        /// </summary>
        public void DeleteViewBoxChildByTypeAndIndex_CA3D(int idx, int sidx, int id, int type)
        {
            DeleteViewBoxChildByTypeAndIndex(idx, sidx, id, type);
        }

        public void DeleteViewBox_CA3D(int idx, int sidx)
        {
            DeleteViewBox(idx, sidx);
        }

        public void ChangeViewBoxChildOrder_CA3D(int idx, int sidx, int cidx, int cnidx)
        {
            ChangeViewBoxChildOrder(idx, sidx, cidx, cnidx);
        }

        public int AddTimer2D_CA3D(int sidx)
        {
            int r_res = AddTimer2D(sidx);
            return r_res;
        }

        public void DeleteTimer2D_CA3D(int idx, int sidx)
        {
            DeleteTimer2D(idx, sidx);
        }

        public int AddAnimate2D_CA3D(int sidx)
        {
            int r_res = AddAnimate2D(sidx);
            return r_res;
        }

        public void DeleteAnimate2D_CA3D(int idx, int sidx)
        {
            DeleteAnimate2D(idx, sidx);
        }

        public int AddSlider_CA3D(int sidx)
        {
            int r_res = AddSlider(sidx);
            return r_res;
        }

        public void DeleteSlider_CA3D(int idx, int sidx)
        {
            DeleteSlider(idx, sidx);
        }

        #endregion

        #region ACTORS

        /// <summary>
        /// Actor wrappers take the level index lidx; Add returns the engine's result unchanged.
        /// </summary>
        public int AddSoundBox_CA3D(int lidx)
        {
            int r_res = AddSoundBox(lidx);
            return r_res;
        }

        /// <summary>
        /// play is passed through to PlaySoundBox for actor idx in level lidx.
        /// </summary>
        public void PlaySoundBox_CA3D(int idx, int lidx, bool play)
        {
            PlaySoundBox(idx, lidx, play);
        }

        public void DeleteSoundBox_CA3D(int idx, int lidx)
        {
            DeleteSoundBox(idx, lidx);
        }

        public int AddParticleSystem_CA3D(int lidx)
        {
            int r_res = AddParticleSystem(lidx);
            return r_res;
        }

        public void AddParticleSystemCollisionPlane_CA3D(int idx, int lidx)
        {
            AddParticleSystemCollisionPlane(idx, lidx);
        }

        public void DeleteParticleSystemCollisionPlane_CA3D(int idx, int lidx, int pidx)
        {
            DeleteParticleSystemCollisionPlane(idx, lidx, pidx);
        }

        public void DeleteParticleSystem_CA3D(int idx, int lidx)
        {
            DeleteParticleSystem(idx, lidx);
        }

        public int AddBillboard_CA3D(int lidx)
        {
            int r_res = AddBillboard(lidx);
            return r_res;
        }

        public void DeleteBillboard_CA3D(int idx, int lidx)
        {
            DeleteBillboard(idx, lidx);
        }

        public int AddElf_CA3D(int lidx)
        {
            int r_res = AddElf(lidx);
            return r_res;
        }

        public void DeleteElf_CA3D(int idx, int lidx)
        {
            DeleteElf(idx, lidx);
        }

        public int AddCamera_CA3D(int lidx)
        {
            int r_res = AddCamera(lidx);
            return r_res;
        }

        public void DeleteCamera_CA3D(int idx, int lidx)
        {
            DeleteCamera(idx, lidx);
        }

        public int AddAnimate_CA3D(int lidx)
        {
            int r_res = AddAnimate(lidx);
            return r_res;
        }

        public void DeleteAnimate_CA3D(int idx, int lidx)
        {
            DeleteAnimate(idx, lidx);
        }

        public void DeleteAnimateAdditionalObject_CA3D(int idx, int lidx, int ddix)
        {
            DeleteAnimateAdditionalObject(idx, lidx, ddix);
        }

        public int AddWheeledVehicle_CA3D(int lidx)
        {
            int r_res = AddWheeledVehicle(lidx);
            return r_res;
        }

        public void DeleteWheeledVehicle_CA3D(int idx, int lidx)
        {
            DeleteWheeledVehicle(idx, lidx);
        }

        public int AddController_CA3D(int lidx)
        {
            int r_res = AddController(lidx);
            return r_res;
        }

        public void DeleteController_CA3D(int idx, int lidx)
        {
            DeleteController(idx, lidx);
        }

        public void DeleteControllerObject_CA3D(int idx, int lidx, int oidx)
        {
            DeleteControllerObject(idx, lidx, oidx);
        }

        public int AddTimer_CA3D(int lidx)
        {
            int r_res = AddTimer(lidx);
            return r_res;
        }

        public void DeleteTimer_CA3D(int idx, int lidx)
        {
            DeleteTimer(idx, lidx);
        }

        public int AddLight_CA3D(int lidx)
        {
            int r_res = AddLight(lidx);
            return r_res;
        }

        public void DeleteLight_CA3D(int idx, int lidx)
        {
            DeleteLight(idx, lidx);
        }

        public int AddStaticMesh_CA3D(int lidx)
        {
            int r_res = AddStaticMesh(lidx);
            return r_res;
        }

        public void DeleteMesh_CA3D(int idx, int lidx)
        {
            DeleteMesh(idx, lidx);
        }

        public void UpdateMeshMaterial_CA3D(int idx, int lidx, int triidx, int matidx)
        {
            UpdateMeshMaterial(idx, lidx, triidx, matidx);
        }

        /// <summary>
        /// Returns the engine's result for CloneMesh with idx, lidx and newlidx in that order.
        /// </summary>
        public int CloneMesh_CA3D(int idx, int lidx, int newlidx)
        {
            int r_res = CloneMesh(idx, lidx, newlidx);
            return r_res;
        }

        public void DisplayBoundingBoxMesh_CA3D(bool dis)
        {
            DisplayBoundingBoxMesh(dis);
        }

        public int AddAnimateMesh_CA3D(int lidx)
        {
            int r_res = AddAnimateMesh(lidx);
            return r_res;
        }

        public void DeleteAnimateMesh_CA3D(int idx, int lidx)
        {
            DeleteAnimateMesh(idx, lidx);
        }

        /// <summary>
        /// These animate-mesh calls take lidx before idx, the reverse of the order used by
        /// DeleteAnimateMesh_CA3D.
        /// </summary>
        public void SetAnimateMeshCurrentAnimation_CA3D(int lidx, int idx, int aidx)
        {
            SetAnimateMeshCurrentAnimation(lidx, idx, aidx);
        }

        public void SetAnimateMeshCurrentAnimationTime_CA3D(int lidx, int idx, float time)
        {
            SetAnimateMeshCurrentAnimationTime(lidx, idx, time);
        }

        public void SetAnimateMeshCurrentAnimationSpeed_CA3D(int lidx, int idx, float speed, float xspeed)
        {
            SetAnimateMeshCurrentAnimationSpeed(lidx, idx, speed, xspeed);
        }

        /// <summary>
        /// Returns the engine's animation time for lidx and idx unchanged.
        /// </summary>
        public float GetAnimateMeshCurrentAnimationTime_CA3D(int lidx, int idx)
        {
            float r_res = GetAnimateMeshCurrentAnimationTime(lidx, idx);
            return r_res;
        }

        public int AddArea_CA3D(int lidx)
        {
            int r_res = AddArea(lidx);
            return r_res;
        }

        public void DeleteArea_CA3D(int idx, int lidx)
        {
            DeleteArea(idx, lidx);
        }

        public int AddSpline_CA3D(int lidx)
        {
            int r_res = AddSpline(lidx);
            return r_res;
        }

        public void DeleteSpline_CA3D(int idx, int lidx)
        {
            DeleteSpline(idx, lidx);
        }

        /// <summary>
        /// Passes idx, lidx and sidx in that order to DeleteSplinePoint.
        /// </summary>
        public void DeleteSplinePoint_CA3D(int idx, int lidx, int sidx)
        {
            DeleteSplinePoint(idx, lidx, sidx);
        }

        public int AddAura_CA3D(int lidx)
        {
            int r_res = AddAura(lidx);
            return r_res;
        }

        public void DeleteAura_CA3D(int idx, int lidx)
        {
            DeleteAura(idx, lidx);
        }

        public int AddSkyBox_CA3D(int lidx)
        {
            int r_res = AddSkyBox(lidx);
            return r_res;
        }

        public void DeleteSkyBox_CA3D(int idx, int lidx)
        {
            DeleteSkyBox(idx, lidx);
        }

        public int AddSkyDome_CA3D(int lidx)
        {
            int r_res = AddSkyDome(lidx);
            return r_res;
        }

        public void DeleteSkyDome_CA3D(int idx, int lidx)
        {
            DeleteSkyDome(idx, lidx);
        }

        public int AddLine_CA3D(int lidx)
        {
            int r_res = AddLine(lidx);
            return r_res;
        }

        public void DeleteLine_CA3D(int idx, int lidx)
        {
            DeleteLine(idx, lidx);
        }

        public int AddGroup_CA3D(int lidx)
        {
            int r_res = AddGroup(lidx);
            return r_res;
        }

        public void DeleteGroup_CA3D(int idx, int lidx)
        {
            DeleteGroup(idx, lidx);
        }

        public int AddWater_CA3D(int lidx)
        {
            int r_res = AddWater(lidx);
            return r_res;
        }

        public void DeleteWater_CA3D(int idx, int lidx)
        {
            DeleteWater(idx, lidx);
        }

        public int AddHuman_CA3D(int lidx)
        {
            int r_res = AddHuman(lidx);
            return r_res;
        }

        public void DeleteHuman_CA3D(int idx, int lidx)
        {
            DeleteHuman(idx, lidx);
        }

        public int AddPostProcess_CA3D(int lidx)
        {
            int r_res = AddPostProcess(lidx);
            return r_res;
        }

        public void DeletePostProcess_CA3D(int idx, int lidx)
        {
            DeletePostProcess(idx, lidx);
        }

        #endregion
    }
}
