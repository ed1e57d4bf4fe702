/*
 * Imports 3D files and places dragged assets into the editor scene, keeping the editor's asset
 * lists, selection lists and undo history in step with the native engine reached through EVNEBEX.
 * Engine calls report new items as start indexes and counts. The code walks those index ranges,
 * adds a matching editor item for each through wnd, and records the additions as one grouped undo
 * operation. Drops branch on Scene: screen drops go through AddControl and may attach to a view
 * box, while level drops cast a ray from the drop point to get a world position. Selection helpers
 * re-read the engine's selection and rebuild the asset lists that the Register methods snapshot
 * for undo.
 */
namespace ZalmeTor.Controls
{
    using CA3DCLR;
    using ZalmeTor.Model;
    using ZalmeTor.Source;
    using ZalmeTor.UserControls;
    using FlowChart.Controls;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using MessageBox = System.Windows.Forms.MessageBox;
    using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;

    public partial class SceneCtrl : UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Opens a multi-select file dialog and imports each chosen file into the current level.
        /// Loaded stays false for the whole run and is set back to true on every exit, including
        /// the exception path and the early return, which restores it itself.
        /// </summary>
        public void LoadMesh()
        {
            Loaded = false;
            try
            {
                System.Windows.Forms.OpenFileDialog dlgOpen = new System.Windows.Forms.OpenFileDialog();
                dlgOpen.CheckFileExists = true;
                dlgOpen.InitialDirectory = Settings.OpenMeshDirectory;
                dlgOpen.Multiselect = true;
                dlgOpen.Filter = "All 3D Files|*.OBJ;*.obj;*.DAE;*.dae;*.FBX;*.fbx;*.3DS;*.3ds;*.DXF;*.dxf;*.DWG;*.dwg;*.ASE;*.ase;*.BLEND;*.blend;*.X;*.x;*.GLB;*.glb;*.glTF;*.gltf;*.MDL;*.mdl;|OBJ|*.OBJ;*.obj|DAE|*.DAE;*.dae|FBX|*.FBX;*.fbx|3DS|*.3DS;*.3ds|DXF|*.DXF;*.dxf|DWG|*.DWG;*.dwg|ASE|*.ASE;*.ase|BLEND|*.BLEND;*.blend|X|*.X;*.x|GLB|*.GLB;*.glb|glTF|*.glTF;*.gltf|MDL|*.MDL;*.mdl";
                if (dlgOpen.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // nFile starts at the number of chosen files and loses one for each file that
                    // produced neither meshes nor animations. It stays -1 if the dialog returned
                    // no names, which the final check reports as a load failure.
                    int nFile = -1;
                    if (dlgOpen.FileNames != null && dlgOpen.FileNames.Length > 0)
                    {
                        nFile = dlgOpen.FileNames.Length;
                        // The directory of the first selected file is remembered for the next
                        // dialog and used as the load path for every file, so all names are
                        // resolved against that one folder.
                        Settings.OpenMeshDirectory = System.IO.Path.GetDirectoryName(dlgOpen.FileName);
                        string path = Settings.OpenMeshDirectory + "\\";

                        // A path rejected by the checker ends the import here, before the wait
                        // cursor is set, so there is no cursor to restore.
                        if (Utils.EnglishPathChecker(path) == false)
                        {
                            Loaded = true;
                            return;
                        }

                        Mouse.OverrideCursor = Cursors.Wait;

                        foreach (string item in dlgOpen.FileNames)
                        {
                            int MeshCount = -1, AnimCount = -1, TexCount = -1, MatCount = -1, StartMesh = 0, StartAnim = 0, StartTex = 0, StartMat = 0;
                            // The engine fills the Start and Count pairs by reference: each Start
                            // is the first new index of that kind and each Count is how many were
                            // added. The counts start at -1, so a call that leaves them untouched
                            // counts as nothing loaded.
                            EVNEBEX.LevelLoadMesh_CA3D(CurrentLevel.Index, System.IO.Path.GetFileName(item), path, ref StartMesh, ref StartAnim, ref MeshCount, ref AnimCount, ref StartTex, ref TexCount, ref StartMat, ref MatCount);

                            // A file with no meshes and no animations is counted as failed even if
                            // it brought textures or materials, and those are not added to the
                            // editor.
                            if (MeshCount <= 0 && AnimCount <= 0)
                            {
                                nFile--;
                                continue;
                            }

                            if (TexCount > 0)
                            {
                                // The count becomes an exclusive end index. For example, StartTex
                                // 4 with TexCount 3 gives 7, so textures 4, 5 and 6 are added.
                                // Textures and materials are added with -1 as the level argument,
                                // while meshes and animations use CurLevel.
                                TexCount += StartTex;
                                for (int i = StartTex; i < TexCount; i++)
                                {
                                    // Items are added without refreshing the asset list, and a
                                    // single refresh happens after all files are read. A result
                                    // that is not a Texture is skipped.
                                    Texture tex = wnd.AddNewItemWithoutRefresh(ResourceType.Texture, -1, i) as Texture;
                                    if (tex != null)
                                        tex.UpdateFromWRP();
                                }
                            }

                            if (MatCount > 0)
                            {
                                MatCount += StartMat;
                                for (int i = StartMat; i < MatCount; i++)
                                {
                                    Material mat = wnd.AddNewItemWithoutRefresh(ResourceType.Material, -1, i) as Material;
                                    if (mat != null)
                                        mat.UpdateFromWRP();
                                }
                            }

                            if (MeshCount > 0)
                            {
                                // MeshCount now holds the end index, which is what
                                // RegisterStaticMeshOperation takes as its second argument, so the
                                // meshes of one file become one undo step.
                                MeshCount += StartMesh;
                                for (int i = StartMesh; i < MeshCount; i++)
                                    wnd.AddNewItemWithoutRefresh(ResourceType.StaticMesh, CurLevel, i);
                                RegisterStaticMeshOperation(StartMesh, MeshCount);
                            }

                            if (AnimCount > 0)
                            {
                                AnimCount += StartAnim;
                                for (int i = StartAnim; i < AnimCount; i++)
                                    wnd.AddNewItemWithoutRefresh(ResourceType.AnimateMesh, CurLevel, i);
                                RegisterAnimateMeshOperation(StartAnim, AnimCount);
                            }
                        }
                    }

                    Mouse.OverrideCursor = null;

                    // If nFile is 0 or -1, an error is shown. If 2 of 3 files loaded, nFile is
                    // below the length and the partial message is shown. If nFile equals the
                    // length, the all-loaded message is shown.
                    if (nFile <= 0)
                        NotifyCenter.ShowMainMessage("Msg_CantLoad3DFile", MessageType.Error, DisplayTime.Long);
                    else
                    {
                        // The list is refreshed once, and only when it currently shows one of the
                        // four kinds an import can add.
                        if (wnd.assetlist.CurrentType == ResourceType.StaticMesh || wnd.assetlist.CurrentType == ResourceType.AnimateMesh || wnd.assetlist.CurrentType == ResourceType.Texture || wnd.assetlist.CurrentType == ResourceType.Material)
                            wnd.assetlist.RefreshList();

                        if (nFile < dlgOpen.FileNames.Length)
                            NotifyCenter.ShowMainMessage("Msg_SomeFilesLoadSuccess", MessageType.Notification, DisplayTime.Medium);
                        else
                            NotifyCenter.ShowMainMessage("Msg_AllFilesLoadSuccess", MessageType.Notification, DisplayTime.Medium);
                    }
                }
            }
            catch(Exception)
            {
                // Any exception restores the cursor and reports an invalid file. Items added for
                // earlier files remain, and no list refresh happens.
                Mouse.OverrideCursor = null;
                NotifyCenter.ShowMainMessage("Msg_Invalid3DFile", MessageType.Error, DisplayTime.Long);
            }

            Loaded = true;
        }

        /// <summary>
        /// Places a dropped item at screen point p. In screen mode, a locked current screen is
        /// swapped for the first unlocked one, and the drop is abandoned with a warning only when
        /// no unlocked screen exists. In level mode, a locked level always abandons the drop.
        /// </summary>
        private void DropObject(DragObject obj, Point p, int objidx = -1, bool HasViewBox = false, bool clone = false)
        {
            if (Scene == SceneState.Screen)
            {
                if (CurrentScreen.Lock == true)
                {
                    ScreenGame onscreen = wnd.resources.GetFirstUnlockScreen();
                    if (onscreen != null)
                        SetCurrentScreen(onscreen, false);
                    else
                    {
                        NotifyCenter.ShowMainMessage("Msg_ScreenLocked", MessageType.Warnning, 8000);
                        return;
                    }
                }
                
                if (obj != null)
                    AddControl(obj.Data, (float)p.X, (float)p.Y, HasViewBox, objidx, clone);
            }
            else if (Scene == SceneState.Level)
            {
                if (CurrentLevel.Lock == true)
                {
                    NotifyCenter.ShowMainMessage("Msg_LevelLocked", MessageType.Warnning, 8000);
                    return;
                }

                if (obj != null)
                {
                    CA3D_VEC3 outVector = new CA3D_VEC3();
                    ObjectGame oj = obj.Data as ObjectGame;

                    // The drop point is converted into a world position written into outVector.
                    // Both the mesh branch and the generic branch place items at that position.
                    EVNEBEX.GetRayPosition_CA3D((float)p.X, (float)p.Y, outVector);

                    if (oj.AssetType == ResourceType.StaticMesh)
                    {
                        // A static mesh with Index -1 opens the import dialog instead of placing
                        // anything, so the ray position goes unused.
                        if (oj.Index == -1)
                            LoadMesh();
                        else
                        {
                            // The engine creates the instance at the ray position and returns its
                            // index. The range (Index, Index + 1) registers exactly that one mesh
                            // as an undo step.
                            int Index = EVNEBEX.AddPrimaryMeshToLevel_CA3D(oj.Index, CurLevel, outVector.x, outVector.y, outVector.z);
                            wnd.AddNewItemWithoutRefresh(ResourceType.StaticMesh, CurLevel, Index);
                            RegisterStaticMeshOperation(Index, Index + 1);
                        }
                    }
                    else
                        oj = wnd.AddNewItem(oj.AssetType, outVector.x, outVector.y, outVector.z, CurLevel, objidx, true, false) as ObjectGame;

                    // When objidx is set, class data is refreshed and references are re-checked on
                    // the resulting object.
                    if (objidx > -1)
                    {
                        oj.GetClass();
                        (oj as IReferenceChecker).CheckReference();
                    }
                }
            }
        }

        public void RemoveCurrentScreenAllChild()
        {
            CurrentScreen.RemoveAllChilds();
        }

        /// <summary>
        /// Creates or attaches a screen item from drag data and returns the resulting asset. It
        /// returns null when Data is none of the three handled kinds.
        /// </summary>
        public Asset AddControl(object Data, float x, float y, bool HasViewBox = false, int objidx = -1, bool cloned = false, ViewBoxGame vbx = null)
        {
            if (Data is ControlGame)
            {
                int index = -1;
                // Working on a copy leaves the drag data untouched, so repeated drops start from
                // the same source.
                ControlGame g = new ControlGame(Data as ControlGame);

                // Only Index -1 or -3 creates a new editor item. Any other index attaches the copy
                // as it is.
                if (g.Index == -1 || g.Index == -3)
                {
                    if (HasViewBox == false)
                    {
                        // Without a known view box, the engine checks whether the point falls
                        // inside one. It returns that box's index or -1, and may rewrite x and y
                        // through ref before they become the new item's position.
                        index = EVNEBEX.CheckDropInViewBox_CA3D(ref x, ref y);
                    }
                    g = wnd.AddNewItem(g.AssetType, x, y, 0, CurScreen, objidx, true, cloned) as ControlGame;
                }

                // The target is chosen in this order: an explicit vbx first, then the view box
                // found by the drop check, otherwise the current screen. If the index lookup
                // returns null, the control is created but attached nowhere.
                if (vbx == null)
                {
                    if (index == -1)
                        CurrentScreen.AddChild(g, cloned);
                    else
                    {
                        vbx = wnd.resources.GetViewBox(index, CurScreen);
                        if (vbx != null)
                            vbx.AddChild(g);
                    }
                }
                else
                    vbx.AddChild(g);

                if (objidx > -1)
                {
                    g.GetClass();
                    (g as IReferenceChecker).CheckReference();
                }

                return g;
            }
            else if (Data is InputGame)
            {
                InputGame i = new InputGame(Data as InputGame);
                // Input items are always created new. Only Keyboard and Mouse results are
                // registered on the screen; any other type is returned unattached.
                Asset o = wnd.AddNewItem(i.AssetType, x, y, 0, CurScreen, objidx, true, false);

                switch (o.AssetType)
                {
                    case ResourceType.Keyboard:
                        CurrentScreen.AddKeyboard(o.Index, cloned);
                        break;
                    case ResourceType.Mouse:
                        CurrentScreen.AddMouse(o.Index, cloned);
                        break;
                }

                if (objidx > -1)
                {
                    o.GetClass();
                    (o as IReferenceChecker).CheckReference();
                }

                return o;
            }
            else if (Data is HelperScreen)
            {
                HelperScreen h = new HelperScreen(Data as HelperScreen);
                // Helpers follow the same pattern: only Timer2D and Animate2D results are
                // registered on the screen.
                Asset o = wnd.AddNewItem(h.AssetType, x, y, 0, CurScreen, objidx, true, false);

                switch (o.AssetType)
                {
                    case ResourceType.Timer2D:
                        CurrentScreen.AddTimer2D(o.Index, cloned);
                        break;
                    case ResourceType.Animate2D:
                        CurrentScreen.AddAnimate2D(o.Index, cloned);
                        break;
                }

                if (objidx > -1)
                {
                    o.GetClass();
                    (o as IReferenceChecker).CheckReference();
                }

                return o;
            }

            return null;
        }

        /// <summary>
        /// Invokes the pending object-selector callback once, with false, zero values and
        /// ObjectType.None. It then clears the callback and the border cursor, and does nothing
        /// when no callback is pending.
        /// </summary>
        private void GoOutFromObjectSelector()
        {
            if (oscallback != null)
            {
                oscallback(false, 0, 0, ObjectType.None);
                oscallback = null;
                borOut.Cursor = null;
            }
        }

        private void ActiveScene()
        {
            // The guard keeps repeat calls from re-enabling input or stealing focus again.
            // Focusing is true only while Focus runs.
            if (IsActive == false)
            {
                IsActive = true;
                EVNEBEX.EnableGameInput(true, 306);
                borTab.Background = Utils.ColorDictionary["Gray3"] as SolidColorBrush;

                Focusing = true;
                this.Focus();
                Focusing = false;
            }
        }

        /// <summary>
        /// There is no guard, so input is disabled and the tab colour reset even when the scene is
        /// already inactive.
        /// </summary>
        private void DeactiveScene()
        {
            IsActive = false;
            EVNEBEX.EnableGameInput(false, 306);
            borTab.Background = Utils.ColorDictionary["Gray6"] as SolidColorBrush;
        }

        private void UpdateRenderSettings()
        {
            // IsChecked is nullable, and comparing it with true treats an undetermined state as
            // unchecked.
            EVNEBEX.SetRenderSettings_CA3D(btnRenderGrid2D.IsChecked == true, btnRenderGrid3D.IsChecked == true, btnRenderBBox.IsChecked == true);
        }

        /// <summary>
        /// Toggles the 2D grid in screen mode and the 3D grid in level or object mode. A null state
        /// toggles to checked. Other scene states change nothing.
        /// </summary>
        public void DisplayGrid()
        {
            if (Scene == SceneState.Screen)
            {
                btnRenderGrid2D.IsChecked = !(btnRenderGrid2D.IsChecked == true);
                UpdateRenderSettings();
            }
            else if (Scene == SceneState.Level || Scene == SceneState.Object)
            {
                btnRenderGrid3D.IsChecked = !(btnRenderGrid3D.IsChecked == true);
                UpdateRenderSettings();
            }
        }

        /// <summary>
        /// The object scene has no branch here, so nothing is cleared in that state.
        /// </summary>
        private void Unselect()
        {
            if (Scene == SceneState.Screen)
                UnselectScreenControls();
            else if (Scene == SceneState.Level)
                UnselectLevelObjects();
        }

        private void UnselectScreenControls(bool check = true)
        {
            EVNEBEX.UnselectControls_CA3D();
            if (check == true)
                CheckSelectedControls();
        }

        /// <summary>
        /// Clears selection point mode and ChildObject before the engine drops its selection.
        /// Reading the selection back afterwards keeps SelectedObjs matching the engine before
        /// CheckSelectedObjects runs. Passing check as false skips that follow-up.
        /// </summary>
        private void UnselectLevelObjects(bool check = true)
        {
            IsSelectionPointMode = false;
            ChildObject = null;

            EVNEBEX.UnselectObjects_CA3D();
            EVNEBEX.GetSelectedObjects_CA3D(SelectedObjs);

            if (check == true)
                CheckSelectedObjects();
        }

        /// <summary>
        /// In level mode, the new selection is copied into SelectedObjs before CheckSelectedObjects
        /// runs. The screen branch does no such copy.
        /// </summary>
        private void SelectAll()
        {
            if (Scene == SceneState.Screen)
            {
                EVNEBEX.SelectAll_CA3D();
                CheckSelectedControls();
            }
            else if (Scene == SceneState.Level)
            {
                IsSelectionPointMode = false;

                EVNEBEX.SelectAll_CA3D();
                EVNEBEX.GetSelectedObjects_CA3D(SelectedObjs);

                CheckSelectedObjects();
            }
        }

        /// <summary>
        /// Does nothing while Loaded is false, such as during LoadMesh, or when the picker has no
        /// item or an index below zero. Editor state (CurLevel, EngineInfo, and CurrentLevel with
        /// its CheckLoad) is updated before the engine switches level.
        /// </summary>
        private void LevelChange()
        {
            if (Loaded)
            {
                if (cbxLevels.SelectedObject != null && cbxLevels.SelectedObject.Index > -1)
                {
                    tbkSceneName.Text = cbxLevels.SelectedObject.Name;

                    CurLevel = cbxLevels.SelectedObject.Index;
                    EngineInfo.CurrentLevel = CurLevel;
                    CurrentLevel = wnd.resources.GetLevel(CurLevel);
                    CurrentLevel.CheckLoad();

                    EVNEBEX.ChangeLevel_CA3D(CurLevel);
                }
            }
        }

        private void UpdateSelectedControlList()
        {
            // A new list replaces SelectedControls on each call, so references held to the old
            // list keep the old contents. UpdateSelectedObjectList instead clears and refills the
            // same list. Entries follow SelectedCtrls order, and whatever GetControlObject
            // returns, null included, is added.
            SelectedControls = new List<Asset>();
            foreach (CA3D_CTRLINDEX i in SelectedCtrls)
                SelectedControls.Add(wnd.resources.GetControlObject(i.index, CurScreen, (ControlType)i.type));
        }

        private void UpdateSelectedObjectList()
        {
            SelectedObjects.Clear();
            foreach (CA3D_COBJECT i in SelectedObjs)
                SelectedObjects.Add(wnd.resources.GetObject(i));
        }

        /// <summary>
        /// Records one grouped undo step for the selected controls, and records nothing for an
        /// empty selection. For each control, the old state is a clone of GetClassWithoutUpdate,
        /// taken before GetClass supplies the new state. olds and news line up index for index with
        /// SelectedControls, and each control is also queued for saving.
        /// </summary>
        public void RegisterControlsOperation()
        {
            if (SelectedControls.Count > 0)
            {
                List<object> olds = new List<object>();
                List<object> news = new List<object>();

                foreach (Asset i in SelectedControls)
                {
                    olds.Add(Utils.Clone(i.GetClassWithoutUpdate()));
                    news.Add(i.GetClass());

                    i.AddToSaveList();
                }

                UndoRedoManager.RegisterOperationGrouply(SelectedControls, news, olds);
            }
        }

        public void RegisterObjectsOperation()
        {
            if (SelectedObjects.Count > 0)
            {
                List<object> olds = new List<object>();
                List<object> news = new List<object>();

                // Null entries are filtered out first, and the filtered list is what gets
                // registered, so it stays aligned with olds and news.
                List<Asset> newlist = SelectedObjects.Where(p => p != null).ToList();

                foreach (Asset i in newlist)
                {
                    olds.Add(Utils.Clone(i.GetClassWithoutUpdate()));
                    news.Add(i.GetClass());

                    i.AddToSaveList();
                }

                UndoRedoManager.RegisterOperationGrouply(newlist, news, olds);
            }
        }

        /// <summary>
        /// count is an exclusive end index, not a count: start 5 with count 8 registers meshes 5, 6
        /// and 7 of the current level. They are registered immediately as one Add operation, with
        /// each mesh's GetClass result recorded as its state. If start equals count, an empty group
        /// is registered.
        /// </summary>
        private void RegisterStaticMeshOperation(int start, int count)
        {
            List<object> olds = new List<object>();
            List<Asset> list = new List<Asset>();
            Asset a;

            for (int i = start; i < count; i++)
            {
                a = wnd.resources.GetMesh(i, CurLevel);
                list.Add(a);
                olds.Add(a.GetClass());
            }

            UndoRedoManager.RegisterOperationGrouplyImmediately(OperationType.Add, list, olds);
        }

        /// <summary>
        /// Works like RegisterStaticMeshOperation, but over animated meshes of the current level,
        /// with the same exclusive end index in count.
        /// </summary>
        private void RegisterAnimateMeshOperation(int start, int count)
        {
            List<object> olds = new List<object>();
            List<Asset> list = new List<Asset>();
            Asset a;

            for (int i = start; i < count; i++)
            {
                a = wnd.resources.GetAnimateMesh(i, CurLevel);
                list.Add(a);
                olds.Add(a.GetClass());
            }

            UndoRedoManager.RegisterOperationGrouplyImmediately(OperationType.Add, list, olds);
        }
    }
}
