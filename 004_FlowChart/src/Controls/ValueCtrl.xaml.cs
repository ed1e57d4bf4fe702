/*
 * Value block of the flow chart with three connectors, object, value and parameter, kept in that
 * order in the Connectors list. Giving Title a new text drops every link, and Return doubles as a
 * color swatch when it holds a '#' color string. Param shows or hides the parameter row, which
 * also resizes the control and its hosting DesignerItem. CheckConnections prunes mismatched links
 * by the same rule as the command block, and Clone rebuilds a control with the same texts, codes
 * and part visibility.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace FlowChart.Controls
{
	public partial class ValueCtrl : UserControl, ICloneable, IFlowChartItem
	{
		/// <summary>
		/// Matches any run of non-digits; used to reject typed text in the index box.
		/// </summary>
		static Regex regex = new Regex("[^0-9]+");

		private List<Connector> Connectors;

		public int ID { get; set; }
		public int Line { get; set; }
		public int CommandIndex { get; set; }

		public object Data { get; set; }
		public Connector Input { get { return conValue; } }
		public Connector Output { get { return conObject; } }
		public Connector Parameter { get { return conParam; } }

		public FlowChartItemType ItemType
		{
			get { return FlowChartItemType.Value; }
		}

		public string Title
		{
			get { return tbkTitle.Text; }
			set
			{
				// Only a real change clears links, so assigning the same title again keeps them.
				if (value != tbkTitle.Text)
				{
					tbkTitle.Text = value;
					RemoveConnections();
				}
			}
		}

		public string Object
		{
			get { return tbkObject.Text; }
			set { tbkObject.Text = value; }
		}

		public string Return
		{
			get { return tbkReturn.Text; }
			set
			{
				tbkReturn.Text = value;
				// A leading '#' means the whole string is handed to ColorConverter; "#FF0000" for
				// example gives a red swatch behind black text.
				if (!string.IsNullOrEmpty(value) && value[0] == '#')
				{
					tbkReturn.Foreground = Brushes.Black;
					borColor.Visibility = Visibility.Visible;
					borColor.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(value));
				}
				else
				{
					tbkReturn.Foreground = Brushes.WhiteSmoke;
					borColor.Visibility = Visibility.Hidden;
				}
			}
		}

		public string Param
		{
			get { return tbkParam.Text; }
			set
			{
				// Null or empty hides the row; ShowParameterPart treats Collapsed the same as
				// Hidden.
				if (string.IsNullOrEmpty(value))
				{
					ShowParameterPart(Visibility.Collapsed);
				}
				else
				{
					ShowParameterPart(Visibility.Visible);
				}
				tbkParam.Text = value;
			}
		}

		public int ParameterCode
		{
			get { return conParam.Code; }
			set { conParam.Code = value; }
		}

		public int ObjectCode
		{
			get { return conObject.Code; }
			set { conObject.Code = value; }
		}

		public int ReturnCode
		{
			get { return conValue.Code; }
			set { conValue.Code = value; }
		}

		public void ShowObjectPart(Visibility visibility)
		{
			tbkObject.Visibility = visibility;
			conObject.Visibility = visibility;
		}

		public void HideObjectConnector()
		{
			conObject.Visibility = Visibility.Hidden;
		}

		public void ShowParameterPart(Visibility visibility)
		{
			// Height is 101 with the row and 70 without; the hosting DesignerItem stays 20 taller,
			// so 121 or 90.
			if (visibility == Visibility.Visible)
			{
				this.Height = 101;
				tbkParam.Visibility = Visibility.Visible;
				borParam.Visibility = Visibility.Visible;
				conParam.Visibility = Visibility.Visible;
			}
			else
			{
				this.Height = 70;
				tbkParam.Visibility = Visibility.Hidden;
				borParam.Visibility = Visibility.Hidden;
				conParam.Visibility = Visibility.Hidden;
			}

			DesignerItem item = Source.Utils.FindParent<DesignerItem>(this);
			if (item != null)
				item.Height = this.Height + 20;
		}

		public Visibility GetObjectVisiblity()
		{
			return tbkObject.Visibility;
		}

		public Visibility GetParameterVisiblity()
		{
			return borParam.Visibility;
		}

		public void CheckConnections()
		{
			FlowChartCtrl flowchart = Source.Utils.FindParent<FlowChartCtrl>(this);

			foreach (Connector con in Connectors)
			{
				int idx = 0;
				// idx only advances past kept links, because a removal shifts the next link into
				// the same index.
				while (con.Connections.Count != 0)
				{
					Connection conn = con.Connections[idx];
					Connector sink = conn.Sink;
					Connector src = conn.Source;
					//타입이 변수가 아니거나 ID가 틀리거나 타입코드가 2이상인데 세부타입 코드가 틀릴때
					if (sink.CType != ConnectorType.Variable || sink.GroupID != src.GroupID || (src.Code >= 2 && sink.Code != src.Code && sink.Code/100*100 != src.Code))
					{
						// Reached when the sink is not a Variable connector, the groups differ, or
						// the source code is 2 or more and matches neither the sink code nor the
						// sink code rounded down to hundreds. The link then leaves both ends and
						// the chart.
						sink.Connections.Remove(conn);
						src.Connections.Remove(conn);
						flowchart?.Children.Remove(conn);
						if (con.Connections.Count <= idx)
							break;
					}
					else
					{
						if (con.Connections.Count - 1 <= idx)
							break;
						idx += 1;
					}
				}
			}
		}

		public void RemoveConnections()
		{
			FlowChartCtrl flowchart = Source.Utils.FindParent<FlowChartCtrl>(this);

			foreach (Connector con in Connectors)
			{
				// Always takes the first link and removes it from both ends, so the list shrinks
				// on each pass as long as this connector is one of those ends.
				while (con.Connections.Count != 0)
				{
					Connection conn = con.Connections[0];
					conn.Sink?.Connections.Remove(conn);
					conn.Source?.Connections.Remove(conn);
					flowchart?.Children.Remove(conn);
				}
			}
		}

		public ValueCtrl()
		{
			this.InitializeComponent();
			Connectors = new List<Connector>();
			Connectors.Add(conObject);
			Connectors.Add(conValue);
			Connectors.Add(conParam);
		}

		public object Clone()
		{
			// Title is set on a control with no links, so its clearing does nothing. Param already
			// sets the row visibility, which is then forced to match the original below.
			ValueCtrl copy = new ValueCtrl()
			{
				Data = this.Data,
				Title = this.Title,
				Height = this.Height,
				Param = this.Param,
				Object = this.Object,
				Return = this.Return,
				ObjectCode = this.ObjectCode,
				ReturnCode = this.ReturnCode,
				ParameterCode = this.ParameterCode,
				tbkObject = { Visibility = tbkObject.Visibility }
			};
			// Connectors[0] is conObject, so this carries over an object connector hidden by
			// HideObjectConnector.
			copy.Connectors[0].Visibility = Connectors[0].Visibility;
			copy.ShowParameterPart(GetParameterVisiblity());
			return copy;
		}

		public List<Connector> GetConnectors()
		{
			return Connectors;
		}

		[Serializable]
		public class ValueData
		{
			public int Type { get; set; }
			public int SubType { get; set; }
			public double Value { get; set; }
			public double[] Vector;
			public string String { get; set; }
			public int FunctionCode { get; set; }
		}

		private void TbxIndex_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// Marking the event handled blocks any typed text containing a non-digit, so only
			// digits reach the box.
			e.Handled = regex.IsMatch(e.Text);
		}
	}
}
