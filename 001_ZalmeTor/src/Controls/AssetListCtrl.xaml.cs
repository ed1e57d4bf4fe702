/*
 * Shows project assets as a panel of AssetButton tiles (wrpPanel), each carrying its Asset in Tag,
 * and keeps the tile selection in step with the main window and the 3D scene. DisplayItems or the
 * ItemsSource setter rebuilds the panel: it asks wnd.resources for one asset category or a group
 * of them, and wraps each asset through AddItemToAssetList. The type combo (cbxType) is filled
 * with type names along the way. Clicks, keys and context-menu items change SelectedButtons
 * through SetSelectedButton. They then either raise SelectionChanged (picker use, SelectionMode)
 * or call wnd and wnd.scene.EVNEBEX to show or select the asset. The Editing flag is raised around
 * rebuilds and outgoing notifications so that calls coming back in do not change the selection
 * again.
 */
using CA3DCLR;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ZalmeTor.Model;
using ZalmeTor.Source;
using ZalmeTor.UserControls;
using System.Windows;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Interaction logic for AssetListCtrl.xaml
    /// </summary>
    public partial class AssetListCtrl : UserControl
    {
        #region Variables

        /// <summary>
        /// Editing is a reentrancy guard: while true, SetSelectedButton, SelectionItemChanged,
        /// Search and FilterObjects do nothing. Multiple is true when the panel holds a mixed group
        /// of types (Primitive, Input, Control, Object, All), and it changes how SelectObject
        /// matches assets.
        /// </summary>
        bool Editing = false,
             Multiple = false;

        /// <summary>
        /// Captured once, when the control is constructed, so App.MainWin must already be set by
        /// then; every resource lookup and scene call goes through this reference.
        /// </summary>
        MainWindow wnd = App.MainWin;
        /// <summary>
        /// Buttons currently drawn as selected, in the order they were selected; index 0 is treated
        /// as the primary selection by DisplaySelectedItem, GetImageSource, UpdateItem and the Open
        /// menu items.
        /// </summary>
        private List<AssetButton> SelectedButtons = new List<AssetButton>();
        /// <summary>
        /// Level filter for ObjectGame tiles; -1 means no filter. Set by FilterObjects and applied
        /// again to every tile added later by AddItemToAssetList.
        /// </summary>
        private int LevelIndex = -1;
        #endregion

        /// <summary>
        /// Counts every tile in the panel, including tiles collapsed by search or level filtering.
        /// </summary>
        public int ObjectCount
        {
            get
            {
                return wrpPanel.Children.Count;
            }
        }

        #region Selection
        /// <summary>
        /// When true the control acts as a picker: a click or Enter stores the asset in
        /// selectedobject and raises SelectionChanged instead of driving the main window. The
        /// ItemsSource setter turns it on.
        /// </summary>
        public bool SelectionMode { get; set; } = false;
        /// <summary>
        /// Position of the primary selected tile inside wrpPanel.Children, or -1 for none.
        /// SelectByList and SelectAll set it to the child count, one past the last tile.
        /// </summary>
        public int SelectedIndex = -1;
        private string title = "Asset List";
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public bool MultipleSelection { get; set; } = false;
        /// <summary>
        /// Write-only pass-throughs that let a host hide parts of the XAML layout without reaching
        /// into the control.
        /// </summary>
        public Visibility DisplayRemoveButton { set { btnDelete.Visibility = value; } }
        public Visibility DisplayTypeCombo { set { cbxType.Visibility = value; } }
        public Visibility DisplayMenu { set { menAssets.Visibility = value; } }
        /// <summary>
        /// Raised only in SelectionMode, after selectedobject has been updated. The event args are
        /// always null, so handlers must read SelectedObject instead.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged = null;

        Asset selectedobject = null;
        /// <summary>
        /// Setting a non-null asset highlights its tile. If no tile matches, the list is rebuilt
        /// with RefreshList and the match is tried once more. Setting null, or failing both tries,
        /// clears the tile selection but still stores the value.
        /// </summary>
        public Asset SelectedObject
        {
            get { return selectedobject; }
            set
            {
                selectedobject = value;
                if (value != null)
                {
                    if (!SelectObject())
                    {
                        RefreshList();
                        if (!SelectObject())
                        {
                            SelectedIndex = -1;
                            SelectedButtons.Clear();
                        }
                    }
                }
                else
                {
                    SelectedIndex = -1;
                    SelectedButtons.Clear();
                }
            }
        }
        /// <summary>
        /// Finds and highlights the tile for selectedobject, returning false if none matches. In
        /// mixed lists, assets from different categories can share Index and SceneIndex, so the
        /// type is compared too: Type for ObjectGame, AssetType for everything else. A single-type
        /// list compares only Index and SceneIndex and takes the first match. It returns true even
        /// when Editing makes SetSelectedButton skip the highlight.
        /// </summary>
        private bool SelectObject()
        {
            if (Multiple)
            {
                for (int i = 0; i < wrpPanel.Children.Count; i++)
                {
                    AssetButton btn = wrpPanel.Children[i] as AssetButton;
                    Asset asset = btn.Tag as Asset;

                    if (asset is ObjectGame)
                    {
                        ObjectGame obj = asset as ObjectGame;
                        // objsel is null when the wanted asset is not an ObjectGame, so no
                        // ObjectGame tile can match it.
                        ObjectGame objsel = selectedobject as ObjectGame;
                        if (objsel != null && obj.Index == objsel.Index && obj.SceneIndex == objsel.SceneIndex && obj.Type == objsel.Type)
                        {
                            SelectedIndex = i;
                            SetSelectedButton(btn);
                            return true;
                        }
                    }
                    else
                    {
                        if (asset.Index == selectedobject.Index && asset.SceneIndex == selectedobject.SceneIndex && asset.AssetType == selectedobject.AssetType)
                        {
                            SelectedIndex = i;
                            SetSelectedButton(btn);
                            return true;
                        }
                    }
                }
            }
            else
            {
                // Every child is assumed to be an AssetButton with an Asset in Tag; Cast throws on
                // any other element.
                AssetButton btn = wrpPanel.Children.Cast<AssetButton>()
                                        .Where(item => ((Asset)item.Tag).Index == selectedobject.Index &&
                                        ((Asset)item.Tag).SceneIndex == selectedobject.SceneIndex).FirstOrDefault();
                if (btn != null)
                {
                    SetSelectedButton(btn);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Scene (screen or level) index used by the last DisplayItems call, reused by RefreshList
        /// to rebuild the same view.
        /// </summary>
        private int PreSceneIndex = 0;
        /// <summary>
        /// Category currently shown; None until the first DisplayItems. It decides whether
        /// DisplayItems skips a repeat call, whether UpdateItem applies, and which Open menu items
        /// appear.
        /// </summary>
        public ResourceType CurrentType = ResourceType.None;
        #endregion

        #region Constructor
        public AssetListCtrl()
        {
            InitializeComponent();
        }
        #endregion

        #region Functions

        public void SearchFocus()
        {
            tbxSearch.Focus();
        }
        /// <summary>
        /// Empties the panel and forgets the current category, so the next DisplayItems call always
        /// rebuilds. Editing is held true so that the search-box TextChanged raised by clearing the
        /// text does not run Search.
        /// </summary>
        public void Reset()
        {
            Editing = true;
            PreSceneIndex = 0;
            tbxSearch.Text = "";
            wrpPanel.Children.Clear();
            CurrentType = ResourceType.None;
            Editing = false;
        }
        /// <summary>
        /// Removes the tiles whose Tag equals (by ==) one of the given assets. The matches are
        /// collected first and removed in a second pass, so Children is not changed while it is
        /// being enumerated. The tile selection is left as it is.
        /// </summary>
        public void DeleteAssets(List<Asset> assets)
        {
            if (wrpPanel.Children != null && wrpPanel.Children.Count > 0)
            {
                List<UIElement> itemtodelete = new List<UIElement>();

                foreach (var item in wrpPanel.Children)
                {
                    AssetButton btn = item as AssetButton;
                    if (assets.Any(p => p == btn.Tag)) itemtodelete.Add(btn);
                }

                foreach (var item in itemtodelete) wrpPanel.Children.Remove(item);
            }
        }
        private List<Asset> itemssource;
        /// <summary>
        /// Replaces the panel contents with exactly these assets, in list order, and switches the
        /// control into SelectionMode. Null or empty leaves the panel empty. CurrentType and the
        /// type combo are not touched.
        /// </summary>
        public List<Asset> ItemsSource
        {
            get { return itemssource; }
            set
            {
                itemssource = value;
                SelectionMode = true;
                wrpPanel.Children.Clear();
                if (itemssource != null && itemssource.Count > 0)
                {
                    foreach (Asset asset in itemssource) AddItemToAssetList(asset);
                }
            }
        }
        /// <summary>
        /// Highlights the first tile if there is one; it does not update selectedobject or raise
        /// SelectionChanged.
        /// </summary>
        public void SelectDefault()
        {
            if (wrpPanel.Children.Count > 0)
                SetSelectedButton(wrpPanel.Children[0] as AssetButton);

        }
        /// <summary>
        /// Resets only the tiles recorded in SelectedButtons; tiles highlighted outside that list
        /// keep their look.
        /// </summary>
        private void UnselectAllButtons()
        {
            foreach (var item in SelectedButtons)
            {
                item.IsSelected = false;
                item.Background = Brushes.Transparent;
            }
            SelectedButtons.Clear();
        }
        /// <summary>
        /// Highlights btn and records it as selected. A plain call replaces the selection. add=true
        /// appends to it, but only when MultipleSelection is on. Nothing happens while Editing is
        /// true, so selection changes triggered during a rebuild or an outgoing notification are
        /// ignored.
        /// </summary>
        private void SetSelectedButton(AssetButton btn, bool add = false)
        {
            if (!Editing)
            {
                if (!MultipleSelection || !add) UnselectAllButtons();

                btn.IsSelected = true;
                SelectedButtons.Add(btn);
                btn.Background = Brushes.Gray;
                SelectedIndex = wrpPanel.Children.IndexOf(btn);
            }
        }
        /// <summary>
        /// Reselects the tiles for the given assets after a rebuild (used by RefreshList with newly
        /// created assets). Null or empty input, or an empty panel, leaves the selection untouched.
        /// The scene is told about the selection only when the first matched tile is an ObjectGame,
        /// and that tile's SceneIndex is used for the whole batch.
        /// </summary>
        private void SelectByList(List<Asset> assets)
        {
            if (wrpPanel.Children != null && wrpPanel.Children.Count > 0 && assets != null && assets.Count > 0)
            {
                SelectedButtons.Clear();
                List<CA3D_OBJINDEX> objsarr = new List<CA3D_OBJINDEX>();

                foreach (AssetButton item in wrpPanel.Children)
                {
                    if (assets.Any(p => p == (Asset)item.Tag))
                    {
                        item.IsSelected = true;
                        SelectedButtons.Add(item);
                        item.Background = Brushes.Gray;

                        Asset Obj = (Asset)item.Tag;

                        // The scene identifies objects by index and asset type, so each selected
                        // tile is turned into that pair.
                        objsarr.Add(new CA3D_OBJINDEX(Obj.Index, (int)Obj.AssetType));
                    }
                }
                SelectedIndex = wrpPanel.Children.Count;
                if (SelectedButtons.Count > 0 && SelectedButtons[0].Tag is ObjectGame) wnd.scene.EVNEBEX.SelectObjects_CA3D(objsarr, (SelectedButtons[0].Tag as Asset).SceneIndex);
            }
        }
        /// <summary>
        /// Ctrl+A handler: marks every tile, hidden ones included, and passes the whole set to the
        /// scene if the first tile is an ObjectGame. Unlike SetSelectedButton, it ignores Editing
        /// and MultipleSelection.
        /// </summary>
        private void SelectAll()
        {
            if (wrpPanel.Children != null && wrpPanel.Children.Count > 0)
            {
                SelectedButtons.Clear();
                foreach (AssetButton item in wrpPanel.Children)
                {
                    item.IsSelected = true;
                    SelectedButtons.Add(item);
                    item.Background = Brushes.Gray;
                }

                SelectedIndex = wrpPanel.Children.Count;
                if (SelectedButtons[0].Tag is ObjectGame) wnd.scene.EVNEBEX.SelectObjects_CA3D(GetSelectedObjects(), (SelectedButtons[0].Tag as Asset).SceneIndex);
            }
        }

        /// <summary>
        /// Left click on a tile. Ctrl+click on a tile that is already selected only removes it,
        /// both from the list and, for ObjectGame, from the scene selection. Any other click
        /// selects it, adding to the selection when Ctrl is held. Editing stays true for the rest
        /// of the handler, so callbacks from SelectionChanged or the main window cannot reselect
        /// tiles in the middle of it.
        /// </summary>
        private void wrpPanel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // The click may land on an inner element of the tile, so the visual tree is walked up
            // to the owning AssetButton. Clicks on empty panel space find none and are ignored.
            AssetButton assetbtn = Utils.FindParent<AssetButton>(e.OriginalSource as DependencyObject);
            if (assetbtn != null)
            {
                // Exact comparison: Ctrl+Shift or Ctrl+Alt does not count as the toggle gesture.
                if (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control)
                {
                    if (assetbtn.IsSelected)
                    {
                        assetbtn.IsSelected = false;
                        assetbtn.Background = Brushes.Transparent;
                        SelectedButtons.Remove(assetbtn);
                        Asset assetobj = assetbtn.Tag as Asset;
                        if (assetobj is ObjectGame) wnd.scene.EVNEBEX.UnselectObject_CA3D(assetobj.SceneIndex, assetobj.Index, (int)assetobj.AssetType);
                        return;
                    }
                }

                SetSelectedButton(assetbtn, System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control);
                Editing = true;
                if (SelectionMode)
                {
                    Asset asset = assetbtn.Tag as Asset;
                    // Assets flagged Disable cannot be picked; the user gets a warning, and
                    // selectedobject and SelectionChanged are left alone.
                    if (asset != null && asset.Disable)
                    {
                        NotifyCenter.ShowMainMessage("Msg_MustItemCompleted", MessageType.Warnning, 8000);
                    }
                    else
                    {
                        selectedobject = asset;
                        SelectionChanged?.Invoke(this, null);
                    }
                }
                else
                {
                    // Outside picker mode, the main window's property view follows the primary
                    // selection, and the scene follows as well. A single ObjectGame is selected
                    // and the camera is moved near it, with a double click (ClickCount 2) passed
                    // as the last flag. Several tiles go to the scene as one batch.
                    DisplaySelectedItem();

                    if (SelectedButtons.Count == 1)
                    {
                        if (assetbtn.Tag is ObjectGame)
                        {
                            ObjectGame objgm = assetbtn.Tag as ObjectGame;
                            wnd.scene.EVNEBEX.SelectAndGoNearObject_CA3D((int)objgm.Type, objgm.SceneIndex, objgm.Index, e.ClickCount == 2);
                        }
                    }
                    else if (SelectedButtons.Count > 1)
                    {
                        if (SelectedButtons[0].Tag is ObjectGame) wnd.scene.EVNEBEX.SelectObjects_CA3D(GetSelectedObjects(), (SelectedButtons[0].Tag as Asset).SceneIndex);
                    }
                }

                Editing = false;
            }
        }
        /// <summary>
        /// Right click, used before the context menu opens. When two or more tiles are already
        /// selected the click changes nothing, so a multi-selection survives for Copy or Delete
        /// from the menu; otherwise the clicked tile becomes the selection (added to it with Ctrl).
        /// </summary>
        private void WrpPanel_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (SelectedButtons.Count < 2)
            {
                AssetButton btn = Utils.FindParent<AssetButton>(e.OriginalSource as DependencyObject);
                if (btn != null) SetSelectedButton(btn, System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control);
            }
        }
        /// <summary>
        /// Sends the primary selected asset to the main window. update=true reports a selection
        /// change to wnd.SelectionItemChanged. update=false (the Edit menu item) opens the object
        /// through resources.DisplayObject under CurrentType. Tiles whose asset Index is -1 are
        /// skipped.
        /// </summary>
        public void DisplaySelectedItem(bool update = true)
        {

            if (SelectedButtons.Count > 0)
            {
                Asset Asset = SelectedButtons[0].Tag as Asset;
                if (Asset.Index == -1) return;

                if (update)
                {
                    wnd.SelectionItemChanged(false, SelectedIndex, Asset.SceneIndex, Asset.AssetType);
                }
                else App.MainWin.resources.DisplayObject(CurrentType, Asset.Index, Asset.SceneIndex);
            }
        }

        /// <summary>
        /// Adds every shared, non-scene asset (fonts, languages, strings, textures, sound and video
        /// files, variables, lists, files, materials) and appends their type names to the combo
        /// list. The tiles go to the panel in the order the loops run, not the order of the names.
        /// </summary>
        private void AddPrimitive(List<string> types)
        {
            for (int i = 0; i < wnd.resources.FontCount; i++)
                AddItemToAssetList(wnd.resources.GetFont(i));

            for (int i = 0; i < wnd.resources.LanguageCount; i++)
                AddItemToAssetList(wnd.resources.GetLanguage(i));

            for (int i = 0; i < wnd.resources.GameStringCount; i++)
                AddItemToAssetList(wnd.resources.GetGameString(i));

            // AddTexture reads cbxType.SelectedIndex, which here is still the combo state left
            // from before this rebuild.
            AddTexture();

            for (int i = 0; i < wnd.resources.SoundFileCount; i++)
                AddItemToAssetList(wnd.resources.GetSoundFile(i));

            for (int i = 0; i < wnd.resources.VideoFileCount; i++)
                AddItemToAssetList(wnd.resources.GetVideoFile(i));

            for (int i = 0; i < wnd.resources.VariableCount; i++)
                AddItemToAssetList(wnd.resources.GetVariable(i));

            for (int i = 0; i < wnd.resources.ListGameCount; i++)
                AddItemToAssetList(wnd.resources.GetListGame(i));

            for (int i = 0; i < wnd.resources.GFileCount; i++)
                AddItemToAssetList(wnd.resources.GetGFile(i));

            for (int i = 0; i < wnd.resources.MaterialCount; i++)
                AddItemToAssetList(wnd.resources.GetMaterial(i));

            types.Add("Font");
            types.Add("Language");
            types.Add("String");
            types.Add("Image");
            types.Add("Gradient");
            types.Add("SoundFile");
            types.Add("VideoFile");
            types.Add("Variable");
            types.Add("List");
            types.Add("File");
            types.Add("Material");
        }
        /// <summary>
        /// Adds the keyboard and mouse entries of every screen, skipping null slots in the screen
        /// list.
        /// </summary>
        private void AddInput(List<string> types)
        {
            foreach (ScreenGame scnobj in wnd.resources.GetScreenList())
            {
                if (scnobj != null)
                {
                    AddListToAssetList(wnd.resources.GetKeyboardList(scnobj.Index));
                    AddListToAssetList(wnd.resources.GetMouseList(scnobj.Index));
                }
            }

            types.Add("Keyboard");
            types.Add("Mouse");
        }
        /// <summary>
        /// Generic so that lists of any Asset subtype can be passed. Null lists are skipped, and
        /// items that are not Assets become null and are dropped by AddItemToAssetList.
        /// </summary>
        private void AddListToAssetList<T>(List<T> list)
        {
            if ((list) != null)
            {
                foreach (var item in (list))
                    AddItemToAssetList(item as Asset);
            }
        }
        /// <summary>
        /// Adds the UI controls of every non-null screen, category by category per screen. The
        /// combo names are added in a different order from the tiles.
        /// </summary>
        private void AddControl(List<string> types)
        {
            foreach (ScreenGame scnobj in wnd.resources.GetScreenList())
            {
                if (scnobj != null)
                {
                    AddListToAssetList(wnd.resources.GetTextList(scnobj.Index));
                    AddListToAssetList(wnd.resources.GetImageList(scnobj.Index));
                    AddListToAssetList(wnd.resources.GetProgressBarList(scnobj.Index));
                    AddListToAssetList(wnd.resources.GetJoystickButtonList(scnobj.Index));
                    AddListToAssetList(wnd.resources.GetSoundCtrlList(scnobj.Index));
                    AddListToAssetList(wnd.resources.GetButtonList(scnobj.Index));
                    AddListToAssetList(wnd.resources.GetViewBoxList(scnobj.Index));
                    AddListToAssetList(wnd.resources.GetTextBoxList(scnobj.Index));
                    AddListToAssetList(wnd.resources.GetListBoxList(scnobj.Index));
                    AddListToAssetList(wnd.resources.GetComboBoxList(scnobj.Index));
                    AddListToAssetList(wnd.resources.GetVideoCtrlList(scnobj.Index));
                    AddListToAssetList(wnd.resources.GetSliderList(scnobj.Index));
                }
            }

            types.Add("Text");
            types.Add("TextBox");
            types.Add("ListBox");
            types.Add("ComboBox");
            types.Add("VideoCtrl");
            types.Add("Image");
            types.Add("ProgressBar");
            types.Add("JoystickButton");
            types.Add("SoundCtrl");
            types.Add("Button");
            types.Add("ViewBox");
            types.Add("Slider");
        }
        /// <summary>
        /// Adds every object from every non-null level via Level.GetAllObjects, skipping null
        /// entries.
        /// </summary>
        private void AddObject(List<string> types)
        {
            foreach (Level level in wnd.resources.GetLevelsList())
            {
                if (level != null)
                {
                    List<Asset> objectlist = level.GetAllObjects();
                    foreach (var item in objectlist)
                    {
                        if (item != null)
                            AddItemToAssetList(item);
                    }

                }
            }

            types.Add("SoundBox");
            types.Add("ParticleSystem");
            types.Add("Billboard");
            types.Add("Elf");
            types.Add("Camera");
            types.Add("StaticMesh");
            types.Add("AnimateMesh");
            types.Add("Light");
            types.Add("Area");
            types.Add("Spline");
            types.Add("Aura");
            types.Add("SkyBox");
            types.Add("SkyDome");
            types.Add("Line");
            types.Add("Group");
            types.Add("Water");
            types.Add("Human");
            types.Add("PostProcess");
        }
        /// <summary>
        /// Adds screens, shaders, actions and levels; only the ResourceType.All view uses this
        /// group.
        /// </summary>
        private void AddOther(List<string> types)
        {
            for (int i = 0; i < wnd.resources.ScreenCount; i++)
                AddItemToAssetList(wnd.resources.GetScreen(i));

            for (int i = 0; i < wnd.resources.ShaderCount; i++)
                AddItemToAssetList(wnd.resources.GetShader(i));

            for (int i = 0; i < wnd.resources.ActionsCount; i++)
                AddItemToAssetList(wnd.resources.GetAction(i));

            foreach (Level objlvl in wnd.resources.GetLevelsList())
                AddItemToAssetList(objlvl);

            types.Add("Screen");
            types.Add("Level");
            types.Add("Shader");
            types.Add("Action");
        }

        /// <summary>
        /// Rebuilds the current view in place and then reselects newassets, if any are given.
        /// PreSceneIndex falls back to 0 when it exceeds the screen count (types strictly between
        /// 400 and 500) or the level count (500 to 699); for example, PreSceneIndex 5 with three
        /// screens becomes 0. Because dontcheck is true, SelectedIndex keeps its old value through
        /// the rebuild.
        /// </summary>
        public void RefreshList(List<Asset> newassets = null)
        {
            if ((int)CurrentType > 400 && (int)CurrentType < 500)
            {
                if (PreSceneIndex > wnd.resources.ScreenCount) PreSceneIndex = 0;
            }
            else if ((int)CurrentType > 400 && (int)CurrentType < 700)
            {
                if (PreSceneIndex > wnd.resources.LevelCount) PreSceneIndex = 0;
            }

            DisplayItems(CurrentType, PreSceneIndex, true);
            SelectByList(newassets);
        }
        /// <summary>
        /// Lets each tile refresh itself without rebuilding the panel, so the selection and filters
        /// stay as they are.
        /// </summary>
        public void RefreshChilds()
        {
            foreach (AssetButton item in wrpPanel.Children) item.Refresh();
        }
        /// <summary>
        /// Clears and refills the panel for one category. A call for the category already shown is
        /// ignored unless dontcheck is true. SceneIndex picks the screen or level whose items are
        /// listed; -1 means the one currently open in wnd.scene. Group categories mix several types
        /// and set Multiple; single categories clear it. The combo is always rebuilt, starting with
        /// "All".
        /// </summary>
        public void DisplayItems(ResourceType type, int SceneIndex, bool dontcheck = false)
        {
            if (wnd == null || wnd.resources == null) return;
            if (CurrentType == type && !dontcheck) return;
            PreSceneIndex = SceneIndex;
            CurrentType = type;
            SelectedButtons.Clear();
            wrpPanel.Children.Clear();
            if (!dontcheck) SelectedIndex = -1;
            List<string> types = new List<string> { "All" };
            switch (CurrentType)
            {
                case ResourceType.Primitive:
                    AddPrimitive(types);
                    // Setting ItemsSource to null first forces the combo to take up the new list.
                    // Setting SelectedIndex to 0 afterwards raises cbxType_SelectionChanged, which
                    // calls DisplayItemsBySelectedType.
                    cbxType.ItemsSource = null;
                    cbxType.ItemsSource = types;
                    cbxType.SelectedIndex = 0;
                    Multiple = true;
                    break;
                case ResourceType.Input:
                    AddInput(types);
                    cbxType.ItemsSource = null;
                    cbxType.ItemsSource = types;
                    cbxType.SelectedIndex = 0;
                    Multiple = true;
                    break;
                case ResourceType.Control:
                    AddControl(types);
                    cbxType.ItemsSource = null;
                    cbxType.ItemsSource = types;
                    cbxType.SelectedIndex = 0;
                    Multiple = true;
                    break;
                case ResourceType.Object:
                    AddObject(types);
                    cbxType.ItemsSource = null;
                    cbxType.ItemsSource = types;
                    cbxType.SelectedIndex = 0;
                    Multiple = true;
                    break;
                case ResourceType.All:
                    AddPrimitive(types);
                    AddInput(types);
                    AddControl(types);
                    AddObject(types);
                    AddOther(types);
                    cbxType.ItemsSource = null;
                    cbxType.ItemsSource = types;
                    cbxType.SelectedIndex = 0;
                    Multiple = true;
                    break;
                default:
                    Multiple = false;
                    switch (CurrentType)
                    {
                        case ResourceType.Font:
                            for (int i = 0; i < wnd.resources.FontCount; i++)
                                AddItemToAssetList(wnd.resources.GetFont(i));
                            break;
                        case ResourceType.Language:
                            for (int i = 0; i < wnd.resources.LanguageCount; i++)
                                AddItemToAssetList(wnd.resources.GetLanguage(i));
                            break;
                        case ResourceType.Material:
                            for (int i = 0; i < wnd.resources.MaterialCount; i++)
                                AddItemToAssetList(wnd.resources.GetMaterial(i));
                            break;
                        case ResourceType.GameString:
                            for (int i = 0; i < wnd.resources.GameStringCount; i++)
                                AddItemToAssetList(wnd.resources.GetGameString(i));
                            break;
                        // No tiles are added here. The combo reset below raises
                        // cbxType_SelectionChanged, and for Texture that handler fills the panel
                        // through DisplayItemsBySelectedType and AddTexture.
                        case ResourceType.Texture:
                            types.Add("Image");
                            types.Add("Gradient");

                            break;
                        case ResourceType.SoundFile:
                            for (int i = 0; i < wnd.resources.SoundFileCount; i++)
                                AddItemToAssetList(wnd.resources.GetSoundFile(i));
                            break;
                        case ResourceType.VideoFile:
                            for (int i = 0; i < wnd.resources.VideoFileCount; i++)
                                AddItemToAssetList(wnd.resources.GetVideoFile(i));
                            break;
                        case ResourceType.Variable:
                            for (int i = 0; i < wnd.resources.VariableCount; i++)
                                AddItemToAssetList(wnd.resources.GetVariable(i));
                            break;
                        case ResourceType.List:
                            for (int i = 0; i < wnd.resources.ListGameCount; i++)
                                AddItemToAssetList(wnd.resources.GetListGame(i));
                            break;
                        case ResourceType.GameFile:
                            for (int i = 0; i < wnd.resources.GFileCount; i++)
                                AddItemToAssetList(wnd.resources.GetGFile(i));
                            break;
                        case ResourceType.Shader:
                            for (int i = 0; i < wnd.resources.ShaderCount; i++)
                                AddItemToAssetList(wnd.resources.GetShader(i));
                            break;
                        case ResourceType.Action:
                            for (int i = 0; i < wnd.resources.ActionsCount; i++)
                                AddItemToAssetList(wnd.resources.GetAction(i));
                            break;
                        case ResourceType.Keyboard:
                            // Screen-scoped categories (keyboard, mouse, 2D timers and animations,
                            // UI controls) fall back to the open screen when SceneIndex is -1.
                            AddListToAssetList(wnd.resources.GetKeyboardList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentScreen()));
                            break;
                        case ResourceType.Mouse:
                            AddListToAssetList(wnd.resources.GetMouseList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentScreen()));
                            break;
                        case ResourceType.Timer2D:
                            AddListToAssetList(wnd.resources.GetTimer2DList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentScreen()));
                            break;
                        case ResourceType.Animate2D:
                            AddListToAssetList(wnd.resources.GetAnimate2DList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentScreen()));
                            break;
                        case ResourceType.Text:
                            AddListToAssetList(wnd.resources.GetTextList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentScreen()));
                            break;
                        case ResourceType.Image:
                            AddListToAssetList(wnd.resources.GetImageList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentScreen()));
                            break;
                        case ResourceType.ProgressBar:
                            AddListToAssetList(wnd.resources.GetProgressBarList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentScreen()));
                            break;
                        case ResourceType.Slider:
                            AddListToAssetList(wnd.resources.GetSliderList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentScreen()));
                            break;
                        case ResourceType.JoystickButton:
                            AddListToAssetList(wnd.resources.GetJoystickButtonList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentScreen()));
                            break;
                        case ResourceType.SoundCtrl:
                            AddListToAssetList(wnd.resources.GetSoundCtrlList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentScreen()));
                            break;
                        case ResourceType.Button:
                            AddListToAssetList(wnd.resources.GetButtonList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentScreen()));
                            break;
                        case ResourceType.ViewBox:
                            AddListToAssetList(wnd.resources.GetViewBoxList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentScreen()));
                            break;
                        case ResourceType.TextBox:
                            AddListToAssetList(wnd.resources.GetTextBoxList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentScreen()));
                            break;
                        case ResourceType.ListBox:
                            AddListToAssetList(wnd.resources.GetListBoxList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentScreen()));
                            break;
                        case ResourceType.ComboBox:
                            AddListToAssetList(wnd.resources.GetComboBoxList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentScreen()));
                            break;
                        case ResourceType.VideoCtrl:
                            AddListToAssetList(wnd.resources.GetVideoCtrlList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentScreen()));
                            break;
                        case ResourceType.Screen:
                            // Screens and levels are global lists, so SceneIndex plays no part for
                            // them.
                            AddListToAssetList(wnd.resources.GetScreenList());
                            break;
                        case ResourceType.SoundBox:
                            // Level-scoped categories (3D objects, animators, controllers, timers
                            // and the like) fall back to the open level when SceneIndex is -1.
                            AddListToAssetList(wnd.resources.GetSoundBoxList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.ParticleSystem:
                            AddListToAssetList(wnd.resources.GetParticleSystemList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.Billboard:
                            AddListToAssetList(wnd.resources.GetBillboardList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.Elf:
                            AddListToAssetList(wnd.resources.GetElfList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.Camera:
                            AddListToAssetList(wnd.resources.GetCameraList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.StaticMesh:
                            AddListToAssetList(wnd.resources.GetMeshList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.AnimateMesh:
                            AddListToAssetList(wnd.resources.GetAnimateMeshList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.Animator:
                            AddListToAssetList(wnd.resources.GetAnimateList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.Controller:
                            AddListToAssetList(wnd.resources.GetControllerList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.Timer:
                            AddListToAssetList(wnd.resources.GetTimerList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.Light:
                            AddListToAssetList(wnd.resources.GetLightList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.Area:
                            AddListToAssetList(wnd.resources.GetAreaList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.Spline:
                            AddListToAssetList(wnd.resources.GetSplineList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.Aura:
                            AddListToAssetList(wnd.resources.GetAuraList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.WheeledVehicle:
                            AddListToAssetList(wnd.resources.GetWheeledVehicleList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.SkyBox:
                            AddListToAssetList(wnd.resources.GetSkyBoxList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.SkyDome:
                            AddListToAssetList(wnd.resources.GetSkyDomeList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.Level:
                            AddListToAssetList(wnd.resources.GetLevelsList());
                            break;
                        case ResourceType.Line:
                            AddListToAssetList(wnd.resources.GetLineList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.Group:
                            AddListToAssetList(wnd.resources.GetGroupList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.Water:
                            AddListToAssetList(wnd.resources.GetWaterList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.Human:
                            AddListToAssetList(wnd.resources.GetHumanList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                        case ResourceType.PostProcess:
                            AddListToAssetList(wnd.resources.GetPostProcessList(SceneIndex != -1 ? SceneIndex : wnd.scene.GetCurrentLevel()));
                            break;
                    }

                    cbxType.ItemsSource = null;
                    cbxType.ItemsSource = types;
                    cbxType.SelectedIndex = 0;
                    break;
            }
        }
        /// <summary>
        /// Adds one tile per texture. Combo positions 0 and 1 leave the tiles visible and any other
        /// position collapses them. In the Texture view the combo holds "All", "Image", "Gradient",
        /// so choosing "Gradient" (index 2) hides every texture tile.
        /// </summary>
        private void AddTexture()
        {

            for (int i = 0; i < wnd.resources.TextureCount; i++)
            {
                if ((cbxType.SelectedIndex == 0) || (cbxType.SelectedIndex == 1))
                    AddItemToAssetList(wnd.resources.GetTexture(i));
                else
                    AddItemToAssetList(wnd.resources.GetTexture(i), Visibility.Collapsed);
            }
        }
        /// <summary>
        /// Runs on each type-combo change. Only the Texture view reacts: it is rebuilt so that
        /// AddTexture applies the new combo position. Other views ignore the combo.
        /// </summary>
        public void DisplayItemsBySelectedType()
        {
            switch (CurrentType)
            {
                case ResourceType.Texture:
                    wrpPanel.Children.Clear();
                    AddTexture();
                    break;
            }
        }
        /// <summary>
        /// First tile whose asset has this Index and SceneIndex, or null. Asset type is not
        /// compared, so in mixed lists the first match wins.
        /// </summary>
        private AssetButton FindButton(int idx, int sceneidx = -1)
        {
            return wrpPanel.Children.Cast<AssetButton>()
                                        .Where(item => (item.Tag as Asset).Index == idx && (item.Tag as Asset).SceneIndex == sceneidx)
                                        .FirstOrDefault();
        }
        /// <summary>
        /// Refreshes the tile of an edited asset. It applies only when the list shows that asset's
        /// own category, so group views are never updated here. The tile also becomes the sole
        /// selection unless it is already the primary one.
        /// </summary>
        public void UpdateItem(Asset asset)
        {
            if (CurrentType != asset.AssetType) return;
            AssetButton btn = FindButton(asset.Index, asset.SceneIndex);
            if (btn != null)
            {
                if (SelectedButtons.Count == 0 || SelectedButtons.First() != btn)
                {
                    SetSelectedButton(btn);
                    btn.Caption = asset.DisplayName;
                }
                else btn.Caption = asset.DisplayName;

                if (CurrentType == ResourceType.Texture)
                {
                    Texture txt = wnd.resources.GetTexture(asset.Index);
                    // Texture Type 0 takes its thumbnail from the file at FullPath, or a generic
                    // texture icon when no path is set. Any other Type uses the in-memory Image,
                    // stretched to fill, or a generic gradient icon when Image is null.
                    if (txt.Type == 0)
                    {
                        if (String.IsNullOrEmpty(txt.FullPath))
                            UpdateImage(btn, "..\\Image\\TextureDoc.png");
                        else
                            UpdateImage(btn, txt.FullPath, true);
                    }
                    else
                    {
                        if (txt.Image == null)
                            UpdateImage(btn, "..\\Image\\GradientDoc.png");
                        else
                        {
                            btn.StretchImage = Stretch.Fill;
                            btn.Image = txt.Image;
                        }
                    }
                }
                else if (asset is Material) btn.Blend = Utils.GetMaterialResultColor((asset as Material).material);
            }
        }
        public void AddNewItem(Asset asset)
        {
            AddItemToAssetList(asset);
        }
        /// <summary>
        /// With loadimg, the image is taken from the tile's Texture, but only when its width and
        /// height are both positive; otherwise the old image stays. Without loadimg, imgsrc is
        /// loaded as a relative URI. Any failure clears the tile image rather than throwing.
        /// </summary>
        private void UpdateImage(AssetButton btn, string imgsrc, bool loadimg = false)
        {
            try
            {
                btn.StretchImage = Stretch.Uniform;
                if (loadimg)
                {
                    Texture txt = btn.Tag as Texture;
                    if (txt.texture.width > 0 && txt.texture.height > 0)
                    {
                        btn.Image = txt.Image;
                    }
                }
                else
                    btn.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(imgsrc, UriKind.Relative));
            }
            catch
            {
                btn.Image = null;
            }
        }
        /// <summary>
        /// Both getters return the literal "None" when nothing is selected; neither returns null.
        /// </summary>
        public string GetSelectedDisplayName()
        {
            if (selectedobject != null)
                return selectedobject.DisplayName;
            else
                return "None";
        }
        public string GetSelectedName()
        {
            if (selectedobject != null) return selectedobject.Name; else return "None";
        }
        /// <summary>
        /// Image of the primary selected tile, or null if nothing is selected.
        /// </summary>
        public ImageSource GetImageSource()
        {
            if (SelectedButtons.Count > 0)
                return SelectedButtons.First().Image;
            else
                return null;
        }
        /// <summary>
        /// Builds one tile for obj; null is ignored. Icon loading failures are swallowed, so a bad
        /// icon path still gives a tile, only without an image. Textures with Type 1 are stretched
        /// to fill; everything else keeps its aspect ratio.
        /// </summary>
        private void AddItemToAssetList(Asset obj, Visibility visible = Visibility.Visible)
        {
            if (obj == null) return;
            AssetButton assetbtn = new AssetButton();
            try
            {
                assetbtn.StretchImage = Stretch.Uniform;
                if (obj is Texture)
                {
                    Texture texture = obj as Texture;
                    if (texture.Image == null)
                        assetbtn.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(texture.Icon, UriKind.Relative));
                    else
                    {
                        assetbtn.Image = texture.Image;
                        if (texture.Type == 1) assetbtn.StretchImage = Stretch.Fill;
                    }
                }
                else
                {
                    assetbtn.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(obj.Icon, UriKind.Relative));
                    if (obj is Material) assetbtn.Blend = Utils.GetMaterialResultColor((obj as Material).material);
                }
            }
            catch { }

            assetbtn.Caption = obj.DisplayName;
            assetbtn.Lock = obj.Lock;
            assetbtn.Tag = obj;
            // With a level filter active, an ObjectGame is visible only when its SceneIndex equals
            // LevelIndex, and the visible argument is ignored. Non-object tiles keep the default
            // visibility in that case.
            if (LevelIndex != -1)
            {
                if (obj is ObjectGame)
                {
                    ObjectGame objgm = obj as ObjectGame;
                    if (objgm.SceneIndex != LevelIndex) assetbtn.Visibility = Visibility.Collapsed;
                    else assetbtn.Visibility = Visibility.Visible;
                }
            }
            else assetbtn.Visibility = visible;
            // idx is the position the new tile will take. If that equals SelectedIndex and
            // something is selected, the new tile replaces the last selected entry and is drawn as
            // selected. For example, with SelectedIndex 3, the fourth tile added takes over that
            // selection slot.
            int idx = wrpPanel.Children.Count;
            if (SelectedIndex == idx && SelectedButtons.Count > 0)
            {
                SelectedButtons[SelectedButtons.Count - 1] = assetbtn;
                assetbtn.Background = Brushes.Gray;
            }
            else
                assetbtn.Background = Brushes.Transparent;

            wrpPanel.Children.Add(assetbtn);
        }
        /// <summary>
        /// Called when the selection changes elsewhere (idx is the asset Index, sidx its scene).
        /// The matching tile is selected and scrolled into view. If no tile matches, the list is
        /// rebuilt and no second lookup is made. Ignored while Editing or when idx is negative or
        /// the panel is empty.
        /// </summary>
        public void SelectionItemChanged(int idx, int sidx)
        {
            if (!Editing)
            {
                if (idx > -1)
                {
                    if (wrpPanel.Children.Count > 0)
                    {
                        var buttonswithIndex = from AssetButton btn in wrpPanel.Children where (btn.Tag as Asset).Index == idx && (btn.Tag as Asset).SceneIndex == sidx select btn;

                        AssetButton button = buttonswithIndex.FirstOrDefault();
                        if (button != null)
                        {
                            SetSelectedButton(button);
                            SelectedIndex = idx;
                            button.BringIntoView();
                        }
                        else
                            RefreshList();
                    }
                }
            }
        }
        /// <summary>
        /// Also raised when DisplayItems resets the combo. Clearing ItemsSource to null also fires
        /// this event, which is why that case is skipped.
        /// </summary>
        private void cbxType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbxType.ItemsSource != null)
                DisplayItemsBySelectedType();
        }


        /// <summary>
        /// Case-insensitive substring filter on DisplayName; empty text shows every tile. It sets
        /// visibility on every tile, so it replaces visibility set earlier by FilterObjects,
        /// LevelIndex or AddTexture. Skipped while Editing.
        /// </summary>
        private void Search()
        {
            try
            {

                if (wrpPanel != null)
                {
                    if (!Editing)
                    {

                        string txt = tbxSearch.Text.ToLower();

                        foreach (var item in wrpPanel.Children)
                        {
                            AssetButton assetbtn = item as AssetButton;
                            if (assetbtn != null)
                            {
                                if (assetbtn.Tag is Asset)
                                {
                                    Asset asset = assetbtn.Tag as Asset;
                                    if (asset.DisplayName.ToLower().Contains(txt))
                                        assetbtn.Visibility = Visibility.Visible;
                                    else
                                        assetbtn.Visibility = Visibility.Collapsed;
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {

                ErrorHandler.Handle(ex);

            }
        }
        private void TbxSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            Search();
        }
        /// <summary>
        /// Stores the level filter for later tiles and applies it now: ObjectGame tiles outside
        /// levelindex collapse and the rest show. Non-object tiles are not touched. The filter is
        /// stored even when Editing stops it being applied now.
        /// </summary>
        public void FilterObjects(int levelindex)
        {

            LevelIndex = levelindex;
            if (wrpPanel != null)
            {
                if (!Editing)
                {

                    foreach (var item in wrpPanel.Children)
                    {
                        AssetButton assetbtn = item as AssetButton;
                        if (assetbtn != null)
                        {
                            if (assetbtn.Tag is ObjectGame)
                            {
                                ObjectGame objgm = assetbtn.Tag as ObjectGame;
                                if (objgm.SceneIndex != levelindex)
                                    assetbtn.Visibility = Visibility.Collapsed;
                                else
                                    assetbtn.Visibility = Visibility.Visible;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Turns the selection into the (index, asset type) pairs the scene API expects, in
        /// selection order.
        /// </summary>
        private List<CA3D_OBJINDEX> GetSelectedObjects()
        {
            List<CA3D_OBJINDEX> objsarr = new List<CA3D_OBJINDEX>();
            foreach (AssetButton item in SelectedButtons)
            {
                if (item.Tag is Asset)
                    objsarr.Add(new CA3D_OBJINDEX((item.Tag as Asset).Index, (int)(item.Tag as Asset).AssetType));
            }
            return objsarr;
        }
        /// <summary>
        /// Only assets that implement IReferenceChecker are exposed to the export, reload, delete,
        /// copy and reference menu actions; other tiles are ignored by them.
        /// </summary>
        private Asset GetFirstSelectedAsset()
        {
            AssetButton item = SelectedButtons.FirstOrDefault();
            if (item != null && item.Tag is IReferenceChecker)
                return item.Tag as Asset;
            else
                return null;
        }
        private List<Asset> GetSelectedAssets()
        {
            List<Asset> assets = new List<Asset>();
            foreach (AssetButton item in SelectedButtons)
            {
                if (item.Tag is IReferenceChecker)
                    assets.Add(item.Tag as Asset);
            }
            return assets;
        }
        /// <summary>
        /// ReferenceChecker.Delete takes the selected assets, and any exception goes to
        /// ErrorHandler instead of reaching the UI. The tiles are not removed here.
        /// </summary>
        private void DeleteSelectedItems()
        {
            try
            {
                if (SelectedButtons.Count > 0)
                    ReferenceChecker.Delete(GetSelectedAssets(), true);
            }
            catch (Exception ex)
            {

                ErrorHandler.Handle(ex);

            }
        }
        private void CopySelectedItems()
        {

            try
            {
                if (SelectedButtons.Count > 0) App.MainWin.resources.CopyAssets(GetSelectedAssets());
            }
            catch (Exception ex)
            {

                ErrorHandler.Handle(ex);

            }
        }
        /// <summary>
        /// Pastes whatever the resource store holds from the last CopyAssets call; the current
        /// selection plays no part. The argument -1 is passed through unchanged.
        /// </summary>
        private void PasteSelectedItems()
        {

            try
            {
                App.MainWin.resources.PasteAssets(-1);

            }
            catch (Exception ex)
            {

                ErrorHandler.Handle(ex);

            }
        }
        #endregion

        #region Events

        /// <summary>
        /// The main window decides what to create for the category currently listed.
        /// </summary>
        private void MitAdd_Click(object sender, RoutedEventArgs e)
        {
            wnd.AddNewItemWithAddMenu(CurrentType);
        }
        private void MitEdit_Click(object sender, RoutedEventArgs e)
        {
            DisplaySelectedItem(false);
        }
        private void MitDelete_Click(object sender, RoutedEventArgs e)
        {
            DeleteSelectedItems();
        }
        /// <summary>
        /// Open and Open Folder are offered only for the four file-backed categories that
        /// MitOpen_Click and MitOpenFolder_Click handle. In mixed group views they stay hidden,
        /// even for such assets.
        /// </summary>
        private void MenAssets_Opened(object sender, RoutedEventArgs e)
        {
            switch (CurrentType)
            {
                case ResourceType.Font:
                case ResourceType.Texture:
                case ResourceType.SoundFile:
                case ResourceType.VideoFile:
                    mitOpen.Visibility = Visibility.Visible;
                    mitOpenFolder.Visibility = Visibility.Visible;
                    break;
                default:
                    mitOpen.Visibility = Visibility.Collapsed;
                    mitOpenFolder.Visibility = Visibility.Collapsed;
                    break;
            }

        }
        private void MitCopy_Click(object sender, RoutedEventArgs e)
        {
            CopySelectedItems();
        }
        private void MitPaste_Click(object sender, RoutedEventArgs e)
        {
            PasteSelectedItems();
        }
        /// <summary>
        /// Applies the search text again when the control is reloaded with text already typed, so
        /// tiles built meanwhile are filtered too.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrEmpty(tbxSearch.Text)) Search();
        }
        /// <summary>
        /// Opens the primary selected asset's file through Process.Start: FullPath for textures,
        /// sounds and videos, Address for fonts. Any failure, such as a missing path, is silently
        /// ignored.
        /// </summary>
        private void MitOpen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SelectedButtons.Count > 0)
                {
                    AssetButton item = SelectedButtons.First();
                    if (item.Tag is IReferenceChecker)
                    {
                        Asset asset = item.Tag as Asset;
                        if (asset != null)
                        {
                            if (asset.AssetType == ResourceType.Texture)
                                Process.Start(new ProcessStartInfo((asset as Texture).FullPath));
                            else if (asset.AssetType == ResourceType.SoundFile)
                                Process.Start(new ProcessStartInfo((asset as SoundFile).FullPath));
                            else if (asset.AssetType == ResourceType.VideoFile)
                                Process.Start(new ProcessStartInfo((asset as VideoFile).FullPath));
                            else if (asset.AssetType == ResourceType.Font)
                                Process.Start(new ProcessStartInfo((asset as Model.Font).Address));
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// In picker mode, Enter picks the first visible tile in panel order, that is the top match
        /// of the current search, just as a click would. Disabled assets produce the same warning.
        /// Editing is held true while SelectionChanged runs.
        /// </summary>
        private void TbxSearch_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && SelectionMode && wrpPanel.Children.Count > 0)
            {
                AssetButton first = null;
                foreach (var item in wrpPanel.Children)
                {
                    AssetButton btn = item as AssetButton;
                    if (btn != null && btn.Tag is Asset && btn.Visibility == Visibility.Visible)
                    {
                        first = btn;
                        break;
                    }
                }
                if (first != null)
                {
                    SetSelectedButton(first);
                    Editing = true;
                    Asset asset = first.Tag as Asset;
                    if (asset != null && asset.Disable)
                    {
                        NotifyCenter.ShowMainMessage("Msg_MustItemCompleted", MessageType.Warnning, 8000);
                    }
                    else
                    {
                        selectedobject = asset;
                        SelectionChanged?.Invoke(this, null);
                    }
                    Editing = false;
                }


            }
        }
        /// <summary>
        /// Keyboard shortcuts for the whole control: Ctrl+C, Ctrl+V and Ctrl+A. The Delete key is
        /// ignored while the search box has focus, so deleting text there does not delete assets.
        /// Handled keys are marked so they go no further.
        /// </summary>
        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Control)
            {
                if (e.Key == Key.C)
                {
                    CopySelectedItems();
                    e.Handled = true;
                }
                else if (e.Key == Key.V)
                {
                    PasteSelectedItems();
                    e.Handled = true;
                }
                else if (e.Key == Key.A)
                {
                    SelectAll();
                    e.Handled = true;
                }
            }
            else
            {
                if (e.Key == Key.Delete && !tbxSearch.IsKeyboardFocusWithin)
                {
                    DeleteSelectedItems();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Opens a non-modal window listing where the selected assets are referenced.
        /// </summary>
        private void MitFindAllReferences_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SelectedButtons != null && SelectedButtons.Count > 0)
                {
                    Windows.UsageFrm findusageform = new Windows.UsageFrm(GetSelectedAssets(), true);
                    findusageform.Show();
                }
            }
            catch (Exception ex)
            {

                ErrorHandler.Handle(ex);

            }
        }

        /// <summary>
        /// Same dispatch as MitOpen_Click, but the shell opens the containing directory of the path
        /// instead; failures are silently ignored.
        /// </summary>
        private void MitOpenFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SelectedButtons.Count > 0)
                {
                    AssetButton item = SelectedButtons.First();
                    if (item.Tag is IReferenceChecker)
                    {
                        Asset asset = item.Tag as Asset;
                        if (asset != null)
                        {
                            if (asset.AssetType == ResourceType.Texture)
                                Process.Start(new ProcessStartInfo(Path.GetDirectoryName((asset as Texture).FullPath)));
                            else if (asset.AssetType == ResourceType.SoundFile)
                                Process.Start(new ProcessStartInfo(Path.GetDirectoryName((asset as SoundFile).FullPath)));
                            else if (asset.AssetType == ResourceType.VideoFile)
                                Process.Start(new ProcessStartInfo(Path.GetDirectoryName((asset as Model.VideoFile).FullPath)));
                            else if (asset.AssetType == ResourceType.Font)
                                Process.Start(new ProcessStartInfo(Path.GetDirectoryName((asset as Model.Font).Address)));
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// These three actions act only on the first selected asset, and only if it implements
        /// IReferenceChecker; the actual work is done by CA3DFile.
        /// </summary>
        private void MitExportAsset_Click(object sender, RoutedEventArgs e)
        {
            Asset asset = GetFirstSelectedAsset();
            if (asset != null) CA3DFile.ExportAsset(asset);
        }

        private void MitReloadAsset_Click(object sender, RoutedEventArgs e)
        {
            Asset asset = GetFirstSelectedAsset();
            if (asset != null) CA3DFile.ReloadAsset(asset);
        }

        private void MitExportWAR_Click(object sender, RoutedEventArgs e)
        {
            Asset asset = GetFirstSelectedAsset();
            if (asset != null) CA3DFile.ExportWithAllReferences(asset);
        }
        #endregion


    }
}
