/*
 * A WPF panel that shows and edits one game's settings. The constructor fills the shadow and
 * control combo boxes from their enum values and routes any failure to ErrorHandler. On Loaded,
 * the panel copies the game's stored values into its controls. After that, most edits go to the
 * game as soon as they happen. The name and full-screen flag are also written by Apply, and the
 * resolution is written only then. Every handler that writes to the game first checks IsLoaded, so
 * events raised before the control is loaded are ignored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalmeTor.Source;
using ZalmeTor.Model;

namespace ZalmeTor.Controls
{
    public partial class GameSettingsCtrl : UserControl
    {
        Game game;
        MainWindow wnd;
        public GameSettingsCtrl(MainWindow mw, Game g)
        {
            InitializeComponent();
            try
            {
                wnd = mw;
                game = g;
                cbxShadowOption.ItemsSource = Utils.EnumToList<ShadowOption>();
                cbxControlOption.ItemsSource = Utils.EnumToList<ControlOption>();
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex);
            }
        }
        /// <summary>
        /// Reads the stored values from game.gobject. Width and height are cast to int for the
        /// number boxes. The language and action combos are given the objects that wnd.resources
        /// looks up for the stored keys.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            tbxName.Text = game.Name;
            chx2DMode.IsChecked = game.gobject.vmode == 1; // ViewMode2D
            chxFullscreen.IsChecked = game.gobject.fullscreen;
            nudW.Number = (int)game.gobject.width;
            nudH.Number = (int)game.gobject.height;
            nudSpd.Number = game.gobject.speed;
            cbxShadowOption.SelectedValue = game.gobject.shaopt;
            cbxControlOption.SelectedValue = game.gobject.conopt;
            cbxLanguage.SelectedObject = wnd.resources.GetLanguage(game.gobject.language);
            cbxStartAction.SelectedObject = wnd.resources.GetAction(game.gobject.saction);
            cbxPauseAction.SelectedObject = wnd.resources.GetAction(game.gobject.paction);
        }
        /// <summary>
        /// Runs only from Apply. It sends the name and full-screen flag to the game, then sets the
        /// scene resolution. If the scene has a predefined size matching the width and height, that
        /// size is used. Otherwise a custom ResolutionSize is built with index 0, the label
        /// "Custom" and a text such as "1366 * 768" for a width of 1366 and a height of 768.
        /// </summary>
        void Update()
        {
            if (this.IsLoaded == false) return;
            ResolutionSize ss = wnd.scene.FindResolution((float)nudW.Number, (float)nudH.Number);
            game.Update(tbxName.Text, chxFullscreen.IsChecked == true);
            if (ss != null)
                wnd.scene.SetResolution(ss);
            else
                wnd.scene.SetResolution(new ResolutionSize(0, "Custom", ((int)nudW.Number).ToString() + " * " + ((int)nudH.Number).ToString(),
                   (float)nudW.Number, (float)nudH.Number, @"..\Image\LaptopResolution.png"));
        }
        /// <summary>
        /// Writes the name on every text change, not only on Apply, and then calls UpdateName.
        /// </summary>
        private void TbxName_NameChanged(object sender, TextChangedEventArgs e)
        {
            if (this.IsLoaded == false) return;
            game.Name = tbxName.Text;
            game.UpdateName();
        }

        private void nudFWidth_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
        }
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            Update();
        }
        private void nudW_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
        }
        private void nudH_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
        }
        private void NudSpd_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded == false) return;
            game.SetGameSpeed((float)nudSpd.Number);
        }
        private void CbxLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.IsLoaded == false) return;
            int i = cbxLanguage.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected. Otherwise the item's position in the
            // combo box is passed on as the language index.
            if (i == -1) return;
            game.SetCurrentLanguage(i);
        }
        private void CbxShadowOption_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.IsLoaded == false) return;
            // UpdateOptions takes both options together, so nothing is sent until each combo box
            // has a selection.
            if (cbxShadowOption.SelectedValue != null && cbxControlOption.SelectedValue != null)
                game.UpdateOptions((ShadowOption)cbxShadowOption.SelectedValue, (ControlOption)cbxControlOption.SelectedValue);
        }
        private void CbxStartAction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.IsLoaded == false) return;
            int i = cbxStartAction.SelectedIndex;
            // The selected position in the list is passed to the game as the start action index.
            if (i == -1) return;
            game.SetStartAction(i);
        }
        private void CbxPauseAction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.IsLoaded == false) return;
            int i = cbxPauseAction.SelectedIndex;
            // Same as the start action: the position in the list is the pause action index.
            if (i == -1) return;
            game.SetPauseAction(i);
        }

        private void Chx2DMode_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded == false) return;
            // A checked box selects the 2D view, and an unchecked box selects the perspective
            // view.
            wnd.SetViewMode(chx2DMode.IsChecked == true ? ViewMode.V2D : ViewMode.Perspective);
        }
        /// <summary>
        /// Sets the checkbox only and does not call SetViewMode. Setting IsChecked in code does not
        /// raise Click, so this cannot loop back into Chx2DMode_Click.
        /// </summary>
        public void Set2DMode(bool m2d)
        {
            chx2DMode.IsChecked = m2d;
        }
        private void BtnPagingPrev_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.PreviousPropertiesPaging();
        }
        private void BtnPagingNext_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.NextPropertiesPaging();
        }
        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
