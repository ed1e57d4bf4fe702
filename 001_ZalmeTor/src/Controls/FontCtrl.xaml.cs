/*
 * Lets the user edit one Model.Font asset. The constructor stores the font and main window and
 * disables the whole panel for a locked font. On Loaded, the fields are filled from the CA3D_FONT
 * returned by GetClass. An unlocked font with no Address opens the file picker at once. Choosing a
 * file fills in the address, path and a generated name, then applies the settings; the Apply
 * button applies them again. UpdateFont passes the control values to font.Update only when the
 * file exists and a shader is selected.
 */
using System.Windows;
using System;
using System.Windows.Controls;
using System.IO;
using ZalmeTor.Source;
using ZalmeTor.Model;
using CA3DCLR;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Interaction logic for FontCtrl.xaml
    /// </summary>
    public partial class FontCtrl : UserControl
    {
        #region Events

        private void BtnPagingPrev_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.PreviousPropertiesPaging();
        }

        private void BtnPagingNext_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.NextPropertiesPaging();
        }

        #endregion

        #region Controls Events

        private Model.Font font;
        private MainWindow wnd;

        #region FontCtrl

        public FontCtrl(MainWindow mw, Model.Font fnt)
        {
            this.wnd = mw;
            this.font = fnt;
            InitializeComponent();

            // Runs after the font is stored, so a locked font's panel starts disabled before
            // Loaded fills it.
            this.IsEnabled = !font.Lock;
        }

        #endregion

        #region Controls

        private void btnBrows_Click(object sender, RoutedEventArgs e)
        {
            SelectFont();
        }

        private void SelectFont()
        {
            try
            {
                var dlg = new System.Windows.Forms.OpenFileDialog();
                dlg.CheckFileExists = true;
                dlg.InitialDirectory = Settings.OpenFontDirectory;
                dlg.Filter = "Font files (*.ttf)|*.ttf|All files (*.*)|*.*";
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Fonts that pass this check get preset values: chxLTR is unchecked, nudTSize
                    // is set to 1024 and nudSize to 50, before the address is stored.
                    bool support_rtl = Utils.CheckSupportRightToLeftFont(dlg.FileName);
                    if (support_rtl)
                    {
                        chxLTR.IsChecked = false;
                        nudTSize.Number = 1024;
                        nudSize.Number = 50;
                    }

                    tbxAddress.Text = dlg.FileName;
                    font.Address = tbxAddress.Text;
                    font.FileName = Path.GetFileName(dlg.FileName);
                    // FilePath keeps a trailing backslash, e.g. C:\Fonts\MyFont.ttf gives
                    // C:\Fonts\, and it is remembered as the next dialog's starting folder.
                    font.FilePath = Path.GetDirectoryName(tbxAddress.Text) + "\\";
                    Settings.OpenFontDirectory = font.FilePath;
                    // The generated name uses the one-based index, e.g. MyFont.ttf with Index 0
                    // becomes MyFont_FT1.
                    tbxName.Text = Path.GetFileNameWithoutExtension(dlg.FileName) + "_FT" + (font.Index + 1);
                    ReferenceChecker.RenameAsset(font, tbxName.Text);
                    // Applies at once, so picking a file with no shader selected only shows the
                    // shader warning.
                    UpdateFont();
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, true);
            }
        }

        private void TbxName_NameChanged(object sender, TextChangedEventArgs e)
        {
            ReferenceChecker.RenameAsset(font, tbxName.Text);
        }

        private void BtnApply_Click(object sender, RoutedEventArgs e)
        {
            UpdateFont();
        }

        private void UpdateFont()
        {

            try
            {
                // The file check comes before the shader check; either failure returns without
                // calling Update and leaves Disable unchanged.
                if(!File.Exists(font.Address))
                {
                    NotifyCenter.ShowMainMessage("Msg_FontNotFound", MessageType.Error, 8000);
                    return;
                }
                if (astShader.SelectedObject == null)
                {
                    NotifyCenter.ShowMainMessage("Msg_SelectShader", MessageType.Warnning, 8000);
                    return;
                }

                font.Update(
                    (float)nudSize.Number, 
                    (int)nudTSize.Number,
                    chxLTR?.IsChecked == true,
                    chxALoad.IsChecked == true,
                    astShader.SelectedObject.Index,
                    (float)nudTScale.Number);
                // Cleared only after Update returns without throwing.
                font.Disable = false;
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, true);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (font != null)
            {
                // Assumes GetClass returns a CA3D_FONT; the reads below use ft directly.
                CA3D_FONT ft = font.GetClass() as CA3D_FONT;

                tbxName.Text = font.Name;
                tbxAddress.Text = font.Address;

                nudSize.Number = ft.sizefo;
                nudTSize.Number = ft.sizete;
                nudTScale.Number = ft.scalef;
                chxLTR.IsChecked = ft.letori;
                chxALoad.IsChecked = ft.auload;

                // A negative sindex leaves the shader selector empty.
                astShader.SelectedObject = ft.sindex > -1 ? wnd.resources.GetShader(ft.sindex) : null;

                if (!font.Lock)
                {
                    if (string.IsNullOrEmpty(font.Address))
                        SelectFont();
                }
            }
        }

        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        #endregion

    }
}
