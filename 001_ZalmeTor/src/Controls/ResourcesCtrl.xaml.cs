/*
 * Builds and drives a WPF tree of a project's resources. Top-level groups hold global assets, and
 * each non-null screen and level gets its own node with one folder per control or object type.
 * Each node carries either an Asset in its Tag or a string Tag marking a root or a group, and its
 * Name, with or without a "tvi" prefix, is parsed back into a ResourceType. ScreenItems and
 * LevelItems hold one type-to-folder dictionary per screen or level slot and are indexed by scene
 * index when items are added or selected. The shared treeViewItem field, set by right-click,
 * selection or expansion, is the node that the context-menu, add, paste and delete actions work
 * on. Editing and Filtering keep rebuilds and searches from being taken as user selections.
 */
using ZalmeTor.Model;
using ZalmeTor.Source;
using ZalmeTor.UserControls;
using ZalmeTor.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Text.RegularExpressions;
using System.IO;

namespace ZalmeTor.Controls
{
    public partial class ResourcesCtrl : UserControl
    {
        /// <summary>
        /// The main window whose resources, asset list and scene this control reads and updates;
        /// adding, displaying and selecting items are routed through it.
        /// </summary>
        MainWindow wnd;
        /// <summary>
        /// The node that context-menu commands, adding, pasting and deleting act on. It is set by a
        /// right-click, by a selection change and by expanding a node, so it can differ from the
        /// tree's current selection.
        /// </summary>
        TreeViewItem treeViewItem;
        /// <summary>
        /// The last node handled by TreeView_SelectedItemChanged. SelectChange compares against it
        /// so that re-selecting the same folder node does not reload the asset list; ResetTreeView
        /// clears it.
        /// </summary>
        TreeViewItem pretreeViewItem;

        /// <summary>
        /// True while the tree is being rebuilt or reset. TreeView_SelectedItemChanged and
        /// TbxSearch_TextChanged do nothing while it is set, so changes made by code are not taken
        /// as user actions.
        /// </summary>
        bool Editing = false;
        /// <summary>
        /// True while a search filter is applied. FilterTreeView sets IsExpanded on many nodes, and
        /// this flag keeps TreeView_Expanded from running SelectChange for each of them.
        /// </summary>
        bool Filtering = false;

        /// <summary>
        /// Resource dictionary loaded from the template XAML; in this class it is read only in the
        /// constructor to fetch the two header templates.
        /// </summary>
        ResourceDictionary restemp;

        /// <summary>
        /// The node most recently created by AddNewTreeViewItem. AddScreenSubTree and
        /// AddLevelSubTree read it right after that call to get their parent node, and the add
        /// handlers select it afterwards, so no other add may run in between.
        /// </summary>
        TreeViewItem NewTreeViewItem;
        /// <summary>
        /// The position in the parent's Items at which AddNewTreeViewItem inserted its last node:
        /// the count before adding, so a folder that held 3 items gives 3.
        /// </summary>
        int LastIndex = 0;

        /// <summary>
        /// Resource type of the current selection or folder. AddNewTreeViewItem also overwrites it
        /// as a side effect, and MitImportAsset_Click passes it to CA3DFile.ImportAsset.
        /// </summary>
        ResourceType SelectedType = ResourceType.None;

        /// <summary>
        /// Header template given to each asset node created by AddNewTreeViewItem.
        /// </summary>
        DataTemplate TreeViewTemplate;
        /// <summary>
        /// Header template given to the per-type folder nodes created under each screen and level.
        /// </summary>
        DataTemplate TreeViewFolderTemplate;
        /// <summary>
        /// One type-to-folder dictionary per screen slot. Code reads it as
        /// ScreenItems[sceneIndex][type], so a list position must match the screen's scene index;
        /// null screen slots get an empty dictionary to keep the positions aligned.
        /// </summary>
        List<Dictionary<ResourceType, TreeViewItem>> ScreenItems = new List<Dictionary<ResourceType, TreeViewItem>>();
        /// <summary>
        /// One type-to-folder dictionary per level slot, read as LevelItems[sceneIndex][type], with
        /// the same position rule as ScreenItems.
        /// </summary>
        List<Dictionary<ResourceType, TreeViewItem>> LevelItems = new List<Dictionary<ResourceType, TreeViewItem>>();

        public string Title { get; set; } = "Resources";

        public ResourcesCtrl(MainWindow mw)
        {
            wnd = mw;
            restemp = new ResourceDictionary();
            // The dictionary comes from the relative path Dictionary\Template.xaml. If a key below
            // is missing or is not a DataTemplate, the as-cast yields null and the LoadContent
            // call that follows throws.
            restemp.Source = new Uri(@"Dictionary\Template.xaml", UriKind.RelativeOrAbsolute);
            TreeViewTemplate = restemp["tviTemplate"] as DataTemplate;
            TreeViewFolderTemplate = restemp["tviFolderTemplate"] as DataTemplate;
            var ob = TreeViewTemplate.LoadContent();
            ob = TreeViewFolderTemplate.LoadContent();

            InitializeComponent();
        }

        //####################################
        //COMMON
        //####################################
        #region COMMON

        public void Reset()
        {
            // Rebuilds the tree from scratch and clears the search. Editing is raised first so
            // that clearing tbxSearch does not run the filter handler.
            Editing = true;
            tbxSearch.Text = "";
            SelectedType = ResourceType.None;
            // DisplayAllResources only appends to ScreenItems and LevelItems, so both lists are
            // replaced before it runs. This keeps list positions equal to scene indices.
            ScreenItems = new List<Dictionary<ResourceType, TreeViewItem>>();
            LevelItems = new List<Dictionary<ResourceType, TreeViewItem>>();
            DisplayAllResources();
            // Collapses the top-level nodes, clears their selection and makes every node visible
            // again, which undoes any earlier filter.
            ResetTreeView(true);
            Editing = false;
        }

        /// <summary>
        /// Creates one folder node for the given type under maintvi and records it in dic under
        /// that type, so later adds and selections can find it. It then fills the folder with the
        /// list's items. The folder's Tag "2" makes the right-click menu treat it as a group. Its
        /// Name is the bare type name, which SelectChange and AddNewItemWithAddMenu parse back into
        /// a ResourceType. A null list still yields an empty folder, and items that are not Assets
        /// cast to null and are skipped by AddNewTreeViewItem.
        /// </summary>
        public void AddItemsWithDictionary<T>(TreeViewItem maintvi, Dictionary<ResourceType, TreeViewItem> dic, ResourceType type, List<T> list)
        {
            TreeViewItem tviFolder = new TreeViewItem() { HeaderTemplate = TreeViewFolderTemplate, Tag = "2", Name = type.ToString() };
            // Dictionary.Add throws if the same type is added twice for one screen or level, so
            // each type appears once per subtree.
            dic.Add(type, tviFolder);

            maintvi.Items.Add(tviFolder);
            if (list != null)
                foreach (T o in list)
                    AddNewTreeViewItem(tviFolder, o as Asset);
        }

        /// <summary>
        /// Adds a screen node under tviScreen and one folder per control type under it, in the
        /// order listed. A fresh dictionary is appended to ScreenItems first, so this screen's
        /// folders take the next list position. The screen itself is returned, which lets
        /// AddNewItem hand it straight back to its caller.
        /// </summary>
        Asset AddScreenSubTree(ScreenGame sitem)
        {
            Dictionary<ResourceType, TreeViewItem> Items = new Dictionary<ResourceType, TreeViewItem>();
            ScreenItems.Add(Items);

            AddNewTreeViewItem(tviScreen, sitem);
            // NewTreeViewItem now holds the screen node just created; it must be read before any
            // other add replaces it.
            TreeViewItem parentitem = NewTreeViewItem;

            AddItemsWithDictionary(parentitem, Items, ResourceType.Keyboard, wnd.resources.GetKeyboardList(sitem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Mouse, wnd.resources.GetMouseList(sitem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Timer2D, wnd.resources.GetTimer2DList(sitem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Animate2D, wnd.resources.GetAnimate2DList(sitem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Text, wnd.resources.GetTextList(sitem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.TextBox, wnd.resources.GetTextBoxList(sitem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.ListBox, wnd.resources.GetListBoxList(sitem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.ComboBox, wnd.resources.GetComboBoxList(sitem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.VideoCtrl, wnd.resources.GetVideoCtrlList(sitem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Image, wnd.resources.GetImageList(sitem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Button, wnd.resources.GetButtonList(sitem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.ProgressBar, wnd.resources.GetProgressBarList(sitem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Slider, wnd.resources.GetSliderList(sitem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.JoystickButton, wnd.resources.GetJoystickButtonList(sitem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.SoundCtrl, wnd.resources.GetSoundCtrlList(sitem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.ViewBox, wnd.resources.GetViewBoxList(sitem.Index));

            return sitem;
        }

        /// <summary>
        /// Mirrors AddScreenSubTree for a level: it appends to LevelItems, adds the level under
        /// tviLevel and adds one folder per object type beneath it.
        /// </summary>
        Asset AddLevelSubTree(Level litem)
        {
            Dictionary<ResourceType, TreeViewItem> Items = new Dictionary<ResourceType, TreeViewItem>();
            LevelItems.Add(Items);

            AddNewTreeViewItem(tviLevel, litem);
            TreeViewItem parentitem = NewTreeViewItem;

            AddItemsWithDictionary(parentitem, Items, ResourceType.Light, wnd.resources.GetLightList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Camera, wnd.resources.GetCameraList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.SoundBox, wnd.resources.GetSoundBoxList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Area, wnd.resources.GetAreaList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Spline, wnd.resources.GetSplineList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Billboard, wnd.resources.GetBillboardList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.ParticleSystem, wnd.resources.GetParticleSystemList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Elf, wnd.resources.GetElfList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Aura, wnd.resources.GetAuraList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.StaticMesh, wnd.resources.GetMeshList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.AnimateMesh, wnd.resources.GetAnimateMeshList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Animator, wnd.resources.GetAnimateList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Controller, wnd.resources.GetControllerList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Timer, wnd.resources.GetTimerList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.WheeledVehicle, wnd.resources.GetWheeledVehicleList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.SkyBox, wnd.resources.GetSkyBoxList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.SkyDome, wnd.resources.GetSkyDomeList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Line, wnd.resources.GetLineList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Group, wnd.resources.GetGroupList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Water, wnd.resources.GetWaterList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.Human, wnd.resources.GetHumanList(litem.Index));
            AddItemsWithDictionary(parentitem, Items, ResourceType.PostProcess, wnd.resources.GetPostProcessList(litem.Index));
            // Landscape gets an empty folder; the empty list only fills the type argument, so no
            // items are added under it.
            AddItemsWithDictionary(parentitem, Items, ResourceType.Landscape, new List<PostProcess>());

            return litem;
        }

        /// <summary>
        /// Clears the top-level groups, refills the global groups from wnd.resources, then rebuilds
        /// one subtree per screen and per level. It appends to ScreenItems and LevelItems without
        /// clearing them, so callers are expected to reset those lists first, as Reset does.
        /// Editing is held for the whole rebuild so that the new nodes do not trigger selection
        /// handling.
        /// </summary>
        public void DisplayAllResources()
        {
            Editing = true;

            // Clearing tviScreen and tviLevel also drops their old screen and level subtrees
            // before they are rebuilt below.
            tviAction.Items.Clear();
            tviGameFile.Items.Clear();
            tviFont.Items.Clear();
            tviLanguage.Items.Clear();
            tviLevel.Items.Clear();
            tviProduct.Items.Clear();
            tviScreen.Items.Clear();
            tviShader.Items.Clear();
            tviSoundFile.Items.Clear();
            tviVideoFile.Items.Clear();
            tviVariable.Items.Clear();
            tviGameString.Items.Clear();
            tviTexture.Items.Clear();
            tviList.Items.Clear();
            tviMaterial.Items.Clear();

            AddListToTreeView<Font>(tviFont, wnd.resources.GetFontList());
            AddListToTreeView<Language>(tviLanguage, wnd.resources.GetLanguageList());
            AddListToTreeView<Material>(tviMaterial, wnd.resources.GetMaterialList());
            AddListToTreeView<StringGame>(tviGameString, wnd.resources.GetGameStringList());
            AddListToTreeView<Texture>(tviTexture, wnd.resources.GetTextureList());
            AddListToTreeView<SoundFile>(tviSoundFile, wnd.resources.GetSoundFileList());
            AddListToTreeView<VideoFile>(tviVideoFile, wnd.resources.GetVideoFileList());
            AddListToTreeView<Variable>(tviVariable, wnd.resources.GetVariableList());
            AddListToTreeView<ListGame>(tviList, wnd.resources.GetListGameList());
            AddListToTreeView<FileGame>(tviGameFile, wnd.resources.GetGFileList());
            AddListToTreeView<Shader>(tviShader, wnd.resources.GetShaderList());
            AddListToTreeView<ActionGame>(tviAction, wnd.resources.GetActionsList());

            // The list keeps null entries for empty slots, and each null still adds an empty
            // dictionary so that ScreenItems stays indexed by scene index. For example, slots [A,
            // null, B] give three dictionaries, with B's folders at position 2.
            List<ScreenGame> sl = wnd.resources.GetScreenListWithNull();
            foreach (ScreenGame si in sl)
                if (si != null) AddScreenSubTree(si);
                else ScreenItems.Add(new Dictionary<ResourceType, TreeViewItem>());

            // Levels follow the same rule: a null slot adds an empty dictionary so that LevelItems
            // positions match level indices.
            List<Level> ll = wnd.resources.GetLevelsListWithNull();
            foreach (Level li in ll)
                if (li != null) AddLevelSubTree(li);
                else LevelItems.Add(new Dictionary<ResourceType, TreeViewItem>());

            // AddNewTreeViewItem set SelectedType to the type of each item it added, so it is
            // reset here and the rebuild leaves no selection type behind.
            SelectedType = ResourceType.None;

            Editing = false;
        }

        /// <summary>
        /// Adds one node per list item under titem. Items are cast to Asset, and anything else
        /// becomes null and is skipped. A null list throws on the foreach.
        /// </summary>
        void AddListToTreeView<T>(TreeViewItem titem, List<T> list)
        {
            foreach (T o in list)
                AddNewTreeViewItem(titem, o as Asset);
        }

        /// <summary>
        /// Wraps an asset in a new node that uses the item header template, stores the asset in Tag
        /// and appends the node to tvi. Null input adds nothing and is returned as null, so callers
        /// such as AddNewItem can pass a failed resource call straight through. As side effects,
        /// SelectedType, NewTreeViewItem and LastIndex are updated to describe the new node.
        /// </summary>
        Asset AddNewTreeViewItem(TreeViewItem tvi, Asset obj)
        {
            if (obj != null)
            {
                SelectedType = obj.AssetType;
                NewTreeViewItem = new TreeViewItem() { HeaderTemplate = TreeViewTemplate, Tag = obj };
                LastIndex = tvi.Items.Count;
                tvi.Items.Add(NewTreeViewItem);
            }
            return obj;
        }

        /// <summary>
        /// Removes from the tree each node whose Asset matches one in assets, searching under each
        /// top-level node.
        /// </summary>
        public void DeleteAssets(List<Model.Asset> assets)
        {
            foreach (object o in treResources.Items)
                DeleteTreeViewItem(o as TreeViewItem, assets);
        }

        /// <summary>
        /// Walks tvitem's children recursively. A child matches when an asset in the list has the
        /// same AssetType, Index and SceneIndex, so two objects with the same Index in different
        /// scenes are kept apart. Matches are gathered first and removed after the loop, because
        /// changing Items while enumerating it would break the loop.
        /// </summary>
        void DeleteTreeViewItem(TreeViewItem tvitem, List<Model.Asset> assets)
        {
            List<TreeViewItem> items = new List<TreeViewItem>();
            foreach (object o in tvitem.Items)
            {
                TreeViewItem item = o as TreeViewItem;
                // Children with an Asset tag are tested and, if they have children (screens and
                // levels), searched further. Folder and group nodes with string tags are only
                // searched.
                if (item.Tag != null && item.Tag is Model.Asset)
                {
                    Model.Asset asset = item.Tag as Model.Asset;
                    if (assets.Any(p => p.AssetType == asset.AssetType && p.Index == asset.Index && p.SceneIndex == asset.SceneIndex)) items.Add(item);
                    if (item.Items.Count > 0) DeleteTreeViewItem(item, assets);
                }
                else if (item.Items != null && item.Items.Count > 0) DeleteTreeViewItem(item, assets);
            }
            foreach (TreeViewItem item in items)
                tvitem.Items.Remove(item);
        }

        #endregion

        //####################################
        //SELECT
        //####################################
        #region SELECT

        private void TreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A right-click picks the node under the cursor as the target of the context menu;
            // Utils.FindParent walks up from the clicked element to its TreeViewItem. Clicking
            // empty space gives null, and the menu is hidden.
            treeViewItem = Utils.FindParent<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (treeViewItem != null)
            {
                ctxMenu.Visibility = Visibility.Visible;
                object o = treeViewItem.Tag;
                // Menu items depend on the node's Tag: "1" is a root, "2" a group folder, and "2M"
                // a group that also offers Add Multiple. An Asset or null Tag is not a string, so
                // the as-cast gives null and the default branch shows the per-item commands.
                switch (o as string)
                {
                    // A root allows no command, so every menu item and the separator are
                    // collapsed.
                    case "1": // Root
                        mitEdit.Visibility = Visibility.Collapsed;
                        mitAddNew.Visibility = Visibility.Collapsed;
                        mitDelete.Visibility = Visibility.Collapsed;
                        sepLastSec.Visibility = Visibility.Collapsed;
                        mitFindAllReferences.Visibility = Visibility.Collapsed;
                        mitCopy.Visibility = Visibility.Collapsed;
                        mitPaste.Visibility = Visibility.Collapsed;
                        mitAddMultiple.Visibility = Visibility.Collapsed;
                        mitImportAsset.Visibility = Visibility.Collapsed;
                        mitExportAsset.Visibility = Visibility.Collapsed;
                        mitReloadAsset.Visibility = Visibility.Collapsed;
                        mitImportWAR.Visibility = Visibility.Collapsed;
                        mitExportWAR.Visibility = Visibility.Collapsed;
                        break;
                    // Groups can add, paste, import and import with references, but not edit,
                    // delete, copy or export.
                    case "2": // Group
                        mitEdit.Visibility = Visibility.Collapsed;
                        mitAddNew.Visibility = Visibility.Visible;
                        mitDelete.Visibility = Visibility.Collapsed;
                        sepLastSec.Visibility = Visibility.Collapsed;
                        mitFindAllReferences.Visibility = Visibility.Collapsed;
                        mitCopy.Visibility = Visibility.Collapsed;
                        mitPaste.Visibility = Visibility.Visible;
                        mitAddMultiple.Visibility = Visibility.Collapsed;
                        mitImportAsset.Visibility = Visibility.Visible;
                        mitExportAsset.Visibility = Visibility.Collapsed;
                        mitReloadAsset.Visibility = Visibility.Collapsed;
                        mitImportWAR.Visibility = Visibility.Visible;
                        mitExportWAR.Visibility = Visibility.Collapsed;
                        break;
                    // Same as a plain group, with Add Multiple shown as well.
                    case "2M": // Group with Multiple Add
                        mitEdit.Visibility = Visibility.Collapsed;
                        mitAddNew.Visibility = Visibility.Visible;
                        mitDelete.Visibility = Visibility.Collapsed;
                        sepLastSec.Visibility = Visibility.Collapsed;
                        mitFindAllReferences.Visibility = Visibility.Collapsed;
                        mitCopy.Visibility = Visibility.Collapsed;
                        mitPaste.Visibility = Visibility.Visible;
                        mitAddMultiple.Visibility = Visibility.Visible;
                        mitImportAsset.Visibility = Visibility.Visible;
                        mitExportAsset.Visibility = Visibility.Collapsed;
                        mitReloadAsset.Visibility = Visibility.Collapsed;
                        mitImportWAR.Visibility = Visibility.Visible;
                        mitExportWAR.Visibility = Visibility.Collapsed;
                        break;
                    // Asset nodes get edit, delete, find references, copy, paste, export, reload
                    // and export with references; adding and importing are hidden.
                    default: // Items
                        mitEdit.Visibility = Visibility.Visible;
                        mitAddNew.Visibility = Visibility.Collapsed;
                        mitDelete.Visibility = Visibility.Visible;
                        sepLastSec.Visibility = Visibility.Visible;
                        mitFindAllReferences.Visibility = Visibility.Visible;
                        mitCopy.Visibility = Visibility.Visible;
                        mitPaste.Visibility = Visibility.Visible;
                        mitAddMultiple.Visibility = Visibility.Collapsed;
                        mitImportAsset.Visibility = Visibility.Collapsed;
                        mitExportAsset.Visibility = Visibility.Visible;
                        mitReloadAsset.Visibility = Visibility.Visible;
                        mitImportWAR.Visibility = Visibility.Collapsed;
                        mitExportWAR.Visibility = Visibility.Visible;
                        break;
                }
            }
            else
                ctxMenu.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Reacts to treeViewItem becoming current. For an asset node, it finds the node's position
        /// inside its folder, shows that type in the asset list, displays the object and tells the
        /// main window the index and scene. For a folder node, it only switches the asset list to
        /// that type. Exceptions from the asset path are passed to ErrorHandler.
        /// </summary>
        private void SelectChange()
        {
            try
            {
                if (treeViewItem != null)
                {
                    Asset asset = treeViewItem.Tag as Asset;
                    if (asset != null)
                    {
                        // idx is the node's position within its own folder, which
                        // SelectionItemChanged later uses to find the node again; it stays -1 for
                        // a type no case handles.
                        int idx = -1;
                        SelectedType = asset.AssetType;
                        switch (asset.AssetType)
                        {
                            // Global types sit directly under their top-level group and are shown
                            // with scene index -1.
                            case ResourceType.Font:
                                idx = tviFont.Items.IndexOf(treeViewItem);
                                wnd.assetlist.DisplayItems(ResourceType.Font, -1);
                                break;
                            case ResourceType.Language:
                                idx = tviLanguage.Items.IndexOf(treeViewItem);
                                wnd.assetlist.DisplayItems(ResourceType.Language, -1);
                                break;
                            case ResourceType.Material:
                                idx = tviMaterial.Items.IndexOf(treeViewItem);
                                wnd.assetlist.DisplayItems(ResourceType.Material, -1);
                                break;
                            case ResourceType.GameString:
                                idx = tviGameString.Items.IndexOf(treeViewItem);
                                wnd.assetlist.DisplayItems(ResourceType.GameString, -1);
                                break;
                            case ResourceType.Texture:
                                idx = tviTexture.Items.IndexOf(treeViewItem);
                                wnd.assetlist.DisplayItems(ResourceType.Texture, -1);
                                break;
                            case ResourceType.SoundFile:
                                idx = tviSoundFile.Items.IndexOf(treeViewItem);
                                wnd.assetlist.DisplayItems(ResourceType.SoundFile, -1);
                                break;
                            case ResourceType.VideoFile:
                                idx = tviVideoFile.Items.IndexOf(treeViewItem);
                                wnd.assetlist.DisplayItems(ResourceType.VideoFile, -1);
                                break;
                            case ResourceType.Variable:
                                idx = tviVariable.Items.IndexOf(treeViewItem);
                                wnd.assetlist.DisplayItems(ResourceType.Variable, -1);
                                break;
                            case ResourceType.List:
                                idx = tviList.Items.IndexOf(treeViewItem);
                                wnd.assetlist.DisplayItems(ResourceType.List, -1);
                                break;
                            case ResourceType.GameFile:
                                idx = tviGameFile.Items.IndexOf(treeViewItem);
                                wnd.assetlist.DisplayItems(ResourceType.GameFile, -1);
                                break;
                            case ResourceType.Shader:
                                idx = tviShader.Items.IndexOf(treeViewItem);
                                wnd.assetlist.DisplayItems(ResourceType.Shader, -1);
                                break;
                            case ResourceType.Action:
                                idx = tviAction.Items.IndexOf(treeViewItem);
                                wnd.assetlist.DisplayItems(ResourceType.Action, -1);
                                break;
                            // Screen controls sit in per-type folders under their screen, so the
                            // folder comes from ScreenItems by the asset's SceneIndex and the list
                            // is limited to that screen. For example, a Button with SceneIndex 2
                            // is looked up in ScreenItems[2][Button].
                            case ResourceType.Keyboard:
                            case ResourceType.Mouse:
                            case ResourceType.Text:
                            case ResourceType.Image:
                            case ResourceType.Button:
                            case ResourceType.ProgressBar:
                            case ResourceType.JoystickButton:
                            case ResourceType.SoundCtrl:
                            case ResourceType.ViewBox:
                            case ResourceType.TextBox:
                            case ResourceType.Animate2D:
                            case ResourceType.Timer2D:
                            case ResourceType.Slider:
                            case ResourceType.ListBox:
                            case ResourceType.ComboBox:
                            case ResourceType.VideoCtrl:
                                idx = ScreenItems[asset.SceneIndex][asset.AssetType].Items.IndexOf(treeViewItem);
                                wnd.assetlist.DisplayItems(asset.AssetType, asset.SceneIndex);
                                break;
                            case ResourceType.Screen:
                                idx = tviScreen.Items.IndexOf(treeViewItem);
                                wnd.assetlist.DisplayItems(ResourceType.Screen, -1);
                                break;
                            // Level objects are found the same way through LevelItems, and the
                            // list is limited to that level.
                            case ResourceType.SoundBox:
                            case ResourceType.Area:
                            case ResourceType.ParticleSystem:
                            case ResourceType.Billboard:
                            case ResourceType.Elf:
                            case ResourceType.Camera:
                            case ResourceType.StaticMesh:
                            case ResourceType.Light:
                            case ResourceType.Aura:
                            case ResourceType.Group:
                            case ResourceType.AnimateMesh:
                            case ResourceType.Animator:
                            case ResourceType.Controller:
                            case ResourceType.Timer:
                            case ResourceType.WheeledVehicle:
                            case ResourceType.SkyBox:
                            case ResourceType.SkyDome:
                            case ResourceType.Line:
                            case ResourceType.Water:
                            case ResourceType.Human:
                            case ResourceType.PostProcess:
                            case ResourceType.Spline:
                                idx = LevelItems[asset.SceneIndex][asset.AssetType].Items.IndexOf(treeViewItem);
                                wnd.assetlist.DisplayItems(asset.AssetType, asset.SceneIndex);
                                break;
                            case ResourceType.Level:
                                idx = tviLevel.Items.IndexOf(treeViewItem);
                                wnd.assetlist.DisplayItems(ResourceType.Level, -1);
                                break;
                        }
                        // SelectedType here is the asset's own type, set above, so the object is
                        // displayed even for a type the switch has no case for.
                        wnd.resources.DisplayObject(SelectedType, asset.Index, asset.SceneIndex);
                        wnd.SelectionItemChanged(true, idx, asset.SceneIndex);
                    }
                    else if (wnd.assetlist != null && treeViewItem != pretreeViewItem)
                        if (!String.IsNullOrEmpty(treeViewItem.Name))
                            try
                            {
                                // Folder node, handled only when it differs from the previous one.
                                // Names with the tvi prefix are top-level groups, so "tviTexture"
                                // becomes Texture with scene -1. Other names are the bare type
                                // names given in AddItemsWithDictionary, and the scene is the
                                // Index of the parent screen or level; folder "Light" under level
                                // 2 gives DisplayItems(Light, 2). A name that is not a
                                // ResourceType makes Enum.Parse throw, which the empty catch
                                // absorbs, so the asset list stays as it was.
                                int SceneIndex = -1;
                                if (treeViewItem.Name.StartsWith("tvi")) SelectedType = (ResourceType)Enum.Parse(typeof(ResourceType), treeViewItem.Name.Substring(3), true);
                                else
                                {
                                    SelectedType = (ResourceType)Enum.Parse(typeof(ResourceType), treeViewItem.Name, true);
                                    SceneIndex = FindSceneIndex();
                                }
                                wnd.assetlist.DisplayItems(SelectedType, SceneIndex);
                            }
                            catch { }
                }
            }
            catch (Exception e)
            {
                ErrorHandler.Handle(e, true);
            }
        }

        /// <summary>
        /// Returns the Index of the asset held by treeViewItem's parent node, which for a per-type
        /// folder is its screen or level. It returns -1 when the parent is not a TreeViewItem or
        /// holds no asset, as for a top-level group.
        /// </summary>
        int FindSceneIndex()
        {
            if (treeViewItem.Parent is TreeViewItem && (treeViewItem.Parent as TreeViewItem).Tag is Asset asset) return asset.Index;
            return -1;
        }

        /// <summary>
        /// Same lookup, which also reports whether the parent is a Screen, that is, whether the
        /// folder holds screen controls.
        /// </summary>
        int FindSceneIndex(out bool IsScreen)
        {
            if (treeViewItem.Parent is TreeViewItem && (treeViewItem.Parent as TreeViewItem).Tag is Asset asset)
            {
                IsScreen = asset.AssetType == ResourceType.Screen;
                return asset.Index;
            }
            IsScreen = false;
            return -1;
        }

        /// <summary>
        /// Selects the tree node for an item chosen elsewhere, the reverse of SelectChange. idx is
        /// the item's position in its folder, and SceneIndex picks the screen or level for
        /// per-scene types; an explicit type replaces SelectedType first. An index outside the
        /// folder throws from Items[idx], and a type with no case selects nothing.
        /// </summary>
        public void SelectionItemChanged(int idx, int SceneIndex, ResourceType type = ResourceType.None)
        {
            TreeViewItem selectedItem = null;

            if (type != ResourceType.None) SelectedType = type;
            switch (SelectedType)
            {
                case ResourceType.Font: selectedItem = tviFont.Items[idx] as TreeViewItem; break;
                case ResourceType.Language: selectedItem = tviLanguage.Items[idx] as TreeViewItem; break;
                case ResourceType.Material: selectedItem = tviMaterial.Items[idx] as TreeViewItem; break;
                case ResourceType.GameString: selectedItem = tviGameString.Items[idx] as TreeViewItem; break;
                case ResourceType.Texture: selectedItem = tviTexture.Items[idx] as TreeViewItem; break;
                case ResourceType.SoundFile: selectedItem = tviSoundFile.Items[idx] as TreeViewItem; break;
                case ResourceType.VideoFile: selectedItem = tviVideoFile.Items[idx] as TreeViewItem; break;
                case ResourceType.Variable: selectedItem = tviVariable.Items[idx] as TreeViewItem; break;
                case ResourceType.List: selectedItem = tviList.Items[idx] as TreeViewItem; break;
                case ResourceType.GameFile: selectedItem = tviGameFile.Items[idx] as TreeViewItem; break;
                case ResourceType.Shader: selectedItem = tviShader.Items[idx] as TreeViewItem; break;
                case ResourceType.Action: selectedItem = tviAction.Items[idx] as TreeViewItem; break;
                case ResourceType.Keyboard:
                case ResourceType.Mouse:
                case ResourceType.Text:
                case ResourceType.Image:
                case ResourceType.Button:
                case ResourceType.ProgressBar:
                case ResourceType.JoystickButton:
                case ResourceType.SoundCtrl:
                case ResourceType.ViewBox:
                case ResourceType.TextBox:
                case ResourceType.Animate2D:
                case ResourceType.Timer2D:
                case ResourceType.Slider:
                case ResourceType.ListBox:
                case ResourceType.ComboBox:
                case ResourceType.VideoCtrl:
                    selectedItem = ScreenItems[SceneIndex][SelectedType].Items[idx] as TreeViewItem;
                    break;
                case ResourceType.Screen: selectedItem = tviScreen.Items[idx] as TreeViewItem; break;
                case ResourceType.SoundBox:
                case ResourceType.Area:
                case ResourceType.ParticleSystem:
                case ResourceType.Billboard:
                case ResourceType.Elf:
                case ResourceType.Camera:
                case ResourceType.StaticMesh:
                case ResourceType.Light:
                case ResourceType.Aura:
                case ResourceType.Group:
                case ResourceType.AnimateMesh:
                case ResourceType.Animator:
                case ResourceType.Controller:
                case ResourceType.Timer:
                case ResourceType.WheeledVehicle:
                case ResourceType.SkyBox:
                case ResourceType.SkyDome:
                case ResourceType.Line:
                case ResourceType.Water:
                case ResourceType.Human:
                case ResourceType.PostProcess:
                case ResourceType.Spline:
                    selectedItem = LevelItems[SceneIndex][SelectedType].Items[idx] as TreeViewItem;
                    break;
                case ResourceType.Level: selectedItem = tviLevel.Items[idx] as TreeViewItem; break;
            }

            if (selectedItem != null)
            {
                // Clearing and then setting IsSelected makes the tree raise a selection change
                // even when this node was already selected, so SelectChange runs again.
                selectedItem.IsSelected = false;
                selectedItem.IsSelected = true;
            }
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // User selections are ignored while Editing. Only nodes with a Name (groups and
            // folders) or an Asset tag are passed to SelectChange, and the handled node is
            // remembered in pretreeViewItem.
            if (!Editing)
            {
                TreeViewItem item = e.NewValue as TreeViewItem;
                if (item != null && (!String.IsNullOrEmpty(item.Name) || item.Tag is Asset))
                {
                    treeViewItem = item;
                    SelectChange();
                    pretreeViewItem = treeViewItem;
                }
            }
        }

        //	CONTEXT MENU

        private void ctxMenu_Opened(object sender, RoutedEventArgs e)
        {
            // The right-click handler collapses the menu when no node was hit; because the menu
            // can still open, it is closed here at once.
            if (ctxMenu.Visibility == Visibility.Collapsed) ctxMenu.IsOpen = false;
            if (treeViewItem == null) return;
        }

        #endregion

        //####################################
        //ADD
        //####################################
        #region ADD

        public Asset AddNewItem(ResourceType type, float x = 0.0f, float y = 0.0f, float z = 0.0f, int scene = -1, int index = -1, bool cloned = false)
        {
            // Creates a resource through wnd.resources and adds its node to the matching group or
            // folder, returning the new asset or null. x, y and z are positions, index is passed
            // on to the resources call, and cloned is passed only for plain buttons. Per-screen
            // controls and per-level objects need their folder in ScreenItems or LevelItems at
            // that scene index, or the indexer throws.
            int SceneIndex, SceneGameIndex;
            // Without an explicit scene, controls go to EngineInfo.CurrentScreen and objects to
            // EngineInfo.CurrentLevel. An explicit scene is used for both, so scene 3 puts a Light
            // under LevelItems[3][Light].
            if (scene == -1)
            {
                SceneIndex = EngineInfo.CurrentLevel;
                SceneGameIndex = EngineInfo.CurrentScreen;
            }
            else
            {
                SceneIndex = scene;
                SceneGameIndex = scene;
            }
            switch (type)
            {
                case ResourceType.Font: return AddNewTreeViewItem(tviFont, wnd.resources.AddFont());
                case ResourceType.Language: return AddNewTreeViewItem(tviLanguage, wnd.resources.AddLanguage());
                case ResourceType.Material: return AddNewTreeViewItem(tviMaterial, wnd.resources.AddMaterial(index));
                case ResourceType.GameString: return AddNewTreeViewItem(tviGameString, wnd.resources.AddGameString());
                case ResourceType.Texture: return AddNewTreeViewItem(tviTexture, wnd.resources.AddTexture(index));
                case ResourceType.SoundFile: return AddNewTreeViewItem(tviSoundFile, wnd.resources.AddSoundFile());
                case ResourceType.VideoFile: return AddNewTreeViewItem(tviVideoFile, wnd.resources.AddVideoFile());
                case ResourceType.Variable: return AddNewTreeViewItem(tviVariable, wnd.resources.AddVariable());
                case ResourceType.List: return AddNewTreeViewItem(tviList, wnd.resources.AddListGame());
                case ResourceType.GameFile: return AddNewTreeViewItem(tviGameFile, wnd.resources.AddGFile());
                case ResourceType.Keyboard: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][type], wnd.resources.AddKeyboard(x, y, index, SceneGameIndex));
                case ResourceType.Mouse: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][type], wnd.resources.AddMouse(x, y, index, SceneGameIndex));
                case ResourceType.Timer2D: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][type], wnd.resources.AddTimer2D(x, y, index, SceneGameIndex));
                case ResourceType.Animate2D: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][type], wnd.resources.AddAnimate2D(x, y, index, SceneGameIndex));
                case ResourceType.Text: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][type], wnd.resources.AddText(x, y, index, SceneGameIndex));
                case ResourceType.Image: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][type], wnd.resources.AddImage(x, y, index, SceneGameIndex));
                case ResourceType.ProgressBar: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][type], wnd.resources.AddProgressBar(x, y, index, SceneGameIndex));
                case ResourceType.Slider: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][type], wnd.resources.AddSlider(x, y, index, SceneGameIndex));
                case ResourceType.JoystickButton: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][type], wnd.resources.AddJoystickButton(x, y, index, SceneGameIndex));
                case ResourceType.SoundCtrl: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][type], wnd.resources.AddSoundCtrl(x, y, index, SceneGameIndex));
                // CheckBox, OnOff and Link are button variants: all four are created by AddButton
                // with a ButtonType and placed in the Button folder.
                case ResourceType.Button: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][ResourceType.Button], wnd.resources.AddButton(x, y, ButtonType.Button, index, SceneGameIndex, cloned));
                case ResourceType.CheckBox: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][ResourceType.Button], wnd.resources.AddButton(x, y, ButtonType.CheckBox, index, SceneGameIndex));
                case ResourceType.OnOff: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][ResourceType.Button], wnd.resources.AddButton(x, y, ButtonType.OnOff, index, SceneGameIndex));
                case ResourceType.Link: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][ResourceType.Button], wnd.resources.AddButton(x, y, ButtonType.Link, index, SceneGameIndex));
                case ResourceType.ViewBox: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][type], wnd.resources.AddViewBox(x, y, index, SceneGameIndex));
                case ResourceType.TextBox: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][type], wnd.resources.AddTextBox(x, y, index, SceneGameIndex));
                case ResourceType.ListBox: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][type], wnd.resources.AddListBox(x, y, index, SceneGameIndex));
                case ResourceType.ComboBox: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][type], wnd.resources.AddComboBox(x, y, index, SceneGameIndex));
                case ResourceType.VideoCtrl: return AddNewTreeViewItem(ScreenItems[SceneGameIndex][type], wnd.resources.AddVideoCtrl(x, y, index, SceneGameIndex));
                // Screens and levels get a whole subtree with their type folders rather than a
                // single node.
                case ResourceType.Screen: return AddScreenSubTree(wnd.resources.AddScreen() as Model.ScreenGame);
                case ResourceType.Shader: return AddNewTreeViewItem(tviShader, wnd.resources.AddShader());
                case ResourceType.Action: return AddNewTreeViewItem(tviAction, wnd.resources.AddAction());
                case ResourceType.Level: return AddLevelSubTree(wnd.resources.AddLevel() as Level);
                case ResourceType.SoundBox: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddSoundBox(index, SceneIndex, x, y, z));
                case ResourceType.ParticleSystem: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddParticleSystem(index, SceneIndex, x, y, z));
                case ResourceType.Billboard: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddBillboard(index, SceneIndex, x, y, z));
                case ResourceType.Elf: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddElf(index, SceneIndex, x, y, z));
                case ResourceType.Camera: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddCamera(index, SceneIndex, x, y, z));
                case ResourceType.StaticMesh: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddMesh(index, SceneIndex));
                case ResourceType.AnimateMesh: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddAnimateMesh(index, SceneIndex));
                case ResourceType.Animator: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddAnimate(index, SceneIndex, x, y, z));
                case ResourceType.Controller: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddController(index, SceneIndex, x, y, z));
                case ResourceType.Timer: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddTimer(index, SceneIndex, x, y, z));
                case ResourceType.Light: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddLight(index, SceneIndex, x, y, z));
                case ResourceType.Area: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddArea(index, SceneIndex, x, y, z));
                case ResourceType.Spline: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddSpline(index, SceneIndex, x, y, z));
                case ResourceType.Aura: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddAura(index, SceneIndex, x, y, z));
                case ResourceType.WheeledVehicle: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddWheeledVehicle(index, SceneIndex, x, y, z));
                case ResourceType.SkyBox: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddSkyBox(index, SceneIndex, x, y, z));
                case ResourceType.SkyDome: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddSkyDome(index, SceneIndex, x, y, z));
                case ResourceType.Line: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddLine(index, SceneIndex, x, y, z));
                case ResourceType.Group: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddGroup(index, SceneIndex, x, y, z));
                case ResourceType.Water: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddWater(index, SceneIndex, x, y, z));
                case ResourceType.Human: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddHuman(index, SceneIndex, x, y, z));
                case ResourceType.PostProcess: return AddNewTreeViewItem(LevelItems[SceneIndex][type], wnd.resources.AddPostProcess(index, SceneIndex, x, y, z));
            }
            // Types with no case here, such as None or Landscape, reach this point: a warning is
            // shown and null is returned.
            NotifyCenter.ShowMainMessage("Msg_ItemNotComplete", MessageType.Warnning, DisplayTime.Medium);
            return null;
        }

        private void TbxSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The handler does nothing before the tree exists or while Editing is set, for example
            // when Reset clears the box.
            if (treResources != null && !Editing)
            {
                Filtering = true;
                // An empty box restores all nodes without touching the selection.
                if (String.IsNullOrEmpty(tbxSearch.Text)) ResetTreeView(false);
                else
                {
                    // Filtering ignores case: the filter and the names are both lowercased, and
                    // any substring match counts.
                    String filter = tbxSearch.Text.ToLower();
                    foreach (TreeViewItem item in treResources.Items)
                        FilterTreeView(item, filter);
                }
                Filtering = false;
            }
        }

        /// <summary>
        /// Undoes a filter so that every node becomes visible and collapsed. With unselect, the
        /// top-level nodes are also deselected and pretreeViewItem is cleared, so the next folder
        /// selection reloads the asset list.
        /// </summary>
        private void ResetTreeView(bool unselect = true)
        {
            if (unselect)
            {
                pretreeViewItem = null;
                foreach (TreeViewItem item in treResources.Items)
                {
                    item.IsExpanded = false;
                    item.IsSelected = false;
                    ShowAllTreeViewItems(item);
                }
            }
            else
            {
                foreach (TreeViewItem item in treResources.Items)
                {
                    item.IsExpanded = false;
                    ShowAllTreeViewItems(item);
                }
            }
        }

        /// <summary>
        /// Works depth-first: the children are handled first, then the node itself is made visible
        /// and collapsed. Children are cast to TreeViewItem, so the tree is expected to hold only
        /// TreeViewItem children.
        /// </summary>
        private void ShowAllTreeViewItems(TreeViewItem item)
        {
            foreach (object o in item.Items)
                ShowAllTreeViewItems(o as TreeViewItem);

            item.Visibility = Visibility.Visible;
            item.IsExpanded = false;
        }

        /// <summary>
        /// Hides, bottom-up, the nodes that neither match nor contain a match, and returns whether
        /// anything in this subtree matched. When a descendant matched, the node's own text is not
        /// tested and its Visibility is left unchanged. A node's own text comes from the first
        /// TextBlock in its Header; nodes without a Header, as created in code, are tested on their
        /// Asset's DisplayName instead.
        /// </summary>
        private bool FilterTreeView(TreeViewItem item, string filter)
        {
            bool bfound = false;
            foreach (object o in item.Items)
                bfound |= FilterTreeView(o as TreeViewItem, filter);

            if (!bfound)
            {
                if (item.Header != null)
                {
                    TextBlock textBlock = Utils.FindChild<TextBlock>(item.Header as DependencyObject, "");
                    if (textBlock != null && textBlock.Text.ToLower().Contains(filter))
                    {
                        item.Visibility = Visibility.Visible;
                        bfound = true;
                    }
                    else item.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // Folders built by AddItemsWithDictionary have a string Tag and no Header, so
                    // they are hidden unless a child matched.
                    if (item.Tag != null)
                    {
                        if (item.Tag is Asset && (item.Tag as Asset).DisplayName.ToLower().Contains(filter))
                        {
                            item.Visibility = Visibility.Visible;
                            bfound = true;
                        }
                        else item.Visibility = Visibility.Collapsed;
                    }
                    else item.Visibility = Visibility.Collapsed;
                }
            }
            // Nodes with children are expanded exactly when something below them matched. For
            // example, the filter "wall" with a mesh named "Wall_01" expands its StaticMesh
            // folder, its level and tviLevel.
            if (item.Items.Count != 0)
                item.IsExpanded = bfound;
            return bfound;
        }

        private void TreeView_Expanded(object sender, RoutedEventArgs e)
        {
            // Expanding a node makes it treeViewItem and runs SelectChange, just as selecting it
            // does. OriginalSource is the node actually expanded, not the tree. This is skipped
            // while filtering, when expansion is set by code.
            if (!Filtering)
            {
                treeViewItem = e.OriginalSource as TreeViewItem;
                SelectChange();
            }
        }

        /// <summary>
        /// Deletes the targeted asset through ReferenceChecker.Delete, but only when the asset
        /// implements IReferenceChecker; other nodes are ignored. The tree node is not removed in
        /// this method, and exceptions go to ErrorHandler.
        /// </summary>
        void DeleteItem()
        {
            try
            {
                if (treeViewItem != null)
                    if (treeViewItem.Tag is IReferenceChecker)
                        ReferenceChecker.Delete(treeViewItem.Tag as Asset);
            }
            catch (Exception ex)
            { ErrorHandler.Handle(ex, true); }
        }

        //	CONTEXT MENU

        private void MitEdit_Click(object sender, RoutedEventArgs e)
        {
            // Edit only moves keyboard focus to the node.
            if (treeViewItem != null) treeViewItem.Focus();
        }

        private void MitDelete_Click(object sender, RoutedEventArgs e)
        {
            DeleteItem();
        }

        private void MitDeleteAll_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            DeleteItem();
        }

        private void MitCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Copies only the targeted asset, wrapped in a one-item list for CopyAssets;
                // folder nodes copy nothing.
                if (treeViewItem != null)
                    if (treeViewItem.Tag is Asset)
                    {
                        List<Asset> assets = new List<Asset>();
                        assets.Add(treeViewItem.Tag as Asset);
                        App.MainWin.resources.CopyAssets(assets);
                    }
            }
            catch (Exception ex)
            { ErrorHandler.Handle(ex, true); }
        }

        private void MitPaste_Click(object sender, RoutedEventArgs e)
        {
            // Paste picks a target scene. A Screen or Level node pastes into itself (its Index),
            // and any other asset pastes into its own SceneIndex.
            if (treeViewItem != null)
                if (treeViewItem.Tag is Asset asset)
                    if (asset.AssetType == ResourceType.Screen || asset.AssetType == ResourceType.Level)
                        App.MainWin.resources.PasteAssets(asset.Index);
                    else
                        App.MainWin.resources.PasteAssets(asset.SceneIndex);
                else
                {
                    // For folders and groups, the ancestors are searched upward for the first
                    // Screen or Level node; the Camera folder under level 1 pastes into 1. When
                    // none is found, as under a top-level group, -1 is passed.
                    bool found = false;
                    TreeViewItem node = treeViewItem;
                    while (node.Parent is TreeViewItem)
                    {
                        Asset asset2 = (node.Parent as TreeViewItem).Tag as Asset;
                        if (asset2 != null && (asset2.AssetType == ResourceType.Screen || asset2.AssetType == ResourceType.Level))
                        {
                            found = true;
                            App.MainWin.resources.PasteAssets(asset2.Index);
                            break;
                        }
                        node = node.Parent as TreeViewItem;
                    }
                    if (!found) App.MainWin.resources.PasteAssets(-1);
                }
        }

        /// <summary>
        /// Lets the user pick several image files and adds one Texture per usable file. Missing
        /// files, and files whose size Utils.GetImageSize cannot read, set notfound. Files wider
        /// than 8000 or taller than 2048 set limit. Both kinds are skipped and reported once after
        /// the loop. When the dialog is not confirmed, a single texture is still added, set up as a
        /// gradient instead of from a file.
        /// </summary>
        void AddMultipleTexture()
        {
            try
            {
                System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
                openFileDialog1.CheckFileExists = true;
                openFileDialog1.Multiselect = true;
                openFileDialog1.InitialDirectory = Settings.OpenTextureDirectory;
                openFileDialog1.Filter = "All Image Files|*.BMP;*.bmp;*.JPG;*.JPEG*.jpg;*.jpeg;*.PNG;*.png;*.TGA;*.tga;" +
                                        "|PNG|*.PNG;*.png" +
                                        "|JPEG|*.JPG;*.JPEG*.jpg;*.jpeg" +
                                        "|Bitmap(.BMP,.bmp)|*.BMP;*.bmp|TGA|*.TGA;*.tga";
                if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (openFileDialog1.FileNames != null && openFileDialog1.FileNames.Length > 0)
                    {
                        bool notfound = false;
                        bool limit = false;
                        // The first picked file's directory is stored in Settings as the starting
                        // directory for the next picker.
                        Settings.OpenTextureDirectory = Path.GetDirectoryName(openFileDialog1.FileNames.First());

                        foreach (string path in openFileDialog1.FileNames)
                        {
                            if (!File.Exists(path))
                            {
                                notfound = true;
                                continue;
                            }

                            int W = 0, H = 0;
                            // W and H are filled by Utils.GetImageSize; a false return means the
                            // size could not be read.
                            if (!Utils.GetImageSize(path, ref W, ref H))
                            {
                                notfound = true;
                                continue;
                            }

                            if (W > 8000 || H > 2048)
                            {
                                limit = true;
                                continue;
                            }

                            // AddNewItem creates both the texture and its tree node, so
                            // NewTreeViewItem ends as the node of the last texture added.
                            Model.Texture t = AddNewItem(ResourceType.Texture) as Model.Texture;
                            if (t != null)
                            {
                                t.Disable = false;
                                t.FullPath = path;
                                // The name is Utils.CheckName's result for the file name plus
                                // "_TX" and the one-based index, so a texture with Index 4 gets
                                // the suffix "_TX5".
                                t.Name = Utils.CheckName(Path.GetFileNameWithoutExtension(path), t.Name, true) + "_TX" + (t.Index + 1);
                                t.Update();
                                wnd.AddNewItem(t);
                            }
                        }

                        if (limit) NotifyCenter.ShowMainMessage("Msg_ImageSizeLimit", MessageType.Error, DisplayTime.Long);
                        if (notfound) NotifyCenter.ShowMainMessage("Msg_ProblemToLoad", MessageType.Error, DisplayTime.Long);
                        // Toggling IsSelected forces a selection change on the newest node, and
                        // the right-clicked folder is expanded to show the new entries.
                        NewTreeViewItem.IsSelected = false;
                        NewTreeViewItem.IsSelected = true;
                        treeViewItem.IsExpanded = true;
                    }
                }
                else
                {
                    // Cancelled or closed dialog: a texture of Type 1 with gradient settings is
                    // created, updated and registered with the window.
                    Model.Texture t = AddNewItem(ResourceType.Texture) as Model.Texture;
                    if (t != null)
                    {
                        t.Type = 1;
                        t.Disable = false;
                        t.texture.gradient = true;
                        t.texture.start = 0;
                        t.texture.end = 255;
                        t.texture.color1 = 0xffffffff;
                        t.texture.color2 = 0x000000ff;
                        t.Update();
                        wnd.AddNewItem(t);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorHandler.Handle(e, true);
            }
        }

        /// <summary>
        /// Adds one Font per picked file, like AddMultipleTexture but without a size check;
        /// cancelling adds nothing. Each font is updated with a weight, size and direction chosen
        /// per file. The defaults are 40, 512 and left-to-right; they become 50, 1024 and
        /// right-to-left when Utils.CheckSupportRightToLeftFont accepts the file.
        /// </summary>
        void AddMultipleFont()
        {
            try
            {
                System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
                openFileDialog1.CheckFileExists = true;
                openFileDialog1.Multiselect = true;
                openFileDialog1.InitialDirectory = Settings.OpenFontDirectory;
                openFileDialog1.Filter = "Font files (*.ttf)|*.ttf|All files (*.*)|*.*";
                if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (openFileDialog1.FileNames != null && openFileDialog1.FileNames.Length > 0)
                    {
                        bool notfound = false;
                        Settings.OpenFontDirectory = Path.GetDirectoryName(openFileDialog1.FileNames.First());
                        foreach (string filename in openFileDialog1.FileNames)
                        {
                            if (!File.Exists(filename))
                            {
                                notfound = true;
                                continue;
                            }

                            Font f = AddNewItem(ResourceType.Font) as Font;
                            if (f != null)
                            {
                                bool left = true;
                                int size = 512;
                                float weight = 40.0f;
                                if (Utils.CheckSupportRightToLeftFont(filename))
                                {
                                    left = false;
                                    size = 1024;
                                    weight = 50.0f;
                                }

                                f.Disable = false;
                                // Address keeps the full path, while FileName and FilePath split
                                // it, with FilePath ending in a backslash: C:\f\a.ttf gives a.ttf
                                // and C:\f\.
                                f.Address = filename;
                                f.FileName = Path.GetFileName(filename);
                                f.FilePath = Path.GetDirectoryName(filename) + "\\";
                                // The name is built like a texture's, with the suffix "_FN" and
                                // the one-based index.
                                f.Name = Utils.CheckName(Path.GetFileNameWithoutExtension(filename), f.Name, true) + "_FN" + (f.Index + 1);
                                f.Update(weight, size, left, true, 0, 1);
                                wnd.AddNewItem(f);
                            }
                        }

                        if (notfound) NotifyCenter.ShowMainMessage("Msg_ProblemToLoad", MessageType.Error, DisplayTime.Long);
                        NewTreeViewItem.IsSelected = false;
                        NewTreeViewItem.IsSelected = true;
                        treeViewItem.IsExpanded = true;
                    }
                }
            }
            catch (Exception e) { ErrorHandler.Handle(e, true); }
        }

        /// <summary>
        /// Adds one SoundFile per picked .ogg file, marked to autoload and named with the "_SN"
        /// suffix and the one-based index. Missing files are skipped and reported once, and
        /// cancelling adds nothing.
        /// </summary>
        void AddMultipleSoundFile()
        {
            try
            {
                System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
                openFileDialog1.CheckFileExists = true;
                openFileDialog1.Multiselect = true;
                openFileDialog1.InitialDirectory = Settings.OpenSoundDirectory;
                openFileDialog1.Filter = "Sound files (*.ogg)|*.ogg";
                if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (openFileDialog1.FileNames != null && openFileDialog1.FileNames.Length > 0)
                    {
                        bool notfound = false;
                        Settings.OpenSoundDirectory = Path.GetDirectoryName(openFileDialog1.FileNames.First());
                        foreach (string path in openFileDialog1.FileNames)
                        {
                            if (!File.Exists(path))
                            {
                                notfound = true;
                                continue;
                            }

                            Model.SoundFile s = AddNewItem(ResourceType.SoundFile) as Model.SoundFile;
                            if (s != null)
                            {
                                s.Disable = false;
                                s.soundfile.autoload = true;
                                s.FullPath = path;
                                s.Name = Utils.CheckName(Path.GetFileNameWithoutExtension(path), s.Name, true) + "_SN" + (s.Index + 1);
                                s.Update();
                                wnd.AddNewItem(s);
                            }
                        }

                        if (notfound) NotifyCenter.ShowMainMessage("Msg_ProblemToLoad", MessageType.Error, DisplayTime.Long);
                        NewTreeViewItem.IsSelected = false;
                        NewTreeViewItem.IsSelected = true;
                        treeViewItem.IsExpanded = true;
                    }
                }
            }
            catch (Exception e) { ErrorHandler.Handle(e, true); }
        }

        /// <summary>
        /// Same flow for video files: one VideoFile per existing file, named with the "_VD" suffix;
        /// cancelling adds nothing.
        /// </summary>
        void AddMultipleVideoFile()
        {
            try
            {
                System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
                openFileDialog1.CheckFileExists = true;
                openFileDialog1.Multiselect = true;
                openFileDialog1.InitialDirectory = Settings.OpenVideoDirectory;
                openFileDialog1.Filter = "All Video Files|*.MP4;*.mp4;*.WEBM;*.webm*.MPEG;*.mpeg;*.AVI;*.avi;*.MKV;*.mkv;" +
                                        "|MP4|*.MP4;*.mp4" +
                                        "|WEBM|*.WEBM;*.webm" +
                                        "|MPEG|*.MPEG;*.mpeg" +
                                        "|AVI|*.AVI;*.avi" +
                                        "|MKV|*.MKV;*.mkv";
                if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (openFileDialog1.FileNames != null && openFileDialog1.FileNames.Length > 0)
                    {
                        bool notfound = false;
                        Settings.OpenVideoDirectory = Path.GetDirectoryName(openFileDialog1.FileNames.First());
                        foreach (string path in openFileDialog1.FileNames)
                        {
                            if (!File.Exists(path))
                            {
                                notfound = true;
                                continue;
                            }

                            Model.VideoFile v = AddNewItem(ResourceType.VideoFile) as Model.VideoFile;
                            if (v != null)
                            {
                                v.Disable = false;
                                v.FullPath = path;
                                v.Name = Utils.CheckName(Path.GetFileNameWithoutExtension(path), v.Name, true) + "_VD" + (v.Index + 1);
                                v.Update();
                                wnd.AddNewItem(v);
                            }
                        }
                        if (notfound) NotifyCenter.ShowMainMessage("Msg_ProblemToLoad", MessageType.Error, DisplayTime.Long);
                        NewTreeViewItem.IsSelected = false;
                        NewTreeViewItem.IsSelected = true;
                        treeViewItem.IsExpanded = true;
                    }
                }
            }
            catch (Exception e) { ErrorHandler.Handle(e, true); }
        }

        /// <summary>
        /// Adds a new item of the type implied by treeViewItem, or of type when one is given.
        /// Top-level groups (tvi prefix) give global types. Per-type folders give their type, with
        /// the parent screen or level as scene. File types open a multi-file picker, and meshes go
        /// through the scene's LoadMesh. Other types are created by AddNewItem and registered with
        /// the window.
        /// </summary>
        public void AddNewItemWithAddMenu(ResourceType type = ResourceType.None)
        {
            if (treeViewItem != null)
            {
                bool IsControl = false;
                int SceneIndex = -1;
                ResourceType realType = ResourceType.None;
                if (treeViewItem.Name.StartsWith("tvi"))
                {
                    if (type == ResourceType.None) Enum.TryParse(treeViewItem.Name.Substring(3), out realType);
                    else realType = type;
                }
                else
                {
                    if (type == ResourceType.None) Enum.TryParse(treeViewItem.Name, out realType);
                    else realType = type;
                    // IsControl is true when the parent is a Screen; controls are then placed at
                    // (150, 50) instead of the origin.
                    SceneIndex = FindSceneIndex(out IsControl);

                    // Nodes created by AddNewTreeViewItem get no Name, so when no type came from
                    // the name or argument, the type and scene come from the asset; a ControlGame
                    // tag marks a screen control.
                    if (realType == ResourceType.None && treeViewItem.Tag is Asset asset)
                    {
                        realType = asset.AssetType;
                        SceneIndex = asset.SceneIndex;
                        IsControl = treeViewItem.Tag is ControlGame;
                    }
                }

                switch (realType)
                {
                    case ResourceType.Font: AddMultipleFont(); break;
                    case ResourceType.Texture: AddMultipleTexture(); break;
                    case ResourceType.SoundFile: AddMultipleSoundFile(); break;
                    case ResourceType.VideoFile: AddMultipleVideoFile(); break;
                    case ResourceType.StaticMesh:
                    case ResourceType.AnimateMesh:
                        wnd.scene.LoadMesh();
                        break;
                    default:
                        Asset asset;
                        if (IsControl) asset = AddNewItem(realType, 150, 50, 0, SceneIndex); // Control
                        else asset = AddNewItem(realType, 0, 0, 0, SceneIndex); // Object

                        if (asset != null)
                        {
                            wnd.AddNewItem(asset);
                            NewTreeViewItem.IsSelected = false;
                            NewTreeViewItem.IsSelected = true;
                            // The clicked node is expanded when the new node has children or is a
                            // Screen or Level; a new plain item leaves it as it was.
                            if (!(NewTreeViewItem.Items.Count == 0 && realType != ResourceType.Screen) || realType == ResourceType.Level)
                                treeViewItem.IsExpanded = true;

                            // Screen controls are also passed to the scene engine, and the scene
                            // XML is refreshed. Most go through AddScreenChild_CA3D with (Index,
                            // SceneIndex, type), while Keyboard, Mouse, Animate2D and Timer2D have
                            // their own calls taking (SceneIndex, Index).
                            switch (realType)
                            {
                                case ResourceType.Text:
                                case ResourceType.Image:
                                case ResourceType.Button:
                                case ResourceType.ProgressBar:
                                case ResourceType.JoystickButton:
                                case ResourceType.SoundCtrl:
                                case ResourceType.ViewBox:
                                case ResourceType.TextBox:
                                case ResourceType.Slider:
                                case ResourceType.ListBox:
                                case ResourceType.ComboBox:
                                case ResourceType.VideoCtrl:
                                    App.MainWin.scene.EVNEBEX.AddScreenChild_CA3D(asset.Index, asset.SceneIndex, (int)asset.AssetType);
                                    App.MainWin.scene.UpdateXML();
                                    break;
                                case ResourceType.Keyboard:
                                    App.MainWin.scene.EVNEBEX.AddScreenKeyboard_CA3D(asset.SceneIndex, asset.Index);
                                    App.MainWin.scene.UpdateXML();
                                    break;
                                case ResourceType.Mouse:
                                    App.MainWin.scene.EVNEBEX.AddScreenMouse_CA3D(asset.SceneIndex, asset.Index);
                                    App.MainWin.scene.UpdateXML();
                                    break;
                                case ResourceType.Animate2D:
                                    App.MainWin.scene.EVNEBEX.AddScreenAnimate2D_CA3D(asset.SceneIndex, asset.Index);
                                    App.MainWin.scene.UpdateXML();
                                    break;
                                case ResourceType.Timer2D:
                                    App.MainWin.scene.EVNEBEX.AddScreenTimer2D_CA3D(asset.SceneIndex, asset.Index);
                                    App.MainWin.scene.UpdateXML();
                                    break;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Add New in the context menu takes its type from the targeted node.
        /// </summary>
        private void MitAddNew_Click(object sender, RoutedEventArgs e)
        {
            AddNewItemWithAddMenu();
        }

        /// <summary>
        /// Add Multiple parses the type from the node name in the same way as
        /// AddNewItemWithAddMenu; only GameString has an action, which opens InsertStringFrm as a
        /// modal dialog.
        /// </summary>
        private void MitAddMultiple_Click(object sender, RoutedEventArgs e)
        {
            if (treeViewItem != null)
            {
                ResourceType realType = ResourceType.None;
                if (treeViewItem.Name.StartsWith("tvi")) Enum.TryParse(treeViewItem.Name.Substring(3), out realType);
                else Enum.TryParse(treeViewItem.Name, out realType);
                switch (realType)
                {
                    case ResourceType.GameString:
                        InsertStringFrm sf = new InsertStringFrm();
                        sf.ShowDialog();
                        break;
                }
            }
        }

        #endregion

        //####################################
        //D&D
        //####################################
        #region D&D

        private void TreResources_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A left press on a node holding an ObjectGame asks the scene to select that object
            // and go near it, with the last argument true on a double-click (ClickCount 2). The
            // event is not marked handled, so normal tree selection still follows.
            TreeViewItem t = Utils.FindParent<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (t != null && t.Tag is ObjectGame asset)
                wnd.scene.EVNEBEX.SelectAndGoNearObject_CA3D((int)asset.Type, asset.SceneIndex, asset.Index, e.ClickCount == 2);
        }

        #endregion

        /// <summary>
        /// Opens a non-modal UsageFrm, owned by the main window, listing where the targeted asset
        /// is referenced; only assets implementing IReferenceChecker are accepted.
        /// </summary>
        private void MitFindAllReferences_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (treeViewItem != null && treeViewItem.Tag is IReferenceChecker)
                {
                    List<Asset> assets = new List<Asset>();
                    assets.Add(treeViewItem.Tag as Asset);
                    UsageFrm uw = new UsageFrm(assets, true);
                    uw.Owner = App.MainWin;
                    uw.Show();
                }
            }
            catch (Exception ex)
            { ErrorHandler.Handle(ex, true); }
        }

        /// <summary>
        /// Import uses SelectedType, the type of the last selected node or folder, as the kind of
        /// asset to import.
        /// </summary>
        private void MitImportAsset_Click(object sender, RoutedEventArgs e)
        {
            CA3DFile.ImportAsset(SelectedType);
        }

        /// <summary>
        /// Export acts on the targeted asset node and does nothing for folders or groups.
        /// </summary>
        private void MitExportAsset_Click(object sender, RoutedEventArgs e)
        {
            if (treeViewItem != null && treeViewItem.Tag is Asset asset)
                CA3DFile.ExportAsset(asset);
        }

        /// <summary>
        /// Reload acts only on an asset node, as export does.
        /// </summary>
        private void MitReloadAsset_Click(object sender, RoutedEventArgs e)
        {
            if (treeViewItem != null && treeViewItem.Tag is Asset asset)
                CA3DFile.ReloadAsset(asset);
        }

        /// <summary>
        /// Import with all references takes no type or target from the tree.
        /// </summary>
        private void MitImportWAR_Click(object sender, RoutedEventArgs e)
        {
            CA3DFile.ImportWithAllReferences();
        }

        /// <summary>
        /// Export with all references acts on the targeted asset node and does nothing for folders.
        /// </summary>
        private void MitExportWAR_Click(object sender, RoutedEventArgs e)
        {
            if (treeViewItem != null && treeViewItem.Tag is Asset asset)
                CA3DFile.ExportWithAllReferences(asset);
        }
    }
}
