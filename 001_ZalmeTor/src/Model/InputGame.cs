/*
 * Serializable asset tagged with a Source.Input value in Type; the copy constructor copies Type,
 * AssetType, Index and Icon, leaving other inherited members at defaults.
 */
using ZalmeTor.Source;
using System;

namespace ZalmeTor.Model
{
    [Serializable]
    public class InputGame : Asset
    {
        #region Fields

        public Source.Input Type;
        #endregion Fields

        #region Constructors

        public InputGame()
        {
        }

        public InputGame(InputGame input)
        {
            Type = input.Type;
            AssetType = input.AssetType;
            Index = input.Index;
            Icon = input.Icon;
        }
        #endregion Constructors
    }
}
