/*
 * A WPF panel that edits one sound asset: its name, its .ogg file path and its autoload flag. It
 * can also play and stop the sound. On Loaded it fills the fields, and if the asset has no address
 * yet it opens the file picker at once. Choosing a file remembers its folder for the next picker
 * and builds the asset name from the file name. Renames go through ReferenceChecker, both after
 * choosing a file and on every edit of the name box. Changes to the path and autoload flag are
 * written to the asset, followed by a call to its Update.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using ZalmeTor.Source;
using CA3DCLR;
using ZalmeTor.Model;

namespace ZalmeTor.Controls
{
    public partial class SoundFileCtrl : UserControl
    {
        MainWindow wnd;
        SoundFile soundfile;

        private void BtnPagingPrev_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.PreviousPropertiesPaging();
        }
        private void BtnPagingNext_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.NextPropertiesPaging();
        }
        /// <summary>
        /// Leaves soundfile null, so Loaded fills no fields.
        /// </summary>
        public SoundFileCtrl()
        {
            InitializeComponent();
        }
        public SoundFileCtrl(MainWindow mw, SoundFile sf)
        {
            wnd = mw;
            soundfile = sf;
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (soundfile != null)
            {
                tbxName.Text = soundfile.Name;
                chxALoad.IsChecked = soundfile.soundfile.autoload;
                tbxAddress.Text = soundfile.FullPath;
                // An empty or null address sends the user straight to the file picker.
                if (String.IsNullOrEmpty(soundfile.Address))
                    SelectSoundFile();
            }
        }
        private void btnBrows_Click(object sender, RoutedEventArgs e)
        {
            SelectSoundFile();
        }
        private void SelectSoundFile()
        {
            try
            {
                System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
                ofd.CheckFileExists = true;
                ofd.InitialDirectory = Settings.OpenSoundDirectory;
                ofd.Filter = "Sound files (*.ogg)|*.ogg";
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The next picker opens in this folder.
                    Settings.OpenSoundDirectory = Path.GetDirectoryName(ofd.FileName);
                    tbxAddress.Text = ofd.FileName;
                    // Adds "_SN" and the 1-based asset index to the file name. For example,
                    // rain.ogg on the asset at Index 2 gives "rain_SN3".
                    tbxName.Text = Path.GetFileNameWithoutExtension(ofd.FileName) + "_SN" + (soundfile.Index + 1);
                    ReferenceChecker.RenameAsset(soundfile, tbxName.Text);
                    UpdateSoundFile();
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex);
            }
        }
        /// <summary>
        /// Copies the checkbox state and the path from the text box into the asset, then calls
        /// Update to apply them.
        /// </summary>
        private void UpdateSoundFile()
        {
            soundfile.soundfile.autoload = chxALoad.IsChecked == true;
            soundfile.FullPath = tbxAddress.Text;
            soundfile.Update();
        }
        private void chxALoad_Click(object sender, RoutedEventArgs e)
        {
            soundfile.soundfile.autoload = chxALoad.IsChecked == true;
            UpdateSoundFile();
        }
        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            soundfile.Play();
        }

        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            soundfile.Stop();
        }
        private void TbxName_NameChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every change to the text, including each keystroke and any change made in
            // code.
            ReferenceChecker.RenameAsset(soundfile, tbxName.Text);
        }

        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
