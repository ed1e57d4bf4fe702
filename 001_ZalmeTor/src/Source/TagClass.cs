/*
 * Bundles a main object with an optional tag and an Add flag. The constructor defaults these to
 * null and true.
 */
namespace ZalmeTor.Source
{
    public class TagClass
    {
        public object Main { get; set; }
        public object Tag { get; set; }
        public bool Add { get; set; }

        public TagClass(object main, object tag = null, bool add = true)
        {
            Main = main;
            Tag = tag;
            Add = add;
        }
    }
}
