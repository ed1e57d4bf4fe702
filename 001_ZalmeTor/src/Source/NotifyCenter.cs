/*
 * Shows localized text in modal message boxes and in the main window's message area. Each ID is
 * resolved through App.CurrentLanDic by GetString, which returns the ID itself when the lookup
 * yields null. The message box methods store their ID, title ID and arguments in static fields
 * first, so GetLastMessageAndTitle can rebuild the most recent dialog's text. The MainMessage
 * methods skip that step and forward straight to App.MainWin.ShowMainMessage. The same file also
 * defines Panel, which pairs a name with an optional tab and floating window.
 */
using ZalmeTor.Windows;
using System.Windows;

namespace ZalmeTor.Source
{
    public static class NotifyCenter
    {
        /// <summary>
        /// These three fields hold the last message box request; they are shared by all callers and
        /// overwritten by each message box call.
        /// </summary>
        static string _ID;
        static string _TitleID;
        static object[] _Params;
        public static string ErrorTitle = "MessageBox_Error";

        public static string GetString(string ID) => App.CurrentLanDic[ID]?.ToString() ?? ID;

        private static void SetProperty(string ID, string titleID, params object[] Params)
        {
            _ID = ID;
            _TitleID = titleID;
            _Params = Params;
        }

        /// <summary>
        /// Rebuilds the text from the stored keys, so a language change after the dialog yields the
        /// text in the new language. Formatting runs only when _Params is non-null.
        /// </summary>
        public static void GetLastMessageAndTitle(ref string msg, ref string title)
        {
            msg = (_Params == null) ? GetString(_ID) : string.Format(GetString(_ID), _Params);
            title = GetString(_TitleID);
        }

        #region MessageBox

        public static MessageResult Show(string ID, string titleID = "MessageBox_Error",
            MessageButton btn = MessageButton.OK, MessageIcon icon = MessageIcon.Error)
        {
            SetProperty(ID, titleID);
            return MessageFrm.Show(GetString(ID), GetString(titleID), btn, icon);
        }

        public static MessageResult ShowError(string ID, string titleID = "MessageBox_Error")
        {
            SetProperty(ID, titleID);
            return MessageFrm.ShowError(GetString(ID), GetString(titleID));
        }

        /// <summary>
        /// The looked-up text is a format string. For example, a text of "File {0} missing" with
        /// Params "a.txt" gives "File a.txt missing".
        /// </summary>
        public static MessageResult ShowError(string ID, string titleID = "MessageBox_Error", params object[] Params)
        {
            SetProperty(ID, titleID, Params);
            return MessageFrm.ShowError(string.Format(GetString(ID), Params), GetString(titleID));
        }

        public static MessageResult ShowNotification(string ID, string titleID = "MessageBox_Notification")
        {
            SetProperty(ID, titleID);
            return MessageFrm.ShowNotification(GetString(ID), GetString(titleID));
        }

        public static MessageResult ShowInformation(string ID, string titleID = "MessageBox_Information")
        {
            SetProperty(ID, titleID);
            return MessageFrm.ShowInfo(GetString(ID), GetString(titleID));
        }

        public static MessageResult ShowWarning(string ID, string titleID = "MessageBox_Warning", MessageButton btn = MessageButton.OK)
        {
            SetProperty(ID, titleID);
            return MessageFrm.ShowWarning(GetString(ID), GetString(titleID), btn);
        }

        public static MessageResult ShowQuestion(string ID, string titleID = "MessageBox_Question", MessageButton btn = MessageButton.YesNo)
        {
            SetProperty(ID, titleID);
            return MessageFrm.ShowQuestion(GetString(ID), GetString(titleID), btn);
        }

        #endregion

        #region MainMessage

        /// <summary>
        /// The MainMessage methods do not record their ID, so GetLastMessageAndTitle still returns
        /// the last dialog's text.
        /// </summary>
        public static void ShowMainNotification(string ID, DisplayTime time = DisplayTime.Long)
        {
            App.MainWin.ShowMainMessage(GetString(ID), MessageType.Notification, time);
        }

        public static void ShowMainError(string ID, DisplayTime time = DisplayTime.Long)
        {
            App.MainWin.ShowMainMessage(GetString(ID), MessageType.Error, time);
        }

        public static void ShowMainWarning(string ID, DisplayTime time = DisplayTime.Medium)
        {
            App.MainWin.ShowMainMessage(GetString(ID), MessageType.Warnning, time);
        }

        public static void ShowMainMessage(string ID, MessageType type, DisplayTime time)
        {
            App.MainWin.ShowMainMessage(GetString(ID), type, time);
        }

        public static void ShowMainMessage(string ID, MessageType type, int time = 8000)
        {
            App.MainWin.ShowMainMessage(GetString(ID), type, time);
        }

        public static void ShowMainLightMessage(string ID, DisplayTime time = DisplayTime.Short)
        {
            App.MainWin.ShowMainMessage(GetString(ID), MessageType.LightMessage, time);
        }

        #endregion

    }

    #region Panel

    /// <summary>
    /// Names a panel that can be docked as a tab or hosted in a floating window; both are null
    /// until set.
    /// </summary>
    public class Panel
    {
        public string name;
        public System.Windows.Controls.TabItem tab;
        public FloatingWin win;

        public Panel()
        {
            name = "";
            tab = null;
            win = null;
        }

        /// <summary>
        /// Replaces all three fields together, so leaving out t or w clears any tab or window set
        /// earlier.
        /// </summary>
        public void SetProperty(string n, System.Windows.Controls.TabItem t = null, FloatingWin w = null)
        {
            name = n;
            tab = t;
            win = w;
        }
    }

    #endregion

}
