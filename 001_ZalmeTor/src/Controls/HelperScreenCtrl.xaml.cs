/*
 * A property panel for editing one helper asset at a time, either a 2D timer or a 2D animation.
 * SetHelperObject fetches the asset's native object and copies its fields into the controls. While
 * it does so, the Editing flag makes Update ignore the change events the controls raise. After
 * loading, each user edit calls Update, which rebuilds the native object from the controls, stores
 * it in the model asset and notifies the main window. Choosing an animation type reshapes the grid
 * rows and labels to suit that type.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;

using ZalmeTor.Model;
using ZalmeTor.Source;

namespace ZalmeTor.Controls
{
    public partial class HelperScreenCtrl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Used to map stored indices to assets for the pickers and to announce committed changes.
        /// </summary>
        MainWindow               wnd;

        /// <summary>
        /// Native objects for the loaded asset. They are read into the controls on load,
        /// overwritten from the controls by Update, and then handed back to the model asset.
        /// </summary>
        CA3DCLR.CA3D_TIMER2D    timobj;
        CA3DCLR.CA3D_ANIMATE2D  aniobj;

        /// <summary>
        /// Model assets from the last SetHelperObject call. Only the one matching type is assigned.
        /// </summary>
        Model.Timer2D           timer;
        Model.Animate2D         animate;

        /// <summary>
        /// Chooses which branch Update and the rename handler take. Other asset types match neither
        /// branch, so edits do nothing.
        /// </summary>
        ResourceType            type;

        public HelperScreenCtrl(MainWindow mw)
        {
            InitializeComponent();
            wnd = mw;

            // Both combo boxes are filled from enums. Update unboxes their SelectedValue as int,
            // and SetAnimTypeControls casts it to Animate2DType.
            cbxTimeFormat  .ItemsSource = Utils.EnumToList<TimeFormat>();
            cbxAniAniTyp   .ItemsSource = Utils.EnumToList<Animate2DType>();
        }

        /// <summary>
        /// Returns this so the caller can chain the call, for example when handing the control to
        /// the main window.
        /// </summary>
        public HelperScreenCtrl SetHelperObject(Model.Asset hobj)
        {
            // Raised before any control is filled, so the change events that filling triggers
            // return from Update without writing half-loaded values back.
            Editing = true;
            type  = hobj.AssetType;

            // Both expanders are hidden first so that only the one matching the asset shows. An
            // asset of another type leaves both hidden.
            expTimer.Visibility = Visibility.Hidden;
            expAnimate.Visibility = Visibility.Hidden;

            if (hobj.AssetType == ResourceType.Timer2D)
            {
                expTimer.Visibility = Visibility.Visible;
                timer = hobj as Timer2D;

                tbxName.Text = timer.Name;

                // The native object is read here and kept in a field so that Update can modify it
                // later and pass it to timer.Update.
                timobj = (CA3DCLR.CA3D_TIMER2D)timer.GetClass();

                // Fill Prop Items

                tbxHlpTagval.Text = timobj.tagval1;
                nudTimTimeru.Number = timobj.timeru;

                chxTimEnable.IsChecked = timobj.enable;
                chxTimOnceru.IsChecked = timobj.onceru;

                cbxTimeFormat.SelectedValue = (int)(timobj.format);

                // Stored indices are turned back into asset objects for the pickers. Update
                // reverses this through SelectedObject.Index.
                astTimAction.SelectedObject = wnd.resources.GetAction   (timobj.action);
                astTimString.SelectedObject = wnd.resources.GetGameString(timobj.@string);
            }
            else
            if (hobj.AssetType == ResourceType.Animate2D)
            {
                expAnimate.Visibility = Visibility.Visible;
                animate = hobj as Animate2D;

                tbxName.Text = animate.Name;

                aniobj = (CA3DCLR.CA3D_ANIMATE2D)animate.GetClass();

                tbxHlpTagval.Text = aniobj.tagval1;

                // Fill Prop Items

                cbxAniAniTyp.SelectedValue = (int)(aniobj.anityp);

                chxAniPlayAn.IsChecked = aniobj.playan;
                chxAniSAfter.IsChecked = aniobj.safter;
                chxAniReseta.IsChecked = aniobj.reseta;

                nudAniSpeedv.Number  = aniobj.speedv;
                nudAniDegree.Number  = aniobj.degree;
                nudAniMinVal.Number  = aniobj.minval;
                nudAniMaxVal.Number  = aniobj.maxval;

                vecAniAddVec.Vector3 = aniobj.addvec;
                vecAniLockVe.Vector3 = aniobj.lockve;

                astAniAction.SelectedObject = wnd.resources.GetAction(aniobj.action);
                astAniSActio.SelectedObject = wnd.resources.GetAction(aniobj.sactio);

                // Control references are stored as index, sub-index and type, and are resolved to
                // the matching control object.
                astAniContro.SelectedObject = wnd.resources.GetControlObject
                                              (aniobj.contro.index, aniobj.contro.sindex, (ControlType)aniobj.contro.type);

                astAniDestin.SelectedObject = wnd.resources.GetControlObject
                                              (aniobj.destin.index, aniobj.destin.sindex, (ControlType)aniobj.destin.type);

                // Runs while Editing is still true, so the degree reset and picker changes it
                // makes are not committed during loading.
                SetAnimTypeControls();
            }

            // Cleared so that later user edits reach Update.
            Editing = false;
            return this;
        }

        /// <summary>
        /// Guard checked by Update. It is set during loading and while
        /// CbxAniAniTyp_SelectionChanged reshapes the layout.
        /// </summary>
        bool Editing = false;

        private void BtnPagingPrev_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            App.MainWin.PreviousPropertiesPaging();
        }

        private void BtnPagingNext_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            App.MainWin.NextPropertiesPaging();
        }

        /// <summary>
        /// Unlike Update, this handler does not check Editing. Filling tbxName in SetHelperObject
        /// therefore calls RenameAsset with the asset's current name, and every keystroke renames
        /// the asset.
        /// </summary>
        private void TbxName_NameChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (type == ResourceType.Timer2D)
                    ReferenceChecker.RenameAsset(timer, tbxName.Text);
                else
                if (type == ResourceType.Animate2D)
                    ReferenceChecker.RenameAsset(animate, tbxName.Text);

            }
            catch (Exception ex)
            {
                // Exceptions are reported here instead of escaping the WPF event handler.
                ErrorHandler.Handle(ex, true);
            }
        }

        /// <summary>
        /// Every field of the current asset is rewritten from the controls, not just the one that
        /// changed, and then committed.
        /// </summary>
        private void Update()
        {
            try
            {
                if (Editing) return;

                if (type == ResourceType.Timer2D)
                {
                    timobj.tagval1 = tbxHlpTagval.Text;

                    // IsChecked is bool?, so comparing with true turns an unchecked or
                    // indeterminate box into false.
                    timobj.enable  = chxTimEnable.IsChecked == true;
                    timobj.onceru  = chxTimOnceru.IsChecked == true;
        
                    // A null selection cannot be unboxed to int. The exception is caught below and
                    // reported, and nothing is committed.
                    timobj.format  = (int) cbxTimeFormat.SelectedValue;
                    // The numeric box value is narrowed to float for the native field.
                    timobj.timeru  = (float)nudTimTimeru.Number;
        
                    timobj.action  = astTimAction.SelectedObject.Index;
                    timobj.@string = astTimString.SelectedObject.Index;

                    // The native object goes to the model first, then the window is told the asset
                    // changed.
                    timer.Update(timobj);
                    wnd.Update(timer, true);
                }
                else
                if (type == ResourceType.Animate2D)
                {
                    // The as casts yield null when a picker is empty or holds anything other than
                    // a Model.ControlGame. In that case the reference is reset below.
                    Model.ControlGame smod = astAniContro.SelectedObject as Model.ControlGame;
                    Model.ControlGame dmod = astAniDestin.SelectedObject as Model.ControlGame;
       
                    aniobj.tagval1 = tbxHlpTagval.Text;
                    aniobj.anityp  = (int)cbxAniAniTyp.SelectedValue;

                    aniobj.playan  = chxAniPlayAn.IsChecked == true;
                    aniobj.safter  = chxAniSAfter.IsChecked == true;
                    aniobj.reseta  = chxAniReseta.IsChecked == true;
                                   
                    aniobj.speedv  = (float)nudAniSpeedv.Number;
                    aniobj.degree  = (float)nudAniDegree.Number;
                    aniobj.minval  = (float)nudAniMinVal.Number;
                    aniobj.maxval  = (float)nudAniMaxVal.Number;
        
                    aniobj.addvec  = vecAniAddVec.Vector3;
                    aniobj.lockve  = vecAniLockVe.Vector3;

                    aniobj.action  = astAniAction.SelectedObject.Index;
                    aniobj.sactio  = astAniSActio.SelectedObject.Index;
                    
                    // The reference is rebuilt from the chosen control's index, type and scene
                    // index. With no control chosen, a default-constructed reference clears the
                    // link.
                    if (smod != null)
                        aniobj.contro = new CA3DCLR.CA3D_CTRLINDEX(smod.Index, (int)smod.Type, 0, -1, smod.SceneIndex);
                    else
                        aniobj.contro = new CA3DCLR.CA3D_CTRLINDEX();

                    if (dmod != null)
                        aniobj.destin = new CA3DCLR.CA3D_CTRLINDEX(dmod.Index, (int)dmod.Type, 0, -1, dmod.SceneIndex);
                    else
                        aniobj.destin = new CA3DCLR.CA3D_CTRLINDEX();

                    animate.Update(aniobj);
                    wnd.Update(animate, true);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, true);
            }
        }

        /// <summary>
        /// Each of these handlers commits the whole asset through Update.
        /// </summary>
        private void ChxTimEnable_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Update();
        }

        private void NudTimTimeru_SelectedNumberChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            Update();
        }

        private void AstTimAction_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Update();
        }

        private void CbxTimeFormat_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Update();
        }

        private void VecAniAddVec_SelectedNumberChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// All fifteen rows are first reset to 22 px, then the rows unused by the selected type are
        /// collapsed to height 0. For example, Destination hides rows 5 to 9 and 11, while None
        /// leaves all fifteen rows visible. Shared labels are retitled for the type.
        /// </summary>
        private void SetAnimTypeControls()
        {
            row0.Height = new System.Windows.GridLength(22.0);
            row1.Height = new System.Windows.GridLength(22.0);
            row2.Height = new System.Windows.GridLength(22.0);
            row3.Height = new System.Windows.GridLength(22.0);
            row4.Height = new System.Windows.GridLength(22.0);
            row5.Height = new System.Windows.GridLength(22.0);
            row6.Height = new System.Windows.GridLength(22.0);
            row7.Height = new System.Windows.GridLength(22.0);
            row8.Height = new System.Windows.GridLength(22.0);
            row9.Height = new System.Windows.GridLength(22.0);
            row10.Height = new System.Windows.GridLength(22.0);
            row11.Height = new System.Windows.GridLength(22.0);
            row12.Height = new System.Windows.GridLength(22.0);
            row13.Height = new System.Windows.GridLength(22.0);
            row14.Height = new System.Windows.GridLength(22.0);

            // SelectedValue must be non-null here, because unboxing null into the enum throws.
            switch ((Animate2DType)cbxAniAniTyp.SelectedValue)
            {
                case Animate2DType.None            :
                    break;
                case Animate2DType.Destination     :
                    tbkAniSpe.Text = "Speed : ";
                    tbkAniCon.Text = "Control : ";
                    // Every type except None resets degree to 0. The reset is stored by the Update
                    // call that follows a user's type change.
                    nudAniDegree.Number = 0.0;
                    if (astAniContro.AssetsType != ResourceType.Control) 
                        astAniContro.AssetsType = ResourceType.Control;
                    row5.Height  = new System.Windows.GridLength(0);
                    row6.Height  = new System.Windows.GridLength(0);
                    row7.Height  = new System.Windows.GridLength(0);
                    row8.Height  = new System.Windows.GridLength(0);
                    row9.Height  = new System.Windows.GridLength(0);
                    row11.Height = new System.Windows.GridLength(0);
                    break;
                case Animate2DType.InfinitScale    :
                    tbkAniSpe.Text = "Speed : ";
                    tbkAniMin.Text = "Min Size : ";
                    tbkAniMax.Text = "Max Size : ";
                    tbkAniCon.Text = "Control : ";
                    nudAniDegree.Number = 0.0;
                    if (astAniContro.AssetsType != ResourceType.Control)
                        astAniContro.AssetsType = ResourceType.Control;

                    row5.Height  = new System.Windows.GridLength(0);
                    row8.Height  = new System.Windows.GridLength(0);
                    row9.Height  = new System.Windows.GridLength(0);
                    row10.Height = new System.Windows.GridLength(0);
                    row11.Height = new System.Windows.GridLength(0);
                    row13.Height = new System.Windows.GridLength(0);
                    break;
                case Animate2DType.Scale           :
                    tbkAniSpe.Text = "Speed : ";
                    tbkAniMax.Text = "Max Size : ";
                    tbkAniCon.Text = "Control : ";
                    nudAniDegree.Number = 0.0;
                    if (astAniContro.AssetsType != ResourceType.Control)
                        astAniContro.AssetsType = ResourceType.Control;

                    row5.Height  = new System.Windows.GridLength(0);
                    row6.Height  = new System.Windows.GridLength(0);
                    row8.Height  = new System.Windows.GridLength(0);
                    row9.Height  = new System.Windows.GridLength(0);
                    row11.Height = new System.Windows.GridLength(0);
                    row13.Height = new System.Windows.GridLength(0);
                    break;
                case Animate2DType.Sprite          :
                    // The sprite type reuses the speed, min and max boxes under time and
                    // frame-count labels.
                    tbkAniSpe.Text = "Time : ";
                    tbkAniMin.Text = "Frame Hor Count : ";
                    tbkAniMax.Text = "Frame Ver Count  : ";
                    tbkAniCon.Text = "Image : ";
                    nudAniDegree.Number = 0.0;
                    // Sprite mode switches the control picker to image assets, and the other types
                    // switch it back to controls.
                    if (astAniContro.AssetsType != ResourceType.Image)
                        astAniContro.AssetsType = ResourceType.Image;

                    row5.Height  = new System.Windows.GridLength(0);
                    row8.Height  = new System.Windows.GridLength(0);
                    row9.Height  = new System.Windows.GridLength(0);
                    row11.Height = new System.Windows.GridLength(0);
                    row13.Height = new System.Windows.GridLength(0);
                    break;
            }
        }

        /// <summary>
        /// Reacts only to user changes, since Editing is true during loading. Editing is set while
        /// the layout is reshaped so that the degree reset does not trigger a nested Update. A
        /// single Update then stores the new type together with the reset values.
        /// </summary>
        private void CbxAniAniTyp_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (Editing == false)
            {
                // Returns early while the selection is empty, because SetAnimTypeControls cannot
                // cast a null value.
                if (cbxAniAniTyp.SelectedValue == null) return;

                Editing = true;
                SetAnimTypeControls();
                Editing = false;

                Update();
            }
        }

        /// <summary>
        /// Tag edits are committed straight away. Filling tbxHlpTagval during loading is ignored
        /// because Editing is set.
        /// </summary>
        private void TbxHlpTagval_TextChanged(object sender, TextChangedEventArgs e)
        {
            Update();
        }

        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
