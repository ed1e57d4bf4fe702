/*
 * Implements the property panel that edits one game control, or the shared layout fields of
 * several selected controls at once. SetTypeAndObject and SetSelectedControls fill the editors
 * from a CA3D object while `loaded` is false, so change events raised during filling write nothing
 * back. UpdateProperties refreshes the same control from its model. In single mode, each user edit
 * ends in UpdateControl: it copies every editor back into the CA3D object, passes that object and
 * the name to the model's Update, then calls the main window's Update. In multi mode, layout
 * handlers send one named field to each selected control through UpdateControlParameter, and
 * UpdateControl returns at once.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalmeTor.Source;

namespace ZalmeTor.Controls {
    /// <summary>
    /// Lógica de interacción para ControlsCtrl.xaml
    /// </summary>
    public partial class ControlsCtrl : UserControl {

        /// <summary>
        /// Model object edited in single mode. Its Lock flag decides whether the panel is enabled,
        /// and its Update method receives the edited CA3D object and name. SetSelectedControls does
        /// not reset it, so in multi mode it still refers to the last control shown alone, and the
        /// video play and stop buttons still use it.
        /// </summary>
        private Model.ControlGame control;
        /// <summary>
        /// Main window given to the constructor. It supplies the resource lookups (wnd.resources)
        /// that turn stored indices into selector objects, the scene XML refresh in
        /// UpdateProperties and the Update call made after every single-control edit.
        /// </summary>
        private MainWindow wnd;

        /// <summary>
        /// One field per CA3D control kind. SetTypeAndObject and UpdateProperties assign only the
        /// field that matches `type`, and only the matching Set/Get pair reads or writes it. The
        /// other fields keep whatever object they were last given.
        /// </summary>
        CA3DCLR.CA3D_TEXT     txt;
        CA3DCLR.CA3D_IMAGE    img;
        CA3DCLR.CA3D_SLIDER   sli;
        CA3DCLR.CA3D_BUTTON   btn;
        CA3DCLR.CA3D_TEXTBOX  tbx;
        CA3DCLR.CA3D_LISTBOX  lbx;
        CA3DCLR.CA3D_COMBOBOX cbx;
        CA3DCLR.CA3D_VIDEOCTRL vdo;
        CA3DCLR.CA3D_VIEWBOX  vbx;
        /// <summary>
        /// Base-typed reference to the same object as the active typed field, so SetControlValues
        /// and GetControlValues can handle the layout fields of every kind. In multi mode it is a
        /// freshly constructed CA3D_CONTROL that belongs to none of the selected controls.
        /// </summary>
        CA3DCLR.CA3D_CONTROL  ctrl;
        CA3DCLR.CA3D_SOUNDCTRL sdc;
        CA3DCLR.CA3D_PROGRESSBAR pgb;
        CA3DCLR.CA3D_JOYSTICKBUTTON joy;
        /// <summary>
        /// Entries for the controls selected for multi-editing; null in single mode.
        /// UpdateControlParameter walks this list and passes each entry's sindex to the engine
        /// together with the entry itself.
        /// </summary>
        List<CA3DCLR.CA3D_CTRLINDEX> Controls;
        /// <summary>
        /// Working item lists for the list-box and combo-box editors. They are taken from the CA3D
        /// object's itemss when the control is loaded, changed by the Add, Edit and Delete
        /// handlers, and assigned back to itemss by GetListBoxValues and GetComboBoxValues.
        /// </summary>
        List<string> lbxitms;
        List<string> cbxitms;

        /// <summary>
        /// Kind of the control being shown; every switch in the class branches on it. It is
        /// ControlType.None in multi mode, which matches no case, so no type-specific Set or Get
        /// method runs then.
        /// </summary>
        ControlType type;

        /// <summary>
        /// Gate for writing back. It is false while code fills the editors, so their change events
        /// do not push half-loaded values into the object. UpdateControl and every layout handler
        /// check it. CbxPgbPrType_SelectionChanged also clears it briefly while it changes other
        /// boxes.
        /// </summary>
        private bool loaded   = false;
        /// <summary>
        /// True only after SetSelectedControls. While it is set, UpdateControl returns without
        /// doing anything and UpdateControlParameter becomes the only path that changes the
        /// selected controls.
        /// </summary>
        private bool multiple = false;

        /// <summary>
        /// Fills every enum-backed combo box once, for the life of the panel. Initial selections
        /// are set as int values because the Get methods later unbox SelectedValue with (int)
        /// casts.
        /// </summary>
        public ControlsCtrl(MainWindow mw) {
            InitializeComponent();
            wnd = mw;
            // The three lists are built once and reused. For example, the same blendmodes instance
            // is the ItemsSource of every blend combo below; each combo still keeps its own
            // selection.
            var blendmodes      = Utils.EnumToList<Blend>();
            var calignments     = Utils.EnumToList<CtrlAlignment>();
            var talignments     = Utils.EnumToList<Source.TextAlignment>();
            cbxAlignment.ItemsSource    = calignments;
            cbxAlignment.SelectedValue  = (int)CtrlAlignment.TopLeft;
            cbxBlend.ItemsSource        = blendmodes;
            cbxBlend.SelectedValue      = (int)Blend.Normal;
            cbxTAlignment.ItemsSource   = talignments;
            cbxTAlignment.SelectedValue = (int)Source.TextAlignment.Left;

            cbxBBlend.ItemsSource       = blendmodes;
            cbxBBlend.SelectedValue     = (int)Blend.Normal;
            cbxBTAlignment.ItemsSource  = talignments;
            cbxBTAlignment.SelectedValue=(int)Source.TextAlignment.Left;
            cbxBIType.ItemsSource       = Utils.EnumToList<Source.InputType>();
            cbxBIType.SelectedValue     = (int)Source.InputType.Text;
            // This combo and all the combos assigned below it get no starting selection here.
            // Their selection comes only from the Set methods when a control of that kind is
            // loaded.
            cbxTbxVAlign.ItemsSource    = Utils.EnumToList<Source.VerticalAlignment>();

            cbxLbxBlendv.ItemsSource    = blendmodes;
            cbxLbxBlendv.SelectedValue  = (int)Blend.Normal;
            cbxLbxTAlign.ItemsSource    = talignments;
            cbxLbxTAlign.SelectedValue  = (int)Source.TextAlignment.Left;

            cbxCbxBlendv.ItemsSource    = blendmodes;
            cbxCbxBlendv.SelectedValue  = (int)Blend.Normal;
            cbxCbxTAlign.ItemsSource    = talignments;
            cbxCbxTAlign.SelectedValue  = (int)Source.TextAlignment.Left;

            cbxImgBlend.ItemsSource     = blendmodes;
            cbxImgBlendFunc.ItemsSource = blendmodes;

            cbxBtnBlend.ItemsSource     = blendmodes;
            cbxBtnHoverBlend.ItemsSource= blendmodes;
            cbxBtnBlendFunc.ItemsSource = blendmodes;
            cbxBtnTglBlend.ItemsSource  = blendmodes;
            cbxBtnHTgloverBlend.ItemsSource = blendmodes;
            cbxBtnImgAlignment.ItemsSource = calignments;
            cbxBtnTxtAlignment.ItemsSource = calignments;
            cbxBtnTxtStrAlignment.ItemsSource=talignments;

            cbxJBBackBlend.ItemsSource = blendmodes;
            cbxJBHoverBlend.ItemsSource = blendmodes;
            cbxJBButtonBlend.ItemsSource = blendmodes;

            cbxPgbBackBlend.ItemsSource= blendmodes;
            cbxPgbForeBlend.ItemsSource= blendmodes;

            cbxVbxBlend.ItemsSource     = blendmodes;
            cbxVbxBlendFunc.ItemsSource = blendmodes;
            cbxVbxScrBlend.ItemsSource  = blendmodes;
            cbxVbxEffect.ItemsSource    = Utils.EnumToList<ViewBoxEffect>();
            cbxSliBBlend.ItemsSource    = blendmodes;
            cbxSliFBlend.ItemsSource    = blendmodes;

            cbxVdoBlendv.ItemsSource    = blendmodes;
        }

        /// <summary>
        /// Switches the panel to single mode for model o of kind ctype and returns this so calls
        /// can be chained. Steps run in order: reset state, fetch the CA3D object, collapse every
        /// expander, fill the layout editors, then show and fill the one expander for the type.
        /// Because `loaded` stays false until the end, no event raised while the editors are
        /// assigned writes anything back.
        /// </summary>
        public ControlsCtrl SetTypeAndObject(ControlType ctype, Model.ControlGame o) {
            loaded   = false;
            multiple = false;
            control  = o;
            type     = ctype;
            // Clearing the list means UpdateControlParameter cannot reach controls from an earlier
            // multi-selection, even though its own check is on `multiple`.
            Controls = null;
            // The name box is enabled again because SetSelectedControls disables it.
            tbxName.IsEnabled = true;
            // A locked control still shows its values, but the whole panel is disabled so nothing
            // can be edited.
            this.IsEnabled    = !control.Lock;
            // Each case casts o with `as` to the model class that belongs to ctype and takes its
            // CA3D object from GetClass(). ctype must match o's real class: a mismatched `as`
            // yields null and the `.Name` access throws NullReferenceException.
            switch(type) {
                case ControlType.Text    :
                    tbxName.Text = (o as Model.Text).Name;
                    txt = (o as Model.Text).GetClass() as CA3DCLR.CA3D_TEXT;
                    ctrl = txt;
                    break;
                case ControlType.Image   :
                    tbxName.Text = (o as Model.ImageGame).Name;
                    img = (o as Model.ImageGame).GetClass() as CA3DCLR.CA3D_IMAGE;
                    ctrl = img;
                    break;
                case ControlType.Button  :
                    tbxName.Text = (o as Model.ButtonGame).Name;
                    btn = (o as Model.ButtonGame).GetClass() as CA3DCLR.CA3D_BUTTON;
                    ctrl = btn;
                    break;
                case ControlType.JoystickButton: 
                    tbxName.Text = (o as Model.JoystickButton).Name;
                    joy = (o as Model.JoystickButton).GetClass() as CA3DCLR.CA3D_JOYSTICKBUTTON;
                    ctrl = joy;
                    break;
                case ControlType.ProgressBar: 
                    tbxName.Text = (o as Model.ProgressBarGame).Name;
                    pgb = (o as Model.ProgressBarGame).GetClass() as CA3DCLR.CA3D_PROGRESSBAR;
                    ctrl = pgb;
                    break;
                case ControlType.Slider  :
                    tbxName.Text = (o as Model.Slider).Name;
                    sli  = (o as Model.Slider).GetClass() as CA3DCLR.CA3D_SLIDER;
                    ctrl = sli;
                    break;
                case ControlType.TextBox:
                    tbx  = (o as Model.TextBoxGame).GetClass() as CA3DCLR.CA3D_TEXTBOX;
                    tbxName.Text = (o as Model.TextBoxGame).Name;
                    ctrl = tbx;
                    break;
                case ControlType.ListBox: 
                    lbx  = (o as Model.CListBox).GetClass() as CA3DCLR.CA3D_LISTBOX;
                    tbxName.Text = (o as Model.CListBox).Name;
                    ctrl = lbx;
                    break;
                case ControlType.ComboBox:
                    cbx  = (o as Model.CComboBox).GetClass() as CA3DCLR.CA3D_COMBOBOX;
                    tbxName.Text = (o as Model.CComboBox).Name;
                    ctrl = cbx;
                    break;
                case ControlType.VideoCtrl: 
                    vdo  = (o as Model.VideoCtrl).GetClass() as CA3DCLR.CA3D_VIDEOCTRL;
                    tbxName.Text = (o as Model.VideoCtrl).Name;
                    ctrl = vdo;
                    break;
                case ControlType.ViewBox  :
                    vbx  = (o as Model.ViewBoxGame).GetClass() as CA3DCLR.CA3D_VIEWBOX;
                    tbxName.Text = (o as Model.ViewBoxGame).Name;
                    // Only the ViewBox case fills alcChilds, using the child list returned by the
                    // model.
                    alcChilds.ItemsSource = (o as Model.ViewBoxGame).GetChildList();
                    ctrl = vbx;
                    break;
                case ControlType.SoundCtrl: 
                    tbxName.Text = (o as Model.SoundCtrlGame).Name; 
                    sdc = (o as Model.SoundCtrlGame).GetClass() as CA3DCLR.CA3D_SOUNDCTRL;
                    ctrl = sdc;
                    break;
            }
            // Hide all
            expText.Visibility        = Visibility.Collapsed;
            // Collapsing every expander before showing one keeps an expander from a previously
            // shown control type from staying visible.
            expImage.Visibility       = Visibility.Collapsed;
            expSlider.Visibility      = Visibility.Collapsed;
            expButton.Visibility      = Visibility.Collapsed;
            expTextBox.Visibility     = Visibility.Collapsed;
            expListBox.Visibility     = Visibility.Collapsed;
            expComboBox.Visibility    = Visibility.Collapsed;
            expVideoCtrl.Visibility   = Visibility.Collapsed;
            expViewBox.Visibility     = Visibility.Collapsed;
            expSoundCtrl.Visibility   = Visibility.Collapsed;
            expProgressBar.Visibility = Visibility.Collapsed;
            expJoystickButton.Visibility = Visibility.Collapsed;
            // Layout values are filled for every kind first; the switch below then makes only the
            // expander for `type` visible and fills its editors.
            SetControlValues();
            switch(type) {
                case ControlType.Text     : expText.Visibility        = Visibility.Visible;
                                            SetTextValues();       break;
                case ControlType.Image    : expImage.Visibility       = Visibility.Visible;
                                            SetImageValues();      break;
                case ControlType.Button   : expButton.Visibility      = Visibility.Visible;
                                            SetButtonValues();     break;
                case ControlType.JoystickButton:
                                            expJoystickButton.Visibility = Visibility.Visible;
                                            SetJoystickButtonValues();break;
                case ControlType.ProgressBar:
                                            expProgressBar.Visibility = Visibility.Visible;
                                            SetProgressBarValues();break;
                case ControlType.Slider   : expSlider.Visibility      = Visibility.Visible;
                                            SetSliderValues();     break;
                case ControlType.TextBox  : expTextBox.Visibility     = Visibility.Visible;
                                            SetTextBoxValues();    break;
                case ControlType.ListBox  : expListBox.Visibility     = Visibility.Visible;
                                            SetListBoxValues();    break;
                case ControlType.ComboBox : expComboBox.Visibility    = Visibility.Visible;
                                            SetComboBoxValues();   break;
                case ControlType.VideoCtrl: expVideoCtrl.Visibility   = Visibility.Visible;
                                            SetVideoCtrlValues();  break;
                case ControlType.ViewBox  : expViewBox.Visibility     = Visibility.Visible;
                                            SetViewBoxValues();    break;
                case ControlType.SoundCtrl: expSoundCtrl.Visibility   = Visibility.Visible;
                                            SetSoundCtrlValues();  break;
            }
            // `loaded` becomes true only after every editor holds the object's values. From here
            // on, user edits write back.
            loaded = true;
            return this;
        }

        /// <summary>
        /// Switches to multi mode for the given controls. Only the layout section stays visible,
        /// and every type-specific expander is collapsed. The editors start from a new default
        /// CA3D_CONTROL rather than from any selected control. Only a field the user then changes
        /// is sent, by name, to each selected control.
        /// </summary>
        public ControlsCtrl SetSelectedControls(List<CA3DCLR.CA3D_CTRLINDEX> ctrls) {
            loaded              = false;
            multiple            = true;
            Controls            = ctrls;
            this.IsEnabled      = true;
            // There is no single asset to rename. The name box is disabled and shows a fixed
            // label.
            tbxName.IsEnabled   = false;
            ctrl                = new CA3DCLR.CA3D_CONTROL();
            type                = ControlType.None;
            // The label is assigned while `loaded` is false, so TbxName_NameChanged does not pass
            // it to ReferenceChecker.RenameAsset.
            tbxName.Text        = "Selected Controls";
            // Hide all
            expText.Visibility        = Visibility.Collapsed;
            expImage.Visibility       = Visibility.Collapsed;
            expSlider.Visibility      = Visibility.Collapsed;
            expButton.Visibility      = Visibility.Collapsed;
            expTextBox.Visibility     = Visibility.Collapsed;
            expListBox.Visibility     = Visibility.Collapsed;
            expComboBox.Visibility    = Visibility.Collapsed;
            expVideoCtrl.Visibility   = Visibility.Collapsed;
            expViewBox.Visibility     = Visibility.Collapsed;
            expSoundCtrl.Visibility   = Visibility.Collapsed;
            expProgressBar.Visibility = Visibility.Collapsed;
            expJoystickButton.Visibility = Visibility.Collapsed;
            // Fills the layout editors from the default ctrl created above, so they show that
            // object's initial field values.
            SetControlValues();
            loaded              = true;
            return this;
        }

        /// <summary>
        /// Fetches the current control's CA3D object again from its model and refreshes every
        /// editor, then calls wnd.scene.UpdateXML(). `loaded` is false for the whole refresh, so
        /// the refilled editors do not trigger a write-back. In multi mode, `type` is None, so only
        /// the layout editors are refilled, from the existing default ctrl.
        /// </summary>
        public void UpdateProperties() {
            loaded = false;
            switch(type) {
                case ControlType.Text    : 
                    txt  = (control as Model.Text).GetClass() as CA3DCLR.CA3D_TEXT;
                    ctrl = txt;
                    SetTextValues();   
                    break;
                case ControlType.Image   : 
                    img  = (control as Model.ImageGame).GetClass() as CA3DCLR.CA3D_IMAGE;
                    ctrl = img;
                    SetImageValues();  
                    break;
                case ControlType.Button  : 
                    btn  = (control as Model.ButtonGame).GetClass() as CA3DCLR.CA3D_BUTTON;
                    ctrl = btn;
                    SetButtonValues(); 
                    break;
                case ControlType.JoystickButton:
                    joy  = (control as Model.JoystickButton).GetClass() as CA3DCLR.CA3D_JOYSTICKBUTTON;
                    ctrl = joy;
                    SetJoystickButtonValues(); 
                    break;
                case ControlType.ProgressBar:
                    pgb  = (control as Model.ProgressBarGame).GetClass() as CA3DCLR.CA3D_PROGRESSBAR;
                    ctrl = pgb;
                    SetProgressBarValues(); 
                    break;
                case ControlType.Slider  : 
                    sli  = (control as Model.Slider).GetClass() as CA3DCLR.CA3D_SLIDER;
                    ctrl = sli;
                    SetSliderValues(); 
                    break;
                case ControlType.ViewBox :
                    vbx  = (control as Model.ViewBoxGame).GetClass() as CA3DCLR.CA3D_VIEWBOX;
                    ctrl = vbx;
                    SetViewBoxValues(); 
                    break;
                case ControlType.TextBox : 
                    tbx  = (control as Model.TextBoxGame).GetClass() as CA3DCLR.CA3D_TEXTBOX;
                    ctrl = tbx;
                    SetTextBoxValues(); 
                    break;
                case ControlType.ListBox : 
                    lbx  = (control as Model.CListBox).GetClass() as CA3DCLR.CA3D_LISTBOX;
                    ctrl = lbx;
                    SetListBoxValues(); 
                    break;
                case ControlType.ComboBox: 
                    cbx  = (control as Model.CComboBox).GetClass() as CA3DCLR.CA3D_COMBOBOX;
                    ctrl = cbx;
                    SetComboBoxValues(); 
                    break;
                case ControlType.VideoCtrl:
                    vdo  = (control as Model.VideoCtrl).GetClass() as CA3DCLR.CA3D_VIDEOCTRL;
                    ctrl = vdo;
                    SetVideoCtrlValues(); 
                    break;
                case ControlType.SoundCtrl: 
                    sdc  = (control as Model.SoundCtrlGame).GetClass() as CA3DCLR.CA3D_SOUNDCTRL;
                    ctrl = sdc;
                    SetSoundCtrlValues(); 
                    break;
            }
            // Runs after the switch so ctrl already points to the newly fetched object when the
            // layout editors are filled.
            SetControlValues();
            // The scene XML refresh happens while `loaded` is still false.
            wnd.scene.UpdateXML();
            loaded = true;
        }
        /// <summary>
        /// Copies the layout fields of ctrl into the shared editors. Two bool-to-index rules are
        /// used. xp, yp, wp, hp, mhp and mvp map true to index 1. lhand, effect, enable, lock,
        /// visible, flipv and fliph map true to index 0. GetControlValues reverses each rule:
        /// enable true → index 0 → read back as index 0 → true.
        /// </summary>
        void SetControlValues() {
            nudX.Number  = ctrl.x;
            nudY.Number  = ctrl.y;
            nudW.Number  = ctrl.w;
            nudH.Number  = ctrl.h;
            // The four-component margin is split over two editors: vecMH holds x and y, and vecMV
            // holds z and w. GetControlValues and VecMH_SelectedNumberChanged reassemble them in
            // the same order.
            vecMH.X      = ctrl.margin.x;
            vecMH.Y      = ctrl.margin.y;
            vecMV.X      = ctrl.margin.z;
            vecMV.Y      = ctrl.margin.w;
            cbxXP.SelectedIndex  = ctrl.xp  ? 1 : 0;
            cbxYP.SelectedIndex  = ctrl.yp  ? 1 : 0;
            cbxWP.SelectedIndex  = ctrl.wp  ? 1 : 0;
            cbxHP.SelectedIndex  = ctrl.hp  ? 1 : 0;
            cbxMHP.SelectedIndex = ctrl.mhp ? 1 : 0;
            cbxMVP.SelectedIndex = ctrl.mvp ? 1 : 0;
            
            // alignm and vstatus are used directly as list positions, so the item order of these
            // combos must follow the stored numbering. GetControlValues stores SelectedIndex back
            // unchanged.
            cbxAlignment.SelectedIndex  = ctrl.alignm;
            cbxLHand.SelectedIndex      = ctrl.lhand  ? 0 : 1;
            cbxEffect.SelectedIndex     = ctrl.effect ? 0 : 1;
            cbxEnable.SelectedIndex     = ctrl.enable ? 0 : 1;
            cbxLock.SelectedIndex       = ctrl.@lock ? 0 : 1;
            cbxVisible.SelectedIndex    = ctrl.visible? 0 : 1;
            cbxVisStatus.SelectedIndex  = ctrl.vstatus;

            // vecRotCen receives the whole center vector, and GetControlValues writes its X and Y
            // back to center.x and center.y.
            nudDegree.Number = ctrl.degree;
            vecRotCen.Vector2= ctrl.center;

            nudTagval.Number = ctrl.tagval;
            cbxFlipV.SelectedIndex  = ctrl.flipv ? 0 : 1;
            cbxFlipH.SelectedIndex  = ctrl.fliph ? 0 : 1;

            // The stored action index is turned into a selector object through wnd.resources; the
            // Get side stores SelectedObject.Index back.
            cbxCtrMMActi.SelectedObject = wnd.resources.GetAction(ctrl.mmacti);
        }

        /// <summary>
        /// Fills the text expander. Resource indices for string, font and variable become selector
        /// objects through wnd.resources, and the int color is reinterpreted as uint for
        /// GetColorByUInt.
        /// </summary>
        void SetTextValues() {
            nudFSize.Number     = txt.fsize;
            cbxBlend.SelectedValue = txt.blend;
            // The (uint) cast keeps all 32 bits of the stored int. Under C#'s default unchecked
            // conversion, -1 becomes 0xFFFFFFFF, and GetTextValues' (int) cast turns it back into
            // -1.
            cpkColor.SelectedColor = Utils.GetColorByUInt((uint)txt.color);
            cbxString.SelectedObject = wnd.resources.GetGameString(txt.@string);
            // Text alignment is set here, and read back in GetTextValues, by SelectedIndex. The
            // text-box, list-box and combo-box editors use SelectedValue instead.
            cbxTAlignment.SelectedIndex = txt.talign;
            cbxWrap.SelectedIndex = txt.wrap ? 0 : 1;
            cbxAutoW.SelectedIndex = txt.autow ? 0 : 1;
            cbxAutoH.SelectedIndex = txt.autoh ? 0 : 1;
            cbxEnableEffect.SelectedIndex = txt.effect ? 0 : 1;
            cbxTbkFont.SelectedObject = wnd.resources.GetFont(txt.fontid);
            cbxVariable.SelectedObject = wnd.resources.GetVariable(txt.variable);

        }

        /// <summary>
        /// Fills the text-box expander. Alignment, vertical alignment and input type are selected
        /// by value, so they match the enum values whatever their position in the list.
        /// </summary>
        void SetTextBoxValues() {
            nudBFSize.Number            = tbx.fosize;
            nudBMLeng.Number            = tbx.mlengt;
            cbxBBlend.SelectedValue     = tbx.blendv;
            cpkBColor.SelectedColor     = Utils.GetColorByUInt((uint)tbx.colorv);
            cbxBTAlignment.SelectedValue= tbx.talign;
            cbxTbxVAlign.SelectedValue  = tbx.valign;
            cbxBIType.SelectedValue     = tbx.itypev;
            tbxTbxText.Text             = tbx.textva;
            cbxTbxFont.SelectedObject   = wnd.resources.GetFont(tbx.fontid);
            cbxTbxTCActi.SelectedObject = wnd.resources.GetAction(tbx.tcacti);
            cbxTbxBackgr.SelectedObject = wnd.resources.GetTexture(tbx.bcktex);
            // IsChecked takes the stored bool directly. The Get side compares IsChecked == true,
            // so an indeterminate (null) check box is read as false.
            chxTbxRenBck.IsChecked      = tbx.reback;
            chxTbxRenBor.IsChecked      = tbx.borena;
            chxTbxRIndic.IsChecked      = tbx.rindic;
            nudTbxBorThi.Number         = tbx.borthi;
            cpkTbxBorColor.SelectedColor= Utils.GetColorByUInt((uint)tbx.borcol);
            cpkTbxBckColor.SelectedColor= Utils.GetColorByUInt((uint)tbx.bckcol);
        }

        /// <summary>
        /// Fills the list-box expander. Colors and resource indices are converted the same way as
        /// in SetTextBoxValues.
        /// </summary>
        void SetListBoxValues() {
            chxLbxRenBck.IsChecked      = lbx.reback;
            chxLbxRenBor.IsChecked      = lbx.borena;
            nudLbxFSize.Number          = lbx.fosize;
            cbxLbxBlendv.SelectedValue  = lbx.blendv;
            cpkLbxColorV.SelectedColor  = Utils.GetColorByUInt((uint)lbx.colorv);
            cpkLbxSelCol.SelectedColor  = Utils.GetColorByUInt((uint)lbx.selcol);
            cbxLbxTAlign.SelectedValue  = lbx.talign;
            cbxLbxFont.SelectedObject   = wnd.resources.GetFont(lbx.fontid);
            cbxLbxSCActi.SelectedObject = wnd.resources.GetAction(lbx.scacti);
            cbxLbxBackgr.SelectedObject = wnd.resources.GetTexture(lbx.bcktex);
            nudLbxBorThi.Number         = lbx.borthi;
            cpkLbxBorColor.SelectedColor= Utils.GetColorByUInt((uint)lbx.borcol);
            cpkLbxBckColor.SelectedColor= Utils.GetColorByUInt((uint)lbx.bckcol);

            // The CA3D object's item list becomes the working list and the ItemsSource. The Add,
            // Edit and Delete handlers then change lbxitms, and GetListBoxValues assigns it back.
            lbxitms                     = lbx.itemss;
            lbxLbxItemss.ItemsSource    = lbxitms;
        }

        /// <summary>
        /// Fills the combo-box expander. Compared with the list-box editor it also sets the colors
        /// and textures named libcol, arrcol, libtex and arrtex.
        /// </summary>
        void SetComboBoxValues() {
            chxCbxRenBck.IsChecked      = cbx.reback;
            chxCbxRenBor.IsChecked      = cbx.borena;
            nudCbxFSize.Number          = cbx.fosize;
            cbxCbxBlendv.SelectedValue  = cbx.blendv;
            cpkCbxColorV.SelectedColor  = Utils.GetColorByUInt((uint)cbx.colorv);
            cpkCbxSelCol.SelectedColor  = Utils.GetColorByUInt((uint)cbx.selcol);
            cbxCbxTAlign.SelectedValue  = cbx.talign;
            cbxCbxFont.SelectedObject   = wnd.resources.GetFont(cbx.fontid);
            cbxCbxSCActi.SelectedObject = wnd.resources.GetAction(cbx.scacti);
            cbxCbxBackgr.SelectedObject = wnd.resources.GetTexture(cbx.bcktex);
            nudCbxBorThi.Number         = cbx.borthi;
            cpkCbxBorColor.SelectedColor= Utils.GetColorByUInt((uint)cbx.borcol);
            cpkCbxBckColor.SelectedColor= Utils.GetColorByUInt((uint)cbx.bckcol);
            cpkCbxLibCol.SelectedColor  = Utils.GetColorByUInt((uint)cbx.libcol);
            cpkCbxArrCol.SelectedColor  = Utils.GetColorByUInt((uint)cbx.arrcol);
            cbxCbxLibTex.SelectedObject = wnd.resources.GetTexture(cbx.libtex);
            cbxCbxArrTex.SelectedObject = wnd.resources.GetTexture(cbx.arrtex);

            // Same pattern as the list box: cbxitms is the working list behind lbxCbxItemss and is
            // written back by GetComboBoxValues.
            cbxitms                     = cbx.itemss;
            lbxCbxItemss.ItemsSource    = cbxitms;
        }

        /// <summary>
        /// Fills the video expander from vdo.
        /// </summary>
        void SetVideoCtrlValues() {
            chxVdoFitsiz.IsChecked      = vdo.fitsiz;
            chxVdoAuplay.IsChecked      = vdo.auplay;
            chxVdoLoopVi.IsChecked      = vdo.loopvi;
            nudVdoVolume.Number         = vdo.volume;
            nudVdoSpeedv.Number         = vdo.speedv;
            cpkVdoColorv.SelectedColor  = Utils.GetColorByUInt((uint)vdo.colorv);
            cbxVdoBlendv.SelectedValue  = vdo.blendv;
            // GetVideoFile is called only for vdoidx above -1; -1 or below leaves the selector at
            // null. The texture on the next line is looked up for any texidx.
            cbxVdoVdFile.SelectedObject = vdo.vdoidx > -1 ? wnd.resources.GetVideoFile(vdo.vdoidx) : null;
            cbxVdoTextur.SelectedObject = wnd.resources.GetTexture(vdo.texidx);
        }

        /// <summary>
        /// Fills the image expander. It sets both blend combos from separate fields, blendv and
        /// blndfu.
        /// </summary>
        void SetImageValues() {
            chxImgFit.IsChecked = img.fitscl;
            cpkImgColor.SelectedColor = Utils.GetColorByUInt((uint)img.colorv);
            cbxImgTexture.SelectedObject = wnd.resources.GetTexture(img.textur);
            cbxImgBlend.SelectedValue = img.blendv;
            cbxImgBlendFunc.SelectedValue = img.blndfu;
            cbxImgShader.SelectedObject = wnd.resources.GetShader(img.progra);
        }

        /// <summary>
        /// Fills the joystick-button expander. The two axis check boxes and the numeric boxes are
        /// separate fields, limitx/limity and dirx/diry.
        /// </summary>
        void SetJoystickButtonValues() {
            chxJBXLim.IsChecked = joy.limitx;
            chxJBYLim.IsChecked = joy.limity;
            nudJBXLim.Number    = joy.dirx;
            nudJBYLim.Number    = joy.diry;
            nudJBRadius.Number  = joy.radi;
            cbxJBShader.SelectedObject = wnd.resources.GetShader(joy.progid);
            cbxJBAction.SelectedObject = wnd.resources.GetAction(joy.action);
            cbxJBBackBlend.SelectedValue = joy.bblend;
            cbxJBHoverBlend.SelectedValue= joy.hblend;
            cbxJBButtonBlend.SelectedValue=joy.ublend;
            cbxJBBackTexture.SelectedObject = wnd.resources.GetTexture(joy.backid);
            cbxJBButtonTexture.SelectedObject = wnd.resources.GetTexture(joy.buttid);
            cpkJBBackColor.SelectedColor = Utils.GetColorByUInt((uint)joy.bcolor);
            cpkJBHoverColor.SelectedColor= Utils.GetColorByUInt((uint)joy.hcolor);
            cpkJBButtonColor.SelectedColor=Utils.GetColorByUInt((uint)joy.ucolor);
        }

        /// <summary>
        /// Fills the progress-bar expander from pgb.
        /// </summary>
        void SetProgressBarValues() {
            nudPgbMargin.Number = pgb.inmargin;
            nudPgbPercent.Number= pgb.percent;
            cbxPgbShader.SelectedObject = wnd.resources.GetShader(pgb.progid);
            cbxPgbBackBlend.SelectedValue = pgb.bblend;
            cbxPgbForeBlend.SelectedValue = pgb.fblend;
            cbxPgbBackTexture.SelectedObject = wnd.resources.GetTexture(pgb.backid);
            cbxPgbForeTexture.SelectedObject = wnd.resources.GetTexture(pgb.foreid);
            cpkPgbBackColor.SelectedColor = Utils.GetColorByUInt((uint)pgb.bcolor);
            cpkPgbForeColor.SelectedColor = Utils.GetColorByUInt((uint)pgb.fcolor);
            // prtype true maps to index 0. GetProgressBarValues reads index 0 back as true, and
            // CbxPgbPrType_SelectionChanged gives index 1 its own sizing rule.
            cbxPgbPrType.SelectedIndex    = pgb.prtype ? 0 : 1;
        }

        /// <summary>
        /// Fills the slider expander. Three colors (bcolor, fcolor, hcolor) are shown but only two
        /// blend modes and two textures.
        /// </summary>
        void SetSliderValues() {
            nudSliPercen.Number = sli.percen;
            nudSliFWidth.Number = sli.fwidth;
            nudSliFHeigh.Number = sli.fheigh;
            cbxSliShader.SelectedObject = wnd.resources.GetShader(sli.progid);
            cbxSliBBlend.SelectedValue = sli.bblend;
            cbxSliFBlend.SelectedValue = sli.fblend;
            cbxSliBTextu.SelectedObject = wnd.resources.GetTexture(sli.backid);
            cbxSliFTextu.SelectedObject = wnd.resources.GetTexture(sli.foreid);
            cbxSliAction.SelectedObject = wnd.resources.GetAction(sli.action);
            cpkSliBColor.SelectedColor  = Utils.GetColorByUInt((uint)sli.bcolor);
            cpkSliFColor.SelectedColor  = Utils.GetColorByUInt((uint)sli.fcolor);
            cpkSliHColor.SelectedColor  = Utils.GetColorByUInt((uint)sli.hcolor);
        }

        /// <summary>
        /// Fills the sound expander from sdc.
        /// </summary>
        void SetSoundCtrlValues() {
            chxSCAuto.IsChecked = sdc.aupl;
            chxSCLoop.IsChecked = sdc.loop;
            nudSCVolume.Number  = sdc.volu;
            nudSCSpeed.Number   = sdc.sped;
            // The stored type is used directly as the list position; GetSoundCtrlValues stores the
            // index back.
            cbxSndType.SelectedIndex = sdc.type;
            // Same rule as the video file: only sndidx above -1 is looked up, otherwise the
            // selector is left empty.
            cbxSCSoundFile.SelectedObject = sdc.sndidx > -1 ? wnd.resources.GetSoundFile(sdc.sndidx) : null;            
        }

        /// <summary>
        /// Fills the button expander. The fields fall into groups: flags, first state, press
        /// action, image, toggle state, border and caption. Each group is written back in
        /// GetButtonValues.
        /// </summary>
        void SetButtonValues() {
            chxBtnToggle.IsChecked = btn.twosta;
            chxBtnRenBor.IsChecked = btn.borena;
            chxBtnRenBck.IsChecked = btn.reback;
            chxBtnRenTxt.IsChecked = btn.retext;
            chxBtnUseImW.IsChecked = btn.useiwi;
            chxBtnUseImH.IsChecked = btn.useihe;
            
            nudBtnHvrScale.Number     = btn.hovsiz;
            cpkBtnColor.SelectedColor = Utils.GetColorByUInt((uint)btn.fstcol);
            cpkBtnHColor.SelectedColor= Utils.GetColorByUInt((uint)btn.fsthco);
            cbxBtnBlend.SelectedValue = btn.fstble;
            cbxBtnHoverBlend.SelectedValue = btn.fsthbl;
            cbxBtnBlendFunc.SelectedValue  = btn.blendf;
            cbxBtnTexture.SelectedObject      = wnd.resources.GetTexture(btn.fsttex);
            cbxBtnHoverTexture.SelectedObject = wnd.resources.GetTexture(btn.fsthte);
            cbxBtnShader.SelectedObject       = wnd.resources.GetShader(btn.progra);
            cbxBtnAction.SelectedObject       = wnd.resources.GetAction(btn.fstact);
            // The click and hover sounds use the same rule as the other sound selectors:
            // GetSoundFile is called only for indices above -1.
            cbxBtnClicSn.SelectedObject       = btn.clicsn > -1 ? wnd.resources.GetSoundFile(btn.clicsn) : null;
            cbxBtnHoveSn.SelectedObject       = btn.hovesn > -1 ? wnd.resources.GetSoundFile(btn.hovesn) : null;
            // The group selector is resolved from groupb together with btn.sidx. GetButtonValues
            // stores only the selected object's Index back into groupb.
            cbxBtnGroup.SelectedObject        = wnd.resources.GetButton(btn.groupb, btn.sidx);

            chxBtnJORP.IsChecked              = btn.jusorp;
            cbxBtnPressAction.SelectedObject  = wnd.resources.GetAction(btn.preact);

            nudBtnImgWidth.Number             = btn.imgwid;
            nudBtnImgHeight.Number            = btn.imghei;
            // The image and caption margins are four-component vectors assigned as whole values,
            // not split over two editors like the layout margin.
            vecBtnImgMargin.Vector4           = btn.imgmar;
            cbxBtnImgAlignment.SelectedValue  = btn.imgali;

            chxBtnTglFlipV.IsChecked          = btn.sstfve;
            chxBtnTglFlipH.IsChecked          = btn.sstfho;
            cpkBtnTglColor.SelectedColor      = Utils.GetColorByUInt((uint)btn.sstcol);
            cpkBtnTglHColor.SelectedColor     = Utils.GetColorByUInt((uint)btn.ssthco);
            cbxBtnTglBlend.SelectedValue      = btn.sstble;
            cbxBtnHTgloverBlend.SelectedValue = btn.ssthbl;
            cbxBtnTglTexture.SelectedObject   = wnd.resources.GetTexture(btn.ssttex);
            cbxBtnTglHoverTexture.SelectedObject= wnd.resources.GetTexture(btn.ssthte);
            cbxBtnTglAction.SelectedObject    = wnd.resources.GetAction(btn.sstact);

            cpkBtnBorColor.SelectedColor      = Utils.GetColorByUInt((uint)btn.borcol);
            nudBtnBorThi.Number               = btn.borthi;

            nudBtnTxtFSize.Number             = btn.textfs;
            nudBtnHovTxtFSize.Number          = btn.texthf;
            cpkBtnTxtColor.SelectedColor      = Utils.GetColorByUInt((uint)btn.textfc);
            cpkBtnTxtHvrColor.SelectedColor   = Utils.GetColorByUInt((uint)btn.texfhc);
            cpkBtnTxtTglColor.SelectedColor   = Utils.GetColorByUInt((uint)btn.textsc);
            cpkBtnTxtTglHvrColor.SelectedColor= Utils.GetColorByUInt((uint)btn.texshc);
            vecBtnTxtMargin.Vector4           = btn.txtmar;
            cbxBtnTxtAlignment.SelectedValue  = btn.textal;
            cbxBtnTxtStrAlignment.SelectedValue= btn.texsal;
            cbxBtnString.SelectedObject       = wnd.resources.GetGameString(btn.texfst);
            cbxBtnTglString.SelectedObject    = wnd.resources.GetGameString(btn.texsst);
            cbxBtnVariable.SelectedObject     = wnd.resources.GetVariable(btn.textva);
        }

        /// <summary>
        /// Fills the view-box expander. Sections are background, border, mask, effect and the two
        /// scroll bars.
        /// </summary>
        void SetViewBoxValues() {
            chxVbxRenBck.IsChecked = vbx.renbac;
            chxVbxRenBor.IsChecked = vbx.renbor;
            chxVbxRenMas.IsChecked = vbx.renmas;
            chxVbxRenFor.IsChecked = vbx.renfwv;
            chxVbxSrtIt .IsChecked = vbx.sortit;
            chxVbxZoopan.IsChecked = vbx.zoopan;
            chxVbxHitest.IsChecked = vbx.hitest;
            nudVbxZoomVa.Number    = vbx.zoomva;

            cbxVbxShader.SelectedObject   = wnd.resources.GetShader(vbx.progra);
            cpkVbxColor.SelectedColor     = Utils.GetColorByUInt((uint)vbx.baccol);
            cbxVbxBlend.SelectedValue     = vbx.bacble;
            cbxVbxBlendFunc.SelectedValue = vbx.bacblf;
            cbxVbxTexture.SelectedObject  = wnd.resources.GetTexture(vbx.bactex);

            cpkVbxBorColor.SelectedColor  = Utils.GetColorByUInt((uint)vbx.borcol);
            nudVbxBorThi.Number           = vbx.borthi;

            nudVbxMasHe.Number            = vbx.mashei;
            cbxVbxMasTex.SelectedObject   = wnd.resources.GetTexture(vbx.mastex);
            // The mask-form selector is resolved from masfor together with vbx.sidx.
            // GetViewBoxValues stores only the Index back.
            cbxVbxMasFor.SelectedObject   = wnd.resources.GetImage(vbx.masfor, vbx.sidx);

            nudVbxEfRad.Number            = vbx.effrad;
            nudVbxEfVal.Number            = vbx.effval;
            cbxVbxEffect.SelectedValue    = vbx.effect;

            nudVbxVSX.Number              = vbx.vscllx;
            nudVbxHSY.Number              = vbx.hsclly;
            nudVbxVSWidth.Number          = vbx.vscwid;
            nudVbxHSHeight.Number         = vbx.hschei;
            nudVbxVSBWidth.Number         = vbx.vscbwi;
            nudVbxHSBHeight.Number        = vbx.hscbhe;
            nudVbxVSSpd.Number            = vbx.vscspd;
            nudVbxHSSpd.Number            = vbx.hscspd;
            nudVbxVSMin.Number            = vbx.vscmin;
            nudVbxVSMax.Number            = vbx.vscmax;
            nudVbxHSMin.Number            = vbx.hscmin;
            nudVbxHSMax.Number            = vbx.hscmax;
            nudVbxVSPos.Number            = vbx.vscpos;
            nudVbxHSPos.Number            = vbx.hscpos;

            cpkVbxScrColor.SelectedColor  = Utils.GetColorByUInt((uint)vbx.scrcol);
            cbxVbxScrBlend.SelectedValue  = vbx.scrble;
            cbxVbxVSTexture.SelectedObject= wnd.resources.GetTexture(vbx.vsctex);
            cbxVbxHSTexture.SelectedObject= wnd.resources.GetTexture(vbx.hsctex);
        }

        /// <summary>
        /// Multi-mode write path. It does nothing unless `multiple` is true and Controls is set.
        /// Otherwise, for each entry, it calls the engine's UpdateControl_CA3D with the field name,
        /// the value and the entry's sindex. For example, setting X to 120 with three controls
        /// selected makes three calls with "x" and 120f, then one RegisterControlsOperation.
        /// </summary>
        void UpdateControlParameter(string param, object value) {
            if(Controls != null && multiple) {
                foreach(var ci in Controls)
                    MainWindow.EVNEBEX.UpdateControl_CA3D(ci, param, value, ci.sindex);
                // The call follows the loop, so the whole batch is registered once rather than
                // once per control.
                wnd.scene.RegisterControlsOperation();
            }
        }

        /// <summary>
        /// Copies the layout editors back into ctrl, the reverse of SetControlValues. The double
        /// values from the number boxes are narrowed to float, so they can lose precision.
        /// </summary>
        void GetControlValues() {
            ctrl.x  = (float)nudX.Number;
            ctrl.y  = (float)nudY.Number;
            ctrl.w  = (float)nudW.Number;
            ctrl.h  = (float)nudH.Number;
            ctrl.margin.x = (float)vecMH.X;
            ctrl.margin.y = (float)vecMH.Y;
            ctrl.margin.z = (float)vecMV.X;
            ctrl.margin.w = (float)vecMV.Y;
            ctrl.xp = cbxXP.SelectedIndex == 1;
            ctrl.yp = cbxYP.SelectedIndex == 1;
            ctrl.wp = cbxWP.SelectedIndex == 1;
            ctrl.hp = cbxHP.SelectedIndex == 1;
            ctrl.mhp = cbxMHP.SelectedIndex == 1;
            ctrl.mvp = cbxMVP.SelectedIndex == 1;
            // `(index == 0 ? 0 : 1) == 0` is true only for index 0. Index 1 and -1 (no selection)
            // both give false.
            ctrl.lhand = (cbxLHand.SelectedIndex == 0 ? 0 : 1) == 0;
            ctrl.effect = (cbxEffect.SelectedIndex == 0 ? 0 : 1) == 0;
            ctrl.enable = (cbxEnable.SelectedIndex == 0 ? 0 : 1) == 0;
            ctrl.visible = (cbxVisible.SelectedIndex== 0 ? 0 : 1) == 0;
            ctrl.@lock = (cbxLock.SelectedIndex == 0 ? 0 : 1) == 0;
            ctrl.vstatus = cbxVisStatus.SelectedIndex;

            ctrl.alignm  = cbxAlignment.SelectedIndex;
            ctrl.degree  = (float)nudDegree.Number;
            ctrl.center.x= (float)vecRotCen.X;
            ctrl.center.y= (float)vecRotCen.Y;

            ctrl.tagval  = (float)nudTagval.Number;
            ctrl.flipv   = cbxFlipV.SelectedIndex == 0;
            ctrl.fliph   = cbxFlipH.SelectedIndex == 0;

            // Reads Index straight from the selected object, so the action selector must hold a
            // selection when this runs.
            ctrl.mmacti  = cbxCtrMMActi.SelectedObject.Index;
        }

        /// <summary>
        /// Writes the text editors into txt. Alignment is read by index, matching SetTextValues.
        /// </summary>
        void GetTextValues() {
            txt.fsize   = (float)nudFSize.Number;
            txt.blend   = (int)cbxBlend.SelectedValue;
            // GetUIntByColor returns a uint; the (int) cast keeps the bits, so colors with the top
            // bit set are stored as negative ints.
            txt.color   = (int)Utils.GetUIntByColor(cpkColor.SelectedColor);
            txt.@string = cbxString.SelectedObject.Index;
            txt.talign  = cbxTAlignment.SelectedIndex;
            txt.variable= cbxVariable.SelectedObject.Index;
            txt.fontid  = cbxTbkFont.SelectedObject.Index;
            txt.wrap    = (cbxWrap.SelectedIndex == 0 ? 0 : 1) == 0;
            txt.autow   = (cbxAutoW.SelectedIndex == 0 ? 0 : 1) == 0;
            txt.autoh   = (cbxAutoH.SelectedIndex == 0 ? 0 : 1) == 0;
            txt.effect  = (cbxEnableEffect.SelectedIndex == 0 ? 0 : 1) == 0;
        }

        /// <summary>
        /// Writes the text-box editors into tbx. The enum-backed combos are unboxed with (int) from
        /// SelectedValue.
        /// </summary>
        void GetTextBoxValues() {
            tbx.fosize  = (float)nudBFSize.Number;
            // The (int) cast truncates toward zero, so a box showing 12.9 stores a maximum length
            // of 12.
            tbx.mlengt  = (int)nudBMLeng.Number;
            tbx.blendv  = (int)cbxBBlend.SelectedValue;
            tbx.colorv  = (int)Utils.GetUIntByColor(cpkBColor.SelectedColor);
            tbx.talign  = (int)cbxBTAlignment.SelectedValue;
            tbx.valign  = (int)cbxTbxVAlign.SelectedValue;
            tbx.itypev  = (int)cbxBIType.SelectedValue;
            tbx.textva  = tbxTbxText.Text;
            tbx.fontid  = cbxTbxFont.SelectedObject.Index;
            tbx.tcacti  = cbxTbxTCActi.SelectedObject.Index;
            tbx.bcktex  = cbxTbxBackgr.SelectedObject.Index;
            tbx.reback  = chxTbxRenBck.IsChecked == true;
            tbx.borena  = chxTbxRenBor.IsChecked == true;
            tbx.rindic  = chxTbxRIndic.IsChecked == true;
            tbx.borthi  = (float)nudTbxBorThi.Number;
            tbx.borcol  = (int)Utils.GetUIntByColor(cpkTbxBorColor.SelectedColor);
            tbx.bckcol  = (int)Utils.GetUIntByColor(cpkTbxBckColor.SelectedColor);
        }

        /// <summary>
        /// Writes the list-box editors into lbx, including the working item list.
        /// </summary>
        void GetListBoxValues() {
            lbx.reback  = chxLbxRenBck.IsChecked == true;
            lbx.borena  = chxLbxRenBor.IsChecked == true;
            lbx.fosize  = (float)nudLbxFSize.Number;
            lbx.blendv  = (int)cbxLbxBlendv.SelectedValue;
            lbx.colorv  = (int)Utils.GetUIntByColor(cpkLbxColorV.SelectedColor);
            lbx.selcol  = (int)Utils.GetUIntByColor(cpkLbxSelCol.SelectedColor);
            lbx.talign  = (int)cbxLbxTAlign.SelectedValue;
            lbx.fontid  = cbxLbxFont.SelectedObject.Index;
            lbx.scacti  = cbxLbxSCActi.SelectedObject.Index;
            lbx.bcktex  = cbxLbxBackgr.SelectedObject.Index;
            lbx.borthi  = (float)nudLbxBorThi.Number;
            lbx.borcol  = (int)Utils.GetUIntByColor(cpkLbxBorColor.SelectedColor);
            lbx.bckcol  = (int)Utils.GetUIntByColor(cpkLbxBckColor.SelectedColor);
            // Assigns the working list, so items added, edited or removed before UpdateControl is
            // called reach the model in the same update.
            lbx.itemss  = lbxitms;
        }

        /// <summary>
        /// Writes the combo-box editors into cbx, including its extra colors, textures and the
        /// working item list.
        /// </summary>
        void GetComboBoxValues() {
            cbx.reback  = chxCbxRenBck.IsChecked == true;
            cbx.borena  = chxCbxRenBor.IsChecked == true;
            cbx.fosize  = (float)nudCbxFSize.Number;
            cbx.blendv  = (int)cbxCbxBlendv.SelectedValue;
            cbx.colorv  = (int)Utils.GetUIntByColor(cpkCbxColorV.SelectedColor);
            cbx.selcol  = (int)Utils.GetUIntByColor(cpkCbxSelCol.SelectedColor);
            cbx.talign  = (int)cbxCbxTAlign.SelectedValue;
            cbx.fontid  = cbxCbxFont.SelectedObject.Index;
            cbx.scacti  = cbxCbxSCActi.SelectedObject.Index;
            cbx.bcktex  = cbxCbxBackgr.SelectedObject.Index;
            cbx.borthi  = (float)nudCbxBorThi.Number;
            cbx.borcol  = (int)Utils.GetUIntByColor(cpkCbxBorColor.SelectedColor);
            cbx.bckcol  = (int)Utils.GetUIntByColor(cpkCbxBckColor.SelectedColor);
            cbx.libcol  = (int)Utils.GetUIntByColor(cpkCbxLibCol.SelectedColor);
            cbx.arrcol  = (int)Utils.GetUIntByColor(cpkCbxArrCol.SelectedColor);
            cbx.libtex  = cbxCbxLibTex.SelectedObject.Index;
            cbx.arrtex  = cbxCbxArrTex.SelectedObject.Index;
            cbx.itemss  = cbxitms;
        }

        /// <summary>
        /// Writes the video editors into vdo. The file and texture are stored as the selected
        /// objects' Index values.
        /// </summary>
        void GetVideoCtrlValues() {
            vdo.fitsiz  = chxVdoFitsiz.IsChecked == true;
            vdo.auplay  = chxVdoAuplay.IsChecked == true;
            vdo.loopvi  = chxVdoLoopVi.IsChecked == true;
            vdo.volume  = (float)nudVdoVolume.Number;
            vdo.speedv  = (float)nudVdoSpeedv.Number;
            vdo.colorv  = (int)Utils.GetUIntByColor(cpkVdoColorv.SelectedColor);
            vdo.blendv  = (int)cbxVdoBlendv.SelectedValue;
            vdo.vdoidx  = cbxVdoVdFile.SelectedObject.Index;
            vdo.texidx  = cbxVdoTextur.SelectedObject.Index;
        }

        /// <summary>
        /// Writes the image editors into img; the fit flag becomes false when the check box is
        /// indeterminate.
        /// </summary>
        void GetImageValues() {
            img.fitscl = chxImgFit.IsChecked == true;
            img.colorv = (int)Utils.GetUIntByColor(cpkImgColor.SelectedColor);
            img.textur = cbxImgTexture.SelectedObject.Index;
            img.blendv = (int)cbxImgBlend.SelectedValue;
            img.blndfu = (int)cbxImgBlendFunc.SelectedValue;
            img.progra = cbxImgShader.SelectedObject.Index;
        }

        /// <summary>
        /// Writes the joystick-button editors into joy; the limit flags use the same IsChecked ==
        /// true rule.
        /// </summary>
        void GetJoystickButtonValues() {
            joy.dirx    = (float)nudJBXLim.Number;
            joy.diry    = (float)nudJBYLim.Number;
            joy.radi    = (float)nudJBRadius.Number;
            joy.progid  = cbxJBShader.SelectedObject.Index;
            joy.action  = cbxJBAction.SelectedObject.Index;
            joy.backid  = cbxJBBackTexture.SelectedObject.Index;
            joy.buttid  = cbxJBButtonTexture.SelectedObject.Index;
            joy.bblend  = (int)cbxJBBackBlend.SelectedValue;
            joy.hblend  = (int)cbxJBHoverBlend.SelectedValue;
            joy.ublend  = (int)cbxJBButtonBlend.SelectedValue;
            joy.limitx  = chxJBXLim.IsChecked == true;
            joy.limity  = chxJBYLim.IsChecked == true;
            joy.bcolor  = (int)Utils.GetUIntByColor(cpkJBBackColor.SelectedColor);
            joy.hcolor  = (int)Utils.GetUIntByColor(cpkJBHoverColor.SelectedColor);
            joy.ucolor  = (int)Utils.GetUIntByColor(cpkJBButtonColor.SelectedColor);
        }

        /// <summary>
        /// Writes the progress-bar editors into pgb; prtype is true for index 0.
        /// </summary>
        void GetProgressBarValues() {
            pgb.percent = (float)nudPgbPercent.Number;
            pgb.inmargin = (float)nudPgbMargin.Number;
            pgb.progid   = cbxPgbShader.SelectedObject.Index;
            pgb.bblend   = (int)cbxPgbBackBlend.SelectedValue;
            pgb.fblend   = (int)cbxPgbForeBlend.SelectedValue;
            pgb.backid   = cbxPgbBackTexture.SelectedObject.Index;
            pgb.foreid   = cbxPgbForeTexture.SelectedObject.Index;
            pgb.bcolor   = (int)Utils.GetUIntByColor(cpkPgbBackColor.SelectedColor);
            pgb.fcolor   = (int)Utils.GetUIntByColor(cpkPgbForeColor.SelectedColor);
            pgb.prtype   = cbxPgbPrType.SelectedIndex == 0;
        }

        /// <summary>
        /// Writes the slider editors into sli, including its three colors.
        /// </summary>
        void GetSliderValues() {
            sli.percen = (float)nudSliPercen.Number;
            sli.fwidth = (float)nudSliFWidth.Number;
            sli.fheigh = (float)nudSliFHeigh.Number;
            sli.progid = cbxSliShader.SelectedObject.Index;
            sli.bblend = (int)cbxSliBBlend.SelectedValue;
            sli.fblend = (int)cbxSliFBlend.SelectedValue;
            sli.backid = cbxSliBTextu.SelectedObject.Index;
            sli.foreid = cbxSliFTextu.SelectedObject.Index;
            sli.action = cbxSliAction.SelectedObject.Index;
            sli.bcolor = (int)Utils.GetUIntByColor(cpkSliBColor.SelectedColor);
            sli.fcolor = (int)Utils.GetUIntByColor(cpkSliFColor.SelectedColor);
            sli.hcolor = (int)Utils.GetUIntByColor(cpkSliHColor.SelectedColor);
        }

        /// <summary>
        /// Writes the sound editors into sdc.
        /// </summary>
        void GetSoundCtrlValues() {
            sdc.aupl  = chxSCAuto.IsChecked == true;
            sdc.loop  = chxSCLoop.IsChecked == true;
            sdc.volu  = (float)nudSCVolume.Number;
            sdc.sped  = (float)nudSCSpeed.Number;
            sdc.sndidx= cbxSCSoundFile.SelectedObject.Index;
            // No selection (-1) is stored as type 0, so the field never receives a negative index
            // from this combo.
            sdc.type  = cbxSndType.SelectedIndex > -1 ? cbxSndType.SelectedIndex : 0;
        }

        /// <summary>
        /// Writes every button editor into btn in the same groups as SetButtonValues. Each selector
        /// must hold an object, because Index is read directly.
        /// </summary>
        void GetButtonValues() {
            btn.twosta    = chxBtnToggle.IsChecked == true;
            btn.borena    = chxBtnRenBor.IsChecked == true;
            btn.retext    = chxBtnRenTxt.IsChecked == true;
            btn.reback    = chxBtnRenBck.IsChecked == true;
            btn.useiwi    = chxBtnUseImW.IsChecked == true;
            btn.useihe    = chxBtnUseImH.IsChecked == true;

            btn.hovsiz    = (float)nudBtnHvrScale.Number;
            btn.fstcol    = (int)Utils.GetUIntByColor(cpkBtnColor.SelectedColor);
            btn.fsthco    = (int)Utils.GetUIntByColor(cpkBtnHColor.SelectedColor);
            btn.fstble    = (int)cbxBtnBlend.SelectedValue;
            btn.fsthbl    = (int)cbxBtnHoverBlend.SelectedValue;
            btn.blendf    = (int)cbxBtnBlendFunc.SelectedValue;
            btn.fsttex    = cbxBtnTexture.SelectedObject.Index;
            btn.fsthte    = cbxBtnHoverTexture.SelectedObject.Index;
            btn.progra    = cbxBtnShader.SelectedObject.Index;
            btn.fstact    = cbxBtnAction.SelectedObject.Index;
            btn.clicsn    = cbxBtnClicSn.SelectedObject.Index;
            btn.hovesn    = cbxBtnHoveSn.SelectedObject.Index;
            btn.groupb    = cbxBtnGroup.SelectedObject.Index;

            btn.jusorp    = chxBtnJORP.IsChecked == true;
            btn.preact    = cbxBtnPressAction.SelectedObject.Index;

            btn.imgwid    = (float)nudBtnImgWidth.Number;
            btn.imghei    = (float)nudBtnImgHeight.Number;
            // The margin vectors are copied as whole values from the vector editors.
            btn.imgmar    = vecBtnImgMargin.Vector4;
            btn.imgali    = (int)cbxBtnImgAlignment.SelectedValue;

            btn.sstfve    = chxBtnTglFlipV.IsChecked == true;
            btn.sstfho    = chxBtnTglFlipH.IsChecked == true;
            btn.sstcol    = (int)Utils.GetUIntByColor(cpkBtnTglColor.SelectedColor);
            btn.ssthco    = (int)Utils.GetUIntByColor(cpkBtnTglHColor.SelectedColor);
            btn.sstble    = (int)cbxBtnTglBlend.SelectedValue;
            btn.ssthbl    = (int)cbxBtnHTgloverBlend.SelectedValue;
            btn.ssttex    = cbxBtnTglTexture.SelectedObject.Index;
            btn.ssthte    = cbxBtnTglHoverTexture.SelectedObject.Index;
            btn.sstact    = cbxBtnTglAction.SelectedObject.Index;

            btn.borcol    = (int)Utils.GetUIntByColor(cpkBtnBorColor.SelectedColor);
            btn.borthi    = (float)nudBtnBorThi.Number;

            btn.textfs    = (float)nudBtnTxtFSize.Number;
            btn.texthf    = (float)nudBtnHovTxtFSize.Number;
            btn.textfc    = (int)Utils.GetUIntByColor(cpkBtnTxtColor.SelectedColor);
            btn.texfhc    = (int)Utils.GetUIntByColor(cpkBtnTxtHvrColor.SelectedColor);
            btn.textsc    = (int)Utils.GetUIntByColor(cpkBtnTxtTglColor.SelectedColor);
            btn.texshc    = (int)Utils.GetUIntByColor(cpkBtnTxtTglHvrColor.SelectedColor);
            btn.txtmar    = vecBtnTxtMargin.Vector4;
            btn.textal    = (int)cbxBtnTxtAlignment.SelectedValue;
            btn.texsal    = (int)cbxBtnTxtStrAlignment.SelectedValue;
            btn.texfst    = cbxBtnString.SelectedObject.Index;
            btn.texsst    = cbxBtnTglString.SelectedObject.Index;
            btn.textva    = cbxBtnVariable.SelectedObject.Index;
        }

        /// <summary>
        /// Writes the view-box editors into vbx, including the scroll positions that UpdateControl
        /// then resets in the editors.
        /// </summary>
        void GetViewBoxValues() {
            vbx.renbac    = chxVbxRenBck.IsChecked == true;
            vbx.renbor    = chxVbxRenBor.IsChecked == true;
            vbx.renmas    = chxVbxRenMas.IsChecked == true;
            vbx.renfwv    = chxVbxRenFor.IsChecked == true;
            vbx.sortit    = chxVbxSrtIt.IsChecked == true;
            vbx.zoopan    = chxVbxZoopan.IsChecked == true;
            vbx.hitest    = chxVbxHitest.IsChecked == true;
            vbx.zoomva    = (float)nudVbxZoomVa.Number;

            vbx.progra    = cbxVbxShader.SelectedObject.Index;

            vbx.baccol    = (int)Utils.GetUIntByColor(cpkVbxColor.SelectedColor);
            vbx.bacble    = (int)cbxVbxBlend.SelectedValue;
            vbx.bacblf    = (int)cbxVbxBlendFunc.SelectedValue;
            vbx.bactex    = cbxVbxTexture.SelectedObject.Index;

            vbx.borcol    = (int)Utils.GetUIntByColor(cpkVbxBorColor.SelectedColor);
            vbx.borthi    = (float)nudVbxBorThi.Number;

            vbx.mashei    = (float)nudVbxMasHe.Number;
            vbx.mastex    = cbxVbxMasTex.SelectedObject.Index;
            vbx.masfor    = cbxVbxMasFor.SelectedObject.Index;

            vbx.effrad    = (float)nudVbxEfRad.Number;
            vbx.effval    = (float)nudVbxEfVal.Number;
            vbx.effect    = (int)cbxVbxEffect.SelectedValue;

            vbx.vscllx    = (float)nudVbxVSX.Number;
            vbx.hsclly    = (float)nudVbxHSY.Number;
            vbx.vscwid    = (float)nudVbxVSWidth.Number;
            vbx.hschei    = (float)nudVbxHSHeight.Number;
            vbx.vscbwi    = (float)nudVbxVSBWidth.Number;
            vbx.hscbhe    = (float)nudVbxHSBHeight.Number;
            vbx.vscspd    = (float)nudVbxVSSpd.Number;
            vbx.hscspd    = (float)nudVbxHSSpd.Number;
            vbx.vscmin    = (float)nudVbxVSMin.Number;
            vbx.vscmax    = (float)nudVbxVSMax.Number;
            vbx.hscmin    = (float)nudVbxHSMin.Number;
            vbx.hscmax    = (float)nudVbxHSMax.Number;
            vbx.vscpos    = (float)nudVbxVSPos.Number;
            vbx.hscpos    = (float)nudVbxHSPos.Number;
            
            vbx.scrcol    = (int)Utils.GetUIntByColor(cpkVbxScrColor.SelectedColor);
            vbx.scrble    = (int)cbxVbxScrBlend.SelectedValue;
            vbx.vsctex    = cbxVbxVSTexture.SelectedObject.Index;
            vbx.hsctex    = cbxVbxHSTexture.SelectedObject.Index;
        }

        /// <summary>
        /// Single-mode write path, called by almost every handler. It returns at once in multi
        /// mode, and does nothing while `loaded` is false. Otherwise it copies the layout fields,
        /// then every field of the current type, into the CA3D object. It then passes the object
        /// and the name box text to the model's Update and calls wnd.Update(control, true). Every
        /// call writes all fields, not just the one that changed.
        /// </summary>
        void UpdateControl() {
            if(multiple)
                return;
            if(loaded) {
                GetControlValues();
                switch(type) {
                    case ControlType.Text   : GetTextValues();
                        (control as Model.Text).Update(txt, tbxName.Text);      break;
                    case ControlType.TextBox: GetTextBoxValues();
                        (control as Model.TextBoxGame).Update(tbx, tbxName.Text);   break;
                    case ControlType.ListBox: GetListBoxValues();
                        (control as Model.CListBox).Update(lbx, tbxName.Text);  break;
                    case ControlType.ComboBox: GetComboBoxValues();
                        (control as Model.CComboBox).Update(cbx, tbxName.Text); break;
                    case ControlType.VideoCtrl: GetVideoCtrlValues();
                        (control as Model.VideoCtrl).Update(vdo, tbxName.Text); break;
                    case ControlType.Image: GetImageValues();
                        (control as Model.ImageGame).Update(img, tbxName.Text); break;
                    case ControlType.Button : GetButtonValues();
                        (control as Model.ButtonGame).Update(btn, tbxName.Text);break;
                    case ControlType.JoystickButton: GetJoystickButtonValues();
                        (control as Model.JoystickButton).Update(joy, tbxName.Text); break;
                    case ControlType.ProgressBar: GetProgressBarValues();
                        (control as Model.ProgressBarGame).Update(pgb, tbxName.Text); break;
                    case ControlType.Slider : GetSliderValues();
                        (control as Model.Slider).Update(sli, tbxName.Text);    break;
                    case ControlType.ViewBox: GetViewBoxValues();
                        (control as Model.ViewBoxGame).Update(vbx, tbxName.Text); 
                                              // After the ViewBox model is updated, both
                                              // scroll-position editors are set back to 0. The
                                              // positions written into vbx just before are the
                                              // ones the user entered.
                                              nudVbxVSPos.Number = 0; 
                                              nudVbxHSPos.Number = 0; 
                                                            break;
                    case ControlType.SoundCtrl: GetSoundCtrlValues();
                        (control as Model.SoundCtrlGame).Update(sdc, tbxName.Text); break;
                }
                // Runs after the model update for every type, so the main window always receives
                // the model with its new values.
                wnd.Update(control, true);
            }
        }

        /// <summary>
        /// In single mode, while `loaded` is true, ReferenceChecker.RenameAsset receives the model
        /// and the new text before UpdateControl passes that name to the model's Update. When the
        /// text is set by code during loading, neither step runs.
        /// </summary>
        private void TbxName_NameChanged(object sender, TextChangedEventArgs e) {
            if(loaded)
                ReferenceChecker.RenameAsset(control, tbxName.Text);
            UpdateControl();
        }
        /// <summary>
        /// No `loaded` check here: UpdateControl applies its own check, so color changes made
        /// during loading write nothing.
        /// </summary>
        private void CpkColor_SelectedColorChanged(object sender, RoutedEventArgs e) {
            UpdateControl();
        }
        /// <summary>
        /// Relies on UpdateControl's `loaded` and `multiple` checks like the color handler.
        /// </summary>
        private void ChxImgFit_Click(object sender, RoutedEventArgs e) {
            UpdateControl();
        }
        /// <summary>
        /// Every type-specific number and vector box uses this handler. Unlike the layout boxes it
        /// pushes no field to a multi-selection; UpdateControl saves every field of the type.
        /// </summary>
        private void NudCtrNumber_SelectedNumberChanged(object sender, RoutedEventArgs e) {
            // No `loaded` check is needed because UpdateControl returns without writing while the
            // panel is being filled.
            UpdateControl();
        }
        /// <summary>
        /// Plays the sound whose index is stored in sdc.sndidx, which UpdateControl writes from the
        /// selector. Nothing happens if no sound control has been shown, if the index is -1, or if
        /// the lookup returns null.
        /// </summary>
        private void BtnSCPlay_Click(object sender, RoutedEventArgs e) {
            if(sdc != null) {
                if(sdc.sndidx != -1) {
                    var snd = wnd.resources.GetSoundFile(sdc.sndidx);
                    if(snd != null)
                        snd.Play();
                }
            }
        }
        /// <summary>
        /// Stops the sound stored in sdc.sndidx, with the same three checks as the play button.
        /// </summary>
        private void BtnSCStop_Click(object sender, RoutedEventArgs e) {
            if(sdc != null) {
                if(sdc.sndidx != -1) {
                    var snd = wnd.resources.GetSoundFile(sdc.sndidx);
                    if(snd != null)
                        snd.Stop();
                }
            }
        }
        /// <summary>
        /// One handler shared by several check boxes. It expands the section that belongs to the
        /// sender, so the options for a feature just switched on become visible. A sender not in
        /// the chain does nothing.
        /// </summary>
        private void ChxBtnToggle_Checked(object sender, RoutedEventArgs e) {
            if(sender == chxBtnRenBck)
                expBtnBackground.IsExpanded = true;
            else if(sender == chxBtnToggle)
                expBtnToggle.IsExpanded = true;
            else if(sender == chxBtnRenBor)
                expBtnBorder.IsExpanded = true;
            else if(sender == chxBtnRenTxt)
                expBtnCaption.IsExpanded = true;
            else if(sender == chxVbxRenBck)
                expVbxBackground.IsExpanded = true;
            else if(sender == chxVbxRenBor)
                expVbxBorder.IsExpanded = true;
            else if(sender == chxVbxRenMas)
                expVbxMask.IsExpanded = true;
        }
        /// <summary>
        /// Pattern for every layout handler. In multi mode, UpdateControlParameter sends just this
        /// field to each selected control and UpdateControl returns. In single mode,
        /// UpdateControlParameter does nothing and UpdateControl writes the whole control. The
        /// `loaded` check keeps both from running during loading.
        /// </summary>
        private void NudX_SelectedNumberChanged(object sender, RoutedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("x", (float)nudX.Number);
                UpdateControl();
            }
        }

        private void NudY_SelectedNumberChanged(object sender, RoutedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("y", (float)nudY.Number);
                UpdateControl();
            }
        }

        private void NudW_SelectedNumberChanged(object sender, RoutedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("w", (float)nudW.Number);
                UpdateControl();
            }
        }

        private void NudH_SelectedNumberChanged(object sender, RoutedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("h", (float)nudH.Number);
                UpdateControl();
            }
        }

        /// <summary>
        /// Builds the full VEC4 from both margin editors, so the horizontal and vertical pairs are
        /// sent together in the same x, y, z, w order that GetControlValues uses.
        /// </summary>
        private void VecMH_SelectedNumberChanged(object sender, RoutedEventArgs e) {
            if(loaded) {
                CA3DCLR.CA3D_VEC4 mO = new CA3DCLR.CA3D_VEC4();
                mO.x = (float)vecMH.X;
                mO.y = (float)vecMH.Y;
                mO.z = (float)vecMV.X;
                mO.w = (float)vecMV.Y;
                UpdateControlParameter("margin", mO);
                UpdateControl();
            }
        }

        /// <summary>
        /// The rotation center is sent as a VEC2 built from the editor's X and Y.
        /// </summary>
        private void VecRotCen_SelectedNumberChanged(object sender, RoutedEventArgs e) {
            if(loaded) {
                CA3DCLR.CA3D_VEC2 v = new CA3DCLR.CA3D_VEC2();
                v.x = (float)vecRotCen.X;
                v.y = (float)vecRotCen.Y;
                UpdateControlParameter("center", v);
                UpdateControl();
            }
        }

        private void NudDegree_SelectedNumberChanged(object sender, RoutedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("degree", (float)nudDegree.Number);
                UpdateControl();
            }
        }

        private void NudTagval_SelectedNumberChanged(object sender, RoutedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("tagval", (float)nudTagval.Number);
                UpdateControl();
            }
        }

        /// <summary>
        /// Sends true for index 0 and false for any other index, matching the rule in
        /// SetControlValues.
        /// </summary>
        private void CbxEnable_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("enable", (cbxEnable.SelectedIndex == 0 ? 0 : 1) == 0);
                UpdateControl();
            }
        }

        private void CbxVisible_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("visible", (cbxVisible.SelectedIndex == 0 ? 0 : 1) == 0);
                UpdateControl();
            }
        }

        private void CbxVisStatus_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("vstatus", cbxVisStatus.SelectedIndex);
                UpdateControl();
            }
        }

        /// <summary>
        /// Sends the list position itself as the alignment value, the same number GetControlValues
        /// stores.
        /// </summary>
        private void CbxAlignment_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("alignm", cbxAlignment.SelectedIndex);
                UpdateControl();
            }
        }

        private void CbxLHand_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("lhand", (cbxLHand.SelectedIndex == 0 ? 0 : 1) == 0);
                UpdateControl();
            }
        }

        private void CbxLock_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("lock", (cbxLock.SelectedIndex == 0 ? 0 : 1) == 0);
                UpdateControl();
            }
        }

        private void CbxEffect_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("effect", (cbxEffect.SelectedIndex == 0 ? 0 : 1) == 0);
                UpdateControl();
            }
        }

        private void CbxFlipV_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("flipv", (cbxFlipV.SelectedIndex == 0 ? 0 : 1) == 0);
                UpdateControl();
            }
        }

        private void CbxFlipH_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("fliph", (cbxFlipH.SelectedIndex == 0 ? 0 : 1) == 0);
                UpdateControl();
            }
        }

        /// <summary>
        /// The xp group uses the opposite rule to enable and visible: index 1 means true.
        /// </summary>
        private void CbxXP_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("xp", cbxXP.SelectedIndex == 1);
                UpdateControl();
            }
        }

        private void CbxYP_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("yp", cbxYP.SelectedIndex == 1);
                UpdateControl();
            }
        }

        private void CbxWP_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("wp", cbxWP.SelectedIndex == 1);
                UpdateControl();
            }
        }

        private void CbxHP_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("hp", cbxHP.SelectedIndex == 1);
                UpdateControl();
            }
        }

        private void CbxMHP_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("mhp", cbxMHP.SelectedIndex == 1);
                UpdateControl();
            }
        }

        private void CbxMVP_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(loaded) {
                UpdateControlParameter("mvp", cbxMVP.SelectedIndex == 1);
                UpdateControl();
            }
        }

        /// <summary>
        /// Relies on UpdateControl's `loaded` check, so text set by SetTextBoxValues during loading
        /// writes nothing.
        /// </summary>
        private void TbxTbxText_TextChanged(object sender, TextChangedEventArgs e) {
            UpdateControl();
        }

        /// <summary>
        /// No `loaded` check; UpdateControl applies it.
        /// </summary>
        private void CbxSndType_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            UpdateControl();
        }

        /// <summary>
        /// No `loaded` check; UpdateControl applies it and then writes mmacti from the new
        /// selection.
        /// </summary>
        private void CbxCtrMMActi_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            UpdateControl();
        }

        /// <summary>
        /// Choosing index 1 after loading makes the bar square. If the stored inmargin is 0, width
        /// is first set to 50 and margin to 15. Height is then set to the width. For example,
        /// inmargin 0 and W 200 give W 50, margin 15 and H 50, while inmargin 5 and W 80 give H 80.
        /// `loaded` is cleared so these boxes' own handlers skip, and UpdateControl then writes
        /// everything once.
        /// </summary>
        private void CbxPgbPrType_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(loaded && cbxPgbPrType.SelectedIndex == 1) {
                loaded = false;
                if(pgb.inmargin == 0) {
                    nudW.Number = 50.0;
                    nudPgbMargin.Number = 15.0;
                }
                nudH.Number = nudW.Number;
                loaded = true;
            }
            UpdateControl();
        }

        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e) {

        }

        /// <summary>
        /// Appends the text of tbxLbxItemName, creating the working list first if the control had
        /// none. Empty text is ignored. After UpdateControl stores the list, the ListBox is rebound
        /// and the input is cleared and focused for the next entry.
        /// </summary>
        void AddItemToListBoxControl() {
            if(lbxitms == null)
                lbxitms = new List<string>();
            if(!string.IsNullOrEmpty(tbxLbxItemName.Text)) {
                lbxitms.Add(tbxLbxItemName.Text);
                UpdateControl();
                // refresh items
                lbxLbxItemss.ItemsSource = null;
                // Reassigning after null makes the ListBox rebuild its items. A List<string>
                // raises no change notifications, and setting the same instance again would not
                // count as a change.
                lbxLbxItemss.ItemsSource = lbxitms;
                // Clearing the box and returning focus lets the next item be typed and added with
                // Return straight away.
                tbxLbxItemName.Text = "";
                tbxLbxItemName.Focus();
            }
        }

        /// <summary>
        /// Same steps as AddItemToListBoxControl, applied to the combo-box working list and its
        /// editors.
        /// </summary>
        void AddItemToComboBoxControl() {
            if(cbxitms == null)
                cbxitms = new List<string>();
            if(!string.IsNullOrEmpty(tbxCbxItemName.Text)) {
                cbxitms.Add(tbxCbxItemName.Text);
                UpdateControl();
                // refresh items
                lbxCbxItemss.ItemsSource = null;
                lbxCbxItemss.ItemsSource = cbxitms;
                tbxCbxItemName.Text = "";
                tbxCbxItemName.Focus();
            }
        }

        /// <summary>
        /// Copying the selected item into the name box gives the Edit button the text to change.
        /// </summary>
        private void LbxLbxItemss_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(lbxLbxItemss.SelectedItem != null)
                tbxLbxItemName.Text = lbxLbxItemss.SelectedItem.ToString();
        }

        private void BtnLbxItemAdd_Click(object sender, RoutedEventArgs e) {
            AddItemToListBoxControl();
        }

        private void BtnLbxItemEdit_Click(object sender, RoutedEventArgs e) {
            if(lbxLbxItemss.SelectedItem != null) {
                if(!string.IsNullOrEmpty(tbxLbxItemName.Text)) {
                    // Replaces the entry at the selected position; empty text leaves the list
                    // unchanged. The position matches lbxitms because that list is the bound
                    // ItemsSource.
                    lbxitms[lbxLbxItemss.SelectedIndex] = tbxLbxItemName.Text;
                    UpdateControl();
                    // refresh items
                    lbxLbxItemss.ItemsSource = null;
                    lbxLbxItemss.ItemsSource = lbxitms;
                }
            }
        }

        private void BtnLbxItemDelete_Click(object sender, RoutedEventArgs e) {
            if(lbxLbxItemss.SelectedItem != null) {
                // Removes the selected entry from the working list, then writes the shorter list
                // back through UpdateControl.
                lbxitms.RemoveAt(lbxLbxItemss.SelectedIndex);
                UpdateControl();
                // refresh items
                lbxLbxItemss.ItemsSource = null;
                lbxLbxItemss.ItemsSource = lbxitms;
            }
        }

        /// <summary>
        /// Return adds the typed item. PreviewKeyDown is a tunneling event, so it runs before the
        /// TextBox handles the key.
        /// </summary>
        private void TbxLbxItemName_PreviewKeyDown(object sender, KeyEventArgs e) {
            if(e.Key == Key.Return)
                AddItemToListBoxControl();
        }

        /// <summary>
        /// Copies the selected combo item into its name box for editing.
        /// </summary>
        private void LbxCbxItemss_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(lbxCbxItemss.SelectedItem != null)
                tbxCbxItemName.Text = lbxCbxItemss.SelectedItem.ToString();
        }

        private void TbxCbxItemName_PreviewKeyDown(object sender, KeyEventArgs e) {
            if(e.Key == Key.Return)
                AddItemToComboBoxControl();
        }

        private void BtnCbxItemAdd_Click(object sender, RoutedEventArgs e) {
            AddItemToComboBoxControl();
        }

        /// <summary>
        /// Replaces the selected combo item, with the same empty-text rule as the list-box editor.
        /// </summary>
        private void BtnCbxItemEdit_Click(object sender, RoutedEventArgs e) {
            if(lbxCbxItemss.SelectedItem != null) {
                if(!string.IsNullOrEmpty(tbxCbxItemName.Text)) {
                    cbxitms[lbxCbxItemss.SelectedIndex] = tbxCbxItemName.Text;
                    UpdateControl();
                    // refresh items
                    lbxCbxItemss.ItemsSource = null;
                    lbxCbxItemss.ItemsSource = cbxitms;
                }
            }
        }

        /// <summary>
        /// Removes the selected combo item and writes the list back.
        /// </summary>
        private void BtnCbxItemDelete_Click(object sender, RoutedEventArgs e) {
            if(lbxCbxItemss.SelectedItem != null) {
                cbxitms.RemoveAt(lbxCbxItemss.SelectedIndex);
                UpdateControl();
                // refresh items
                lbxCbxItemss.ItemsSource = null;
                lbxCbxItemss.ItemsSource = cbxitms;
            }
        }

        /// <summary>
        /// Passes the model's Index and SceneIndex to the engine's VideoCtrlPlayPause_CA3D with
        /// true; the stop button passes false.
        /// </summary>
        private void BtnVdoPlay_Click(object sender, RoutedEventArgs e) {
            MainWindow.EVNEBEX.VideoCtrlPlayPause_CA3D(control.Index, control.SceneIndex, true);
        }

        private void BtnVdoStop_Click(object sender, RoutedEventArgs e) {
            MainWindow.EVNEBEX.VideoCtrlPlayPause_CA3D(control.Index, control.SceneIndex, false);
        }

        /// <summary>
        /// Page navigation is delegated to the main window; this panel keeps no paging state.
        /// </summary>
        private void BtnPagingPrev_Click(object sender, RoutedEventArgs e) {
            App.MainWin.PreviousPropertiesPaging();
        }

        private void BtnPagingNext_Click(object sender, RoutedEventArgs e) {
            App.MainWin.NextPropertiesPaging();
        }
    }
}
