/*
 * Edits the properties of one flow-chart item in the action editor. SetFlowChartItem shows the
 * section for the item's kind (start point, command, condition, object or value) and copies the
 * item's Data into that section's inputs. The selection and text handlers then write the user's
 * changes back into the item as new Data. While SetFlowChartItem fills the inputs it raises the
 * Editing flag, so the handlers that programmatic changes fire neither write back nor raise
 * events. A category box is filled on Loaded, and its choice decides which function list or value
 * input is shown, so a category must be chosen before a function or value. After a change the
 * node's connections are rechecked, and NameChanged, FunctionChanged, ConditionChanged or
 * ObjectChanged tells listeners.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalmeTor.Source;
using ZalmeTor.UserControls;
using ZalmeTor.Model;
using FlowChart.Controls;


namespace ZalmeTor.Controls
{

    public partial class ActionItemPropertiesCtrl : UserControl
    {
        /// <summary>
        /// The item being edited. SetFlowChartItem replaces it, and the handlers assign their new
        /// Data straight into it rather than keeping their own copy.
        /// </summary>
        private IFlowChartItem FlowChartItem;

        /// <summary>
        /// True only while SetFlowChartItem copies an item's Data into the inputs. Handlers test it
        /// so that SelectedValue or Text set from code is not taken as a user edit.
        /// </summary>
        private bool Editing = false;
        /// <summary>
        /// When false, the name, object, command and condition handlers leave the item unchanged.
        /// The value handlers do not test it.
        /// </summary>
        public bool IsEditable = true;

        public ActionItemPropertiesCtrl()
        {

            InitializeComponent();
        }
        /// <summary>
        /// Fills the three category combo boxes from ResourceType and narrows each one with a
        /// filter on the category number.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            cbxObjAstTyp.ItemsSource = Utils.EnumToCategoryList<ResourceType>();
            cbxCmdAstTyp.ItemsSource = Utils.EnumToCategoryList<ResourceType>();
            cbxValAstTyp.ItemsSource = Utils.EnumToCategoryList<ResourceType>();

            // Each filter keeps a window of category numbers: objects take 201 to 1099, commands
            // 100 to 1099 and values 10 to 1099. A category numbered 150 therefore shows for
            // commands and values but not for objects.
            cbxObjAstTyp.Items.Filter = (p) =>
            {
                var item = p as EnumCategoryModel;

                return item.Value > 200 && item.Value < 1100;
            };
            cbxCmdAstTyp.Items.Filter = (p) =>
            {
                var item = p as EnumCategoryModel;

                return item.Value >= 100 && item.Value < 1100;
            };
            cbxValAstTyp.Items.Filter = (p) =>
            {
                var item = p as EnumCategoryModel;

                return item.Value >= 10 && item.Value < 1100;
            };

            // Starts with nothing chosen, so no function list or value input appears until a
            // category is picked or SetFlowChartItem sets one.
            cbxObjAstTyp.SelectedItem = null;
            cbxCmdAstTyp.SelectedItem = null;
            cbxValAstTyp.SelectedItem = null;
            cbxCmdFuncti.SelectedItem = null;

            // The comparison list holds the setter functions whose Type is Condition, and it is
            // built only while ItemsSource is still null. If App.MainWin is null the source stays
            // unset, and the next Loaded tries again.
            if (cbxConCompar.ItemsSource == null)
                cbxConCompar.ItemsSource = App.MainWin?.resources.GetSetFunctionsList().Where(p => p.Type == ResourceType.Condition).ToList();
        }
        /// <summary>
        /// Shows the section that matches item.ItemType and loads item.Data into it. Every section
        /// is hidden first, so a null item or a CommandConnector leaves the panel blank.
        /// </summary>
        public void SetFlowChartItem(IFlowChartItem item)
        {
            FlowChartItem = item;

            expObject.Visibility = Visibility.Collapsed;
            expValue.Visibility = Visibility.Collapsed;
            expCommand.Visibility = Visibility.Collapsed;
            expCondition.Visibility = Visibility.Collapsed;
            expStartPoint.Visibility = Visibility.Collapsed;

            // From here until Editing is lowered at the end, the write-back handlers ignore the
            // selection changes made below.
            Editing = true;

            if (item == null) return;

            switch (item.ItemType)
            {
                // A start point's Data is its name. TbxActNameAc_TextChanged does not test
                // Editing, so when IsEditable is true, loading the name here also writes it back
                // and raises NameChanged.
                case FlowChartItemType.StartPoint:
                    tbxActNameAc.Text = item.Data?.ToString();
                    expStartPoint.Visibility = Visibility.Visible;
                    break;

                case FlowChartItemType.CommandConnector:
                    break;
                case FlowChartItemType.Command:
                    expCommand.Visibility = Visibility.Visible;

                    // Data that is missing or is not a CommandData clears both combo boxes.
                    var data = item.Data as CommandData;
                    if (data != null)
                    {
                        // The category must be set first: its SelectionChanged handler fills
                        // cbxCmdFuncti with that category's setter functions, and the function
                        // code is then looked up among them.
                        cbxCmdAstTyp.SelectedValue = data.FunctionTypeCode;
                        cbxCmdFuncti.SelectedValue = data.FunctionCode;
                    }
                    else
                    {
                        cbxCmdAstTyp.SelectedItem = null;
                        cbxCmdFuncti.SelectedItem = null;
                    }
                    break;

                // A condition's Data carries the comparison function's code. When Data is null,
                // the value -1 is set instead.
                case FlowChartItemType.Condition:
                    expCondition.Visibility = Visibility.Visible;

                    cbxConCompar.SelectedValue = (item.Data != null ? (item.Data as CommandData).FunctionCode : -1);
                    break;

                // An object's Data is the Asset itself, and its type drives both the category box
                // and the asset list's type.
                case FlowChartItemType.Object:
                    expObject.Visibility = Visibility.Visible;
                    var obj = item.Data as Asset;
                    if (obj != null)
                    {
                        // CbxObjAstTyp_SelectionChanged ignores this change while Editing, so the
                        // asset list's type is set directly on the next line.
                        cbxObjAstTyp.SelectedValue = (int)obj.AssetType;
                        astObjAssets.AssetsType = obj.AssetType;
                    }
                    // This is assigned even when Data is not an Asset, in which case it passes
                    // null.
                    astObjAssets.SelectedObject = obj;
                    break;

                case FlowChartItemType.Value:
                    expValue.Visibility = Visibility.Visible;

                    // A value's Data records its category in Type and, depending on the category,
                    // a sub-type with a number, a text, a vector or a function code.
                    var val = item.Data as ValueCtrl.ValueData;

                    if (val != null)
                    {
                        // Selecting the category first runs CbxValAstTyp_SelectionChanged. That
                        // handler shows the right inputs and fills cbxValType or cbxValFuncti
                        // before the stored value is put back below.
                        cbxValAstTyp.SelectedValue = val.Type;
                        switch ((ResourceType)val.Type)
                        {
                            // Sub-type 1 is shown in the boolean combo box and 3 in the string
                            // box. Any other sub-type's number goes into the numeric box.
                            case ResourceType.Value:
                                if (val.SubType == 1) { cbxValBool.Text = val.String; }
                                else if (val.SubType == 3) { tbxValString.Text = val.String; }
                                else
                                    nudValValue.Number = val.Value;
                                // Setting the sub-type last runs CbxValType_SelectionChanged. With
                                // Editing raised it only switches which of the three inputs is
                                // visible, keeping the values loaded above.
                                cbxValType.SelectedValue = val.SubType;
                                break;

                            case ResourceType.StringValue:
                                tbxValText.Text = val.String;
                                break;

                            case ResourceType.VectorValue:
                                vecValVector.SetVectorArray(val.Vector);
                                break;

                            // The colour text is shown as text and also parsed with ColorConverter
                            // into a Color for the picker.
                            case ResourceType.ColorValue:
                                cpkValColor.Text = val.String;
                                cpkValColor.SelectedColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(val.String);
                                break;

                            // Gradient and Matrix values have no input here or in
                            // CbxValAstTyp_SelectionChanged, so nothing is loaded for them.
                            case ResourceType.Gradient:
                                break;

                            case ResourceType.Matrix:
                                break;

                            // These categories store an enum member's number in Value. That number
                            // selects its entry in the list CbxValAstTyp_SelectionChanged has just
                            // built.
                            case ResourceType.Blend:
                            case ResourceType.Alignment:
                            case ResourceType.Visibility:
                            case ResourceType.RotationType:
                            case ResourceType.TextAlignment:
                            case ResourceType.ViewBoxEffect:
                            case ResourceType.SoundType:
                            case ResourceType.ControlOption:
                            case ResourceType.ShadowOption:
                            case ResourceType.ScreenEffect:
                            case ResourceType.KeyboardKey:
                            case ResourceType.AxisDirection:
                            case ResourceType.HumanAnimateType:
                            case ResourceType.AnimateControl:
                            case ResourceType.Animate3DType:
                            case ResourceType.Animate2DType:
                            case ResourceType.Compare:
                            case ResourceType.ControllerType:
                            case ResourceType.RotationAxis:
                            case ResourceType.ObjectType:
                            case ResourceType.LightType:
                            case ResourceType.AreaActionType:
                            case ResourceType.InputType:
                            case ResourceType.OperationSystemType:
                            case ResourceType.TimeFormat:
                            case ResourceType.ControlType:

                                cbxValType.SelectedValue = val.Value;
                                break;

                            // Every other category holds a getter function, identified by its
                            // FunctionCode.
                            default:
                                cbxValFuncti.SelectedValue = val.FunctionCode;
                                break;
                        }
                    }
                    else
                    {
                        cbxValAstTyp.SelectedItem = null;
                        cbxValFuncti.SelectedItem = null;
                    }
                    break;
            }

            Editing = false;
        }

        /// <summary>
        /// Raised after the start point's name box changes, passing on the text box's own sender
        /// and arguments.
        /// </summary>
        public event TextChangedEventHandler NameChanged;
        /// <summary>
        /// Raised after a command or value change. The sender is the chosen FunctionProperty or
        /// EnumModel, or null when the value came from the colour, vector, number, boolean or text
        /// inputs.
        /// </summary>
        public event SelectionChangedEventHandler FunctionChanged;
        /// <summary>
        /// Raised with the chosen comparison FunctionProperty as sender.
        /// </summary>
        public event SelectionChangedEventHandler ConditionChanged;
        /// <summary>
        /// Raised with the FlowObjectCtrl whose asset was changed.
        /// </summary>
        public event SelectionChangedEventHandler ObjectChanged;
        /// <summary>
        /// Narrows the asset list to the picked category. It does nothing before load, while
        /// Editing, or when nothing is selected.
        /// </summary>
        private void CbxObjAstTyp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded && !Editing && cbxObjAstTyp.SelectedValue != null)
                astObjAssets.AssetsType = (ResourceType)cbxObjAstTyp.SelectedValue;
        }

        /// <summary>
        /// Writes the chosen asset into the item as Data. For a FlowObjectCtrl with a selection, it
        /// then copies the asset's name, image and type code onto the node.
        /// </summary>
        private void AstObjAssets_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsEditable)
            {
                if (FlowChartItem != null && !Editing)
                {
                    FlowChartItem.Data = astObjAssets.SelectedObject;
                    // With an empty selection, Data is still assigned, but the node keeps its old
                    // title, image and code, and no event is raised.
                    if (FlowChartItem is FlowObjectCtrl objCtrl && !astObjAssets.IsNullOrEmpty)
                    {
                        objCtrl.Title = astObjAssets.GetSelectedName();
                        objCtrl.Image = astObjAssets.GetSelectedImage();
                        objCtrl.Code = (int)astObjAssets.SelectedObject.AssetType;

                        // A texture's node shows the texture file itself, loaded from its
                        // FullPath.
                        if (astObjAssets.SelectedObject.AssetType == ResourceType.Texture)
                        {
                            var img = astObjAssets.GetSelectedImage();
                            if (astObjAssets.SelectedObject as Texture is Texture tex)
                                objCtrl.SetImageSource(tex.FullPath);
                        }

                        // Connections are rechecked only after Code holds the new asset type.
                        objCtrl.CheckConnections();

                        ObjectChanged?.Invoke(objCtrl, null);
                    }
                }
            }
        }

        /// <summary>
        /// Refills the function list with the setter functions whose Type is the chosen category.
        /// It runs even while Editing, and SetFlowChartItem depends on that to find the function
        /// code.
        /// </summary>
        private void CbxCmdAstTyp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded)
            {
                var item = cbxCmdAstTyp.SelectedItem as EnumCategoryModel;
                if (item != null)
                    cbxCmdFuncti.ItemsSource = App.MainWin?.resources.GetSetFunctionsList()?.Where(p => p.Type == (ResourceType)item.Value).ToList();
            }
        }

        /// <summary>
        /// Turns the chosen setter function into the command node: its title, parameter count, one
        /// parameter slot per parameter, and a new CommandData.
        /// </summary>
        private void CbxCmdFuncti_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsEditable)
            {
                if (FlowChartItem != null && !Editing)
                {
                    // Only a CommandCtrl node is updated; for any other node the choice is
                    // ignored.
                    if (FlowChartItem is CommandCtrl cmdCtrl)
                    {
                        var item = cbxCmdFuncti.SelectedItem as FunctionProperty;

                        if (item != null)
                        {
                            cmdCtrl.Title = item.Name;
                            cmdCtrl.ParameterCount = item.Parameter.Count;

                            // FunctionTypeCode falls back to 0 when no category is selected.
                            cmdCtrl.Data = new CommandData { FunctionCode = item.Code, FunctionTypeCode = cbxCmdAstTyp.SelectedValue == null ? 0 : (int)cbxCmdAstTyp.SelectedValue };

                            cmdCtrl.Param1 = item.Type.ToString();

                            // Each parameter gives slot i its name as label and its number as
                            // code. For example, a function with two parameters fills slots 0 and
                            // 1, after ParameterCount has been set to 2.
                            for (int i = 0; i < item.Parameter.Count; i++)
                                cmdCtrl.SetParameter(i, item.Parameter[i].ToString(), (int)item.Parameter[i]);

                            cmdCtrl.CheckConnections();

                            FunctionChanged?.Invoke(item, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the name box's text straight into FlowChartItem.Data, then passes the change on
        /// through NameChanged.
        /// </summary>
        private void TbxActNameAc_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsEditable)
            {
                FlowChartItem.Data = tbxActNameAc.Text;
                NameChanged?.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Builds a CommandData from the chosen comparison function, then sets the node's title and
        /// the A/B description from the function's name.
        /// </summary>
        private void CbxConCompar_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsEditable)
            {
                if (cbxConCompar.SelectedItem != null && !Editing)
                {
                    var item = cbxConCompar.SelectedItem as FunctionProperty;

                    // Here FunctionTypeCode is the function's own Type, whereas commands take it
                    // from the category box.
                    CommandData command = new CommandData { FunctionCode = item.Code, FunctionTypeCode = (int)item.Type };

                    FlowChartItem.Data = command;

                    var condCtrl = FlowChartItem as ConditionCtrl;
                    condCtrl.Title = item.Name;
                    // Only these six names set a Compare value and a description. A function with
                    // any other name leaves command.Data unset and the previous description on
                    // screen.
                    switch (item.Name)
                    {
                        case "Equal":
                            command.Data = Compare.Equal;
                            tbkConDesc.Text = "A == B";
                            break;
                        case "NotEqual":
                            command.Data = Compare.NotEqual;
                            tbkConDesc.Text = "A != B";
                            break;
                        case "Greater":
                            command.Data = Compare.Greater;
                            tbkConDesc.Text = "A > B";
                            break;
                        case "Less":
                            command.Data = Compare.Less;
                            tbkConDesc.Text = "A < B";
                            break;
                        case "GreaterEqual":
                            command.Data = Compare.GreaterEqual;
                            tbkConDesc.Text = "A >= B";
                            break;
                        case "LessEqual":
                            command.Data = Compare.LessEqual;
                            tbkConDesc.Text = "A <= B";
                            break;
                    }

                    ConditionChanged?.Invoke(item, null);
                }
            }
        }

        /// <summary>
        /// Hides all nine value inputs, then shows only those the chosen category needs. It fills
        /// cbxValType with that category's enum members, or cbxValFuncti with its getter functions.
        /// </summary>
        private void CbxValAstTyp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded)
            {
                var item = cbxValAstTyp.SelectedItem as EnumCategoryModel;
                if (item != null)
                {
                    cpkValColor.Visibility = Visibility.Collapsed;
                    cbxValType.Visibility = Visibility.Collapsed;
                    vecValVector.Visibility = Visibility.Collapsed;
                    tbkValValue.Visibility = Visibility.Collapsed;
                    nudValValue.Visibility = Visibility.Collapsed;
                    cbxValBool.Visibility = Visibility.Collapsed;
                    tbxValString.Visibility = Visibility.Collapsed;
                    cbxValFuncti.Visibility = Visibility.Collapsed;
                    tbxValText.Visibility = Visibility.Collapsed;

                    switch ((ResourceType)item.Value)
                    {
                        // A plain value shows a DataType list. The choice made there, through
                        // CbxValType_SelectionChanged, selects the numeric, boolean or string
                        // input.
                        case ResourceType.Value:
                            tbkValue.Text = "Type : ";
                            cbxValType.Visibility = Visibility.Visible;
                            tbkValValue.Visibility = Visibility.Visible;
                            nudValValue.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<DataType>();
                            break;

                        case ResourceType.StringValue:
                            tbkValue.Text = "Text : ";
                            tbxValText.Visibility = Visibility.Visible;
                            // Cleared before the default text is set, so TextChanged fires and
                            // writes a value even when the box already held that text.
                            tbxValText.Text = null;
                            tbxValText.Text = "CA3D" ;
                            break;

                        case ResourceType.VectorValue:
                            tbkValue.Text = "Vector : ";
                            vecValVector.Visibility = Visibility.Visible;
                            vecValVector.CallSelectionChanged();
                            break;

                        case ResourceType.ColorValue:
                            tbkValue.Text = "Color : ";
                            cpkValColor.Visibility = Visibility.Visible;
                            cpkValColor.SelectColor();
                            break;

                        // Each enum category lists its enum and selects the first member. Through
                        // CbxValType_SelectionChanged, that selection at once writes the member as
                        // the node's Data.
                        case ResourceType.Blend:
                            tbkValue.Text = "Blend : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<Blend>();
                            cbxValType.SelectedIndex = 0;
                            break;

                        case ResourceType.Gradient:
                            break;

                        case ResourceType.Matrix:
                            break;

                        case ResourceType.Alignment:
                            tbkValue.Text = "Alignment : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<CtrlAlignment>();
                            cbxValType.SelectedIndex = 0;
                            break;

                        case ResourceType.Visibility:
                            tbkValue.Text = "Visibility : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<VisibilityCtrl>();
                            cbxValType.SelectedIndex = 0;
                            break;

                        case ResourceType.RotationType:
                            tbkValue.Text = "Rotation : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<Rotate>();
                            cbxValType.SelectedIndex = 0;
                            break;

                        case ResourceType.AxisDirection:
                            tbkValue.Text = "Axis : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<AxisDirection>();
                            cbxValType.SelectedIndex = 0;
                            break;

                        case ResourceType.TextAlignment:
                            tbkValue.Text = "Alignment : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<Source.TextAlignment>();
                            cbxValType.SelectedIndex = 0;
                            break;

                        case ResourceType.ViewBoxEffect:
                            tbkValue.Text = "Effect : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<ViewBoxEffect>();
                            cbxValType.SelectedIndex = 0;
                            break;

                        case ResourceType.SoundType:
                            tbkValue.Text = "Type : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<SoundType>();
                            cbxValType.SelectedIndex = 0;
                            break;

                        case ResourceType.ControlOption:
                            tbkValue.Text = "Option : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<ControlOption>();
                            cbxValType.SelectedIndex = 0;
                            break;

                        case ResourceType.ShadowOption:
                            tbkValue.Text = "Option : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<ShadowOption>();
                            cbxValType.SelectedIndex = 0;
                            break;

                        case ResourceType.HumanAnimateType:
                            tbkValue.Text = "Option : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<HumanAnimateType>();
                            cbxValType.SelectedIndex = 0;
                            break;

                        case ResourceType.ScreenEffect:
                            tbkValue.Text = "Effect : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<ScreenEffect>();
                            cbxValType.SelectedIndex = 0;
                            break;

                        case ResourceType.KeyboardKey:
                            tbkValue.Text = "Key : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<KeyName>();
                            cbxValType.SelectedIndex = 0;
                            break;

                        case ResourceType.AnimateControl:
                            tbkValue.Text = "Control : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<AnimateControl>();
                            cbxValType.SelectedIndex = 0;
                            break;

                        case ResourceType.Animate3DType:
                            tbkValue.Text = "Type : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<Animate3DType>();
                            cbxValType.SelectedIndex = 0;
                            break;

                        case ResourceType.Animate2DType:
                            tbkValue.Text = "Type : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<Animate2DType>();
                            cbxValType.SelectedIndex = 0;
                            break;

                        case ResourceType.Compare:
                            tbkValue.Text = "Compare : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<Compare>();
                            cbxValType.SelectedIndex = 0;
                            break;

                        case ResourceType.ControllerType:
                            tbkValue.Text = "Type : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<ControllerType>();
                            cbxValType.SelectedIndex = 0;
                            break;

                        case ResourceType.RotationAxis:
                            tbkValue.Text = "Axis : ";
                            cbxValType.Visibility = Visibility.Visible;
                            cbxValType.ItemsSource = Utils.EnumToList<RotationAxis>();
                            break;
                        case ResourceType.ObjectType:
                          tbkValue.Text = "Type : ";
                          cbxValType.Visibility = Visibility.Visible;
                          cbxValType.ItemsSource = Utils.EnumToList<ObjectType>();
                          cbxValType.SelectedIndex = 0;
                          break;

                        case ResourceType.LightType:
                          tbkValue.Text = "Type : ";
                          cbxValType.Visibility = Visibility.Visible;
                          cbxValType.ItemsSource = Utils.EnumToList<LightType>();
                          cbxValType.SelectedIndex = 0;
                          break;

                        case ResourceType.AreaActionType:
                          tbkValue.Text = "Type : ";
                          cbxValType.Visibility = Visibility.Visible;
                          cbxValType.ItemsSource = Utils.EnumToList<AreaActionType>();
                          cbxValType.SelectedIndex = 0;
                          break;

                        case ResourceType.InputType:
                          tbkValue.Text = "Type : ";
                          cbxValType.Visibility = Visibility.Visible;
                          cbxValType.ItemsSource = Utils.EnumToList<InputType>();
                          cbxValType.SelectedIndex = 0;
                          break;

                        case ResourceType.OperationSystemType:
                          tbkValue.Text = "Type : ";
                          cbxValType.Visibility = Visibility.Visible;
                          cbxValType.ItemsSource = Utils.EnumToList<OperationSystemType>();
                          cbxValType.SelectedIndex = 0;
                          break;

                        case ResourceType.TimeFormat:
                          tbkValue.Text = "Type : ";
                          cbxValType.Visibility = Visibility.Visible;
                          cbxValType.ItemsSource = Utils.EnumToList<TimeFormat>();
                          cbxValType.SelectedIndex = 0;
                          break;

                        case ResourceType.ControlType:
                          tbkValue.Text = "Type : ";
                          cbxValType.Visibility = Visibility.Visible;
                          cbxValType.ItemsSource = Utils.EnumToList<ControlType>();
                          cbxValType.SelectedIndex = 0;
                          break;

                        // Every other category lists the getter functions whose Type matches the
                        // category, taken from the main window's resources.
                        default:                           
                            tbkValue.Text = "Function : ";
                            cbxValFuncti.Visibility = Visibility.Visible;

                            cbxValFuncti.Visibility = Visibility.Visible;

                            cbxValFuncti.ItemsSource = App.MainWin?.resources.GetGetFunctionsList()?.Where(p => p.Type == (ResourceType)item.Value).ToList();
                            break;
                    }
                }

                // The function choice is cleared on every category change while loaded, including
                // a change to a category that has no function list.
                cbxValFuncti.SelectedItem = null;
            }
        }

        /// <summary>
        /// Turns the chosen getter function into the value node. The object part comes from the
        /// first parameter, the value part from the second, and the return from ReturnType.
        /// </summary>
        private void CbxValFuncti_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (FlowChartItem != null && !Editing)
            {
                if (FlowChartItem is ValueCtrl valCtrl)
                {
                    var item = cbxValFuncti.SelectedItem as FunctionProperty;
                    if (item != null)
                    {
                        valCtrl.Title = item.Name;

                        // Game functions get no object connector. With two or more parameters, the
                        // object part shows the fixed Game object with code -100 instead of a
                        // link.
                        if (item.Type == ResourceType.Game)
                        {
                            if (item.Parameter.Count < 2)
                                valCtrl.ShowObjectPart(Visibility.Collapsed);
                            else
                            {
                                valCtrl.ShowObjectPart(Visibility.Visible);
                                valCtrl.HideObjectConnector();
                                valCtrl.Object = "Game";
                                valCtrl.ObjectCode = -100;
                            }
                        }
                        else if (item.Parameter.Count == 0)
                            valCtrl.ShowObjectPart(Visibility.Collapsed);
                        else if (item.Type == ResourceType.Action &&
                            (item.Name == "Sender" || item.Name == "Parameter"))
                            valCtrl.ShowObjectPart(Visibility.Collapsed);
                        else
                        {
                            // Functions without parameters, and Action functions named Sender or
                            // Parameter, show no object part. Otherwise the first parameter is the
                            // object the value is read from: for parameters [P0, P1], the object
                            // part shows P0's name and number, and P1 becomes the value parameter
                            // below.
                            valCtrl.ShowObjectPart(Visibility.Visible);
                            valCtrl.Object = item.Parameter[0].ToString();
                            valCtrl.ObjectCode = (int)item.Parameter[0];
                        }

                        // Type comes from the category box. A node built here carries only the
                        // function code, with no sub-type or number.
                        valCtrl.Data = new ValueCtrl.ValueData
                        {
                            FunctionCode = item.Code,
                            Type = (int)cbxValAstTyp.SelectedValue
                        };

                        valCtrl.Return = item.ReturnType.ToString();
                        valCtrl.ReturnCode = (int)item.ReturnType;
                        // The second parameter, if present, becomes a value input labelled Value;
                        // without one, the parameter part is hidden and its code reset to 0.
                        if (item.Parameter.Count > 1)
                        {
                            valCtrl.Param = "Value";
                            valCtrl.ParameterCode = (int)item.Parameter[1];
                            valCtrl.ShowParameterPart(Visibility.Visible);
                        }
                        else
                        {
                            valCtrl.Param = null;
                            valCtrl.ParameterCode = 0;
                            valCtrl.ShowParameterPart(Visibility.Collapsed);
                        }

                        valCtrl.CheckConnections();

                        FunctionChanged?.Invoke(item, null);
                    }
                }
            }

            // Runs in every case, even while Editing. Clearing these selections fires their
            // handlers with nothing selected, and both return without writing anything.
            cbxValType.SelectedItem = null;
            cbxValBool.SelectedItem = null;
        }

        /// <summary>
        /// Stores the colour picker's text as the value and shows it as the node's return text; the
        /// return code is the category number.
        /// </summary>
        private void CpkValColor_SelectedColorChanged(object sender, RoutedEventArgs e)
        {
            if (FlowChartItem != null && !Editing)
            {
                if (FlowChartItem is ValueCtrl valCtrl)
                {
                    valCtrl.Title = "Color";
                    valCtrl.ShowObjectPart(Visibility.Collapsed);
                    valCtrl.ShowParameterPart(Visibility.Collapsed);

                    valCtrl.Data = new ValueCtrl.ValueData
                    {
                        String = cpkValColor.Text,
                        Type = (int)cbxValAstTyp.SelectedValue
                    };

                    valCtrl.Return = cpkValColor.Text;
                    valCtrl.ReturnCode = (int)cbxValAstTyp.SelectedValue;

                    valCtrl.CheckConnections();

                    FunctionChanged?.Invoke(null, null);
                }
            }
        }

        /// <summary>
        /// Stores the vector input's array as the value. It is skipped while no category is
        /// selected.
        /// </summary>
        private void VecValVector_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (FlowChartItem != null && !Editing)
            {
                if (FlowChartItem is ValueCtrl valCtrl && cbxValAstTyp.SelectedValue != null)
                {
                    valCtrl.Title = "Vector";
                    valCtrl.ShowObjectPart(Visibility.Collapsed);
                    valCtrl.ShowParameterPart(Visibility.Collapsed);

                    valCtrl.Data = new ValueCtrl.ValueData
                    {
                        Vector = vecValVector.GetVectorArray(),
                        Type = (int)cbxValAstTyp.SelectedValue
                    };

                    valCtrl.Return = vecValVector.Text;
                    valCtrl.ReturnCode = (int)cbxValAstTyp.SelectedValue;

                    valCtrl.CheckConnections();

                    FunctionChanged?.Invoke(null, null);
                }
            }
        }

        /// <summary>
        /// For category 11 it only switches the value input by sub-type. For any other category,
        /// the chosen member becomes the node's Data.
        /// </summary>
        private void CbxValType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = cbxValType.SelectedItem as EnumModel;
            var catItem = cbxValAstTyp.SelectedItem as EnumCategoryModel;

            if (item != null)
            {
                if (catItem.Value == 11)
                {
                    // Sub-type 1 uses the boolean combo box and 3 the string box, matching how
                    // SetFlowChartItem loads them. Outside Editing, each is reset so that its
                    // handler writes a fresh value.
                    if (item.Value == 1)
                    {
                        cbxValBool.Visibility = Visibility.Visible;
                        nudValValue.Visibility = Visibility.Collapsed;
                        tbxValString.Visibility = Visibility.Collapsed;

                        if (!Editing)
                        {
                            cbxValBool.SelectedItem = null;
                            cbxValBool.SelectedIndex = 0;
                        }
                    }
                    else if (item.Value == 3)
                    {
                        cbxValBool.Visibility = Visibility.Collapsed;
                        nudValValue.Visibility = Visibility.Collapsed;
                        tbxValString.Visibility = Visibility.Visible;

                        if (!Editing)
                        {
                            tbxValString.Text = "";
                            tbxValString.Text = "C";
                        }
                    }
                    else
                    {
                        cbxValBool.Visibility = Visibility.Collapsed;
                        nudValValue.Visibility = Visibility.Visible;
                        tbxValString.Visibility = Visibility.Collapsed;

                        // Sub-type 10 sets the numeric box's Single to false, and every other
                        // number sub-type sets it to true. Outside Editing, the number is then
                        // reset to 0.
                        if (item.Value == 10)
                            nudValValue.Single = false;
                        else nudValValue.Single = true;

                        if (!Editing)
                        {
                            nudValValue.Number = 0;
                            nudValValue.CallSelectionChanged();
                        }
                    }
                }
                else
                {
                    // The member is stored by its number with sub-type 0, and its name becomes the
                    // node's return. For example, picking member 2 gives Value 2, with ReturnCode
                    // set to the category number.
                    if (FlowChartItem is ValueCtrl valCtrl)
                    {
                        valCtrl.Title = catItem.Name;
                        valCtrl.ShowObjectPart(Visibility.Collapsed);
                        valCtrl.ShowParameterPart(Visibility.Collapsed);

                        valCtrl.Data = new ValueCtrl.ValueData
                        {
                            Type = catItem.Value,
                            SubType = 0,
                            Value = item.Value
                        };

                        valCtrl.Return = item.Name;
                        valCtrl.ReturnCode = catItem.Value;

                        // Data is rewritten even while Editing, but the connection check and
                        // FunctionChanged happen only for a user's choice.
                        if (!Editing)
                        {
                            valCtrl.CheckConnections();

                            FunctionChanged?.Invoke(item, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the typed number with the current category and the sub-type from cbxValType, and
        /// shows the number as the node's return.
        /// </summary>
        private void NudValValue_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (FlowChartItem != null && !Editing)
            {
                if (FlowChartItem is ValueCtrl valCtrl && cbxValAstTyp.SelectedValue != null)
                {
                    valCtrl.Title = "Value";
                    valCtrl.ShowObjectPart(Visibility.Collapsed);
                    valCtrl.ShowParameterPart(Visibility.Collapsed);

                    valCtrl.Data = new ValueCtrl.ValueData
                    {
                        Value = nudValValue.Number,
                        Type = (int)cbxValAstTyp.SelectedValue,
                        SubType = (int)cbxValType.SelectedValue
                    };

                    valCtrl.Return = nudValValue.Number.ToString();
                    valCtrl.ReturnCode = (int)cbxValAstTyp.SelectedValue;

                    valCtrl.CheckConnections();

                    FunctionChanged?.Invoke(null, null);
                }
            }
        }
        /// <summary>
        /// Waits until both a category and a boolean entry are chosen.
        /// </summary>
        private void CbxValBool_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (FlowChartItem != null && !Editing && cbxValAstTyp.SelectedValue != null && cbxValBool.SelectedItem != null)
            {
                if (FlowChartItem is ValueCtrl valCtrl)
                {
                    // The boolean is read from the chosen ComboBoxItem's content: the text true
                    // gives Value 1, and anything else gives 0.
                    string boolStr = (cbxValBool.SelectedItem as ComboBoxItem).Content.ToString();
                    valCtrl.Title = "Value";
                    valCtrl.ShowObjectPart(Visibility.Collapsed);
                    valCtrl.ShowParameterPart(Visibility.Collapsed);

                    valCtrl.Data = new ValueCtrl.ValueData
                    {
                        String = boolStr,
                        Type = (int)cbxValAstTyp.SelectedValue,
                        SubType = (int)cbxValType.SelectedValue,
                        Value = boolStr == "true" ? 1 : 0
                    };

                    valCtrl.Return = boolStr;
                    valCtrl.ReturnCode = (int)cbxValAstTyp.SelectedValue;

                    valCtrl.CheckConnections();

                    FunctionChanged?.Invoke(null, null);
                }
            }
        }

        /// <summary>
        /// Stores the string box's text together with its sub-type from cbxValType.
        /// </summary>
        private void TbxValString_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (FlowChartItem != null && !Editing && cbxValAstTyp.SelectedValue != null)
            {
                if (FlowChartItem is ValueCtrl valCtrl)
                {
                    valCtrl.Title = "Value";
                    valCtrl.ShowObjectPart(Visibility.Collapsed);
                    valCtrl.ShowParameterPart(Visibility.Collapsed);

                    valCtrl.Data = new ValueCtrl.ValueData
                    {
                        String = tbxValString.Text,
                        Type = (int)cbxValAstTyp.SelectedValue,
                        SubType = (int)cbxValType.SelectedValue
                    };

                    valCtrl.Return = tbxValString.Text;
                    valCtrl.ReturnCode = (int)cbxValAstTyp.SelectedValue;

                    valCtrl.CheckConnections();

                    FunctionChanged?.Invoke(null, null);
                }
            }
        }

        /// <summary>
        /// Stores the text box's text for a string category, without a sub-type.
        /// </summary>
        private void TbxValText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (FlowChartItem != null && !Editing && cbxValAstTyp.SelectedValue != null)
            {
                if (FlowChartItem is ValueCtrl valCtrl)
                {
                    valCtrl.Title = "String";
                    valCtrl.ShowObjectPart(Visibility.Collapsed);
                    valCtrl.ShowParameterPart(Visibility.Collapsed);

                    valCtrl.Data = new ValueCtrl.ValueData
                    {
                        String = tbxValText.Text,
                        Type = (int)cbxValAstTyp.SelectedValue
                    };

                    valCtrl.Return = tbxValText.Text;
                    valCtrl.ReturnCode = (int)cbxValAstTyp.SelectedValue;

                    valCtrl.CheckConnections();

                    FunctionChanged?.Invoke(null, null);
                }
            }
        }
    }
}
