/*
 * Edits a StringGame asset, which holds a name and a list of text entries, each tagged with a
 * language index. The constructor binds the list box to the asset's string list and sets the
 * language picker to language 0. The add, edit and delete buttons change the asset through its own
 * methods and then rebind the list. Selecting an entry copies its text and language back into the
 * editor, and a locked asset has renaming and the string list disabled.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using ZalmeTor.Source;
using ZalmeTor.Model;
using CA3DCLR;
using System.Linq;

namespace ZalmeTor.Controls {
    /// <summary>
    /// Lógica de interacción para GStringCtrl.xaml
    /// </summary>
    public partial class GStringCtrl : UserControl {
        private MainWindow wnd;
        StringGame gstring;
        /// <summary>
        /// Language 0, shown in the picker whenever no entry is selected.
        /// </summary>
        Language enlan;

        private void BtnPagingPrev_Click(object sender, RoutedEventArgs e) {
            App.MainWin.PreviousPropertiesPaging();
        }

        private void BtnPagingNext_Click(object sender, RoutedEventArgs e) {
            App.MainWin.NextPropertiesPaging();
        }

        public GStringCtrl(MainWindow mw, StringGame gs) {
            wnd = mw;
            gstring = gs;
            enlan = wnd.resources.GetLanguage(0);
            InitializeComponent();
            tbxName.Text = gs.Name;
            lbxString.ItemsSource = gstring.GetStringList();
            cbxLan.SelectedObject = enlan;

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            if (gstring.Lock) {
                tbxName.IsEnabled = false;
                expStrLst.IsEnabled = false;
                expStrLst.IsExpanded = false;
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e) {
            if (!cbxLan.IsNullOrEmpty) {
                // Carriage returns are stripped so stored text keeps only line-feed breaks; with
                // no language chosen, a warning is shown instead.
                string txt = tbxStr.Text.Replace("\r", "");
                gstring.AddGString(cbxLan.SelectedObject.Index, txt);
                // Clearing ItemsSource first makes the list box rebuild from the fresh list, even
                // if the same list object comes back.
                lbxString.ItemsSource = null;
                lbxString.ItemsSource = gstring.GetStringList(); ;
            }
            else
                NotifyCenter.ShowMainMessage("Msg_SelectLanguageAndFont", MessageType.Warnning, 8000);
        }

        private void btnEdi_Click(object sender, RoutedEventArgs e) {
            if (!cbxLan.IsNullOrEmpty && lbxString.SelectedIndex != -1) {
                string txt = tbxStr.Text.Replace("\r", "");
                // The list box position is passed as the entry index, so this relies on the list
                // keeping the asset's entry order.
                gstring.Update(lbxString.SelectedIndex, cbxLan.SelectedObject.Index, txt);
                lbxString.ItemsSource = null;
                lbxString.ItemsSource = gstring.GetStringList(); ;
            }
            else
                NotifyCenter.ShowMainMessage("Msg_SelectLanguageAndFont", MessageType.Warnning, 8000);
        }

        private void lbxString_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (lbxString.SelectedIndex != -1) {
                var ss = gstring.GetSubString(lbxString.SelectedIndex);
                tbxStr.Text = ss.gstring;
                // Looks up the language by the index stored with the entry, so the picker shows
                // that entry's own language.
                cbxLan.SelectedObject = wnd.resources.GetLanguage(ss.lidx);
            }
            else {
                tbxStr.Text = "";
                cbxLan.SelectedObject = enlan;
            }
        }

        private void TbxName_NameChanged(object sender, TextChangedEventArgs e) {
            // Each text change passes the current name to RenameAsset.
            ReferenceChecker.RenameAsset(gstring, tbxName.Text);
        }

        private void BtnDel_Click(object sender, RoutedEventArgs e) {
            if (lbxString.SelectedIndex > -1) {
                gstring.DeleteSubString(lbxString.SelectedIndex);
                lbxString.ItemsSource = null;
                lbxString.ItemsSource = gstring.GetStringList(); ;
            }
        }

        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e) {

        }
    }
}
