/*
 * A chart node that has one output connector and no input, and shows its Data as text under the
 * title. FlowChartCtrl makes that output a flow Out and saves each link by the connector's index
 * in GetConnectors.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace FlowChart.Controls
{
    /// <summary>
    /// The node an action starts from. Data is the action name, shown under the title. It has an
    /// Output only.
    /// </summary>
    public partial class StartPointCtrl : UserControl, ICloneable, IFlowChartItem
    {
        private object data;
        private readonly List<Connector> Connectors;

        public int ID { get; set; }
        public int Line { get; set; }
        public int CommandIndex { get; set; }

        /// <summary>
        /// The setter keeps tbkName showing Data's ToString, so a loaded or cloned node shows its
        /// name without further steps.
        /// </summary>
        public object Data
        {
            get { return data; }
            set
            {
                data = value;
                tbkName.Text = value?.ToString();
            }
        }

        public string Title
        {
            get { return tbkTitle.Text; }
            set { tbkTitle.Text = value; }
        }

        public Connector Input { get { return null; } }
        public Connector Output { get { return conOutput; } }

        public FlowChartItemType ItemType
        {
            get { return FlowChartItemType.StartPoint; }
        }

        public StartPointCtrl()
        {
            InitializeComponent();
            // conOutput exists only after InitializeComponent. As the only entry it is index 0 in
            // saved links.
            Connectors = new List<Connector> { conOutput };
        }

        /// <summary>
        /// Setting Data through its setter also fills tbkName on the copy. ID, Line and
        /// CommandIndex are not carried over.
        /// </summary>
        public object Clone()
        {
            return new StartPointCtrl { Data = Data, Title = Title };
        }

        public List<Connector> GetConnectors()
        {
            return Connectors;
        }
    }
}
