/*
 * Edits one FileGame: its name, extension, two paths with their check boxes, and which game
 * variables and lists it uses. The constructor copies the stored values into the controls and
 * splits each resource list into an available side and a selected side, using the numbers saved in
 * the FileGame. Add and delete steps move one item between the two sides and record the change in
 * the FileGame. Text and check box edits send all path settings back through Update once the
 * control has loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using ZalmeTor.Model;
using ZalmeTor.Source;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Lógica de interacción para FileCtrl.xaml
    /// </summary>
    public partial class FileCtrl : UserControl
    {
        private FileGame file;
        private MainWindow wnd;
        /// <summary>
        /// Variables not attached to the file, shown in lbxVar, while selvar holds the attached
        /// ones shown in lbxSelVar; each move takes an item out of one list and adds it to the
        /// other.
        /// </summary>
        private List<Variable> gamvar;
        private List<Variable> selvar;
        /// <summary>
        /// The same available and selected split for ListGame items, shown in lbxLis and lbxSelLst.
        /// </summary>
        private List<ListGame> gamlst;
        private List<ListGame> sellst;
        private void BtnPagingPrev_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.PreviousPropertiesPaging();
        }
        private void BtnPagingNext_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.NextPropertiesPaging();
        }
        public FileCtrl(MainWindow mw, FileGame gf)
        {
            wnd = mw;
            file = gf;
            InitializeComponent();
            tbxName.Text = file.file.finame;
            tbxExtention.Text = file.file.extent;
            chxCPathW.IsChecked = file.file.cpathw;
            chxCPathA.IsChecked = file.file.cpatha;
            tbxPathW.Text = file.file.pathwi;
            tbxPathA.Text = file.file.pathan;

            List<Variable> gvar = wnd.resources.GetVariableList();
            // ToList makes a separate copy, so removing selected items from gamvar leaves gvar
            // whole for the lookups by position below.
            gamvar = gvar.ToList();
            selvar = new List<Variable>();
            if (file.variables != null)
            {
                foreach (int e in file.variables)
                {
                    // Each stored number is used as a position in gvar, so it must be within its
                    // range; a stored 2 picks the third variable, which then moves from the
                    // available side to the selected side.
                    Variable Id = gvar[e];
                    gamvar.Remove(Id);
                    selvar.Add(Id);
                }
            }
            else
                file.variables = new List<int>();
            lbxVar.ItemsSource = gamvar;
            lbxSelVar.ItemsSource = selvar;

            List<ListGame> glgm = wnd.resources.GetListGameList();
            gamlst = glgm.ToList();
            sellst = new List<ListGame>();
            if (file.lists != null)
            {
                foreach (int i in file.lists)
                {
                    // As with variables, each stored number is a position in glgm.
                    ListGame Id = glgm[i];
                    gamlst.Remove(Id);
                    sellst.Add(Id);
                }
            }
            else
                file.lists = new List<int>();
            lbxLis.ItemsSource = gamlst;
            lbxSelLst.ItemsSource = sellst;
        }
        private void Update()
        {
            // TextChanged fires while the constructor sets tbxPathA and tbxPathW; the IsLoaded
            // check keeps those early events from writing back into the FileGame.
            if (this.IsLoaded)
                file.Update(file.Name, tbxExtention.Text, tbxPathA.Text, tbxPathW.Text, chxCPathA.IsChecked == true, chxCPathW.IsChecked == true);
        }
        private void TbxName_NameChanged(object sender, TextChangedEventArgs e)
        {
            // Update runs only when RenameAsset returns true.
            if (ReferenceChecker.RenameAsset(file, tbxName.Text))
                Update();
        }
        private void TbxPath_TextChanged(object sender, TextChangedEventArgs e)
        {
            Update();
        }
        private void ChxCPathW_Click(object sender, RoutedEventArgs e)
        {
            Update();
        }
        private void AddVariable()
        {
            if (lbxVar.SelectedItem != null)
            {
                Variable v = lbxVar.SelectedItem as Variable;
                // A plain List gives the ListBox no change notice, so both sources are cleared and
                // set again to make the boxes show the moved item.
                lbxSelVar.ItemsSource = null;
                lbxVar.ItemsSource = null;
                gamvar.Remove(v);
                selvar.Add(v);
                lbxVar.ItemsSource = gamvar;
                lbxSelVar.ItemsSource = selvar;
                // The FileGame records the variable by its Index.
                file.AddVariable(v.Index);
            }
        }
        private void DeleteVatriable()
        {
            if (lbxSelVar.SelectedItem != null)
            {
                Variable v = lbxSelVar.SelectedItem as Variable;
                // Removal from the FileGame uses the same Index that AddVariable recorded.
                file.DeleteVariable(v.Index);
                lbxSelVar.ItemsSource = null;
                lbxVar.ItemsSource = null;
                selvar.Remove(v);
                gamvar.Add(v);
                lbxVar.ItemsSource = gamvar;
                lbxSelVar.ItemsSource = selvar;
            }
        }
        private void AddList()
        {
            if (lbxLis.SelectedItem != null)
            {
                ListGame v = lbxLis.SelectedItem as ListGame;
                // The same steps as AddVariable, applied to lists.
                lbxSelLst.ItemsSource = null;
                lbxLis.ItemsSource = null;
                gamlst.Remove(v);
                sellst.Add(v);
                lbxLis.ItemsSource = gamlst;
                lbxSelLst.ItemsSource = sellst;
                file.AddList(v.Index);
            }
        }
        private void DeleteList()
        {
            if (lbxSelLst.SelectedItem != null)
            {
                ListGame v = lbxSelLst.SelectedItem as ListGame;
                // The same steps as DeleteVatriable, applied to lists.
                file.DeleteList(v.Index);
                lbxSelLst.ItemsSource = null;
                lbxLis.ItemsSource = null;
                sellst.Remove(v);
                gamlst.Add(v);
                lbxLis.ItemsSource = gamlst;
                lbxSelLst.ItemsSource = sellst;
            }
        }
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            AddVariable();
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            DeleteVatriable();
        }

        private void LbxVar_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            AddVariable();
        }

        private void LbxSelVar_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DeleteVatriable();
        }

        private void LbxLis_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            AddList();
        }

        private void BtnLstDelete_Click(object sender, RoutedEventArgs e)
        {
            DeleteList();
        }

        private void BtnLstAdd_Click(object sender, RoutedEventArgs e)
        {
            AddList();
        }

        private void LbxSelLst_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DeleteList();
        }

        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
