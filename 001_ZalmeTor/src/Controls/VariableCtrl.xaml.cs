/*
 * Edits one Variable's name, type and value. The constructor fills the type combo from DataType,
 * selects the stored type, and UpdateValue shows the one editor that fits it (bool combo,
 * one-letter box, vector box or number box) loaded with the stored value. Each edit runs Update,
 * which reads the editor into a double and passes type, value and vector to the Variable. Handlers
 * check IsLoaded, so values set during construction are not saved back.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using ZalmeTor.Model;
using ZalmeTor.Source;
using CA3DCLR;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Lógica de interacción para VariableCtrl.xaml
    /// </summary>
    public partial class VariableCtrl : UserControl
    {
        private MainWindow wnd;
        private Variable variable;
        private void BtnPagingPrev_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.PreviousPropertiesPaging();
        }
        private void BtnPagingNext_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.NextPropertiesPaging();
        }
        public VariableCtrl(MainWindow mw, Variable var)
        {
            InitializeComponent();
            wnd = mw;
            variable = var;
            tbxName.Text = variable.Name;
            CA3D_VARIABLE cvar = variable.GetClass() as CA3D_VARIABLE;
            
            cbxType.ItemsSource = Utils.EnumToList<DataType>();
            cbxType.SelectedValue = cvar.type;
            UpdateValue();
            // A locked variable gets a read-only name, type and number box; the bool, letter and
            // vector editors stay enabled.
            if (variable.Lock)
            {
                tbxName.IsEnabled = false;
                cbxType.IsEnabled = false;
                nudValue.IsEnabled = false;
            }
        }
        /// <summary>
        /// Falls back to Integer when the combo has no selection, so Update and UpdateValue always
        /// get a type.
        /// </summary>
        DataType SelectedType
        {
            get
            {
                if (cbxType.SelectedValue != null)
                    return (DataType)cbxType.SelectedValue;
                return DataType.Integer;
            }
        }
        private void TbxName_NameChanged(object sender, TextChangedEventArgs e)
        {
            ReferenceChecker.RenameAsset(variable, tbxName.Text);
        }

        private void nudValue_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            // The IsLoaded check stops values set by the constructor from being saved back.
            if (this.IsLoaded)
                Update();
        }
        private void Update()
        {
            // Every type is saved as one double: Boolean as combo index 0 or 1, Letter as the
            // character code ('A' gives 65), and the rest as the number box value; the vector box
            // is passed for every type.
            double value = 0;
            if (SelectedType == DataType.Boolean)
                value = cbxBool.SelectedIndex;
            else if (SelectedType == DataType.Letter)
                value= tbxString.Text[0];
            else
                value = nudValue.Number;
            variable.Update(SelectedType, value, vbxVector.Vector4);
        }
        private void CbxType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.IsLoaded)
            {
                
                // UpdateValue runs first so the editor for the new type shows the stored value
                // converted to it before Update reads that editor; switching a stored 2.5 from
                // Decimal to Integer shows 2, which Update then saves with type Integer.
                UpdateValue();
                Update();
            }
        }
        private void UpdateValue()
        {
            if (variable != null)
            {
                if (SelectedType == DataType.Boolean)
                {
                    cbxBool.Visibility = Visibility.Visible;
                    nudValue.Visibility = Visibility.Hidden;
                    tbxString.Visibility = Visibility.Hidden;
                    vbxVector.Visibility = Visibility.Hidden;
                    // The stored value becomes the combo index: 0 is False, any other value is True.
                    cbxBool.SelectedIndex = variable.variable.value != 0 ? 1 : 0;
                }
                else if (SelectedType == DataType.Letter)
                {
                    cbxBool.Visibility = Visibility.Hidden;
                    nudValue.Visibility = Visibility.Hidden;
                    tbxString.Visibility = Visibility.Visible;
                    vbxVector.Visibility = Visibility.Hidden;
                    // The stored double is read back as a character code, so 65 shows as A.
                    tbxString.Text = ((char)variable.variable.value).ToString();
                }
                else if (SelectedType == DataType.Vector)
                {
                    cbxBool.Visibility = Visibility.Hidden;
                    nudValue.Visibility = Visibility.Hidden;
                    tbxString.Visibility = Visibility.Hidden;
                    vbxVector.Visibility = Visibility.Visible;
                    // With no stored vector, the box keeps whatever it already shows.
                    if (variable.variable.vector != null)
                        vbxVector.Vector4 = variable.variable.vector;
                }
                else
                {
                    cbxBool.Visibility = Visibility.Hidden;
                    nudValue.Visibility = Visibility.Visible;
                    tbxString.Visibility = Visibility.Hidden;
                    vbxVector.Visibility = Visibility.Hidden;
                    if (SelectedType == DataType.Decimal)
                    {
                        nudValue.Single = false;
                        nudValue.Number = variable.variable.value;
                    }
                    else
                    {
                        nudValue.Single = true;
                        // Whole-number types show the value cast to int, which drops the fraction,
                        // so a stored 3.7 shows as 3.
                        nudValue.Number = (int)variable.variable.value;
                    }
                }
            }
        }

        private void CbxBool_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.IsLoaded)
                Update();
        }

        /// <summary>
        /// An empty box is not saved, because Update reads its first letter.
        /// </summary>
        private void TbxString_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.IsLoaded && tbxString.Text.Length > 0)
                Update();
        }

        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
