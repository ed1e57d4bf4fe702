/*
 * Text box for asset names that passes every edit through Utils.CheckName and, on Return, checks
 * the text against the names of the App.MainWin.resources assets. RegisteredName holds the last
 * accepted name, so keeping that name unchanged is never reported as a duplicate. A clash turns
 * the background red and opens popWarning. An accepted name resets the look and raises
 * NameChanged.
 */
using ZalmeTor.Source;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ZalmeTor.UserControls
{
    /// <summary>
    /// NameBox.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class NameBox : UserControl
    {
        /// <summary>
        /// Set while TextChanged rewrites the text, because that assignment raises TextChanged
        /// again and the flag stops the nested call.
        /// </summary>
        bool changing = false;
        string RegisteredName = null;
        SolidColorBrush BackRedColor = new SolidColorBrush(Color.FromRgb(100, 0, 0));

        public event TextChangedEventHandler NameChanged;
        public bool IgnoreCheckStart { get; set; } = false;

        public string Text
        {
            get => tbxName.Text;
            set
            {
                borBack.Background = Utils.ColorDictionary["Gray8"] as SolidColorBrush;
                // Stored as the registered name so that the checked starting value doesn't count
                // as a duplicate of itself.
                RegisteredName = Utils.CheckName(value, value, true);
                tbxName.Text = RegisteredName;
            }
        }

        public int MaxLength
        {
            get => tbxName.MaxLength;
            set => tbxName.MaxLength = value;
        }

        public NameBox()
        {
            InitializeComponent();
        }

        private void TbxName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (changing == false)
            {
                changing = true;

                string newRes = Utils.CheckName(tbxName.Text, tbxName.Text, !IgnoreCheckStart);
                if (tbxName.Text != newRes)
                {
                    tbxName.Text = newRes;
                    // Puts the caret at the end after a rewrite.
                    tbxName.Select(tbxName.Text.Length, 0);
                }

                changing = false;
            }
        }

        private void TbxName_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckDuplicateName();
                e.Handled = true;
            }
        }

        private void CheckDuplicateName()
        {
            var assets = App.MainWin.resources.GetAllAssets();

            // With no assets nothing happens: no warning appears, NameChanged isn't raised, and
            // RegisteredName stays as it was.
            if (assets != null && assets.Count > 0)
            {
                if (tbxName.Text != RegisteredName && assets.Any(p => p.Name == tbxName.Text))
                {
                    borBack.Background = BackRedColor;
                    popWarning.IsOpen = true;
                }
                else
                {
                    popWarning.IsOpen = false;

                    RegisteredName = tbxName.Text;
                    borBack.Background = Utils.ColorDictionary["Gray8"] as SolidColorBrush;

                    // Raised with null event args.
                    NameChanged?.Invoke(this, null);

                    tbxName.SelectAll();
                }
            }
        }
    }
}
