/*
 * Pairs an index with its new index and an integer type code.
 */
namespace ZalmeTor.Source
{
    public class ReferencedIndex
    {
        public int Index;
        public int NewIndex;

        public int Type;
        public ReferencedIndex(int idx, int nidx, int typ)
        {
            Index = idx;NewIndex = nidx; Type = typ;
        }
    }
}
