/*
 * Button sets, icons and answers for message dialogs. An unset MessageResult holds OK, its 0
 * value.
 */
using System.Windows;

namespace ZalmeTor.Windows
{
    public enum MessageButton
    {
        OK,
        YesNo,
        Cancel,
        OKCancel,
        YesNoCancel
    }

    public enum MessageIcon
    {
        None,
        Error,
        Warning,
        Notification,
        Information,
        Question
    }

    public enum MessageResult
    {
        OK,
        Yes,
        No,
        Cancel
    }
}
