/*
 * Condition block of the flow chart whose connectors are collected from its visual tree at
 * construction. Positions 0 and 1 in that order act as input and output. The Yes, No, A and B
 * connectors are picked out by their Tag strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FlowChart.Controls
{
    public partial class ConditionCtrl : UserControl, ICloneable, IFlowChartItem
	{
        public int ID { get; set; }
        public int Line { get; set; }
        public int CommandIndex { get; set; }
        public int GotoIndex { get; set; }
        public object Data { get; set; }
        public string Title
        {
            get { return tbkTitle.Text; }
            set { tbkTitle.Text = value; }
        }

        private List<Connector> Connectors;
		public Connector ConnectorA;
		public Connector ConnectorB;
		public Connector ConnectorNo;
		public Connector ConnectorYes;
        public Connector Input { get { return Connectors[0]; } }
        public Connector Output { get { return Connectors[1]; } }


        public FlowChartItemType ItemType
        {
            get { return FlowChartItemType.Condition; }
        }


        public ConditionCtrl()
        {
			InitializeComponent();
			Connectors = Source.Utils.FindVisualChildren<Connector>(this.Content as DependencyObject).ToList();
			foreach(Connector c in Connectors)
			{
				// Tag is compared as text; connectors with no Tag or another value stay only in
				// the list.
				switch(c.Tag?.ToString())
				{
					case "Yes": ConnectorYes = c; break;
					case "No": ConnectorNo = c; break;
					case "A": ConnectorA = c; break;
					case "B": ConnectorB = c; break;
				}
			}
		}

		public object Clone()
		{
			// Only Data is copied; the new control's title, indices and links start from their
			// defaults.
			ConditionCtrl copy = new ConditionCtrl() { Data = this.Data };
			return copy;
		}

		public List<Connector> GetConnectors()
		{
			return Connectors;
		}
	}
}
