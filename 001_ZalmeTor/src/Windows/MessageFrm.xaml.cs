/*
 * A modal message box driven by the static Show helpers. Show builds a window and sets its title
 * and text. It picks the visible and default buttons from a MessageButton, and picks an icon image
 * and system sound from a MessageIcon. It then blocks in ShowDialog. Each button handler stores a
 * MessageResult in Result and closes through StartClosing, and Show returns that value once the
 * dialog ends. Because Result starts as Cancel, closing with Escape or the window frame yields
 * Cancel. A language selection change replaces the title and text with NotifyCenter's last
 * message.
 */
using ZalmeTor.Source;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace ZalmeTor.Windows
{
    /// <summary>
    /// Interaction logic for MessageFrm.xaml
    /// </summary>
    public partial class MessageFrm : Window
    {
        /// <summary>
        /// Guards StartClosing so that a later click or Escape, once closing has begun, does not
        /// call Close again.
        /// </summary>
        bool IsClosing = false;
        /// <summary>
        /// The answer returned when no button sets one, for example after Escape or the close box.
        /// </summary>
        MessageResult Result = MessageResult.Cancel;

        public MessageFrm()
        {
            InitializeComponent();
            IsClosing = false;
            // Bindings in the window's XAML resolve against App.LangDir.
            DataContext = App.LangDir;
        }

        void StartClosing()
        {
            if (!IsClosing)
            {
                IsClosing = true;
                this.Close();
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                StartClosing();
        }

        #region Static Usages

        /// <summary>
        /// The default button set is YesNo, so the result is Yes or No, or Cancel if the window is
        /// closed another way.
        /// </summary>
        public static MessageResult ShowQuestion(string question, string title = "Question", MessageButton button = MessageButton.YesNo)
        {
            return Show(question, title, button, MessageIcon.Question);
        }

        /// <summary>
        /// The error, notification and info wrappers show only OK, so they can return only OK or
        /// Cancel.
        /// </summary>
        public static MessageResult ShowError(string error, string title = "Error")
        {
            return Show(error, title, MessageButton.OK, MessageIcon.Error);
        }

        public static MessageResult ShowWarning(string warning, string title = "Warning", MessageButton button = MessageButton.OK)
        {
            return Show(warning, title, button, MessageIcon.Warning);
        }

        public static MessageResult ShowNotification(string notify, string title = "Notification")
        {
            return Show(notify, title, MessageButton.OK, MessageIcon.Notification);
        }

        public static MessageResult ShowInfo(string info, string title = "Information")
        {
            return Show(info, title, MessageButton.OK, MessageIcon.Information);
        }

        /// <summary>
        /// With all defaults this shows an OK-only error box. The call blocks until the dialog
        /// closes.
        /// </summary>
        public static MessageResult Show(string text, string title = "Error", MessageButton btn = MessageButton.OK, MessageIcon icon = MessageIcon.Error)
        {
            MessageFrm frm = new MessageFrm();

            frm.Title = title;
            frm.tbkDesc.Text = text;

            // Each case sets every button's Visibility explicitly and marks one as IsDefault so
            // that Enter presses it. A value matching no case leaves the buttons as the XAML
            // defines them.
            switch (btn)
            {
                case MessageButton.OK:
                    frm.btnOK.IsDefault = true;
                    frm.btnOK.Visibility = Visibility.Visible;
                    frm.btnNo.Visibility = Visibility.Hidden;
                    frm.btnYes.Visibility = Visibility.Hidden;
                    frm.btnCancel.Visibility = Visibility.Hidden;
                    break;
                case MessageButton.YesNo:
                    frm.btnYes.IsDefault = true;
                    frm.btnNo.Visibility = Visibility.Visible;
                    frm.btnYes.Visibility = Visibility.Visible;
                    frm.btnOK.Visibility = Visibility.Hidden;
                    frm.btnCancel.Visibility = Visibility.Hidden;
                    break;
                // With Cancel alone, the result is Cancel whether the button is pressed or the
                // window is simply closed.
                case MessageButton.Cancel:
                    frm.btnCancel.IsDefault = true;
                    frm.btnCancel.Visibility = Visibility.Visible;
                    frm.btnOK.Visibility = Visibility.Hidden;
                    frm.btnNo.Visibility = Visibility.Hidden;
                    frm.btnYes.Visibility = Visibility.Hidden;
                    break;
                case MessageButton.OKCancel:
                    frm.btnOK.IsDefault = true;
                    frm.btnOK.Visibility = Visibility.Visible;
                    frm.btnCancel.Visibility = Visibility.Visible;
                    frm.btnNo.Visibility = Visibility.Hidden;
                    frm.btnYes.Visibility = Visibility.Hidden;
                    break;
                case MessageButton.YesNoCancel:
                    frm.btnYes.IsDefault = true;
                    frm.btnNo.Visibility = Visibility.Visible;
                    frm.btnYes.Visibility = Visibility.Visible;
                    frm.btnCancel.Visibility = Visibility.Visible;
                    frm.btnOK.Visibility = Visibility.Hidden;
                    break;
            }

            // Each icon is paired with a system sound. None hides the image but still beeps, and
            // the others load a relative image path.
            switch (icon)
            {
                case MessageIcon.None:
                    frm.imgIcon.Visibility = Visibility.Hidden;
                    System.Media.SystemSounds.Beep.Play();
                    break;
                case MessageIcon.Error:
                    frm.imgIcon.Visibility = Visibility.Visible;
                    frm.imgIcon.Source = new BitmapImage(new Uri(@"..\Image\Error.png", UriKind.Relative));
                    System.Media.SystemSounds.Hand.Play();
                    break;
                case MessageIcon.Warning:
                    frm.imgIcon.Visibility = Visibility.Visible;
                    frm.imgIcon.Source = new BitmapImage(new Uri(@"..\Image\Warning.png", UriKind.Relative));
                    System.Media.SystemSounds.Asterisk.Play();
                    break;
                case MessageIcon.Notification:
                    frm.imgIcon.Visibility = Visibility.Visible;
                    frm.imgIcon.Source = new BitmapImage(new Uri(@"..\Image\NotificationMsg.png", UriKind.Relative));
                    System.Media.SystemSounds.Beep.Play();
                    break;
                case MessageIcon.Information:
                    frm.imgIcon.Visibility = Visibility.Visible;
                    frm.imgIcon.Source = new BitmapImage(new Uri(@"..\Image\Information.png", UriKind.Relative));
                    System.Media.SystemSounds.Beep.Play();
                    break;
                case MessageIcon.Question:
                    frm.imgIcon.Visibility = Visibility.Visible;
                    frm.imgIcon.Source = new BitmapImage(new Uri(@"..\Image\Question.png", UriKind.Relative));
                    System.Media.SystemSounds.Question.Play();
                    break;
            }

            // ShowDialog returns only after the window closes, and by then any button handler has
            // already stored its answer in Result.
            frm.ShowDialog();

            return frm.Result;
        }

        #endregion Static Usages

        #region Events
        /// <summary>
        /// Every button handler records its answer before closing, because Show reads Result right
        /// after ShowDialog returns.
        /// </summary>
        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageResult.Yes;
            StartClosing();
        }

        private void BtnNo_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageResult.No;
            StartClosing();
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageResult.OK;
            StartClosing();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageResult.Cancel;
            StartClosing();
        }

        /// <summary>
        /// The text and title passed to Show are discarded here. The window shows whatever
        /// NotifyCenter last recorded instead.
        /// </summary>
        private void LanguageButton_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string Message = "";
            string Title = "";

            NotifyCenter.GetLastMessageAndTitle(ref Message, ref Title);

            this.Title = Title;
            tbkDesc.Text = Message;
        }
        #endregion Events
    }
}
