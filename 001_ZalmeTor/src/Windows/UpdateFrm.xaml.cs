/*
 * Shows the running version and asks the update server for version.txt through Network;
 * VersionResponsed parses the reply and fills in the new version and its features. The update
 * button checks the download state and compares version codes. It then downloads a zip with
 * WebClient, and the progress handler updates the bar and the size labels. On completion, errors
 * are reported or Updater.exe is started elevated. Closing sets IsAborted and cancels the client,
 * so the completion handler does nothing afterwards.
 */
using ZalmeTor.Source;
using ZalmeTor.Windows;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Windows;

namespace ZalmeTor.Windows
{
    public partial class UpdateFrm : Window
    {
        /// <summary>
        /// Stays null until a non-empty entry is parsed; BtnUpdate_Click treats null as "no update
        /// found".
        /// </summary>
        private UpdateInfo UpdateInfo;
        private bool IsAborted = false;
        /// <summary>
        /// Blocks a second download; cleared on completion or when starting the download throws.
        /// </summary>
        private bool Downloading = false;
        /// <summary>
        /// Paths are built by plain concatenation, for example FilePath + "UpdateFile.zip", with no
        /// separator added.
        /// </summary>
        private string FilePath = App.CurrentDirectory;
        private WebClient Client;
        //===============================
        public UpdateFrm()
        {
            InitializeComponent();
            tbkCurVersion.Text = App.Version;
            // The request calls VersionResponsed when it completes.
            Network.RegisterRequest(new NetworkRequest(VersionResponsed, Network.CA3D_UPDATE_URL + "version.txt", NetworkRequestType.ReadFile));
        }
        public void VersionResponsed(NetworkRequest nreq)
        {
            // A null or empty response leaves UpdateInfo null.
            var s = nreq.Response?.ToString();
            if (!string.IsNullOrEmpty(s))
            {
                // The reply must be a JSON array. Only its first element is used, and an empty
                // array gives null through FirstOrDefault.
                List<UpdateInfo> infos = JsonConvert.DeserializeObject<List<UpdateInfo>>(s);
                UpdateInfo = infos.FirstOrDefault();
                //--------------------
                if (UpdateInfo != null)
                {
                    tbkNewVersion.Text = UpdateInfo.Version;
                    tbxFeatures.Text = UpdateInfo.Features;
                }
            }
        }
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void BtnUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Downloading) return;
                //-----------------
                if (UpdateInfo == null)
                {
                    NotifyCenter.ShowInformation("Info_CannotFindUpdate", "MessageBox_Information");
                    return;
                }
                //-----------------
                if (UpdateInfo.VersionCode <= App.VersionCode)
                {
                    NotifyCenter.ShowNotification("Notify_UpToDate", "MessageBox_Notification");
                    return;
                }
                //-----------------
                using (WebClient Client = this.Client = new WebClient())
                {
                    Client.DownloadProgressChanged += WebClientDownloadProgressChanged;
                    Client.DownloadFileCompleted += WebClientDownloadCompleted;
                    Downloading = true;
                    //-----------------
                    btnUpdate.IsEnabled = false;
                    // A VersionCode of 13 downloads "13.zip" from the update URL and saves it as
                    // UpdateFile.zip.
                    Client.DownloadFileAsync(new Uri(Network.CA3D_UPDATE_URL + UpdateInfo.VersionCode + ".zip"), FilePath + "UpdateFile.zip");
                }
            }
            catch(Exception ex)
            {
                // A synchronous failure restores the button and the flag so the user can retry.
                ErrorHandler.Handle(ex, true);
                Downloading = false;
                btnUpdate.IsEnabled = true;
            }
        }
        private void WebClientDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            prgProgress.Value = e.ProgressPercentage;
            tbkPercent.Text = e.ProgressPercentage + "%";
            // 5242880 bytes / 1024 / 1024 formats with N2 as "5.00 MB".
            tbkTotal.Text = "Size : " + ((double)(e.TotalBytesToReceive) / 1024.0 / 1024.0).ToString("N2") + " MB";
            tbkReceived.Text = "Received : " + ((double)(e.BytesReceived) / 1024.0 / 1024.0).ToString("N2") + " MB";
        }
        private void WebClientDownloadCompleted(object sender, AsyncCompletedEventArgs args)
        {
            try
            {
                // Cancellation from Window_Closing also raises this event; IsAborted keeps the
                // closed window's UI and messages untouched.
                if (!IsAborted)
                {
                    Downloading = false;
                    btnUpdate.IsEnabled = true;
                    if (args.Error != null)
                    {
                        // This one HResult value shows a fixed message id; any other error shows
                        // its raw message.
                        if (args.Error.HResult == -2146233079)
                            NotifyCenter.ShowError("Error_InternetConnection", "MessageBox_Error");
                        else
                            NotifyCenter.ShowError(args.Error.Message, "MessageBox_Error");
                    }
                    else
                    if (args.Cancelled)
                        NotifyCenter.ShowError("Error_DownloadCancel", "MessageBox_Error");
                    else
                    {
                        NotifyCenter.ShowNotification("Notify_DownloadCompleted", "Msg_Update");
                        // Runs only after a download that ends with no error and no cancellation.
                        Utils.ExecuteAsAdmin(App.CurrentDirectory + "Updater.exe");
                    }
                }
            }
            catch(Exception ex)
            {
                ErrorHandler.Handle(ex, true);
            }
        }
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // The flag is set before cancelling so the completion event raised by the cancellation
            // is ignored.
            IsAborted = true;
            Client?.CancelAsync();
        }
    }
}
