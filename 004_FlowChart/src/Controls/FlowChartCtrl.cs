using FlowChart.Source;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace FlowChart.Controls
{
    /// <summary>
    /// The chart. Its children are DesignerItems, one per node, and Connections. The events are
    /// plain CLR events so the sender is the one the host reads: DropObject and SelectionChanged
    /// send a DesignerItem (SelectionChanged sends null or a Connection when no single item is
    /// selected), DeleteItems, CutItems and PasteItems the list of items, and the connection
    /// events the Connection.
    /// </summary>
    public class FlowChartCtrl : Canvas
    {
        /// <summary>
        /// Holds the live items, so a cut can put them back as they were.
        /// </summary>
        private readonly ClipboardObject clipboard = new ClipboardObject();
        /// <summary>
        /// Set while a link is dragged out of linkStart.
        /// </summary>
        private Connector linkStart;
        private System.Windows.Shapes.Line linkLine;
        /// <summary>
        /// The last mouse position while the selected items are dragged.
        /// </summary>
        private Point? movePoint;

        public event RoutedEventHandler DropObject;
        public event RoutedEventHandler SelectionChanged;
        public event RoutedEventHandler DeleteItems;
        public event RoutedEventHandler DeleteConnection;
        public event RoutedEventHandler NewConnection;
        public event RoutedEventHandler PasteItems;
        public event RoutedEventHandler CutItems;
        /// <summary>
        /// Raised when a new link replaces the one its source had: an Out end keeps one link.
        /// </summary>
        public event RoutedEventHandler ConnectionChanged;

        /// <summary>
        /// False for locked actions: items can still be selected and copied, but the chart does
        /// not change.
        /// </summary>
        public bool IsEditable { get; set; } = true;

        private IEnumerable<DesignerItem> Items => Children.OfType<DesignerItem>();
        private IEnumerable<Connection> Connections => Children.OfType<Connection>();
        private List<DesignerItem> SelectedItems => Items.Where(item => item.IsSelected).ToList();

        public FlowChartCtrl()
        {
            // The background makes the empty area take clicks and drops.
            Background = Brushes.Transparent;
            AllowDrop = true;
            Focusable = true;
        }

        /// <summary>
        /// Puts node on the chart in a new DesignerItem whose top left is (x, y). A node without a
        /// size gets 80 x 80, so the item's Height is known at once.
        /// </summary>
        public DesignerItem AddChild(FrameworkElement node, double x, double y)
        {
            if (double.IsNaN(node.Width))
                node.Width = 80;
            if (double.IsNaN(node.Height))
                node.Height = 80;
            SetConnectorTypes((IFlowChartItem)node);

            DesignerItem item = new DesignerItem { Content = node, Height = node.Height + 20 };
            SetLeft(item, x);
            SetTop(item, y);
            Children.Add(item);
            return item;
        }

        /// <summary>
        /// The node's Input is an In on flow nodes and a Variable on Value and Object nodes; every
        /// other connector is an Out. The flow connectors (Input, Output and a condition's No) are
        /// group 0, the value connectors group 1.
        /// </summary>
        private static void SetConnectorTypes(IFlowChartItem node)
        {
            bool value = node.ItemType == FlowChartItemType.Value || node.ItemType == FlowChartItemType.Object;
            foreach (Connector connector in node.GetConnectors())
            {
                bool flow = !value && (connector == node.Input || connector == node.Output || connector == (node as ConditionCtrl)?.ConnectorNo);
                connector.GroupID = flow ? 0 : 1;
                connector.CType = connector != node.Input ? ConnectorType.Out : flow ? ConnectorType.In : ConnectorType.Variable;
            }
        }

        /// <summary>
        /// Links two connectors, turned so that the Out end is the Source, when they are an Out and
        /// an In or Variable of different nodes that pass the nodes' CheckConnections rule.
        /// </summary>
        private void Connect(Connector first, Connector second)
        {
            Connector source = first.CType == ConnectorType.Out ? first : second;
            Connector sink = source == first ? second : first;
            if (source.CType != ConnectorType.Out || sink.CType == ConnectorType.Out || source.ParentDesignerItem == sink.ParentDesignerItem
                || sink.GroupID != source.GroupID || (source.Code >= 2 && sink.Code != source.Code && sink.Code / 100 * 100 != source.Code)
                || source.Connections.Any(connection => connection.Sink == sink))
                return;

            bool changed = source.Connections.Count > 0;
            foreach (Connection old in source.Connections.ToList())
                RemoveConnection(old);
            Connection created = new Connection(source, sink);
            Children.Add(created);
            (changed ? ConnectionChanged : NewConnection)?.Invoke(created, new RoutedEventArgs());
        }

        private void RemoveConnection(Connection connection)
        {
            connection.Source.Connections.Remove(connection);
            connection.Sink?.Connections.Remove(connection);
            Children.Remove(connection);
        }

        /// <summary>
        /// Takes the items and their links off the chart. With keepInner the links between two of
        /// the items stay in their connectors, so a paste of a cut can put them back.
        /// </summary>
        private void RemoveItems(List<DesignerItem> items, bool keepInner)
        {
            foreach (DesignerItem item in items)
            {
                foreach (Connector connector in ((IFlowChartItem)item.Content).GetConnectors())
                {
                    foreach (Connection connection in connector.Connections.ToList())
                    {
                        if (keepInner && items.Contains(connection.Source.ParentDesignerItem) && items.Contains(connection.Sink?.ParentDesignerItem))
                            Children.Remove(connection);
                        else
                            RemoveConnection(connection);
                    }
                }
                Children.Remove(item);
            }
        }

        private void Select(IEnumerable<UIElement> selection)
        {
            List<UIElement> selected = selection.ToList();
            foreach (DesignerItem item in Items)
                item.IsSelected = selected.Contains(item);
            foreach (Connection connection in Connections)
                connection.IsSelected = selected.Contains(connection);

            List<DesignerItem> items = SelectedItems;
            SelectionChanged?.Invoke(items.Count == 1 ? items[0] : selected.FirstOrDefault() as Connection, new RoutedEventArgs());
        }

        /// <summary>
        /// A connector starts a link. Otherwise the click selects (Ctrl adds or removes an item)
        /// and starts moving the selected items.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            Point point = e.GetPosition(this);
            Connector connector = Utils.FindParent<Connector>(e.OriginalSource);
            DesignerItem item = Utils.FindParent<DesignerItem>(e.OriginalSource);
            UIElement target = (UIElement)item ?? Utils.FindParent<Connection>(e.OriginalSource);

            if (connector != null && IsEditable)
            {
                linkStart = connector;
                linkLine = new System.Windows.Shapes.Line
                {
                    X1 = point.X,
                    Y1 = point.Y,
                    X2 = point.X,
                    Y2 = point.Y,
                    Stroke = Brushes.Orange,
                    StrokeThickness = 2,
                    IsHitTestVisible = false
                };
                Children.Add(linkLine);
            }
            else
            {
                if (item != null && Keyboard.Modifiers == ModifierKeys.Control)
                    Select(item.IsSelected ? SelectedItems.Where(selected => selected != item) : SelectedItems.Append(item));
                else if (item == null || !item.IsSelected)
                    Select(target == null ? new UIElement[0] : new[] { target });
                if (item != null && IsEditable)
                    movePoint = point;
            }

            if (item != null)
                item.Focus();
            else
                Focus();
            CaptureMouse();
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Point point = e.GetPosition(this);
            if (linkLine != null)
            {
                linkLine.X2 = point.X;
                linkLine.Y2 = point.Y;
            }
            else if (movePoint != null)
            {
                // Items stop at the top and left edges, which the scroll bars cannot pass.
                Vector delta = point - movePoint.Value;
                foreach (DesignerItem item in SelectedItems)
                {
                    SetLeft(item, Math.Max(0, GetLeft(item) + delta.X));
                    SetTop(item, Math.Max(0, GetTop(item) + delta.Y));
                }
                movePoint = point;
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (linkLine != null)
            {
                Connector end = Utils.FindParent<Connector>(InputHitTest(e.GetPosition(this)));
                if (end != null)
                    Connect(linkStart, end);
            }
            ReleaseMouseCapture();
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            if (linkLine != null)
                Children.Remove(linkLine);
            linkLine = null;
            linkStart = null;
            movePoint = null;
        }

        /// <summary>
        /// Delete, Ctrl+X and Ctrl+V change the chart only when it is editable; Ctrl+C always works.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            bool control = Keyboard.Modifiers == ModifierKeys.Control;
            if (e.Key == Key.C && control)
                Copy(ClipboardType.Copy);
            else if (!IsEditable)
                return;
            else if (e.Key == Key.Delete)
                Delete();
            else if (e.Key == Key.X && control)
                Cut();
            else if (e.Key == Key.V && control)
                Paste();
            else
                return;
            e.Handled = true;
        }

        private void Delete()
        {
            Connection connection = Connections.FirstOrDefault(selected => selected.IsSelected);
            if (connection != null)
            {
                RemoveConnection(connection);
                DeleteConnection?.Invoke(connection, new RoutedEventArgs());
            }

            List<DesignerItem> items = SelectedItems;
            if (items.Count > 0)
            {
                RemoveItems(items, false);
                DeleteItems?.Invoke(items, new RoutedEventArgs());
            }
        }

        private void Copy(ClipboardType type)
        {
            List<DesignerItem> items = SelectedItems;
            if (items.Count == 0)
                return;
            clipboard.Type = type;
            clipboard.Items = items;
            clipboard.Connections = Connections.Where(connection => items.Contains(connection.Source.ParentDesignerItem) && items.Contains(connection.Sink?.ParentDesignerItem)).ToList();
        }

        private void Cut()
        {
            List<DesignerItem> items = SelectedItems;
            if (items.Count == 0)
                return;
            Copy(ClipboardType.Cut);
            RemoveItems(items, true);
            CutItems?.Invoke(items, new RoutedEventArgs());
        }

        /// <summary>
        /// Cut items go back once as they were; after that the clipboard treats them as copied.
        /// Copied items are cloned 20 lower and to the right, with the links between them. The
        /// pasted items become the selection.
        /// </summary>
        private void Paste()
        {
            if (clipboard.Type == ClipboardType.New)
                return;

            List<DesignerItem> pasted = new List<DesignerItem>();
            if (clipboard.Type == ClipboardType.Cut)
            {
                pasted.AddRange(clipboard.Items);
                foreach (DesignerItem item in pasted)
                    Children.Add(item);
                foreach (Connection connection in clipboard.Connections)
                    Children.Add(connection);
                clipboard.Type = ClipboardType.Copy;
            }
            else
            {
                Dictionary<Connector, Connector> copies = new Dictionary<Connector, Connector>();
                foreach (DesignerItem item in clipboard.Items)
                {
                    IFlowChartItem node = (IFlowChartItem)item.Content;
                    IFlowChartItem copy = (IFlowChartItem)((ICloneable)node).Clone();
                    // Not every Clone copies the title.
                    copy.Title = node.Title;
                    pasted.Add(AddChild((FrameworkElement)copy, GetLeft(item) + 20, GetTop(item) + 20));
                    for (int i = 0; i < node.GetConnectors().Count; i++)
                        copies[node.GetConnectors()[i]] = copy.GetConnectors()[i];
                }
                foreach (Connection connection in clipboard.Connections)
                    Children.Add(new Connection(copies[connection.Source], copies[connection.Sink]));
            }

            Select(pasted);
            PasteItems?.Invoke(pasted, new RoutedEventArgs());
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            DragObject dragObject = e.Data.GetData(typeof(DragObject)) as DragObject;
            if (IsEditable && dragObject?.Data is IFlowChartItem && dragObject.Data is FrameworkElement node)
            {
                Point point = e.GetPosition(this);
                DesignerItem item = AddChild(node, point.X, point.Y);
                Select(new[] { item });
                DropObject?.Invoke(item, e);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Reaches the right and bottom edges of the items, so a ScrollViewer scrolls to all of
        /// them.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            base.MeasureOverride(constraint);
            Size size = new Size();
            foreach (DesignerItem item in Items)
            {
                size.Width = Math.Max(size.Width, GetLeft(item) + item.DesiredSize.Width);
                size.Height = Math.Max(size.Height, GetTop(item) + item.DesiredSize.Height);
            }
            return size;
        }

        /// <summary>
        /// Links follow their connectors, so every arrange redraws them.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            Size size = base.ArrangeOverride(arrangeSize);
            foreach (Connection connection in Connections)
                connection.InvalidateVisual();
            return size;
        }

        /// <summary>
        /// Width and Height are the node's own size. ValueCtrl has no fields of its own, so it uses
        /// the parameter slots: 0 the object part, 1 the return part (its Visibility is the object
        /// connector's own, which HideObjectConnector sets apart), 2 the parameter part.
        /// FlowObjectCtrl keeps its Code in ParameterCode[0].
        /// </summary>
        public List<SaveItem> GetSaveItems()
        {
            List<SaveItem> saveItems = new List<SaveItem>();
            foreach (DesignerItem item in Items)
            {
                IFlowChartItem node = (IFlowChartItem)item.Content;
                SaveItem saveItem = new SaveItem
                {
                    X = GetLeft(item),
                    Y = GetTop(item),
                    ID = item.ID,
                    ZIndex = GetZIndex(item),
                    Type = node.ItemType,
                    Data = node.Data,
                    Title = node.Title,
                    Width = ((FrameworkElement)node).Width,
                    Height = ((FrameworkElement)node).Height
                };

                if (node is CommandCtrl command)
                {
                    saveItem.ParameterCount = command.ParameterCount;
                    for (int i = 0; i < 10; i++)
                    {
                        saveItem.Parameter[i] = command.GetParameter(i);
                        saveItem.ParameterCode[i] = command.GetParameterCode(i);
                        saveItem.Visibility[i] = command.GetParameterVisiblity(i);
                    }
                }
                else if (node is ValueCtrl value)
                {
                    saveItem.Parameter[0] = value.Object;
                    saveItem.ParameterCode[0] = value.ObjectCode;
                    saveItem.Visibility[0] = value.GetObjectVisiblity();
                    saveItem.Parameter[1] = value.Return;
                    saveItem.ParameterCode[1] = value.ReturnCode;
                    saveItem.Visibility[1] = value.Output.Visibility;
                    saveItem.Parameter[2] = value.Param;
                    saveItem.ParameterCode[2] = value.ParameterCode;
                    saveItem.Visibility[2] = value.GetParameterVisiblity();
                }
                else if (node is FlowObjectCtrl flowObject)
                {
                    saveItem.ImageSource = flowObject.ImageName;
                    saveItem.PropertyIndex = flowObject.PropertyIndex;
                    saveItem.ParameterCode[0] = flowObject.Code;
                }
                saveItems.Add(saveItem);
            }
            return saveItems;
        }

        /// <summary>
        /// A connector is saved by its index in its node's GetConnectors(), which the node XAML
        /// fixes.
        /// </summary>
        public List<SaveConnection> GetSaveConnections()
        {
            return Connections.Where(connection => connection.Source.ParentDesignerItem != null && connection.Sink?.ParentDesignerItem != null)
                .Select(connection => new SaveConnection
                {
                    SourceID = connection.Source.ParentDesignerItem.ID,
                    SourceName = ConnectorName(connection.Source),
                    SinkID = connection.Sink.ParentDesignerItem.ID,
                    SinkName = ConnectorName(connection.Sink)
                }).ToList();
        }

        private static string ConnectorName(Connector connector)
        {
            return ((IFlowChartItem)connector.ParentDesignerItem.Content).GetConnectors().IndexOf(connector).ToString();
        }

        /// <summary>
        /// Replaces the chart with the saved items and links (see GetSaveItems). connections may
        /// be null.
        /// </summary>
        public void LoadObjective(List<SaveItem> items, List<SaveConnection> connections)
        {
            Children.Clear();
            Dictionary<Guid, IFlowChartItem> nodes = new Dictionary<Guid, IFlowChartItem>();
            foreach (SaveItem saveItem in items)
            {
                FrameworkElement node = CreateNode(saveItem.Type);
                if (node == null)
                    continue;
                IFlowChartItem flowChartItem = (IFlowChartItem)node;
                node.Width = saveItem.Width;
                node.Height = saveItem.Height;
                // Before any link exists: a new ValueCtrl title drops its links.
                flowChartItem.Title = saveItem.Title;
                flowChartItem.Data = saveItem.Data;

                if (node is CommandCtrl command)
                {
                    command.ParameterCount = saveItem.ParameterCount;
                    for (int i = 0; i < 10; i++)
                    {
                        command.SetParameter(i, saveItem.Parameter[i], saveItem.ParameterCode[i]);
                        command.SetParameterVisiblity(i, saveItem.Visibility[i]);
                    }
                }
                else if (node is ValueCtrl value)
                {
                    value.Object = saveItem.Parameter[0];
                    value.ObjectCode = saveItem.ParameterCode[0];
                    value.ShowObjectPart(saveItem.Visibility[0]);
                    value.Output.Visibility = saveItem.Visibility[1];
                    value.Return = saveItem.Parameter[1];
                    value.ReturnCode = saveItem.ParameterCode[1];
                    value.Param = saveItem.Parameter[2];
                    value.ParameterCode = saveItem.ParameterCode[2];
                }
                else if (node is FlowObjectCtrl flowObject)
                {
                    flowObject.PropertyIndex = saveItem.PropertyIndex;
                    flowObject.Code = saveItem.ParameterCode[0];
                    flowObject.ImageName = saveItem.ImageSource;
                }

                DesignerItem item = AddChild(node, saveItem.X, saveItem.Y);
                item.ID = saveItem.ID;
                SetZIndex(item, saveItem.ZIndex);
                nodes[saveItem.ID] = flowChartItem;
            }

            if (connections == null)
                return;
            foreach (SaveConnection connection in connections)
            {
                Connector source = nodes[connection.SourceID].GetConnectors()[int.Parse(connection.SourceName)];
                Connector sink = nodes[connection.SinkID].GetConnectors()[int.Parse(connection.SinkName)];
                Children.Add(new Connection(source, sink));
            }
        }

        private static FrameworkElement CreateNode(FlowChartItemType type)
        {
            switch (type)
            {
                case FlowChartItemType.StartPoint: return new StartPointCtrl();
                case FlowChartItemType.EndPoint: return new EndPointCtrl();
                case FlowChartItemType.Command: return new CommandCtrl();
                case FlowChartItemType.Condition: return new ConditionCtrl();
                case FlowChartItemType.Object: return new FlowObjectCtrl();
                case FlowChartItemType.Value: return new ValueCtrl();
            }
            return null;
        }

        /// <summary>
        /// Replaces the chart with one saved by SaveObjective. ext is the extension with its dot.
        /// Returns the file's folder, or null when the dialog is cancelled.
        /// </summary>
        public string OpenObjective(string ext, string initialDir)
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = "*" + ext + "|*" + ext, InitialDirectory = initialDir };
            if (dialog.ShowDialog() != true)
                return null;
            using (FileStream stream = File.OpenRead(dialog.FileName))
            {
                object[] chart = (object[])new BinaryFormatter().Deserialize(stream);
                LoadObjective((List<SaveItem>)chart[0], (List<SaveConnection>)chart[1]);
            }
            return Path.GetDirectoryName(dialog.FileName);
        }

        /// <summary>
        /// Writes the chart as its SaveItem and SaveConnection lists. Returns the file's folder, or
        /// null when the dialog is cancelled.
        /// </summary>
        public string SaveObjective(string defaultName, string ext, string initialDir)
        {
            SaveFileDialog dialog = new SaveFileDialog { FileName = defaultName, DefaultExt = ext, Filter = "*" + ext + "|*" + ext, InitialDirectory = initialDir };
            if (dialog.ShowDialog() != true)
                return null;
            using (FileStream stream = File.Create(dialog.FileName))
                new BinaryFormatter().Serialize(stream, new object[] { GetSaveItems(), GetSaveConnections() });
            return Path.GetDirectoryName(dialog.FileName);
        }
    }
}
