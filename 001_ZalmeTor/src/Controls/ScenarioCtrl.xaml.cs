/*
 * A WPF user control whose code-behind only builds its XAML content; its Loaded handler has an
 * empty body.
 */
using ZalmeTor.Properties;
using System.Windows;
using System.Windows.Controls;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Interaction logic for ScenarioCtrl.xaml
    /// </summary>
    public partial class ScenarioCtrl : UserControl
    {
        public ScenarioCtrl()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
