using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalmeTor.UserControls
{
    /// <summary>
    /// Text box that takes digits only, such as a phone number; the digits are kept as text.
    /// </summary>
    public partial class NumberBox : UserControl
    {
        public NumberBox()
        {
            InitializeComponent();
        }

        public string Number
        {
            get => tbxNumber.Text;
            set => tbxNumber.Text = value;
        }

        private void TbxNumber_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Typed text with anything but digits is dropped.
            e.Handled = !e.Text.All(char.IsDigit);
        }
    }
}
