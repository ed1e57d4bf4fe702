/*
 * Edits one game screen. The constructor fills both effect combo boxes from the ScreenEffect
 * values. SetScreenObject then takes the screen's CA3D_SCREEN and loads it into the controls
 * through UpdateProperties. After that, each change handler calls UpdateScreen, which copies every
 * control back into that object, passes it to screen.Update and regenerates the scene XML.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CA3DCLR;
using System.Windows.Media;
using ZalmeTor.Model;
using ZalmeTor.Source;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Lógica de interacción para ScreenCtrl.xaml
    /// </summary>
    public partial class ScreenCtrl : UserControl
    {
        private MainWindow wnd;
        private bool loaded = false;

        public ScreenCtrl(MainWindow mw)
        {
            InitializeComponent();
            wnd = mw;
            // The combo boxes list ScreenEffect in order, so a selected position is stored
            // directly as entref or exitef.
            cbxScrEntEff.ItemsSource = Utils.EnumToList<ScreenEffect>();
            cbxScrExiEff.ItemsSource = Utils.EnumToList<ScreenEffect>();
        }

        private void BtnPagingPrev_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.PreviousPropertiesPaging();
        }

        private void BtnPagingNext_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.NextPropertiesPaging();
        }

        private ScreenGame screen;
        private CA3D_SCREEN scr;

        public ScreenCtrl SetScreenObject(ScreenGame s)
        {
            screen = s;
            scr = new CA3D_SCREEN();
            tbxName.Text = screen.Name;
            scr = screen.GetClass() as CA3D_SCREEN;
            UpdateProperties();
            // A locked screen disables the whole control, so no edits reach it.
            IsEnabled = !screen.Lock;
            return this;
        }

        public void UpdateProperties()
        {
            // Cleared while the controls are filled, so the change events this fires do not call
            // UpdateScreen with partly loaded values.
            loaded = false;
            chxScrEnable.IsChecked = scr.enable;
            chxScrGScree.IsChecked = scr.gscree;
            chxScrToback.IsChecked = scr.tuback;
            chxScrDaronc.IsChecked = scr.diacro;
            chxScrRenBac.IsChecked = scr.renbac;
            chxScrFitVer.IsChecked = scr.fitver;
            chxScrFitHor.IsChecked = scr.fithor;
            nudScrDATime.Number = scr.distim;
            nudScrEESped.Number = scr.enefsp;
            nudScrXESped.Number = scr.exefsp;
            nudScrTagval.Number = scr.tagscr;
            cbxScrEntEff.SelectedIndex = scr.entref;
            cbxScrExiEff.SelectedIndex = scr.exitef;
            cpkScrBakgnd.SelectedColor = Utils.GetColorByUInt((uint)scr.backco);
            // The background texture and the three actions are resolved from stored indices into
            // assets for the pickers.
            astBackgr.SelectedObject = wnd.resources.GetTexture(scr.backgr);
            astBacBtn.SelectedObject = wnd.resources.GetAction(scr.backbt);
            astDisAct.SelectedObject = wnd.resources.GetAction(scr.disact);
            astLoaAct.SelectedObject = wnd.resources.GetAction(scr.prepea);
            loaded = true;
        }
        
        /// <summary>
        /// Rewrites all screen fields from the controls on any change, not only the one that
        /// changed.
        /// </summary>
        private void UpdateScreen()
        {
            if (loaded)
            {
                scr.enable = (chxScrEnable.IsChecked == true);
                scr.gscree = (chxScrGScree.IsChecked == true);
                scr.tuback = (chxScrToback.IsChecked == true);
                scr.diacro = (chxScrDaronc.IsChecked == true);
                scr.renbac = (chxScrRenBac.IsChecked == true);
                scr.fitver = (chxScrFitVer.IsChecked == true);
                scr.fithor = (chxScrFitHor.IsChecked == true);
                scr.distim = (float)nudScrDATime.Number;
                scr.enefsp = (float)nudScrEESped.Number;
                scr.exefsp = (float)nudScrXESped.Number;
                scr.tagscr = (float)nudScrTagval.Number;
                scr.entref = cbxScrEntEff.SelectedIndex;
                scr.exitef = cbxScrExiEff.SelectedIndex;
                // The uint-to-int cast keeps the bits. For example, 0xFF000000 is stored as
                // -16777216 and turns back into 0xFF000000 when UpdateProperties casts it to uint.
                scr.backco = (int)Utils.GetUIntByColor((Color)cpkScrBakgnd.SelectedColor);
                scr.backbt = astBacBtn.SelectedObject.Index;
                scr.backgr = astBackgr.SelectedObject.Index;
                scr.disact = astDisAct.SelectedObject.Index;
                scr.prepea = astLoaAct.SelectedObject.Index;
                screen.Update(scr);
                // Runs after screen.Update so that the regenerated scene XML holds the new values.
                wnd.scene.UpdateXML();
            }
        }

        private void TbxName_NameChanged(object sender, TextChangedEventArgs e)
        {
            // Renames the screen through ReferenceChecker on every text change.
            ReferenceChecker.RenameAsset(screen, tbxName.Text);
        }

        private void NudX_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateScreen();
        }

        private void CbxXP_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateScreen();
        }

        private void ChxImgFit_Click(object sender, RoutedEventArgs e)
        {
            UpdateScreen();
        }

        private void AstDisAct_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateScreen();
        }

        private void CpkScrBakgnd_SelectedColorChanged(object sender, RoutedEventArgs e)
        {
            UpdateScreen();
        }

        private void NudScrTagval_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateScreen();
        }

        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
