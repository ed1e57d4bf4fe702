/*
 * Represents an assignment, increment or decrement statement as a Command tagged
 * CommandType.Expersion, holding the target name and optional right-hand text.
 */
using CCodeEditorLib.Source;
using System;

namespace ZalmeTor.RenleNex
{
    public class Expression : Command
    {
        public ExperssionType EType { get; set; }
        public string Expressions { get; set; }
        public Expression(ExperssionType type, string name,string exp = null)
        {
            EType = type;
            Type = CommandType.Expersion;
            Name = name;
            Expressions = exp;
        }
    }
}
