using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

namespace ZalmeTor.UserControls
{
    /// <summary>
    /// Toolbar button that opens a popup with the buttons placed inside it in XAML. Built in code
    /// without its own XAML, so the scene view can name the buttons it holds.
    /// </summary>
    [ContentProperty(nameof(Items))]
    public class SubToolBoxButton : UserControl
    {
        private readonly ToggleButton btnToggle = new ToggleButton();
        private readonly StackPanel stkItems = new StackPanel();

        public SubToolBoxButton()
        {
            // The popup follows the toggle both ways, so a click outside also unchecks it.
            Popup popItems = new Popup { PlacementTarget = btnToggle, Placement = PlacementMode.Right, StaysOpen = false, Child = new Border { Background = System.Windows.Media.Brushes.White, Child = stkItems } };
            popItems.SetBinding(Popup.IsOpenProperty, new Binding(nameof(ToggleButton.IsChecked)) { Source = btnToggle, Mode = BindingMode.TwoWay });
            Content = new Grid { Children = { btnToggle, popItems } };
        }

        /// <summary>
        /// Caption of the button, such as the current axis or view.
        /// </summary>
        public string Text
        {
            get => btnToggle.Content as string;
            set => btnToggle.Content = value;
        }

        public UIElementCollection Items => stkItems.Children;

        public void ClosePopup()
        {
            btnToggle.IsChecked = false;
        }
    }
}
