/*
 * Drives the scene editor's mode switching and engine lifecycle. SetSceneState swaps which render
 * handler the shared timer fires (RenderObject, RenderScreen or RenderLevel) and reshapes the
 * toolbar for each scene; the Game scene instead builds into a data folder and hands rendering to
 * a launcher driven by a self-queuing dispatcher loop. SetGameState and BackToScreenScene tear the
 * launcher down and return to the Screen scene. Reset, Empty and AfterLoad reinitialise the engine
 * and resources for a new, empty or loaded project, while the border's Loaded, SizeChanged and
 * resize-timer handlers create, detach and reattach the hosted render controls.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ZalmeTor.Source;
using CA3DCLR;
using ZalmeTor.Model;
using ZalmeTor.Windows;

namespace ZalmeTor.Controls
{
    public partial class SceneCtrl : UserControl
    {
        /// <summary>
        /// ignore forces the switch to run again even when s equals the current scene, which
        /// AfterLoad uses to re-enter Level. reset only matters for Screen, where true suppresses
        /// opening the code editor.
        /// </summary>
        public void SetSceneState(SceneState s, bool reset = false, bool ignore = false)
        {
            if (Scene == s && !ignore) return;
            // Entering Game is refused while a game is running or paused, or while a launcher
            // still exists, so only one launcher is ever set up at a time.
            if (s == SceneState.Game && (State != GameState.Stop || CLauncher != null)) return;
            // The handler of the scene being left is detached first; otherwise each switch would
            // add another handler to the same timer and a scene would render once per attached
            // handler per tick. Game has no timer handler, so nothing is removed when leaving it.
            switch (Scene)
            {
                case SceneState.Object:
                    timer.Tick -= RenderObject;
                    break;
                case SceneState.Screen:
                    timer.Tick -= RenderScreen;
                    break;
                case SceneState.Level:
                    timer.Tick -= RenderLevel;
                    break;
            }
            Scene = s;
            // The engine is told about every scene but Game, which runs in the separate launcher
            // control instead.
            if (Scene != SceneState.Game) EVNEBEX.SetSceneState((int)Scene);
            cbxZoom.Visibility = Visibility.Hidden;
            switch (Scene)
            {
                case SceneState.Object:
                    // The toolbar is cleared only when no callback is pending in cpcallback.
                    if (cpcallback == null) UncheckToolbar();
                    timer.Tick += RenderObject;
                    borToolbar.Visibility = Visibility.Visible;
                    btnScale.Visibility = Visibility.Visible;
                    cbxScreens.Visibility = Visibility.Hidden;
                    cbxLevels.Visibility = Visibility.Hidden;
                    stk3D.Visibility = Visibility.Visible;
                    stk2D.Visibility = Visibility.Hidden;
                    borRen.Visibility = Visibility.Visible;
                    borLaunch.Visibility = Visibility.Hidden;
                    stkControlBox.Visibility = Visibility.Hidden;
                    stkObjectBox.Visibility = Visibility.Hidden;
                    btnXmlHide.Visibility = Visibility.Hidden;
                    btnXmlDownRightSide.Visibility = Visibility.Hidden;
                    btnScr.Background = Brushes.Transparent;
                    btnObj.Background = Utils.ColorDictionary["Gray8"] as SolidColorBrush;
                    btnLvl.Background = Brushes.Transparent;
                    btnGam.Background = Brushes.Transparent;
                    btnRenderGrid2D.Visibility = Visibility.Hidden;
                    btnRenderGrid3D.Visibility = Visibility.Visible;
                    // The Object toolbar is 37 wide, while Screen and Level use 74.
                    borToolbar.Width = 37;
                    SelectTool();
                    btnGam.IsEnabled = false;
                    DisplayCodeEditor(false, false);
                    break;
                case SceneState.Screen:
                    timer.Tick += RenderScreen;
                    tbkSceneName.Text = CurrentScreen.Name;
                    cbxZoom.Visibility = Visibility.Visible;
                    borToolbar.Visibility = Visibility.Visible;
                    btnScale.Visibility = Visibility.Hidden;
                    cbxScreens.Visibility = Visibility.Visible;
                    cbxLevels.Visibility = Visibility.Hidden;
                    stk3D.Visibility = Visibility.Hidden;
                    stkControlBox.Visibility = Visibility.Visible;
                    stkObjectBox.Visibility = Visibility.Hidden;
                    cbxScreens.AssetsType = ResourceType.Screen;
                    stk2D.Visibility = Visibility.Visible;
                    stk2DCol2.Visibility = Visibility.Visible;
                    stk3DCol2.Visibility = Visibility.Hidden;
                    btnRenderGrid2D.Visibility = Visibility.Visible;
                    btnRenderGrid3D.Visibility = Visibility.Hidden;
                    btnXmlHide.Visibility = Visibility.Visible;
                    btnXmlDownRightSide.Visibility = Visibility.Visible;
                    borRen.Visibility = Visibility.Visible;
                    borLaunch.Visibility = Visibility.Hidden;
                    btnScr.Background = Utils.ColorDictionary["Gray8"] as SolidColorBrush;
                    btnObj.Background = Brushes.Transparent;
                    btnLvl.Background = Brushes.Transparent;
                    btnGam.Background = Brushes.Transparent;
                    borToolbar.Width = 74;
                    SelectTool();
                    btnGam.IsEnabled = false;
                    // Reset passes reset = true here and then closes the code editor itself.
                    if (!reset) DisplayCodeEditor(true, false);
                    break;
                case SceneState.Level:
                    // With no level loaded the method stops here, after Scene has been set and the
                    // old handler detached, so no render handler is attached until another switch.
                    if (CurrentLevel == null) return;
                    borOut.Cursor = null;
                    timer.Tick += RenderLevel;
                    tbkSceneName.Text = CurrentLevel.Name;
                    borToolbar.Visibility = Visibility.Visible;
                    btnScale.Visibility = Visibility.Visible;
                    cbxScreens.Visibility = Visibility.Hidden;
                    cbxLevels.Visibility = Visibility.Visible;
                    stkControlBox.Visibility = Visibility.Hidden;
                    stk3D.Visibility = Visibility.Visible;
                    stkObjectBox.Visibility = Visibility.Visible;
                    stk2D.Visibility = Visibility.Hidden;
                    cbxLevels.AssetsType = ResourceType.Level;
                    stk2DCol2.Visibility = Visibility.Hidden;
                    stk3DCol2.Visibility = Visibility.Visible;
                    btnRenderGrid2D.Visibility = Visibility.Hidden;
                    btnRenderGrid3D.Visibility = Visibility.Visible;

                    btnXmlHide.Visibility = Visibility.Hidden;
                    btnXmlDownRightSide.Visibility = Visibility.Hidden;
                    borRen.Visibility = Visibility.Visible;
                    borLaunch.Visibility = Visibility.Hidden;

                    btnScr.Background = Brushes.Transparent;
                    btnObj.Background = Brushes.Transparent;
                    btnLvl.Background = Utils.ColorDictionary["Gray8"] as SolidColorBrush;
                    btnGam.Background = Brushes.Transparent;
                    borToolbar.Width = 74;
                    SelectTool();
                    btnGam.IsEnabled = false;
                    DisplayCodeEditor(false, false);
                    break;
                case SceneState.Game:
                    if (cpcallback == null) UncheckToolbar();
                    // The editor timer is stopped for the whole game; BackToScreenScene calls
                    // RenderStart when it returns to the Screen scene.
                    timer.Stop();
                    borToolbar.Visibility = Visibility.Hidden;
                    cbxScreens.Visibility = Visibility.Hidden;
                    cbxLevels.Visibility = Visibility.Hidden;
                    borRen.Visibility = Visibility.Hidden;
                    borLaunch.Visibility = Visibility.Visible;
                    btnScr.Background = Brushes.Transparent;
                    btnObj.Background = Brushes.Transparent;
                    btnLvl.Background = Brushes.Transparent;
                    btnGam.Background = Utils.ColorDictionary["Gray8"] as SolidColorBrush;
                    btnScr.IsEnabled = false;
                    btnObj.IsEnabled = false;
                    btnLvl.IsEnabled = false;
                    btnGam.IsEnabled = true;
                    DisplayCodeEditor(false, false);
                    // The build folder is emptied if it exists or created if not, so each launch
                    // starts from a clean folder.
                    string dir = App.CurrentDirectory + "Data\\build";
                    if(Directory.Exists(dir))
                        Utils.DeleteAllFilesAndSubDirectory(dir);
                    else
                        Directory.CreateDirectory(dir);

                    // If the actions have errors, nothing is saved or launched, and the editor goes
                    // back to the Screen scene the way Stop takes it there.
                    if (BuildFrm.CheckActionErrorInBackground())
                    {
                        // The scene buttons were disabled a few lines above, and BackToScreenScene
                        // enables them again.
                        NotifyCenter.ShowMainError("Error_ActionsHasError", DisplayTime.Long);
                        BackToScreenScene();
                        return;
                    }
                    // The engine state is saved and resources copied into the build folder before
                    // the launcher is set up, and the trailing separator is added here because dir
                    // has none.
                    MainWindow.EVNEBEX.SaveInit_CA3D(dir + "\\");
                    BuildFrm.CheckUnloadedLevelsInBackground();
                    App.MainWin.resources.CopyResourcesTo(false, dir);
                    // The launcher must exist before Resize, since with Scene already Game, Resize
                    // measures through CLauncher rather than the editor engine.
                    if (CLauncher == null)
                    {
                        CLauncher = new CA3DLauncher(10, 10);
                        borLaunch.Child = CLauncher;
                    }
                    CLauncher.Setup();
                    Resize(true);
                    borLaunch.Focus();
                    // RenderScene must be true before RenderGame runs, or the frame loop would
                    // exit at once without queuing itself.
                    RenderScene = true;
                    RenderGame();
                    CLauncher.Start();
                    // The launcher is told its screen position only after Start;
                    // WindowLocationChanged and the resize timer keep it up to date later.
                    UpdateGameWindowPos();
                    break;
            }
        }
        /// <summary>
        /// Thin switch between RenderStart and RenderStop, used by Reset, Empty and AfterLoad.
        /// </summary>
        public void SetRenderEnable(bool enable)
        {
            if (enable) RenderStart();
            else RenderStop();
        }
        /// <summary>
        /// Does nothing until a launcher exists.
        /// </summary>
        void UpdateGameWindowPos()
        {
            if (CLauncher != null)
            {
                // The border's top-left corner is taken in screen coordinates, then passed through
                // the visual's TransformToDevice matrix before being handed to the launcher as
                // floats.
                Point p = borLaunch.PointToScreen(new Point(0, 0));
                p = PresentationSource.FromVisual(borLaunch).CompositionTarget.TransformToDevice.Transform(p);
                CLauncher.UpdateWindPos((float)p.X, (float)p.Y);
            }
        }
        public void WindowLocationChanged()
        {
            if (CLauncher != null) UpdateGameWindowPos();
        }
        /// <summary>
        /// Setting the same state again is ignored, so Stop runs its teardown once per run. os
        /// holds the earlier state and is not read afterwards.
        /// </summary>
        public void SetGameState(GameState s)
        {
            if (s == State) return;
            var os = State;
            State = s;
            if (State == GameState.Stop)
            {
                // Clearing RenderScene ends the RenderGame loop at its next check, so no further
                // frame is queued for a launcher that is about to be disposed.
                RenderScene = false;
                System.Threading.Thread.Sleep(100);
                CLauncher?.Stop();
                CLauncher?.Dispose();
                // The launcher is detached from the border and the field cleared, which lets
                // SetSceneState accept Game again.
                borLaunch.Child = null;
                CLauncher = null;
                // After the game stops, the editor always goes back to the Screen scene.
                BackToScreenScene();
                return;
            }
            // Pause pauses the launcher through this branch.
            if (State == GameState.Start)
                CLauncher?.Start();
            else if (State == GameState.Pause)
                CLauncher?.Pause();
        }
        /// <summary>
        /// Leaves the game scene for the Screen scene. The buttons are enabled again first because
        /// the Game case disabled them.
        /// </summary>
        void BackToScreenScene()
        {
            // These three buttons must be enabled before the switch, since the Screen case does
            // not touch them.
            btnScr.IsEnabled = true;
            btnObj.IsEnabled = true;
            btnLvl.IsEnabled = true;
            // ignore is false, so nothing happens if the scene is already Screen; RenderStart is
            // still called either way.
            SetSceneState(SceneState.Screen, false, false);
            RenderStart();
        }
        /// <summary>
        /// In the Game scene the launcher captures the frame and the editor engine is skipped; with
        /// no launcher nothing is written.
        /// </summary>
        public void RenderToFile()
        {
            if (Scene == SceneState.Game)
            {
                CLauncher?.RenderToFile();
                return;
            }
            EVNEBEX.RenderToFile_CA3D();
        }
        /// <summary>
        /// Fills the project resources with their defaults; Reset and the first load both call it
        /// before loading textures, actions and levels.
        /// </summary>
        private void LoadDefaultResource()
        {
            wnd.resources.DefaultAction();
            wnd.resources.DefaultVariable();
            wnd.resources.DefaultGameSettings();
            wnd.resources.DefaultShaders();
            wnd.resources.DefaultFonts();
            wnd.resources.AddDefaultLanguage();
            wnd.resources.LoadDefualtFonts();
            wnd.resources.DefaultGameStrings();
            wnd.resources.DefaultTextures();
            wnd.resources.DefaultSoundFile();
            wnd.resources.LoadDefaultSoundFile();
            wnd.resources.DefaultGFile();
            wnd.resources.AddDefaultMaterial();
            wnd.resources.DefaultScreens();

            wnd.resources.DefaultTexts();
            wnd.resources.DefaultImages();
            wnd.resources.DefaultProgressBars();
            wnd.resources.DefaultButtons();
            wnd.resources.DefaultViewBoxes();
        }
        /// <summary>
        /// Both branches give the GL control the full border size and size the host border to the
        /// size the engine returns, so the rendered area can be smaller than the border.
        /// </summary>
        public void Resize(bool update = true)
        {
            int W = (int)borOut.ActualWidth;
            int H = (int)borOut.ActualHeight;
            if (Scene != SceneState.Game)
            {
                System.Drawing.Point size = EVNEBEX.ReSizeGLScene(0, 0, W, H, true, update);
                // Outside the game, the returned size is also stored as the game's fixed width and
                // height in the resources.
                wnd.resources.SetGameFixWidthAndHeight(size.X, size.Y);
                borRen.Width = size.X;
                borRen.Height = size.Y;
            }
            else
            {

                // The Game branch relies on CLauncher being set, which SetSceneState makes sure of
                // before calling this.
                System.Drawing.Point size = CLauncher.ReSizeGLScene(0, 0, W, H, true, update);
                borLaunch.Width = size.X;
                borLaunch.Height = size.Y;
            }
        }
        /// <summary>
        /// Rebuilds the editor for a new project: stops timers and the game, resets the engine,
        /// reloads all defaults and returns to the first level and screen in the Screen scene.
        /// </summary>
        public void Reset()
        {
            IsSelectionPointMode = false;
            ChildObject = null;
            timeLine.Stop(false);
            XMLTimer.Stop();
            XMLGeneratorTimer.Stop();
            mousetimer.Stop();
            resizeTimer.Stop();
            // Loaded is false while the selectors and XML view are reset and true again right
            // after.
            Loaded = false;

            EVNEBEX.EnablePhysix_CA3D(false);
            btnEnablePhysix.IsChecked = false;
            cbxScreens.SelectDefault();
            cbxLevels.SelectDefault();
            cceXml.Reset();

            Loaded = true;
            CurLevel = 0;
            CurScreen = 0;
            EngineInfo.CurrentLevel = 0;
            EngineInfo.CurrentScreen = 0;
            SelectedCtrls.Clear();
            SelectedControls.Clear();
            SelectedObjs.Clear();
            SelectedObjects.Clear();
            // Through SetGameState, Stop disposes any running launcher and returns to the Screen
            // scene before the engine is reset.
            SetGameState(GameState.Stop);
            SetRenderEnable(false);
            EVNEBEX.ResetEngine();
            EVNEBEX.Setup();
            LoadDefaultResource();
            wnd.resources.LoadDefualtTextures();
            wnd.resources.InitAction();
            wnd.resources.DefaultLevels();
            // reset = true keeps the Screen case from opening the code editor, which is closed
            // below anyway.
            SetSceneState(SceneState.Screen, true, false);
            // The engine control is detached here; the resizeTimer started below puts it back and
            // restarts rendering when it ticks.
            borRen.Child = null;
            Resize(true);
            EVNEBEX.ChangeLevel_CA3D(CurLevel);
            EVNEBEX.ChangeScreenIndex(CurScreen);
            CurrentLevel = wnd.resources.GetLevel(CurLevel);
            CurrentScreen = wnd.resources.GetScreen(CurScreen);
            btnMoveCamera.IsChecked = false;
            DisplayCodeEditor(false, false);
            resizeTimer.Start();
            // Loaded is false and ResolutionChanging true while the selectors and resolution boxes
            // are set from code, then both flags are restored.
            Loaded = false;
            ResolutionChanging = true;
            cbxLevels.SelectedObject = CurrentLevel;
            cbxScreens.SelectedObject = CurrentScreen;
            cbxResolution.SelectedValue = DefaultResolutionValue;
            cbxSimulation.SelectedValue = DefaultResolutionValue;
            ResolutionChanging = false;
            Loaded = true;
            cbxScreens.RefreshList();
            cbxLevels.RefreshList();
            btnMove.IsChecked = true;
        }
        /// <summary>
        /// Follows Reset's teardown but ends with an empty engine: no defaults are loaded, no scene
        /// is chosen and rendering stays stopped.
        /// </summary>
        public void Empty()
        {
            IsSelectionPointMode = false;
            ChildObject = null;
            timeLine.Stop(false);
            XMLTimer.Stop();
            XMLGeneratorTimer.Stop();
            mousetimer.Stop();
            resizeTimer.Stop();
            Loaded = false;


            EVNEBEX.EnablePhysix_CA3D(false);
            btnEnablePhysix.IsChecked = false;
            cbxScreens.SelectDefault();
            cbxLevels.SelectDefault();
            cceXml.Reset();

            Loaded = true;
            CurLevel = 0;
            CurScreen = 0;
            EngineInfo.CurrentLevel = 0;
            EngineInfo.CurrentScreen = 0;
            SelectedCtrls.Clear();
            SelectedControls.Clear();
            SelectedObjs.Clear();
            SelectedObjects.Clear();
            SetGameState(GameState.Stop);
            DisplayCodeEditor(false, false);
            SetRenderEnable(false);
            EVNEBEX.EmptyEngine();
            btnMove.IsChecked = true;
        }
        /// <summary>
        /// Runs after a project is loaded: re-sets up the engine, picks a level and screen, applies
        /// the saved resolution, and chooses the Level scene when the current level has content,
        /// otherwise the Screen scene.
        /// </summary>
        public void AfterLoad()
        {
            EVNEBEX.Setup();
            wnd.resources.Refresh();
            EVNEBEX.ChangeLevel_CA3D(CurLevel);
            CurrentLevel = wnd.resources.GetLevel(CurLevel);

            // When any screen exists, screen index 1 is taken if GetScreen returns one; if not,
            // the earlier CurScreen is kept and the engine is not told. Only with no screens is
            // CurScreen itself applied.
            if (wnd.resources.ScreenCount > 0)
            {
                ScreenGame tempScreen = wnd.resources.GetScreen(1);
                if(tempScreen!=null)
                {
                    CurScreen = 1;
                    EVNEBEX.ChangeScreenIndex(CurScreen);
                    CurrentScreen = tempScreen;
                }
            }
            else
            {
                EVNEBEX.ChangeScreenIndex(CurScreen);
                CurrentScreen = wnd.resources.GetScreen(CurScreen);
            }
            Loaded = false;
            ResolutionChanging = true;
            var gs=wnd.resources.GetGameSettings();
            // The saved resolution ID sets both boxes; it is applied to the engine only when it is
            // not negative, matches an entry in Resolutions and that entry is wider than 1.
            int index = gs.ResolutionID;
            cbxResolution.SelectedValue = index;
            cbxSimulation.SelectedValue = index;
            if(index>-1)
            {
                ResolutionSize rs = Resolutions.Where(p => p.ID == index).FirstOrDefault();
                if(rs!=null && rs.Width>1f)
                {
                    SetResolution(rs, false);
                }
            }
            gs.Update();
            Loaded = true;
            ResolutionChanging = false;
            if (CurrentLevel == null || CurrentLevel.IsEmpty())
                SetSceneState(SceneState.Screen);
            else
            {
                CurrentLevel.CheckLoad();
                // ignore = true makes the Level setup run even if Level is already the current
                // scene, so the level's handler and toolbar are applied after the load.
                SetSceneState(SceneState.Level, false, true);
                DisplayCodeEditor(false, false);
            }
            cbxScreens.RefreshList();
            cbxLevels.RefreshList();
            SetRenderEnable(true);
        }

        /// <summary>
        /// On first load this creates the engine, hosts it in borRen and sets up the default
        /// project; later loads only restart rendering.
        /// </summary>
        private void borOut_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EVNEBEX == null)
                {
                    EVNEBEX = new CA3D(null, 10, 10);
                    MainWindow.EVNEBEX = EVNEBEX;
                    borRen.Child = EVNEBEX;
                    // All of the setup below runs only if the engine is actually hosted in the
                    // border.
                    if (borRen.Child != null)
                    {
                        EVNEBEX.Setup();
                        LoadDefaultResource();
                        wnd.resources.DefaultFunctions();
                        wnd.resources.LoadDefualtTextures();
                        wnd.resources.InitAction();
                        wnd.resources.DefaultLevels();
                        Resize(true);
                        borRen.Width = EVNEBEX.GetGameWidth();
                        borRen.Height = EVNEBEX.GetGameHeight();
                        wnd.DisplayResources();
                        EVNEBEX.ChangeLevel_CA3D(CurLevel);
                        EVNEBEX.ChangeScreenIndex(CurScreen);
                        cbxScreens.AssetsType = ResourceType.Screen;
                        cbxScreens.SelectedObject = wnd.resources.GetScreen(0);
                        cbxLevels.AssetsType = ResourceType.Level;
                        cbxLevels.SelectedObject = wnd.resources.GetLevel(0);
                        CurrentLevel = wnd.resources.GetLevel(CurLevel);
                        CurrentScreen = wnd.resources.GetScreen(CurScreen);
                        XmlConvertor.XMLConvertor.Init();
                        RenderStart();
                        Loaded = true;
                        // The selected resolution must be a ResolutionSize here, or the cast
                        // yields null and the exception goes to the catch below.
                        wnd.resources.GetGameSettings().ResolutionID=(cbxResolution.SelectedItem as ResolutionSize).ID;
                        int vmaj = 0, vmin = 0;
                        string v = EVNEBEX.GetOpenGLVersion_CA3D(ref vmaj, ref vmin);
                        // A warning is shown when the returned version string equals this value;
                        // the major and minor numbers are logged with it.
                        if (v == "1.30")
                            NotifyCenter.ShowWarning("Warning_OpenGLVersionSupport", "MessageBox_Warning", MessageButton.OK);
                        ErrorHandler.LogCustom($"OpenGL Version : {vmaj}.{vmin}\nGLSL Version : {v}");
                        UndoRedoManager.ResetSaveList();
                        App.LoadingWindow.UpdateLoadingPercent(100);
                    }
                    // The timeline duration is set on first load whether or not the engine was
                    // hosted.
                    timeLine.Duration = 60000;
                }
                else RenderStart();
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, true);
            }
        }
        /// <summary>
        /// While the border changes size the render controls are detached and rendering stopped;
        /// the resize timer reattaches them after a pause, so a drag does not render between steps.
        /// </summary>
        private void borOut_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (EVNEBEX != null || CLauncher != null)
            {
                RenderStop();
                borRen.Child = null;
                borLaunch.Child = null;
                Resize(true);
                resizeTimer.Start();
            }
        }

        /// <summary>
        /// Stops itself first so it fires once per pause, then puts both controls back, moves the
        /// launcher window and restarts rendering.
        /// </summary>
        private void ResizeTimer_Tick(object sender, EventArgs e)
        {
            resizeTimer.Stop();
            borRen.Child = EVNEBEX;
            borLaunch.Child = CLauncher;
            UpdateGameWindowPos();
            RenderStart();
        }
        /// <summary>
        /// Renders one game frame and queues itself again at Background priority, so frames run
        /// after higher-priority dispatcher work such as input. RenderScene is checked again after
        /// the frame so a stop set meanwhile ends the loop without queuing another call.
        /// </summary>
        void RenderGame()
        {
            if (RenderScene)
            {
                CLauncher?.GameRender();
                if(RenderScene)
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(RenderGame));
            }
        }
        void RenderScreen(object sender, EventArgs e)
        {
            EVNEBEX.ScreenRender();
        }
        void RenderLevel(object sender, EventArgs e)
        {
            // subp carries the mouse offset since the last tick and rbpress the right-button state
            // into the level render.
            EVNEBEX.RenderLevel_CA3D((float)subp.X, (float)subp.Y, rbpress);
            if (lbpress)
            {
                if (ObjectMoving)
                    EVNEBEX.MoveObject_CA3D((float)curp.X, (float)curp.Y);
                // Once a press has used the offset it is zeroed, so each movement is applied once.
                // Example: with the left button down and subp at (5, -3), this tick renders with
                // (5, -3), moves the object to curp if one is moving, and the next tick passes (0,
                // 0).
                subp.X = 0; subp.Y = 0;
            }
            else if (rbpress)
            {
                subp.X = 0; subp.Y = 0;
            }
        }
        void RenderObject(object sender, EventArgs e)
        {
            EVNEBEX.RenderObject_CA3D((float)subp.X, (float)subp.Y);
        }
        private void borOut_Unloaded(object sender, RoutedEventArgs e)
        {
            if (EVNEBEX != null) RenderStop();
        }

        /// <summary>
        /// Clicking the button of the current scene opens the screen picker instead of switching.
        /// </summary>
        private void btnScr_Click(object sender, RoutedEventArgs e)
        {
            if (Scene != SceneState.Screen)
                SetSceneState(SceneState.Screen);
            else cbxScreens.popAsset.IsOpen = true;
        }

        private void btnLvl_Click(object sender, RoutedEventArgs e)
        {
            if (Scene != SceneState.Level)
            {
                // The level is made sure to be loaded before its scene is shown.
                if (CurrentLevel != null) CurrentLevel.CheckLoad();
                SetSceneState(SceneState.Level);
            }
            else cbxLevels.popAsset.IsOpen = true;
        }

        private void BtnObj_Click(object sender, RoutedEventArgs e)
        {
            SetSceneState(SceneState.Object);
        }


        private void btnGam_Click(object sender, RoutedEventArgs e)
        {
            SetSceneState(SceneState.Game);
        }
        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ActiveScene();
        }

        /// <summary>
        /// Only focus events raised on the control itself activate or deactivate the scene, not
        /// those bubbling up from child elements.
        /// </summary>
        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource == this)
                ActiveScene();
        }

        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource == this)
                DeactiveScene();
        }
        /// <summary>
        /// A screen is selected without changing the scene, while a level is selected in its picker
        /// and the Level scene is shown.
        /// </summary>
        public void SetSceneObjectAndType(Asset item, ResourceType type)
        {
            switch (type)
            {
                case ResourceType.Screen:
                    SetCurrentScreen(item, false);
                    break;
                case ResourceType.Level:
                    cbxLevels.RefreshList();
                    cbxLevels.SelectedObject = item;
                    SetSceneState(SceneState.Level);
                    break;
            }

        }

        private void BorOut_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void BorOut_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Outside the game, right-click goes to the engine unless Shift is the only modifier
            // held, in which case the selection is cleared; the else belongs to the inner if.
            if (Scene != SceneState.Game)
                if (Keyboard.Modifiers != ModifierKeys.Shift)
                    EVNEBEX.MouseRButtonDown_CA3D();
                else Unselect();
        }
    }
}
