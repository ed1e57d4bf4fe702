namespace FlowChart.Controls
{
    /// <summary>
    /// SaveItem.Type stores this, so the order of the values must not change. CommandConnector
    /// has no node of its own.
    /// </summary>
    public enum FlowChartItemType
    {
        StartPoint,
        EndPoint,
        Command,
        CommandConnector,
        Condition,
        Object,
        Value
    }
}
