/*
 * Wraps a button with an icon, a bindable Text, a blend colour and a collapsible menu, and
 * forwards the inner buttons' clicks as its own Click and DeleteClick events. Selection is a plain
 * bool field shown through the button background: gray when selected, transparent otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ZalmeTor.UserControls
{
    public partial class HorButton : UserControl
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(HorButton));
        public event RoutedEventHandler Click, DeleteClick;
        bool selected = false;

        /// <summary>
        /// Write-only; the string is parsed as a relative URI, so an absolute path or a full URI
        /// here throws.
        /// </summary>
        public string Image { set { imgIcon.Source = new BitmapImage(new System.Uri(value, System.UriKind.Relative)); } }
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public Color Blend
        {
            get
            {
                return scoBlendColor.Color;
            }
            set
            {
                scoBlendColor.Color = value;
            }
        }
        public bool IsSelected
        {
            set
            {
                selected = value;
                if (selected)
                    btnButton.Background = Brushes.Gray;
                else
                    btnButton.Background = Brushes.Transparent;
            }
            get { return selected; }
        }
        public bool DisplayMenu
        {
            set
            {
                if (value)
                    cmuMenu.Visibility = System.Windows.Visibility.Visible;
                else
                    cmuMenu.Visibility = System.Windows.Visibility.Collapsed;
            }
            // Reports true only for Visibility.Visible, so Hidden set elsewhere reads as false.
            get
            {
                return cmuMenu.Visibility == System.Windows.Visibility.Visible;
            }
        }
        public bool ImageTopAlignment
        {
            set
            {
                // The top-aligned layout keeps 3 on the sides and adds 6 at the bottom, which
                // pushes the icon up; otherwise the margin is 3 on every side.
                if (value)
                    imgIcon.Margin = new Thickness(3, 0, 3, 6);
                else
                    imgIcon.Margin = new Thickness(3);
            }
        }

        public HorButton()
        {
            InitializeComponent();
        }

        private void BtnButton_Click(object sender, RoutedEventArgs e)
        {
            // Handlers receive this control as the sender and null as the event args.
            Click?.Invoke(this, null);
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            DeleteClick?.Invoke(this, null);
        }
    }
}
