using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using CA3DCLR;
using ZalmeTor.Controls;
using ZalmeTor.Model;
using ZalmeTor.Source;
using ZalmeTor.Windows;

namespace ZalmeTor
{
    /// <summary>
    /// The editor's main window. InitializeAsync builds the scene, the resources tree, the asset
    /// list, the code and action editors and the property panels; ShowPanel shows an asset in
    /// them by EditorPanel. Each panel sits in a tab and can float in a FloatingWin (double-click
    /// the tab) and dock back. The rest of the editor reports added and deleted assets, messages
    /// and loading progress here.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The engine host. SceneCtrl creates it when the scene is first shown.
        /// </summary>
        public static CA3D EVNEBEX;

        public Source.Resources resources;
        public SceneCtrl scene;
        public ResourcesCtrl resourcesctrl;
        public AssetListCtrl assetlist;

        /// <summary>
        /// Raised when the window loses focus, so that on its return the texture files are compared
        /// with their recorded write times and changed ones reloaded. The background loading clears
        /// it when it ends.
        /// </summary>
        public bool CheckAndReloadTexture = false;

        /// <summary>
        /// One entry per EditorPanel: its name, its tab (none for AnimatorTypeCtrl, which only
        /// opens as a dialog) and its FloatingWin while it floats.
        /// </summary>
        readonly Panel[] panels = new Panel[(int)EditorPanel.Scenario + 1];
        CodeEditorCtrl codeeditor;
        ActionCtrl actionctrl;
        AnimatorTypeCtrl animatortypectrl;
        ObjectCtrl objectctrl;
        ControlsCtrl controlsctrl;
        ScreenCtrl screenctrl;
        LevelCtrl levelctrl;
        InputCtrl inputctrl;
        HelperScreenCtrl helperctrl;
        WheeledVehicleCtrl vehiclectrl;
        /// <summary>
        /// The tab area a floating panel would dock into if dropped now; it is outlined.
        /// </summary>
        TabControl docktarget;
        readonly DispatcherTimer messagetimer = new DispatcherTimer();
        /// <summary>
        /// F11 shows the scene full screen over the whole window and back.
        /// </summary>
        readonly FullscreenWindow fullscreen = new FullscreenWindow();
        bool scenefullscreen = false;

        public MainWindow()
        {
            InitializeComponent();
            messagetimer.Tick += Messagetimer_Tick;
        }

        /// <summary>
        /// Runs after App.MainWin is set, because AssetListCtrl and the panels read it when they
        /// are created. The engine itself starts when the scene is first shown
        /// (SceneCtrl.borOut_Loaded), which also loads the default project.
        /// </summary>
        public async Task InitializeAsync()
        {
            resources = new Source.Resources();
            ReferenceChecker.SetResource(resources);
            scene = new SceneCtrl(this);
            App.LoadingWindow.UpdateLoadingPercent(30);
            // Lets the splash repaint before the panels are built.
            await Dispatcher.Yield(DispatcherPriority.Background);

            resourcesctrl = new ResourcesCtrl(this);
            assetlist = new AssetListCtrl();
            codeeditor = new CodeEditorCtrl(this);
            actionctrl = new ActionCtrl();
            animatortypectrl = new AnimatorTypeCtrl();
            // ObjectCtrl hooks SceneCtrl.TimeLineCtrl, so the scene must exist first.
            objectctrl = new ObjectCtrl(this);
            controlsctrl = new ControlsCtrl(this);
            screenctrl = new ScreenCtrl(this);
            levelctrl = new LevelCtrl(this);
            inputctrl = new InputCtrl(this);
            helperctrl = new HelperScreenCtrl(this);
            vehiclectrl = new WheeledVehicleCtrl(this);
            App.LoadingWindow.UpdateLoadingPercent(60);

            AddPanel(EditorPanel.Scene, scene.Title, tbiScene, scene);
            AddPanel(EditorPanel.Resources, resourcesctrl.Title, tbiResources, resourcesctrl);
            AddPanel(EditorPanel.AssetList, assetlist.Title, tbiAssetList, assetlist);
            AddPanel(EditorPanel.Properties, "Properties", tbiProperties, scvProperties);
            AddPanel(EditorPanel.CodeEditor, codeeditor.Title, tbiCodeEditor, codeeditor);
            AddPanel(EditorPanel.ActionEditor, "Action Editor", tbiActionEditor, actionctrl);
            AddPanel(EditorPanel.AnimatorTypeCtrl, "Animator Type", null, null);
            AddPanel(EditorPanel.Scenario, "Scenario", tbiScenario, new ScenarioCtrl());
        }

        void AddPanel(EditorPanel panel, string name, TabItem tab, object content)
        {
            panels[(int)panel] = new Panel();
            panels[(int)panel].SetProperty(name, tab);
            if (tab == null) return;
            tab.Header = name;
            tab.Tag = panel;
            tab.Content = content;
        }

        #region Panels

        /// <summary>
        /// Shows obj in the panel: the scene switches to a screen or level, the properties panel
        /// gets the editor for type (nothing for a null obj), the code and action editors open the
        /// shader or action. activate brings the panel to the front (its tab, or its floating
        /// window); no caller gives a title, so title is not used.
        /// </summary>
        public void ShowPanel(EditorPanel panel, object obj, ResourceType type, bool activate = true, string title = null)
        {
            switch (panel)
            {
                case EditorPanel.Scene:
                    if (obj is Asset asset) scene.SetSceneObjectAndType(asset, type);
                    break;
                case EditorPanel.Properties:
                    scvProperties.Content = GetPropertiesPanel(obj, type);
                    break;
                case EditorPanel.CodeEditor:
                    codeeditor.CodeObject = obj as Asset;
                    break;
                case EditorPanel.ActionEditor:
                    actionctrl.SetAction(obj as ActionGame);
                    break;
            }
            Panel p = panels[(int)panel];
            if (activate)
            {
                if (p.win != null) p.win.Activate();
                else if (p.tab != null) p.tab.IsSelected = true;
            }
        }

        /// <summary>
        /// The file-like assets get a new panel each time; screens, levels, controls, inputs,
        /// helpers and objects share one panel per kind, loaded with the new object. Control and
        /// Object stand for a multiple selection (a list of engine indexes).
        /// </summary>
        object GetPropertiesPanel(object obj, ResourceType type)
        {
            if (obj == null) return null;
            switch (type)
            {
                case ResourceType.Font: return new FontCtrl(this, obj as Model.Font);
                case ResourceType.Language: return new LanguageCtrl(this, obj as Model.Language);
                case ResourceType.Material: return new MaterialCtrl(this, obj as Model.Material);
                case ResourceType.GameString: return new GStringCtrl(this, obj as StringGame);
                case ResourceType.Texture: return new TextureCtrl(this, obj as Texture);
                case ResourceType.SoundFile: return new SoundFileCtrl(this, obj as SoundFile);
                case ResourceType.VideoFile: return new VideoFileCtrl(this, obj as VideoFile);
                case ResourceType.Variable: return new VariableCtrl(this, obj as Variable);
                case ResourceType.List: return new ListCtrl(this, obj as ListGame);
                case ResourceType.GameFile: return new FileCtrl(this, obj as FileGame);
                case ResourceType.Shader: return new CodePropCtrl(this, obj as Shader);
                case ResourceType.Game: return new GameSettingsCtrl(this, obj as Game);
                case ResourceType.Screen: return screenctrl.SetScreenObject(obj as ScreenGame);
                case ResourceType.Level: return levelctrl.SetLevelObject(obj as Level);
                case ResourceType.Keyboard:
                case ResourceType.Mouse: return inputctrl.SetInputObject(obj as Asset);
                case ResourceType.Timer2D:
                case ResourceType.Animate2D: return helperctrl.SetHelperObject(obj as Asset);
                case ResourceType.WheeledVehicle: return vehiclectrl.SetWheeledVehicleObject(obj as WheeledVehicle);
                case ResourceType.Control: return controlsctrl.SetSelectedControls(obj as List<CA3D_CTRLINDEX>);
                case ResourceType.Object: return objectctrl.SetSelectedObjects(obj as List<CA3D_COBJECT>);
            }
            if (obj is ControlGame control) return controlsctrl.SetTypeAndObject(control.Type, control);
            if (obj is ObjectGame objectgame) return objectctrl.SetTypeAndObject(objectgame.Type, objectgame);
            // An asset with no property panel (an action) leaves the panel as it is.
            return scvProperties.Content;
        }

        /// <summary>
        /// Empties the properties panel, so it no longer edits an object that is being replaced.
        /// </summary>
        public void HidePropertiesPanel()
        {
            scvProperties.Content = null;
        }

        /// <summary>
        /// Reloads the shown properties from the engine, e.g. after objects were moved in the scene.
        /// </summary>
        public void UpdateProperties()
        {
            switch (scvProperties.Content)
            {
                case ControlsCtrl c: c.UpdateProperties(); break;
                case ObjectCtrl o: o.UpdateProperties(); break;
                case ScreenCtrl s: s.UpdateProperties(); break;
            }
        }

        /// <summary>
        /// The paging buttons of the property panels scroll the properties by one page.
        /// </summary>
        public void PreviousPropertiesPaging()
        {
            scvProperties.PageUp();
        }

        public void NextPropertiesPaging()
        {
            scvProperties.PageDown();
        }

        /// <summary>
        /// Lets the user pick an animator type in a modal FloatingWin (a double-click picks and
        /// closes it) and returns the type chosen, starting from selected.
        /// </summary>
        public Animate3DType DisplayAnimatorTypeWin(Animate3DType selected)
        {
            FloatingWin win = new FloatingWin
            {
                PanelIndex = (int)EditorPanel.AnimatorTypeCtrl, Title = panels[(int)EditorPanel.AnimatorTypeCtrl].name,
                Owner = this, Content = animatortypectrl
            };
            // The control finds its buttons on Loaded, so the selection is shown once it is drawn.
            win.ContentRendered += (s, e) => animatortypectrl.SetSelectedType(selected);
            win.ShowDialog();
            return animatortypectrl.SelectedType;
        }

        /// <summary>
        /// Moves a docked panel into its own FloatingWin. The window docks it back when it is
        /// closed, or when it is dropped on one of the tab areas (into that area).
        /// </summary>
        void FloatPanel(EditorPanel panel)
        {
            Panel p = panels[(int)panel];
            object content = p.tab.Content;
            p.tab.Content = null;
            p.tab.Visibility = Visibility.Collapsed;
            p.win = new FloatingWin { PanelIndex = (int)panel, Title = p.name, Owner = this, Content = content };
            p.win.Show();
        }

        private void TabItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is TabItem tab && tab.Tag is EditorPanel panel) FloatPanel(panel);
        }

        /// <summary>
        /// A floating window stopped moving: dropped over a tab area, its panel docks there.
        /// </summary>
        public void CheckDragWindow(FloatingWin win)
        {
            // A dialog without a tab (the animator types) never docks.
            if (panels[win.PanelIndex].tab == null) return;
            TabControl target = TabControlUnderCursor();
            PreCloseWindow();
            if (target != null)
            {
                CheckForClosePanel(win, target);
                win.Close();
            }
        }

        /// <summary>
        /// A floating window is moving: the tab area under the cursor is outlined as the place it
        /// would dock, and a floating scene moves its game window along.
        /// </summary>
        public void ChildWindowChangedLocation(FloatingWin win)
        {
            if (win.PanelIndex == (int)EditorPanel.Scene) scene.WindowLocationChanged();
            if (panels[win.PanelIndex].tab == null) return;
            TabControl target = TabControlUnderCursor();
            if (target == docktarget) return;
            PreCloseWindow();
            docktarget = target;
            if (docktarget != null)
            {
                docktarget.BorderBrush = Brushes.DodgerBlue;
                docktarget.BorderThickness = new Thickness(3);
            }
        }

        /// <summary>
        /// Removes the dock outline (the floating window is closing, resizing or was dropped).
        /// </summary>
        public void PreCloseWindow()
        {
            if (docktarget == null) return;
            docktarget.ClearValue(TabControl.BorderBrushProperty);
            docktarget.ClearValue(TabControl.BorderThicknessProperty);
            docktarget = null;
        }

        /// <summary>
        /// Takes the panel out of a closing or dropped FloatingWin and docks it back in its tab,
        /// moved into target when one is given. A panel without a tab (the animator type dialog)
        /// is only taken out, so it can be shown again.
        /// </summary>
        public void CheckForClosePanel(FloatingWin win, TabControl target)
        {
            object content = win.Content;
            if (content == null || win.PanelIndex < 0) return;
            win.Content = null;
            Panel p = panels[win.PanelIndex];
            if (p.tab == null) return;
            if (target != null && target != p.tab.Parent)
            {
                (p.tab.Parent as TabControl).Items.Remove(p.tab);
                target.Items.Add(p.tab);
            }
            p.win = null;
            p.tab.Content = content;
            p.tab.Visibility = Visibility.Visible;
            p.tab.IsSelected = true;
        }

        TabControl TabControlUnderCursor()
        {
            // The cursor in screen pixels, which PointFromScreen takes.
            Point cursor = Utils.GetMousePos();
            foreach (TabControl tab in new[] { tabLeft, tabCenter, tabBottom, tabRight })
            {
                Point p = tab.PointFromScreen(cursor);
                if (p.X >= 0 && p.Y >= 0 && p.X <= tab.ActualWidth && p.Y <= tab.ActualHeight) return tab;
            }
            return null;
        }

        #endregion

        #region Assets

        /// <summary>
        /// Adds a new asset of type to the project, the engine and the resources tree. refresh also
        /// puts it in the asset list; cloned marks a button copied from another one.
        /// </summary>
        public Asset AddNewItem(ResourceType type, float x, float y, float z, int scene, int index, bool refresh, bool cloned)
        {
            Asset asset = resourcesctrl.AddNewItem(type, x, y, z, scene, index, cloned);
            if (asset != null && refresh) AddNewItem(asset);
            return asset;
        }

        /// <summary>
        /// scene -1 means the current level or screen; index -1 creates a new engine item, any
        /// other index takes the engine item already there.
        /// </summary>
        public Asset AddNewItem(ResourceType type, int scene = -1, int index = -1)
        {
            return AddNewItem(type, 0f, 0f, 0f, scene, index, true, false);
        }

        /// <summary>
        /// As AddNewItem, but leaves the asset list alone; the caller refreshes it once at the end.
        /// </summary>
        public Asset AddNewItemWithoutRefresh(ResourceType type, int scene = -1, int index = -1)
        {
            return AddNewItem(type, 0f, 0f, 0f, scene, index, false, false);
        }

        /// <summary>
        /// Puts an asset that was just added to the project into the asset list, if the list
        /// shows its type.
        /// </summary>
        public void AddNewItem(Asset asset)
        {
            if (assetlist.CurrentType == asset.AssetType) assetlist.AddNewItem(asset);
        }

        public void AddNewItemWithAddMenu(ResourceType type)
        {
            resourcesctrl.AddNewItemWithAddMenu(type);
        }

        /// <summary>
        /// An asset was changed by its panel; refreshList also updates its button in the asset list.
        /// </summary>
        public void Update(Asset asset, bool refreshList)
        {
            if (refreshList) assetlist.UpdateItem(asset);
        }

        public void DeleteAsset(Asset asset)
        {
            DeleteAssets(new List<Asset> { asset });
        }

        /// <summary>
        /// Removes the assets from the scene's selection, the engine, the project, the resources
        /// tree and the asset list (ReferenceChecker has already cleared their references). The delete
        /// is registered first, as one operation of the first asset's screen or level, so Undo brings
        /// the assets back; UndoRedo locks its history while it deletes them itself.
        /// </summary>
        public void DeleteAssets(List<Asset> assets)
        {
            UndoRedoManager.RegisterOperationGrouplyImmediately(OperationType.Delete, assets, assets.ConvertAll(p => p.GetClass()));
            HidePropertiesPanel();
            foreach (Asset asset in assets) asset.Deleting();
            scene.RemoveFromSelectedAssets(assets);
            resources.DeleteAssets(assets);
            resourcesctrl.DeleteAssets(assets);
            assetlist.DeleteAssets(assets);
            scene.UpdateXML();
        }

        /// <summary>
        /// Rebuilds the asset list and selects the given assets (none for null).
        /// </summary>
        public void RefreshAssetList(List<Asset> assets)
        {
            assetlist.RefreshList(assets);
        }

        /// <summary>
        /// Rebuilds the resources tree and the asset list from the project.
        /// </summary>
        public void DisplayResources()
        {
            resourcesctrl.Reset();
            assetlist.RefreshList();
        }

        /// <summary>
        /// Keeps the resources tree and the asset list on the same asset: fromResources tells
        /// which of them was clicked, idx is the position there and type the asset's type.
        /// </summary>
        public void SelectionItemChanged(bool fromResources, int idx, int sceneIndex, ResourceType type = ResourceType.None)
        {
            if (fromResources) assetlist.SelectionItemChanged(idx, sceneIndex);
            else resourcesctrl.SelectionItemChanged(idx, sceneIndex, type);
        }

        #endregion

        #region Scene

        /// <summary>
        /// The colour picker that samples the scene; the scene holds one at a time.
        /// </summary>
        public SceneCtrl.ColorPickerCallBack ColorPickerCallBack
        {
            set { scene.SetColorPickerCallBack(value); }
        }

        /// <summary>
        /// The asset selector that picks an object in the scene; the scene holds one at a time.
        /// </summary>
        public SceneCtrl.ObjectSelectorCallBack ObjectSelectorCallBack
        {
            set { scene.SetObjectSelectorCallBack(value); }
        }

        /// <summary>
        /// Switches the editor view (and its gizmo plane) to vmode. With displaylvl, as from the
        /// game settings' 2D option, vmode is also stored as the game's view mode, the view
        /// buttons follow and the level is shown. x, y and z are the view's camera angles from
        /// SceneCtrl.SetSelectedViews; the engine takes the view by its number.
        /// </summary>
        public void SetViewMode(ViewMode vmode, bool displaylvl = true, float x = 45f, float y = 45f, float z = 0f)
        {
            if (displaylvl)
            {
                resources.GetGameSettings().SetViewMode(vmode);
                // Comes back here with displaylvl false, which sends the view to the engine.
                scene.SetSelectedViews(vmode);
            }
            else EVNEBEX.ChangeSelectedView_CA3D((int)vmode);
            scene.SetViewMode(vmode, displaylvl);
        }

        /// <summary>
        /// Drops the project from the engine and the editor and starts again with the default
        /// project, as at start-up; used for a new project and when loading a project is
        /// abandoned.
        /// </summary>
        public void ResetEngine()
        {
            CloseLoading();
            CA3DFile.Reset();
            UndoRedoManager.Reset();
            // The code and action editors let go of the old project's shader and action.
            codeeditor.Reset();
            actionctrl.SetAction(null);
            resources.Reset();
            scene.Reset();
            HidePropertiesPanel();
            DisplayResources();
            UndoRedoManager.ResetSaveList();
        }

        #endregion

        #region Project

        /// <summary>
        /// Saves the project through CA3DFile (a file dialog on the first save or with saveAs),
        /// first copying the previous file to its last backup. Returns false if cancelled or
        /// failed; after a save nothing is left to save.
        /// </summary>
        public bool Save(bool saveAs = false)
        {
            CA3DFile.CreateSaveBackup();
            if (!CA3DFile.Save(resources, saveAs)) return false;
            foreach (Asset asset in UndoRedoManager.GetSaveList()) asset.Changed = false;
            UndoRedoManager.ResetSaveList();
            return true;
        }

        /// <summary>
        /// Asks whether to save unsaved changes: Yes saves, and Cancel or a failed save keeps the
        /// editor open through e.Cancel. Then stops the background loading. Runs when the window
        /// closes and, with sender null, when the Windows session ends.
        /// </summary>
        public void Exit(CancelEventArgs e, object sender)
        {
            if (!CheckSave())
            {
                e.Cancel = true;
                return;
            }
            resources.BeforeExitApp();
        }

        /// <summary>
        /// Before the project is left (exit, new, open), asks whether to save unsaved changes.
        /// Returns false when the user cancels or the save fails.
        /// </summary>
        bool CheckSave()
        {
            if (!UndoRedoManager.NeedForSave()) return true;
            MessageResult result = NotifyCenter.ShowQuestion("Question_SaveChanges", "MessageBox_Question", MessageButton.YesNoCancel);
            return result != MessageResult.Cancel && (result != MessageResult.Yes || Save());
        }

        /// <summary>
        /// Opens a project file (fname, or one picked in CA3DFile's dialog) in place of the
        /// current one and backs it up. The opened Resources takes over the engine's function
        /// lists, which a project file does not hold; the engine is emptied and filled from it,
        /// while the loading popup counts SetEngineData's 18 steps.
        /// </summary>
        public void Open(string fname = null)
        {
            if (!CheckSave()) return;
            Source.Resources res = resources;
            if (!CA3DFile.Open(ref res, fname)) return;
            CA3DFile.CreateOpenBackup();
            res.SetFunctionsList(resources.GetFunctionsList());
            res.SetGetFunctionsList(resources.GetGetFunctionsList());
            res.SetSetFunctionsList(resources.GetSetFunctionsList());
            resources = res;
            ReferenceChecker.SetResource(res);
            UndoRedoManager.Reset();
            HidePropertiesPanel();
            codeeditor.Reset();
            actionctrl.SetAction(null);
            SetLoadingMax(18);
            scene.Empty();
            // On failure SetEngineData has already gone back to the default project (ResetEngine).
            if (!CA3DFile.SetData(res)) return;
            // Closed before AfterLoad, which opens it again while it loads the current level.
            CloseLoading();
            scene.AfterLoad();
            DisplayResources();
            UndoRedoManager.ResetSaveList();
            res.RunBackgroundLoading();
        }

        /// <summary>
        /// Registers this machine with the service server and keeps the AppID it returns in
        /// Settings.AppID, which account registration and feedback need.
        /// </summary>
        public void RegisterSystemInfo()
        {
            // Sent and answered before this returns: the callers send their own request right after.
            SystemData data = new SystemData { AppVersion = App.VersionCode };
            SystemInfo.GetOSInfo(data);
            SystemInfo.GetHardwareInfo(data);
            RequestResponse response = Network.Send(new NetworkRequest(null, Network.CA3D_SERVICE_URL, Network.REGISTER_SYSTEM, data)) as RequestResponse;
            if (response != null && response.Code == HttpStatusCode.OK)
                Settings.AppID = response.ID;
        }

        /// <summary>
        /// Shows the service's newest message once, when it is newer than the last one shown: a
        /// VisitUrl message opens its address, a NewUpdate one (its text is the new version code)
        /// is kept in Settings.NewUpdateVersionCode, the others show as a main message. An
        /// announced update newer than this editor opens the update window at each start.
        /// </summary>
        void LastMessageResponsed(NetworkRequest nreq)
        {
            RequestResponse response = nreq.Response as RequestResponse;
            if (response != null && response.Code == HttpStatusCode.OK && int.TryParse(response.ID, out int id) && id > Settings.LastMessageID)
            {
                Settings.LastMessageID = id;
                if (response.ResponseCode == (int)MessagePriority.VisitUrl)
                    new WebMessageFrm(response.Response) { Owner = this }.Show();
                else if (response.ResponseCode == (int)MessagePriority.NewUpdate && int.TryParse(response.Response, out int code))
                    Settings.NewUpdateVersionCode = code;
                else
                    NotifyCenter.ShowMainMessage(response.Response, response.ResponseCode == (int)MessagePriority.High ? MessageType.Warnning : MessageType.Message);
                Settings.Save();
            }
            if (Settings.NewUpdateVersionCode > App.VersionCode)
                new UpdateFrm { Owner = this }.ShowDialog();
        }

        public void OpenRegisterationForm()
        {
            accountCtrl.OpenRegisterationForm();
        }

        #endregion

        #region Messages and loading

        public void ShowMainMessage(string message, MessageType type, DisplayTime time)
        {
            ShowMainMessage(message, type, (int)time);
        }

        /// <summary>
        /// Shows the message in the status bar for time milliseconds.
        /// </summary>
        public void ShowMainMessage(string message, MessageType type, int time)
        {
            messagetimer.Stop();
            tbkMainMessage.Text = message;
            tbkMainMessage.Foreground = type == MessageType.Error ? Brushes.Red
                : type == MessageType.Warnning ? Brushes.DarkOrange
                : type == MessageType.LightMessage ? Brushes.Gray : Brushes.Black;
            messagetimer.Interval = TimeSpan.FromMilliseconds(time);
            messagetimer.Start();
        }

        private void Messagetimer_Tick(object sender, EventArgs e)
        {
            messagetimer.Stop();
            tbkMainMessage.Text = "";
        }

        /// <summary>
        /// Shows or hides the status-bar sign that the background loading runs.
        /// </summary>
        public void DisplayLoadingWorker(bool display)
        {
            prbLoadingWorker.Visibility = display ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Opens the loading popup with an empty bar of max steps.
        /// </summary>
        public void SetLoadingMax(int max)
        {
            prbLoading.Maximum = max;
            prbLoading.Value = 0;
            popLoading.IsOpen = true;
            Utils.UpdateUI();
        }

        public void AddLoadingValue(int value)
        {
            prbLoading.Value += value;
            Utils.UpdateUI();
        }

        public void CloseLoading()
        {
            popLoading.IsOpen = false;
        }

        #endregion

        #region Window

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // The scene has started the engine by now, so the splash goes.
            Application.Current.MainWindow = this;
            App.LoadingWindow.Close();
            if (App.OpenFileArg != null) Open(App.OpenFileArg);
            Network.RegisterRequest(new NetworkRequest(LastMessageResponsed, Network.CA3D_SERVICE_URL, Network.LAST_MESSAGE, (string)null));
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            // The background loading uses the engine's second context, so the check waits for it.
            if (!CheckAndReloadTexture || prbLoadingWorker.Visibility == Visibility.Visible) return;
            CheckAndReloadTexture = false;
            bool reloaded = false;
            foreach (Texture texture in resources.GetTextureList())
            {
                if (texture == null || texture.Type != 0 || !File.Exists(texture.FullPath)) continue;
                string modified = File.GetLastWriteTime(texture.FullPath).ToString("yyMMddHHmmss");
                if (modified == texture.LastModifiedImage) continue;
                // A texture seen for the first time only gets its time recorded.
                bool known = texture.LastModifiedImage != null;
                texture.LastModifiedImage = modified;
                if (!known) continue;
                texture.Load();
                texture.LoadImage();
                reloaded = true;
            }
            if (reloaded) assetlist.RefreshList();
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            // The user may now edit a texture file in another program.
            CheckAndReloadTexture = true;
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            scene.WindowLocationChanged();
            logCtrl.UpdatePositionAndSize();
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            logCtrl.UpdatePositionAndSize();
        }

        /// <summary>
        /// Ctrl+S saves, Ctrl+Z and Ctrl+Y undo and redo in the scene (a focused text box takes its
        /// own Ctrl+Z and Ctrl+Y first), F11 shows the scene full screen and back.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                if (e.Key == Key.S) Save();
                else if (e.Key == Key.Z) scene.Undo();
                else if (e.Key == Key.Y) scene.Redo();
            }
            else if (e.Key == Key.F11)
            {
                if (scenefullscreen) fullscreen.ExitFullscreen();
                else
                {
                    fullscreen.SetControl(this, scene);
                    fullscreen.EnterFullscreen();
                }
                scenefullscreen = !scenefullscreen;
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            Exit(e, sender);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            scene.StopAll();
            EVNEBEX?.Release();
        }

        #endregion

        #region Menu

        /// <summary>
        /// Fills the recent-files submenu, newest first, each time the File menu opens.
        /// </summary>
        private void MitFile_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            // The event also bubbles up from the recent-files submenu, which is not refilled while
            // it opens.
            if (e.OriginalSource != sender) return;
            mitRecent.Items.Clear();
            foreach (string file in Settings.GetRecentFileList())
            {
                // An underscore in a header marks the access key, so those of the path are doubled.
                MenuItem item = new MenuItem { Header = file.Replace("_", "__") };
                item.Click += (s, a) => Open(file);
                mitRecent.Items.Add(item);
            }
            mitRecent.IsEnabled = mitRecent.Items.Count > 0;
        }

        private void MitNew_Click(object sender, RoutedEventArgs e)
        {
            if (CheckSave()) ResetEngine();
        }

        private void MitOpen_Click(object sender, RoutedEventArgs e)
        {
            Open();
        }

        private void MitSave_Click(object sender, RoutedEventArgs e)
        {
            Save();
        }

        private void MitSaveAs_Click(object sender, RoutedEventArgs e)
        {
            Save(true);
        }

        private void MitSaveForOthers_Click(object sender, RoutedEventArgs e)
        {
            CA3DFile.SaveForOthers(resources);
        }

        private void MitExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void MitUndo_Click(object sender, RoutedEventArgs e)
        {
            scene.Undo();
        }

        private void MitRedo_Click(object sender, RoutedEventArgs e)
        {
            scene.Redo();
        }

        private void MitGameSettings_Click(object sender, RoutedEventArgs e)
        {
            ShowPanel(EditorPanel.Properties, resources.GetGameSettings(), ResourceType.Game);
        }

        private void MitBuild_Click(object sender, RoutedEventArgs e)
        {
            new BuildFrm(resources.GetGameSettings()) { Owner = this }.ShowDialog();
        }

        private void MitRender_Click(object sender, RoutedEventArgs e)
        {
            scene.RenderToFile();
            new RenderOutputFrm { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Runs the game in the scene. Entering the game scene leaves the game state at Stop, in
        /// which the game takes no mouse input, so it is started as well. When the scene stays
        /// out of the game, as it does when the actions have errors, nothing is started.
        /// </summary>
        private void MitPlay_Click(object sender, RoutedEventArgs e)
        {
            scene.SetSceneState(SceneState.Game);
            if (scene.GetCurrentScene() == SceneState.Game) scene.SetGameState(GameState.Start);
        }

        /// <summary>
        /// Ends the game and goes back to the screen scene.
        /// </summary>
        private void MitStop_Click(object sender, RoutedEventArgs e)
        {
            scene.SetGameState(GameState.Stop);
        }

        private void MitHelpCenter_Click(object sender, RoutedEventArgs e)
        {
            new HelpCenterFrm { Owner = this }.Show();
        }

        private void MitUpdate_Click(object sender, RoutedEventArgs e)
        {
            new UpdateFrm { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// A language picked here marks the intro step as seen, so App.OnStartup keeps it at the
        /// next start instead of taking the Windows culture.
        /// </summary>
        private void MitEnglish_Click(object sender, RoutedEventArgs e)
        {
            App.SetLanguageDictionary("en-US");
            Settings.SeenIntroStep = true;
        }

        private void MitPersian_Click(object sender, RoutedEventArgs e)
        {
            App.SetLanguageDictionary("fa-IR");
            Settings.SeenIntroStep = true;
        }

        private void MitAbout_Click(object sender, RoutedEventArgs e)
        {
            new AboutFrm { Owner = this }.ShowDialog();
        }

        #endregion
    }
}
