using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace FlowChart.Controls
{
    /// <summary>
    /// A link end placed in a node's XAML. It has no visual children, so a node finds it with
    /// FindVisualChildren right after InitializeComponent. FlowChartCtrl.AddChild sets CType and
    /// GroupID from the node, because the XAML sets neither.
    /// </summary>
    public class Connector : FrameworkElement
    {
        private static readonly Pen Outline = CreateOutline();

        /// <summary>
        /// The ResourceType number of what this end gives or takes. Source codes below 2 match any
        /// sink.
        /// </summary>
        public int Code { get; set; }
        public ConnectorType CType { get; set; }
        /// <summary>
        /// 0 for the flow, 1 for values. A link joins only connectors of the same group.
        /// </summary>
        public int GroupID { get; set; }
        public List<Connection> Connections { get; } = new List<Connection>();

        /// <summary>
        /// Walks the logical tree, so the item is found before the node has been laid out. Null
        /// while the node is not on a chart.
        /// </summary>
        public DesignerItem ParentDesignerItem
        {
            get
            {
                DependencyObject parent = this;
                while (parent != null && !(parent is DesignerItem))
                    parent = LogicalTreeHelper.GetParent(parent);
                return parent as DesignerItem;
            }
        }

        public Connector()
        {
            // The default size for XAML that sets none (FlowObjectCtrl).
            Width = 12;
            Height = 12;
            Cursor = Cursors.Cross;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawEllipse(Brushes.LightGray, Outline, new Point(ActualWidth / 2, ActualHeight / 2), ActualWidth / 2, ActualHeight / 2);
        }

        private static Pen CreateOutline()
        {
            Pen pen = new Pen(Brushes.DimGray, 1);
            pen.Freeze();
            return pen;
        }
    }
}
