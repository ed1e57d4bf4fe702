/*
 * Edits one video asset in a WPF panel by showing its name and path on load and letting the user
 * pick a file through a Windows Forms open dialog. Choosing a file saves its folder in settings,
 * builds a name from the file name plus "_VD" and the one-based index, and renames the asset
 * through ReferenceChecker. It then writes the path back with Update. If the asset has no address
 * when the control loads, the dialog opens at once. The paging buttons hand off to the main
 * window.
 */
using CA3DCLR;
using ZalmeTor.Model;
using ZalmeTor.Source;
using ZalmeTor.UserControls;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Interaction logic for VideoFileCtrl.xaml
    /// </summary>
    public partial class VideoFileCtrl : UserControl
    {
        private MainWindow wnd;
        private VideoFile videofile;
        private void BtnPagingPrev_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.PreviousPropertiesPaging();
        }
        private void BtnPagingNext_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.NextPropertiesPaging();
        }
        public VideoFileCtrl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The fields are stored before the XAML is built; with the parameterless constructor,
        /// videofile stays null and Loaded fills in nothing.
        /// </summary>
        public VideoFileCtrl(MainWindow mw, VideoFile sf)
        {
            wnd = mw;
            videofile = sf;
            InitializeComponent();
        }
        #region Control Events

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (videofile != null)
            {
                this.tbxName.Text = videofile.Name;
                this.tbxAddress.Text = videofile.FullPath;
                if (string.IsNullOrEmpty(videofile.Address)) SelectVideoFile();
            }
        }
        private void btnBrows_Click(object sender, RoutedEventArgs e)
        {
            SelectVideoFile();
        }
        private void SelectVideoFile()
        {
            try
            {
                var fileDialog = new System.Windows.Forms.OpenFileDialog();
                fileDialog.CheckFileExists = true;
                fileDialog.InitialDirectory = Settings.OpenVideoDirectory; 
                fileDialog.Filter = "All Video Files|*.MP4;*.mp4;*.WEBM;*.webm;*.MPEG;*.mpeg;*.AVI;*.avi;*.MKV;*.mkv;|" +
                    "MP4|*.MP4;*.mp4|WEBM|*.WEBM;*.webm|MPEG|*.MPEG;*.mpeg|AVI|*.AVI;*.avi|MKV|*.MKV;*.mkv";
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Settings.OpenVideoDirectory = Path.GetDirectoryName(fileDialog.FileName);
                    this.tbxAddress.Text = fileDialog.FileName;
                    // For example, picking intro.mp4 for the asset at Index 2 gives the name
                    // "intro_VD3".
                    this.tbxName.Text = Path.GetFileNameWithoutExtension(fileDialog.FileName) + "_VD" + (videofile.Index + 1);
                    ReferenceChecker.RenameAsset(videofile, tbxName.Text);
                    UpdateVideoFile();
                }
            }
            catch (Exception ex)
            {
                // Errors from the dialog, the settings or the rename go to ErrorHandler instead of
                // propagating.
                ErrorHandler.Handle(ex, true);
            }
        }
        private void UpdateVideoFile()
        {
            // The path is read from the text box, so Update stores whatever it shows.
            videofile.FullPath = this.tbxAddress.Text;
            videofile.Update();
        }
        private void chxALoad_Click(object sender, RoutedEventArgs e)
        {
            UpdateVideoFile();
        }
        private void TbxName_NameChanged(object sender, TextChangedEventArgs e)
        {
            // This runs on every text change, so the asset is renamed on each keystroke.
            ReferenceChecker.RenameAsset(videofile, tbxName.Text);
        }
        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e)
        {
         
        }
        #endregion
    }
}
