/*
 * Handles events raised from a window style defined in a XAML resource dictionary; its one handler
 * closes whichever window contains the clicked element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZalmeTor.Source
{
    /// <summary>
    /// Interaction logic for WindowStyle.xaml
    /// </summary>
    public partial class WinStyleEvent :ResourceDictionary
    {
        public WinStyleEvent()
        {
            
        }
        #region Style Event

        #region Window Style

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            DependencyObject Depend = (DependencyObject)e.OriginalSource;
            // Walks up the visual tree from the click's original source until it reaches a Window
            // or runs out of parents; if no Window is found, nothing is closed.
            while (Depend is Window == false && Depend != null)
            {
                Depend = System.Windows.Media.VisualTreeHelper.GetParent(Depend);
            }
            if (Depend != null)
            {
                Window c = Depend as Window;
                c.Close();
            }
        }
        #endregion

        #endregion
    }
}
