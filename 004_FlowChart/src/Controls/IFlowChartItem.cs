using System.Collections.Generic;

namespace FlowChart.Controls
{
    /// <summary>
    /// A node of the chart, hosted by one DesignerItem. ID is the stamp of the last code
    /// generation or arrange pass that visited the node, not the DesignerItem's Guid.
    /// </summary>
    public interface IFlowChartItem
    {
        int ID { get; set; }
        int Line { get; set; }
        int CommandIndex { get; set; }
        object Data { get; set; }
        string Title { get; set; }
        /// <summary>
        /// Null when the node has no input (StartPointCtrl).
        /// </summary>
        Connector Input { get; }
        /// <summary>
        /// Null when the node has no output (EndPointCtrl, FlowObjectCtrl).
        /// </summary>
        Connector Output { get; }
        FlowChartItemType ItemType { get; }
        List<Connector> GetConnectors();
    }
}
