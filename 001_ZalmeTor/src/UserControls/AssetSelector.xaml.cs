/*
 * Wraps an asset list (astAssets), shown in a popup or inline border, and keeps a compact view of
 * the current selection: name, tooltip, icon and a blend color. A selection can arrive through the
 * SelectedObject setter, the list's own SelectionChanged, the remove button, a clipboard paste, or
 * a scene pick callback registered on the main window. Each of these paths refreshes the view
 * through SetImageAndName and raises SelectionChanged. The list is filled for AssetsType once the
 * control has loaded, or on demand when the drop-down opens or RefreshList is called. Visibility
 * setters let the host choose between add, select and wide scene-select layouts.
 */
using ZalmeTor.Controls;
using ZalmeTor.Model;
using ZalmeTor.Source;
using CA3DCLR;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalmeTor.UserControls
{
    public partial class AssetSelector : UserControl
    {
        /// <summary>
        /// Raised by every selection path; the setter, remove and scene pick pass null args, while
        /// list-driven changes forward the list's sender and args.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// The SelectedObject setter overwrites this color, so a blend set before selecting is
        /// replaced.
        /// </summary>
        public System.Windows.Media.Color Blend
        {
            get { return scoBlendColor.Color; }
            set { scoBlendColor.Color = value; }
        }

        public Asset SelectedObject
        {
            get { return astAssets.SelectedObject; }
            set
            {
                // Null and index -1 both mean nothing selected; a placeholder Asset with type
                // None, name "None" and index -1 is stored instead of null, so later reads of
                // astAssets.SelectedObject are not null.
                if (value == null || value.Index == -1)
                {
                    Blend = System.Windows.Media.Colors.Transparent;
                    astAssets.SelectedObject = new Asset() { AssetType = ResourceType.None, Name = "None", Index = -1 };
                }
                else
                {
                    // Only materials get a tint, taken from the material's result color; the value
                    // is cast to Material because its type says Material.
                    if (value.AssetType == ResourceType.Material)
                        Blend = ZalmeTor.Source.Utils.GetMaterialResultColor(((value as Material)).material);
                    else
                        Blend = System.Windows.Media.Colors.Transparent;

                    // An empty list is first filled for the current assetstype with the value's
                    // SceneIndex before the selection is applied.
                    if(astAssets.ObjectCount==0)
                        astAssets.DisplayItems(assetstype, value.SceneIndex, true);
                    astAssets.SelectedObject = value;
                }
                // Runs for both branches so the name and icon already show the new selection when
                // listeners are notified.
                SetImageAndName();
                SelectionChanged?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Also reports -1 for the placeholder the setter stores on a null or empty selection.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                if (astAssets.SelectedObject != null)
                    return astAssets.SelectedObject.Index;
                else
                    return -1;
            }
        }

        /// <summary>
        /// Set in UserControl_Loaded; until then AssetsType only stores the type and the list is
        /// filled at load.
        /// </summary>
        bool loaded = false;
        ResourceType assetstype = ResourceType.None;
        public ResourceType AssetsType
        {
            get
            {
                return assetstype;
            }
            set
            {
                assetstype = value;
                // Uses the same -1 and false arguments as the load handler; RefreshList and
                // OpenDropDown pass true instead.
                if (loaded) astAssets.DisplayItems(value, -1, false);
            }
        }

        /// <summary>
        /// Write-only; true shows add and hides select, false the reverse, leaving the remove and
        /// scene buttons as they are.
        /// </summary>
        public bool IsAddButton
        {
            set
            {
                if (value)
                {
                    btnAdd.Visibility = System.Windows.Visibility.Visible;
                    btnSelect.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    btnAdd.Visibility = System.Windows.Visibility.Collapsed;
                    btnSelect.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// True hides all four regular buttons and shows only the wide scene-select button; false
        /// shows all four again, so both add and select become visible whatever IsAddButton set
        /// before.
        /// </summary>
        public bool IsWideSelectButton
        {
            set
            {
                if (value)
                {
                    btnAdd.Visibility = System.Windows.Visibility.Collapsed;
                    btnSelect.Visibility = System.Windows.Visibility.Collapsed;
                    btnRemove.Visibility = System.Windows.Visibility.Collapsed;
                    btnSelectInScene.Visibility = System.Windows.Visibility.Collapsed;
                    btnSelectInSceneWide.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    btnAdd.Visibility = System.Windows.Visibility.Visible;
                    btnSelect.Visibility = System.Windows.Visibility.Visible;
                    btnRemove.Visibility = System.Windows.Visibility.Visible;
                    btnSelectInScene.Visibility = System.Windows.Visibility.Visible;
                    btnSelectInSceneWide.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// The inline border and the drop-down button are shown one at a time, so the getter only
        /// needs the button's visibility.
        /// </summary>
        public bool DisplayAsDropDown
        {
            get{ return btnDropDown.Visibility == System.Windows.Visibility.Visible; }

            set
            {
                if (value)
                {
                    borBorder.Visibility = System.Windows.Visibility.Collapsed;
                    btnDropDown.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    borBorder.Visibility = System.Windows.Visibility.Visible;
                    btnDropDown.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        public System.Windows.Visibility DisplayEditButton
        {
            get { return btnEdit.Visibility; }
            set
            {
                btnEdit.Visibility = value;
            }
        }

        public System.Windows.Visibility DisplaySelectorButton
        {
            get { return btnSelectInScene.Visibility; }
            set
            {
                btnSelectInScene.Visibility = value;
            }
        }

        public System.Windows.Visibility DisplayRemoveButton
        {
            get { return btnRemove.Visibility; }
            set
            {
                btnRemove.Visibility = value;
            }
        }

        public void FilterObjects(int levelindex)
        {
            astAssets.FilterObjects(levelindex);
        }

        public void RefreshList()
        {
           astAssets.DisplayItems(assetstype, -1, true);
        }

        /// <summary>
        /// Empty means no selection, or the placeholder with index -1 and type None; an asset with
        /// a real type and index 0, as left by the remove button, counts as not empty.
        /// </summary>
        public bool IsNullOrEmpty
        {
            get
            {
                if(astAssets.SelectedObject!=null)
                    if(astAssets.SelectedObject.Index != -1 || astAssets.SelectedObject.AssetType!=ResourceType.None)
                        return false;

                return true;
            }
        }

        public AssetSelector()
        {
            InitializeComponent();
            astAssets.SelectionMode = true;
        }

        public void SelectDefault()
        {
            astAssets.SelectDefault();
            // The display is refreshed here, but this method raises no SelectionChanged of its
            // own.
            SetImageAndName();
        }

        /// <summary>
        /// The list is rebuilt before every opening, the current selection is written back into it,
        /// and the search gets focus once the popup is open.
        /// </summary>
        private void OpenDropDown()
        {
            astAssets.DisplayItems(assetstype, -1, true);
            astAssets.SelectedObject = SelectedObject;
            popAsset.IsOpen = true;
            astAssets.SearchFocus();
        }

        private void BtnSelect_Click(object sender, RoutedEventArgs e)
        {
            OpenDropDown();
        }

        private void AstAssets_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Closing first makes any pick from the list end the drop-down.
            popAsset.IsOpen = false;
            SetImageAndName();
            SelectionChanged?.Invoke(sender, e);
        }

        void SetImageAndName()
        {
            tbkObjName.Text = astAssets.GetSelectedDisplayName();
            btnSelect.ToolTip = tbkObjName.Text;
            imgObjIcon.Source = astAssets.GetImageSource();
            // When the list supplies no image, a relative NewItem.png is used as the icon.
            if (imgObjIcon.Source == null)
                imgObjIcon.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"..\Image\NewItem.png", System.UriKind.Relative));

        }

        public string GetSelectedName()
        {
            return astAssets.GetSelectedName();
        }

        public string GetSelectedDisplayName()
        {
            return astAssets.GetSelectedDisplayName();
        }

        public System.Windows.Media.ImageSource GetSelectedImage()
        {
            return imgObjIcon.Source;
        }

        /// <summary>
        /// Sound files are cleared to the full placeholder (type None, index -1); other types keep
        /// their type with name "None" and index 0, so afterwards SelectedIndex reads 0 and
        /// IsNullOrEmpty reads false.
        /// </summary>
        private void BtnRemove_Click(object sender, RoutedEventArgs e)
        {
            if(astAssets.SelectedObject!=null && astAssets.SelectedObject.AssetType== ResourceType.SoundFile)
                astAssets.SelectedObject = new Asset() { AssetType = ResourceType.None, Name = "None", Index = -1 };
            else
                if(astAssets.SelectedObject!=null)
                     astAssets.SelectedObject = new Asset() { AssetType = astAssets.SelectedObject.AssetType, Name = "None", Index = 0 };
                else
                     astAssets.SelectedObject = new Asset() { AssetType = ResourceType.None, Name = "None", Index = -1 };
                 

            SetImageAndName();

            SelectionChanged?.Invoke(sender, null);
        }

        /// <summary>
        /// Invoked through the main window's ObjectSelectorCallBack. The pick is taken only when
        /// res is true and the ObjectType equals assetstype compared as numbers, or when the
        /// selector accepts any Object; both scene toggles are reset either way.
        /// </summary>
        public void SelectObjectFromScene(bool res, int index, int level, ObjectType type)
        {
            if(res && (type==(ObjectType)assetstype || assetstype== ResourceType.Object))
            {
                // The object is looked up in the main window's resources by index, level and type.
                astAssets.SelectedObject = App.MainWin.resources.GetObject(new CA3D_COBJECT(index, level, (int)type));
                SetImageAndName();
                SelectionChanged?.Invoke(this, null);
            }
            btnSelectInScene.IsChecked = false;
            btnSelectInSceneWide.IsChecked = false;
        }

        private void MitEdit_Click(object sender, RoutedEventArgs e)
        {
             astAssets.DisplaySelectedItem(false);
        }

        private void BtnSelectInScene_Checked(object sender, RoutedEventArgs e)
        {
            // Checking registers this control's method as the main window's single scene-pick
            // callback, replacing any earlier one; unchecking clears it.
            App.MainWin.ObjectSelectorCallBack = new SceneCtrl.ObjectSelectorCallBack(SelectObjectFromScene);
        }

        private void BtnSelectInScene_Unchecked(object sender, RoutedEventArgs e)
        {
            App.MainWin.ObjectSelectorCallBack = null;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The flag is set before filling so later AssetsType changes refresh the list at once.
            loaded = true;
            if(AssetsType!= ResourceType.None)
                astAssets.DisplayItems(AssetsType, -1, false);
        }

        private void MitCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Stores the current selection under the "Asset" clipboard format; failures go to
                // ErrorHandler rather than up to WPF.
                Clipboard.SetData("Asset", SelectedObject); 
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, true);
            }
        }

        private void MitPaste_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                object obj = Clipboard.GetData("Asset");
                if(obj!=null && obj is Asset)
                {
                    Asset o = obj as Asset;

                    // A paste is accepted when types match, or a ControlGame goes into a Control
                    // selector or an ObjectGame into an Object selector; it runs through the
                    // SelectedObject setter so blend, view and event follow.
                    if (o.AssetType == assetstype || (o is ControlGame && assetstype == ResourceType.Control) || (o is ObjectGame && assetstype == ResourceType.Object))
                        SelectedObject = (Asset)obj;
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, true);
            }
        }

        private void UserControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A disabled selector is drawn at half opacity.
            Opacity = IsEnabled ? 1 : 0.5;
        }

        private void BtnDropDown_Click(object sender, RoutedEventArgs e)
        {
            OpenDropDown();
        }

        /// <summary>
        /// Public entry to the same list call the edit menu item makes.
        /// </summary>
        public void EditSelectedItem()
        {
            astAssets.DisplaySelectedItem(false);
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            EditSelectedItem();
        }
    }
}
