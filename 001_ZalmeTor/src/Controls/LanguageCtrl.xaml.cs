/*
 * Lets the user edit one Model.Language asset: its key, which renames it through ReferenceChecker,
 * and its font. The constructor fills both fields and disables the panel for a locked language.
 */
using System.Windows;
using System.Windows.Controls;
using ZalmeTor.Source;
using ZalmeTor.Model;
using System;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Interaction logic for LanguageCtrl.xaml
    /// </summary>
    public partial class LanguageCtrl : UserControl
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

        private MainWindow wnd;
        private Model.Language language;

        #region LanguageCtrl

        public LanguageCtrl(MainWindow mw, Model.Language l)
        {
            // InitializeComponent must run first so tbxKey and cbxFont exist before they are
            // filled.
            InitializeComponent();
            wnd = mw;
            this.language = l;

            // GetClass runs before language.language.font is read on the line below.
            language.GetClass();

            tbxKey.Text = language.Name;

            // Runs before the control is loaded, so the IsLoaded guard in CbxFont_SelectionChanged
            // keeps this initial selection from calling Update.
            cbxFont.SelectedObject = wnd.resources.GetFont(language.language.font);

            this.IsEnabled = !language.Lock;
        }

        #endregion

        #region Controls

        private void tbxKey_TextChanged(object sender, TextChangedEventArgs e)
        {
            ReferenceChecker.RenameAsset(language, tbxKey.Text);
        }


        #endregion

        private void CbxFont_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only selections made after loading are written back, and the language keeps its
            // current Name.
            if (IsLoaded)
                language.Update(language.Name, cbxFont.SelectedObject.Index);
        }

        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
