// Stand-in of the native CA3D engine: the Win32, WGL and OpenGL calls, the C runtime and string
// helpers, the native handle types and the WRP_* records. Handles are numbers that are handed out
// and released; no window, device context or GL context is made and nothing is drawn.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CA3DCLR
{
    public struct HWND__ { }
    public struct HDC__ { }
    public struct HGLRC__ { }

    /// <summary>
    /// The pixel-format fields a GL window sets.
    /// </summary>
    public struct tagPIXELFORMATDESCRIPTOR
    {
        public ushort nSize;
        public ushort nVersion;
        public uint dwFlags;
        public byte iPixelType;
        public byte cColorBits;
        public byte cDepthBits;
        public byte iLayerType;
    }

    public struct WRP_VEC2
    {
        public float x, y;
    }

    public struct WRP_VEC3
    {
        public float x, y, z;
    }

    public struct WRP_VEC4
    {
        public float x, y, z, w;
    }

    public unsafe struct WRP_CONTROL
    {
        public float x, y, w, h, s, degree;
        public bool xp, yp, wp, hp, mhp, mvp, @lock, flipv, fliph, lhand, effect, enable, visible, focusv;
        public int alignm, mmacti, rottype, sidx, pidx, ptyp;
        public byte vstatus;
        public WRP_VEC4 margin;
        public WRP_VEC2 center;
        public fixed sbyte tagval1[20];
    }

    public struct WRP_CONSTRAINT
    {
        public bool cccoli, userfa;
        public int cntype;
        public float factor, relaxa, softva;
        public WRP_VEC3 axisia, axisib, movmax, movmin, rotmax, rotmin, pivfra, pivfrb;
    }

    public struct WRP_OBJREF
    {
        public int idx, objt, objl;
    }

    public struct WRP_PHYSIX
    {
        public int colsha;
        public float massob, fricti, restit, lindam, angdam, radiu1, radiu2, hheigh;
        public WRP_VEC3 lfacto, afacto;
        public WRP_CONSTRAINT constr;
        public WRP_OBJREF attobj;
    }

    public struct WRP_BUTTON
    {
        public bool useiwi, useihe, twosta, jusorp, borena, sstfve, sstfho, reback, retext;
        public int progra, blendf, groupb, imgali, borcol, preact, fstact, fsttex, fstcol, fstble, fsthte, fsthco, fsthbl,
            sstact, ssttex, sstcol, sstble, ssthte, ssthco, ssthbl, textva, textfc, texfhc, textsc, texshc, textal, texsal,
            texfst, texsst, clicsn, hovesn;
        public float rotati, hovsiz, imgwid, imghei, borthi, textfs, texthf;
        public WRP_VEC4 imgmar, txtmar;
    }

    public struct WRP_VIEWBOX
    {
        public bool sortit, renbac, renmas, renfwv, renbor, vscena, hscena, zoopan, hitest;
        public int progra, bactex, baccol, bacble, bacblf, mastex, masfor, borcol, effect, vsctex, hsctex, scrcol, scrble, childc;
        public float mashei, borthi, effrad, effval, vscspd, hscspd, vscpos, hscpos, vscmin, vscmax, hscmin, hscmax,
            vscllx, hsclly, vscwid, hschei, vscbwi, hscbhe, zoomva;
    }

    public static unsafe partial class Module1
    {
        static long lastHandle;
        static readonly HashSet<IntPtr> handles = new HashSet<IntPtr>();
        /// <summary>
        /// The device context of each window, handed out once per window.
        /// </summary>
        static readonly Dictionary<IntPtr, IntPtr> windowDCs = new Dictionary<IntPtr, IntPtr>();

        static T* NewHandle<T>() where T : unmanaged
        {
            IntPtr handle = new IntPtr(++lastHandle);
            handles.Add(handle);
            return (T*)handle;
        }

        static int Release(void* handle) => handles.Remove((IntPtr)handle) ? 1 : 0;

        public static HWND__* CreateWindowEx(uint dwExStyle, char* lpClassName, char* lpWindowName, uint dwStyle, int X, int Y, int nWidth, int nHeight, HWND__* hWndParent, void* hMenu, void* hInstance, void* lpParam)
        {
            return NewHandle<HWND__>();
        }

        public static int DestroyWindow(HWND__* hWnd)
        {
            if (windowDCs.TryGetValue((IntPtr)hWnd, out IntPtr dc)) Release((void*)dc);
            windowDCs.Remove((IntPtr)hWnd);
            return Release(hWnd);
        }

        public static HDC__* GetDC(HWND__* hWnd)
        {
            if (!windowDCs.TryGetValue((IntPtr)hWnd, out IntPtr dc)) windowDCs[(IntPtr)hWnd] = dc = (IntPtr)NewHandle<HDC__>();
            return (HDC__*)dc;
        }

        public static HDC__* BeginPaint(HWND__* hWnd, void* lpPaint) => GetDC(hWnd);

        public static int EndPaint(HWND__* hWnd, void* lpPaint) => 1;

        public static int SetWindowPos(HWND__* hWnd, HWND__* hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags) => 1;

        public static int ChoosePixelFormat(HDC__* hdc, tagPIXELFORMATDESCRIPTOR* ppfd) => 1;

        public static int SetPixelFormat(HDC__* hdc, int format, tagPIXELFORMATDESCRIPTOR* ppfd) => 1;

        public static int SwapBuffers(HDC__* hdc) => 1;

        public static HGLRC__* wglCreateContext(HDC__* hdc) => NewHandle<HGLRC__>();

        /// <summary>
        /// Sharing works between two contexts that are both alive.
        /// </summary>
        public static int wglShareLists(HGLRC__* hglrc1, HGLRC__* hglrc2)
        {
            return handles.Contains((IntPtr)hglrc1) && handles.Contains((IntPtr)hglrc2) ? 1 : 0;
        }

        public static int wglDeleteContext(HGLRC__* hglrc) => Release(hglrc);

        public static int wglMakeCurrent(HDC__* hdc, HGLRC__* hglrc) => 1;

        public static void glClear(uint mask)
        {
        }

        /// <summary>
        /// Copies src with its terminator into dest; a string that does not fit leaves dest empty
        /// and returns ERANGE (34).
        /// </summary>
        public static int strcpy_s(sbyte* dest, uint sizeInBytes, sbyte* src)
        {
            int n = 0;
            while (src[n] != 0) n++;
            if (n >= sizeInBytes)
            {
                if (sizeInBytes > 0) dest[0] = 0;
                return 34;
            }
            for (int i = 0; i <= n; i++) dest[i] = src[i];
            return 0;
        }

        /// <summary>
        /// An 8-bit copy of s in unmanaged memory; like the wrapper's other strings it is never
        /// freed.
        /// </summary>
        public static sbyte* StringToChar(string s) => (sbyte*)Marshal.StringToHGlobalAnsi(s);

        /// <summary>
        /// A UTF-16 copy of s in unmanaged memory, never freed.
        /// </summary>
        public static char* StringToWChar(string s) => (char*)Marshal.StringToHGlobalUni(s);
    }
}
