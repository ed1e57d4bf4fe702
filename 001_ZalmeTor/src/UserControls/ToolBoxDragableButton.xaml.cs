/*
 * Toolbox button that shows a hand-pick cursor and dims when disabled. It starts a copy drag of
 * its DataObject the same way DragableButton does: any move with the left button held after a
 * press wraps the payload in a FlowChart.Controls.DragObject, cloned first if it is ICloneable.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace ZalmeTor.UserControls
{
    /// <summary>
    /// Interaction logic for ToolBoxDragableButton.xaml
    /// </summary>
    public partial class ToolBoxDragableButton : UserControl
    {
        public object DataObject { get; set; }

        public string Image { set => imgIcon.Source = new BitmapImage(new Uri(value, UriKind.Relative)); }

        public ToolBoxDragableButton()
        {
            InitializeComponent();
            this.Cursor = App.HandPickCursor;
        }

        /// <summary>
        /// Hides UIElement.IsEnabled with new, so the 0.4 opacity applies only when the property is
        /// set through a ToolBoxDragableButton reference. Setting it through a base-type reference
        /// skips the opacity change.
        /// </summary>
        public new bool IsEnabled
        {
            get => base.IsEnabled;
            set
            {
                base.IsEnabled = value;

                if (value) this.Opacity = 1;
                else this.Opacity = 0.4f;
            }
        }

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

                    if (DataObject is ICloneable) data.Data = (DataObject as ICloneable).Clone();
                    else data.Data = DataObject;

                    DragDrop.DoDragDrop(this, data, DragDropEffects.Copy);

                    e.Handled = true;
                }
            }
        }
    }
}
