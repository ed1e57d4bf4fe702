/*
 * Compiles the script text of an ActionGame into a line-based instruction text in two passes over
 * shared static state. Compile resets that state and runs StartCompile, which strips comments,
 * splits statements on semicolons and turns each into a Command: a definition, assignment, call,
 * condition, loop or block end. Declared names are collected in Variables along the way.
 * GenerateCode then walks Commands and joins three sections: local declarations (DCode),
 * executable lines (CCode) and value-producing get lines (GCode), which executable lines point to
 * by index. SetFunctions must run first, because every emitted line starts with a function code
 * looked up there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZalmeTor.Model;
using ZalmeTor.Source;
using CCodeEditorLib.Source;
using Microsoft.CodeAnalysis.CSharp;
using ZalmeTor.RenleNex.ExpressionParser;

namespace ZalmeTor.RenleNex
{
    /// <summary>
    /// All state is static, so one compile-and-generate cycle works over the same lists, counters
    /// and builders. Compile resets the parse-side fields and GenerateCode resets the output-side
    /// fields; the two reset disjoint sets.
    /// </summary>
    public static class CODAParser
    {

        /// <summary>
        /// Cleared when a block header is read and set again by a line starting with {. While it is
        /// false, the check at the end of each statement in StartCompile closes the block after one
        /// later statement, which is how brace-less bodies are handled.
        /// </summary>
        private static bool FindFirstAculad = true;
        /// <summary>
        /// Holds the lineno of the most recent block header or opening brace; a brace-less block is
        /// closed as soon as lineno moves past it.
        /// </summary>
        private static int ConditionLoopLine = 0;
        /// <summary>
        /// Running line counter shared with the recursive StartCompile calls. The first call resets
        /// it to 2 and drops two leading lines, so the first kept line of the trimmed text is
        /// numbered 3.
        /// </summary>
        private static int lineno = 2;
        private static List<Loop> Loops = new List<Loop>();

        /// <summary>
        /// Every name declared in the parsed text is gathered here during StartCompile, and
        /// GenerateCode adds the hidden foreach slots. Lookups take the first entry with a matching
        /// name. Index and IsDefined on these objects are set during generation.
        /// </summary>
        public static List<Variable> Variables = new List<Variable>();
        private static List<Function> Functions = new List<Function>();
        private static List<Condition> Conditions = new List<Condition>();
        private static List<Expression> Expressions = new List<Expression>();

        /// <summary>
        /// Flat, ordered command list that StartCompile fills, with each block followed later by
        /// the closing command SetEndOfConditionOrLoop adds. GenerateCode walks it by position and
        /// looks one and two entries ahead for conditions.
        /// </summary>
        public static List<Command> Commands { get; } = new List<Command>();

        /// <summary>
        /// The action being compiled; AddReference and RemoveAllReferences link and unlink assets
        /// against it, so Compile sets it before either runs.
        /// </summary>
        private static ActionGame ActionCode;
        /// <summary>
        /// Assets that script names can resolve to. It is searched with FirstOrDefault, so when two
        /// assets share a name the first one wins.
        /// </summary>
        public static List<Asset> Assets;
        /// <summary>
        /// Function catalogue stored by SetFunctions and also passed to ParserUtils to resolve
        /// dotted calls and asset functions.
        /// </summary>
        private static List<FunctionProperty> FunctionLst;

        /// <summary>
        /// Cached catalogue entries filled by SetFunctions. Each emitted line begins with the Code
        /// of one of them, and a name missing from the catalogue leaves its field null.
        /// </summary>
        private static FunctionProperty AddPublicVariableFunc;
        private static FunctionProperty GetPublicVariableFunc;
        private static FunctionProperty SetPublicVariableFunc;
        private static FunctionProperty SumPublicVariableFunc;
        private static FunctionProperty SubPublicVariableFunc;
        private static FunctionProperty MulPublicVariableFunc;
        private static FunctionProperty DivPublicVariableFunc;
        private static FunctionProperty PowPublicVariableFunc;
        private static FunctionProperty IncPublicVariableFunc;
        private static FunctionProperty DecPublicVariableFunc;
        private static FunctionProperty InVPublicVariableFunc;
        private static FunctionProperty DeVPublicVariableFunc;
        private static FunctionProperty MuVPublicVariableFunc;
        private static FunctionProperty DiVPublicVariableFunc;

        private static FunctionProperty AddLocalVariableFunc;
        private static FunctionProperty GetLocalVariableFunc;
        private static FunctionProperty SetLocalVariableFunc;
        private static FunctionProperty SumLocalVariableFunc;
        private static FunctionProperty SubLocalVariableFunc;
        private static FunctionProperty MulLocalVariableFunc;
        private static FunctionProperty DivLocalVariableFunc;
        private static FunctionProperty PowLocalVariableFunc;
        private static FunctionProperty IncLocalVariableFunc;
        private static FunctionProperty DecLocalVariableFunc;
        private static FunctionProperty InVLocalVariableFunc;
        private static FunctionProperty DeVLocalVariableFunc;
        private static FunctionProperty MuVLocalVariableFunc;
        private static FunctionProperty DiVLocalVariableFunc;

        private static FunctionProperty SumGetFunc;
        private static FunctionProperty SubGetFunc;
        private static FunctionProperty MulGetFunc;
        private static FunctionProperty DivGetFunc;
        private static FunctionProperty PowGetFunc;

        private static FunctionProperty GotoFunc;
        private static FunctionProperty ReturnFunc;
        private static FunctionProperty ForeachFunc;
        private static FunctionProperty GetAssetFunc;

        /// <summary>
        /// Comparison and logic entries serve as opcodes for condition lines, and ValidateFunc
        /// heads each conditional jump line.
        /// </summary>
        private static FunctionProperty GreaterGetFunc;
        private static FunctionProperty LessGetFunc;
        private static FunctionProperty GreaterEqualGetFunc;
        private static FunctionProperty LessEqualGetFunc;
        private static FunctionProperty EqualGetFunc;
        private static FunctionProperty NotEqualGetFunc;
        private static FunctionProperty OrGetFunc;
        private static FunctionProperty AndGetFunc;
        private static FunctionProperty ValidateFunc;

        /// <summary>
        /// Stores the catalogue and picks out each needed entry by resource type and name.
        /// FirstOrDefault takes the first match when names repeat and gives null when a name is
        /// absent.
        /// </summary>
        public static void SetFunctions(List<FunctionProperty> funcs)
        {
            FunctionLst = funcs;
            // Control-flow entries are restricted to ResourceType.Action, so an entry with the
            // same name under another type is not picked.
            GotoFunc = FunctionLst.Where(p => p.Type == ResourceType.Action && p.Name == "GoTo").FirstOrDefault();
            ReturnFunc = FunctionLst.Where(p => p.Type == ResourceType.Action && p.Name == "ReturnWithValue").FirstOrDefault();
            ForeachFunc = FunctionLst.Where(p => p.Type == ResourceType.Action && p.Name == "Foreach").FirstOrDefault();

            // The public and local families share the same operation names and are told apart only
            // by ResourceType.Variable versus ResourceType.LocalVariable.
            AddPublicVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.Variable && p.Name == "AddPublicVariable").FirstOrDefault();
            GetPublicVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.Variable && p.Name == "GetPublicVariable").FirstOrDefault();
            SetPublicVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.Variable && p.Name == "SetPublicVariable").FirstOrDefault();
            SumPublicVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.Variable && p.Name == "SumPublicVariable").FirstOrDefault();
            SubPublicVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.Variable && p.Name == "SubPublicVariable").FirstOrDefault();
            MulPublicVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.Variable && p.Name == "MulPublicVariable").FirstOrDefault();
            DivPublicVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.Variable && p.Name == "DivPublicVariable").FirstOrDefault();
            DivPublicVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.Variable && p.Name == "DivPublicVariable").FirstOrDefault();
            PowPublicVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.Variable && p.Name == "PowPublicVariable").FirstOrDefault();
            IncPublicVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.Variable && p.Name == "IncPublicVariable").FirstOrDefault();
            DecPublicVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.Variable && p.Name == "DecPublicVariable").FirstOrDefault();
            InVPublicVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.Variable && p.Name == "InVPublicVariable").FirstOrDefault();
            DeVPublicVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.Variable && p.Name == "DeVPublicVariable").FirstOrDefault();
            MuVPublicVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.Variable && p.Name == "MuVPublicVariable").FirstOrDefault();
            DiVPublicVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.Variable && p.Name == "DiVPublicVariable").FirstOrDefault();

            AddLocalVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.LocalVariable && p.Name == "AddLocalVariable").FirstOrDefault();
            GetLocalVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.LocalVariable && p.Name == "GetLocalVariable").FirstOrDefault();
            SetLocalVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.LocalVariable && p.Name == "SetLocalVariable").FirstOrDefault();
            SumLocalVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.LocalVariable && p.Name == "SumLocalVariable").FirstOrDefault();
            SubLocalVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.LocalVariable && p.Name == "SubLocalVariable").FirstOrDefault();
            MulLocalVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.LocalVariable && p.Name == "MulLocalVariable").FirstOrDefault();
            DivLocalVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.LocalVariable && p.Name == "DivLocalVariable").FirstOrDefault();
            DivLocalVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.LocalVariable && p.Name == "DivLocalVariable").FirstOrDefault();
            PowLocalVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.LocalVariable && p.Name == "PowLocalVariable").FirstOrDefault();
            IncLocalVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.LocalVariable && p.Name == "IncLocalVariable").FirstOrDefault();
            DecLocalVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.LocalVariable && p.Name == "DecLocalVariable").FirstOrDefault();
            InVLocalVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.LocalVariable && p.Name == "InVLocalVariable").FirstOrDefault();
            DeVLocalVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.LocalVariable && p.Name == "DeVLocalVariable").FirstOrDefault();
            MuVLocalVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.LocalVariable && p.Name == "MuVLocalVariable").FirstOrDefault();
            DiVLocalVariableFunc = FunctionLst.Where(p => p.Type == ResourceType.LocalVariable && p.Name == "DiVLocalVariable").FirstOrDefault();

            // These five arithmetic lookups match by name alone with no resource type filter,
            // unlike the groups around them.
            SumGetFunc = FunctionLst.Where(p => p.Name == "SumGet").FirstOrDefault();
            SubGetFunc = FunctionLst.Where(p => p.Name == "SubGet").FirstOrDefault();
            MulGetFunc = FunctionLst.Where(p => p.Name == "MulGet").FirstOrDefault();
            DivGetFunc = FunctionLst.Where(p => p.Name == "DivGet").FirstOrDefault();
            PowGetFunc = FunctionLst.Where(p => p.Name == "PowGet").FirstOrDefault();

            // GetAsset is used by ConditionPars to read assets that are not variables.
            GetAssetFunc = FunctionLst.Where(p => p.Type == ResourceType.Game && p.Name == "GetAsset").FirstOrDefault();

            GreaterGetFunc = FunctionLst.Where(p => p.Type == ResourceType.Condition && p.Name == "GreaterGet").FirstOrDefault();
            LessGetFunc = FunctionLst.Where(p => p.Type == ResourceType.Condition && p.Name == "LessGet").FirstOrDefault();
            GreaterEqualGetFunc = FunctionLst.Where(p => p.Type == ResourceType.Condition && p.Name == "GreaterEqualGet").FirstOrDefault();
            LessEqualGetFunc = FunctionLst.Where(p => p.Type == ResourceType.Condition && p.Name == "LessEqualGet").FirstOrDefault();
            EqualGetFunc = FunctionLst.Where(p => p.Type == ResourceType.Condition && p.Name == "EqualGet").FirstOrDefault();
            NotEqualGetFunc = FunctionLst.Where(p => p.Type == ResourceType.Condition && p.Name == "NotEqualGet").FirstOrDefault();
            OrGetFunc = FunctionLst.Where(p => p.Type == ResourceType.Condition && p.Name == "OrGet").FirstOrDefault();
            AndGetFunc = FunctionLst.Where(p => p.Type == ResourceType.Condition && p.Name == "AndGet").FirstOrDefault();
            ValidateFunc = FunctionLst.Where(p => p.Type == ResourceType.Condition && p.Name == "Validate").FirstOrDefault();
        }

        #region Get Codes

        /// <summary>
        /// Index of the next line in the GCode section. A command refers to a get line by writing
        /// the Command resource type, 0 and such an index, so a reference lands on the intended
        /// line only when the counter equals the number of GCode lines written before it.
        /// </summary>
        static int GCCounter = 0;
        /// <summary>
        /// Next local-variable slot. The value taken is stored in Variable.Index and written in the
        /// GetLocalVariable and SetLocalVariable lines for that variable.
        /// </summary>
        static int DefVarCounter = 0;
        static List<string> GCodeList = new List<string>();
        /// <summary>
        /// Executable lines in emission order. They are kept as separate builders so an opening
        /// line, such as a condition's FirstLine or an else's JumpToEnd, can sit in the list
        /// unfinished and have its jump target appended when the block closes. A builder's position
        /// in the list is the line number that jumps and CommandIndex use.
        /// </summary>
        static List<StringBuilder> CCode = new List<StringBuilder>();
        /// <summary>
        /// Get-line section, output after all CCode. Its lines compute values (variable reads,
        /// arithmetic, comparisons and calls with results) that executable lines refer to by
        /// GCCounter index.
        /// </summary>
        static StringBuilder GCode = new StringBuilder("");
        /// <summary>
        /// Declaration section, output first, so every local slot is declared with 0 ahead of all
        /// executable lines, wherever its declaration appeared in the text.
        /// </summary>
        static StringBuilder DCode = new StringBuilder("");
        
        /// <summary>
        /// Maps each intermediate ResultName produced by ExpressionParser to the GCode index of its
        /// line, so a later operation naming that result points back to it. Compile clears it and
        /// GenerateCode does not; Dictionary.Add throws on a name that is already present.
        /// </summary>
        private static Dictionary<string, int> VariableGetIndex = new Dictionary<string, int>();
        /// <summary>
        /// Stack of open blocks used while StartCompile runs. Each header pushes and each closing
        /// brace or end of a brace-less body pops, so blocks close innermost first.
        /// </summary>
        private static Stack<Command> LastCommand = new Stack<Command>();

        private static void GenerateDefaultEnums(StringBuilder builder)
        {
        }

        private static int AddGetCode(string gcode)
        {
            for(int i = 0; i < GCodeList.Count; i++)
            {
                if (GCodeList[i] == gcode)
                    return i;
            }
            GCodeList.Add(gcode);
            return GCodeList.Count - 1;
        }

        /// <summary>
        /// Records a two-way link between the current action and an asset: the action lists the
        /// asset, the asset lists the action as a usage, and the asset is then flagged as
        /// referenced through MainWindow.EVNEBEX. Every call appends, so an asset named three times
        /// gets three entries on each side; RemoveAllReferences removes them by matching objects.
        /// </summary>
        private static void AddReference(Asset ast)
        {
            // Either side may not have a list yet, so each one is created on first use.
            if(ActionCode.References == null)
                ActionCode.References = new List<UsageReference>();
            ActionCode.References.Add(new UsageReference(ast, new Property(0, "", "", "")));
            if (ast.Usages == null)
                ast.Usages = new List<UsageReference>();
            ast.Usages.Add(new UsageReference(ActionCode, new Property(0, "", "", "")));
            MainWindow.EVNEBEX.SetReferenced_CA3D(ast.Index, ast.SceneIndex, (int)ast.AssetType, true);
        }

        /// <summary>
        /// Emits a local declaration for a Variable command straight into CCode and takes the next
        /// slot. The initial value becomes one operand. A call of the form Asset.Function(args)
        /// becomes a GCode call line referenced by index. A value without parentheses is written as
        /// a literal Value operand. An empty value becomes 0.
        /// </summary>
        private static void VariablePars(Command item)
        {
            Variable v = item as Variable;
            StringBuilder sb = new StringBuilder(string.Format("{0}", AddLocalVariableFunc.Code));
            CCode.Add(sb);
            v.Index = DefVarCounter++;
            if (!string.IsNullOrEmpty(v.Value))
            {
                int index = -1;
                // The helper also reports a position through index. Either a non-empty
                // parenthesised part or a found position marks the value as a call rather than a
                // constant.
                string pars = TextUtils.GetStringBetweenParanteses(v.Value, ref index);
                if (!string.IsNullOrEmpty(pars) || index > -1)
                {
                    // Only the first two dot-separated parts are used, the asset name and the
                    // function with its arguments. A value without a dot, or an asset or function
                    // that cannot be found, leaves the line with no value operand.
                    string[] clfun = v.Value.Split('.');
                    if (clfun.Length > 1)
                    {
                        clfun[0] = clfun[0].Trim();
                        Asset cla = Assets.FirstOrDefault(p => p.Name == clfun[0]);
                        if (cla != null)
                        {
                            clfun[1] = clfun[1].Trim();
                            FunctionProperty func = ParserUtils.FindFunction(cla.AssetType, clfun[1], FunctionLst);
                            if (func != null)
                            {
                                // The declaration gets a reference to the GCode line about to be
                                // written. GCode then gets the function code followed by the
                                // asset's type, scene and index as the call target.
                                sb.Append(string.Format("│{0}│0│{1}│", (int)ResourceType.Command, GCCounter++));
                                GCode.Append(string.Format("{0}│{1}│{2}│{3}│", func.Code, (int)cla.AssetType, cla.SceneIndex, cla.Index));
                                AddReference(cla);

                                // Arguments are split on commas, and only those naming an asset
                                // are written, as type, scene and index triples; any other
                                // argument text is dropped. The call line is ended with a newline
                                // either way.
                                string fpars = TextUtils.GetStringBetweenParanteses(clfun[1], ref index);
                                if (!string.IsNullOrEmpty(fpars))
                                {
                                    string[] ps = fpars.Split(',');
                                    for (int i = 0; i < ps.Length; i++)
                                    {
                                        ps[i] = ps[i].Trim();
                                        cla = Assets.FirstOrDefault(p => p.Name == ps[i]);
                                        if (cla != null)
                                        {
                                            GCode.Append(string.Format("{0}│{1}│{2}│", (int)cla.AssetType, cla.SceneIndex, cla.Index));
                                            AddReference(cla);
                                        }
                                    }
                                    GCode.Append("\n");
                                }
                                else
                                    GCode.Append("\n");
                            }
                        }
                    }
                }
                else
                {
                    //value is constant
                    sb.Append(string.Format("│{0}│0│{1}│", (int)ResourceType.Value, v.Value));
                }
            }
            else
                sb.Append(string.Format("│{0}│0│{1}│", (int)ResourceType.Value, 0));
            // Ends the declaration line in every branch.
            sb.Append("\n");
        }

        /// <summary>
        /// Turns one Expression command into an executable line in VarGc plus any supporting GCode
        /// lines. The first part picks the line head from the expression kind: define, assign, ++,
        /// --, return or call. The second part evaluates exp.Expressions and appends the value
        /// operand to VarGc. Define, assign and return fall through to the second part. ++, -- and
        /// accepted SET calls return before it.
        /// </summary>
        private static void ExpressionPars(Expression exp)
        {
            // Per-operation buffers: GET holds the operation line, GET_2 the variable reads it
            // points to, and sb_gets the call lines of function operands.
            string GET = "";
            string GET_2 = "";
            StringBuilder sb_gets = null;
            StringBuilder SET = new StringBuilder("");
            // The executable line for this expression. It is added to CCode before it is finished,
            // so the operand appended later in the second part still reaches the output.
            StringBuilder VarGc = new StringBuilder("");
            if (exp.EType == ExperssionType.DefineVariable)
            {
                // The lookup takes the first declared variable with this name, so a second
                // declaration of the same name finds the already-defined entry and is reported as
                // a redefinition.
                Variable v = Variables.FirstOrDefault(p => p.Name == exp.Name);
                if (v != null)
                {
                    if (!v.IsDefined)
                    {
                        v.IsDefined = true;
                        v.Index = DefVarCounter++;
                        // The slot is declared in DCode with 0. The real initial value is assigned
                        // by the SetLocalVariable line, whose value operand the second part
                        // appends.
                        DCode.Append(string.Format("{0}│{1}│0│0│\n", AddLocalVariableFunc.Code, (int)ResourceType.Value));
                        VarGc.Append(string.Format("{0}│{1}│0│{2}│", SetLocalVariableFunc.Code, (int)ResourceType.LocalVariable, v.Index));
                        CCode.Add(VarGc);
                    }
                    else
                        Errors.AppendLine(string.Format("Error in line {0} : variable {1} redefination again error", exp.LineNumber, v.Name));
                }
            }
            else if (exp.EType == ExperssionType.SetValue)
            {
                // An assignment target is tried as a local first, then as an asset.
                Variable v = Variables.FirstOrDefault(p => p.Name == exp.Name);
                if (v != null)
                {
                    // Variables are collected for the whole text before generation, so a name
                    // declared further down is still found. Comparing line numbers rejects that
                    // use: a variable declared on lineno 9 and assigned on lineno 6 is reported.
                    if (v.LineNumber <= exp.LineNumber)
                    {
                        VarGc.Append(string.Format("{0}│{1}│0│{2}│", SetLocalVariableFunc.Code, (int)ResourceType.LocalVariable, v.Index));
                        CCode.Add(VarGc);
                    }
                    else
                    {
                        Errors.AppendLine(string.Format("Error in line {0} : variable [ {1} ] use before define variable in line {2}.", exp.LineNumber, exp.Name, v.LineNumber));
                    }
                }
                else
                {
                    // A name that is not a local is tried as an asset and written with
                    // SetPublicVariable and the asset's type and index.
                    Asset a = Assets.FirstOrDefault(p => p.Name == exp.Name);
                    if (a != null)
                    {
                        VarGc.Append(string.Format("{0}│{1}│0│{2}│", SetPublicVariableFunc.Code, (int)a.AssetType, a.Index));
                        CCode.Add(VarGc);
                        AddReference(a);
                    }
                    else
                    {
                        // For a dotted name the error reports only the part before the first dot.
                        if (exp.Name != null)
                        {
                            var clpars = exp.Name.Split('.');
                            if (clpars != null && clpars.Length > 0)
                                Errors.AppendLine(string.Format("Error in line {0} : asset [ {1} ] not found, maybe delete or rename it.", exp.LineNumber, clpars[0]));
                            else
                                Errors.AppendLine(string.Format("Error in line {0} : asset not found, maybe delete or rename it.", exp.LineNumber));
                        }
                        else
                            Errors.AppendLine(string.Format("Error in line {0} : asset not found, maybe delete or rename it.", exp.LineNumber));
                    }
                }
            }
            else if (exp.EType == ExperssionType.PlusPlus)
            {
                // ++ writes one increment line on a local slot or a public asset and then returns,
                // skipping the value part because there is no operand.
                var v = Variables.FirstOrDefault(p => p.Name == exp.Name);
                if (v != null)
                {
                    CCode.Add(new StringBuilder(string.Format("{0}│{1}│0│{2}│\n", IncLocalVariableFunc.Code, (int)ResourceType.LocalVariable, v.Index)));
                }
                else
                {
                    Asset asset = Assets.FirstOrDefault(p => p.Name == exp.Name);
                    if (asset != null)
                    {
                        CCode.Add(new StringBuilder(string.Format("{0}│{1}│0│{2}│\n", IncPublicVariableFunc.Code, (int)asset.AssetType, asset.Index)));
                        AddReference(asset);
                    }
                    else
                        Errors.AppendLine(string.Format("Error in line {0} : define variable for increment (++) statment", exp.LineNumber));
                }
                return;
            }
            else if (exp.EType == ExperssionType.MinusMinus)
            {
                // Same as ++, using the decrement entries.
                var v = Variables.FirstOrDefault(p => p.Name == exp.Name);
                if (v != null)
                {
                    CCode.Add(new StringBuilder(string.Format("{0}│{1}│0│{2}│\n", DecLocalVariableFunc.Code, (int)ResourceType.LocalVariable, v.Index)));
                }
                else
                {
                    Asset asset = Assets.FirstOrDefault(p => p.Name == exp.Name);
                    if (asset != null)
                    {
                        CCode.Add(new StringBuilder(string.Format("{0}│{1}│0│{2}│\n", DecPublicVariableFunc.Code, (int)asset.AssetType, asset.Index)));
                        AddReference(asset);
                    }
                    else
                        Errors.AppendLine(string.Format("Error in line {0} : define variable for decrement (--) statment", exp.LineNumber));
                }
                return;
            }
            else if (exp.EType == ExperssionType.Return)
            {
                // Only the head is written here. The returned value is appended by the second part
                // from the text after return; a bare return adds no operand.
                VarGc.Append(string.Format("{0}│", ReturnFunc.Code));
                CCode.Add(VarGc);
            }
            else if (exp.EType == ExperssionType.FunctionCall)
            {
                // A statement call must be a SET or GetSet function; FunctionPars writes its own
                // CCode line and the method returns. A GET-only function used as a statement is
                // reported. A name that cannot be resolved is reported by its last dotted part.
                Function func = ParserUtils.ExtractFunction(exp.Expressions, Variables, Assets, FunctionLst);
                if (func != null)
                {
                    if (func.Func.MType == MethodeType.SET || func.Func.MType == MethodeType.GetSet)
                    {
                        if (exp.Name == null || (exp.EType != ExperssionType.None && exp.EType != ExperssionType.SetValue))
                        {
                            FunctionPars(func);
                        }
                        else
                            Errors.AppendLine(string.Format("Error in line {0} : function {1} without return a value", exp.LineNumber, func.Func.Name));
                        return;
                    }
                    else
                        Errors.AppendLine(string.Format("Error in line {0} : function {1} is a Get Function.", exp.LineNumber, func.Func.Name));
                }
                else
                {
                    string[] exps = exp.Expressions.Split('.');
                    if (exps != null && exps.Length > 0)
                        Errors.AppendLine(string.Format("Error in line {0} : function {1} not found!", exp.LineNumber, exps[exps.Length - 1]));
                    else
                        Errors.AppendLine(string.Format("Error in line {0} : function {1} not found!", exp.LineNumber, exp.Expressions));
                }
            }

            // Second part: ExpressionParser.Parser splits the value text into binary operations in
            // Expss. Each operation has a SyntaxKind, left and right operand texts and a
            // ResultName. Operands may name the results of earlier operations.
            if (!string.IsNullOrEmpty(exp.Expressions))
            {
                ExpressionParser.Parser.Parse(exp.Expressions);
                if (ExpressionParser.Parser.Expss != null && ExpressionParser.Parser.Expss.Count > 0)
                {
                    int res_gPos = 0;
                    // For a single-operation assignment the reference to the operation line is
                    // written before the loop, while GCCounter still equals that line's index.
                    // Every other case writes it after the loop from res_gPos.
                    if (ExpressionParser.Parser.Expss.Count == 1 && exp.EType == ExperssionType.SetValue)
                        VarGc.Append(string.Format("{0}│0│{1}│\n", (int)ResourceType.Command, GCCounter));
                    foreach (var ep in ExpressionParser.Parser.Expss)
                    {
                        GET = "";
                        GET_2 = "";
                        sb_gets = null;
                        // Starts as the index this operation's line gets when nothing is written
                        // ahead of it.
                        res_gPos = GCCounter;
                        switch (ep.Type)
                        {
                            // Only the four arithmetic kinds get an opcode here. Comparison and
                            // logical kinds are mapped in ConditionPars.
                            case SyntaxKind.AddExpression:
                                GET += string.Format("{0}│", SumGetFunc.Code);
                                break;
                            case SyntaxKind.SubtractExpression:
                                GET += string.Format("{0}│", SubGetFunc.Code);
                                break;
                            case SyntaxKind.MultiplyExpression:
                                GET += string.Format("{0}│", MulGetFunc.Code);
                                break;
                            case SyntaxKind.DivideExpression:
                                GET += string.Format("{0}│", DivGetFunc.Code);
                                break;
                        }

                        Variable VLeft = Variables.Where(p => p.Name == ep.Left).FirstOrDefault();
                        Variable VRight = Variables.Where(p => p.Name == ep.Right).FirstOrDefault();

                        //leftside
                        if (ep.Left != null)
                        {
                            // A local operand reserves the next index after the operation line and
                            // queues a GetLocalVariable line for it. Trace for a + b, both locals,
                            // starting at GCCounter 0: a gets 1, b gets 2, the operation line is
                            // written at 0, GCCounter becomes 3, and the two reads follow at 1 and
                            // 2.
                            if (VLeft != null)
                            {
                                GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter = GCCounter + 1);
                                GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetLocalVariableFunc.Code, (int)ResourceType.LocalVariable, VLeft.Index);
                            }
                            else
                            {
                                // A public asset operand works the same way with a
                                // GetPublicVariable line, and the asset reference is recorded.
                                Asset asset = Assets.FirstOrDefault(p => p.Name == ep.Left);
                                if (asset != null)
                                {
                                    GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter = GCCounter + 1);
                                    GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetPublicVariableFunc.Code, (int)asset.AssetType, asset.Index);
                                    AddReference(asset);
                                }
                                else
                                {
                                    // A plain word that is neither a local nor an asset is either
                                    // the ResultName of an earlier operation, referenced by its
                                    // recorded index, or a literal converted by
                                    // ParserUtils.ConvertValue.
                                    int fpos = ep.Left.IndexOf('.');
                                    if (fpos == -1)
                                    {
                                        if (VariableGetIndex.ContainsKey(ep.Left))
                                        {
                                            int ix = VariableGetIndex[ep.Left];
                                            GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, ix);
                                        }
                                        else
                                            GET += ParserUtils.ConvertValue(ep.Left);
                                    }
                                    else
                                    {
                                        // A dotted operand is tried as a function call. Only GET
                                        // or GetSet functions give a value, and the call line from
                                        // FunctionGetPars is written ahead of the operation line.
                                        var func = ParserUtils.ExtractFunction(ep.Left, Variables, Assets, FunctionLst);
                                        //Check if function is valid and return value
                                        if (func != null)
                                        {
                                            if (func.Func.MType == MethodeType.GET || func.Func.MType == MethodeType.GetSet)
                                            {
                                                GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                                                sb_gets = FunctionGetPars(func);
                                            }
                                            else
                                            {
                                                Errors.AppendLine(string.Format("Error in line {0} : function {1} without return a value", exp.LineNumber, func.Func.Name));
                                            }
                                        }
                                        else
                                        {
                                            // Dotted text that resolves to no function, such as a
                                            // number with a decimal point, is converted as a
                                            // literal.
                                            GET += ParserUtils.ConvertValue(ep.Left);
                                        }
                                    }
                                }
                            }
                        }

                        //rightside
                        if (ep.Right != null)
                        {
                            if (VRight != null)
                            {
                                GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter = GCCounter + 1);
                                GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetLocalVariableFunc.Code, (int)ResourceType.LocalVariable, VRight.Index);
                            }
                            else
                            {
                                Asset asset = Assets.FirstOrDefault(p => p.Name == ep.Right);
                                if (asset != null)
                                {
                                    GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter = GCCounter + 1);
                                    GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetPublicVariableFunc.Code, (int)asset.AssetType, asset.Index);
                                    AddReference(asset);
                                }
                                else
                                {
                                    int fpos = ep.Right.IndexOf('.');
                                    if (fpos == -1)
                                    {
                                        if (VariableGetIndex.ContainsKey(ep.Right))
                                        {
                                            int ix = VariableGetIndex[ep.Right];
                                            GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, ix);
                                        }
                                        else
                                            GET += ParserUtils.ConvertValue(ep.Right);
                                    }
                                    else
                                    {
                                        var func = ParserUtils.ExtractFunction(ep.Right, Variables, Assets, FunctionLst);
                                        //Check if function is valid and return value
                                        if (func != null)
                                        {
                                            if (func.Func.MType == MethodeType.GET || func.Func.MType == MethodeType.GetSet)
                                            {
                                                GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                                                // When both sides are calls, the right call's lines
                                                // follow the left's in the same buffer.
                                                if (sb_gets == null)
                                                    sb_gets = FunctionGetPars(func);
                                                else
                                                    sb_gets.Append(FunctionGetPars(func));
                                            }
                                            else
                                            {
                                                Errors.AppendLine(string.Format("Error in line {0} : function {1} without return a value", exp.LineNumber, func.Func.Name));
                                            }
                                        }
                                        else
                                        {
                                            GET += ParserUtils.ConvertValue(ep.Right);
                                        }
                                    }
                                }
                            }
                        }

                        // Call lines are written before the operation line, so the operation's own
                        // index moves to the current counter. For f.x() + 1 starting at GCCounter
                        // 0, the call is reserved at 0 and the counter becomes 1; the call line is
                        // written at 0 and the operation line at 1.
                        if (sb_gets != null)
                        {
                            GCode.Append(sb_gets);
                            res_gPos = GCCounter;
                        }

                        // Recording the index under ResultName lets later operations here and in
                        // ConditionPars point at this line.
                        VariableGetIndex.Add(ep.ResultName, res_gPos);
                        GCode.Append(GET + "\n");
                        // The counter moves past the operation line, and the queued reads are then
                        // written at the indices reserved for them above.
                        GCCounter++;
                        if (!string.IsNullOrEmpty(GET_2))
                            GCode.Append(GET_2);
                    }

                    // With several operations the last one's index is referenced, so the value is
                    // whatever the final operation produces.
                    if (ExpressionParser.Parser.Expss.Count > 1 || exp.EType != ExperssionType.SetValue)
                        VarGc.Append(string.Format("{0}│0│{1}│\n", (int)ResourceType.Command, res_gPos));
                }
                else
                {
                    //single word expression
                    Variable vari = Variables.Where(p => p.Name == exp.Expressions).FirstOrDefault();
                    // No binary operation, so the whole text is one operand. A local or asset is
                    // read through a new get line, a plain word is a literal, and a dotted word is
                    // a call. Here GET goes onto the executable line itself rather than into
                    // GCode.
                    if (vari != null)
                    {
                        GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                        GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetLocalVariableFunc.Code, (int)ResourceType.LocalVariable, vari.Index);
                    }
                    else
                    {
                        Asset asset = Assets.FirstOrDefault(p => p.Name == exp.Expressions);
                        if (asset != null)
                        {
                            GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                            GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetPublicVariableFunc.Code, (int)asset.AssetType, asset.Index);
                            AddReference(asset);
                        }
                        else
                        {
                            int fpos = exp.Expressions.IndexOf('.');
                            if (fpos == -1)
                                GET += ParserUtils.ConvertValue(exp.Expressions);
                            else
                            {
                                var func = ParserUtils.ExtractFunction(exp.Expressions, Variables, Assets, FunctionLst);
                                //Check if function is valid and return value
                                if (func != null)
                                {
                                    if (func.Func.MType == MethodeType.GET || func.Func.MType == MethodeType.GetSet)
                                    {
                                        GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                                        sb_gets = FunctionGetPars(func);
                                    }
                                    else
                                    {
                                        // A SET function in value position is emitted as its own
                                        // statement through FunctionPars when the expression has
                                        // no target name or is not an assignment; otherwise it is
                                        // reported as giving no value.
                                        if (exp.Name == null || (exp.EType != ExperssionType.None && exp.EType != ExperssionType.SetValue))
                                        {
                                            FunctionPars(func);
                                        }
                                        else
                                            Errors.AppendLine(string.Format("Error in line {0} : function {1} without return a value", exp.LineNumber, func.Func.Name));
                                    }
                                }
                                else
                                {
                                    GET += ParserUtils.ConvertValue(exp.Expressions);
                                }
                            }
                        }
                    }

                    // The operand ends the executable line, and the supporting call and read lines
                    // go to GCode.
                    VarGc.Append(GET + "\n");
                    if (sb_gets != null)
                        GCode.Append(sb_gets);
                    if (!string.IsNullOrEmpty(GET_2))
                        GCode.Append(GET_2);
                }
            }
        }

        /// <summary>
        /// Builds the GCode text for a function used as a value. The first line is the function
        /// code followed by one operand per declared parameter, and the lines those operands point
        /// to come after it. The caller reserves the first line's index before calling, and this
        /// method reserves further indices for reads and expression arguments. It writes nothing
        /// itself; the caller appends the result.
        /// </summary>
        private static StringBuilder FunctionGetPars(Function func)
        {
            StringBuilder sb = new StringBuilder("");
            StringBuilder sb_gets = new StringBuilder("");
            sb.Append(string.Format("{0}", func.Func.Code));
            int i = 0;
            // One operand per declared parameter type, taking the next textual parameter in turn.
            // Declared parameters beyond the number given get no operand.
            foreach(Source.ResourceType r in func.Func.Parameter)
            {
                if (func.Parameters.Count > i)
                {
                    string param = func.Parameters[i++];
                    Asset asset = Assets.FirstOrDefault(p => p.Name == param);
                    if (asset != null)
                    {
                        // Operands here carry a leading separator, and the line is closed by a
                        // separator and newline at the end. FunctionPars instead writes a trailing
                        // separator after each operand, and both give the same field layout.
                        sb.Append(string.Format("│{0}│{1}│{2}", (int)asset.AssetType, asset.SceneIndex, asset.Index));
                        AddReference(asset);
                    }
                    else
                    {
                        Variable vari = Variables.FirstOrDefault(p => p.Name == param);
                        if (vari != null)
                        {
                            // A local argument is referenced through a fresh index, and its
                            // GetLocalVariable line goes into sb_gets so it follows the function
                            // line.
                            sb.Append(string.Format("│{0}│0│{1}", (int)ResourceType.Command, GCCounter++));
                            sb_gets.Append(string.Format("{0}│{1}│0│{2}│\n", GetLocalVariableFunc.Code, (int)ResourceType.LocalVariable, vari.Index));
                        }
                        else
                        {
                            Asset asset2 = Assets.FirstOrDefault(p => p.Name == param);
                            if (asset2 != null)
                            {
                                sb.Append(string.Format("│{0}│0│{1}", (int)ResourceType.Command, GCCounter++));
                                sb_gets.Append(string.Format("{0}│{1}│0│{2}│\n", GetPublicVariableFunc.Code, (int)asset2.AssetType, asset2.Index));
                                AddReference(asset2);
                            }
                            else
                            {
                                // Anything else is parsed as an expression. Each operation gets an
                                // operand reference here, and its operation line, reads and nested
                                // calls are appended to sb_gets in that order.
                                ExpressionParser.Parser.Parse(param);
                                if (ExpressionParser.Parser.Expss != null && ExpressionParser.Parser.Expss.Count > 0)
                                {
                                    foreach (var exp in ExpressionParser.Parser.Expss)
                                    {
                                        string GET = "";
                                        string GET_2 = "";
                                        StringBuilder sb_get = null;
                                        // The operation's index is reserved before its operands,
                                        // so operands get the following indices. With the function
                                        // line at 4 and argument a + 1 where a is a local, the
                                        // operation lands at 5 and the read of a at 6.
                                        sb.Append(string.Format("│{0}│0│{1}", (int)ResourceType.Command, GCCounter++));

                                        switch (exp.Type)
                                        {
                                            case SyntaxKind.AddExpression:
                                                GET += string.Format("{0}│", SumGetFunc.Code);
                                                break;
                                            case SyntaxKind.SubtractExpression:
                                                GET += string.Format("{0}│", SubGetFunc.Code);
                                                break;
                                            case SyntaxKind.MultiplyExpression:
                                                GET += string.Format("{0}│", MulGetFunc.Code);
                                                break;
                                            case SyntaxKind.DivideExpression:
                                                GET += string.Format("{0}│", DivGetFunc.Code);
                                                break;
                                        }

                                        var VLeft = Variables.Where(p => p.Name == exp.Left).FirstOrDefault();
                                        var VRight = Variables.Where(p => p.Name == exp.Right).FirstOrDefault();

                                        //leftside
                                        if (VLeft != null)
                                        {
                                            GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                                            GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetLocalVariableFunc.Code, (int)ResourceType.LocalVariable, VLeft.Index);
                                        }
                                        else
                                        {
                                            Asset asset3 = Assets.FirstOrDefault(p => p.Name == exp.Left);
                                            if (asset3 != null)
                                            {
                                                GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                                                GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetPublicVariableFunc.Code, (int)asset3.AssetType, asset3.Index);
                                                AddReference(asset3);
                                            }
                                            else
                                            {
                                                int fpos = exp.Left.IndexOf('.');
                                                if (fpos == -1)
                                                    GET += ParserUtils.ConvertValue(exp.Left);
                                                else
                                                {
                                                    var func3 = ParserUtils.ExtractFunction(exp.Left, Variables, Assets, FunctionLst);
                                                    //Check if function is valid and return value
                                                    if (func3 != null)
                                                    {
                                                        if (func3.Func.MType == MethodeType.GET || func3.Func.MType == MethodeType.GetSet)
                                                        {
                                                            GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                                                            sb_get = FunctionGetPars(func3);
                                                        }
                                                        else
                                                        {
                                                            Errors.AppendLine(string.Format("Error in line {0} : function {1} without return a value", func.LineNumber, func3.Func.Name));
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        //rightside
                                        if (VRight != null)
                                        {
                                            GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                                            GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetLocalVariableFunc.Code, (int)ResourceType.LocalVariable, VRight.Index);
                                        }
                                        else
                                        {
                                            Asset asset4 = Assets.FirstOrDefault(p => p.Name == exp.Right);
                                            if (asset4 != null)
                                            {
                                                GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                                                GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetPublicVariableFunc.Code, (int)asset4.AssetType, asset4.Index);
                                                AddReference(asset4);
                                            }
                                            else
                                            {
                                                var func5 = ParserUtils.ExtractFunction(exp.Right, Variables, Assets, FunctionLst);
                                                //Check if function is valid and return value
                                                if (func5 != null)
                                                {
                                                    if (func5.Func.MType == MethodeType.GET || func5.Func.MType == MethodeType.GetSet)
                                                    {
                                                        GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                                                        if (sb_get == null)
                                                            sb_get = FunctionGetPars(func5);
                                                        else
                                                            sb_get.Append(FunctionGetPars(func5));
                                                    }
                                                    else
                                                    {
                                                        Errors.AppendLine(string.Format("Error in line {0} : function {1} without return a value", func.LineNumber, func5.Func.Name));
                                                    }
                                                }
                                                else
                                                    GET += ParserUtils.ConvertValue(exp.Right);
                                            }
                                        }

                                        sb_gets.Append(GET + "\n");
                                        if (!string.IsNullOrEmpty(GET_2))
                                            sb_gets.Append(GET_2);
                                        if (sb_get != null)
                                            sb_gets.Append(sb_get);
                                    }
                                }
                                else
                                {
                                    // A parameter with no operation is parsed as a double, and
                                    // text that does not parse becomes 0.
                                    double res = 0;
                                    double.TryParse(param, out res);
                                    sb.Append(string.Format("│{0}│0│{1}", (int)ResourceType.Value, res));
                                }
                            }
                        }
                    }
                }
            }
            // Closes the function line, then appends its supporting lines so they follow it in
            // GCode.
            sb.Append("│\n");
            sb.Append(sb_gets);
            return sb;
        }

        /// <summary>
        /// Writes a statement call: a CCode line with the function code and one operand per
        /// declared parameter. Locals and variable assets are read through new GCode lines
        /// referenced by index. Other assets are passed directly as type, scene and index.
        /// Expressions and nested value calls are expanded into GCode, and any remaining text is
        /// converted as a literal.
        /// </summary>
        private static void FunctionPars(Command item)
        {
            Function function = item as Function;
            StringBuilder sb = new StringBuilder(string.Format("{0}│", function.Func.Code));
            CCode.Add(sb);
            int i = 0;
            var first = function.Parameters.FirstOrDefault();
            // When the first parsed parameter is Game, Utils or Time it is skipped and not written
            // as an argument.
            if (first == "Game" || first == "Utils" || first == "Time")
                i = 1;

            foreach (Source.ResourceType r in function.Func.Parameter)
            {
                if (function.Parameters.Count > i)
                {
                    //Get parameter
                    string param = function.Parameters[i++];

                    Asset asset = Assets.FirstOrDefault(p => p.Name == param);
                    if (asset != null)
                    {
                        // A variable asset goes through GetPublicVariable so its current value is
                        // passed. Any other asset type is passed as a type, scene and index
                        // triple.
                        if (asset.AssetType == ResourceType.Variable)
                        {
                            sb.Append(string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++));
                            GCode.Append(string.Format("{0}│{1}│0│{2}│\n", GetPublicVariableFunc.Code, (int)asset.AssetType, asset.Index));
                            AddReference(asset);
                        }
                        else
                        {
                            sb.Append(string.Format("{0}│{1}│{2}│", (int)asset.AssetType, asset.SceneIndex, asset.Index));
                            AddReference(asset);
                        }
                    }
                    else
                    {
                        Variable vari = Variables.FirstOrDefault(p => p.Name == param);
                        if (vari != null)
                        {
                            sb.Append(string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++));
                            GCode.Append(string.Format("{0}│{1}│0│{2}│\n", GetLocalVariableFunc.Code, (int)ResourceType.LocalVariable, vari.Index));
                        }
                        else
                        {
                            Asset asset2 = Assets.FirstOrDefault(p => p.Name == param);
                            if (asset2 != null)
                            {
                                sb.Append(string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++));
                                GCode.Append(string.Format("{0}│{1}│0│{2}│\n", GetPublicVariableFunc.Code, (int)asset2.AssetType, asset2.Index));
                                AddReference(asset2);
                            }
                            else
                            {
                                // Text that is neither a local nor an asset is parsed as an
                                // expression.
                                ExpressionParser.Parser.Parse(param);
                                if (ExpressionParser.Parser.Expss != null && ExpressionParser.Parser.Expss.Count > 0)
                                {
                                    foreach (var exp in ExpressionParser.Parser.Expss)
                                    {
                                        string GET = "";
                                        string GET_2 = "";
                                        StringBuilder sb_get = null;
                                        // Each operation's reference is written to the call line,
                                        // and the operation line, reads and nested calls go to
                                        // GCode in that order, at the indices reserved here and
                                        // below.
                                        sb.Append(string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++));

                                        switch (exp.Type)
                                        {
                                            case SyntaxKind.AddExpression:
                                                GET += string.Format("{0}│", SumGetFunc.Code);
                                                break;
                                            case SyntaxKind.SubtractExpression:
                                                GET += string.Format("{0}│", SubGetFunc.Code);
                                                break;
                                            case SyntaxKind.MultiplyExpression:
                                                GET += string.Format("{0}│", MulGetFunc.Code);
                                                break;
                                            case SyntaxKind.DivideExpression:
                                                GET += string.Format("{0}│", DivGetFunc.Code);
                                                break;
                                        }

                                        var VLeft = Variables.Where(p => p.Name == exp.Left).FirstOrDefault();
                                        var VRight = Variables.Where(p => p.Name == exp.Right).FirstOrDefault();

                                        //leftside
                                        if (VLeft != null)
                                        {
                                            GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                                            GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetLocalVariableFunc.Code, (int)ResourceType.LocalVariable, VLeft.Index);
                                        }
                                        else
                                        {
                                            Asset asset3 = Assets.FirstOrDefault(p => p.Name == exp.Left);
                                            if (asset3 != null)
                                            {
                                                GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                                                GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetPublicVariableFunc.Code, (int)asset3.AssetType, asset3.Index);
                                                AddReference(asset3);
                                            }
                                            else
                                            {
                                                var func3 = ParserUtils.ExtractFunction(exp.Left, Variables, Assets, FunctionLst);
                                                //Check if function is valid and return value
                                                if (func3 != null)
                                                {
                                                    if (func3.Func.MType == MethodeType.GET || func3.Func.MType == MethodeType.GetSet)
                                                    {
                                                        GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                                                        sb_get = FunctionGetPars(func3);
                                                    }
                                                    else
                                                    {
                                                        Errors.AppendLine(string.Format("Error in line {0} : function {1} without return a value", function.LineNumber, func3.Func.Name));
                                                    }
                                                }
                                                else
                                                    GET += ParserUtils.ConvertValue(exp.Left);
                                            }
                                        }

                                        //rightside
                                        if (VRight != null)
                                        {
                                            GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                                            GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetLocalVariableFunc.Code, (int)ResourceType.LocalVariable, VRight.Index);
                                        }
                                        else
                                        {
                                            Asset asset4 = Assets.FirstOrDefault(p => p.Name == exp.Right);
                                            if (asset4 != null)
                                            {
                                                GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                                                GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetPublicVariableFunc.Code, (int)asset4.AssetType, asset4.Index);
                                                AddReference(asset4);
                                            }
                                            else
                                            {
                                                var func5 = ParserUtils.ExtractFunction(exp.Right, Variables, Assets, FunctionLst);
                                                //Check if function is valid and return value
                                                if (func5 != null)
                                                {
                                                    if (func5.Func.MType == MethodeType.GET || func5.Func.MType == MethodeType.GetSet)
                                                    {
                                                        GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                                                        if (sb_get == null)
                                                            sb_get = FunctionGetPars(func5);
                                                        else
                                                            sb_get.Append(FunctionGetPars(func5));
                                                    }
                                                    else
                                                    {
                                                        Errors.AppendLine(string.Format("Error in line {0} : function {1} without return a value", function.LineNumber, func5.Func.Name));
                                                    }
                                                }
                                                else
                                                {
                                                    GET += ParserUtils.ConvertValue(exp.Right);
                                                }
                                            }
                                        }

                                        GCode.Append(GET + "\n");
                                        if (!string.IsNullOrEmpty(GET_2))
                                            GCode.Append(GET_2);
                                        if (sb_get != null)
                                            GCode.Append(sb_get);
                                    }
                                }
                                else
                                {
                                    // A parameter with no operation may still be a dotted value
                                    // call; a SET-only function in this position is reported.
                                    var func = ParserUtils.ExtractFunction(param, Variables, Assets, FunctionLst);
                                    //Check if function is valid and return value
                                    if (func != null)
                                    {
                                        if (func.Func.MType == MethodeType.GET || func.Func.MType == MethodeType.GetSet)
                                        {
                                            sb.Append(string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++));
                                            var sb_gets = FunctionGetPars(func);
                                            if (sb_gets != null)
                                                GCode.Append(sb_gets);
                                        }
                                        else
                                        {
                                            Errors.AppendLine(string.Format("Error in line {0} : function {1} without return a value", item.LineNumber, func.Func.Name));
                                        }
                                    }
                                    else
                                    {
                                        // An empty conversion result is reported as undefined. The
                                        // position i has already advanced past this parameter, so
                                        // it counts from 1, and it includes the skipped receiver
                                        // word when there is one.
                                        var temp = ParserUtils.ConvertValue(param);
                                        if (!string.IsNullOrEmpty(temp))
                                            sb.Append(temp);
                                        else
                                            Errors.AppendLine(string.Format("Error in line {0} : Function parameter ({1}) : '{2}' is undefined!", item.LineNumber, i, param));
                                    }
                                }
                            }
                        }
                    }

                }
            }
            // Ends the statement line.
            sb.Append("\n");
        }

        /// <summary>
        /// Dispatches a loop command by its kind; the EndOfLoop kind closes a loop.
        /// </summary>
        private static void LoopPars(Command item)
        {
            Loop loop = item as Loop;
            switch (loop.LType)
            {
                case LoopType.For:
                    ForPars(loop);
                    break;
                case LoopType.Foreach:
                    ForeachPars(loop);
                    break;
                case LoopType.While:
                    WhilePars(loop);
                    break;
                case LoopType.EndOfLoop:
                    EndOfLoopPars(loop);
                    break;
            }
        }

        private static void EndOfLoopPars(Loop loop)
        {
            if (loop.LoopRef != null)
            {
                if (loop.LoopRef.LType == LoopType.For)
                {
                    var counter_fun = ParserUtils.GetExpression(loop.LoopRef.CounterExp);
                    ExpressionPars(counter_fun);
                }

                // The fixed 7 field is written as is, and the target is the loop's CommandIndex.
                CCode.Add(new StringBuilder(string.Format("{0}│{1}│{2}│{3}│\n", GotoFunc.Code, (int)ResourceType.Value, 7, loop.LoopRef.CommandIndex)));

                // FirstLine is null for a foreach whose list was not found, because ForeachPars
                // returns before creating it.
                if (loop.LoopRef.FirstLine != null)
                    loop.LoopRef.FirstLine.Append(string.Format("{0}│\n", CCode.Count));
            }
        }

        /// <summary>
        /// Opens a foreach. It allocates two hidden local slots: a counter named FORCNTR plus its
        /// slot number, and the loop variable. Both are declared with 0 in DCode. It then writes an
        /// unfinished Foreach line carrying the counter slot, the variable slot and the list
        /// asset's index, and EndOfLoopPars appends the exit target.
        /// </summary>
        private static void ForeachPars(Loop loop)
        {
            int counter = DefVarCounter++;
            // These slots are added to Variables during generation, so body statements generated
            // afterwards find the loop variable. The loop's line number lets the use-before-define
            // check pass for them.
            Variables.Add(new Variable("FORCNTR" + counter, "0", "var") { Index = counter, LineNumber = loop.LineNumber });
            int varindex = DefVarCounter++;
            Variables.Add(new Variable(loop.VariableName, "0", "var") { Index = varindex, LineNumber = loop.LineNumber });

            DCode.Append(new StringBuilder(string.Format("{0}│{1}│0│0│\n", AddLocalVariableFunc.Code, (int)ResourceType.Value)));
            DCode.Append(new StringBuilder(string.Format("{0}│{1}│0│0│\n", AddLocalVariableFunc.Code, (int)ResourceType.Value)));

            // The list must be an asset of ResourceType.List with the given name. Otherwise the
            // error is recorded and no Foreach line is written, though both slots are already
            // declared.
            Asset ll = Assets.FirstOrDefault(p => p.AssetType == ResourceType.List && p.Name == loop.ListName);
            if (ll == null)
            {
                Errors.AppendLine(string.Format("Error in line {0} : foreach statment without defination of linst", loop.LineNumber));
                return;
            }
            // CommandIndex is the position of the Foreach line, which the closing Goto jumps back
            // to.
            loop.CommandIndex = CCode.Count;
            loop.FirstLine = new StringBuilder(string.Format("{0}│{1}│0│{2}│{3}│0│{4}│{5}│0│{6}│{7}│0│", ForeachFunc.Code, (int)ResourceType.LocalVariable, counter, (int)ResourceType.LocalVariable, varindex, (int)ResourceType.List, ll.Index, (int)ResourceType.Value));
            CCode.Add(loop.FirstLine);
        }

        /// <summary>
        /// A while loop is written as an if condition whose line is recorded as the loop start, so
        /// the closing Goto returns to the condition and evaluates it again.
        /// </summary>
        private static void WhilePars(Loop loop)
        {
            loop.CommandIndex = CCode.Count;
            ConditionPars(new Condition(ConditionType.If, loop.ConditionExp, loop.SubCommands), loop);
        }

        /// <summary>
        /// Emits the initialiser once, ahead of the loop start, then opens the condition the same
        /// way as while. The step is not emitted here but by EndOfLoopPars at the end of the body.
        /// </summary>
        private static void ForPars(Loop loop)
        {
            if (!string.IsNullOrEmpty(loop.InitExp))
            {
                // var i = 0 declares a new local. StartCompile did not collect it, so it is added
                // to Variables here with the loop's line number and defined through
                // ExpressionPars.
                if (loop.InitExp.StartsWith("var "))
                {
                    Variable val = ParserUtils.GetVariable(loop.InitExp);
                    val.LineNumber = loop.LineNumber;
                    Variables.Add(val);
                    ExpressionPars(new Expression(ExperssionType.DefineVariable, val.Name, val.Value));
                }
                else
                {
                    // i = 0 becomes an assignment. Text without exactly one = is passed as an
                    // assignment with no value.
                    var par = loop.InitExp.Split('=');
                    if (par.Length == 2)
                        ExpressionPars(new Expression(ExperssionType.SetValue, par[0].Trim(), par[1].Trim()));
                    else
                        ExpressionPars(new Expression(ExperssionType.SetValue, loop.InitExp, null));
                }
            }

            // CommandIndex is taken after the initialiser, so each iteration jumps back to the
            // condition and not to the initialiser.
            loop.CommandIndex = CCode.Count;
            ConditionPars(new Condition(ConditionType.If, loop.ConditionExp, loop.SubCommands), loop);
        }

        /// <summary>
        /// Handles if, else-if, else and the closing command of each, for plain conditions and,
        /// when loop is given, for while and for loops. Opening a condition evaluates it into GCode
        /// and writes an unfinished Validate line whose false target is appended when the block
        /// closes. Else and else-if first write an unfinished Goto, placed after the previous
        /// branch's body, that jumps past this branch. next_cmd and next2_cmd are the two commands
        /// after item.
        /// </summary>
        private static void ConditionPars(Command item, Loop loop = null, Command next_cmd = null, Command next2_cmd = null)
        {
            Condition condition = item as Condition;
            // Else has no condition, so only the Goto is written; its target is appended when the
            // else closes.
            if (condition.CType == ConditionType.Else)
            {
                condition.JumpToEnd = new StringBuilder(string.Format("{0}│{1}│{2}│", GotoFunc.Code, (int)ResourceType.Value, 7));
                CCode.Add(condition.JumpToEnd);
                return;
            }
            // Else-if writes the same Goto and then goes on to evaluate its own condition below.
            if (condition.CType == ConditionType.ElseIf)
            {
                condition.JumpToEnd = new StringBuilder(string.Format("{0}│{1}│{2}│", GotoFunc.Code, (int)ResourceType.Value, 7));
                CCode.Add(condition.JumpToEnd);
            }
            if (condition.CType == ConditionType.EndOfCondition)
            {
                // SubCommands becomes the number of CCode lines written after the opening
                // command's line.
                condition.ConditionRef.SubCommands = CCode.Count - (condition.ConditionRef.CommandIndex + 1);

                if (condition.ConditionRef.CType == ConditionType.If)
                {
                    Condition secondary_cond = next_cmd as Condition;
                    Condition thierd_cond = next2_cmd as Condition;
                    // An if's false target is the next CCode line. It is one further when the next
                    // command is an else, an else-if or another condition kind that is not if or a
                    // closing command, or is a closing command followed by such a condition. That
                    // skips the Goto the following branch opens with: with the close at CCode 6
                    // and an else next, the else's Goto sits at 6 and the Validate line gets 7.
                    if (next_cmd == null || next2_cmd == null || secondary_cond == null || secondary_cond.CType == ConditionType.If
                        || (secondary_cond.CType == ConditionType.EndOfCondition
                            && (thierd_cond == null || thierd_cond.CType == ConditionType.If || thierd_cond.CType == ConditionType.EndOfCondition)))
                        condition.ConditionRef.FirstLine.Append(string.Format("{0}│\n", CCode.Count));
                    else
                        condition.ConditionRef.FirstLine.Append(string.Format("{0}│\n", CCode.Count + 1));
                }
                else if (condition.ConditionRef.CType == ConditionType.ElseIf)
                {
                    // An else-if's false target is one past the next line, and the Goto written
                    // before its condition receives the line right after its body.
                    condition.ConditionRef.FirstLine.Append(string.Format("{0}│\n", CCode.Count + 1));
                    condition.ConditionRef.JumpToEnd.Append(string.Format("{0}│\n", CCode.Count));
                }
                // An else's Goto receives the line right after the else body.
                if (condition.ConditionRef.CType == ConditionType.Else)
                {
                    condition.ConditionRef.JumpToEnd.Append(string.Format("{0}│\n", CCode.Count));
                }
                return;
            }

            // The condition text is parsed into operations as in ExpressionPars, with comparison
            // and logical kinds mapped to opcodes as well.
            ExpressionParser.Parser.Parse(condition.Expertion);
            int res_gPos = GCCounter;
            // With more than one operation, the jump tests the last reserved index (GCCounter - 1)
            // instead of res_gPos; a call operand or a read in the single-operand case switches to
            // that as well.
            bool isUseGetAssetFunction = ExpressionParser.Parser.Expss.Count > 1;

            if (ExpressionParser.Parser.Expss != null && ExpressionParser.Parser.Expss.Count > 0)
            {
                foreach (var exp in ExpressionParser.Parser.Expss)
                {
                    string GET = "";
                    string GET_2 = "";
                    StringBuilder sb_gets = null;
                    // Arithmetic kinds can appear inside a condition, such as a + 1 > b, so they
                    // are mapped alongside the comparisons.
                    switch (exp.Type)
                    {
                        case SyntaxKind.AddExpression:
                            GET += string.Format("{0}│", SumGetFunc.Code);
                            break;
                        case SyntaxKind.SubtractExpression:
                            GET += string.Format("{0}│", SubGetFunc.Code);
                            break;
                        case SyntaxKind.MultiplyExpression:
                            GET += string.Format("{0}│", MulGetFunc.Code);
                            break;
                        case SyntaxKind.DivideExpression:
                            GET += string.Format("{0}│", DivGetFunc.Code);
                            break;

                        case SyntaxKind.LessThanExpression:
                            GET += string.Format("{0}│", LessGetFunc.Code);
                            break;
                        case SyntaxKind.LessThanOrEqualExpression:
                            GET += string.Format("{0}│", LessEqualGetFunc.Code);
                            break;
                        case SyntaxKind.GreaterThanExpression:
                            GET += string.Format("{0}│", GreaterGetFunc.Code);
                            break;
                        case SyntaxKind.GreaterThanOrEqualExpression:
                            GET += string.Format("{0}│", GreaterEqualGetFunc.Code);
                            break;
                        case SyntaxKind.EqualsExpression:
                            GET += string.Format("{0}│", EqualGetFunc.Code);
                            break;
                        case SyntaxKind.NotEqualsExpression:
                            GET += string.Format("{0}│", NotEqualGetFunc.Code);
                            break;
                        case SyntaxKind.LogicalOrExpression:
                            GET += string.Format("{0}│", OrGetFunc.Code);
                            break;
                        case SyntaxKind.LogicalAndExpression:
                            GET += string.Format("{0}│", AndGetFunc.Code);
                            break;
                    }

                    var VLeft = Variables.Where(p => p.Name == exp.Left).FirstOrDefault();
                    var VRight = Variables.Where(p => p.Name == exp.Right).FirstOrDefault();

                    //leftside
                    if (VLeft != null)
                    {
                        // A local operand reserves the next index and queues its read. For a < b
                        // with locals, starting at GCCounter 0, the comparison line lands at 0 and
                        // the reads at 1 and 2, and the Validate line refers to 0.
                        GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter = GCCounter + 1);
                        GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetLocalVariableFunc.Code, (int)ResourceType.LocalVariable, VLeft.Index);
                    }
                    else
                    {
                        Asset asset = Assets.FirstOrDefault(p => p.Name == exp.Left);
                        if (asset != null)
                        {
                            GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter = GCCounter + 1);

                            // Assets other than variables are read with GetAsset, which also
                            // carries the scene index.
                            if (asset.AssetType == ResourceType.Variable)
                                GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetPublicVariableFunc.Code, (int)asset.AssetType, asset.Index);
                            else
                                GET_2 += string.Format("{0}│{1}│{2}│{3}│\n", GetAssetFunc.Code, (int)asset.AssetType, asset.SceneIndex, asset.Index);
                            AddReference(asset);
                        }
                        else
                        {
                            int fpos = exp.Left.IndexOf('.');
                            if (fpos == -1)
                            {
                                // A plain word can be an earlier operation's ResultName,
                                // referenced by its recorded index; otherwise it is a literal.
                                if (VariableGetIndex.ContainsKey(exp.Left))
                                {
                                    int ix = VariableGetIndex[exp.Left];
                                    GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, ix);
                                }
                                else
                                    GET += ParserUtils.ConvertValue(exp.Left);
                            }
                            else
                            {
                                var func = ParserUtils.ExtractFunction(exp.Left, Variables, Assets, FunctionLst);
                                //Check if function is valid and return value
                                if (func != null)
                                {
                                    if (func.Func.MType == MethodeType.GET || func.Func.MType == MethodeType.GetSet)
                                    {
                                        GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                                        sb_gets = FunctionGetPars(func);
                                    }
                                    else
                                    {
                                        Errors.AppendLine(string.Format("Error in line {0} : function {1} without return a value", item.LineNumber, func.Func.Name));
                                    }
                                }
                                else
                                    GET += ParserUtils.ConvertValue(exp.Left);
                            }
                        }
                    }

                    //rightside
                    if (VRight != null)
                    {
                        GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter = GCCounter + 1);
                        GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetLocalVariableFunc.Code, (int)ResourceType.LocalVariable, VRight.Index);
                    }
                    else
                    {
                        Asset asset = Assets.FirstOrDefault(p => p.Name == exp.Right);
                        if (asset != null)
                        {
                            GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter = GCCounter + 1);
                            if (asset.AssetType == ResourceType.Variable)
                                GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetPublicVariableFunc.Code, (int)asset.AssetType, asset.Index);
                            else
                                GET_2 += string.Format("{0}│{1}│{2}│{3}│\n", GetAssetFunc.Code, (int)asset.AssetType, asset.SceneIndex, asset.Index);
                            AddReference(asset);
                        }
                        else
                        {
                            int fpos = exp.Right.IndexOf('.');
                            if (fpos == -1)
                            {
                                if (VariableGetIndex.ContainsKey(exp.Right))
                                {
                                    int ix = VariableGetIndex[exp.Right];
                                    GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, ix);
                                }
                                else
                                    GET += ParserUtils.ConvertValue(exp.Right);
                            }
                            else
                            {
                                var func = ParserUtils.ExtractFunction(exp.Right, Variables, Assets, FunctionLst);
                                //Check if function is valid and return value
                                if (func != null)
                                {
                                    if (func.Func.MType == MethodeType.GET || func.Func.MType == MethodeType.GetSet)
                                    {
                                        GET += string.Format("{0}│0│{1}│", (int)ResourceType.Command, GCCounter++);
                                        if (sb_gets == null)
                                            sb_gets = FunctionGetPars(func);
                                        else
                                            sb_gets.Append(FunctionGetPars(func));
                                    }
                                    else
                                    {
                                        Errors.AppendLine(string.Format("Error in line {0} : function {1} without return a value", item.LineNumber, func.Func.Name));
                                    }
                                }
                                else
                                    GET += ParserUtils.ConvertValue(exp.Right);
                            }
                        }
                    }

                    if (sb_gets != null)
                    {
                        isUseGetAssetFunction = true;
                        GCode.Append(sb_gets);
                    }
                    // Unlike ExpressionPars, the recorded index is GCCounter - 1, the last index
                    // reserved for this operation's operands.
                    VariableGetIndex.Add(exp.ResultName, GCCounter - 1);
                    GCode.Append(GET + "\n");
                    GCCounter++;
                    if (!string.IsNullOrEmpty(GET_2))
                        GCode.Append(GET_2);
                }
            }
            else
            {
                // No operation, so the condition is a single operand compared for equality with 1,
                // or with 0 when the text starts with !. For !isOpen with a local isOpen, the read
                // of isOpen is compared against 0.
                int BValue = 1;
                string GET_1 = "";
                string GET_2 = "";
                StringBuilder sb_gets = null;

                string cexp = condition.Expertion;
                if (cexp.Length > 0 && cexp[0] == '!')
                {
                    BValue = 0;
                    cexp = cexp.Remove(0, 1);
                }

                // The comparison line holds EqualGet, the operand reference and a Value operand
                // carrying BValue.
                GET_1 += string.Format("{0}│", EqualGetFunc.Code);
                var VLeft = Variables.Where(p => p.Name == cexp).FirstOrDefault();
                if (VLeft != null)
                {
                    GET_1 += string.Format("{0}│0│{1}│{2}│0│{3}│", (int)ResourceType.Command, GCCounter++, (int)ResourceType.Value, BValue);
                    GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetLocalVariableFunc.Code, (int)ResourceType.LocalVariable, VLeft.Index);
                }
                else
                {
                    Asset asset = Assets.FirstOrDefault(p => p.Name == cexp);
                    if (asset != null)
                    {
                        GET_1 += string.Format("{0}│0│{1}│{2}│0│{3}│", (int)ResourceType.Command, GCCounter++, (int)ResourceType.Value, BValue);
                        GET_2 += string.Format("{0}│{1}│0│{2}│\n", GetPublicVariableFunc.Code, (int)asset.AssetType, asset.Index);
                        AddReference(asset);
                    }
                    else
                    {
                        int fpos = cexp.IndexOf('.');
                        if (fpos == -1)
                        {
                            // A plain word that is neither local nor asset goes to ConvertValue
                            // whole, with the ! put back when it was removed.
                            if (BValue == 1)
                                GET_1 = GET_1 + ParserUtils.ConvertValue(cexp) + "\n";
                            else
                                GET_1 = GET_1 + ParserUtils.ConvertValue("!" + cexp) + "\n";
                        }
                        else
                        {
                            var func = ParserUtils.ExtractFunction(cexp, Variables, Assets, FunctionLst);
                            //Check if function is valid and return value
                            if (func != null)
                            {
                                //it is a get function
                                if (func.Func.MType == MethodeType.GET || func.Func.MType == MethodeType.GetSet)
                                {
                                    GET_1 += string.Format("{0}│0│{1}│{2}│0│{3}│\n", (int)ResourceType.Command, GCCounter++, (int)ResourceType.Value, BValue);
                                    sb_gets = FunctionGetPars(func);
                                }
                                else
                                {
                                    // A SET-only function used as a condition is emitted as a
                                    // statement when the condition has no name; otherwise it is
                                    // reported as giving no value.
                                    if (condition.Name == null)
                                    {
                                        FunctionPars(func);
                                    }
                                    else
                                        Errors.AppendLine(string.Format("Error in line {0} : function {1} without return a value", condition.LineNumber, func.Func.Name));
                                }
                            }
                        }
                    }
                }

                // Reads and calls are written ahead of the comparison line, and either one makes
                // the Validate line refer to GCCounter - 1 instead of res_gPos.
                if (!string.IsNullOrEmpty(GET_2))
                {
                    isUseGetAssetFunction = true;
                    GCode.Append("\n" + GET_2);
                }
                if (sb_gets != null)
                {
                    isUseGetAssetFunction = true;
                    GCode.Append(sb_gets);
                }
                GCode.Append(GET_1);
                GCCounter++;
            }


            // A plain condition keeps its Validate line as FirstLine and records its position in
            // CommandIndex. A loop keeps the line on the loop, whose CommandIndex the calling
            // method has already set.
            if (loop == null)
            {
                if (isUseGetAssetFunction)
                    condition.FirstLine = new StringBuilder(string.Format("{0}│{1}│0│{2}│{3}│0│", ValidateFunc.Code, (int)ResourceType.Command, GCCounter - 1, (int)ResourceType.Value));
                else
                    condition.FirstLine = new StringBuilder(string.Format("{0}│{1}│0│{2}│{3}│0│", ValidateFunc.Code, (int)ResourceType.Command, res_gPos, (int)ResourceType.Value));

                condition.CommandIndex = CCode.Count;
                CCode.Add(condition.FirstLine);
            }
            else
            {
                // For loops the choice between res_gPos and GCCounter - 1 is the same as in the
                // plain-condition case above.
                if (isUseGetAssetFunction)
                    loop.FirstLine = new StringBuilder(string.Format("{0}│{1}│0│{2}│{3}│0│", ValidateFunc.Code, (int)ResourceType.Command, GCCounter - 1, (int)ResourceType.Value));
                else
                    loop.FirstLine = new StringBuilder(string.Format("{0}│{1}│0│{2}│{3}│0│", ValidateFunc.Code, (int)ResourceType.Command, res_gPos, (int)ResourceType.Value));
                CCode.Add(loop.FirstLine);
            }
        }
        #endregion

        /// <summary>
        /// Second pass: turns the Commands from the last Compile into the output text. It resets
        /// the output buffers and slot counters, dispatches each command by type in list order, and
        /// joins DCode, every CCode line, a newline and GCode. Lines in the GCode part are what
        /// GCCounter numbers.
        /// </summary>
        public static string GenerateCode()
        {
            GCCounter = 0;
            DefVarCounter = 0;
            CCode.Clear();
            GCodeList.Clear();

            GCode = new StringBuilder("");
            DCode = new StringBuilder("");

            if (Commands != null && Commands.Count > 0)
            {
                for (int i = 0; i < Commands.Count; i++)
                {
                    Command item = Commands[i];
                    switch (item.Type)
                    {
                        case CommandType.Variable:
                            VariablePars(item);
                            break;
                        case CommandType.Function:
                            FunctionPars(item);
                            break;
                        // Conditions get the next two commands, or null past the end, so a closing
                        // command can see whether an else or else-if follows.
                        case CommandType.Condition:
                            if (i < Commands.Count - 1)
                            {
                                int i1 = i + 1;
                                int i2 = i + 2;
                                ConditionPars(item, null, i1 < Commands.Count ? Commands[i1] : null, i2 < Commands.Count ? Commands[i2] : null);
                            }
                            else
                                ConditionPars(item, null, null, null);
                            break;
                        case CommandType.Loop:
                            LoopPars(item);
                            break;
                        case CommandType.Expersion:
                            ExpressionPars(item as Expression);
                            break;
                        // Class commands produce no output.
                        case CommandType.Class:

                            break;
                    }
                }
            }

            // Declarations first, then executable lines, then get lines; the added newline
            // separates the last executable line from the get section.
            var res = new StringBuilder();
            res.Append(DCode);
            foreach (var item in CCode)
                res.Append(item);
            res.Append("\n");
            res.Append(GCode);
            return res.ToString();
        }

        /// <summary>
        /// Undoes the links AddReference made for the current action. Each referenced asset drops
        /// all usages pointing at the action and is flagged unreferenced, then the action's
        /// references to those assets are removed.
        /// </summary>
        private static void RemoveAllReferences()
        {
            if (ActionCode.References != null && ActionCode.References.Count > 0)
            {
                // References are collected first and removed after the loop, because removing from
                // a List while a foreach runs over it throws.
                List<UsageReference> refsRem = new List<UsageReference>();
                foreach (UsageReference useref in ActionCode.References)
                {
                    refsRem.Add(useref);
                    useref.Object.Usages.RemoveAll(p => p.Object != null && p.Object == ActionCode);
                    MainWindow.EVNEBEX.SetReferenced_CA3D(useref.Object.Index, useref.Object.SceneIndex, (int)useref.Object.AssetType, false);
                }
                foreach (var item in refsRem)
                    ActionCode.References.RemoveAll(p => p.Object != null && p.Object == item.Object);
            }
        }

        /// <summary>
        /// Rebuilds Variables from script text without producing commands. It drops the first two
        /// lines and the last line as StartCompile does, splits the rest on semicolons, and records
        /// var declarations, typed assignments and bare typed declarations. Comments are not
        /// filtered here.
        /// </summary>
        public static void UpdateAllLocalVariables(string code)
        {
            Variables.Clear();
            List<string> list = code.Trim().Replace("\r\n", "\n").Split('\n').ToList();
            // Fewer than two lines leaves Variables empty, and exactly two leave nothing to scan.
            if (list.Count < 2)
                return;
            list.RemoveAt(0);
            list.RemoveAt(0);
            if (list.Count > 0)
            {
                list.RemoveAt(list.Count - 1);
                foreach (string item in list)
                {
                    string expe = item.Trim();
                    if (!string.IsNullOrEmpty(expe))
                    {
                        string[] exps = expe.Split(';');
                        for (int i = 0; i < exps.Length; i++)
                        {
                            string exp = exps[i];
                            if (string.IsNullOrWhiteSpace(exp))
                                continue;

                            if (exp.StartsWith("var "))
                            {
                                Variables.Add(ParserUtils.GetVariable(exp));
                            }
                            else
                            {
                                // type name = value adds a Variable of that type; any other count
                                // of words before = is ignored.
                                var pars = exp.Split('=');
                                if (pars.Length == 2)
                                {
                                    pars[0] = pars[0].Trim();
                                    var sets = pars[0].Split(' ');
                                    if (sets.Length == 2)
                                    {
                                        Variables.Add(new Variable(sets[1], pars[1].Trim(), sets[0]));
                                    }
                                }
                                else if (pars.Length == 1)
                                {
                                    string func_string;
                                    if (pars.Length == 1)
                                        func_string = exp;
                                    else
                                        func_string = pars[1];
                                    // A statement that is neither a call nor an expression
                                    // ParserUtils recognises, but has two words such as int count,
                                    // declares a variable with value 0.
                                    var func = ParserUtils.ExtractFunction(func_string, Variables, Assets, FunctionLst);
                                    if (func == null)
                                    {
                                        var fexp = ParserUtils.GetExpression(pars[0]);
                                        if (fexp == null)
                                        {
                                            pars[0] = pars[0].Trim();
                                            var sets = pars[0].Split(' ');
                                            if (sets.Length == 2)
                                            {
                                                Variables.Add(new Variable(sets[1], "0", sets[0]));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// First pass: stores the action, clears all parse state and the ExpressionParser, starts a
        /// fresh Errors buffer, removes the action's earlier asset links and runs StartCompile on
        /// its CSCode. Any exception goes to ErrorHandler, Errors is replaced by a generic message
        /// and null is returned. StartCompile itself returns null, so the result is null either
        /// way; the parsed Commands are what GenerateCode reads next.
        /// </summary>
        public static string Compile(ActionGame action)
        {
            string res;
            try
            {
                ActionCode = action;
                Commands.Clear();
                Variables.Clear();
                Functions.Clear();
                Conditions.Clear();
                Expressions.Clear();
                VariableGetIndex.Clear();
                LastCommand.Clear();
                // The expression parser is used through static members, so its state is reset once
                // per compile.
                ExpressionParser.Parser.Reset();

                Errors = new StringBuilder("");
                // Old links are removed before parsing because GenerateCode adds a link for every
                // asset the text names.
                RemoveAllReferences();
                res = StartCompile(action.CSCode, true);
            }
            catch (Exception ex)
            {
                // The error buffer is replaced, so messages collected before the exception are
                // dropped.
                ErrorHandler.Handle(ex, true);
                Errors = new StringBuilder("An unhandled exception has occurred.");
                return null;
            }
            return res;
        }

        /// <summary>
        /// Error report with one line per problem, each naming its script line. Compile resets it,
        /// and both passes append to it.
        /// </summary>
        public static StringBuilder Errors;

        private static string FilterComments(string expe, ref bool comment_star)
        {
            int exp_pos = 0;
            // The output is never longer than the input, so a char array of that size with a write
            // position is enough.
            char[] exp_res = new char[expe.Length];
            for (int i = 0; i < expe.Length; i++)
            {
                if (comment_star)
                {
                    if (expe[i] == '*')
                    {
                        if (i < expe.Length - 1)
                        {

                            if (expe[i + 1] == '/')
                            {
                                i++;
                                comment_star = false;
                            }
                        }
                    }
                }
                else
                {
                    var cex = expe[i];
                    if (cex == '/')
                    {
                        if (i < expe.Length - 1)
                        {
                            var next = expe[i + 1];
                            if (next == '/')//start comment
                                return new string(exp_res, 0, exp_pos);
                            else if (next == '*')
                                comment_star = true;
                            else
                                exp_res[exp_pos++] = '/';
                        }
                        else
                            exp_res[exp_pos++] = '/';
                    }
                    else
                        exp_res[exp_pos++] = cex;
                }
            }
            return new string(exp_res, 0, exp_pos);
        }

        /// <summary>
        /// Closes the innermost open block. It pops the block, sets its SubCommands to the current
        /// command count unless it was marked 1 for a same-line body, and adds a new Condition or
        /// Loop built from it as the block's closing command at the current line. An empty stack
        /// makes it do nothing, so a stray } adds no command.
        /// </summary>
        private static void SetEndOfConditionOrLoop()
        {
            if (LastCommand.Count > 0)
            {
                var commnd = LastCommand.Pop();
                if (commnd.Type == CommandType.Condition)
                {
                    // A value of 1 marks a body parsed from the header's own line, so it is kept.
                    if ((commnd as Condition).SubCommands != 1)
                        (commnd as Condition).SubCommands = Commands.Count;
                    Commands.Add(new Condition(commnd as Condition) { LineNumber = lineno });
                }
                else if (commnd.Type == CommandType.Loop)
                {
                    if ((commnd as Loop).SubCommands != 1)
                        (commnd as Loop).SubCommands = Commands.Count;
                    Commands.Add(new Loop(commnd as Loop) { LineNumber = lineno });
                }
            }
        }

        /// <summary>
        /// Parses script text into Commands. On the first call it drops the two leading lines and
        /// the last line. Recursive calls parse body text found on the same line as a block header.
        /// Each line is numbered, stripped of comments and split on semicolons, and each statement
        /// is classified by its leading text in the order below, so else if is tested before else.
        /// </summary>
        private static string StartCompile(string code, bool first)
        {
            bool comment_star = false;
            Command lastcommand = null;
            List<string> list = code.Trim().Replace("\r\n", "\n").Split('\n').ToList();
            if (first)
            {
                //initial
                lineno = 2;
                ConditionLoopLine = 0;
                FindFirstAculad = true;
                // With the two leading lines dropped and lineno reset to 2, the first kept line
                // becomes lineno 3, matching its position in the trimmed text.
                list.RemoveAt(0);
                list.RemoveAt(0);
                list.RemoveAt(list.Count - 1);
            }

            foreach (string item in list)
            {
                lineno++;
                // comment_star is local to this call, so an open block comment carries across
                // lines here but not into or out of a recursive call.
                string expe = FilterComments(item, ref comment_star).Trim();
                if (!string.IsNullOrEmpty(expe))
                {
                    // Statements are split on every semicolon, so a for header arrives in three
                    // segments and is rejoined below.
                    string[] exps = expe.Split(new char[] { ';' });
                    for (int i = 0; i < exps.Length; i++)
                    {
                        string exp = exps[i];
                        if (string.IsNullOrWhiteSpace(exp))
                            continue;

                        // var declarations are recorded both as a Variable, so later lookups find
                        // the name, and as a DefineVariable command.
                        if (exp.StartsWith("var "))
                        {
                            Variable variable = ParserUtils.GetVariable(exp);
                            variable.LineNumber = lineno;
                            Variables.Add(variable);

                            var expr = new Expression(ExperssionType.DefineVariable, variable.Name, variable.Value);
                            expr.LineNumber = lineno;
                            Commands.Add(expr);
                        }
                        else if (exp.StartsWith("List "))
                        {
                            // A List declaration is recorded as a variable definition the same
                            // way.
                            Variable variable = ParserUtils.GetVariable(exp);
                            Variables.Add(variable);

                            var expr = new Expression(ExperssionType.DefineVariable, variable.Name, variable.Value);
                            expr.LineNumber = lineno;
                            Commands.Add(expr);
                        }
                        else if (exp.StartsWith("if (") || exp.StartsWith("if("))
                        {
                            // An if header starts a block: it is pushed on LastCommand, and
                            // FindFirstAculad is cleared so the next line either opens braces or
                            // is the single body statement. When IfCollector returns a second
                            // part, that part is a body on the same line; SubCommands is set to 1
                            // so SetEndOfConditionOrLoop keeps it, and the body is parsed
                            // recursively.
                            ConditionLoopLine = lineno;
                            FindFirstAculad = false;
                            //Create new if
                            var ifpars = ParserUtils.IfCollector(exp);
                            Condition condi = new Condition(ConditionType.If, ifpars.FirstOrDefault(), 0);
                            Conditions.Add(condi);
                            condi.LineNumber = lineno;
                            Commands.Add(condi);
                            LastCommand.Push(condi);

                            if (ifpars.Count > 1)
                            {
                                condi.SubCommands = 1;
                                // The recursive call increments lineno for the body text, so
                                // lineno passes ConditionLoopLine and the end-of-statement check
                                // closes this block right after the body.
                                StartCompile(ifpars[1], false);
                            }
                        }
                        else if (exp.StartsWith("else if (") || exp.StartsWith("else if("))
                        {
                            if (lastcommand != null)
                            {
                                if (lastcommand.Type == CommandType.Condition)
                                    if ((lastcommand as Condition).CType == ConditionType.If ||
                                        (lastcommand as Condition).CType == ConditionType.ElseIf)
                                        (lastcommand as Condition).SubCommands++;
                            }
                            // An else-if opens its own block exactly like an if, with the same
                            // same-line body handling.
                            ConditionLoopLine = lineno;
                            FindFirstAculad = false;
                            var ifpars = ParserUtils.IfCollector(exp);
                            Condition condi = new Condition(ConditionType.ElseIf, ifpars.FirstOrDefault(), 0);
                            Conditions.Add(condi);
                            condi.LineNumber = lineno;
                            Commands.Add(condi);
                            LastCommand.Push(condi);

                            if (ifpars.Count > 1)
                            {
                                condi.SubCommands = 1;
                                StartCompile(ifpars[1], false);
                            }
                        }
                        else if (exp.StartsWith("else") || exp.StartsWith("else "))
                        {
                            if (lastcommand != null)
                            {
                                if (lastcommand.Type == CommandType.Condition)
                                    if ((lastcommand as Condition).CType == ConditionType.If ||
                                        (lastcommand as Condition).CType == ConditionType.ElseIf)
                                        (lastcommand as Condition).SubCommands++;
                            }
                            // Any statement starting with else that is not else if opens an else
                            // block; text after the first space is a body on the same line.
                            ConditionLoopLine = lineno;
                            FindFirstAculad = false;
                            var ex = exp.Split(new char[] { ' ' }, 2);
                            Condition condi = new Condition(ConditionType.Else, null, 0);
                            Conditions.Add(condi);
                            condi.LineNumber = lineno;
                            Commands.Add(condi);
                            LastCommand.Push(condi);

                            if (ex.Length > 1)
                            {
                                condi.SubCommands = 1;
                                StartCompile(ex[1], false);
                            }
                        }
                        else if (exp.StartsWith("for (") || exp.StartsWith("for("))
                        {
                            ConditionLoopLine = lineno;
                            FindFirstAculad = false;
                            // The header is rebuilt from this segment and the next two, and i
                            // moves past them. A header without both following segments makes the
                            // indexing throw, which Compile catches.
                            var forpars = ParserUtils.GetFor(exps[i] + ";" + exps[++i] + ";" + exps[++i]);
                            if (forpars == null)
                            {
                                Errors.AppendLine(string.Format("Error in line {0} : (for) statment syntax error", lineno));
                                // On a syntax error nothing is pushed, so no block is opened for
                                // this header.
                                continue;
                            }
                            if (string.IsNullOrEmpty(forpars.CounterExp))
                            {
                                Errors.AppendLine(string.Format("Error in line {0} : (for) counter statment syntax error", lineno));
                            }
                            if (string.IsNullOrEmpty(forpars.ConditionExp))
                            {
                                Errors.AppendLine(string.Format("Error in line {0} : (for) condition statment syntax error", lineno));
                            }

                            Loops.Add(forpars);
                            forpars.LineNumber = lineno;
                            Commands.Add(forpars);
                            LastCommand.Push(forpars);

                            if (forpars.Expertion != null)
                            {
                                forpars.SubCommands = 1;
                                StartCompile(forpars.Expertion, false);
                            }
                        }
                        else if (exp.StartsWith("foreach(var ") || exp.StartsWith("foreach (var "))
                        {
                            ConditionLoopLine = lineno;
                            FindFirstAculad = false;
                            // Missing variable or list names are reported, but the loop is still
                            // recorded and pushed, so its body and closing brace pair up as usual.
                            var foreachpars = ParserUtils.GetForeach(exp);
                            if (string.IsNullOrEmpty(foreachpars.VariableName))
                            {
                                Errors.AppendLine(string.Format("Error in line {0} : (foreach) variable definition error", lineno));
                            }
                            if (string.IsNullOrEmpty(foreachpars.ListName))
                            {
                                Errors.AppendLine(string.Format("Error in line {0} : (foreach) list error", lineno));
                            }

                            Loops.Add(foreachpars);
                            foreachpars.LineNumber = lineno;
                            Commands.Add(foreachpars);
                            LastCommand.Push(foreachpars);

                            if (foreachpars.Expertion != null)
                            {
                                foreachpars.SubCommands = 1;
                                StartCompile(foreachpars.Expertion, false);
                            }
                        }
                        else if (exp.StartsWith("while(") || exp.StartsWith("while ("))
                        {
                            ConditionLoopLine = lineno;
                            FindFirstAculad = false;
                            // A while header with no parsable form is skipped; a missing condition
                            // is reported but the loop is still opened.
                            var whilepars = ParserUtils.GetWhile(exp);
                            if (whilepars == null)
                            {
                                Errors.AppendLine(string.Format("Error in line {0} : (while) statment syntax error", lineno));
                                continue;
                            }
                            if (string.IsNullOrEmpty(whilepars.ConditionExp))
                            {
                                Errors.AppendLine(string.Format("Error in line {0} : (while) condition statment syntax error", lineno));
                            }

                            Loops.Add(whilepars);
                            whilepars.LineNumber = lineno;
                            Commands.Add(whilepars);
                            LastCommand.Push(whilepars);

                            if (whilepars.Expertion != null)
                            {
                                whilepars.SubCommands = 1;
                                StartCompile(whilepars.Expertion, false);
                            }

                        }
                        else if (exp.StartsWith("return ") || exp == "return")
                        {
                            // The trimmed text after return is the returned value; a bare return
                            // gives an empty value.
                            var ret = new Expression(ExperssionType.Return, "return", exp.Substring(6, exp.Length - 6).Trim());
                            Expressions.Add(ret);
                            ret.LineNumber = lineno;
                            Commands.Add(ret);
                        }
                        else if (exp.StartsWith("{"))
                        {
                            // { marks the body as braced: the end-of-statement closing check
                            // stops, and only } closes the block.
                            ConditionLoopLine = lineno;
                            FindFirstAculad = true;
                        }
                        else if (exp.StartsWith("}"))
                        {
                            // } closes the innermost open block, whether it was an if, else or
                            // loop.
                            SetEndOfConditionOrLoop();
                        }
                        else
                        {
                            // Statements that match no keyword are split on =: one = means a
                            // declaration or assignment, none means a call or a standalone
                            // expression.
                            var pars = exp.Split('=');
                            if (pars.Length == 2)
                            {
                                pars[0] = pars[0].Trim();
                                var sets = pars[0].Split(' ');
                                if (sets.Length == 2)
                                {
                                    // Compound assignment: x += 3 splits into x + and 3 and
                                    // becomes an assignment of x+3 to x.
                                    if (sets[1] == "+" || sets[1] == "-" || sets[1] == "*" || sets[1] == "/"
                                        || sets[1] == "%" || sets[1] == "^")
                                    {
                                        var expr = new Expression(ExperssionType.SetValue, sets[0], sets[0] + sets[1] + pars[1].Trim());
                                        Expressions.Add(expr);
                                        expr.LineNumber = lineno;
                                        Commands.Add(expr);
                                    }
                                    else
                                    {
                                        // type name = value declares a variable, keeping the type
                                        // word as given.
                                        var v = new Variable(sets[1], pars[1].Trim(), sets[0]);
                                        v.LineNumber = lineno;
                                        Variables.Add(v);

                                        var variable = new Expression(ExperssionType.DefineVariable, v.Name, v.Value);
                                        variable.LineNumber = lineno;
                                        Commands.Add(variable);
                                    }
                                }
                                else if (sets.Length == 1)
                                {
                                    // name = value is a plain assignment to a local or asset.
                                    var expr = new Expression(ExperssionType.SetValue, pars[0], pars[1].Trim());
                                    Expressions.Add(expr);
                                    expr.LineNumber = lineno;
                                    Commands.Add(expr);
                                }
                            }
                            else if (pars.Length == 1)
                            {
                                string func_string;
                                if (pars.Length == 1)
                                    func_string = exp;
                                else
                                    func_string = pars[1];
                                // Without =, the statement is first tried as a call, and a
                                // resolved call is recorded by its text.
                                var func = ParserUtils.ExtractFunction(func_string, Variables, Assets, FunctionLst);
                                if (func != null)
                                {
                                    Functions.Add(func);
                                    var expr = new Expression(ExperssionType.FunctionCall, null, func_string);
                                    expr.LineNumber = lineno;
                                    Commands.Add(expr);
                                }
                                else
                                {
                                    // Next it is tried as an expression that
                                    // ParserUtils.GetExpression recognises.
                                    var fexp = ParserUtils.GetExpression(pars[0]);
                                    if (fexp != null)
                                    {
                                        fexp.LineNumber = lineno;
                                        Commands.Add(fexp);
                                    }
                                    else
                                    {
                                        // Two words without = declare a variable with value 0, as
                                        // in int count.
                                        pars[0] = pars[0].Trim();
                                        var sets = pars[0].Split(' ');
                                        if (sets.Length == 2)
                                        {
                                            var variable = new Variable(sets[1], "0", sets[0]);
                                            variable.LineNumber = lineno;
                                            Variables.Add(variable);
                                            fexp = new Expression(ExperssionType.DefineVariable, variable.Name, variable.Value);
                                            fexp.LineNumber = lineno;
                                            Commands.Add(fexp);
                                        }
                                        else if (sets.Length == 1)
                                        {
                                            // One word with no dot becomes an assignment with no
                                            // value. A dotted word is kept as a call even though
                                            // it did not resolve, so ExpressionPars reports it.
                                            var fsets = pars[0].Split('.');
                                            if (fsets.Length == 1)
                                            {
                                                //Set value
                                                fexp = new Expression(ExperssionType.SetValue, pars[0], null);
                                                Expressions.Add(fexp);
                                                fexp.LineNumber = lineno;
                                                Commands.Add(fexp);
                                            }
                                            else
                                            {
                                                fexp = new Expression(ExperssionType.FunctionCall, null, func_string);
                                                fexp.LineNumber = lineno;
                                                Commands.Add(fexp);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Brace-less closing: while FindFirstAculad is false and this statement's
                        // line is past the header's, the statement just read was the whole body,
                        // so the block is closed. An if (a) header at lineno 5 followed by x = 1;
                        // at lineno 6 is closed after x = 1.
                        if (!FindFirstAculad)
                        {
                            if (lineno > ConditionLoopLine)
                            {
                                ConditionLoopLine = 0;
                                FindFirstAculad = true;
                                SetEndOfConditionOrLoop();
                            }
                        }
                    }
                }
            }


            // Returns null; the results are the Commands list and Errors.
            return null;
        }
    }
}
