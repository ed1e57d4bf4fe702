/*
 * Command block of the flow chart with up to ten parameter rows, each backed by a border, a text
 * block and a connector at the same index. The constructor maps the named XAML parts into arrays
 * and collects connectors from the visual tree. That tree order is what makes indices 0–9 the
 * parameter connectors and 10 and 11 the input and output. ParameterCount resizes the control and
 * its hosting DesignerItem, CheckConnections drops links whose types no longer match, and Clone
 * copies text, codes and row visibility but no links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FlowChart.Controls
{
	public partial class CommandCtrl : UserControl, ICloneable, IFlowChartItem
	{
		private List<Connector> Connectors;

		public int ID { get; set; }
		public int Line { get; set; }
		public int CommandIndex { get; set; }

		public object Data { get; set; }
		/// <summary>
		/// Depends on the tree order collected in the constructor, so at least twelve connectors
		/// must be present.
		/// </summary>
		public Connector Input { get { return Connectors[10]; } } //CommandInput,
		public Connector Output { get { return Connectors[11]; } } //CommandOutput;

		public FlowChartItemType ItemType
		{
			get { return FlowChartItemType.Command; }
		}

		public string Title
		{
			get { return tbkTitle.Text; }
			set { tbkTitle.Text = value; }
		}

		public string Param1
		{
			get { return ParamText[0].Text; }
			set { ParamText[0].Text = value; }
		}
		public string Param2
		{
			get { return ParamText[1].Text; }
			set { ParamText[1].Text = value; }
		}
		public string Param3
		{
			get { return ParamText[2].Text; }
			set { ParamText[2].Text = value; }
		}
		public string Param4
		{
			get { return ParamText[3].Text; }
			set { ParamText[3].Text = value; }
		}
		public string Param5
		{
			get { return ParamText[4].Text; }
			set { ParamText[4].Text = value; }
		}
		public string Param6
		{
			get { return ParamText[5].Text; }
			set { ParamText[5].Text = value; }
		}
		public string Param7
		{
			get { return ParamText[6].Text; }
			set { ParamText[6].Text = value; }
		}
		public string Param8
		{
			get { return ParamText[7].Text; }
			set { ParamText[7].Text = value; }
		}
		public string Param9
		{
			get { return ParamText[8].Text; }
			set { ParamText[8].Text = value; }
		}
		public string Param10
		{
			get { return ParamText[9].Text; }
			set { ParamText[9].Text = value; }
		}

		private int paramcnt;
		public int ParameterCount
		{
			get { return paramcnt; }
			set
			{
				// Clamped to 0–10 and stored as clamped; a count of zero still lays out one row,
				// with connector 0 hidden.
				if (value > 10)
					value = 10;
				else if (value < 0)
					value = 0;
				paramcnt = value;

				if (value == 0)
				{
					value = 1;
					Connectors[0].Visibility = Visibility.Hidden;
				}
				else
				{
					Connectors[0].Visibility = Visibility.Visible;
				}

				// Base height covers the first row, which is never hidden here, and each extra row
				// adds 29. For a count of 3, rows 3–9 are hidden, rows 1 and 2 shown, and height
				// becomes 70 + 2×29 = 128.
				this.Height = 70;
				for (int i = value; i < 10; i++)
				{
					ParamBorder[i].Visibility = Visibility.Hidden;
				}
				for (int i = 1; i < value; i++)
				{
					this.Height += 29;
					ParamBorder[i].Visibility = Visibility.Visible;
				}
				// The enclosing DesignerItem, if any, is kept 20 units taller than the control, so
				// 148 in the example above.
				DesignerItem item = Source.Utils.FindParent<DesignerItem>(this);
				if (item != null)
					item.Height = this.Height + 20;
			}
		}



		/// <summary>
		/// Meant for idx 0–9; any other idx changes no text, but the code is still written to
		/// Connectors[idx].
		/// </summary>
		public void SetParameter(int idx, string name, int code)
		{
			switch (idx)
			{
				case 0: Param1 = name; break;
				case 1: Param2 = name; break;
				case 2: Param3 = name; break;
				case 3: Param4 = name; break;
				case 4: Param5 = name; break;
				case 5: Param6 = name; break;
				case 6: Param7 = name; break;
				case 7: Param8 = name; break;
				case 8: Param9 = name; break;
				case 9: Param10 = name; break;
			}
			Connectors[idx].Code = code;
		}

		public void SetParameterVisiblity(int idx, Visibility visibility)
		{
			ParamBorder[idx].Visibility = visibility;
		}

		public Visibility GetParameterVisiblity(int idx)
		{
			return ParamBorder[idx].Visibility;
		}

		public string GetParameter(int idx)
		{
			switch (idx)
			{
				case 0: return Param1;
				case 1: return Param2;
				case 2: return Param3;
				case 3: return Param4;
				case 4: return Param5;
				case 5: return Param6;
				case 6: return Param7;
				case 7: return Param8;
				case 8: return Param9;
				case 9: return Param10;
			}
			// Any index outside 0–9 yields an empty string.
			return "";
		}

		public int GetParameterCode(int idx)
		{
			return Connectors[idx].Code;
		}

		Border[] ParamBorder = new Border[10];
		TextBlock[] ParamText = new TextBlock[10];

		public CommandCtrl()
		{
			this.InitializeComponent();
			ParamBorder[0] = borParam1;
			ParamBorder[1] = borParam2;
			ParamBorder[2] = borParam3;
			ParamBorder[3] = borParam4;
			ParamBorder[4] = borParam5;
			ParamBorder[5] = borParam6;
			ParamBorder[6] = borParam7;
			ParamBorder[7] = borParam8;
			ParamBorder[8] = borParam9;
			ParamBorder[9] = borParam10;

			ParamText[0] = tbkParam1;
			ParamText[1] = tbkParam2;
			ParamText[2] = tbkParam3;
			ParamText[3] = tbkParam4;
			ParamText[4] = tbkParam5;
			ParamText[5] = tbkParam6;
			ParamText[6] = tbkParam7;
			ParamText[7] = tbkParam8;
			ParamText[8] = tbkParam9;
			ParamText[9] = tbkParam10;

			Connectors = Source.Utils.FindVisualChildren<Connector>(this.Content as DependencyObject).ToList();
		}

		public void CheckConnections()
		{
			FlowChartCtrl flowchart = Source.Utils.FindParent<FlowChartCtrl>(this);
			// Scans only the ten parameter connectors; input and output links are not checked.
			for (int i = 0; i < 10; i++)
			{
				int idx = 0;
				// idx only advances past kept links, because a removal shifts the next link into
				// the same index; the breaks end the walk once idx reaches the end of the list.
				while (Connectors[i].Connections.Count != 0)
				{
					Connection conn = Connectors[i].Connections[idx];
					Connector sink = conn.Sink;
					Connector src = conn.Source;
					//타입이 변수가 아니거나 ID가 틀리거나 타입코드가 2이상인데 세부타입 코드가 틀릴때
					if (sink.CType != ConnectorType.Variable || sink.GroupID != src.GroupID || (src.Code >= 2 && sink.Code != src.Code && sink.Code / 100 * 100 != src.Code))
					{
						// A link is kept only when the sink is a Variable connector in the same
						// group and the source code is below 2, equals the sink code, or equals
						// the sink code rounded down to hundreds. For example, source 300 with
						// sink 312 is kept, while source 312 with sink 300 is detached from both
						// ends and from the chart.
						sink.Connections.Remove(conn);
						src.Connections.Remove(conn);
						flowchart?.Children.Remove(conn);
						if (Connectors[i].Connections.Count <= idx)
							break;
					}
					else
					{
						if (Connectors[i].Connections.Count - 1 <= idx)
							break;
						idx += 1;
					}
				}
			}
		}

		public object Clone()
		{
			CommandCtrl copy = new CommandCtrl();
			copy.Data = this.Data;
			copy.Title = this.Title;
			copy.Height = this.Height;
			// Assigned to the field, so the setter's layout logic does not run; Height and row
			// visibility are copied directly instead.
			copy.paramcnt = this.paramcnt;
			copy.Param1 = this.Param1;
			copy.Param2 = this.Param2;
			copy.Param3 = this.Param3;
			copy.Param4 = this.Param4;
			copy.Param5 = this.Param5;
			copy.Param6 = this.Param6;
			copy.Param7 = this.Param7;
			copy.Param8 = this.Param8;
			copy.Param9 = this.Param9;
			copy.Param10 = this.Param10;
			// Connector codes and row visibility carry over; connections are not copied.
			for(int i = 0; i < 10;i++)
			{
				copy.Connectors[i].Code = Connectors[i].Code;
				copy.ParamBorder[i].Visibility = ParamBorder[i].Visibility;
			}
			return copy;
		}

		/// <summary>
		/// Hands out the control's own list, not a copy.
		/// </summary>
		public List<Connector> GetConnectors()
		{
			return Connectors;
		}
	}
}
