/*
 * Edits one action asset in two linked forms: a flow chart of start, end, command, condition,
 * value and object nodes, and a C#-like source text in a code editor. When an action is assigned,
 * SetAction either reloads its saved chart or rebuilds one from the engine's stored command list
 * through Arrange and the Add…Ctrl helpers. Each chart edit runs UpdateCode, which resets shared
 * counters and walks the graph from Start through the recursive GenerateCode. That walk builds
 * readable text fragments in Lines and a "│"-separated command stream in CodeLines, CCode and
 * GCode, and a debounce timer then writes the stream back into the action. Text edits follow a
 * separate path: a second timer copies the editor text into CSCode and refreshes variable
 * keywords, and Compile replaces the stream with the parser's output. Many fields are shared
 * between the recursive calls, so their reset order in UpdateCode matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using ZalmeTor.Windows;
using Microsoft.Win32;
using CA3DCLR;
using ZalmeTor.Source;
using ZalmeTor.Model;
using ZalmeTor.RenleNex;
using ZalmeTor.UserControls;
using System.Diagnostics;
using System.Windows.Threading;
using System.Threading;
using CCodeEditorLib.Source;
using System.Windows.Media.Animation;
using Newtonsoft.Json;
using System.IO;
using System.Reflection;
using FlowChart.Controls;
using FlowChart.Source;

namespace ZalmeTor.Controls
{
    public partial class ActionCtrl : UserControl
    {
        /// <summary>
        /// Set by SetAction just before uctimer starts and cleared when that timer fires. While it
        /// is set, UpdateCode does not schedule the one-second write-back and only stores the
        /// stream if the action has no Code yet.
        /// </summary>
        private bool load = false;
        /// <summary>
        /// Carries state between recursive GenerateCode calls for value nodes. It is set when a get
        /// function's parameter is itself a get function, because the outer entry already wrote the
        /// "│1│0│slot" reference into CCode. The next value branch that checks it then skips its
        /// own reference once and clears the flag.
        /// </summary>
        private bool PreGet = false;
        /// <summary>
        /// True while SetAction loads an action. ChangeActionName ignores name changes during that
        /// time, so filling tbxActionName from the loaded action does not start a rename through
        /// ReferenceChecker.
        /// </summary>
        private bool Editing = false;
        /// <summary>
        /// UpdateCode sets this to true before each walk. SetError clears it, and so does any
        /// followed connection whose Sink is null. If it is false after the walk, UpdateCode
        /// reports that no path reaches the end point.
        /// </summary>
        private bool FindEndPoint = false;

        /// <summary>
        /// True from a code editor text change until udtimer fires. SetAction checks it so that
        /// pending text is flushed into the outgoing action before the field is switched to the new
        /// one.
        /// </summary>
        private bool StartingUpdateCodaCode = false;

        /// <summary>
        /// Nesting counter for the generation walk. UpdateCode resets it to 0; it rises when a Yes
        /// or No branch is entered and falls at branch ends and back-links.
        /// </summary>
        private int Root = 0;
        private int EndOfIf = -1;
        /// <summary>
        /// Stream index given to each command and condition in walk order. Each inserted goto or
        /// return entry also takes one index, so the count matches the entries in CodeLines.
        /// UpdateActionTimer_Tick stores it as action.CommandCount.
        /// </summary>
        private int CommandCounter = 0;
        /// <summary>
        /// Number for the next "LblN" text label; UpdateCode restarts it at 1 on every pass.
        /// </summary>
        private int LblCounter = 1;

        /// <summary>
        /// Random stamp for the current pass. GenerateCode writes it into each visited node's ID,
        /// so meeting an already stamped node means a loop and yields a goto instead of recursion.
        /// AutoArrange stores it in DesignerItem.Tag so that each node is placed only once per
        /// pass.
        /// </summary>
        private int GeneratedID;
        /// <summary>
        /// Slot index of the next get entry in GCode. CCode refers to a slot as "│1│0│{GCCounter}",
        /// so the counter must advance exactly once per GCode entry.
        /// </summary>
        private int GCCounter = 0;
        private int EndOfElse = -1;

        /// <summary>
        /// In Arrange, objY and valY are the vertical offsets inside the object column (x=50) and
        /// the value column (x=230) for the current command. They reset to 0 for each command,
        /// while setX and setY place the main column and setY advances by node height + 80.
        /// </summary>
        private double objY = 0;
        private double valY = 0;
        private double setX = 630;
        private double setY = 180;

        /// <summary>
        /// Layout state for AutoArrange. ColumnX is the centre of the current command column and
        /// moves right by ColumnDis for each No branch. ColumnY is the next top in that column.
        /// ColumnValue and ColumnObject are the next tops of the value column (x=200) and the
        /// object column (x=20), and CommandDis is the vertical gap between nodes.
        /// </summary>
        private double ColumnX = 20;
        private double ColumnY = 180;
        private double ColumnDis = 300;
        private double CommandDis = 30;
        private double ColumnValue = 20;
        private double ColumnObject = 20;

        /// <summary>
        /// Final command stream: the CodeLines entries joined by "\n", followed by the GCode get
        /// entries. Compile replaces it with the parser's output.
        /// </summary>
        private string Code = "";
        /// <summary>
        /// Stream entry being built for the current command or condition. Value and object nodes
        /// append "│type│sub│value" triples to it, and the command appends it to CodeLines and
        /// empties it when done.
        /// </summary>
        private string CCode = "";
        /// <summary>
        /// Get-function entries, one per line, placed after the command entries in Code. CCode
        /// references them by slot number.
        /// </summary>
        private string GCode = "";

        /// <summary>
        /// Maps the names usable in source text (for example "KeyboardKey") to enum types. It
        /// drives member suggestions, and the same dictionary is handed to ParserUtils.Enums.
        /// </summary>
        private Dictionary<string, Type> Enums = new Dictionary<string, Type>();

        /// <summary>
        /// Start and End are the chart's start and end nodes; either can be null until one is
        /// dropped or found, and UpdateCode then reports an error.
        /// </summary>
        private IFlowChartItem End;
        private IFlowChartItem Start;
        /// <summary>
        /// Ordered text fragments that UpdateCode concatenates into the editor text.
        /// CommandCtrl.Line keeps the index of a command's fragment so a later goto can prefix a
        /// label to it.
        /// </summary>
        private List<string> Lines = new List<string>();
        /// <summary>
        /// Finished stream entries, one per command, condition, goto or return; UpdateCode joins
        /// them into Code.
        /// </summary>
        private List<string> CodeLines = new List<string>();
        /// <summary>
        /// Static, so they are looked up by name once in SetAction and then shared by every
        /// instance. GenerateCode uses their codes for goto and return stream entries.
        /// </summary>
        private static FunctionProperty GotoFunc = null;
        private static FunctionProperty ReturnFunc = null;

        /// <summary>
        /// uctimer fills the editor 100 ms after SetAction or a chart open. uatimer is the
        /// one-second debounce that writes generated code into the action. udtimer copies editor
        /// text into the action two seconds after it is started by a text change. Each one stops
        /// itself when it ticks.
        /// </summary>
        private readonly DispatcherTimer uctimer = new DispatcherTimer();
        private readonly DispatcherTimer uatimer = new DispatcherTimer();
        private readonly DispatcherTimer udtimer = new DispatcherTimer();
        public ZalmeTor.Model.ActionGame action;

        private Point PrePoint = new Point();
        private ScaleTransform Zoom = new ScaleTransform();
        private TranslateTransform Translate = new TranslateTransform();
        /// <summary>
        /// Shown while the middle mouse button pans the chart and reset on mouse up.
        /// </summary>
        private System.Windows.Input.Cursor HandPickCursor = new System.Windows.Input.Cursor(
            Application.GetResourceStream(new Uri("Cursor/HandPick.cur", UriKind.Relative)).Stream);
        /// <summary>
        /// Static list of all functions. AddKeywordToCodeEditor and FindType query it directly, so
        /// it must be filled before suggestions are requested.
        /// </summary>
        public static List<FunctionProperty> FunctionLst = null;


        /// <summary>
        /// Sets up the drag template, the log document, the three timers and the chart's pan/zoom
        /// transform. It also registers keywords and the replace confirmation.
        /// </summary>
        public ActionCtrl()
        {
            InitializeComponent();

            // Template handed to the "Object" drag button, so dropping it creates a new, still
            // unassigned object node.
            FlowObjectCtrl ctrl = new FlowObjectCtrl();
            ctrl.Title = "Object";
            ctrl.ImageName = "Image/NewItem.png";
            dbtObject.DataObject = ctrl;

            richLog.Document = new FlowDocument();

            uctimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            uctimer.Tick += new EventHandler(UpdateCodeTimer_Tick);

            uatimer.Interval = new TimeSpan(0, 0, 0, 1);
            uatimer.Tick += new EventHandler(UpdateActionTimer_Tick);

            udtimer.Interval = new TimeSpan(0, 0, 0, 2);
            udtimer.Tick += Udtimer_Tick;

            // Zoom comes before Translate in the group, so the pan offset is applied after scaling
            // and stays in unscaled screen units while zooming.
            TransformGroup group = new TransformGroup();
            group.Children.Add(Zoom);
            group.Children.Add(Translate);

            floFlowChart.RenderTransform = group;
            floFlowChart.RenderTransformOrigin = new Point(0, 0);

            // The raw stream box is only shown when a debugger is attached; normal users see only
            // the source editor.
            if (Debugger.IsAttached)
            {
                tbxCode.IsEnabled = true;
                tbxCode.Visibility = Visibility.Visible;
            }

            AddKeywords();

            // RequestToReplaceText is a static event of the editor type, so the handler receives
            // the editor that raised it rather than assuming codeEditor.
            CCodeEditorLib.CodeEditor.RequestToReplaceText += CodeEditor_RequestToReplaceText;
        }

        /// <summary>
        /// Builds the editor's keyword sets and the enum lookup used by suggestions and the parser.
        /// </summary>
        private void AddKeywords()
        {
            List<EnumModel> enumModels = ZalmeTor.Source.Utils.EnumToList<ResourceType>();

            foreach (EnumModel enumModel in enumModels)
            {
                // ResourceType values above 100 become class keywords and values from 15 to 100
                // become enum keywords; 14 and below get none. For example, 150 is a class, 50 is
                // an enum and 12 is skipped.
                if (enumModel.Value > 100)
                    codeEditor.AddCSharpClassKeyword(enumModel.Name);
                else if (enumModel.Value > 14)
                    codeEditor.AddCSharpEnumKeyword(enumModel.Name);
            }

            // The keys are the names written in source text; several differ from the enum type
            // names (for example "KeyboardKey" maps to KeyName). Adding a duplicate key would
            // throw, which is why this runs once from the constructor.
            Enums.Add("Blend", typeof(Blend));
            Enums.Add("Alignment", typeof(CtrlAlignment));
            Enums.Add("Visibility", typeof(VisibilityCtrl));
            Enums.Add("RotationType", typeof(Rotate));
            Enums.Add("TextAlignment", typeof(ZalmeTor.Source.TextAlignment));
            Enums.Add("ViewBoxEffect", typeof(ViewBoxEffect));
            Enums.Add("SoundType", typeof(SoundType));
            Enums.Add("ControlOption", typeof(ControlOption));
            Enums.Add("ShadowOption", typeof(ShadowOption));
            Enums.Add("KeyboardKey", typeof(KeyName));
            Enums.Add("KeyboardState", typeof(KeyboardState));
            Enums.Add("MouseState", typeof(MouseState));
            Enums.Add("AnimateControl", typeof(AnimateControl));
            Enums.Add("Animate3DType", typeof(Animate3DType));
            Enums.Add("Animate2DType", typeof(Animate2DType));
            Enums.Add("ControllerType", typeof(ControllerType));
            Enums.Add("RotationAxis", typeof(RotationAxis));
            Enums.Add("ObjectType", typeof(ObjectType));
            Enums.Add("LightType", typeof(LightType));
            Enums.Add("AreaActionType", typeof(AreaActionType));
            Enums.Add("InputType", typeof(ZalmeTor.Source.InputType));
            Enums.Add("OperationSystemType", typeof(OperationSystemType));
            Enums.Add("TimeFormat", typeof(TimeFormat));
            Enums.Add("ControlType", typeof(ControlType));
            Enums.Add("AxisDirection", typeof(AxisDirection));
            Enums.Add("HumanAnimateType", typeof(HumanAnimateType));
            Enums.Add("CollisionSide", typeof(CollisionSide));
            Enums.Add("VerticalAlignment", typeof(ZalmeTor.Source.VerticalAlignment));

            // Points the parser at this instance's dictionary; a later instance's constructor
            // overwrites it with its own.
            ParserUtils.Enums = Enums;
        }

        private void CodeEditor_RequestToReplaceText(CCodeEditorLib.CodeEditor editor)
        {
            // Replaces only after a Yes answer and then reports the count returned by TextReplace.
            if (NotifyCenter.ShowQuestion("FindReplace_ReplaceAttention", "MessageBox_Question", MessageButton.YesNo) == MessageResult.Yes)
            {
                int rcount = editor.TextReplace();
                NotifyCenter.ShowNotification(string.Format(NotifyCenter.GetString("FindReplace_ReplaceDone"), rcount), "MessageBox_Notification");
            }
        }

        /// <summary>
        /// One-shot fill of the editor after an action is loaded. With no stored CSCode the text is
        /// generated from the chart; otherwise the stored text is shown and only formatted.
        /// </summary>
        private void UpdateCodeTimer_Tick(object sender, EventArgs e)
        {
            uctimer.Stop();

            if (action != null && string.IsNullOrEmpty(action.CSCode))
                UpdateCode();
            else if (action != null)
            {
                ClearLog();
                codeEditor.Text = action.CSCode;
                codeEditor.Format();
            }

            if (Parent is FloatingWin win)
                win.Focus();

            // Clearing load here means later chart edits go through the debounced write-back in
            // UpdateCode.
            load = false;
        }

        /// <summary>
        /// One-shot write-back: stores the command count, the stream and a snapshot of chart items
        /// and connections into the action, so a reopened action can restore the chart through
        /// LoadObjective.
        /// </summary>
        private void UpdateActionTimer_Tick(object sender, EventArgs e)
        {
            uatimer.Stop();
            if (action != null)
            {
                action.CommandCount = CommandCounter;
                action.Update(Code);
                action.FlowItems = floFlowChart.GetSaveItems();
                action.FlowConnections = floFlowChart.GetSaveConnections();
            }
        }

        /// <summary>
        /// Creates a command node for a set function. ParameterCount creates one input connector
        /// per parameter, and Arrange labels and connects them afterwards.
        /// </summary>
        private CommandCtrl AddCommandCtrl(FunctionProperty func, int code)
        {
            CommandCtrl cmd = new CommandCtrl();
            cmd.Title = func.Name;
            cmd.Data = new CommandData()
            {
                FunctionCode = code,
                FunctionTypeCode = (int)func.Type
            };

            cmd.ParameterCount = func.Parameter.Count;

            cmd.Param1 = func.Type.ToString();

            return cmd;
        }

        /// <summary>
        /// Builds an object node for parameter pidx of an engine command and registers its asset
        /// with the action.
        /// </summary>
        private FlowObjectCtrl AddObjectCtrl(FunctionProperty func, CA3D_COMMAND cmd, int pidx)
        {
            int index = 0;
            Asset data = null;

            FlowObjectCtrl objCtrl = new FlowObjectCtrl();

            // The index is stored as numeric text, parsed as double and truncated, so "3" or "3.0"
            // gives 3; an empty slot leaves 0.
            if (!string.IsNullOrEmpty(cmd.values[pidx]))
                index = (int)double.Parse(cmd.values[pidx]);

            // For SET functions the asset type comes from the command's own type slot, and the
            // node code is the parameter type. For other functions both come from the function's
            // Type.
            if (func.MType == MethodeType.SET)
            {
                data = new Asset() { AssetType = (ResourceType)cmd.type[pidx], Index = index };
                objCtrl.Code = (int)func.Parameter[pidx];
            }
            else
            {
                data = new Asset() { AssetType = func.Type, Index = index };
                objCtrl.Code = (int)func.Type;
            }

            // Replaces the placeholder with the real asset from the resource list. If none is
            // found, the node keeps its default title and icon and null is registered.
            data = App.MainWin.resources.GetAsset(data.AssetType, data.Index, data.SceneIndex);
            if (data != null)
            {
                objCtrl.Data = data;
                objCtrl.Title = data.DisplayName;
                objCtrl.ImageName = data.Icon;
            }
            // PropertyIndex records the object's slot in the action before the count is bumped.
            // For example, ObjectCount 4 gives slot 4 and leaves the count at 5; later Update and
            // Delete calls use that slot.
            objCtrl.PropertyIndex = action.ObjectCount;
            action.ChangeObject(OperationType.Add, data, action.ObjectCount++);

            return objCtrl;
        }

        /// <summary>
        /// Builds a value node for parameter pidx. A getpar entry of -1 means the value is a
        /// literal stored in the command; any other number is the index of a separate get command
        /// to load.
        /// </summary>
        private ValueCtrl AddValueCtrl(ResourceType param, CA3D_COMMAND cmd, int pidx)
        {
            ValueCtrl valCtrl = new ValueCtrl();

            if (cmd.getpar[pidx] == -1)
            {
                ValueCtrl.ValueData value = new ValueCtrl.ValueData()
                {
                    FunctionCode = 0,
                    Type = (int)param
                };

                valCtrl.Data = value;
                valCtrl.Title = param.ToString();
                valCtrl.Param = null;
                valCtrl.Object = null;
                valCtrl.ObjectCode = 0;
                valCtrl.ReturnCode = (int)param;
                // Literal values have no object input, so that part of the node is hidden.
                valCtrl.ShowObjectPart(Visibility.Collapsed);

                switch (param)
                {
                    case ResourceType.Value:
                        // Data type 1 stores text; the numeric value is 1 only for the exact text
                        // "true", so any other text gives 0.
                        if (cmd.dataty[pidx] == 1)
                        {
                            value.String = cmd.values[pidx];
                            value.Value = cmd.values[pidx] == "true" ? 1 : 0;
                        }
                        else
                            value.Value = double.Parse(cmd.values[pidx]);
                        value.SubType = cmd.dataty[pidx];
                        valCtrl.Return = cmd.values[pidx];
                        break;
                    case ResourceType.StringValue:
                        value.String = cmd.values[pidx];
                        valCtrl.Return = cmd.values[pidx];
                        break;
                    case ResourceType.VectorValue:
                        value.Vector = new double[] { cmd.vector.x, cmd.vector.y, cmd.vector.z, cmd.vector.w };
                        valCtrl.Return = $"{cmd.vector.x},{cmd.vector.y},{cmd.vector.z},{cmd.vector.w}";
                        break;
                    case ResourceType.ColorValue:
                        value.String = cmd.values[pidx];
                        valCtrl.Return = cmd.values[pidx];
                        break;
                    case ResourceType.Gradient:
                        break;
                    case ResourceType.Matrix:
                        break;
                    case ResourceType.Blend:
                        // Enum-like parameters store their member value as numeric text. The
                        // display name is the first member whose value matches, and it is null if
                        // none does.
                        value.SubType = (int)double.Parse(cmd.values[pidx]);
                        valCtrl.Return = ZalmeTor.Source.Utils.EnumToList<Blend>().Where(p => p.Value == value.SubType).FirstOrDefault()?.Name;
                        break;
                    case ResourceType.Alignment:
                        value.SubType = (int)double.Parse(cmd.values[pidx]);
                        valCtrl.Return = ZalmeTor.Source.Utils.EnumToList<CtrlAlignment>().Where(p => p.Value == value.SubType).FirstOrDefault()?.Name;
                        break;
                    case ResourceType.Visibility:
                        value.SubType = (int)double.Parse(cmd.values[pidx]);
                        valCtrl.Return = ZalmeTor.Source.Utils.EnumToList<VisibilityCtrl>().Where(p => p.Value == value.SubType).FirstOrDefault()?.Name;
                        break;
                    case ResourceType.RotationType:
                        value.SubType = (int)double.Parse(cmd.values[pidx]);
                        valCtrl.Return = ZalmeTor.Source.Utils.EnumToList<Rotate>().Where(p => p.Value == value.SubType).FirstOrDefault()?.Name;
                        break;
                    case ResourceType.TextAlignment:
                        value.SubType = (int)double.Parse(cmd.values[pidx]);
                        valCtrl.Return = ZalmeTor.Source.Utils.EnumToList<ZalmeTor.Source.TextAlignment>().Where(p => p.Value == value.SubType).FirstOrDefault()?.Name;
                        break;
                    case ResourceType.ViewBoxEffect:
                        value.SubType = (int)double.Parse(cmd.values[pidx]);
                        valCtrl.Return = ZalmeTor.Source.Utils.EnumToList<ViewBoxEffect>().Where(p => p.Value == value.SubType).FirstOrDefault()?.Name;
                        break;
                    case ResourceType.SoundType:
                        value.SubType = (int)double.Parse(cmd.values[pidx]);
                        valCtrl.Return = ZalmeTor.Source.Utils.EnumToList<SoundType>().Where(p => p.Value == value.SubType).FirstOrDefault()?.Name;
                        break;
                    case ResourceType.ControlOption:
                        value.SubType = (int)double.Parse(cmd.values[pidx]);
                        valCtrl.Return = ZalmeTor.Source.Utils.EnumToList<ControlOption>().Where(p => p.Value == value.SubType).FirstOrDefault()?.Name;
                        break;
                    case ResourceType.ShadowOption:
                        value.SubType = (int)double.Parse(cmd.values[pidx]);
                        valCtrl.Return = ZalmeTor.Source.Utils.EnumToList<ShadowOption>().Where(p => p.Value == value.SubType).FirstOrDefault()?.Name;
                        break;
                    case ResourceType.ScreenEffect:
                        value.SubType = (int)double.Parse(cmd.values[pidx]);
                        valCtrl.Return = ZalmeTor.Source.Utils.EnumToList<ScreenEffect>().Where(p => p.Value == value.SubType).FirstOrDefault()?.Name;
                        break;
                    case ResourceType.KeyboardKey:
                        value.SubType = (int)double.Parse(cmd.values[pidx]);
                        valCtrl.Return = ZalmeTor.Source.Utils.EnumToList<KeyName>().Where(p => p.Value == value.SubType).FirstOrDefault()?.Name;
                        break;
                    case ResourceType.HumanAnimateType:
                        value.SubType = (int)double.Parse(cmd.values[pidx]);
                        valCtrl.Return = ZalmeTor.Source.Utils.EnumToList<HumanAnimateType>().Where(p => p.Value == value.SubType).FirstOrDefault()?.Name;
                        break;
                    case ResourceType.CollisionSide:
                        value.SubType = (int)double.Parse(cmd.values[pidx]);
                        valCtrl.Return = ZalmeTor.Source.Utils.EnumToList<CollisionSide>().Where(p => p.Value == value.SubType).FirstOrDefault()?.Name;
                        break;
                    default:
                        // Unlisted types store a function code in the value slot instead of a
                        // literal.
                        value.FunctionCode = (int)double.Parse(cmd.values[pidx]);
                        break;
                }
            }
            else
            {
                CA3D_COMMAND gcmd = new CA3D_COMMAND();
                // Loads the referenced get command; Arrange passes true for the set list and this
                // call passes false.
                MainWindow.EVNEBEX.GetActionCommand_CA3D(action.Index, cmd.getpar[pidx], false, gcmd);

                // The get function is matched by code; if none matches, the node stays blank with
                // no title or data.
                FunctionProperty gfunc = App.MainWin.resources.GetGetFunctionsList().Where(p => p.Code == gcmd.codecd).FirstOrDefault();

                if (gfunc != null)
                {
                    ValueCtrl.ValueData value = new ValueCtrl.ValueData()
                    {
                        FunctionCode = gcmd.codecd,
                        Type = (int)gfunc.Type
                    };

                    valCtrl.Data = value;
                    valCtrl.Title = gfunc.Name;
                    valCtrl.ReturnCode = (int)gfunc.ReturnType;

                    // Game functions have no object to act on, so their output connector is
                    // hidden.
                    if (gfunc.Type == ResourceType.Game)
                    {
                        valCtrl.Object = "Game";
                        valCtrl.ObjectCode = 0;
                        valCtrl.Output.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        valCtrl.Object = gfunc.Type.ToString();
                        valCtrl.ObjectCode = (int)gfunc.Type;

                        // When the count is not exactly 1, the first parameter type is shown on
                        // the node and kept as ParameterCode, which GenerateCode uses to decide
                        // whether a call takes an argument.
                        if (gfunc.Parameter.Count != 1)
                        {
                            valCtrl.Param = gfunc.Parameter[0].ToString();
                            valCtrl.ParameterCode = (int)gfunc.Parameter[0];
                        }

                        // If the get's first parameter is a literal asset, an object node is
                        // created in the object column and linked from the value's output, which
                        // is how GenerateCode later finds the object the get applies to.
                        if (gcmd.getpar[0] == -1)
                        {
                            FlowObjectCtrl objCtrl = AddObjectCtrl(gfunc, gcmd, 0);

                            DesignerItem designerItemObj = floFlowChart.AddChild(objCtrl, 50, setY + objY - 30);
                            objY += designerItemObj.Height;
                            Connection con = new Connection(valCtrl.Output, objCtrl.Input);
                            floFlowChart.Children.Add(con);
                        }
                    }
                }
            }

            return valCtrl;
        }

        /// <summary>
        /// Clears references and all chart children before a different action is shown.
        /// </summary>
        private void Reset()
        {
            End = null;
            Start = null;
            tbxActionName.Text = "";

            floFlowChart.Children.Clear();
        }

        /// <summary>
        /// Scans the chart for the first start and end nodes, keeping any already known, and stops
        /// once both are set.
        /// </summary>
        private void FindStartAndEnd()
        {
            foreach (object child in floFlowChart.Children)
            {
                if (child is DesignerItem designerItem)
                {
                    if (designerItem.Content is StartPointCtrl)
                    {
                        if (Start == null)
                        {
                            Start = designerItem.Content as IFlowChartItem;
                            tbxActionName.Text = Start.Data?.ToString(); // because event of textbox doesn't when it is empty

                            // The start node's Data holds the action name, so finding it also
                            // renames the action and refreshes it in the main window.
                            if (action != null)
                            {
                                action.Name = tbxActionName.Text;
                                App.MainWin.Update(action, true);
                            }
                        }

                        if (End != null) break;
                    }
                    else if (designerItem.Content is EndPointCtrl)
                    {
                        if (End == null)
                            End = designerItem.Content as IFlowChartItem;

                        if (Start != null) break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the chart from the engine's command list when no saved chart exists. Commands
        /// and conditions form one vertical chain from Start to End, with parameter nodes to their
        /// left, and conditions are then given No links from their stored goto index.
        /// </summary>
        private void Arrange()
        {
            if (action == null) return;

            setX = 630; setY = 180;
            tbxActionName.Text = action.Name;

            List<IFlowChartItem> fctItems = new List<IFlowChartItem>();

            End = new EndPointCtrl();
            Start = new StartPointCtrl() { Data = action.Name };

            floFlowChart.AddChild(Start as FrameworkElement, setX, 30);

            // commonCon holds the connection leaving the previous node; each new chain node
            // becomes its Sink, then it is added and a fresh connection is started from that
            // node's output.
            Connection commonCon = new Connection(Start.Output, null);

            // Each engine command is fetched by index; commands whose code matches no set function
            // become an empty CommandCtrl in the chain but are not added to fctItems.
            for (int i = 0; i < action.CommandCount; i++)
            {
                objY = 0; valY = 0;
                bool iscommand = true;
                CommandCtrl cmdCtrl = null;
                CA3D_COMMAND cmd = new CA3D_COMMAND();
                MainWindow.EVNEBEX.GetActionCommand_CA3D(action.Index, i, true, cmd);
                FunctionProperty func = App.MainWin.resources.GetSetFunctionsList().Where(p => p.Code == cmd.codecd).FirstOrDefault();

                if (func != null)
                {
                    if (func.Type != ResourceType.Condition)
                    {
                        cmdCtrl = AddCommandCtrl(func, cmd.codecd);
                        fctItems.Add(cmdCtrl);

                        for (int j = 0; j < func.Parameter.Count; j++)
                        {
                            cmdCtrl.SetParameter(j, func.Parameter[j].ToString(), (int)func.Parameter[j]);

                            // Parameter type codes of 200 and above get an object node, codes from
                            // 11 to 199 get a value node, and codes of 10 or below get none.
                            if ((int)func.Parameter[j] >= 200)
                            {
                                FlowObjectCtrl objCtrl = AddObjectCtrl(func, cmd, j);

                                DesignerItem designerItemObj = floFlowChart.AddChild(objCtrl, 50, setY + objY - 30);
                                objY += designerItemObj.Height;
                                Connection con = new Connection(cmdCtrl.GetConnectors()[j], objCtrl.Input);
                                floFlowChart.Children.Add(con);
                            }
                            else if ((int)func.Parameter[j] > 10)
                            {
                                ValueCtrl valCtrl = AddValueCtrl(func.Parameter[j], cmd, j);

                                DesignerItem designerItemVal = floFlowChart.AddChild(valCtrl, 230, setY + valY - 35);
                                valY += designerItemVal.Height;
                                Connection con = new Connection(cmdCtrl.GetConnectors()[j], valCtrl.Input);
                                floFlowChart.Children.Add(con);
                            }
                        }
                    }
                    else
                    {
                        iscommand = false;
                        ConditionCtrl conCtrl = new ConditionCtrl();
                        fctItems.Add(conCtrl);
                        // Slot 2 of a condition command holds its goto target as numeric text;
                        // slots 0 and 1 are its A and B operands, read below.
                        conCtrl.GotoIndex = (int)float.Parse(cmd.values[2]);

                        CommandData data = new CommandData()
                        {
                            FunctionCode = func.Code,
                            FunctionTypeCode = (int)func.Type
                        };

                        conCtrl.Data = data;
                        conCtrl.Title = func.Name;

                        // Maps the function name to the comparison; any other name leaves
                        // data.Data null, which GenerateCode treats as an always-true condition.
                        switch (func.Name)
                        {
                            case "Equal":
                                data.Data = Compare.Equal;
                                break;
                            case "NotEqual":
                                data.Data = Compare.NotEqual;
                                break;
                            case "Greater":
                                data.Data = Compare.Greater;
                                break;
                            case "Less":
                                data.Data = Compare.Less;
                                break;
                            case "GreaterEqual":
                                data.Data = Compare.GreaterEqual;
                                break;
                            case "LessEqual":
                                data.Data = Compare.LessEqual;
                                break;
                        }

                        ValueCtrl valCtrlA = AddValueCtrl(ResourceType.Value, cmd, 0);
                        ValueCtrl valCtrlB = AddValueCtrl(ResourceType.Value, cmd, 1);

                        DesignerItem designerItem = floFlowChart.AddChild(valCtrlA, 230, setY + valY - 60);
                        valY += designerItem.Height;
                        designerItem = floFlowChart.AddChild(valCtrlB, 230, setY + valY - 60);
                        valY += designerItem.Height;

                        Connection con = new Connection(conCtrl.ConnectorA, valCtrlA.Input);
                        floFlowChart.Children.Add(con);
                        con = new Connection(conCtrl.ConnectorB, valCtrlB.Input);
                        floFlowChart.Children.Add(con);

                        designerItem = floFlowChart.AddChild(conCtrl, setX, setY);
                        setY += designerItem.Height + 80;

                        // The chain enters the condition at Input and continues from its Yes
                        // connector; the No side is linked after the loop.
                        commonCon.Sink = conCtrl.Input;

                        floFlowChart.Children.Add(commonCon);
                        commonCon = new Connection(conCtrl.ConnectorYes, null);
                    }
                }

                if (iscommand)
                {
                    if (cmdCtrl == null) cmdCtrl = new CommandCtrl(); // no parameter

                    DesignerItem designerItem = floFlowChart.AddChild(cmdCtrl, setX, setY);
                    setY += designerItem.Height + 80;

                    commonCon.Sink = cmdCtrl.Input;

                    floFlowChart.Children.Add(commonCon);
                    commonCon = new Connection(cmdCtrl.Output, null);
                }
            }

            // connect last command to end
            commonCon.Sink = End.Input;
            floFlowChart.Children.Add(commonCon);

            // find gotoIndexes and connect ConnectorNo
            foreach (IFlowChartItem item in fctItems)
            {
                if (item.ItemType == FlowChartItemType.Condition)
                {
                    ConditionCtrl cond = item as ConditionCtrl;
                    IFlowChartItem gotoItem = null;

                    if (cond.GotoIndex >= fctItems.Count)
                        gotoItem = End;
                    else if (cond.GotoIndex > -1)
                        gotoItem = fctItems[cond.GotoIndex];

                    if (gotoItem != null)
                    {
                        Connection con = new Connection(cond.ConnectorNo, gotoItem.Input);
                        floFlowChart.Children.Add(con);
                    }
                }
            }

            // End is placed last, at the setY reached after all chain nodes.
            if (End != null) floFlowChart.AddChild(End as FrameworkElement, setX, setY);
        }

        /// <summary>
        /// Repositions nodes by following connections from the start node recursively. Placement
        /// reads ActualWidth and ActualHeight, so the nodes must already be laid out.
        /// </summary>
        private void AutoArrange(IFlowChartItem item)
        {
            DesignerItem currentItem = ((item as FrameworkElement).Parent as DesignerItem);

            // Each Start pass resets the columns and takes a new stamp, so nodes placed in earlier
            // passes count as unplaced again.
            if (item.ItemType == FlowChartItemType.StartPoint)
            {
                ColumnX = 630;
                ColumnY = 20;
                ColumnValue = 200;
                ColumnObject = 200;
                Canvas.SetLeft(currentItem, ColumnX - currentItem.ActualWidth * 0.5);
                Canvas.SetTop(currentItem, ColumnY);
                // The first command goes 50 units lower than the normal gap; for example, a start
                // node 40 high gives ColumnY = 20 + 40 + 30 + 50 = 140.
                ColumnY += currentItem.ActualHeight + CommandDis + 50;

                GeneratedID = new Random().Next();

                if (item.Output.Connections != null && item.Output.Connections.Count > 0 &&
                    item.Output.Connections[0].Sink != null)
                {
                    Connector nextco = Start.Output.Connections[0].Sink;

                    if (nextco != null && nextco.ParentDesignerItem != null)
                        AutoArrange(nextco.ParentDesignerItem.Content as IFlowChartItem);
                }
            }
            else
            {
                switch (item.ItemType)
                {
                    case FlowChartItemType.EndPoint:
                        // A Tag that is null or holds an older stamp does not equal GeneratedID,
                        // so the node is placed now and marked; a second visit through a loop
                        // skips it, which ends the recursion.
                        if ((int?)currentItem.Tag != GeneratedID)
                        {
                            currentItem.Tag = GeneratedID;
                            Canvas.SetLeft(currentItem, ColumnX - currentItem.ActualWidth * 0.5);
                            Canvas.SetTop(currentItem, ColumnY + 50);
                        }
                        break;
                    case FlowChartItemType.Value:
                        if ((int?)currentItem.Tag != GeneratedID)
                        {
                            currentItem.Tag = GeneratedID;
                            Canvas.SetLeft(currentItem, 200);
                            Canvas.SetTop(currentItem, ColumnValue);
                            ColumnValue += currentItem.ActualHeight + CommandDis;

                            ValueCtrl valCtrl = item as ValueCtrl;

                            // A value's output leads to the object or inner value it reads from,
                            // so those follow directly below it in the value column.
                            if (valCtrl.Output.Connections != null && valCtrl.Output.Connections.Count != 0)
                            {
                                Connector nextco = valCtrl.Output.Connections[0].Sink;

                                if (nextco != null)
                                    AutoArrange(nextco.ParentDesignerItem.Content as IFlowChartItem);
                            }
                        }
                        break;
                    case FlowChartItemType.Object:
                        if ((int?)currentItem.Tag != GeneratedID)
                        {
                            currentItem.Tag = GeneratedID;
                            Canvas.SetLeft(currentItem, 20);
                            Canvas.SetTop(currentItem, ColumnObject);
                            ColumnObject += currentItem.ActualHeight + CommandDis;
                        }
                        break;
                    case FlowChartItemType.Command:
                        if ((int?)currentItem.Tag != GeneratedID)
                        {
                            currentItem.Tag = GeneratedID;
                            Canvas.SetLeft(currentItem, ColumnX - currentItem.ActualWidth * 0.5);
                            Canvas.SetTop(currentItem, ColumnY);
                            ColumnY += currentItem.ActualHeight + CommandDis;

                            CommandCtrl cmdCtrl = item as CommandCtrl;
                            var connectors = cmdCtrl.GetConnectors();
                            // Parameter inputs are arranged before the next command, so the value
                            // and object columns fill in the same order as the commands.
                            for (int i = 0; i < cmdCtrl.ParameterCount; i++)
                            {
                                if (connectors[i].Connections != null && connectors[i].Connections.Count > 0)
                                {
                                    Connector nextco = connectors[i].Connections[0].Sink;

                                    if (nextco != null && nextco.ParentDesignerItem != null)
                                        AutoArrange(nextco.ParentDesignerItem.Content as IFlowChartItem);
                                }
                            }

                            if (item.Output.Connections != null && item.Output.Connections.Count > 0 &&
                                item.Output.Connections[0].Sink != null)
                            {
                                Connector nextco = item.Output.Connections[0].Sink;

                                if (nextco != null && nextco.ParentDesignerItem != null)
                                    AutoArrange(nextco.ParentDesignerItem.Content as IFlowChartItem);
                            }
                        }
                        break;
                    case FlowChartItemType.Condition:
                        if ((int?)currentItem.Tag != GeneratedID)
                        {
                            currentItem.Tag = GeneratedID;
                            Canvas.SetLeft(currentItem, ColumnX - currentItem.ActualWidth * 0.5);
                            Canvas.SetTop(currentItem, ColumnY);
                            ColumnY += currentItem.ActualHeight + CommandDis;

                            ConditionCtrl conCtrl = item as ConditionCtrl;

                            if (conCtrl.ConnectorA.Connections != null && conCtrl.ConnectorA.Connections.Count > 0)
                            {
                                Connector nextco = conCtrl.ConnectorA.Connections[0].Sink;

                                if (nextco != null && nextco.ParentDesignerItem != null)
                                    AutoArrange(nextco.ParentDesignerItem.Content as IFlowChartItem);
                            }

                            if (conCtrl.ConnectorB.Connections != null && conCtrl.ConnectorB.Connections.Count > 0)
                            {
                                Connector nextco = conCtrl.ConnectorB.Connections[0].Sink;

                                if (nextco != null && nextco.ParentDesignerItem != null)
                                    AutoArrange(nextco.ParentDesignerItem.Content as IFlowChartItem);
                            }

                            if (conCtrl.ConnectorYes.Connections != null && conCtrl.ConnectorYes.Connections.Count > 0 &&
                                conCtrl.ConnectorYes.Connections[0].Sink != null)
                            {
                                Connector nextco = conCtrl.ConnectorYes.Connections[0].Sink;

                                if (nextco != null && nextco.ParentDesignerItem != null)
                                    AutoArrange(nextco.ParentDesignerItem.Content as IFlowChartItem);
                            }

                            if (conCtrl.ConnectorNo.Connections != null && conCtrl.ConnectorNo.Connections.Count > 0 &&
                                conCtrl.ConnectorNo.Connections[0].Sink != null)
                            {
                                Connector nextco = conCtrl.ConnectorNo.Connections[0].Sink;

                                if (nextco != null && nextco.ParentDesignerItem != null)
                                {
                                    // The No branch starts a new column ColumnDis to the right,
                                    // level with the condition's top. ColumnX is not moved back
                                    // afterwards, so later nodes stay in that column.
                                    ColumnX += ColumnDis;
                                    ColumnY = Canvas.GetTop(currentItem);
                                    AutoArrange(nextco.ParentDesignerItem.Content as IFlowChartItem);
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Shows an action in both views, or just enables the empty chart when there is no action
        /// to show.
        /// </summary>
        public void SetAction(ZalmeTor.Model.ActionGame act)
        {
            // Text edits still waiting for udtimer are written into the current action first;
            // otherwise the tick would copy the old text into the newly assigned action.
            if (StartingUpdateCodaCode)
            {
                udtimer.Stop();
                UpdateCODACode();
            }

            Editing = true;

            // reset transforms
            Zoom.ScaleX = 1; Zoom.ScaleY = 1;
            Zoom.CenterX = 1; Zoom.CenterY = 1;
            Translate.X = 0; Translate.Y = 0;

            // Template for the condition drag button, preset to Equal so a dropped condition
            // already has a comparison and function code.
            ConditionCtrl cond = new ConditionCtrl();

            if (cond != null && cond.Data == null)
            {
                cond.Title = "Equal";

                FunctionProperty func = App.MainWin.resources.GetSetFunctionsList().Where(p => p.Type == ResourceType.Condition && p.Name == "Equal").FirstOrDefault();

                if (func != null)
                    cond.Data = new CommandData()
                    {
                        FunctionCode = func.Code,
                        FunctionTypeCode = (int)func.Type,
                        Data = Compare.Equal
                    };
            }
            dbtCondition.DataObject = cond;

            // Looks up the goto and return functions once, by name, for the stream entries
            // GenerateCode inserts.
            if (GotoFunc == null)
            {
                GotoFunc = App.MainWin.resources.GetSetFunctionsList().Where(p => p.Type == ResourceType.Action && p.Name == "GoTo").FirstOrDefault();
                ReturnFunc = App.MainWin.resources.GetSetFunctionsList().Where(p => p.Type == ResourceType.Action && p.Name == "ReturnWithValue").FirstOrDefault();
            }

            if (act == null && action == null)
            {
                floFlowChart.IsEnabled = true;
            }
            else
            {
                // Undo history is cleared only when a different action is assigned, so reassigning
                // the same action keeps it.
                if (action != act)
                    codeEditor.ClearUndoRedo();

                action = act;

                Reset();

                if (action != null)
                {
                    imgLock.Visibility = action.Lock ? Visibility.Visible : Visibility.Collapsed;

                    proProperties.IsEnabled = !action.Lock;

                    // A saved chart is restored as is; only actions without one are rebuilt from
                    // engine commands, and exceptions there are swallowed, leaving whatever part
                    // of the chart was built.
                    if (action.FlowItems != null)
                    {
                        floFlowChart.LoadObjective(act.FlowItems, act.FlowConnections);
                        FindStartAndEnd();
                    }
                    else
                    {
                        try { Arrange(); }
                        catch { }
                    }

                    // A locked action is shown read-only in the editor, the chart and the property
                    // panel.
                    codeEditor.IsReadOnly = action.Lock;
                    floFlowChart.IsEditable = !action.Lock;
                    proProperties.IsEditable = !action.Lock;
                }
                else
                {
                    End = null;
                    Start = null;

                    floFlowChart.Children.Clear();
                    codeEditor.Text = "";
                }

                if (Start != null) ((Start as StartPointCtrl).Parent as DesignerItem).Focus();

                // The editor is filled 100 ms later by uctimer; while load is true, UpdateCode
                // does not schedule a write-back.
                load = true;
                uctimer.Start();

                Editing = false;
            }
        }

        private void FlowChartCtrl_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Only non-end nodes have editable properties, so selecting an end node or clicking
            // empty space hides the panel.
            if (sender is DesignerItem designerItem && (designerItem.Content is IFlowChartItem ctrl) && ctrl.ItemType != FlowChartItemType.EndPoint)
            {
                proProperties.SetFlowChartItem(ctrl);
                proProperties.Visibility = Visibility.Visible;
            }
            else proProperties.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Toggles the panel; opening it this way shows it with no item selected.
        /// </summary>
        private void BtnProperties_Click(object sender, RoutedEventArgs e)
        {
            if (proProperties.Visibility == Visibility.Collapsed)
            {
                proProperties.SetFlowChartItem(null);
                proProperties.Visibility = Visibility.Visible;
            }
            else proProperties.Visibility = Visibility.Collapsed;
        }

        private void BtnLog_Click(object sender, RoutedEventArgs e)
        {
            ShowHideLogPanel();
        }

        /// <summary>
        /// Toggles the log; the raw stream grid follows it only when a debugger is attached.
        /// </summary>
        private void ShowHideLogPanel()
        {
            if (griLog.Visibility == Visibility.Collapsed)
            {
                griLog.Visibility = Visibility.Visible;

                if (Debugger.IsAttached) griCode.Visibility = Visibility.Visible;
            }
            else
            {
                // The row height goes back to Auto so a row the user resized does not leave an
                // empty gap while hidden.
                rowLog.Height = GridLength.Auto;
                griLog.Visibility = Visibility.Collapsed;
                griCode.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Like ShowHideLogPanel, but only moves toward the requested state, so repeated calls have
        /// no further effect.
        /// </summary>
        private void ShowLogPanel(bool show = true)
        {
            if (show)
            {
                if (griLog.Visibility == Visibility.Collapsed)
                {
                    griLog.Visibility = Visibility.Visible;

                    if (Debugger.IsAttached) griCode.Visibility = Visibility.Visible;
                }
            }
            else
            {
                if (griLog.Visibility == Visibility.Visible)
                {
                    rowLog.Height = GridLength.Auto;
                    griLog.Visibility = Visibility.Collapsed;
                    griCode.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void ClearLog()
        {
            richLog.Document.Blocks.Clear();
        }

        /// <summary>
        /// Progress messages pass showpanel false so they are logged without opening the panel,
        /// while errors pass true and open it.
        /// </summary>
        private void ShowLog(string log, Brush color, bool showpanel = true)
        {
            if (showpanel) ShowLogPanel(true);
            richLog.Document.Blocks.Add(new Paragraph(new Run(log)) { Foreground = color, Margin = new Thickness(0) });
        }

        /// <summary>
        /// Regenerates source text and the command stream from the chart. It needs a start node
        /// with a name and an outgoing connection, and an end node with an incoming one; otherwise
        /// it clears the editor, marks the action as failed and logs why.
        /// </summary>
        private void UpdateCode()
        {
            ClearLog();

            if (action == null) return;

            // Start or End can be missing after a chart load, so they are looked up once more
            // before validating.
            if (Start == null || End == null) // load error
                FindStartAndEnd();

            if (Start != null && End != null &&
                Start.Output.Connections.Count > 0 && End.Input.Connections.Count > 0)
            {
                if (Start.Data != null)
                {
                    // All shared generation state is reset before the walk, because GenerateCode
                    // only appends to it and reads it across recursive calls.
                    Root = 0;
                    LblCounter = 1;
                    GCCounter = 0;
                    EndOfElse = -1;
                    CommandCounter = 0;
                    action.HasError = false;

                    FindEndPoint = true;
                    PreGet = false;
                    Lines.Clear();
                    CodeLines.Clear();

                    Code = "";
                    CCode = "";
                    GCode = "";
                    codeEditor.Text = "";

                    // A new stamp makes every node count as unvisited, so only nodes met again
                    // during this pass become gotos.
                    GeneratedID = new Random().Next();
                    ShowLog("Generate code started ...", Brushes.WhiteSmoke, false);
                    // The function header uses the current name text, and the walk's fragments
                    // follow it until the closing "return true".
                    Lines.Add("public var " + tbxActionName.Text + "(var Sender, var Parameter)\n{");
                    GenerateCode(Start);
                    Lines.Add("\n\nreturn true;\n}");
                    ShowLog("Generate code finished", Brushes.WhiteSmoke, false);

                    if (!FindEndPoint)
                    {
                        action.HasError = true;
                        ShowLog("Error : Can't find connection to Endpoint", Brushes.IndianRed, true);
                    }

                    if (!action.HasError)
                    {
                        // Generated text is stored only while CSCode is empty. Once text exists
                        // from an earlier pass or from typing, chart edits still rebuild the
                        // stream, but the editor shows the stored text.
                        if (string.IsNullOrEmpty(action.CSCode))
                        {
                            StringBuilder builder = new StringBuilder("");

                            foreach (string line in Lines)
                                builder.Append(line.Replace("\n", "\r\n"));

                            action.CSCode = builder.ToString();
                        }

                        codeEditor.Text = action.CSCode;
                        codeEditor.Format();
                    }

                    // Every code entry is followed by "\n" and the get entries are appended with
                    // their final newline trimmed. For example, CodeLines ["a","b"] with GCode
                    // "g\n" gives "a\nb\ng"; with GCode empty the trailing newline is trimmed
                    // instead, giving "a\nb".
                    foreach (string line in CodeLines) Code += line + "\n";

                    tbxCode.Text = Code + "\n" + GCode;
                    Code += GCode.TrimEnd('\n');

                    if (string.IsNullOrEmpty(GCode))
                        Code = Code.TrimEnd('\n');

                    // Stop then Start restarts the one-second debounce, so a burst of chart edits
                    // produces one write-back.
                    if (!load)
                    {
                        uatimer.Stop();
                        uatimer.Start();
                    }
                    else if (string.IsNullOrEmpty(action.Code))
                        action.Update(Code);
                }
                else
                {
                    codeEditor.Text = "";
                    action.HasError = true;
                    ShowLog("Error : Start point without name", Brushes.IndianRed, true);
                }
            }
            else
            {
                codeEditor.Text = "";
                if (action != null) action.HasError = true;
                ShowLog("Error : Drop Start Point, End Point and set connection", Brushes.IndianRed, true);
            }
        }

        /// <summary>
        /// Remembers the first dropped start and end nodes, then regenerates so the chart and the
        /// text stay in step.
        /// </summary>
        private void FlowChartCtrl_DropObject(object sender, RoutedEventArgs e)
        {
            if (Start == null && sender is DesignerItem designerItem)
            {
                if (designerItem.Content is StartPointCtrl)
                    Start = designerItem.Content as IFlowChartItem;
            }

            if (End == null && sender is DesignerItem designerItem1)
            {
                if (designerItem1.Content is EndPointCtrl)
                    End = designerItem1.Content as IFlowChartItem;
            }

            UpdateCode();
        }

        /// <summary>
        /// Marks the pass as failed; GenerateCode checks HasError on entry, so the remaining
        /// recursion unwinds without adding more output.
        /// </summary>
        private void SetError(string error)
        {
            FindEndPoint = false;
            action.HasError = true;
            ShowLog(error, Brushes.IndianRed, true);
        }

        /// <summary>
        /// Recursive walk that emits text into Lines and stream data into CCode, GCode and
        /// CodeLines for one node and the nodes it leads to. Commands and conditions follow their
        /// output connectors, while value and object nodes only emit the operand they represent.
        /// </summary>
        private void GenerateCode(IFlowChartItem Next)
        {
            if (Next == null) return;
            if (action.HasError) return;

            if (Next.ItemType == FlowChartItemType.EndPoint)
            {
            }
            else if (Next.ItemType == FlowChartItemType.StartPoint)
            {
                Next.ID = GeneratedID;

                // Follows only the first connection from Start; a connection without a sink marks
                // the end as unreachable.
                if (Start.Output.Connections[0].Sink != null)
                {
                    Connector nextco = Start.Output.Connections[0].Sink;

                    if (nextco != null)
                    {
                        if (nextco.ParentDesignerItem != null)
                            GenerateCode(nextco.ParentDesignerItem.Content as IFlowChartItem);
                    }
                }
                else FindEndPoint = false;
            }
            else if (Next.ItemType == FlowChartItemType.Value)
            {
                Next.ID = GeneratedID;

                ValueCtrl valCtrl = Next as ValueCtrl;
                ValueCtrl.ValueData data = valCtrl.Data as ValueCtrl.ValueData;
                string line = "";
                               
                // A value with neither a function code nor a type was dropped but never
                // configured.
                if (data == null || (data.FunctionCode == 0 && data.Type == 0))
                {
                    SetError("Please set Function for Value Control");
                }
                else
                {
                    // An output connection means this value is a get function applied to the node
                    // it points to, either an object or another value.
                    if (valCtrl.Output.Connections != null && valCtrl.Output.Connections.Count != 0) // get other commands as parameter
                    {
                        Connector nextco = valCtrl.Output.Connections[0].Sink;

                        if (nextco != null)
                        {
                            if (nextco.ParentDesignerItem.Content is IFlowChartItem co)
                            {
                                if (co.ItemType == FlowChartItemType.Object)
                                {
                                    bool incG = true;

                                    Asset obj = co.Data as Asset;
                                    var connectors = valCtrl.GetConnectors();

                                    // Simple form: the function takes no extra argument, or its
                                    // argument input (connector 2) is empty. It writes one GCode
                                    // entry "code│assetType│0│index│" and, unless PreGet is set, a
                                    // reference to slot GCCounter into CCode.
                                    if (valCtrl.ParameterCode != (int)ResourceType.Value || connectors[2].Connections.Count == 0)
                                    {
                                        line += valCtrl.Title + "(" + obj.Name + ")";
                                        GCode += $"{data.FunctionCode}│{(int)obj.AssetType}│0│{obj.Index}│\n";

                                        if (!PreGet)
                                            CCode += $"│{1}│0│{GCCounter}";
                                        else PreGet = false;
                                    }
                                    else
                                    {
                                        line += valCtrl.Title + "(" + obj.Name + ", ";

                                        ValueCtrl val = connectors[2].Connections[0].Sink.ParentDesignerItem.Content as ValueCtrl;

                                        line += val.Return + ")";
                                        ValueCtrl.ValueData vData = val.Data as ValueCtrl.ValueData;

                                        // The argument is itself a get function, so this entry
                                        // points at the next slot (GCCounter + 1) and PreGet stops
                                        // the nested value from writing a second CCode reference.
                                        // With GCCounter 0, this entry takes slot 0 and refers to
                                        // slot 1, the counter moves to 1, and the nested get fills
                                        // slot 1 and moves it to 2.
                                        if (vData.FunctionCode != 0)
                                        {
                                            PreGet = true;
                                            incG = false;

                                            GCode += $"{data.FunctionCode}│{(int)obj.AssetType}│0│{obj.Index}│{1}│0│{GCCounter + 1}│\n";
                                            CCode += $"│{1}│0│{GCCounter}";
                                        }
                                        else
                                        {
                                            // A literal argument leaves this entry open without a
                                            // newline, and the nested value's output follows it.
                                            GCode += $"{data.FunctionCode}│{(int)obj.AssetType}│0│{obj.Index}│";

                                            if (!PreGet)
                                                CCode += $"│{1}│0│{GCCounter}";
                                            else PreGet = false;
                                        }

                                        GCCounter++;
                                        GenerateCode(val);
                                    }

                                    // incG is false only when the nested get advances the counter
                                    // for its own slot; otherwise this entry's slot is counted
                                    // here.
                                    if (incG) GCCounter++;
                                }
                                else if (co.ItemType == FlowChartItemType.Value)
                                {
                                    // Chained get: gCmd starts from the current GCode plus this
                                    // function's entry, which refers to the slot the inner value
                                    // will fill.
                                    string gCmd = GCode;

                                    if (!PreGet)
                                    {
                                        PreGet = true;

                                        CCode += $"│{1}│0│{GCCounter}";
                                        GCCounter++;

                                        gCmd += $"{data.FunctionCode}│{1}│0│{GCCounter}│";
                                    }
                                    else
                                    {
                                        GCCounter++;

                                        gCmd += $"{data.FunctionCode}│{1}│0│{GCCounter}│";
                                    }

                                    var connectors = valCtrl.GetConnectors();

                                    // Without an argument, the inner value is generated after this
                                    // entry and the text reads as the inner expression followed by
                                    // ".Title()".
                                    if (valCtrl.ParameterCode != (int)ResourceType.Value || connectors[2].Connections.Count == 0)
                                    {
                                        GCode = gCmd + "\n";
                                        GenerateCode(co);
                                        line += "." + valCtrl.Title + "()";
                                    }
                                    else
                                    {
                                        // With an argument, GCode is emptied so the inner value's
                                        // entries are collected separately and then placed after
                                        // this completed entry by "gCmd + GCode".
                                        GCode = "";
                                        GenerateCode(co);
                                        Lines.Add("." + valCtrl.Title + "(");

                                        ValueCtrl val = connectors[2].Connections[0].Sink.ParentDesignerItem.Content as ValueCtrl;
                                        ValueCtrl.ValueData vData = val.Data as ValueCtrl.ValueData;

                                        if (vData.FunctionCode != 0)
                                        {
                                            PreGet = true;

                                            GenerateCode(val);
                                            gCmd += $"{1}│0│{GCCounter + 1}│\n";
                                        }
                                        else
                                        {
                                            line += vData.Value;
                                            // A literal argument is stored inline as
                                            // type│subtype│value, closing the entry.
                                            gCmd += $"{vData.Type}│{vData.SubType}│{vData.Value}│\n";
                                        }

                                        line += ")";
                                        GCode = gCmd + GCode;
                                    }
                                }
                            }
                        }
                    }
                    else if (valCtrl.Object == "Game") // Game Function
                    {
                        if (valCtrl.Parameter.Connections != null && valCtrl.Parameter.Connections.Count != 0)
                        {
                            Connector nextco = valCtrl.Parameter.Connections[0].Sink;

                            if (nextco != null)
                            {
                                if (nextco.ParentDesignerItem.Content is IFlowChartItem co)
                                {
                                    bool incG = true;

                                    var connectors = valCtrl.GetConnectors();
                                    Lines.Add("Game." + valCtrl.Title + "(");

                                    ValueCtrl val = connectors[2].Connections[0].Sink.ParentDesignerItem.Content as ValueCtrl;

                                    line += ")";
                                    ValueCtrl.ValueData vData = val.Data as ValueCtrl.ValueData;

                                    if (vData.FunctionCode != 0)
                                    {
                                        PreGet = true;
                                        incG = false;

                                        GCode += $"{data.FunctionCode}│0│0│0│{1}│0│{GCCounter + 1}│\n";
                                        CCode += $"│{1}│0│{GCCounter}";
                                    }
                                    else
                                    {
                                        GCode += $"{data.FunctionCode}│";

                                        if (!PreGet)
                                            CCode += $"│{1}│0│{GCCounter}";
                                        else PreGet = false;
                                    }

                                    GCCounter++;
                                    GenerateCode(val);

                                    if (incG) GCCounter++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A get function with no connected object. A visible object part with
                        // ParameterCode 0 means its object input was never connected.
                        if (data.FunctionCode != 0) // get function
                        {
                            if (valCtrl.ParameterCode != 0)
                                line += valCtrl.Title + "(" + valCtrl.Object + ")";
                            else
                            {
                                if (valCtrl.GetObjectVisiblity() == Visibility.Visible)
                                {
                                    SetError("Please set input parameter for Value Control");
                                    return;
                                }
                                else line += valCtrl.Title;
                            }

                            // If an enclosing get already referenced this slot, only the entry is
                            // written and PreGet is consumed; otherwise CCode gets the reference
                            // too. Either way the counter advances by one, matching the one entry.
                            if (PreGet)
                            {
                                GCode += $"{data.FunctionCode}│\n";
                                GCCounter++;
                                PreGet = false;
                            }
                            else
                            {
                                CCode += $"│{1}│0│{GCCounter}";
                                GCode += $"{data.FunctionCode}│\n";
                                GCCounter++;
                            }
                        }
                        else if (data.Type == (int)ResourceType.Value)
                        {
                            PreGet = false;
                            line += valCtrl.Return;
                            CCode += $"│{data.Type}│{data.SubType}│{data.Value}";
                        }
                        else if (data.Type == (int)ResourceType.ColorValue)
                        {
                            PreGet = false;
                            line += valCtrl.Title + "(\"" + valCtrl.Return + "\")";
                            // Colors are stored as their packed integer form, converted from the
                            // text held in data.String.
                            CCode += $"│{data.Type}│{data.SubType}│{(int)ZalmeTor.Source.Utils.GetUIntByColor((Color)ColorConverter.ConvertFromString(data.String))}";
                        }
                        else if (data.Type == (int)ResourceType.StringValue)
                        {
                            PreGet = false;
                            line += "\"" + valCtrl.Return + "\"";
                            CCode += $"│{data.Type}│{data.SubType}│{data.String}";
                        }
                        else if (data.Type == (int)ResourceType.VectorValue)
                        {
                            PreGet = false;
                            line += valCtrl.Title + "(" + valCtrl.Return + ")";
                            CCode += $"│{data.Type}│{data.SubType}│{data.Vector[0]},{data.Vector[1]},{data.Vector[2]},{data.Vector[3]}";
                        }
                        else
                        {
                            // Remaining types are enum-like and appear in text as "Title.Member".
                            PreGet = false;
                            line += valCtrl.Title + "." + valCtrl.Return;
                            CCode += $"│{data.Type}│{data.SubType}│{data.Value}";
                        }
                    }

                    Lines.Add(line);
                }
            }
            else if (Next.ItemType == FlowChartItemType.Object)
            {
                Next.ID = GeneratedID;

                Asset obj = Next.Data as Asset;
                if (obj != null)
                {
                    // Objects placed in a scene carry their scene index in the middle field; other
                    // assets use 0.
                    if (obj is ObjectGame asset)
                        CCode += $"│{(int)obj.AssetType}│{asset.SceneIndex}│{obj.Index}";
                    else
                        CCode += $"│{(int)obj.AssetType}│0│{obj.Index}";

                    Lines.Add(obj.Name);
                }
            }
            else if (Next.ItemType == FlowChartItemType.Command)
            {
                // Emits one command: its text call, a stream entry made of its function code and
                // its parameters, and then whatever follows its output.
                Next.ID = GeneratedID;

                CommandCtrl cmdCtrl = Next as CommandCtrl;
                // CommandIndex is this command's position in the stream; gotos and condition
                // targets refer to it.
                cmdCtrl.CommandIndex = CommandCounter++;
                var connectors = cmdCtrl.GetConnectors();
                CommandData data = cmdCtrl.Data as CommandData;

                string functionName = "";
                if (data != null)
                {
                    FunctionProperty func = App.MainWin.resources.GetFunctionsList().FirstOrDefault(p => p.Code == data.FunctionCode);
                    if (func != null)
                    {
                        // Game, Utils and Time functions are written with a static-style prefix in
                        // the source text.
                        if (func.Type == ResourceType.Game)
                            functionName = "Game.";
                        else if (func.Type == ResourceType.Utils)
                            functionName = "Utils.";
                        else if (func.Type == ResourceType.Time)
                            functionName = "Time.";
                    }
                }

                // Remembers where this command's text starts so a later goto can insert a label in
                // front of it.
                cmdCtrl.Line = Lines.Count;
                Lines.Add("\n" + functionName + cmdCtrl.Title + "(");

                int last = cmdCtrl.ParameterCount - 1;

                if (data == null)
                {
                    SetError("Please set Function for Command Control");
                }
                else
                {
                    CCode += data.FunctionCode;
                    for (int i = 0; i < cmdCtrl.ParameterCount; i++)
                    {
                        // Every parameter input must be connected; the first empty one logs an
                        // error and ends the walk for this pass.
                        if (connectors[i].Connections != null && connectors[i].Connections.Count > 0)
                        {
                            Connector nextco = connectors[i].Connections[0].Sink;

                            if (nextco != null)
                            {
                                if (nextco.ParentDesignerItem != null)
                                {
                                    GenerateCode(nextco.ParentDesignerItem.Content as IFlowChartItem);

                                    if (i != last)
                                        Lines.Add(", ");
                                }
                            }
                        }
                        else
                        {
                            if (i != last)
                                Lines.Add(cmdCtrl.GetParameter(i) + ", ");

                            SetError("Please set input parameter for Command Control");
                            return;
                        }
                    }

                    // The closing "│" finishes the entry built from the function code plus all
                    // parameter triples; it then moves to CodeLines and CCode is cleared for the
                    // next command.
                    if (data != null)
                    {
                        CCode += "│";

                        CodeLines.Add(CCode);
                        CCode = "";
                    }

                    Lines.Add(");");
                    ShowLog("Command : " + cmdCtrl.Title, Brushes.WhiteSmoke, false);

                    if (cmdCtrl.Output.Connections != null && cmdCtrl.Output.Connections.Count > 0)
                    {
                        if (cmdCtrl.Output.Connections[0].Sink != null)
                        {
                            Connector nextco = cmdCtrl.Output.Connections[0].Sink;

                            if (nextco != null)
                            {
                                if (nextco.ParentDesignerItem != null)
                                {
                                    IFlowChartItem item = nextco.ParentDesignerItem.Content as IFlowChartItem;

                                    // An unvisited next node continues the walk, while a node
                                    // already stamped in this pass is a loop back. The loop
                                    // becomes a goto stream entry aimed at that node's
                                    // CommandIndex, which takes its own stream index.
                                    if (item.ItemType != FlowChartItemType.EndPoint)
                                    {
                                        if (item.ID != GeneratedID)
                                            GenerateCode(item);
                                        else
                                        {
                                            // goto command
                                            CodeLines.Add($"{GotoFunc.Code}│{(int)ResourceType.Value}│7│{item.CommandIndex}│");
                                            CommandCounter++;
                                            EndOfElse = item.CommandIndex;
                                        }
                                    }
                                    else
                                    {
                                        // Reaching End needs no stream entry; EndOfElse records
                                        // where the stream ends.
                                        Root--;
                                        EndOfElse = CommandCounter;
                                    }
                                }
                            }
                        }
                        else FindEndPoint = false;
                    }
                    else
                    {
                        SetError("Error : Without output connection");
                        return;
                    }
                }
            }
            else if (Next.ItemType == FlowChartItemType.Condition)
            {
                Next.ID = GeneratedID;

                // A blank line separates the if from a preceding statement; Lines is never empty
                // here because UpdateCode adds the header first.
                string line = Lines[Lines.Count - 1];
                if (line[line.Length - 1] == ';')
                    Lines.Add("\n\nif (");
                else Lines.Add("\nif (");

                ConditionCtrl cond = Next as ConditionCtrl;
                cond.CommandIndex = CommandCounter++;
                CommandData data = cond.Data as CommandData;

                if (data == null)
                {
                    SetError("Error : Unknown condition, please set equal, less, ...");
                }
                else
                {
                    CCode += data.FunctionCode;

                    if (data.Data != null)
                    {
                        // Always and the member with value 0 take no operands, so A and B are
                        // neither required nor emitted for them.
                        if ((Compare)data.Data != Compare.Always && (int)(Compare)data.Data != 0)
                        {
                            if (cond.ConnectorA.Connections != null && cond.ConnectorA.Connections.Count > 0)
                            {
                                Connector nextco = cond.ConnectorA.Connections[0].Sink;

                                if (nextco != null)
                                {
                                    if (nextco.ParentDesignerItem != null)
                                        GenerateCode(nextco.ParentDesignerItem.Content as IFlowChartItem);
                                }
                            }
                            else
                            {
                                SetError("Error : Please complete A part of Condition");
                                return;
                            }
                        }

                        // The operator goes between operand A's text and operand B's text; Always
                        // and Never emit a complete constant test instead.
                        switch ((Compare)data.Data)
                        {
                            case Compare.Never:
                                Lines.Add("false)\n{");
                                break;
                            case Compare.Equal:
                                Lines.Add(" == ");
                                break;
                            case Compare.NotEqual:
                                Lines.Add(" != ");
                                break;
                            case Compare.Greater:
                                Lines.Add(" > ");
                                break;
                            case Compare.Less:
                                Lines.Add(" < ");
                                break;
                            case Compare.GreaterEqual:
                                Lines.Add(" >= ");
                                break;
                            case Compare.LessEqual:
                                Lines.Add(" <= ");
                                break;
                            case Compare.Always:
                                Lines.Add("true)\n{");
                                break;
                        }

                        if ((Compare)data.Data != Compare.Always && (int)(Compare)data.Data != 0)
                        {
                            if (cond.ConnectorB.Connections != null && cond.ConnectorB.Connections.Count > 0)
                            {
                                Connector nextco = cond.ConnectorB.Connections[0].Sink;

                                if (nextco != null)
                                {
                                    if (nextco.ParentDesignerItem != null)
                                    {
                                        GenerateCode(nextco.ParentDesignerItem.Content as IFlowChartItem);
                                        Lines.Add(")\n{");
                                    }
                                }
                            }
                            else
                            {
                                SetError("Error : Please complete B part of Condition");
                                return;
                            }
                        }
                    }
                    else
                    {
                        Lines.Add("true)\n{");
                    }

                    // cindex remembers this entry's position; "│0│0│" is a placeholder triple, and
                    // the jump target is appended at the end of this method once the No branch is
                    // known.
                    int cindex = CodeLines.Count;
                    CCode += "│0│0│";
                    CodeLines.Add(CCode);
                    CCode = "";

                    ShowLog("Condition ...", Brushes.WhiteSmoke, false);

                    if (cond.ConnectorYes.Connections != null && cond.ConnectorYes.Connections.Count > 0)
                    {
                        if (cond.ConnectorYes.Connections[0].Sink != null)
                        {
                            Connector nextco = cond.ConnectorYes.Connections[0].Sink;

                            if (nextco != null)
                            {
                                if (nextco.ParentDesignerItem != null)
                                {
                                    IFlowChartItem item = nextco.ParentDesignerItem.Content as IFlowChartItem;

                                    if (item.ItemType != FlowChartItemType.EndPoint)
                                    {
                                        // An unvisited Yes target is generated inline. A visited
                                        // one becomes a goto entry, and a "LblN : " prefix is
                                        // added to that node's stored text line so the text goto
                                        // has a target.
                                        if (item.ID != GeneratedID)
                                        {
                                            Root++;
                                            GenerateCode(item);
                                        }
                                        else
                                        {
                                            // goto command
                                            CodeLines.Add($"{GotoFunc.Code}│0│0│{item.CommandIndex}│");

                                            // mark the goto label
                                            Lines[item.Line] = "\nLbl" + LblCounter + " : " + Lines[item.Line];
                                            Lines.Add($"\ngoto Lbl{LblCounter++};");
                                            ShowLog("goto ...", Brushes.WhiteSmoke, false);

                                            CommandCounter++;
                                        }
                                    }
                                    else
                                    {
                                        Root--;
                                    }

                                    Lines.Add("\n}");
                                }
                            }
                        }
                        else FindEndPoint = false;
                    }
                    else
                    {
                        Lines.Add("\n}");
                        SetError("Error : Condition without Yes connection");
                        return;
                    }

                    int pos = CodeLines.Count;
                    bool bIfElse = false;
                    int gotoIdx = CommandCounter;
                    int iincreased = 0;
                    EndOfElse = -1;

                    if (cond.ConnectorNo.Connections != null && cond.ConnectorNo.Connections.Count > 0)
                    {
                        if (cond.ConnectorNo.Connections[0].Sink != null)
                        {
                            Connector nextco = cond.ConnectorNo.Connections[0].Sink;

                            if (nextco != null)
                            {
                                if (nextco.ParentDesignerItem != null)
                                {
                                    IFlowChartItem item = nextco.ParentDesignerItem.Content as IFlowChartItem;

                                    if (item.ItemType != FlowChartItemType.EndPoint)
                                    {
                                        // Before the No branch, a return entry is added unless the
                                        // last entry already starts with the return function's
                                        // code, so the Yes path stops there. iincreased records
                                        // that the entry took one extra stream index.
                                        string last = CodeLines[CodeLines.Count - 1];
                                        if (!last.StartsWith(((int)ReturnFunc.Code).ToString()))
                                        {
                                            iincreased = 1;
                                            CodeLines.Add($"{ReturnFunc.Code}│{(int)ResourceType.Value}│7│-1│");
                                            CommandCounter++;
                                        }

                                        // The else block text is written only when the No
                                        // connector has exactly one connection.
                                        if (item.ID != GeneratedID)
                                        {
                                            if (cond.ConnectorNo.Connections.Count == 1) Lines.Add("\nelse\n{");

                                            Root++;
                                            GenerateCode(item);

                                            if (cond.ConnectorNo.Connections.Count == 1) Lines.Add("\n}");
                                        }
                                        else
                                        {
                                            Root--;

                                            // A text label and goto are written only when this
                                            // condition's index is greater than the GotoIndex
                                            // stored on it by Arrange or an earlier pass, that is,
                                            // for a backward jump.
                                            if (cond.CommandIndex > cond.GotoIndex)
                                            {
                                                // mark the goto label
                                                Lines[item.Line] = "\nLbl" + LblCounter + " : " + Lines[item.Line];
                                                Lines.Add($"\ngoto Lbl{LblCounter++};");
                                                ShowLog("goto ...", Brushes.WhiteSmoke, false);
                                            }

                                            // For a visited No target, the jump goes to that
                                            // node's own CommandIndex; iincreased is subtracted
                                            // here and added back at the end, which gives the
                                            // index unchanged.
                                            if (item.ItemType == FlowChartItemType.Command)
                                                gotoIdx = (item as CommandCtrl).CommandIndex - iincreased;
                                            else if (item.ItemType == FlowChartItemType.Condition)
                                                gotoIdx = (item as ConditionCtrl).CommandIndex - iincreased;
                                        }
                                    }
                                    else
                                    {
                                        // A No branch that leads straight to End gets -1 as its
                                        // jump target instead of a stream index.
                                        Root--;
                                        gotoIdx -= 1;
                                        bIfElse = true;
                                    }
                                }
                            }
                        }
                        else FindEndPoint = false;
                    }
                    else
                    {
                        SetError("Error : Condition without No connection");
                        return;
                    }

                    // For an unvisited No branch, gotoIdx is the counter before the return entry.
                    // For example, with CommandCounter 5, the return takes index 5, the No branch
                    // starts at 6, and 5 + 1 = 6 is stored.
                    cond.GotoIndex = gotoIdx + iincreased;

                    if (bIfElse)
                        CodeLines[cindex] += (-1) + "│";
                    else CodeLines[cindex] += (gotoIdx + iincreased) + "│";

                    EndOfElse = -1;
                }
            }
        }

        /// <summary>
        /// A name typed in the property panel is mirrored into the header box and applied to the
        /// action.
        /// </summary>
        private void ProProperties_NameChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is NameBox box)
            {
                tbxActionName.Text = box.Text;
                ChangeActionName();
            }
        }

        private void ProProperties_FunctionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateCode();
        }

        private void FctFlowChart_DeleteConnection(object sender, RoutedEventArgs e)
        {
            UpdateCode();
        }

        /// <summary>
        /// Forgets deleted start or end nodes and removes deleted objects from the action's object
        /// slots before regenerating.
        /// </summary>
        private void FctFlowChart_DeleteItems(object sender, RoutedEventArgs e)
        {
            IEnumerable<DesignerItem> dItems = sender as IEnumerable<DesignerItem>;

            foreach (DesignerItem dItem in dItems)
            {
                IFlowChartItem item = dItem.Content as IFlowChartItem;

                if (item == Start)
                {
                    Start = null;
                    tbxActionName.Text = "";
                }

                if (item == End) End = null;

                FlowObjectCtrl obj = item as FlowObjectCtrl;
                if (obj != null) action.ChangeObject(OperationType.Delete, obj.Data as Asset, obj.PropertyIndex);
            }

            UpdateCode();
        }

        private void FctFlowChart_NewConnection(object sender, RoutedEventArgs e)
        {
            UpdateCode();
        }

        private void FctFlowChart_PasteItems(object sender, RoutedEventArgs e)
        {
            UpdateCode();
        }

        private void FctFlowChart_CutItems(object sender, RoutedEventArgs e)
        {
            UpdateCode();
        }

        private void ProProperties_ConditionChanged(object sender, SelectionChangedEventArgs e) // DropDown
        {
            UpdateCode();
        }

        /// <summary>
        /// Code is regenerated first; then a newly assigned object node (PropertyIndex -1) is given
        /// the next object slot, while a known one updates its existing slot.
        /// </summary>
        private void ProProperties_ObjectChanged(object sender, SelectionChangedEventArgs e) // DropDown or FO.Data changed
        {
            UpdateCode();

            // update asset content
            FlowObjectCtrl obj = sender as FlowObjectCtrl;
            if (obj != null)
            {
                if (obj.PropertyIndex == -1)
                {
                    obj.PropertyIndex = action.ObjectCount;
                    action.ChangeObject(OperationType.Add, obj.Data as Asset, action.ObjectCount++);
                }
                else action.ChangeObject(OperationType.Update, obj.Data as Asset, obj.PropertyIndex);
            }
        }

        private void FctFlowChart_ConnectionChanged(object sender, RoutedEventArgs e)
        {
            UpdateCode();
        }

        private void MenNew_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.AddNewItem(ResourceType.Action, -1, -1);
        }


        /// <summary>
        /// Locked actions cannot have their chart replaced. After a file is opened, start and end
        /// are found again and uctimer refreshes the editor.
        /// </summary>
        private void MenOpen_Click(object sender, RoutedEventArgs e)
        {
            if (action != null)
            {
                if (!action.Lock)
                {
                    string dir = floFlowChart.OpenObjective(".act", ZalmeTor.Source.Settings.OpenActionDirectory);
                    if (dir != null)
                    {
                        ZalmeTor.Source.Settings.OpenActionDirectory = dir;
                        End = null;
                        Start = null;
                        FindStartAndEnd();
                        uctimer.Start();
                    }
                }
                else NotifyCenter.ShowMainMessage("Msg_ItemLocked", MessageType.Warnning, DisplayTime.Short);
            }
        }

        private void MenSave_Click(object sender, RoutedEventArgs e)
        {
            string dir = floFlowChart.SaveObjective(tbxActionName.Text, ".act", ZalmeTor.Source.Settings.SaveActionDirectory);
            if (dir != null)
                ZalmeTor.Source.Settings.SaveActionDirectory = dir;
        }

        private void MenFormat_Click(object sender, RoutedEventArgs e)
        {
            codeEditor.Format();
        }

        /// <summary>
        /// Lays out the chart from the start node; with no start node nothing moves.
        /// </summary>
        private void MenArrange_Click(object sender, RoutedEventArgs e)
        {
            if (Start != null)
                AutoArrange(Start);
        }

        /// <summary>
        /// Saves a chart snapshot into the action when the control leaves the tree, so reopening
        /// restores the layout, and then refreshes the asset list.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (action != null)
            {
                action.FlowItems = floFlowChart.GetSaveItems();
                action.FlowConnections = floFlowChart.GetSaveConnections();

                App.MainWin.assetlist.RefreshChilds();
            }
        }

        /// <summary>
        /// Ctrl+wheel zooms in 0.1 steps around the mouse position. It stops growing once ScaleX
        /// reaches 3 and stops shrinking once ScaleX is 0.35 or less, so from 1.0 the smallest
        /// reachable scale is about 0.3.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                bool changed = false;

                if (e.Delta > 0)
                {
                    if (Zoom.ScaleX < 3)
                    {
                        Zoom.ScaleX += 0.1;
                        Zoom.ScaleY += 0.1;
                        changed = true;
                    }
                }
                else
                {
                    if (Zoom.ScaleX > 0.35)
                    {
                        Zoom.ScaleX -= 0.1;
                        Zoom.ScaleY -= 0.1;
                        changed = true;
                    }
                }

                if (changed)
                {
                    Point p = e.GetPosition(floFlowChart);

                    Zoom.CenterX = p.X;
                    Zoom.CenterY = p.Y;
                    tbkZoom.Text = (int)(Zoom.ScaleX * 100) + "%";
                }

                // Marking the event handled keeps the scroll viewer from scrolling while Ctrl is
                // held.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Middle-button drag adds the mouse movement since the last event to the translation, so
        /// the chart follows the pointer.
        /// </summary>
        private void ScrFlowChart_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.MiddleButton == MouseButtonState.Pressed)
            {
                Point p = e.GetPosition(scrFlowChart);

                Translate.X += p.X - PrePoint.X;
                Translate.Y += p.Y - PrePoint.Y;

                PrePoint = p;
            }
        }

        private void ScrFlowChart_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.MiddleButton == MouseButtonState.Pressed)
            {
                Cursor = HandPickCursor;
                PrePoint = e.GetPosition(scrFlowChart);
            }
        }

        private void ScrFlowChart_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            Cursor = null;
        }

        /// <summary>
        /// Stores the typed source in the action and marks its compiled stream as out of date, then
        /// parses local variables so the editor can highlight them.
        /// </summary>
        private void UpdateCODACode()
        {
            StartingUpdateCodaCode = false;
            action.CompileCode = false;
            action.CSCode = codeEditor.Text;

            CODAParser.UpdateAllLocalVariables(action.CSCode);

            codeEditor.ClearLocalVariableKeywords();

            if (CODAParser.Variables != null)
            {
                foreach (RenleNex.Variable variable in CODAParser.Variables)
                    codeEditor.AddCSharpLocalVariableKeyword(variable.Name);
            }
        }

        private void Udtimer_Tick(object sender, EventArgs e)
        {
            udtimer.Stop();
            UpdateCODACode();
        }

        /// <summary>
        /// Each text change arms udtimer, and the text is copied into the action when it fires.
        /// </summary>
        private void CodeEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (action != null)
            {
                StartingUpdateCodaCode = true;
                udtimer.Start();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (action != null)
            {
                // Runs at Background priority so the asset scan and text load happen after pending
                // layout and input work.
                Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate
                {
                    try
                    {
                        CODAParser.Assets = App.MainWin.resources.GetAllAssets();
                        // The action's own entry is removed from the parser's asset list, so its
                        // name is not treated as another asset inside its own code.
                        CODAParser.Assets.RemoveAll(p => p.AssetType == ResourceType.Action && p.Name == action.Name);

                        codeEditor.ClearVariableKeywords();
                        foreach (Asset asset in CODAParser.Assets)
                        {
                            codeEditor.AddCSharpVariableKeyword(asset.Name);
                        }

                        codeEditor.Text = action.CSCode;
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.Handle(ex, true);
                    }
                }));
            }
        }

        /// <summary>
        /// Compiles the editor text. On success, the parser's stream replaces the generated stream
        /// and the command count, and a non-null error string is shown in the editor and marks the
        /// action as failed.
        /// </summary>
        public  void Compile()
        {
            string err = CODAParser.Compile(action);
            codeEditor.Error = err;

            if (err == null)
            {
                Code = CODAParser.GenerateCode();

                if (action != null)
                {
                    action.CommandCount = CODAParser.Commands.Count;
                    action.Update(Code);
                    action.CompileCode = true;
                }

                ClearLog();
                tbxCode.Text = Code;

                if (CODAParser.Errors == null || CODAParser.Errors.Length == 0)
                {
                    action.HasError = false;
                    ShowLog("Compile successfully completed.", Brushes.LawnGreen, true);
                }
                else
                {
                    action.HasError = true;
                    ShowLog(CODAParser.Errors.ToString(), Brushes.IndianRed, true);
                }
            }
            else action.HasError = true;
        }

        private void BtnCompile_Click(object sender, RoutedEventArgs e)
        {
            Compile();
        }

        private void CodeEditor_GotFocus(object sender, RoutedEventArgs e)
        {
            ShowLogPanel(false);
        }

        private void MenFindReplace_Click(object sender, RoutedEventArgs e)
        {
            codeEditor.DisplayFindPane();
        }

        /// <summary>
        /// Loads source text from a file into the editor and renames the action after the file.
        /// </summary>
        private void MnuImport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (action == null) return;
                System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
                dialog.CheckFileExists = true;
                dialog.InitialDirectory = ZalmeTor.Source.Settings.OpenShaderDirectory;
                dialog.Filter = "Text files (*.cs, *.txt)|*.cs;*.txt|All files (*.*)|*.*";

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string filename = dialog.FileName;

                    codeEditor.Open(filename);
                    tbxActionName.Text = System.IO.Path.GetFileNameWithoutExtension(filename);
                    action.Name = tbxActionName.Text;
                    ZalmeTor.Source.Settings.OpenShaderDirectory = System.IO.Path.GetDirectoryName(dialog.FileName);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, true);
            }
        }

        /// <summary>
        /// Saves the editor text to a chosen file and renames the action after that file.
        /// </summary>
        private void MnuExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (action == null) return;

                string filename;

                System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                saveFileDialog.Filter = "Text files (*.cs, *.txt)|*.cs;*.txt|All files (*.*)|*.*";
                saveFileDialog.InitialDirectory = ZalmeTor.Source.Settings.SaveShaderDirectory;
                saveFileDialog.DefaultExt = "cs";
                saveFileDialog.FileName = action.Name;

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    filename = saveFileDialog.FileName;
                }
                else return;

                tbxActionName.Text = System.IO.Path.GetFileNameWithoutExtension(filename);
                ZalmeTor.Source.Settings.SaveShaderDirectory = System.IO.Path.GetDirectoryName(saveFileDialog.FileName);

                action.Name = tbxActionName.Text;
                codeEditor.Save(filename);
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, true);
            }
        }

        /// <summary>
        /// Offers member suggestions for one resource type. Types from 601 to 699 also get Object
        /// functions and types from 401 to 499 also get Control functions; a function with more
        /// than one parameter completes to "Name(", others to "Name()".
        /// </summary>
        private void AddKeywordToCodeEditor(ResourceType type)
        {
            List<FunctionProperty> funcs = FunctionLst.Where(p => p.Type == type).ToList();

            if (funcs != null && funcs.Count > 0)
            {
                if ((int)type > 600 && (int)type < 700) // for components
                    funcs.AddRange(FunctionLst.Where(p => p.Type == ResourceType.Object).ToList());
                else if ((int)type > 400 && (int)type < 500) // for controls
                    funcs.AddRange(FunctionLst.Where(p => p.Type == ResourceType.Control).ToList());

                List<Keyword> subsuggestion = new List<Keyword>();
                foreach (FunctionProperty func in funcs)
                {
                    if (func.Parameter.Count > 1)
                        subsuggestion.Add(new Keyword(Brushes.WhiteSmoke, func.Name, KeywordType.Other, func.Name + "(", true, 0));
                    else subsuggestion.Add(new Keyword(Brushes.WhiteSmoke, func.Name, KeywordType.Other, func.Name + "()", true, 0));
                }

                codeEditor.SubSuggestions = subsuggestion;
            }
        }

        /// <summary>
        /// Resolves a word to a resource type: first the Game, Utils and Time names, then asset
        /// names, then local variables, then function names. A function name gives its return type
        /// only when exactly one function matches, and parent narrows the search to functions of
        /// that type.
        /// </summary>
        private ResourceType FindType(string word, ref bool isFunc, ResourceType parent = ResourceType.None)
        {
            if (word == "Game") return ResourceType.Game;
            if (word == "Utils") return ResourceType.Utils;
            if (word == "Time") return ResourceType.Time;

            Asset asset = CODAParser.Assets.FirstOrDefault(p => p.Name == word);
            if (asset != null) return asset.AssetType;
            else
            {
                RenleNex.Variable variable = CODAParser.Variables?.FirstOrDefault(p => p.Name == word);
                if (variable != null) return variable.VType;
                else
                {
                    if (parent == ResourceType.None)
                    {
                        List<FunctionProperty> funcs = FunctionLst.Where(p => p.Name == word).ToList();

                        if (funcs != null)
                        {
                            isFunc = true;

                            if (funcs.Count == 1)
                                return funcs[0].ReturnType;
                        }
                    }
                    else
                    {
                        List<FunctionProperty> funcs = FunctionLst.Where(p => p.Type == parent && p.Name == word).ToList();

                        if (funcs != null)
                        {
                            isFunc = true;

                            if (funcs.Count == 1)
                                return funcs[0].ReturnType;
                        }
                    }

                    return ResourceType.None;
                }
            }
        }

        /// <summary>
        /// Chooses member suggestions for an expression split into words, scanning from the last
        /// word back to the first resolvable one.
        /// </summary>
        private void CodeEditor_UpdateSubSuggestionList(List<string> part)
        {
            for (int i = part.Count - 1; i >= 0; i--)
            {
                string word = part[i];
                if (!string.IsNullOrEmpty(word))
                {
                    bool isFunc = false;
                    ResourceType type = FindType(word, ref isFunc);

                    if (type != ResourceType.None)
                    {
                        AddKeywordToCodeEditor(type);
                        return;
                    }
                    else
                    {
                        // An enum name offers its members as suggestions.
                        if (Enums.ContainsKey(word))
                        {
                            MemberInfo[] enums = ZalmeTor.Source.Utils.EnumToList(Enums[word]);

                            List<Keyword> suggestions = new List<Keyword>();
                            foreach (MemberInfo sug in enums)
                                suggestions.Add(new Keyword(Brushes.WhiteSmoke, sug.Name, KeywordType.Property, sug.Name ?? "", true, 0));

                            codeEditor.SubSuggestions = suggestions;

                            return;
                        }
                        else if (isFunc)
                        {
                            // For a function word, it searches left for the nearest word with a
                            // known type, then resolves each word from there up to this one under
                            // the previous word's type. For words [A, f, g], if A is an asset, f
                            // is resolved as a member of A's type and g as a member of f's return
                            // type.
                            int j = i - 1;
                            bool isFunc1 = false;
                            ResourceType parentType = ResourceType.None;
                            while (j >= 0)
                            {
                                parentType = FindType(part[j], ref isFunc1);

                                if (parentType != ResourceType.None)
                                    break;

                                j--;
                            }

                            if (parentType != ResourceType.None)
                            {
                                j++;
                                ResourceType parType = parentType;
                                while (j <= i)
                                {
                                    parentType = FindType(part[j], ref isFunc1, parentType);
                                    j++;
                                }

                                if (parentType != ResourceType.None)
                                {
                                    // Types from 11 to 14 are value types and get no suggestions;
                                    // if resolution fails partway, the suggestions fall back to
                                    // the first known type.
                                    if ((int)parentType < 11 || (int)parentType > 14) // not ValueType
                                        AddKeywordToCodeEditor(parentType);
                                    else codeEditor.SubSuggestions = null;
                                }
                                else AddKeywordToCodeEditor(parType);

                                return;
                            }
                        }
                    }
                }
            }

            codeEditor.SubSuggestions = null;
        }

        private void MnuComment_Click(object sender, RoutedEventArgs e)
        {
            codeEditor.Comment();
        }

        private void MnuUncomment_Click(object sender, RoutedEventArgs e)
        {
            codeEditor.Uncomment();
        }

        /// <summary>
        /// Renames the action through ReferenceChecker, then updates the start node's name and the
        /// function header line in the editor; nothing happens while SetAction is loading or when
        /// the name is unchanged.
        /// </summary>
        private void ChangeActionName()
        {
            if (action != null)
            {
                if (!Editing && action.Name != tbxActionName.Text)
                {
                    ReferenceChecker.RenameAsset(action, tbxActionName.Text);

                    // change name for function GetActionName
                    if (Start != null)
                    {
                        Start.Data = action.Name;
                        codeEditor.UpdateFirstLine("public var " + action.Name + "(var Sender, var Parameter)");
                    }
                }
            }
        }

        private void TbxActionName_NameChanged(object sender, TextChangedEventArgs e)
        {
            ChangeActionName();
        }
    }
}
