/*
 * Splash window that creates, initializes and shows the main window once its own content has
 * rendered. Its public method reports loading progress through text and a growing blur.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalmeTor.Source;

namespace ZalmeTor.Windows
{
    public partial class LoadingFrm : Window
    {
        public LoadingFrm()
        {
            InitializeComponent();
            // Keeps only the first three characters of the version string, and throws if the
            // string is shorter than three.
            tbkVersion.Text = App.Version.Substring(0, 3);
        }

        private async void Window_ContentRendered(object sender, System.EventArgs e)
        {
            // Assigned before MainWindow is built, so code that runs during InitializeAsync can
            // reach this window through App.
            App.LoadingWindow = this;
            App.MainWin = new MainWindow();
            await App.MainWin.InitializeAsync();
            App.MainWin.Show();
        }

        private void btnWb_Click(object sender, RoutedEventArgs e)
        {
            // Any exception from launching the browser is swallowed, so a failed launch has no
            // visible effect.
            try { System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("http://www.product-site.example")); }
            catch { }
        }

        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try { System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("http://www.product-site.example")); }
            catch { }
        }

        public void UpdateLoadingPercent(int percent)
        {
            // Blur grows linearly with progress, so 0 percent gives 0, 50 gives 35 and 100 gives
            // 70.
            var maxBlur = percent / 100d * 70;
            effImage.BlurRadius = maxBlur;
            effEvnebex.BlurRadius = maxBlur;
            effVersion.BlurRadius = maxBlur;
            tbkLoading.Text = $"{percent}% Loading ...";
            Utils.UpdateUI();
        }
    }
}
