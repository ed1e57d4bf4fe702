/*
 * Wraps a masked password field with an eye image that shows the password as plain text only while
 * the mouse button is held on it.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalmeTor.UserControls
{
    public partial class PasswordBox : UserControl
    {
        /// <summary>
        /// Reads and writes the masked field only, never the plain-text box.
        /// </summary>
        public string Text
        {
            get { return pbxPass.Password; }
            set { pbxPass.Password = value; }
        }

        public PasswordBox()
        {
            InitializeComponent();
        }

        private void imgEye_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            pbxPass.Visibility = System.Windows.Visibility.Collapsed;
            tbxPass.Visibility = System.Windows.Visibility.Visible;
            // Copied on each press so the revealed text matches the current password.
            tbxPass.Text = pbxPass.Password;
        }

        private void imgEye_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            pbxPass.Visibility = System.Windows.Visibility.Visible;
            tbxPass.Visibility = System.Windows.Visibility.Collapsed;
        }
    }
}
