/*
 * Holds a declared variable as a Command: name, initial value text and a ResourceType taken from
 * the declared type name, with IsDefined starting false.
 */
using ZalmeTor.Model;
using ZalmeTor.Source;
using System;

namespace ZalmeTor.RenleNex
{
    public class Variable : Command
    {
        public int Index { get; set; }
        public string Value { get; set; }
        public bool IsDefined { get; set; }

        public ResourceType VType;

        public Variable(string name, string value, string vtype = "var")
        {
            Type = CommandType.Variable;
            Name = name;
            Value = value;
            IsDefined = false;
            // "var", the default, maps to LocalVariable rather than being parsed as a type name.
            if (vtype == "var")
                VType = ResourceType.LocalVariable;
            else
            {
                VType = ResourceType.None;
                Enum.TryParse<ResourceType>(vtype, out VType);
            }
        }
    }
}
