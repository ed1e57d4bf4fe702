using System;

namespace ZalmeTor.Source
{
    /// <summary>
    /// The field of an asset that holds a reference: Name is the engine field ("textur", "child"),
    /// DisplayName its label, Index the item in a list field and SubName the list kind ("vidx",
    /// "lidx") or empty.
    /// </summary>
    [Serializable]
    public class Property
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string SubName { get; set; }

        public Property(int index, string name, string displayName, string subName)
        {
            Index = index;
            Name = name;
            DisplayName = displayName;
            SubName = subName;
        }
    }
}
