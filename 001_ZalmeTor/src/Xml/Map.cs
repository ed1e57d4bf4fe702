/*
 * Pairs a name with a ResourceType; the constructor requires the name and defaults the type to
 * ResourceType.Value.
 */
using ZalmeTor.Source;
using System;

namespace ZalmeTor.Xml
{
    public class Map
    {
        public string Name { get; set; }
        public ResourceType Type { get; set; }
        public Map(string n,ResourceType t = ResourceType.Value)
        {
            Name = n;
            Type = t;
        }
    }
}
