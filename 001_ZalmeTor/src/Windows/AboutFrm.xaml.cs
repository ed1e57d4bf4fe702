/*
 * Shows the about window with the application version and a row of buttons that each open an
 * external page through the operating system shell. Releasing the left mouse button on the window
 * or pressing Escape closes it. Any exception from starting a link is caught and discarded, so
 * nothing is shown to the user when a link cannot be opened.
 */
using ZalmeTor.Source;
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace ZalmeTor.Windows
{
    /// <summary>
    /// Interaction logic for AboutFrm.xaml
    /// </summary>
    public partial class AboutFrm
    {
        public AboutFrm()
        {
            InitializeComponent();
            // The version label is set once at construction from App.Version, after
            // InitializeComponent has created tbkVersion.
            tbkVersion.Text = "Version : " + App.Version;
        }

        /// <summary>
        /// A left-button release on the window's surface is enough to dismiss it.
        /// </summary>
        private void Window_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close();
        }

        private void btnApa_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The address is handed to Process.Start so the shell picks the program that opens it;
            // the empty catch keeps a failed launch from reaching the user, and each button below
            // follows the same pattern with its own address.
            try { Process.Start(new ProcessStartInfo("https://www.aparat.com/examplestudio")); }
            catch { }
        }

        private void btnYou_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try { Process.Start(new ProcessStartInfo("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID")); }
            catch { }
        }

        private void btnTwi_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try { Process.Start(new ProcessStartInfo("https://www.twitter.com/examplestudio")); }
            catch { }
        }

        private void btnFac_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try { Process.Start(new ProcessStartInfo("https://www.facebook.com/examplestudio")); }
            catch { }
        }

        private void btnTel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try { Process.Start(new ProcessStartInfo("https://t.me/+EXAMPLE_INVITE")); }
            catch { }
        }

        private void btnIns_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try { Process.Start(new ProcessStartInfo("https://www.instagram.com/examplestudio")); }
            catch { }
        }

        private void btnWb_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try { Process.Start(new ProcessStartInfo("http://www.examplestudio.example")); }
            catch { }
        }
    }
}
