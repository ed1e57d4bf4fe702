/*
 * Turns pieces of script statement text into command objects and encoded values. IfCollector
 * splits a loop header from its body for GetForeach, GetWhile and GetFor; ExtractFunction splits a
 * call at its first dot, gathers arguments with SplitFunctionParams and resolves the call through
 * FindFunction against a supplied function list. GetVariable and GetExpression turn declarations
 * and assignments into Variable and Expression commands, and ConvertValue encodes literals using
 * the static Enums map, which must be filled before enum members are converted.
 */
using CCodeEditorLib.Source;
using ZalmeTor.Model;
using ZalmeTor.Source;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalmeTor.RenleNex
{
    public static class ParserUtils
    {
        /// <summary>
        /// Collects the text inside the first outermost pair of parentheses, then everything after
        /// it as one further entry. For "while(a){b}"
        /// this yields "a" and "{b}". The buffer holds at most 500 characters between flushes.
        /// </summary>
        public static List<String> IfCollector(string condition)
        {
            // inP marks the first '(', which itself is not copied; cp marks that this outer pair
            // has closed; inI then keeps collecting everything after it. Example: "for(int
            // i=0;i<5;i++){x++;}" gives "int i=0;i<5;i++" and "{x++;}".
            bool inP = false;
            bool cp = false;
            bool inI = false;
            int ci = 0;
            int deep = 0;
            char[] buffer = new char[500];
            List<string> lst = new List<string>();
            for (int i = 0; i < condition.Length; i++)
            {
                char c = condition[i];
                if (c == '(')
                {
                    deep++;
                    if (!inP)
                        inP = true;
                    else
                    {
                        if (!cp || inI)
                            buffer[ci++] = c;
                    }
                }
                else if (c == ')')
                {
                    deep--;
                    // Only the ')' that first brings the depth back to 0 ends the condition; every
                    // later ')' is copied into the trailing part.
                    if (inP && deep == 0 && !cp)
                    {
                        cp = true;
                        inI = true;
                        lst.Add(new string(buffer,0,ci).Trim());
                        ci = 0;
                    }
                    else
                    {
                        buffer[ci++] = c;
                    }
                }
                else
                {
                    // Text before the first '(', such as the keyword, is dropped.
                    if ((inP && !cp) || inI)
                        buffer[ci++] = c;
                }
            }
            if(ci > 0)
                lst.Add(new string(buffer, 0, ci).Trim());
            return lst;
        }

        public static int FindGCode(string gc,List<string> GCodeList)
        {
            // Linear search returning the index of the first exact match, or -1.
            for(int i = 0;i < GCodeList.Count;i++)
            {
                if (gc == GCodeList[i])
                    return i;
            }
            return -1;
        }

        public static FunctionProperty FindFunction(ResourceType type,string funame, List<FunctionProperty> FunctionLst)
        {           
            // Matching on "Name(" keeps a function named rotate from matching a call rotatey(...).
            // When nothing matches the given type, codes strictly between 400 and 500 retry with
            // Control functions and those strictly between 600 and 700 with Object functions; any
            // other type returns null.
            var fu = FunctionLst.FirstOrDefault(p => p.Type == type && funame.StartsWith(p.Name + "("));
            if(fu == null)
            {
                if((int)type > 400 && (int)type < 500)
                {
                    fu = FunctionLst.FirstOrDefault(p => p.Type == ResourceType.Control && funame.StartsWith(p.Name + "("));
                }
                else if((int)type > 600 && (int)type < 700)
                {
                    fu = FunctionLst.FirstOrDefault(p => p.Type == ResourceType.Object && funame.StartsWith(p.Name + "("));
                }
            }
            return fu;
        }

        public static ResourceType FindResourceType(string exp)
        {
            ResourceType type = ResourceType.None;
            // Enum.TryParse is case-sensitive here and also accepts numeric text; on failure it
            // sets type to the enum's default value.
            Enum.TryParse<ResourceType>(exp, out type);
            return type;
        }

        /// <summary>
        /// Recognises two cast forms. "((T)x)" drops the leading "((" and trailing ')', splits
        /// "T)x" at ')' and yields Cast(T, "x"); "(x(T))" drops the first '(' and the final "))",
        /// splits "x(T" at '(' and yields Cast(T, "x"). Anything else returns null.
        /// </summary>
        public static Cast ExtractCast(string exp)
        {
            if (exp.StartsWith("((") && exp.EndsWith(")"))
            {
                exp = exp.Substring(2, exp.Length - 3);
                string[] castExp = exp.Split(')');
                ResourceType type = ResourceType.None;
                Enum.TryParse<ResourceType>(castExp[0].Trim(), out type);
                return new Cast(type, castExp[1].Trim());
            }
            else if (exp.EndsWith("))") && exp.StartsWith("("))
            {
                exp = exp.Substring(1, exp.Length - 3);
                string[] castExp = exp.Split('(');
                ResourceType type = FindResourceType(castExp[1].Trim());
                return new Cast(type, castExp[0].Trim());
            }
            return null;
        }

        public static Variable GetVariable(string exp)
        {
            // Example: "int x = 5" splits into "int x " and " 5", giving Variable("x", "5",
            // "int"); without '=' the value is "0", and more than one '=' returns null. Type and
            // name must be separated by one space.
            string[] exps = exp.Split('=');
            string[] var = exps[0].Split(' ');
            if (exps.Length == 2)
                return new Variable(var[1], exps[1].Trim(), var[0].Trim());
            else if (exps.Length == 1)
                return new Variable(var[1], "0", var[0].Trim()); 

            return null;
        }

        /// <summary>
        /// Maps an enum type name to its Type so ConvertValue can resolve "Type.Member" text.
        /// </summary>
        public static Dictionary<string, Type> Enums;

        public static object Assets { get; private set; }

        /// <summary>
        /// Only commas at depth 1 split arguments, text outside the outer parentheses is dropped
        /// and every space is removed. Example: "f(a + b, g(c, d))" gives "a+b" and "g(c,d)"; "f()"
        /// gives an empty list.
        /// </summary>
        public static List<string> SplitFunctionParams(string fcaller)
        {
            //rotatey(float angle)
            //rotatey(cameraspeed + cameraspeed,cameraspeed * cameraspeed)
            List<string> lst = new List<string>();         
            char[] buffer = new char[1000];     
            int ci = 0;
            int deep = 0;
            for (int i = 0; i < fcaller.Length; i++)
            {
                char c = fcaller[i];
                if (c == '(')
                {
                    if(deep > 0)
                        buffer[ci++] = c;
                    deep++;
                }
                else if (c == ')')
                {
                    deep--;
                    if (deep > 0)
                        buffer[ci++] = c;
                }
                else if (c == ',')
                {                    
                    if (deep > 0)
                    {
                        if (deep == 1)
                        {
                            lst.Add(new string(buffer, 0, ci).Trim().Replace(" ",string.Empty));
                            ci = 0;
                        }
                        else
                            buffer[ci++] = c;
                    }
                }
                else
                {
                    if (deep > 0)
                    {
                        buffer[ci++] = c;
                    }
                }
            }
            if (ci > 0)
                lst.Add(new string(buffer, 0, ci).Trim().Replace(" ", string.Empty));
            return lst;
        }

        public static Function ExtractFunction(string exp, List<Variable> Variables,List<Asset> Assets,List<FunctionProperty> FunctionLst)
        {
            //Point p = new Point(p.X,p.y,p.Z);
            string[] funcs = new string[2];
            exp = exp.Trim();
            // Only the first '.' splits, so funcs[1] is the whole remaining call text and funcs[0]
            // is the instance part, possibly a cast.
            int pointer = exp.IndexOf('.');
            if(pointer > -1)
            {
                string instancename = null;
                funcs[0] = exp.Substring(0, pointer);
                funcs[1] = exp.Substring(pointer + 1, exp.Length - pointer - 1);
                // For a cast, the lookups below use the cast's type name as the instance name.
                Cast cast = ExtractCast(funcs[0]);
                if (cast != null)
                    instancename = cast.Type.ToString();
                else
                    instancename = funcs[0];

                List<string> Params = new List<string>();
                Params.Add(instancename);
                // Arguments are taken from the call part only, so parentheses in the instance
                // part, such as a cast, are not counted as the outermost call.
                Params.AddRange(SplitFunctionParams(funcs[1]));
                
                // The instance name picks one branch: an asset of that name; else the Game, Utils
                // or Time group, whose calls drop the instance entry from the arguments; else a
                // variable, matched by its VType; else, with a cast, the cast type, which puts the
                // cast's inner expression in place of the type name. If the chosen branch finds no
                // function, null results. Example: "((T)obj).move(1,2)" with no asset or variable
                // named T gives arguments "obj", "1", "2".
                Asset ass = Assets != null ? Assets.FirstOrDefault(p => p.Name == instancename) : null;
                if (ass != null)
                {
                    FunctionProperty fu = FindFunction(ass.AssetType, funcs[1], FunctionLst);
                    if (fu != null)
                        return new Function(fu,Params);
                }
                else if (instancename == "Game")
                {
                    FunctionProperty fu = FindFunction(ResourceType.Game, funcs[1], FunctionLst);                   
                    if (fu != null)
                    {
                        Params.RemoveAt(0);
                        return new Function(fu, Params);
                    }
                }
                else if (instancename == "Utils")
                {
                    FunctionProperty fu = FindFunction(ResourceType.Utils, funcs[1], FunctionLst);
                    if (fu != null)
                    {
                        Params.RemoveAt(0);
                        return new Function(fu, Params);
                    }
                }
                else if (instancename == "Time")
                {
                    FunctionProperty fu = FindFunction(ResourceType.Time, funcs[1], FunctionLst);
                    if (fu != null)
                    {
                        Params.RemoveAt(0);
                        return new Function(fu, Params);
                    }
                }
                else if (instancename != null)
                {
                    Variable va = Variables.FirstOrDefault(p => p.Name == instancename);
                    if (va != null)
                    {
                        FunctionProperty fu = FindFunction(va.VType, funcs[1], FunctionLst);
                        if (fu != null)
                            return new Function(fu, Params);
                    }
                    else if(cast != null)
                    {
                        FunctionProperty fu = FindFunction(cast.Type, funcs[1], FunctionLst);
                        if (fu != null)
                        {
                            Params[0] = cast.Expression;
                            return new Function(fu, Params);
                        }
                    }
                }
            }

            // Reached when there is no '.' or no function matched.
            return null; 
        }

        public static Loop GetForeach(string exp)
        {            
            string loopname = null;
            string listname = null;
            string expression = null;
            //foreach(type itemname in items/list ){expression}
            var lst = IfCollector(exp);
            if(lst != null && lst.Count > 0)
            {
                var foreach1 = lst.FirstOrDefault()?.Split(' ');
                // The header must split on single spaces into exactly four tokens, as in "T item
                // in items"; otherwise the loop and list names stay null, but a Loop is still
                // returned.
                if(foreach1.Length == 4)
                {
                    loopname = foreach1[1];
                    listname = foreach1[3];
                }
                if (lst.Count > 1)
                    expression = lst[1];
            }
            return new Loop(LoopType.Foreach, loopname, listname, expression);
        }

        public static Loop GetWhile(string exp)
        {
            //while(bool condition){expression}
            var lst = IfCollector(exp);
            // Returns null only when IfCollector collected nothing; the body stays null when no
            // text follows the condition.
            if (lst != null && lst.Count > 0)
            {
                string expression = null;
                if (lst.Count > 1)
                    expression = lst[1];
                return new Loop(LoopType.While, lst.FirstOrDefault(), expression);
            }
            return null;
        }

        public static Loop GetFor(string exp)
        {
            //for(int i = 0; i < 5; i++){expression}
            var lst = IfCollector(exp);
            if (lst != null && lst.Count > 0)
            {
                var items = lst.FirstOrDefault()?.Split(';');
                // The header needs exactly three ';'-separated parts, passed on untrimmed;
                // otherwise null is returned.
                if (items.Length == 3)
                {
                    string expression = null;
                    if (lst.Count > 1)
                        expression = lst[1];
                    return new Loop(LoopType.For, items[0], items[1], items[2], expression);
                }
            }
            return null;
        }

        public static Expression GetExpression(string exp)
        {
            // The '=' test runs first, so "x = y++" is a SetValue with the untrimmed sides "x "
            // and " y++"; only text without '=' is checked for a trailing ++ or --, which is
            // stripped together with surrounding spaces to leave the name.
            string[] exps = exp.Split('=');
            if(exps.Length > 1)
            {
                return new Expression(ExperssionType.SetValue, exps[0], exps[1]);
            }
            else if (exp.EndsWith("++"))
            {
                return new Expression(ExperssionType.PlusPlus, exp.TrimEnd('+').Trim());
            }
            else if (exp.EndsWith("--"))
            {
                return new Expression(ExperssionType.MinusMinus, exp.TrimEnd('-').Trim());
            }
            return null;
        }

        public static bool IsNumber(string str)
        {         
            // Only the first one or two characters are checked: "5a" and ".5" count as numbers,
            // "-1" does not.
            if (Char.IsDigit(str[0]))
                return true;
            if(str[0] == '.')
            {
                if (Char.IsDigit(str[1]))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Encodes a literal as "code│0│value│". True, false and null share code 11, with value 1
        /// or 0. Strings use 12, colours 14, vectors 13, "new Type(...)" uses the type's own code
        /// with value 0, and numbers and enum members use the Value code (11).
        /// </summary>
        public static string ConvertValue(string exp)
        {
            if (string.IsNullOrEmpty(exp))
                return null;

            // Keywords compare case-insensitively, so "TRUE" is accepted.
            if (exp.ToLower() == "true")
                return string.Format("{0}│0│1│", (int)ResourceType.Value);
            if (exp.ToLower() == "false")
                return string.Format("{0}│0│0│", (int)ResourceType.Value);
            if (exp.ToLower() == "null")
                return string.Format("{0}│0│0│", (int)ResourceType.Value);
            // Trim removes every leading and trailing quote character and keeps the inner text as
            // is.
            if (exp[0] == '"')
                return string.Format("{0}│0│{1}│", (int)ResourceType.StringValue, exp.Trim(new char[]{'"'}));
            if (exp[0] == '#')
                return string.Format("{0}│0│{1}│", (int)ResourceType.ColorValue, Utils.GetUIntByColor(Utils.GetColorByHexWithSharp(exp)));
            if (exp.StartsWith("Vector("))
            {
                int index = 0;
                string vector = TextUtils.GetStringBetweenParanteses(exp, ref index);
                return string.Format("{0}│0│{1}│", (int)ResourceType.VectorValue, vector);
            }
            else
            {
                // "new T(...)" takes the word after the first space, up to '(', as the type; an
                // unknown type falls through to null.
                if (exp.StartsWith("new "))
                {
                    string[] types = exp.Split(' ');
                    if (types.Length > 1)
                    {
                        string[] tps = types[1].Split('(');
                        ResourceType type = ResourceType.None;
                        Enum.TryParse<ResourceType>(tps[0].Trim(), out type);
                        if (type != ResourceType.None)
                            return string.Format("{0}│0│0│", (int)type);
                    }                      
                }
                else
                {
                    // This is the Utils number test, not this class's IsNumber.
                    if (Utils.IsNumber(exp))
                    {
                        return string.Format("{0}│0│{1}│", (int)ResourceType.Value, exp);
                    }
                    // Enum members are written as "Type.Member" with exactly one dot;
                    // Enum.IsDefined matches the member name case-sensitively, and the member's
                    // integer value is written. Example: if Enums maps Dir to an enum where Left
                    // is 2, "Dir.Left" gives the Value code followed by "│0│2│".
                    string[] expr = exp.Split('.');
                    if(expr.Length == 2)
                    {
                        if (Enums.ContainsKey(expr[0]))
                        {
                            if (Enum.IsDefined(Enums[expr[0]], expr[1]))
                            {
                                int val = (int)System.Enum.Parse(Enums[expr[0]], expr[1]);
                                return string.Format("{0}│0│{1}│",(int)ResourceType.Value, val);
                            }                                
                        }
                    }
                }
            }
            return null;
        }
    }
}
