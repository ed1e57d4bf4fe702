namespace FlowChart.Controls
{
    /// <summary>
    /// In takes the flow and Variable takes a value (ValueCtrl's value connector and the object
    /// node's input). Out is the asking end of either kind. A Connection always runs from an Out
    /// (its Source) to an In or a Variable (its Sink).
    /// </summary>
    public enum ConnectorType
    {
        In,
        Out,
        Variable
    }
}
