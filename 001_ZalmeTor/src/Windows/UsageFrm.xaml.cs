/*
 * A dialog that lists assets in one grid. For the selected asset it shows that asset's usage
 * references in a second grid, along with its icon, name and usage count. Picking a usage opens
 * the referencing object in the main window's properties panel. Two buttons, hidden when onlyshow
 * is true, ask for confirmation and then call ReferenceChecker.SetDefaultAndDelete for the
 * selected asset or for the whole list. The grid shows the caller's own List object, so rows
 * removed here are removed from the caller's list too.
 */
using ZalmeTor.Model;
using ZalmeTor.Source;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Linq;


namespace ZalmeTor.Windows
{
    /// <summary>
    /// Interaction logic for UsageFrm.xaml
    /// </summary>
    public partial class UsageFrm : Window
    {
        /// <summary>
        /// This is the same list the caller passed in. It stays null when the parameterless
        /// constructor is used.
        /// </summary>
        List<Asset> Assets;
        public UsageFrm()
        {
            InitializeComponent();
        }
        public UsageFrm(List<Asset> assets,bool onlyshow = false)
        {
            InitializeComponent();

            Assets = assets;

            dgrDelete.ItemsSource = assets;
            // This selection happens before the window is loaded, so DgrDelete_SelectionChanged
            // skips it and Window_Loaded fills the details for the first asset instead.
            dgrDelete.SelectedIndex = 0;
            if (onlyshow)
            {
                btnUseDefault.Visibility = Visibility.Hidden;
                btnUseDefaultAll.Visibility = Visibility.Hidden;
                grpSelectedItems.Header = "Selected Items";
                tbkDescription.Text = "All refrences of selected items.";
            }
        }

        private void DgrDelete_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignored until the window has loaded, because Window_Loaded covers the initial
            // selection.
            if(IsLoaded)
                if (dgrDelete.SelectedItem != null)
                {
                    Asset DataGrid = dgrDelete.SelectedItem as Asset;
                    dgrUsage.ItemsSource = DataGrid.Usages;
                    // A null Usages list counts as 0, and the usage grid then shows no rows.
                    tbkTotal.Text = "Total Usage : " + (DataGrid.Usages == null ? 0 :DataGrid.Usages.Count);

                    imgIcon.Source = new BitmapImage(new Uri(DataGrid.Icon, UriKind.Relative));
                    tbkName.Text = DataGrid.DisplayName;
                }
        }

        private void DgrUsage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgrUsage.SelectedItem != null)
            {
                UsageReference item = dgrUsage.SelectedItem as UsageReference;
                // Opens the object that references the asset, not the asset itself.
                App.MainWin.ShowPanel(EditorPanel.Properties, item.Object, item.Object.AssetType);
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                this.Close();
        }
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BtnUseDefault_Click(object sender, RoutedEventArgs e)
        {
            if (dgrDelete.SelectedItem == null)
            {
                NotifyCenter.ShowInformation("Info_SelectInDeleteList");
                return;
            }
            if (NotifyCenter.ShowQuestion("Question_SureDeleteInList", "MessageBox_Question", MessageButton.YesNo) == MessageResult.Yes)
            {
                List<Asset> tmpAsset = new List<Asset>();
                tmpAsset.Add(dgrDelete.SelectedItem as Asset);

                // The single asset is wrapped in a one-item list so that the same routine serves
                // both single and bulk deletion.
                ReferenceChecker.SetDefaultAndDelete(tmpAsset, true);

                // A plain List does not notify WPF of removals. Both grids are therefore cleared
                // and the list is reassigned so the removed row disappears and the stale usages
                // are dropped.
                Assets.Remove(dgrDelete.SelectedItem as Asset);
                dgrUsage.ItemsSource = null;
                dgrDelete.ItemsSource = null;

                dgrDelete.ItemsSource = Assets;
            }
        }

        private void BtnUseDefaultAll_Click(object sender, RoutedEventArgs e)
        {
            if (NotifyCenter.ShowQuestion("Question_SureDeleteAllInList", "MessageBox_Question", MessageButton.YesNo) == MessageResult.Yes)
            {
                // The whole list is handled at once and the window closes, so the grids are not
                // refreshed.
                ReferenceChecker.SetDefaultAndDelete(Assets, true);
                this.Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Mirrors the SelectedIndex of 0 set in the constructor. An empty or null list leaves
            // the detail pane blank.
            if (Assets != null && Assets.Count > 0)
            {
                Asset DataGrid = Assets.First();
                dgrUsage.ItemsSource = DataGrid.Usages;
                tbkTotal.Text = "Total Usage : " + (DataGrid.Usages == null ? 0 : DataGrid.Usages.Count);

                imgIcon.Source = new BitmapImage(new Uri(DataGrid.Icon, UriKind.Relative));
                tbkName.Text = DataGrid.DisplayName;
            }
        }
    }
}
