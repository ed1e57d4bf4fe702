using System.Windows.Controls;

namespace ZalmeTor.UserControls
{
    /// <summary>
    /// Filter box of the asset list and the resources tree.
    /// </summary>
    public partial class SearchBox : UserControl
    {
        public SearchBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised by the inner text box, which is also the sender.
        /// </summary>
        public event TextChangedEventHandler TextChanged
        {
            add => tbxText.TextChanged += value;
            remove => tbxText.TextChanged -= value;
        }

        public string Text
        {
            get => tbxText.Text;
            set => tbxText.Text = value;
        }

        /// <summary>
        /// Moves the keyboard focus into the text box, since the control itself takes no focus.
        /// </summary>
        public new bool Focus()
        {
            return tbxText.Focus();
        }
    }
}
