/*
 * Pairs an Asset with the name it was imported under; the constructor sets both public fields.
 */
using ZalmeTor.Model;

namespace ZalmeTor.Source
{
    public class ImportReference
    {
        public Asset Asset;
        public string ImportedName;
        public ImportReference(Asset asset, string name)
        {
            Asset = asset;
            ImportedName = name;
        }
    }
}
