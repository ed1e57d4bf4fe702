/*
 * A button wrapper that exposes the inner button's content as Text and re-raises its Click.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalmeTor.UserControls
{
    /// <summary>
    /// Логика взаимодействия для ListButton.xaml
    /// </summary>
    public partial class ListButton : UserControl
    {
        public event RoutedEventHandler Click;

        public ListButton()
        {
            InitializeComponent();
        }
        public string Text
        {
            get => btnButton.Content.ToString();
            set
            {
                btnButton.Content = value;
            }
        }

        private void BtnButton_Click(object sender, RoutedEventArgs e)
        {
            // The event is re-raised with this control as sender and null event args.
            Click?.Invoke(this, null);
        }
    }
}
