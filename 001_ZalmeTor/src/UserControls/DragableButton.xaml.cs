/*
 * Starts a WPF copy drag of its DataObject when the pointer moves with the left button held after
 * a press on the control. The payload is wrapped in a FlowChart.Controls.DragObject, and a control
 * with no DataObject never drags.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace ZalmeTor.UserControls
{
    /// <summary>
    /// Interaction logic for DragableButton.xaml
    /// </summary>
    public partial class DragableButton : UserControl
    {
        public object DataObject { get; set; }

        public string Title { get => tbkTitle.Text; set => tbkTitle.Text = value; }
        public string Image { set => imgLogo.Source = new BitmapImage(new Uri(value, UriKind.Relative)); }

        public DragableButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is only checked for null, so any move with the left button down after a press
        /// starts the drag, with no distance threshold.
        /// </summary>
        private Point? DragPoint = null;

        private void UserControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (DataObject != null) DragPoint = e.GetPosition(this);
        }

        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (DataObject != null)
            {
                if (e.LeftButton != MouseButtonState.Pressed) DragPoint = null;

                if (DragPoint != null)
                {
                    FlowChart.Controls.DragObject data = new FlowChart.Controls.DragObject();

                    // An ICloneable payload is dragged as the result of Clone, and any other
                    // payload as the same instance.
                    if (DataObject is ICloneable) data.Data = (DataObject as ICloneable).Clone();
                    else data.Data = DataObject;

                    DragDrop.DoDragDrop(this, data, DragDropEffects.Copy);

                    e.Handled = true;
                }
            }
        }
    }
}
