/*
 * Event handlers of the object property editor. Nearly every checkbox, combo box, vector and
 * number control passes its change to UpdateObject. Some handlers first change the layout.
 * SetControllerCheckShape and SetLightType set grid row heights to 0 to hide fields the chosen
 * controller or light type does not use, and they relabel shared rows. When several objects are
 * edited at once (multiple), some handlers call UpdateObjectParameter with a field name instead of
 * UpdateObject. The Editing and Changing flags are raised while code writes into controls, so the
 * handlers that check them skip the change events those writes cause.
 */
using ZalmeTor.Model;
using ZalmeTor.Source;
using ZalmeTor.UserControls;
using CA3DCLR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Media.Imaging;
using Newtonsoft.Json;
using System.ComponentModel;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Editor of objects properties
    /// </summary>
    public partial class ObjectCtrl : UserControl
    {
        #region Functions
        /// <summary>
        /// Set Controller check shape
        /// </summary>
        private void SetControllerCheckShape()
        {
            // Every row is first reset to its visible height and every label to its default, so
            // the switch below only has to hide rows. Without this reset, rows hidden for an
            // earlier controller type would stay hidden after switching.
            rowConDir.Height = new GridLength(22);
            rowConSha.Height = new GridLength(22);
            rowConRad.Height = new GridLength(22);
            rowConHei.Height = new GridLength(22);
            rowConMin.Height = new GridLength(22);
            rowConMax.Height = new GridLength(22);
            rowConCom.Height = new GridLength(22);
            rowConRot.Height = new GridLength(22);
            rowConSAc.Height = new GridLength(22);
            // rowConObj is the only row restored to Auto instead of a fixed 22, so it takes the
            // height of its content.
            rowConObj.Height = new GridLength(0, GridUnitType.Auto);
            rowConSOb.Height = new GridLength(22);
            tbkConDisRad.Text = "Radius : ";
            tbkConHeight.Text = "Height : ";
            tbkConMinVec.Text = "Min : ";
            tbkConMaxVec.Text = "Max : ";
            // SelectedValue is unboxed straight to ControllerType, so this must only run while the
            // combo has a selection. Types not listed in the switch keep every row visible with
            // default labels.
            switch ((ControllerType)cbxConCheTyp.SelectedValue)
            {
                // Circles and the sphere keep the Shape, Radius, Min and Object rows, with Min
                // relabeled as the position. For example, Sphere shows Shape, Radius, Position and
                // the auto-sized object row.
                case ControllerType.CircleX:
                case ControllerType.CircleY:
                case ControllerType.CircleZ:
                case ControllerType.Sphere:
                    rowConDir.Height = new GridLength(0);
                    rowConHei.Height = new GridLength(0);
                    rowConMax.Height = new GridLength(0);
                    rowConCom.Height = new GridLength(0);
                    rowConRot.Height = new GridLength(0);
                    rowConSAc.Height = new GridLength(0);
                    rowConSOb.Height = new GridLength(0);
                    tbkConMinVec.Text = "Position : ";
                    break;
                // Cylinder is the sphere layout plus the Height row.
                case ControllerType.Cylinder:
                    rowConDir.Height = new GridLength(0);
                    rowConMax.Height = new GridLength(0);
                    rowConCom.Height = new GridLength(0);
                    rowConRot.Height = new GridLength(0);
                    rowConSAc.Height = new GridLength(0);
                    rowConSOb.Height = new GridLength(0);
                    tbkConMinVec.Text = "Position : ";
                    break;
                // Rectangles and the box keep the Min and Max vectors under their default labels
                // and hide radius and height. The visible rows are Shape, Min, Max and Object.
                case ControllerType.RectangleX:
                case ControllerType.RectangleY:
                case ControllerType.RectangleZ:
                case ControllerType.Box:
                    rowConDir.Height = new GridLength(0);
                    rowConRad.Height = new GridLength(0);
                    rowConHei.Height = new GridLength(0);
                    rowConCom.Height = new GridLength(0);
                    rowConRot.Height = new GridLength(0);
                    rowConSAc.Height = new GridLength(0);
                    rowConSOb.Height = new GridLength(0);
                    break;
                // Rotation reuses the radius row as an angle and keeps the Shape, Com, Rot and
                // Object rows.
                case ControllerType.Rotation:
                    rowConDir.Height = new GridLength(0);
                    rowConHei.Height = new GridLength(0);
                    rowConMin.Height = new GridLength(0);
                    rowConMax.Height = new GridLength(0);
                    rowConSAc.Height = new GridLength(0);
                    rowConSOb.Height = new GridLength(0);
                    tbkConDisRad.Text = "Angle : ";
                    break;
                // The three Cross cases differ only in the label given to the radius row (X, Y or
                // Z). Each keeps the Dir, Shape, Radius and Object rows.
                case ControllerType.Cross_X:
                    rowConHei.Height = new GridLength(0);
                    rowConCom.Height = new GridLength(0);
                    rowConRot.Height = new GridLength(0);
                    rowConMin.Height = new GridLength(0);
                    rowConMax.Height = new GridLength(0);
                    rowConSAc.Height = new GridLength(0);
                    rowConSOb.Height = new GridLength(0);
                    tbkConDisRad.Text = "X : ";
                    break;
                case ControllerType.Cross_Y:
                    rowConHei.Height = new GridLength(0);
                    rowConCom.Height = new GridLength(0);
                    rowConRot.Height = new GridLength(0);
                    rowConMin.Height = new GridLength(0);
                    rowConMax.Height = new GridLength(0);
                    rowConSAc.Height = new GridLength(0);
                    rowConSOb.Height = new GridLength(0);
                    tbkConDisRad.Text = "Y : ";
                    break;
                case ControllerType.Cross_Z:
                    rowConHei.Height = new GridLength(0);
                    rowConCom.Height = new GridLength(0);
                    rowConRot.Height = new GridLength(0);
                    rowConMin.Height = new GridLength(0);
                    rowConMax.Height = new GridLength(0);
                    rowConSAc.Height = new GridLength(0);
                    rowConSOb.Height = new GridLength(0);
                    tbkConDisRad.Text = "Z : ";
                    break;
                // CrossFromLine uses Min and Max as two points, relabeled Position 1 and 2. It
                // also keeps the Dir, Shape, SAc and Object rows.
                case ControllerType.CrossFromLine:
                    rowConRad.Height = new GridLength(0);
                    rowConHei.Height = new GridLength(0);
                    rowConCom.Height = new GridLength(0);
                    rowConRot.Height = new GridLength(0);
                    rowConSOb.Height = new GridLength(0);
                    tbkConMinVec.Text = "Position 1 : ";
                    tbkConMaxVec.Text = "Position 2 : ";
                    break;
                // The collision types show only the Shape, Object and SOb rows.
                case ControllerType.CollisionCircle:
                case ControllerType.CollisionSphere:
                    rowConDir.Height = new GridLength(0);
                    rowConRad.Height = new GridLength(0);
                    rowConHei.Height = new GridLength(0);
                    rowConCom.Height = new GridLength(0);
                    rowConRot.Height = new GridLength(0);
                    rowConMin.Height = new GridLength(0);
                    rowConMax.Height = new GridLength(0);
                    rowConSAc.Height = new GridLength(0);
                    break;
                // Comparison collapses the object row, overriding the Auto height set above. It
                // shows two values through the relabeled radius and height rows, plus the Com,
                // Shape, SAc and SOb rows.
                case ControllerType.Comparison:
                    rowConDir.Height = new GridLength(0);
                    rowConRot.Height = new GridLength(0);
                    rowConMin.Height = new GridLength(0);
                    rowConMax.Height = new GridLength(0);
                    rowConObj.Height = new GridLength(0);
                    tbkConDisRad.Text = "Value 1 : ";
                    tbkConHeight.Text = "Value 2 : ";
                    break;
                // CheckBetween is the Comparison layout with the Com row also hidden.
                case ControllerType.CheckBetween:
                    rowConDir.Height = new GridLength(0);
                    rowConRot.Height = new GridLength(0);
                    rowConMin.Height = new GridLength(0);
                    rowConMax.Height = new GridLength(0);
                    rowConObj.Height = new GridLength(0);
                    rowConCom.Height = new GridLength(0);
                    tbkConDisRad.Text = "Value 1 : ";
                    tbkConHeight.Text = "Value 2 : ";
                    break;
                // The 2D cross types hide even the Shape row and leave only Dir and Object
                // visible.
                case ControllerType.Cross_X2D:
                case ControllerType.Cross_Z2D:
                    rowConSha.Height = new GridLength(0);
                    rowConHei.Height = new GridLength(0);
                    rowConCom.Height = new GridLength(0);
                    rowConRot.Height = new GridLength(0);
                    rowConMin.Height = new GridLength(0);
                    rowConMax.Height = new GridLength(0);
                    rowConSAc.Height = new GridLength(0);
                    rowConSOb.Height = new GridLength(0);
                    rowConRad.Height = new GridLength(0);
                    break;
                // The 2D line cross types are the same as the 2D cross types but keep the Height
                // row.
                case ControllerType.Cross_XLine2D:
                case ControllerType.Cross_ZLine2D:
                    rowConSha.Height = new GridLength(0);
                    rowConCom.Height = new GridLength(0);
                    rowConRot.Height = new GridLength(0);
                    rowConMin.Height = new GridLength(0);
                    rowConMax.Height = new GridLength(0);
                    rowConSAc.Height = new GridLength(0);
                    rowConSOb.Height = new GridLength(0);
                    rowConRad.Height = new GridLength(0);
                    break;
            }
        }
        #endregion
        #region Events

        /// <summary>
        /// The handlers from here down that only call UpdateObject write each edit to the object as
        /// soon as it is made.
        /// </summary>
        private void ChxAurUseDeC_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxAurFolCam_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxSbxAutPly_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxSbxLopPly_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxPSYRepeat_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxPSYRotate_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxPSYResist_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxBilUseMat_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxBilUseAni_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxElfUpdRot_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxElfUpdScl_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxAniPlayAn_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxAniSAfter_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxAniReseta_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxConEnable_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxConDirect_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxTimEnable_Click(object sender, RoutedEventArgs e)
        {
            // The timer's enable state is copied into the general enable checkbox before the
            // update, so both show the same value. Setting IsChecked in code does not raise Click,
            // so ChxObjEnable_Click does not run here.
            chxObjEnable.IsChecked = chxTimEnable.IsChecked;
            UpdateObject();
        }

        private void ChxTimOnceru_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void CbxPSYColRes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateObject();
        }

        private void CbxConCompar_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateObject();
        }

        private void CbxConRotAxi_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateObject();
        }

        private void CbxAreActTyp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateObject();
        }

        private void CbxLigTypeli_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The change is ignored until the control has loaded and whenever the selection is
            // cleared. This matters because SelectedValue is unboxed to LightType.
            if (IsLoaded)
            {
                if (cbxLigTypeli.SelectedValue != null)
                {
                    SetLightType((LightType)cbxLigTypeli.SelectedValue);
                    UpdateObject();
                }
            }
        }

        /// <summary>
        /// Set light type
        /// </summary>
        /// <param name="type"></param>
        private void SetLightType(LightType type)
        {
            // Directional shows only the target row, Point shows only the radius row, and Spot
            // shows rowLigICu, rowLigOCu and the target row. Any other LightType leaves the row
            // heights as they were.
            switch (type)
            {
                case LightType.Directional:
                    rowLigRad.Height = new GridLength(0);
                    rowLigICu.Height = new GridLength(0);
                    rowLigOCu.Height = new GridLength(0);
                    rowLigTar.Height = new GridLength(22);
                    break;
                case LightType.Point:
                    rowLigRad.Height = new GridLength(22);
                    rowLigICu.Height = new GridLength(0);
                    rowLigOCu.Height = new GridLength(0);
                    rowLigTar.Height = new GridLength(0);
                    break;
                case LightType.Spot:
                    rowLigRad.Height = new GridLength(0);
                    rowLigICu.Height = new GridLength(22);
                    rowLigOCu.Height = new GridLength(22);
                    rowLigTar.Height = new GridLength(22);
                    break;
            }
        }

        /* VECTORS */
        private void VecPSYVeloci_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void VecPSYGravit_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void VecPSYWindDi_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void VecPSYPlnPos_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void VecPSYPlnNor_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void VecCamTarVec_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void VecAniAddVec_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void VecAniLockVe_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void VecConMinVec_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void VecConMaxVec_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void VecLigAddVec_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void VecLigTarget_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void VecLigRotati_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxAmePlayAn_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void CbxAmeAnimat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Editing is raised around the writes below so that setting nudAmeSpeeda.Number does
            // not make NudAmeSpeeda_SelectedNumberChanged send the speed back to the engine.
            if (cbxAmeAnimat.SelectedItem != null)
            {
                Editing = true;
                CA3D_ANIMATION anim = cbxAmeAnimat.SelectedItem as CA3D_ANIMATION;
                TimeSpan span = TimeSpan.FromMilliseconds(anim.durati);
                // durati is read as milliseconds and shown as minutes:seconds:milliseconds. For
                // example, 83456 gives TotalMinutes 1.39, which truncates to 1, then 23 seconds
                // and 456 ms, so the text is "01:23:456".
                tbkAmeDurati.Text = string.Format("{0:D2}:{1:D2}:{2:D3}", (int)span.TotalMinutes, span.Seconds, span.Milliseconds);
                // The speed box shows ticsec divided by 1000, so a ticsec of 4800 is shown as 4.8.
                nudAmeSpeeda.Number = anim.ticsec * 0.001;
                (obj as Model.AnimateMesh).SetCurrentAnimation(anim.indexa);
                // The timeline is redrawn after the current animation is switched on the mesh.
                UpdateTimeLine();
                Editing = false;
            }
        }

        private void AstAmeAction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateObject();
        }

        private void NudAmeSpeeda_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            // Skipped while Editing is set, so programmatic writes to the speed box from the
            // animation selection or the default-speed button are not applied a second time.
            if (!Editing)
            {
                if (cbxAmeAnimat.SelectedItem != null)
                {
                    Editing = true;
                    CA3D_ANIMATION anim = cbxAmeAnimat.SelectedItem as CA3D_ANIMATION;
                    (obj as Model.AnimateMesh).SetCurrentAnimationSpeed((float)nudAmeSpeeda.Number * 1000f, 1f);
                    // The engine receives the unrounded float value times 1000, while the
                    // animation record keeps it rounded to an int. For example, 4.8 is stored as
                    // ticsec 4800.
                    anim.ticsec = (int)Math.Round(nudAmeSpeeda.Number * 1000);
                    UpdateTimeLine();
                    Editing = false;
                }
            }
        }

        private void ChxAmeSAfter_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void BtnAmeDefSpe_Click(object sender, RoutedEventArgs e)
        {
            // Restores the animation's default rate (ticsde) in the engine, in the record and in
            // the speed box. For example, ticsde 3000 shows as 3. Editing stops the speed box
            // handler from sending the same value again.
            if (cbxAmeAnimat.SelectedItem != null)
            {
                Editing = true;
                CA3D_ANIMATION anim = cbxAmeAnimat.SelectedItem as CA3D_ANIMATION;
                (obj as Model.AnimateMesh).SetCurrentAnimationSpeed(anim.ticsde, 1f);
                anim.ticsec = anim.ticsde;
                nudAmeSpeeda.Number = anim.ticsde * 0.001f;
                UpdateTimeLine();
                Editing = false;
            }
        }

        private void CbxPhyFaType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each preset writes the linear and angular factor vectors, where per the case
            // comments 1 enables an axis and 0 disables it. Editing is held while both vectors are
            // written and cleared before the single UpdateObject at the end. An index outside 0 to
            // 4 leaves both vectors unchanged but still updates the object.
            if (!Editing)
            {
                Editing = true;
                switch (cbxPhyFaType.SelectedIndex)
                {
                    case 0: // Simple -> All axis enable
                        vecPhyLinear.Vector3 = new CA3D_VEC3(1, 1, 1);
                        vecPhyAngula.Vector3 = new CA3D_VEC3(1, 1, 1);
                        break;
                    case 1: // 2D Horizontal -> Y axis disable
                        vecPhyLinear.Vector3 = new CA3D_VEC3(1, 0, 1);
                        vecPhyAngula.Vector3 = new CA3D_VEC3(0, 0, 0);
                        break;
                    case 2: // 2D Vertical -> X axis disable
                        vecPhyLinear.Vector3 = new CA3D_VEC3(0, 1, 1);
                        vecPhyAngula.Vector3 = new CA3D_VEC3(0, 0, 0);
                        break;
                    case 3: // 2D Line -> Z axis disable
                        vecPhyLinear.Vector3 = new CA3D_VEC3(1, 1, 0);
                        vecPhyAngula.Vector3 = new CA3D_VEC3(0, 0, 0);
                        break;
                    case 4: // Platform -> All axis disable
                        vecPhyLinear.Vector3 = new CA3D_VEC3(0, 0, 0);
                        vecPhyAngula.Vector3 = new CA3D_VEC3(0, 0, 0);
                        break;
                }
                Editing = false;
                UpdateObject();
            }
        }

        /// <summary>
        /// Update object physix.lfacto[3] array
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VecPhyLinear_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            // With several objects selected, only the lfacto field inside physix is updated by
            // name, instead of the full UpdateObject write.
            if (multiple)
                UpdateObjectParameter("physix", vecPhyLinear.Vector3, "lfacto");
            else UpdateObject();
        }

        /// <summary>
        /// Update object physix.afacto[3] array
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VecPhyAngula_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            // Same pattern as the linear factors, but the multi-selection path updates the afacto
            // field inside physix.
            if (multiple)
                UpdateObjectParameter("physix", vecPhyAngula.Vector3, "afacto");
            else UpdateObject();
        }

        private void CbxAniMoAxis_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxConInShap_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void CbxConAcType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Set the collision ID for this scene
        /// </summary>
        private void SetCollisionID()
        {
            // The tag text is registered with the level of the object's scene. AddCollisionTag
            // returns the ID, which is shown next to the tag. In multi-selection, the tag text and
            // its ID are sent as two separate parameter updates.
            Model.Level lvl = wnd.resources.GetLevel(obj.SceneIndex);
            CollisionID = lvl.AddCollisionTag(tbxObjGroTag.Text);
            tbxObjGTagID.Text = CollisionID.ToString();
            if (multiple)
            {
                UpdateObjectParameter("tagval", tbxObjGroTag.Text, null);
                UpdateObjectParameter("tagidv", CollisionID, null);
            }
            else UpdateObject();
        }



        private void CbxObjGroTag_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbxObjGroTag.SelectedItem != null)
            {
                // The combo item's content is lowercased and copied into the tag text box before
                // it is applied, so the lowercase form is what gets registered. The cast assumes
                // the combo's items are ComboBoxItem instances.
                tbxObjGroTag.Text = ((ComboBoxItem)cbxObjGroTag.SelectedItem).Content.ToString().ToLower();
                SetCollisionID();
            }
        }

        private void BtnSetCollisionID_Click(object sender, RoutedEventArgs e)
        {
            SetCollisionID();
        }

        private void CbxAniAniTyp_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marking the mouse-down as handled keeps the combo's own drop-down closed. A window
            // chosen by wnd.DisplayAnimatorTypeWin picks the type instead, starting from the
            // current selection. Editing covers SetAnimatorType and the SelectedValue write, and a
            // single UpdateObject follows.
            e.Handled = true;
            Editing = true;
            SelectedAnimatorType = wnd.DisplayAnimatorTypeWin(SelectedAnimatorType);
            SetAnimatorType();
            cbxAniAniTyp.SelectedValue = (int)SelectedAnimatorType;
            Editing = false;
            UpdateObject();
        }

        private void ChxSbxBakgnd_Click(object sender, RoutedEventArgs e)
        {
            // Checking the background box sets the radius to float.MaxValue, and unchecking it
            // sets the radius back to 1. The radius is set before UpdateObject runs.
            nudSbxRadius.Number = (chxSbxBakgnd.IsChecked == true ? float.MaxValue : 1);
            UpdateObject();
        }

        private void ChxObjEnable_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked == true maps an unset (null) state to false before the enable flag is sent
            // by name in multi-selection.
            if (multiple)
                UpdateObjectParameter("enable", chxObjEnable.IsChecked == true, null);
            else UpdateObject();
        }

        private void NudPhyCcdThr_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            // In multi-selection, only the ccdthr field inside physix is sent, as a float.
            if (multiple)
                UpdateObjectParameter("physix", (float)nudPhyCcdThr.Number, "ccdthr");
            else UpdateObject();
        }

        /// <summary>
        /// Controller object type changed
        /// </summary>
        private void ControllerObjectTypeChanged()
        {
            // Index 0 shows the object group and single-object picker, hides the group-tag ID
            // combo and resets that combo's value to -1. Any other index does the reverse and
            // clears both object pickers, so the mode that is not shown keeps no leftover
            // selection.
            if (cbxConObjTyp.SelectedIndex == 0)
            {
                gbxConObj.Visibility = Visibility.Visible;
                tbkConSObjec.Visibility = Visibility.Visible;
                astConSObjec.Visibility = Visibility.Visible;
                tbkConObGTID.Visibility = Visibility.Collapsed;
                cbxConObGTID.Visibility = Visibility.Collapsed;
                cbxConObGTID.SelectedValue = -1;
            }
            else
            {
                gbxConObj.Visibility = Visibility.Collapsed;
                tbkConSObjec.Visibility = Visibility.Collapsed;
                astConSObjec.Visibility = Visibility.Collapsed;
                tbkConObGTID.Visibility = Visibility.Visible;
                cbxConObGTID.Visibility = Visibility.Visible;
                astConAddFOj.SelectedObject = null;
                astConSObjec.SelectedObject = null;
            }
        }

        private void CbxConObjTyp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignored before the control has loaded, as with the light type combo.
            if (IsLoaded)
                ControllerObjectTypeChanged();
        }

        private void CbxConObGTID_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateObject();
        }

        private void BtnGrpDelObj_Click(object sender, RoutedEventArgs e)
        {
            // Removes the selected member from GroupList, writes the object, then reassigns
            // ItemsSource. Without a selection it only shows a warning.
            if (alcGrpObject.SelectedObject != null)
            {
                GroupList.Remove(alcGrpObject.SelectedObject);
                UpdateObject();
                alcGrpObject.ItemsSource = GroupList;
            }
            else NotifyCenter.ShowMainMessage("Msg_SelectObject", MessageType.Warnning, 8000);
        }

        private void AstGrpSelObj_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (astGrpSelObj.SelectedObject != null)
            {
                Model.Asset ast = astGrpSelObj.SelectedObject;
                // Animators and timers cannot join a group. A duplicate is detected by the
                // combined Index, SceneIndex and AssetType. The Asset added is looked up again
                // from wnd.resources through a CA3D_COBJECT, not taken from the picker.
                if (ast.AssetType != ResourceType.Animator && ast.AssetType != ResourceType.Timer)
                {
                    if (!GroupList.Any(p => p.Index == ast.Index && p.SceneIndex == ast.SceneIndex && p.AssetType == ast.AssetType))
                    {
                        GroupList.Add((Model.Asset)wnd.resources.GetObject(new CA3D_COBJECT(ast.Index, ast.SceneIndex, (int)ast.AssetType)));
                        UpdateObject();
                        alcGrpObject.ItemsSource = GroupList;
                    }
                }
            }
        }

        private void NudWatWidthv_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void CpkWatColor1_SelectedColorChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void AstWatTextu1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateObject();
        }

        private void AstHumMindex_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateObject();
        }

        private void CbxHumAnType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateObject();
        }

        private void NudHumSpwalH_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void UpdateHumanBone()
        {
            // Skipped while Changing is set, which LstHumBoneLs_SelectionChanged raises while it
            // loads a bone into the editors. Otherwise the bone object is updated from the editors
            // and sent to the engine with its list index. AddToSaveList then marks the object for
            // saving.
            if (!Changing)
            {
                if (lstHumBoneLs.SelectedItem != null)
                {
                    CA3D_BONE b = lstHumBoneLs.SelectedItem as CA3D_BONE;
                    b.radius = (float)nudBonRadius.Number;
                    b.joint1 = vecBonJoint1.Vector3;
                    b.joint2 = vecBonJoint2.Vector3;
                    wnd.scene.EVNEBEX.UpdateHumanBone_CA3D(obj.Index, obj.SceneIndex, lstHumBoneLs.SelectedIndex, b);
                    obj.AddToSaveList();
                }
            }
        }

        private void LstHumBoneLs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing is raised so that the three editor writes below do not trigger
            // UpdateHumanBone and send back the values just read.
            if (lstHumBoneLs.SelectedItem != null)
            {
                CA3D_BONE b = lstHumBoneLs.SelectedItem as CA3D_BONE;
                Changing = true;
                nudBonRadius.Number = b.radius;
                vecBonJoint1.Vector3 = b.joint1;
                vecBonJoint2.Vector3 = b.joint2;
                Changing = false;
            }
        }

        private void NudBonRadius_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateHumanBone();
        }

        private void VecBonJoint1_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateHumanBone();
        }

        private void VecBonJoint2_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateHumanBone();
        }

        private void ChxCamEnablP_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxCamRLimEn_Checked(object sender, RoutedEventArgs e)
        {
            // The expander follows the checkbox. Checked and Unchecked also fire when IsChecked is
            // set in code, unlike Click, so loading a value both expands and updates.
            expCamRLimEn.IsExpanded = true;
            UpdateObject();
        }

        private void ChxCamRLimEn_Unchecked(object sender, RoutedEventArgs e)
        {
            expCamRLimEn.IsExpanded = false;
            UpdateObject();
        }

        private void BtnAniDelAOj_Click(object sender, RoutedEventArgs e)
        {
            // The same SelectedIndex is used for the engine call, animate.addobj and the list box,
            // so the list's order must match addobj. The Count check skips indices past the end of
            // addobj.
            if (lstAniAddion.SelectedObject != null)
            {
                if (animate.addobj.Count > lstAniAddion.SelectedIndex)
                {
                    wnd.scene.EVNEBEX.DeleteAnimateAdditionalObject_CA3D(obj.Index, obj.SceneIndex, lstAniAddion.SelectedIndex);
                    animate.addobj?.RemoveAt(lstAniAddion.SelectedIndex);
                    AdditionalList.Remove(lstAniAddion.SelectedObject);
                    // Clearing ItemsSource and then assigning it again makes the list box rebuild
                    // its items from AdditionalList.
                    lstAniAddion.ItemsSource = null;
                    lstAniAddion.ItemsSource = AdditionalList;
                }
            }
            else NotifyCenter.ShowMainMessage("Msg_SelectObject", MessageType.Warnning, 8000);
        }

        private void AstAniAddAOj_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (astAniAddAOj.SelectedObject != null)
            {
                Model.Asset ast = astAniAddAOj.SelectedObject;
                // Duplicates are detected by Index, SceneIndex and AssetType. addobj is created on
                // first use. The local obj declared inside this block hides the class field of the
                // same name, so here it means the new reference, not the edited object.
                if (!AdditionalList.Any(p => p.Index == ast.Index && p.SceneIndex == ast.SceneIndex && p.AssetType == ast.AssetType))
                {
                    CA3D_COBJECT obj = new CA3D_COBJECT(ast.Index, ast.SceneIndex, (int)ast.AssetType);
                    if (animate.addobj == null)
                        animate.addobj = new List<CA3D_COBJECT>();
                    animate.addobj.Add(obj);
                    UpdateObject();
                    // The display entry is resolved from wnd.resources after UpdateObject has run
                    // with the new reference already in addobj.
                    AdditionalList.Add((Model.Asset)wnd.resources.GetObject(obj));
                    lstAniAddion.ItemsSource = null;
                    lstAniAddion.ItemsSource = AdditionalList;
                }
            }
        }
        #endregion
    }
}
