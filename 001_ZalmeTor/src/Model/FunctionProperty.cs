/*
 * Plain data record describing one callable function: numeric code, name, syntax text, owning
 * resource type, return type, MethodeType kind and ordered parameter resource types.
 */
using ZalmeTor.Source;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    public class FunctionProperty
    {
        #region Properties

        public int Code { get; set; }

        public string Name { get; set; }

        public string Syntax { get; set; }

        public ResourceType Type { get; set; }

        public ResourceType ReturnType { get; set; }

        public MethodeType MType { get; set; }
        #endregion Properties

        #region Fields

        /// <summary>
        /// Left null by the parameterless constructor, so readers must allow for a missing
        /// parameter list.
        /// </summary>
        public List<ResourceType> Parameter;
        #endregion Fields

        #region Constructors

        public FunctionProperty()
        {
        }

        public FunctionProperty(string n, int c, string s, ResourceType t, ResourceType r, MethodeType m, List<ResourceType> p)
        {
            Code = c;
            Name = n;
            Syntax = s;
            Type = t;
            MType = m;
            Parameter = p;
            ReturnType = r;
        }
        #endregion Constructors
    }
}
