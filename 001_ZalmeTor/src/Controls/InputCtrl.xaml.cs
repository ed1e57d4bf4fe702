/*
 * Edits a keyboard or mouse input asset. SetInputObject checks the asset type, shows the matching
 * expander and copies the settings from the asset's native object into the controls. Later edits
 * go through Update, which writes the control values back into that native object, passes it to
 * the asset and then tells the main window. SetInputObject must run before any edit, since Update
 * relies on the fields it sets.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CA3DCLR;
using ZalmeTor.Model;
using ZalmeTor.Source;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Lógica de interacción para InputCtrl.xaml
    /// </summary>
    public partial class InputCtrl : UserControl
    {
        private MainWindow wnd;
        /// <summary>
        /// Native settings objects of the shown asset, taken from GetClass; only the one matching
        /// type is set.
        /// </summary>
        private CA3D_MOUSE mouobj;
        private CA3D_KEYBOARD keyobj;
        private MouseGame mouse;
        private KeyboardGame keyboard;
        /// <summary>
        /// Set by SetInputObject and used by Update and the name handler to pick the keyboard or
        /// mouse branch; any other asset type leaves both branches idle.
        /// </summary>
        private ResourceType type;
        private void BtnPagingPrev_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.PreviousPropertiesPaging();
        }
        private void BtnPagingNext_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.NextPropertiesPaging();
        }
        /// <summary>
        /// True while SetInputObject fills the controls, so change handlers that fire during
        /// filling do not write back.
        /// </summary>
        private bool load = false;
        public InputCtrl(MainWindow mw)
        {
            InitializeComponent();
            wnd = mw;
            cbxKey.ItemsSource = Utils.EnumToList<KeyName>();
            cbxMouseState.ItemsSource = Utils.EnumToList<MouseState>();
        }
        public InputCtrl SetInputObject(Asset iobj)
        {
            load = true;
            type = iobj.AssetType;
            if (iobj.AssetType == ResourceType.Keyboard)
            {
                expMouse.Visibility = Visibility.Hidden;
                expKeyboard.Visibility = Visibility.Visible;
                keyboard = iobj as KeyboardGame;
                tbxName.Text = keyboard.Name;
                // The key is stored as an int; Update reads it back by casting SelectedValue to
                // KeyName and then to int.
                cbxKey.SelectedValue = (int)keyboard.Key;
                keyobj = keyboard.GetClass() as CA3D_KEYBOARD;
                chxKeyRUA.IsChecked = keyobj.ruaact;
                // Each action field holds a number that resources.GetAction turns into an action
                // asset; Update stores the chosen asset's Index back into the same field.
                astActionUp.SelectedObject = wnd.resources.GetAction(keyobj.upacti);
                astActionDown.SelectedObject = wnd.resources.GetAction(keyobj.dowact);
                astActionPress.SelectedObject = wnd.resources.GetAction(keyobj.prsact);
            }
            else if (iobj.AssetType == ResourceType.Mouse)
            {
                expMouse.Visibility = Visibility.Visible;
                expKeyboard.Visibility = Visibility.Hidden;
                mouse = iobj as MouseGame;
                tbxName.Text = mouse.Name;
                mouobj = mouse.GetClass() as CA3D_MOUSE;
                cbxMouseState.SelectedValue = mouobj.mstate;
                astMouseAction.SelectedObject = wnd.resources.GetAction(mouobj.action);
            }
            load = false;
            return this;
        }
        private void Update()
        {
            if (!load)
            {
                if (type == ResourceType.Keyboard)
                {
                    keyobj.ruaact = chxKeyRUA.IsChecked == true;
                    keyobj.keycod = (int)(KeyName)cbxKey.SelectedValue;
                    keyobj.upacti = astActionUp.SelectedObject.Index;
                    keyobj.dowact = astActionDown.SelectedObject.Index;
                    keyobj.prsact = astActionPress.SelectedObject.Index;
                    // The asset gets the edited object first, then the main window is told about
                    // the changed asset.
                    keyboard.Update(keyobj);
                    wnd.Update(keyboard, true);
                }
                else if (type == ResourceType.Mouse)
                {
                    mouobj.mstate = (int)(MouseState)cbxMouseState.SelectedValue;
                    mouobj.action = astMouseAction.SelectedObject.Index;
                    mouse.Update(mouobj);
                    wnd.Update(mouse, true);
                }
            }
        }
        private void CbxKey_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Update();
        }
        private void AstActionUp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Update();
        }

        private void ChxKeyRUA_Click(object sender, RoutedEventArgs e)
        {
            Update();
        }

        private void TbxName_NameChanged(object sender, TextChangedEventArgs e)
        {
            // Renaming waits until loading ends and goes to whichever asset type is shown.
            if (!load)
            {
                if (type == ResourceType.Keyboard)
                    ReferenceChecker.RenameAsset(keyboard, tbxName.Text);
                else if (type == ResourceType.Mouse)
                    ReferenceChecker.RenameAsset(mouse, tbxName.Text);
            }
        }

        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
