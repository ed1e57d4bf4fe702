/*
 * Shows a shader's name in an editable box, renames the shader when that text changes, and passes
 * paging clicks to the application's main window.
 */
using System.Windows;
using System.Windows.Controls;
using ZalmeTor.Model;
using ZalmeTor.Source;
using ZalmeTor.UserControls;

namespace ZalmeTor.Controls
{
    public partial class CodePropCtrl : UserControl
    {
        private Shader shader;
        private MainWindow wnd;

        private void BtnPagingPrev_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.PreviousPropertiesPaging();
        }

        private void BtnPagingNext_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.NextPropertiesPaging();
        }

        public CodePropCtrl(MainWindow mw, Shader sh)
        {
            wnd = mw;
            shader = sh;
            InitializeComponent();
            // With a null shader the box keeps its markup text, and edits to it change nothing.
            if (shader != null)
                tbxName.Text = shader.Name;
        }

        private void TbxName_NameChanged(object sender, TextChangedEventArgs e)
        {
            // Setting the text in the constructor also raises this event, but the text then equals
            // the name, so nothing is renamed.
            if (shader != null && shader.Name != tbxName.Text)
            {
                // Runs while shader.Name still holds the old name.
                ReferenceChecker.RenameAsset(shader, tbxName.Text);
                shader.Name = tbxName.Text;
                wnd.Update(shader, true);
            }
        }

        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
