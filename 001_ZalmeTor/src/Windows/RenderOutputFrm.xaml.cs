/*
 * Shows the Render.png image from the application directory and lets the user save a copy of it
 * with Ctrl+S or the menu. Saving copies the file to the chosen path and then opens that copy.
 */
using ZalmeTor.Source;
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace ZalmeTor.Windows
{
    /// <summary>
    /// Interaction logic for RenderOutputFrm.xaml
    /// </summary>
    public partial class RenderOutputFrm
    {
        public RenderOutputFrm()
        {
            InitializeComponent();
            // A load failure goes to the error handler and the window still opens, just without an
            // image.
            try
            { imgOutput.Source = Utils.LoadBitmapImage(App.CurrentDirectory + "Render.png"); }
            catch (Exception ex) { ErrorHandler.Handle(ex); }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close();
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.S)
                SaveImage();
        }

        private void MnuSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SaveImage();
        }

        private void SaveImage()
        {
            try
            {
                var _saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                _saveFileDialog.Filter = "Image file (*.png)|*.png;";
                _saveFileDialog.DefaultExt = "png";
                _saveFileDialog.FileName = "Render";
                // Cancelling the dialog leaves without copying anything.
                if (_saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

                // If the render file is gone by now, nothing is copied and no message is shown.
                if (System.IO.File.Exists(App.CurrentDirectory + "Render.png"))
                {
                    // Passing true overwrites an existing file at the chosen path.
                    System.IO.File.Copy(App.CurrentDirectory + "Render.png", _saveFileDialog.FileName, true);
                    // The saved copy is opened with whatever program the shell associates with it.
                    Process.Start(new ProcessStartInfo(_saveFileDialog.FileName));
                }
            }
            catch (Exception ex) { ErrorHandler.Handle(ex); }
        }
    }
}
