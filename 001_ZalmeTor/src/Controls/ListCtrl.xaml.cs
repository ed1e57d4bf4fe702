/*
 * Edits the items of a list asset: the ListGame passed in is unwrapped to its CA3D_LIST, whose
 * items are CA3D_VARIABLE entries pairing a type code with a double value. The upper widgets
 * choose a fill type and value used when the list is grown to the count in nudCount, while the
 * item widgets edit, add or delete single entries selected in dgrItems. Every change to glst.items
 * is followed by glist.Update() and UpdateList(), which rebuilds the grid so row indices match
 * list indices. Each DataType value is carried as a double: Boolean as the combo index, Letter as
 * a character code, other types as the number itself.
 */
using ZalmeTor.Model;
using ZalmeTor.Source;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CA3DCLR;
using ZalmeTor.Windows;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Lógica de interacción para ListCtrl.xaml
    /// </summary>
    public partial class ListCtrl : UserControl
    {
        private MainWindow wnd;
        private ListGame glist;
        private CA3D_LIST glst;

        /// <summary>
        /// Set while a grid selection loads its item into the item widgets, so
        /// CbxItemType_SelectionChanged does not also react to the programmatic type change.
        /// </summary>
        bool Editing = false;

        #region MainPage

        private void BtnPagingPrev_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.PreviousPropertiesPaging();
        }

        private void BtnPagingNext_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.NextPropertiesPaging();
        }

        #endregion

        /// <summary>
        /// Falls back to Integer when nothing is selected; this property drives the fill-value
        /// widgets used by BtnUpdate_Click.
        /// </summary>
        private DataType SelectedType
        {
            get
            {
                if (cbxType.SelectedValue != null)
                    return (DataType)cbxType.SelectedValue;
                return DataType.Integer;
            }
        }

        private DataType SelectedItemType
        {
            get
            {
                if (cbxItemType.SelectedValue != null)
                    return (DataType)cbxItemType.SelectedValue;
                return DataType.Integer;
            }
        }

        public ListCtrl(MainWindow mw, ListGame lst)
        {
            InitializeComponent();
            wnd = mw;
            glist = lst;

            tbxName.Text = glist.Name;


            cbxType.ItemsSource = Utils.EnumToList<DataType>();
            cbxItemType.ItemsSource = Utils.EnumToList<DataType>();

            cbxType.SelectedValue = 7;

            glst = glist.GetClass() as CA3D_LIST;
            // Starts the count at the current length, so pressing update without changing it adds
            // or removes nothing.
            nudCount.Number = glst.items.Count;
            UpdateList();
        }

        #region Widgets

        private void TbxName_NameChanged(object sender, TextChangedEventArgs e)
        {
            ReferenceChecker.RenameAsset(glist, tbxName.Text);
        }

        private void CbxType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting ItemsSource and SelectedValue in the constructor fires this before the
            // control is loaded; the IsLoaded check skips UpdateValue then.
            if (IsLoaded)
                UpdateValue();
        }

        /// <summary>
        /// Shows only the widget matching the fill type; nudValue.Single is false only for Decimal.
        /// </summary>
        private void UpdateValue()
        {
            if (SelectedType == DataType.Boolean)
            {
                cbxBool.Visibility = Visibility.Visible;
                nudValue.Visibility = Visibility.Collapsed;
                tbxString.Visibility = Visibility.Collapsed;
            }
            else if (SelectedType == DataType.Letter)
            {
                cbxBool.Visibility = Visibility.Collapsed;
                nudValue.Visibility = Visibility.Collapsed;
                tbxString.Visibility = Visibility.Visible;
            }
            else
            {
                cbxBool.Visibility = Visibility.Collapsed;
                nudValue.Visibility = Visibility.Visible;
                tbxString.Visibility = Visibility.Collapsed;
                if (SelectedType == DataType.Decimal)
                    nudValue.Single = false;
                else
                    nudValue.Single = true;
            }
        }

        /// <summary>
        /// Inverse of GetItemValue: for Letter, 65 becomes "A"; for Boolean the value is used as
        /// the combo index; non-Decimal numbers are truncated, so 2.7 shows as 2.
        /// </summary>
        private void UpdateItemValue(double value)
        {
            if (SelectedItemType == DataType.Boolean)
                cbxItemBool.SelectedIndex = (int)value;
            else if (SelectedItemType == DataType.Letter)
                tbxItemString.Text = ((char)value).ToString();
            else
            {
                if (SelectedItemType == DataType.Decimal)
                    nudItemValue.Number = value;
                else
                    nudItemValue.Number = (int)value;
            }
        }

        private double GetValue()
        {
            double value = 0;
            if (SelectedType == DataType.Boolean)
                value = cbxBool.SelectedIndex;
            else if (SelectedType == DataType.Letter)
                value = tbxString.Text.Length > 0 ? tbxString.Text[0] : 0;
            else
                value = nudValue.Number;
            return value;
        }

        private double GetItemValue()
        {
            double value = 0;
            if (SelectedItemType == DataType.Boolean)
                value = cbxItemBool.SelectedIndex;
            else if (SelectedItemType == DataType.Letter)
                value = tbxItemString.Text.Length > 0 ? tbxItemString.Text[0] : 0;
            else
                value = nudItemValue.Number;
            return value;
        }

        #endregion

        #region Items

        private void UpdateList()
        {
            // Rebuilt from scratch each time so dgrItems row i is glst.items[i], which the edit
            // and delete handlers rely on.
            List<VariableItem> items = new List<VariableItem>();
            foreach (var item in glst.items)
                items.Add(new VariableItem((DataType)item.type, item.value));
            dgrItems.ItemsSource = items;
        }

        private void BtnUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Shrinking needs confirmation; growing and an unchanged count do not.
            if (nudCount.Number < glst.items.Count)
            {
                if(NotifyCenter.ShowWarning("Warning_ChangeListSize", "MessageBox_Warning", MessageButton.YesNo) != MessageResult.Yes)
                    return;
                if ((int)nudCount.Number > 0)
                    glst.items.RemoveRange((int)nudCount.Number, glst.items.Count - (int)nudCount.Number);
                else 
                    glst.items.RemoveRange(0, glst.items.Count);
            }
            else
            {
                var val = GetValue();

                // Appends copies of the same fill value, typed by cbxType, until the count is
                // reached; with an equal count the loop runs zero times.
                for (int i = glst.items.Count; i < (int)nudCount.Number; ++i)
                    glst.items.Add(new CA3D_VARIABLE((int)cbxType.SelectedValue, val));
            }
            glist.Update();
            UpdateList();
        }

        private void BtnItemEdit_Click(object sender, RoutedEventArgs e)
        {
            if (dgrItems.SelectedItem != null)
            {
                // Replaces the entry at the grid's selected index with the type and value from the
                // item widgets.
                glst.items[dgrItems.SelectedIndex] = new CA3D_VARIABLE((int)cbxItemType.SelectedValue, GetItemValue());
                glist.Update();
                UpdateList();
            }
        }

        private void BtnItemAdd_Click(object sender, RoutedEventArgs e)
        {
            // Appended at the end regardless of grid selection.
            glst.items.Add(new CA3D_VARIABLE((int)cbxItemType.SelectedValue, GetItemValue()));
            glist.Update();
            UpdateList();
        }

        private void BtnItemDelete_Click(object sender, RoutedEventArgs e)
        {
            if (dgrItems.SelectedItem != null)
            {
                glst.items.RemoveAt(dgrItems.SelectedIndex);
                glist.Update();
                UpdateList();
            }
        }

        private void UpdateItemType(DataType type)
        {
            if (type == DataType.Boolean)
            {
                cbxItemBool.Visibility = Visibility.Visible;
                nudItemValue.Visibility = Visibility.Collapsed;
                tbxItemString.Visibility = Visibility.Collapsed;
            }
            else if (type == DataType.Letter)
            {
                cbxItemBool.Visibility = Visibility.Collapsed;
                nudItemValue.Visibility = Visibility.Collapsed;
                tbxItemString.Visibility = Visibility.Visible;
            }
            else
            {
                cbxItemBool.Visibility = Visibility.Collapsed;
                nudItemValue.Visibility = Visibility.Visible;
                tbxItemString.Visibility = Visibility.Collapsed;
                if (type == DataType.Decimal)
                    nudItemValue.Single = false;
                else
                    nudItemValue.Single = true;
            }
        }

        private void CbxItemType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded && !Editing)
                UpdateItemType((DataType)cbxItemType.SelectedValue);
        }

        #endregion

        private void DgrItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgrItems.SelectedItem != null)
            {
                var item = dgrItems.SelectedItem as VariableItem;
                // The type combo is set from code here, so Editing keeps its handler from running;
                // UpdateItemType is then called directly before the value is loaded, so the right
                // widget receives it.
                Editing = true;
                cbxItemType.SelectedValue = (int)item.Type;
                UpdateItemType(item.Type);
                UpdateItemValue(item.Value);
                Editing = false;
            }
        }

        private void DgrItems_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers are 1-based: index 0 shows "1".
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();
        }

        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
