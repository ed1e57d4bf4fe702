/*
 * A text box wrapper that rejects typed input unless it is ASCII letters and exposes the inner
 * box's Text and MaxLength.
 */
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalmeTor.UserControls
{
    /// <summary>
    /// Логика взаимодействия для LetterBox.xaml
    /// </summary>
    public partial class LetterBox : UserControl
    {
        private static Regex regex = new Regex("^[a-zA-Z]+$");
        private bool changing = false;
        public LetterBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Marking the event handled drops the typed text, so any character outside a-z or A-Z
        /// never reaches the box.
        /// </summary>
        private void TbxName_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!regex.IsMatch(e.Text))
                e.Handled = true;
        }
        public string Text
        {
            get
            {
                return tbxName.Text;
            }
            set
            {
                tbxName.Text = value;
            }
        }

        public int MaxLength
        {
            get => tbxName.MaxLength;
            set => tbxName.MaxLength = value;
        }
    }
}
