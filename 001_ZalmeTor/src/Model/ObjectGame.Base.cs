/*
 * Holds an asset's index and ObjectType, set directly, copied from a CA3D_COBJECT's index and
 * type, or left at defaults.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System;

namespace ZalmeTor.Model
{
    [Serializable]

    public class ObjectGame:Asset
    {
        public ObjectType Type;

        public ObjectGame() { }

        public ObjectGame(int index, ObjectType type)
        {
            Index = index;
            Type = type;
        }

        public ObjectGame(CA3D_COBJECT o)
        {
            Index = o.index;
            Type = (ObjectType)o.type;
        }

    }
}
