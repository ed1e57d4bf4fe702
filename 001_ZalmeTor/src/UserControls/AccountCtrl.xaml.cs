/*
 * Shows and edits the user's registration record in two popups and sends it to a web service. The
 * display button opens the info popup filled from Settings.User, or the register popup when there
 * is no user. The register button checks the form, builds a UserInfo and passes it to
 * RegisterUserInfo, which queues a network request. Its callback stores the user in Settings.User
 * and shows the initials. When Settings.AppID is empty, system info is registered first and the
 * send is retried one time, tracked by TryOnce.
 */
using ZalmeTor.Source;
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalmeTor.UserControls
{
    public partial class AccountCtrl : UserControl
    {
        /// <summary>
        /// Allows one retry after calling RegisterSystemInfo; it is set back to true on each submit
        /// that passes validation.
        /// </summary>
        bool TryOnce = true;
        public AccountCtrl()
        {
            InitializeComponent();
        }

        private void BtnDisplay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Settings.User == null)
                    popRegister.IsOpen = true;
                else
                {
                    tbkName.Text = Settings.User.Name;
                    tbkFamily.Text = Settings.User.Family;
                    tbkCountry.Text = Settings.User.Country;
                    tbkMobile.Text = Settings.User.Mobile;
                    tbkEmail.Text = Settings.User.Email;
                    popInfo.IsOpen = true;
                }
            }
            catch (Exception error)
            {
                ErrorHandler.Handle(error, true);
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            popRegister.IsOpen = false;
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Fills the register form from the stored user, so an edit resubmits the full record;
            // with no user, the form keeps whatever it already holds.
            if (Settings.User != null)
            {
                tbxName.Text = Settings.User.Name;
                tbxFamily.Text = Settings.User.Family;
                cbxCountry.Text = Settings.User.Country;
                tbxMobile.Number = Settings.User.Mobile;
                tbxEmail.Text = Settings.User.Email;
            }
            popInfo.IsOpen = false;
            popRegister.IsOpen = true;
        }

        public void OpenRegisterationForm()
        {
            popRegister.IsOpen = true;
            Utils.SetBackgroundColorAnimate(borRegBack);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Settings.User != null)
                    DisplayUserCover();
            }
            catch (Exception error)
            {
                ErrorHandler.Handle(error, true);
            }
        }

        /// <summary>
        /// Builds a two-letter badge from the first character of Name and of Family, for example
        /// Name "Ab" and Family "Cd" give "AC", then shows the account border.
        /// </summary>
        void DisplayUserCover()
        {
            tbkNameFamily.Text = Settings.User.Name.Substring(0, 1) + Settings.User.Family.Substring(0, 1);
            borAccount.Visibility = Visibility.Visible;
        }

        private void BtnRegister_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Mobile is the only optional field here; Country must be a selected list item,
                // since only SelectedItem is checked.
                if (string.IsNullOrEmpty(tbxEmail.Text) || string.IsNullOrEmpty(tbxFamily.Text) || string.IsNullOrEmpty(tbxName.Text) || cbxCountry.SelectedItem == null)
                {
                    NotifyCenter.ShowInformation("Info_CompleteFields", "MessageBox_Information");
                }
                else if (!Utils.EmailValidation(tbxEmail.Text))
                {
                    NotifyCenter.ShowInformation("Info_EmailIncorrect", "MessageBox_Information");
                }
                else
                {
                    TryOnce = true;
                        // Stays disabled until the response arrives; RegisterUserInfoResponsed
                        // enables it again whether the request succeeded or not.
                        btnRegister.IsEnabled = false;
                    var userInfo = new UserInfo()
                    {
                        Name = tbxName.Text,
                        Family = tbxFamily.Text,
                        Country = (cbxCountry.SelectedItem as ComboBoxItem).Content.ToString(),
                        Mobile = tbxMobile.Number,
                        Email = tbxEmail.Text
                    };

                    // The popup closes before the request is queued, so success or failure is
                    // reported only through NotifyCenter.
                    popRegister.IsOpen = false;
                    RegisterUserInfo(userInfo);
                }
            }
            catch (Exception error)
            {
                ErrorHandler.HandleCustomMessage(error, "Unknown error occured.");
            }
        }

        public void RegisterUserInfoResponsed(NetworkRequest nreq)
        {
            RequestResponse response = nreq.Response as RequestResponse;
            if (response != null && response.Code == HttpStatusCode.OK)
            {
                // The stored user is the object that was sent with the request, not data read from
                // the response.
                Settings.User = nreq.Object as UserInfo;
                DisplayUserCover();
                NotifyCenter.ShowNotification("Notify_RegistrationSubmitted", "MessageBox_Notification");
            }
            else
                NotifyCenter.ShowError("Error_Registration", "MessageBox_Error");
            btnRegister.IsEnabled = true;
        }

        void RegisterUserInfo(UserInfo user)
        {
            // With no AppID the request is not sent. TryOnce is cleared before the recursive call,
            // so recursion goes at most one level deep.
            if (!string.IsNullOrEmpty(Settings.AppID))
                Network.RegisterRequest(new NetworkRequest(RegisterUserInfoResponsed,
                Network.CA3D_SERVICE_URL, Network.REGISTER_USER, user, null, NetworkRequestType.SendJson));
            else
            if (TryOnce)
            {
                TryOnce = false;
                App.MainWin.RegisterSystemInfo();
                RegisterUserInfo(user);
            }
        }

        /// <summary>
        /// Each chunk of typed text must consist only of ASCII letters, digits, underscore or dot;
        /// for example "a" passes while "é" is rejected and a warning is shown.
        /// </summary>
        static Regex regex = new Regex("^[A-Za-z0-9_.]+$");
        private void TbxName_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!regex.IsMatch(e.Text))
            {
                e.Handled = true;
                NotifyCenter.ShowMainMessage("Msg_UseEnglish", MessageType.Warnning, DisplayTime.Short);
            }
        }
    }
}
