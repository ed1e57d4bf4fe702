/*
 * Enumerations that classify script commands, conditions, expressions and loops. Every member
 * takes its value from its position, so inserting a member renumbers the ones after it.
 */
using System.Windows;
using System.Windows.Controls;
using ZalmeTor.Source;
using ZalmeTor.Controls;
using Newtonsoft.Json;
using ZalmeTor.Windows;

namespace ZalmeTor.RenleNex
{
    public enum CommandType
    {
        None,
        Variable,
        Function,
        Condition,
        Loop,
        Expersion,
        Class
    };
    public enum ConditionType
    {
        If,
        ElseIf,
        Else,
        EndOfCondition
    }
    public enum ExperssionType
    {
        DefineVariable,
        SetValue,
        FunctionCall,
        PlusPlus,
        MinusMinus,
        Return,
        /// <summary>
        /// None is last here, at 6, so the default value of this type is DefineVariable, not None.
        /// </summary>
        None

    }
    public enum LoopType
    {
        For,
        Foreach,
        While,
        EndOfLoop
    }
}
