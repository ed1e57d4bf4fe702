// Stand-in of the native CA3D engine: drawing, the camera, mouse and key input, sound and video,
// and the game player. The stand-in draws and plays nothing, so these calls change no state:
// nothing is ever hit by the mouse, and a game is never running.
namespace CA3DCLR
{
    public static unsafe partial class Module1
    {
        #region EDITOR VIEW

        public static void GameSetup() { }
        public static void GameReload() { }
        public static void SetHDC(HDC__* m_hDC) { }
        public static void GamePause() { }
        public static void GameStop() { }
        public static void ChangeWinSize(float width, float height, bool update) { }
        public static void RenderScreen() { }
        public static void RenderLevel(float x, float y, bool rpress) { }
        public static void RenderObject(float x, float y) { }
        public static void SetRenderSettings(bool grid2d, bool grid3d, bool bbox) { }
        public static void DisplayBoundingBoxMesh(bool dis) { }
        public static void SetScreenZoom(int idx, float zoom, float cx, float cy, bool center) { }
        public static void SetCameraSpeedMultiply(float mul) { }
        public static void GoForwardBackward(float forward) { }
        public static void GoRightLeftUpDown(float deltax, float deltay) { }
        public static void SetRotateAroundObject(bool enable) { }
        public static void SetCameraPositionToCurrentCameraLevel(int camidx) { }
        public static void SetObjectCameraInScene() { }
        public static void ResetCurrentLevel() { }
        public static void AfterLoadLevelItems(int idx) { }
        public static void EnablePhysix(bool enable) { }
        public static void AnimateHuman(object bones, int frame) { }

        #endregion

        #region MOUSE EDITING

        public static void MouseMoveCA3D(float xpos, float ypos) { }
        public static void MouseLButtonDown(float mousex, float mousey) { }
        public static void MouseLButtonUp() { }
        public static void MouseRButtonDown() { }
        public static void MouseRButtonUp() { }
        public static void CharacterInput(int code) { }
        public static void EnableGameControl(bool enable, int input) { }
        public static void SetSelectRect(float x1, float y1, float x2, float y2, bool enable) { }
        public static void SelectedControls(float x, float y, int state) { }
        public static void GetSelectedControlRect(object c0, object c1, object c2, object c3) { }
        public static void MoveControl(float x, float y) { }
        public static void RotateControl(float x, float y) { }
        public static void ResizeControl(int ang, float sx, float sy, bool fit) { }
        public static void SetControlsAlignment(int align) { }
        public static void SetObjectsAlignment(int align) { }
        public static void SetTranslationType(int type) { }
        public static void ChangeSelectedAxis(int axis) { }
        public static void ChangeSelectedView(int view) { }
        public static void ChangeSelectedRenderMode(int mode) { }
        public static void MoveObject(float mousex, float mousey) { }
        public static void GetRayPosition(float x, float y, object position) { }
        public static void GetRayPositionOnZPlane(float x, float y, object position) { }

        /// <summary>
        /// The number of objects hit at (x, y).
        /// </summary>
        public static int SelectObject(float x, float y, ref int keys, bool flag, int mode) => 0;

        /// <summary>
        /// The view box under (x, y), or -1.
        /// </summary>
        public static int CheckDropInViewBox(ref float x, ref float y) => -1;

        #endregion

        #region SOUND AND VIDEO

        public static void SoundFileControl(int idx, bool play, char* path) { }
        public static void PlaySoundBox(int idx, int lidx, bool play) { }
        public static void VideoCtrlPlayPause(int idx, int sidx, bool play) { }

        #endregion

        #region GAME PLAYER

        public static void LauncherSetup(HDC__* hdc) { }
        public static void LauncherStart() { }
        public static void LauncherPause() { }
        public static void LauncherStop() { }
        public static void LauncherRender() { }
        public static void LauncherChangeWinSize(float width, float height, bool update) { }
        public static void LauncherWindowPos(float x, float y) { }
        public static void LauncherMouseMove(float x, float y) { }
        public static void LauncherMouseLButtonDown(float x, float y) { }
        public static void LauncherMouseLButtonUp() { }
        public static void LauncherMouseRButtonDown() { }
        public static void LauncherMouseRButtonUp() { }
        public static void LauncherKeyInput(int key, bool down) { }
        public static void LauncherCharacterInput(int code) { }

        #endregion
    }
}
