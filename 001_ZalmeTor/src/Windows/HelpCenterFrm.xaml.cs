/*
 * Shows the help window and closes it when Escape is pressed.
 */
using System.Windows.Input;

namespace ZalmeTor.Windows
{
    /// <summary>
    /// Interaction logic for HelpCenterFrm.xaml
    /// </summary>
    public partial class HelpCenterFrm
    {
        public HelpCenterFrm()
        {
            InitializeComponent();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close();
        }
    }
}
