namespace FlowChart.Controls
{
    /// <summary>
    /// New means nothing has been copied or cut yet.
    /// </summary>
    public enum ClipboardType
    {
        New,
        Copy,
        Cut
    }
}
