/*
 * Serializable asset with no data of its own; the copy constructor copies only AssetType, Index
 * and Icon.
 */
using ZalmeTor.Source;
using System;

namespace ZalmeTor.Model
{
    [Serializable]
    public class HelperScreen : Asset
    {
        #region Constructors

        public HelperScreen()
        {
        }

        public HelperScreen(HelperScreen input)
        {
            AssetType = input.AssetType;
            Index = input.Index;
            Icon = input.Icon;
        }
        #endregion Constructors
    }
}
