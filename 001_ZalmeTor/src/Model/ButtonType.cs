/*
 * Four button kinds, numbered 0 to 3 in declaration order.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace ZalmeTor.Model
{
    public enum ButtonType
    {
        Button,
        CheckBox,
        OnOff,
        Link
    }
}
