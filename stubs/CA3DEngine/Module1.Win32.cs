// Stand-in of the native CA3D engine: the Win32, WGL and OpenGL calls, the C runtime and string
// helpers, the native handle types and the WRP_* records. The Win32, WGL and OpenGL calls are
// Windows' own (user32, gdi32, opengl32), so the editor's host windows are real windows.
using System;
using System.Runtime.InteropServices;

namespace CA3DCLR
{
    public struct HWND__ { }
    public struct HDC__ { }
    public struct HGLRC__ { }

    /// <summary>
    /// Windows' PIXELFORMATDESCRIPTOR.
    /// </summary>
    public struct tagPIXELFORMATDESCRIPTOR
    {
        public ushort nSize;
        public ushort nVersion;
        public uint dwFlags;
        public byte iPixelType;
        public byte cColorBits;
        public byte cRedBits, cRedShift, cGreenBits, cGreenShift, cBlueBits, cBlueShift, cAlphaBits, cAlphaShift;
        public byte cAccumBits, cAccumRedBits, cAccumGreenBits, cAccumBlueBits, cAccumAlphaBits;
        public byte cDepthBits;
        public byte cStencilBits, cAuxBuffers;
        public byte iLayerType;
        public byte bReserved;
        public uint dwLayerMask, dwVisibleMask, dwDamageMask;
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
        [DllImport("user32.dll", EntryPoint = "CreateWindowExW")]
        public static extern HWND__* CreateWindowEx(uint dwExStyle, char* lpClassName, char* lpWindowName, uint dwStyle, int X, int Y, int nWidth, int nHeight, HWND__* hWndParent, void* hMenu, void* hInstance, void* lpParam);

        [DllImport("user32.dll")]
        public static extern int DestroyWindow(HWND__* hWnd);

        [DllImport("user32.dll")]
        public static extern HDC__* GetDC(HWND__* hWnd);

        [DllImport("user32.dll", EntryPoint = "BeginPaint")]
        static extern HDC__* BeginPaintNative(HWND__* hWnd, void* lpPaint);

        [DllImport("user32.dll", EntryPoint = "EndPaint")]
        static extern int EndPaintNative(HWND__* hWnd, void* lpPaint);

        /// <summary>
        /// The PAINTSTRUCT (72 bytes on x64) that BeginPaint and EndPaint use when the caller
        /// passes none.
        /// </summary>
        static readonly IntPtr paint = Marshal.AllocHGlobal(72);

        public static HDC__* BeginPaint(HWND__* hWnd, void* lpPaint) => BeginPaintNative(hWnd, lpPaint != null ? lpPaint : (void*)paint);

        public static int EndPaint(HWND__* hWnd, void* lpPaint) => EndPaintNative(hWnd, lpPaint != null ? lpPaint : (void*)paint);

        [DllImport("user32.dll")]
        public static extern int SetWindowPos(HWND__* hWnd, HWND__* hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        [DllImport("gdi32.dll")]
        public static extern int ChoosePixelFormat(HDC__* hdc, tagPIXELFORMATDESCRIPTOR* ppfd);

        [DllImport("gdi32.dll")]
        public static extern int SetPixelFormat(HDC__* hdc, int format, tagPIXELFORMATDESCRIPTOR* ppfd);

        [DllImport("gdi32.dll")]
        public static extern int SwapBuffers(HDC__* hdc);

        [DllImport("opengl32.dll")]
        public static extern HGLRC__* wglCreateContext(HDC__* hdc);

        [DllImport("opengl32.dll")]
        public static extern int wglShareLists(HGLRC__* hglrc1, HGLRC__* hglrc2);

        [DllImport("opengl32.dll")]
        public static extern int wglDeleteContext(HGLRC__* hglrc);

        [DllImport("opengl32.dll")]
        public static extern int wglMakeCurrent(HDC__* hdc, HGLRC__* hglrc);

        [DllImport("opengl32.dll")]
        public static extern void glClear(uint mask);

        /// <summary>
        /// Copies src with its terminator into dest; a string that does not fit leaves dest empty
        /// and returns ERANGE (34).
        /// </summary>
        public static int strcpy_s(sbyte* dest, uint sizeInBytes, sbyte* src)
        {
            // The C runtime's strcpy_s returns EINVAL (22) for a null dest or src, but this stub
            // has no such check and reads through the pointers as given.
            int n = 0;
            while (src[n] != 0) n++;
            // A sizeInBytes of zero also ends here and returns 34, where the runtime returns
            // EINVAL. An overlong src only returns 34 here, while the runtime first calls its
            // invalid-parameter handler, which by default ends the process. For example, "abcde"
            // (n = 5) into 5 bytes fails, because the terminator needs a sixth byte.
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
