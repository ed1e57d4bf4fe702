/*
 * Plain data holders for copying, pasting and saving the chart. ClipboardObject bundles designer
 * items and connections under a clipboard type that starts as New. The serializable SaveItem keeps
 * an item's position, size, Z order and ten parameter slots. SaveConnection records a link by the
 * IDs of its two end items plus their connector names.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace FlowChart.Controls
{
	public class ClipboardObject
	{
		public ClipboardType Type { get; set; }
		public List<Connection> Connections { get; set; }
		public List<DesignerItem> Items { get; set; }

		public ClipboardObject()
		{
			Type = ClipboardType.New;
		}
	}

	[Serializable]
	public class SaveItem
	{
		public double X { get; set; }
		public double Y { get; set; }
		public Guid ID { get; set; }
		public int ZIndex { get; set; }
		public FlowChartItemType Type { get; set; }
		public object Data { get; set; }
		public string Title { get; set; }
		public double Width { get; set; }
		public double Height { get; set; }
		public int ParameterCount { get; set; }
		public int PropertyIndex { get; set; } = -1;
		public int[] ParameterCode = new int[10];
		public string[] Parameter = new string[10];
		public Visibility[] Visibility = new Visibility[10];
		public string ImageSource { get; set; }
	}

	[Serializable]
	public class SaveConnection
	{
		public Guid SinkID { get; set; }
		public Guid SourceID { get; set; }
		public string SinkName { get; set; }
		public string SourceName { get; set; }
	}
}
