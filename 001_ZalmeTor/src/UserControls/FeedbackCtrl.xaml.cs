/*
 * Collects a short feedback text and posts it to the web service as a string. BtnSend_Click resets
 * TryOnce and calls RegisterFeedback. That method sends when Settings.AppID is set, or else
 * registers system info and retries one time. After a successful reply, the callback clears and
 * disables the text box and the send button, which ends further submissions from this control.
 */
using ZalmeTor.Source;
using System.Net;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows;

namespace ZalmeTor.UserControls
{
    public partial class FeedbackCtrl : UserControl
    {
        bool TryOnce = true;
        public FeedbackCtrl()
        {
            InitializeComponent();
        }

        private void BtnDisplay_Click(object sender, RoutedEventArgs e)
        {
            // A disabled text box means feedback was already accepted, so the popup stays closed
            // and a warning is shown instead.
            if (tbxFeedback.IsEnabled)
                popMsgList.IsOpen = true;
            else
                NotifyCenter.ShowMainMessage("Msg_SubmitEverytime", MessageType.Warnning, 8000);
        }

        private void BtnSend_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TryOnce = true;
                if (!string.IsNullOrEmpty(tbxFeedback.Text))
                {
                    // Text of 200 characters or more is not sent, and the popup still closes
                    // below.
                    if (tbxFeedback.Text.Length < 200)
                        RegisterFeedback();
                }
                else
                    NotifyCenter.ShowMainMessage("Msg_FeedbackEmpty", MessageType.Warnning, 8000);
                popMsgList.IsOpen = false;
            }
            catch (System.Exception error)
            {
                ErrorHandler.Handle(error, true);
            }
        }

        public void RegisterFeedbackResponsed(NetworkRequest nreq)
        {
            RequestResponse response = nreq.Response as RequestResponse;
            if (response != null && response.Code == HttpStatusCode.OK)
            {
                // Disabling both controls here blocks further sends and switches BtnDisplay_Click
                // to its warning branch.
                tbxFeedback.Text = null;
                tbxFeedback.IsEnabled = false;
                btnSend.IsEnabled = false;
                popMsgList.IsOpen = false;
                NotifyCenter.ShowNotification("Notify_FeedbackSubmitted", "Msg_Feedback");
            }
            else
                NotifyCenter.ShowMainMessage("Msg_FeedbackFailed", MessageType.Error, 8000);
        }

        private void RegisterFeedback()
        {
            if(!string.IsNullOrEmpty( Settings.AppID))
                Network.RegisterRequest(new NetworkRequest(RegisterFeedbackResponsed,
                Network.CA3D_SERVICE_URL, Network.REGISTER_FEEDBACK,
                tbxFeedback.Text, NetworkRequestType.SendString));
            else 
            if(TryOnce)
            {
                // Cleared before the recursive call, so an AppID that is still empty ends the
                // chain after one retry.
                TryOnce = false;
                    App.MainWin.RegisterSystemInfo();
                    RegisterFeedback();
            }
        }

        static Regex regex = new Regex("^[A-Za-z0-9_.]+$");
        /// <summary>
        /// Uses the same filter as the account form: each typed chunk must be only ASCII letters,
        /// digits, underscore or dot.
        /// </summary>
        private void TbxFeedback_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if(!regex.IsMatch(e.Text))
            {
                e.Handled = true;
                NotifyCenter.ShowMainMessage("Msg_UseEnglish",MessageType.Warnning, DisplayTime.Short);
            }
        }
    }
}
