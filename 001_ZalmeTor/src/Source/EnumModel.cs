namespace ZalmeTor.Source
{
    /// <summary>
    /// One enum member for a combo box: the member name and its int value.
    /// </summary>
    public class EnumModel
    {
        public string Name { get; set; }
        public int Value { get; set; }
    }

    /// <summary>
    /// An enum member with the name of the category (round hundred) it belongs to.
    /// </summary>
    public class EnumCategoryModel : EnumModel
    {
        public string Category { get; set; }
    }
}
