using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using static CA3DCLR.Module1;

namespace CA3DCLR
{
    /// <summary>
    /// The engine records the editor reads and writes. Update* copies a record into the engine's
    /// item idx of its kind (sidx is the screen or level that owns it) and returns the item's
    /// index; a negative idx adds a new item. Get* fills the caller's record in place with the
    /// engine's copy.
    /// </summary>
    public unsafe partial class CA3D
    {
        const uint WS_CHILD = 0x40000000;
        const uint WS_VISIBLE = 0x10000000;
        const int HOST_ID = 0x00000002;
        const uint PFD_DOUBLEBUFFER = 0x00000001;
        const uint PFD_DRAW_TO_WINDOW = 0x00000004;
        const uint PFD_SUPPORT_OPENGL = 0x00000020;

        /// <summary>
        /// Creates the visible "static" child window of the given size under hwndParent and gives
        /// its device context a double-buffered RGBA pixel format for OpenGL.
        /// </summary>
        internal static HWND__* CreateGLWindow(HandleRef hwndParent, int width, int height, out HDC__* hdc)
        {
            HWND__* hwnd = CreateWindowEx(0, StringToWChar("static"), StringToWChar(""), WS_CHILD | WS_VISIBLE, 0, 0, width, height,
                (HWND__*)hwndParent.Handle.ToPointer(), (void*)HOST_ID, null, null);
            hdc = GetDC(hwnd);
            tagPIXELFORMATDESCRIPTOR pfd = new tagPIXELFORMATDESCRIPTOR();
            pfd.nSize = (ushort)sizeof(tagPIXELFORMATDESCRIPTOR);
            pfd.nVersion = 1;
            pfd.dwFlags = PFD_DRAW_TO_WINDOW | PFD_SUPPORT_OPENGL | PFD_DOUBLEBUFFER;
            pfd.cColorBits = 32;
            pfd.cDepthBits = 24;
            SetPixelFormat(hdc, ChoosePixelFormat(hdc, &pfd), &pfd);
            return hwnd;
        }

        /// <summary>
        /// A host built from another CA3D keeps that host's primary context, so a context is
        /// created only when m_hglrc1 is still null.
        /// </summary>
        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            HDC__* hdc;
            hWnd = CreateGLWindow(hwndParent, hostWidth, hostHeight, out hdc);
            m_hDC = hdc;
            hwndHost = (IntPtr)hWnd;
            if (m_hglrc1 == null) m_hglrc1 = wglCreateContext(m_hDC);
            return new HandleRef(this, hwndHost);
        }

        public unsafe string GetOpenGLVersion_CA3D(ref int vmaj, ref int vmin)
        {
            string r_res = CharToString(GetOpenGLVersion(ref vmaj, ref vmin));
            return r_res;
        }

        public void UpdateGameOptions_CA3D(CA3D_GAME gobject)
        {
            UpdateGameOptions(gobject);
        }

        public void GetDefaultLevelsCamera_CA3D(List<CA3D_DEF_CAMERA> defCamList)
        {
            GetDefaultLevelsCamera(defCamList);
        }

        public void SetDefaultLevelsCamera_CA3D(List<CA3D_DEF_CAMERA> defCamList)
        {
            SetDefaultLevelsCamera(defCamList);
        }

        /// <summary>
        /// Reads entry i of the engine's script function table (see GetFunctionsCount_CA3D).
        /// </summary>
        public void GetFunction_CA3D(int i, CA3D_CMDP f)
        {
            GetFunction(i, f);
        }

        /// <summary>
        /// Reads command cidx of action idx: a command of the action's body when main is true,
        /// otherwise a row of its get table.
        /// </summary>
        public void GetActionCommand_CA3D(int idx, int cidx, bool main, CA3D_COMMAND gcmd)
        {
            GetActionCommand(idx, cidx, main, gcmd);
        }

        /// <summary>
        /// Sets one field of the record of control ci on screen sindex; param names the field.
        /// </summary>
        public void UpdateControl_CA3D(CA3D_CTRLINDEX ci, string param, object value, int sindex)
        {
            UpdateItemField(ci.type, ci.index, sindex, param, null, value);
        }

        /// <summary>
        /// Sets one field of an object's record, or with sname one field of the record held in it
        /// (for example "physix" and "massob", or "positi" and "x").
        /// </summary>
        public void UpdateObject_CA3D(CA3D_COBJECT cobj, string param, object value, string sname)
        {
            UpdateItemField(cobj.type, cobj.index, cobj.level, param, sname, value);
        }

        #region RESOURCES

        /// <summary>
        /// filePath is the folder of the font file; the file itself is loaded by FontLoad.
        /// </summary>
        public unsafe int UpdateFont_CA3D(int idx, string filePath, CA3D_FONT font)
        {
            int r_res = UpdateFont(idx, StringToWChar(filePath), font, true);
            return r_res;
        }

        /// <summary>
        /// Like UpdateFont_CA3D, but the texts that use the font are not laid out again.
        /// </summary>
        public unsafe int UpdateFontWithoutUpdateAllText_CA3D(int idx, string filePath, CA3D_FONT font)
        {
            int r_res = UpdateFont(idx, StringToWChar(filePath), font, false);
            return r_res;
        }

        public int UpdateLanguage_CA3D(int idx, CA3D_LANGUAGE language)
        {
            int r_res = UpdateLanguage(idx, language, true);
            return r_res;
        }

        /// <summary>
        /// Like UpdateLanguage_CA3D, but the texts are not laid out again.
        /// </summary>
        public int UpdateLanguageWithoutUpdateAllText_CA3D(int idx, CA3D_LANGUAGE language)
        {
            int r_res = UpdateLanguage(idx, language, false);
            return r_res;
        }

        /// <summary>
        /// Stores one language's text of game string idx at position substr.subidx, or adds it
        /// when subidx is -1; returns the position.
        /// </summary>
        public int ChangeGameSubString(int idx, CA3D_SUBSTRING substr)
        {
            int r_res = UpdateGameSubString(idx, substr);
            return r_res;
        }

        /// <summary>
        /// Fills substring with the text stored at position substring.subidx of game string idx.
        /// </summary>
        public void GetGameSubString_CA3D(int idx, CA3D_SUBSTRING substring)
        {
            CA3D_GAMESTRING gstring = new CA3D_GAMESTRING();
            GetItem((int)IDLIST.I_CAGAMESTRING, idx, -1, gstring);
            CA3D_SUBSTRING stored = gstring.substring[substring.subidx];
            substring.lidx = stored.lidx;
            substring.gstring = stored.gstring;
        }

        /// <summary>
        /// Stores the texture with address as its file path; idx -1 adds a new texture.
        /// </summary>
        public unsafe void ChangeTexture(int idx, string address, CA3D_TEXTURE texture)
        {
            UpdateTexture(idx, StringToWChar(address), texture);
        }

        /// <summary>
        /// The texture's texels, four RGBA bytes per pixel.
        /// </summary>
        public byte[] GetTextureTexelArray_CA3D(int idx)
        {
            byte[] r_res = GetTextureTexels(idx);
            return r_res;
        }

        public void GetFont_CA3D(int idx, CA3D_FONT font)
        {
            GetItem((int)IDLIST.I_CAFONT, idx, -1, font);
        }

        public void GetLanguage_CA3D(int idx, CA3D_LANGUAGE language)
        {
            GetItem((int)IDLIST.I_CALANGUAGE, idx, -1, language);
        }

        public void GetGameString_CA3D(int idx, CA3D_GAMESTRING gstrig)
        {
            GetItem((int)IDLIST.I_CAGAMESTRING, idx, -1, gstrig);
        }

        public void GetTexture_CA3D(int idx, CA3D_TEXTURE texture)
        {
            GetItem((int)IDLIST.I_CATEXTURE, idx, -1, texture);
        }

        public int UpdateSoundFile_CA3D(int idx, CA3D_SOUNDFILE soundfile)
        {
            int r_res = UpdateItem((int)IDLIST.I_CASOUNDFILE, idx, -1, soundfile);
            return r_res;
        }

        public int UpdateVideoFile_CA3D(int idx, CA3D_VIDEOFILE videofile)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAVIDEOFILE, idx, -1, videofile);
            return r_res;
        }

        public int UpdateVariable_CA3D(int idx, CA3D_VARIABLE variable)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAVARIABLE, idx, -1, variable);
            return r_res;
        }

        public void GetGameVariable(int idx, CA3D_VARIABLE variable)
        {
            GetItem((int)IDLIST.I_CAVARIABLE, idx, -1, variable);
        }

        public int UpdateList_CA3D(int idx, CA3D_LIST list)
        {
            int r_res = UpdateItem((int)IDLIST.I_CALIST, idx, -1, list);
            return r_res;
        }

        public void GetList_CA3D(int idx, CA3D_LIST list)
        {
            GetItem((int)IDLIST.I_CALIST, idx, -1, list);
        }

        public int UpdateFile_CA3D(int idx, CA3D_FILE file)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAFILE, idx, -1, file);
            return r_res;
        }

        public void GetFile_CA3D(int idx, CA3D_FILE file)
        {
            GetItem((int)IDLIST.I_CAFILE, idx, -1, file);
        }

        public int UpdateMaterial_CA3D(int idx, CA3D_MATERIAL material)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAMATERIAL, idx, -1, material);
            return r_res;
        }

        public void GetMaterial_CA3D(int idx, CA3D_MATERIAL material)
        {
            GetItem((int)IDLIST.I_CAMATERIAL, idx, -1, material);
        }

        #endregion

        #region SCREEN

        public int UpdateScreen_CA3D(int idx, CA3D_SCREEN screen)
        {
            int r_res = UpdateItem((int)IDLIST.I_CASCREEN, idx, -1, screen);
            return r_res;
        }

        public void GetScreen_CA3D(int idx, CA3D_SCREEN screen)
        {
            GetItem((int)IDLIST.I_CASCREEN, idx, -1, screen);
        }

        public void GetSampleScreen_CA3D(CA3D_SCREEN scr)
        {
            GetSampleScreen(scr);
        }

        /// <summary>
        /// Replaces the children of the screen, in drawing order.
        /// </summary>
        public void SetScreenChilds_CA3D(int screenIndex, List<CA3D_CTRLINDEX> newChilds)
        {
            SetScreenChilds(screenIndex, newChilds);
        }

        /// <summary>
        /// Fills sqListTemp with the screen's children in the engine's order, each once: its
        /// controls in drawing order (a view box's children stay under their view box), then its
        /// keyboards, mice, timers and animates.
        /// </summary>
        public void GetScreenSequentialChilds_CA3D(int idx, List<CA3D_OBJINDEX> sqListTemp)
        {
            GetScreenSequentialChilds(idx, sqListTemp);
        }

        /// <summary>
        /// key becomes the index of the screen's i-th keyboard handler.
        /// </summary>
        public void GetScreenKeyboard_CA3D(int idx, int i, ref int key)
        {
            CA3D_SCREEN screen = new CA3D_SCREEN();
            GetItem((int)IDLIST.I_CASCREEN, idx, -1, screen);
            key = screen.keyboa[i];
        }

        public void GetScreenMouse_CA3D(int idx, int i, ref int mou)
        {
            CA3D_SCREEN screen = new CA3D_SCREEN();
            GetItem((int)IDLIST.I_CASCREEN, idx, -1, screen);
            mou = screen.mouses[i];
        }

        public void GetScreenTimer2D_CA3D(int idx, int i, ref int tim)
        {
            CA3D_SCREEN screen = new CA3D_SCREEN();
            GetItem((int)IDLIST.I_CASCREEN, idx, -1, screen);
            tim = screen.timers[i];
        }

        public void GetScreenAnimate2D_CA3D(int idx, int i, ref int ani)
        {
            CA3D_SCREEN screen = new CA3D_SCREEN();
            GetItem((int)IDLIST.I_CASCREEN, idx, -1, screen);
            ani = screen.animes[i];
        }

        public void GetSelectedControls_CA3D(List<CA3D_CTRLINDEX> selectedCtrls)
        {
            GetSelectedControls(selectedCtrls);
        }

        /// <summary>
        /// Fills the four corners of the rectangle around the selected controls.
        /// </summary>
        public void GetSelectedControlRect_CA3D(CA3D_VEC2 c0, CA3D_VEC2 c1, CA3D_VEC2 c2, CA3D_VEC2 c3)
        {
            GetSelectedControlRect(c0, c1, c2, c3);
        }

        /// <summary>
        /// Tests a drop point against the view boxes of the current screen: returns the view box
        /// hit, or -1, and may move x and y into it.
        /// </summary>
        public int CheckDropInViewBox_CA3D(ref float x, ref float y)
        {
            int r_res = CheckDropInViewBox(ref x, ref y);
            return r_res;
        }

        #endregion

        #region GUI_CONTROLS

        /// <summary>
        /// A preview button of the engine's sample style at size w by h.
        /// </summary>
        public void GetSampleButton_CA3D(float w, float h, CA3D_BUTTON sampleBtn)
        {
            GetSampleButton(w, h, sampleBtn);
        }

        public void GetSampleViewBox_CA3D(CA3D_VIEWBOX viewbox)
        {
            GetSampleViewBox(viewbox);
        }

        public int UpdateKeyboard_CA3D(int idx, int sidx, CA3D_KEYBOARD keyboard)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAKEYBOARD, idx, sidx, keyboard);
            return r_res;
        }

        public void GetKeyboard_CA3D(int idx, int sidx, CA3D_KEYBOARD keyboard)
        {
            GetItem((int)IDLIST.I_CAKEYBOARD, idx, sidx, keyboard);
        }

        public int UpdateMouse_CA3D(int idx, int sidx, CA3D_MOUSE mouse)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAMOUSE, idx, sidx, mouse);
            return r_res;
        }

        public void GetMouse_CA3D(int idx, int sidx, CA3D_MOUSE mouse)
        {
            GetItem((int)IDLIST.I_CAMOUSE, idx, sidx, mouse);
        }

        public int UpdateText_CA3D(int idx, int sidx, CA3D_TEXT text)
        {
            int r_res = UpdateItem((int)IDLIST.I_CATEXT, idx, sidx, text);
            return r_res;
        }

        public void GetTextCtrl(int idx, int sidx, CA3D_TEXT text)
        {
            GetItem((int)IDLIST.I_CATEXT, idx, sidx, text);
        }

        public int UpdateImage_CA3D(int idx, int sidx, CA3D_IMAGE image)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAIMAGE, idx, sidx, image);
            return r_res;
        }

        public void GetImageCtrl(int idx, int sidx, CA3D_IMAGE image)
        {
            GetItem((int)IDLIST.I_CAIMAGE, idx, sidx, image);
        }

        public int UpdateButton_CA3D(int idx, int sidx, CA3D_BUTTON button)
        {
            int r_res = UpdateItem((int)IDLIST.I_CABUTTON, idx, sidx, button);
            return r_res;
        }

        public void GetButtonCtrl(int idx, int sidx, CA3D_BUTTON button)
        {
            GetItem((int)IDLIST.I_CABUTTON, idx, sidx, button);
        }

        public int UpdateProgressBar_CA3D(int idx, int sidx, CA3D_PROGRESSBAR progressbar)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAPROGRESSBAR, idx, sidx, progressbar);
            return r_res;
        }

        public void GetProgressBarCtrl(int idx, int sidx, CA3D_PROGRESSBAR progressbar)
        {
            GetItem((int)IDLIST.I_CAPROGRESSBAR, idx, sidx, progressbar);
        }

        public int UpdateJoystickButton_CA3D(int idx, int sidx, CA3D_JOYSTICKBUTTON joybutton)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAJOYSTICKBUTTON, idx, sidx, joybutton);
            return r_res;
        }

        public void GetJoystickButtonCtrl(int idx, int sidx, CA3D_JOYSTICKBUTTON joybutton)
        {
            GetItem((int)IDLIST.I_CAJOYSTICKBUTTON, idx, sidx, joybutton);
        }

        public int UpdateSoundCtrl_CA3D(int idx, int sidx, CA3D_SOUNDCTRL soundctrl)
        {
            int r_res = UpdateItem((int)IDLIST.I_CASOUNDCTRL, idx, sidx, soundctrl);
            return r_res;
        }

        public void GetSoundCtrlCtrl(int idx, int sidx, CA3D_SOUNDCTRL soundctrl)
        {
            GetItem((int)IDLIST.I_CASOUNDCTRL, idx, sidx, soundctrl);
        }

        public int UpdateViewBox_CA3D(int idx, int sidx, CA3D_VIEWBOX viewbox)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAVIEWBOX, idx, sidx, viewbox);
            return r_res;
        }

        public void GetViewBoxCtrl(int idx, int sidx, CA3D_VIEWBOX viewbox)
        {
            GetItem((int)IDLIST.I_CAVIEWBOX, idx, sidx, viewbox);
        }

        public int UpdateTextBox_CA3D(int idx, int sidx, CA3D_TEXTBOX textbox)
        {
            int r_res = UpdateItem((int)IDLIST.I_CATEXTBOX, idx, sidx, textbox);
            return r_res;
        }

        public void GetTextBoxCtrl(int idx, int sidx, CA3D_TEXTBOX textbox)
        {
            GetItem((int)IDLIST.I_CATEXTBOX, idx, sidx, textbox);
        }

        public int UpdateAnimate2D_CA3D(int idx, int sidx, CA3D_ANIMATE2D animate)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAANIMATE2D, idx, sidx, animate);
            return r_res;
        }

        public void GetAnimate2D_CA3D(int idx, int sidx, CA3D_ANIMATE2D animate)
        {
            GetItem((int)IDLIST.I_CAANIMATE2D, idx, sidx, animate);
        }

        public int UpdateTimer2D_CA3D(int idx, int sidx, CA3D_TIMER2D timer)
        {
            int r_res = UpdateItem((int)IDLIST.I_CATIMER2D, idx, sidx, timer);
            return r_res;
        }

        public void GetTimer2D_CA3D(int idx, int sidx, CA3D_TIMER2D timer)
        {
            GetItem((int)IDLIST.I_CATIMER2D, idx, sidx, timer);
        }

        public int UpdateSlider_CA3D(int idx, int sidx, CA3D_SLIDER slider)
        {
            int r_res = UpdateItem((int)IDLIST.I_CASLIDER, idx, sidx, slider);
            return r_res;
        }

        public void GetSliderCtrl(int idx, int sidx, CA3D_SLIDER slider)
        {
            GetItem((int)IDLIST.I_CASLIDER, idx, sidx, slider);
        }

        public int UpdateListBox_CA3D(int idx, int sidx, CA3D_LISTBOX listbox)
        {
            int r_res = UpdateItem((int)IDLIST.I_CALISTBOX, idx, sidx, listbox);
            return r_res;
        }

        public void GetListBoxCtrl(int idx, int sidx, CA3D_LISTBOX listbox)
        {
            GetItem((int)IDLIST.I_CALISTBOX, idx, sidx, listbox);
        }

        public int UpdateComboBox_CA3D(int idx, int sidx, CA3D_COMBOBOX combobox)
        {
            int r_res = UpdateItem((int)IDLIST.I_CACOMBOBOX, idx, sidx, combobox);
            return r_res;
        }

        public void GetComboBoxCtrl(int idx, int sidx, CA3D_COMBOBOX combobox)
        {
            GetItem((int)IDLIST.I_CACOMBOBOX, idx, sidx, combobox);
        }

        public int UpdateVideoCtrl_CA3D(int idx, int sidx, CA3D_VIDEOCTRL videoctrl)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAVIDEOCTRL, idx, sidx, videoctrl);
            return r_res;
        }

        public void GetVideoCtrl_CA3D(int idx, int sidx, CA3D_VIDEOCTRL videoctrl)
        {
            GetItem((int)IDLIST.I_CAVIDEOCTRL, idx, sidx, videoctrl);
        }

        #endregion

        #region LEVEL

        public int UpdateLevel_CA3D(int idx, CA3D_LEVEL level)
        {
            int r_res = UpdateItem((int)IDLIST.I_CALEVEL, idx, -1, level);
            return r_res;
        }

        public void GetLevel_CA3D(int idx, CA3D_LEVEL level)
        {
            GetItem((int)IDLIST.I_CALEVEL, idx, -1, level);
        }

        public int UpdateSoundBox_CA3D(int idx, int sidx, CA3D_SOUNDBOX soundbox)
        {
            int r_res = UpdateItem((int)IDLIST.I_CASOUNDBOX, idx, sidx, soundbox);
            return r_res;
        }

        public void GetSoundBox_CA3D(int idx, int sidx, CA3D_SOUNDBOX soundbox)
        {
            GetItem((int)IDLIST.I_CASOUNDBOX, idx, sidx, soundbox);
        }

        public int UpdateArea_CA3D(int idx, int sidx, CA3D_AREA area)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAAREA, idx, sidx, area);
            return r_res;
        }

        public void GetArea_CA3D(int idx, int sidx, CA3D_AREA area)
        {
            GetItem((int)IDLIST.I_CAAREA, idx, sidx, area);
        }

        public int UpdateParticleSystem_CA3D(int idx, int sidx, CA3D_PARTICLESYSTEM particlesystem)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAPARTICLESYSTEM, idx, sidx, particlesystem);
            return r_res;
        }

        public void GetParticleSystem_CA3D(int idx, int sidx, CA3D_PARTICLESYSTEM particlesystem)
        {
            GetItem((int)IDLIST.I_CAPARTICLESYSTEM, idx, sidx, particlesystem);
        }

        public void GetBillboard_CA3D(int idx, int sidx, CA3D_BILLBOARD billboard)
        {
            GetItem((int)IDLIST.I_CABILLBOARD, idx, sidx, billboard);
        }

        public int UpdateElf_CA3D(int idx, int sidx, CA3D_ELF elf)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAELF, idx, sidx, elf);
            return r_res;
        }

        public void GetElf_CA3D(int idx, int sidx, CA3D_ELF elf)
        {
            GetItem((int)IDLIST.I_CAELF, idx, sidx, elf);
        }

        public int UpdateCamera_CA3D(int idx, int sidx, CA3D_CAMERA camera)
        {
            int r_res = UpdateItem((int)IDLIST.I_CACAMERA, idx, sidx, camera);
            return r_res;
        }

        public void GetCamera_CA3D(int idx, int sidx, CA3D_CAMERA camera)
        {
            GetItem((int)IDLIST.I_CACAMERA, idx, sidx, camera);
        }

        public int UpdateMesh_CA3D(int idx, int sidx, CA3D_MESH mesh)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAMESH, idx, sidx, mesh);
            return r_res;
        }

        public void GetMesh_CA3D(int idx, int sidx, CA3D_MESH mesh)
        {
            GetItem((int)IDLIST.I_CAMESH, idx, sidx, mesh);
        }

        public int UpdateLight_CA3D(int idx, int sidx, CA3D_LIGHT light)
        {
            int r_res = UpdateItem((int)IDLIST.I_CALIGHT, idx, sidx, light);
            return r_res;
        }

        public void GetLight_CA3D(int idx, int sidx, CA3D_LIGHT light)
        {
            GetItem((int)IDLIST.I_CALIGHT, idx, sidx, light);
        }

        public int UpdateAura_CA3D(int idx, int sidx, CA3D_AURA aura)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAAURA, idx, sidx, aura);
            return r_res;
        }

        public void GetAura_CA3D(int idx, int sidx, CA3D_AURA aura)
        {
            GetItem((int)IDLIST.I_CAAURA, idx, sidx, aura);
        }

        public int UpdateGroup_CA3D(int idx, int sidx, CA3D_GROUP group)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAGROUP, idx, sidx, group);
            return r_res;
        }

        public void GetGroup_CA3D(int idx, int sidx, CA3D_GROUP group)
        {
            GetItem((int)IDLIST.I_CAGROUP, idx, sidx, group);
        }

        public int UpdateAnimateMesh_CA3D(int idx, int sidx, CA3D_ANIMATEMESH mesh)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAANIMATEMESH, idx, sidx, mesh);
            return r_res;
        }

        public void GetAnimateMesh_CA3D(int idx, int sidx, CA3D_ANIMATEMESH mesh)
        {
            GetItem((int)IDLIST.I_CAANIMATEMESH, idx, sidx, mesh);
        }

        public int UpdateAnimate_CA3D(int idx, int sidx, CA3D_ANIMATE animate)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAANIMATE, idx, sidx, animate);
            return r_res;
        }

        public void GetAnimate_CA3D(int idx, int sidx, CA3D_ANIMATE animate)
        {
            GetItem((int)IDLIST.I_CAANIMATE, idx, sidx, animate);
        }

        public int UpdateController_CA3D(int idx, int sidx, CA3D_CONTROLLER controller)
        {
            int r_res = UpdateItem((int)IDLIST.I_CACONTROLLER, idx, sidx, controller);
            return r_res;
        }

        public void GetController_CA3D(int idx, int sidx, CA3D_CONTROLLER controller)
        {
            GetItem((int)IDLIST.I_CACONTROLLER, idx, sidx, controller);
        }

        public int UpdateTimer_CA3D(int idx, int sidx, CA3D_TIMER timer)
        {
            int r_res = UpdateItem((int)IDLIST.I_CATIMER, idx, sidx, timer);
            return r_res;
        }

        public void GetTimer_CA3D(int idx, int sidx, CA3D_TIMER timer)
        {
            GetItem((int)IDLIST.I_CATIMER, idx, sidx, timer);
        }

        public int UpdateWheeledVehicle_CA3D(int idx, int sidx, CA3D_WHEELEDVEHICLE wheeledvehicle)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAWHEELEDVEHICLE, idx, sidx, wheeledvehicle);
            return r_res;
        }

        public void GetWheeledVehicle_CA3D(int idx, int sidx, CA3D_WHEELEDVEHICLE wheeledvehicle)
        {
            GetItem((int)IDLIST.I_CAWHEELEDVEHICLE, idx, sidx, wheeledvehicle);
        }

        public int UpdateSkyBox_CA3D(int idx, int sidx, CA3D_SKYBOX skybox)
        {
            int r_res = UpdateItem((int)IDLIST.I_CASKYBOX, idx, sidx, skybox);
            return r_res;
        }

        public void GetSkyBox_CA3D(int idx, int sidx, CA3D_SKYBOX skybox)
        {
            GetItem((int)IDLIST.I_CASKYBOX, idx, sidx, skybox);
        }

        public int UpdateSkyDome_CA3D(int idx, int sidx, CA3D_SKYDOME skydome)
        {
            int r_res = UpdateItem((int)IDLIST.I_CASKYDOME, idx, sidx, skydome);
            return r_res;
        }

        public void GetSkyDome_CA3D(int idx, int sidx, CA3D_SKYDOME skydome)
        {
            GetItem((int)IDLIST.I_CASKYDOME, idx, sidx, skydome);
        }

        public int UpdateLine_CA3D(int idx, int sidx, CA3D_LINE line)
        {
            int r_res = UpdateItem((int)IDLIST.I_CALINE, idx, sidx, line);
            return r_res;
        }

        public void GetLine_CA3D(int idx, int sidx, CA3D_LINE line)
        {
            GetItem((int)IDLIST.I_CALINE, idx, sidx, line);
        }

        public int UpdateWater_CA3D(int idx, int sidx, CA3D_WATER water)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAWATER, idx, sidx, water);
            return r_res;
        }

        public void GetWater_CA3D(int idx, int sidx, CA3D_WATER water)
        {
            GetItem((int)IDLIST.I_CAWATER, idx, sidx, water);
        }

        public int UpdateHuman_CA3D(int idx, int sidx, CA3D_HUMAN human)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAHUMAN, idx, sidx, human);
            return r_res;
        }

        public void GetHuman_CA3D(int idx, int sidx, CA3D_HUMAN human)
        {
            GetItem((int)IDLIST.I_CAHUMAN, idx, sidx, human);
        }

        public int UpdatePostProcess_CA3D(int idx, int sidx, CA3D_POSTPROCESS postprocess)
        {
            int r_res = UpdateItem((int)IDLIST.I_CAPOSTPROCESS, idx, sidx, postprocess);
            return r_res;
        }

        public void GetPostProcess_CA3D(int idx, int sidx, CA3D_POSTPROCESS postprocess)
        {
            GetItem((int)IDLIST.I_CAPOSTPROCESS, idx, sidx, postprocess);
        }

        public int UpdateSpline_CA3D(int idx, int sidx, CA3D_SPLINE spline)
        {
            int r_res = UpdateItem((int)IDLIST.I_CASPLINE, idx, sidx, spline);
            return r_res;
        }

        public void GetSpline_CA3D(int idx, int sidx, CA3D_SPLINE spline)
        {
            GetItem((int)IDLIST.I_CASPLINE, idx, sidx, spline);
        }

        /// <summary>
        /// Fills the level's meshes from "path + fileName": the first new static mesh, animated
        /// mesh, texture and material indexes and how many of each the file added.
        /// </summary>
        public unsafe void LevelLoadMesh_CA3D(int idx, string fileName, string path, ref int startMesh, ref int startAnim, ref int meshCount, ref int animCount, ref int startTex, ref int texCount, ref int startMat, ref int matCount)
        {
            LevelLoadMesh(idx, StringToWChar(fileName), StringToWChar(path), ref startMesh, ref startAnim, ref meshCount, ref animCount, ref startTex, ref texCount, ref startMat, ref matCount);
        }

        /// <summary>
        /// Reads the meshes SaveLevelMeshes_CA3D wrote. startIndex and smaxcount give the textures
        /// it added, mmaxcount the materials.
        /// </summary>
        public unsafe void LoadLevelMeshes_CA3D(int idx, string name, string path, ref int startIndex, ref int smaxcount, ref int mmaxcount)
        {
            LoadLevelMeshes(idx, StringToWChar(name), StringToWChar(path), ref startIndex, ref smaxcount, ref mmaxcount);
        }

        /// <summary>
        /// Picks the objects at (x, y); returns how many were hit.
        /// </summary>
        public int SelectObject_CA3D(float x, float y, ref int keys, bool flag, int mode)
        {
            int r_res = SelectObject(x, y, ref keys, flag, mode);
            return r_res;
        }

        /// <summary>
        /// Selects exactly the listed objects of level sidx.
        /// </summary>
        public void SelectObjects_CA3D(List<CA3D_OBJINDEX> objsarr, int sidx)
        {
            SelectObjects(objsarr, sidx);
        }

        public void GetSelectedObjects_CA3D(List<CA3D_COBJECT> selectedObjs)
        {
            GetSelectedObjects(selectedObjs);
        }

        /// <summary>
        /// The point in the scene under screen point (x, y).
        /// </summary>
        public void GetRayPosition_CA3D(float x, float y, CA3D_VEC3 outVector)
        {
            GetRayPosition(x, y, outVector);
        }

        /// <summary>
        /// The point where the ray under screen point (x, y) meets the plane z = 0.
        /// </summary>
        public void GetRayPositionOnZPlane_CA3D(float x, float y, CA3D_VEC3 ray)
        {
            GetRayPositionOnZPlane(x, y, ray);
        }

        /// <summary>
        /// mode2d chooses the 2D kind of billboard when one is added.
        /// </summary>
        public int UpdateBillboard_CA3D(int idx, int sidx, CA3D_BILLBOARD billboard, bool mode2d)
        {
            int r_res = UpdateBillboard(idx, sidx, billboard, mode2d);
            return r_res;
        }

        public void GetMeshMaterialList_CA3D(int idx, int sidx, List<CA3D_MATERIAL_MESH> list)
        {
            GetMeshMaterialList(idx, sidx, list);
        }

        /// <summary>
        /// The animations of the animated mesh; selected becomes the current one, or -1. Note
        /// that the level comes first here.
        /// </summary>
        public List<CA3D_ANIMATION> GetAnimateMeshAnimationList_CA3D(int sidx, int idx, ref int selected)
        {
            List<CA3D_ANIMATION> r_res = new List<CA3D_ANIMATION>();
            GetAnimateMeshAnimationList(sidx, idx, r_res, ref selected);
            return r_res;
        }

        /// <summary>
        /// Fills bones with the bones of the human.
        /// </summary>
        public void GetHumanBoneList_CA3D(int idx, int sidx, List<CA3D_BONE> bones)
        {
            CA3D_HUMAN human = new CA3D_HUMAN();
            GetItem((int)IDLIST.I_CAHUMAN, idx, sidx, human);
            bones.Clear();
            if (human.bones != null) bones.AddRange(human.bones);
        }

        /// <summary>
        /// Replaces bone j of the human, or adds it when j is the bone count.
        /// </summary>
        public void UpdateHumanBone_CA3D(int idx, int sidx, int j, CA3D_BONE b)
        {
            UpdateHumanBone(idx, sidx, j, b);
        }

        /// <summary>
        /// Shows one frame of a human animation: the joint points from bones[frame] on.
        /// </summary>
        public void AnimateHuman_CA3D(List<CA3D_VEC3> bones, int frame)
        {
            AnimateHuman(bones, frame);
        }

        public void AddAreaPoint_CA3D(int idx, int sidx, CA3D_VEC3 p)
        {
            AddAreaPoint(idx, sidx, p.x, p.y, p.z);
        }

        public void AddSplinePoint_CA3D(int idx, int sidx, CA3D_VEC3 p)
        {
            AddSplinePoint(idx, sidx, p.x, p.y, p.z);
        }

        /// <summary>
        /// Reads collision plane selectedIndex of the particle system: cr and bf through ref, pos
        /// and nor filled in place.
        /// </summary>
        public void GetParticleSystemCollisionPlane_CA3D(int idx, int sidx, int selectedIndex, ref int cr, ref float bf, CA3D_VEC3 pos, CA3D_VEC3 nor)
        {
            GetParticleSystemCollisionPlane(idx, sidx, selectedIndex, ref cr, ref bf, pos, nor);
        }

        public void SetParticleSystemCollisionPlane_CA3D(int idx, int sidx, int index2, int cr, float bf, CA3D_VEC3 pos, CA3D_VEC3 nor)
        {
            SetParticleSystemCollisionPlane(idx, sidx, index2, cr, bf, pos, nor);
        }

        #endregion
    }
}
