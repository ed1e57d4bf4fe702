namespace FlowChart.Controls
{
    /// <summary>
    /// What a toolbox drag carries. FlowChartCtrl adds Data as a node when it is an IFlowChartItem
    /// control.
    /// </summary>
    public class DragObject
    {
        public object Data { get; set; }
    }
}
