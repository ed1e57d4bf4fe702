/*
 * Pairs a DataType with a double value. The parameterless constructor leaves both at their
 * defaults.
 */
using System;
namespace ZalmeTor.Source
{
    public class VariableItem
    {
        public VariableItem()
        {
        }
        public VariableItem(DataType type, double value)
        {
            Type = type;
            Value = value;
        }

        public DataType Type { get; set; }
        public double Value { get; set; }
    }
}
