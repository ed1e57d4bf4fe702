/*
 * A user control that re-raises its add and remove button clicks as AddClick and RemoveClick, with
 * the control itself as sender, and fills both of its combo boxes from one dictionary.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace ZalmeTor.UserControls
{
    /// <summary>
    /// Interaction logic for CollisionCtrl.xaml
    /// </summary>
    public partial class CollisionCtrl : UserControl
    {
        public CollisionCtrl()
        {
            InitializeComponent();
        }

        public event RoutedEventHandler AddClick;
        public event RoutedEventHandler RemoveClick;

        private void BtnRemove_Click(object sender, RoutedEventArgs e)
        {
            // Handlers receive this control as sender, not the inner button. Nothing is raised
            // when no handler is attached.
            RemoveClick?.Invoke(this, e);
        }

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            AddClick?.Invoke(this, e);
        }

        public void SetItemsSource(Dictionary<string, int> items)
        {
            cbxFirstObject.ItemsSource = items;
            cbxSecondObject.ItemsSource = items;
        }
    }
}
