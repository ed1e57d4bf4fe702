using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FlowChart.Controls
{
    /// <summary>
    /// A link on the chart from an Out connector (Source) to an In or Variable connector (Sink).
    /// It sits at the chart's origin and draws in chart coordinates, below the nodes.
    /// </summary>
    public class Connection : FrameworkElement
    {
        private static readonly Pen HitPen = CreatePen(Brushes.Transparent, 8);
        private static readonly Pen LinePen = CreatePen(Brushes.DarkGray, 2);
        private static readonly Pen SelectedPen = CreatePen(Brushes.Orange, 2);

        private Connector sink;
        private bool isSelected;

        public Connector Source { get; }

        /// <summary>
        /// Setting it moves the link from the old sink's Connections to the new one's.
        /// </summary>
        public Connector Sink
        {
            get { return sink; }
            set
            {
                sink?.Connections.Remove(this);
                sink = value;
                sink?.Connections.Add(this);
                InvalidateVisual();
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                InvalidateVisual();
            }
        }

        /// <summary>
        /// Registers the link with both ends. sink may be null and set later.
        /// </summary>
        public Connection(Connector source, Connector sink)
        {
            Source = source;
            Source.Connections.Add(this);
            Sink = sink;
            Panel.SetZIndex(this, -1);
        }

        /// <summary>
        /// Draws nothing until both ends are on the same chart: links are often made before their
        /// nodes are added. FlowChartCtrl redraws every link after each arrange.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            UIElement chart = Parent as UIElement;
            if (chart == null || Sink == null || !chart.IsAncestorOf(Source) || !chart.IsAncestorOf(Sink))
                return;

            Point start = Source.TranslatePoint(new Point(Source.ActualWidth / 2, Source.ActualHeight / 2), this);
            Point end = Sink.TranslatePoint(new Point(Sink.ActualWidth / 2, Sink.ActualHeight / 2), this);
            Vector startDirection = Direction(Source, start);
            Vector endDirection = Direction(Sink, end);
            double bend = Math.Max(40, (end - start).Length / 3);

            StreamGeometry geometry = new StreamGeometry();
            using (StreamGeometryContext context = geometry.Open())
            {
                context.BeginFigure(start, false, false);
                context.BezierTo(start + startDirection * bend, end + endDirection * bend, end, true, false);
                // The arrow head points at the sink from just outside it.
                Point tip = end + endDirection * 6;
                Vector across = new Vector(-endDirection.Y, endDirection.X) * 4;
                context.BeginFigure(tip, true, true);
                context.PolyLineTo(new[] { tip + endDirection * 8 + across, tip + endDirection * 8 - across }, true, false);
            }
            Pen pen = IsSelected ? SelectedPen : LinePen;
            // The wide transparent stroke makes the thin line easy to click.
            drawingContext.DrawGeometry(null, HitPen, geometry);
            drawingContext.DrawGeometry(pen.Brush, pen, geometry);
        }

        /// <summary>
        /// The way out of the node: sideways for a connector in the left or right quarter of its
        /// item, otherwise up or down.
        /// </summary>
        private Vector Direction(Connector connector, Point position)
        {
            DesignerItem item = connector.ParentDesignerItem;
            Vector offset = position - item.TranslatePoint(new Point(item.ActualWidth / 2, item.ActualHeight / 2), this);
            if (Math.Abs(offset.X) > item.ActualWidth / 4)
                return new Vector(Math.Sign(offset.X), 0);
            return new Vector(0, offset.Y > 0 ? 1 : -1);
        }

        private static Pen CreatePen(Brush brush, double thickness)
        {
            Pen pen = new Pen(brush, thickness);
            pen.Freeze();
            return pen;
        }
    }
}
