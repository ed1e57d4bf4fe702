/*
 * Serializable payload pairing function type and function codes with arbitrary data.
 */
using System;

namespace FlowChart.Controls
{
	[Serializable]
	public class CommandData
	{
		public int FunctionTypeCode { get; set; }
		public int FunctionCode { get; set; }
		public object Data { get; set; }
	}
}
