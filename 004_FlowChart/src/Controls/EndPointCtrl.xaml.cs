/*
 * A chart node that has one input connector and no output. FlowChartCtrl reads its connectors
 * through GetConnectors, makes the input a flow In, and saves each link by the connector's index
 * in that list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace FlowChart.Controls
{
    /// <summary>
    /// The node every path of an action ends at. It has an Input only.
    /// </summary>
    public partial class EndPointCtrl : UserControl, ICloneable, IFlowChartItem
    {
        private readonly List<Connector> Connectors;

        public int ID { get; set; }
        public int Line { get; set; }
        public int CommandIndex { get; set; }
        public object Data { get; set; }

        public string Title
        {
            get { return tbkTitle.Text; }
            set { tbkTitle.Text = value; }
        }

        public Connector Input { get { return conInput; } }
        public Connector Output { get { return null; } }

        public FlowChartItemType ItemType
        {
            get { return FlowChartItemType.EndPoint; }
        }

        public EndPointCtrl()
        {
            InitializeComponent();
            // conInput exists only after InitializeComponent. As the only entry it is index 0 in
            // saved links, so the order of this list must stay.
            Connectors = new List<Connector> { conInput };
        }

        /// <summary>
        /// Only Data and Title are copied, so ID, Line and CommandIndex start at 0 on the copy.
        /// </summary>
        public object Clone()
        {
            return new EndPointCtrl { Data = Data, Title = Title };
        }

        public List<Connector> GetConnectors()
        {
            return Connectors;
        }
    }
}
