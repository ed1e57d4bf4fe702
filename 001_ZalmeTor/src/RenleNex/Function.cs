/*
 * Pairs a resolved FunctionProperty with its argument strings as a CommandType.Function command;
 * ParserUtils.ExtractFunction builds it, putting any kept instance name first.
 */
using ZalmeTor.Model;
using ZalmeTor.Source;
using System;
using System.Collections.Generic;

namespace ZalmeTor.RenleNex
{
    public class Function : Command
    {
        public List<string> Parameters { get; set; }
        public FunctionProperty Func { get; set; }

        public Function(FunctionProperty func,List<string> param)
        {
            Type = CommandType.Function;
            Func = func;
            Parameters = param;
        }
    }
}
