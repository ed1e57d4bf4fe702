/*
 * Handles the WPF events of the object property panel for human objects, physics constraints,
 * shadow, center, cameras, particles, controller object lists, mesh materials and splines. Most
 * handlers push the panel's state through UpdateObject. When several objects are selected
 * (multiple), some handlers instead send one named value through UpdateObjectParameter. Handlers
 * that test IsLoaded and !Editing do nothing before the control is loaded or while Editing is set.
 * The handlers share the fields obj, controller, spline, CtrlObjectList and wnd, and the spline
 * handlers register and clear a point-picking callback on App.MainWin.scene.
 */
using CA3DCLR;
using ZalmeTor.Model;
using ZalmeTor.Source;
using ZalmeTor.UserControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ZalmeTor.Controls
{

    public partial class ObjectCtrl : UserControl
    {

        #region PRIVATE METHODS

        /// <summary>
        /// Switches the human section between three layouts, picked by cbxHumModeHu.SelectedIndex:
        /// 0 shows the mesh label, the M index selector and the bone group; 1 the camera label and
        /// C index selector; 2 the billboard label, B index selector and the five 2D animation
        /// groups. Visibility.Hidden still reserves layout space, so the four grid rows are also
        /// set to 22 or 0 to open or collapse them. Any other index leaves the layout unchanged.
        /// </summary>
        void ChangeHumanMode() {

            if (cbxHumModeHu.SelectedIndex == 0)
            {
                tbkHumMesh.Visibility = Visibility.Visible;
                tbkHumCamera.Visibility = Visibility.Hidden;
                tbkHumBillboard.Visibility = Visibility.Hidden;

                astHumMindex.Visibility = Visibility.Visible;
                astHumCindex.Visibility = Visibility.Hidden;
                astHumBindex.Visibility = Visibility.Hidden;

                grpHumBone.Visibility = Visibility.Visible;
                grpHumIdle2D.Visibility = Visibility.Hidden;
                grpHumWalk2D.Visibility = Visibility.Hidden;
                grpHumJump2D.Visibility = Visibility.Hidden;
                grpHumCrou2D.Visibility = Visibility.Hidden;
                grpHumDead2D.Visibility = Visibility.Hidden;

                // In mesh mode all four rows are 22 high, so rowHum1 and the three rows named
                // rowHSp are open.
                rowHum1.Height = new GridLength(22);
                rowHSp0.Height = new GridLength(22);
                rowHSp1.Height = new GridLength(22);
                rowHSp2.Height = new GridLength(22);
            }
            else if (cbxHumModeHu.SelectedIndex == 1)
            {
                // Camera mode hides every group and collapses all four rows to 0, leaving only the
                // label and camera selector.
                tbkHumMesh.Visibility = Visibility.Hidden;
                tbkHumCamera.Visibility = Visibility.Visible;
                tbkHumBillboard.Visibility = Visibility.Hidden;

                astHumMindex.Visibility = Visibility.Hidden;
                astHumCindex.Visibility = Visibility.Visible;
                astHumBindex.Visibility = Visibility.Hidden;

                grpHumBone.Visibility = Visibility.Hidden;
                grpHumIdle2D.Visibility = Visibility.Hidden;
                grpHumWalk2D.Visibility = Visibility.Hidden;
                grpHumJump2D.Visibility = Visibility.Hidden;
                grpHumCrou2D.Visibility = Visibility.Hidden;
                grpHumDead2D.Visibility = Visibility.Hidden;

                rowHum1.Height = new GridLength(0);
                rowHSp0.Height = new GridLength(0);
                rowHSp1.Height = new GridLength(0);
                rowHSp2.Height = new GridLength(0);
            }
            else if (cbxHumModeHu.SelectedIndex == 2)
            {
                // Billboard mode keeps rowHum1 at 22 but collapses the three rows named rowHSp,
                // while the 2D idle, walk, jump, crouch and dead groups become visible.
                tbkHumMesh.Visibility = Visibility.Hidden;
                tbkHumCamera.Visibility = Visibility.Hidden;
                tbkHumBillboard.Visibility = Visibility.Visible;

                astHumMindex.Visibility = Visibility.Hidden;
                astHumCindex.Visibility = Visibility.Hidden;
                astHumBindex.Visibility = Visibility.Visible;

                grpHumBone.Visibility = Visibility.Hidden;
                grpHumIdle2D.Visibility = Visibility.Visible;
                grpHumWalk2D.Visibility = Visibility.Visible;
                grpHumJump2D.Visibility = Visibility.Visible;
                grpHumCrou2D.Visibility = Visibility.Visible;
                grpHumDead2D.Visibility = Visibility.Visible;

                rowHum1.Height = new GridLength(22);
                rowHSp0.Height = new GridLength(0);
                rowHSp1.Height = new GridLength(0);
                rowHSp2.Height = new GridLength(0);
            }
        }
        
     

        #endregion

        #region OBJECT MODE COMBO - CBXHUMMODEHU_SelectionChanged

        /// <summary>
        /// Rebuilds the layout before UpdateObject, and only after load and outside Editing, so a
        /// mode set by code while Editing is true neither reshapes the panel nor writes back.
        /// </summary>
        private void CbxHumModeHu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded && !Editing)
            {
                ChangeHumanMode();
                UpdateObject();
            }
        }

        #endregion

        #region SELECTED CAMERA - GRHCAMSCA_SelectedNumberChanged

        /// <summary>
        /// Like most handlers below, this one has no IsLoaded or Editing check and calls
        /// UpdateObject on every selection change.
        /// </summary>
        private void AstHumCindex_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateObject();
        }

        #endregion

        #region CamMode - CBXCAMMODETY_SelectionChanged

        private void CbxCamModeTy_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateObject();
        }

        #endregion

        #region HuMTra2DCbx - CBXHUMLRTe2D_SelectionChanged

        private void CbxHumLRTe2D_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateObject();
        }

        #endregion

        #region HUMBILLINDEX - HUMBILLINDEX_SelectionChanged

        private void AstHumBindex_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateObject();
        }

        #endregion

        #region PHYSIX - CBXPHYATTOBJ_SelectionChanged

        private void CbxPhyAttObj_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateObject();
        }

        #endregion

        #region PHYSIX - NUD

        /// <summary>
        /// With several objects selected, only this vector is sent, under the "physix" parameter as
        /// the "attlin" member; with one object the whole panel goes through UpdateObject. The next
        /// three handlers do the same for "attlim", "attann" and "attanm".
        /// </summary>
        private void VecPhyAttLiN_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (multiple) UpdateObjectParameter("physix", vecPhyAttLiN.Vector3, "attlin"); else UpdateObject();
        }

        private void VecPhyAttLiM_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (multiple) UpdateObjectParameter("physix", vecPhyAttLiM.Vector3, "attlim"); else UpdateObject();
        }

        private void VecPhyAttAnN_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (multiple) UpdateObjectParameter("physix", vecPhyAttAnN.Vector3, "attann"); else UpdateObject();
        }

        private void VecPhyAttAnM_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (multiple) UpdateObjectParameter("physix", vecPhyAttAnM.Vector3, "attanm"); else UpdateObject();
        }

        #endregion

        #region PHYSIX - CBXPHYATTTYP_SelectionChanged

        /// <summary>
        /// Shows the constraint rows that belong to the chosen ConstraintType and relabels the
        /// pivot captions, then writes the object. Like the mode combo, it is skipped before load
        /// and while Editing.
        /// </summary>
        private void CbxPhyAttTyp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded && !Editing)
            {
                // All twelve rows are collapsed first, so rows opened for the previous type never
                // stay open after a switch.
                rowPA1.Height = new GridLength(0);
                rowPA2.Height = new GridLength(0);
                rowPA3.Height = new GridLength(0);
                rowPA4.Height = new GridLength(0);
                rowPA5.Height = new GridLength(0);
                rowPA6.Height = new GridLength(0);
                rowPA7.Height = new GridLength(0);
                rowPA8.Height = new GridLength(0);
                rowPA9.Height = new GridLength(0);
                rowPA10.Height = new GridLength(0);
                rowPA11.Height = new GridLength(0);
                rowPA12.Height = new GridLength(0);

                // For example, Hinge opens rows 1 to 8, 11 and 12 (ten rows), while Point opens
                // only rows 7 and 8. A type with no case leaves every row collapsed, and
                // UpdateObject still runs.
                switch ((ConstraintType)cbxPhyAttTyp.SelectedValue)
                {
                    case ConstraintType.SixD:
                        rowPA1.Height = new GridLength(22);
                        rowPA7.Height = new GridLength(22);
                        rowPA8.Height = new GridLength(22);
                        rowPA9.Height = new GridLength(22);
                        rowPA10.Height = new GridLength(22);
                        rowPA11.Height = new GridLength(22);
                        rowPA12.Height = new GridLength(22);
                        // SixD, Slider and ConeTwist label the two vectors as frames, while Hinge
                        // and Point label them as pivots.
                        tbkAttPivotA.Text = "Frame in A : ";
                        tbkAttPivotB.Text = "Frame in B : ";
                       
                        break;
                    case ConstraintType.Hinge:
                        rowPA1.Height = new GridLength(22);
                        rowPA2.Height = new GridLength(22);
                        rowPA3.Height = new GridLength(22);
                        rowPA4.Height = new GridLength(22);
                        rowPA5.Height = new GridLength(22);
                        rowPA6.Height = new GridLength(22);
                        rowPA7.Height = new GridLength(22);
                        rowPA8.Height = new GridLength(22);
                        rowPA11.Height = new GridLength(22);
                        rowPA12.Height = new GridLength(22);
                        tbkAttPivotA.Text = "Pivot in A : ";
                        tbkAttPivotB.Text = "Pivot in B : ";
                        
                        break;
                    case ConstraintType.Slider:
                        rowPA1.Height = new GridLength(22);
                        rowPA7.Height = new GridLength(22);
                        rowPA8.Height = new GridLength(22);
                        rowPA9.Height = new GridLength(22);
                        rowPA10.Height = new GridLength(22);
                        tbkAttPivotA.Text = "Frame in A : ";
                        tbkAttPivotB.Text = "Frame in B : ";
                        
                        break;
                    case ConstraintType.ConeTwist:
                        rowPA2.Height = new GridLength(22);
                        rowPA3.Height = new GridLength(22);
                        rowPA4.Height = new GridLength(22);
                        rowPA7.Height = new GridLength(22);
                        rowPA8.Height = new GridLength(22);
                        rowPA11.Height = new GridLength(22);
                        tbkAttPivotA.Text = "Frame in A : ";
                        tbkAttPivotB.Text = "Frame in B : ";
                      
                        break;
                    case ConstraintType.Point:
                        rowPA7.Height = new GridLength(22);
                        rowPA8.Height = new GridLength(22);
                        tbkAttPivotA.Text = "Pivot in A : ";
                        tbkAttPivotB.Text = "Pivot in B : ";
                        
                        break;
                    // Universal sets only the A caption, so tbkAttPivotB keeps its previous text.
                    case ConstraintType.Universal:
                        rowPA5.Height = new GridLength(22);
                        rowPA6.Height = new GridLength(22);
                        rowPA7.Height = new GridLength(22);
                        rowPA11.Height = new GridLength(22);
                        rowPA12.Height = new GridLength(22);
                        tbkAttPivotA.Text = "Anchor : ";
                       
                        break;
                }
                // Runs after the rows are set, for every type, including types with no case.
                UpdateObject();
            }
        }

        #endregion

        #region PHYSIX - NUD

        /// <summary>
        /// The constraint handlers here have no IsLoaded or Editing check and forward each change
        /// to UpdateObject.
        /// </summary>
        private void NudPhyAttSof_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void NudPhyAttFac_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxPhyAttCCC_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void ChxPhyAttReA_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void VecPhyAttAxA_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void VecPhyAttAxB_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void VecPhyAttPFA_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void VecPhyAttPFB_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void NudPhyAttRel_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        #endregion

        #region CHXCONRUNEVE - CONSTRAINED TO SCENE

        /// <summary>
        /// Clicking the checkbox labelled as constraining to the scene also only calls
        /// UpdateObject.
        /// </summary>
        private void ChxConRuneve_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        #endregion

        #region AURALTO - NUDAURRAYRAD

        private void NudAurRayRad_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        #endregion

        #region SHADOW - CHXSHADOW_CheckedChanged

        /// <summary>
        /// IsChecked is a nullable bool, so "== true" sends false for both unchecked and
        /// indeterminate. The parameter is sent with a null member name.
        /// </summary>
        private void ChxObjShadow_Click(object sender, RoutedEventArgs e)
        {
            if (multiple)
                UpdateObjectParameter("shadow", chxObjShadow.IsChecked == true, null);
            else
                UpdateObject();
        }

        #endregion

        #region SHADOW - NUDLIGMULTI

        private void NudLigMultip_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        #endregion

        #region CENTER X,Y AND Z - CENTERX_SelectedNumberChanged

        /// <summary>
        /// For several objects, GetValueAxis and GetPropAxis pick the value and the property name
        /// for the axis in vecObjCenter.SelectedAxis, so only that one axis is sent under "center".
        /// </summary>
        private void VecObjCenter_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (multiple)
                UpdateObjectParameter("center", GetValueAxis(vecObjCenter), GetPropAxis(vecObjCenter.SelectedAxis));
            else
                UpdateObject();
        }

        #endregion

        #region VIEW - SET AS VIEW

        /// <summary>
        /// Does nothing unless the current obj is a Camera. The scene is then told to view through
        /// the camera with obj.Index.
        /// </summary>
        private void BtnCamView_Click(object sender, RoutedEventArgs e)
        {
            if (obj != null && obj is Camera)
                wnd.scene.SetViewAsSelectedCamera(obj.Index);
        }

        #endregion

        #region PARTIC - UNBOUNDED - CHXPPRUNBOUN_Click

        private void ChxPPrUnboun_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        #endregion

        #region PARTIC - BLUREFFECT - CHXPPRBLUREF_Click_1

        private void ChxPPrBlurEf_Click(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        #endregion

        #region ADD OBJECT IN CONTROLLER - LBXCONADDFOJ_SelectionChanged

       
        /// <summary>
        /// Removes the selected object from the controller in three places: the engine,
        /// controller.fsobjs and the displayed CtrlObjectList. If nothing is selected, the
        /// "Msg_SelectObject" warning is shown with the value 8000.
        /// </summary>
        private void BtnConDelFOj_Click(object sender, RoutedEventArgs e)
        {
            if (lstConFsObjs.SelectedObject != null)
            {
                // The count test stops RemoveAt from running past the end of fsobjs. For example,
                // with 3 entries and index 1 selected, the engine deletes entry 1 and fsobjs keeps
                // 2 entries.
                if (controller.fsobjs.Count > lstConFsObjs.SelectedIndex)
                {
                    // SelectedIndex is read for both the engine call and RemoveAt before the list
                    // is changed, so both use the same position.
                    wnd.scene.EVNEBEX.DeleteControllerObject_CA3D(obj.Index, obj.SceneIndex, lstConFsObjs.SelectedIndex);
                    controller.fsobjs?.RemoveAt(lstConFsObjs.SelectedIndex);
                    CtrlObjectList.Remove(lstConFsObjs.SelectedObject);
                    // Setting ItemsSource to null and back makes the list box re-read
                    // CtrlObjectList after the removal.
                    lstConFsObjs.ItemsSource = null;
                    lstConFsObjs.ItemsSource = CtrlObjectList;
                }
            }
            else
                NotifyCenter.ShowMainMessage("Msg_SelectObject", MessageType.Warnning, 8000);
        }

        /// <summary>
        /// Adds the asset picked in astConAddFOj to the controller. The local obj hides the field
        /// obj in this method.
        /// </summary>
        private void AstConAddFOj_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (astConAddFOj.SelectedObject != null)
            {
                var ast = astConAddFOj.SelectedObject;
                // An asset counts as already listed when Index, SceneIndex and AssetType all
                // match, so picking the same asset twice adds it only once.
                if (!CtrlObjectList.Any(p=> p.Index == ast.Index && p.SceneIndex == ast.SceneIndex && p.AssetType == ast.AssetType))
                {
                    var obj = new CA3D_COBJECT(ast.Index, ast.SceneIndex, (int)ast.AssetType);
                    // fsobjs is created here on the first add, so it can start out null.
                    if (controller.fsobjs == null) controller.fsobjs = new List<CA3D_COBJECT>();
                    controller.fsobjs.Add(obj);
                    // UpdateObject runs before the display list grows. The shown entry is the
                    // Asset that wnd.resources returns for the new CA3D_COBJECT.
                    UpdateObject();
                    CtrlObjectList.Add((Asset)wnd.resources.GetObject(obj));
                    lstConFsObjs.ItemsSource = null;
                    lstConFsObjs.ItemsSource = CtrlObjectList;
                }
            }
        }

        #endregion

        #region NUDPPRBRADIU - SelectedNumberChanged

        private void NudPPrBRadiu_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        #endregion

        #region NUDPPRBSIZEV - SelectedNumberChanged

        private void NudPPrBSizev_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        #endregion

        #region GEOBRUINTEN - SelectedNumberChanged

        private void NudPPrBInten_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        #endregion

        #region MESH - MATERIALS - LBXMESCURMAT_SelectionChanged

        /// <summary>
        /// Runs only when a material slot is chosen (SelectedMaterial), the picked asset exists
        /// with a non-negative Index, it is a Material asset and Editing is false.
        /// </summary>
        private void AstMatCurMat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectedMaterial != null && 
                astMatCurMat.SelectedObject != null && 
                astMatCurMat.SelectedObject.Index >= 0 && 
                astMatCurMat.SelectedObject.AssetType == ResourceType.Material &&
                !Editing)
            {
                // Assigns the picked material to slot SelectedMaterial.indexc of this mesh,
                // refreshes the slot list, and then adds obj to the save list so the change is
                // stored.
                MainWindow.EVNEBEX.UpdateMeshMaterial_CA3D(obj.Index, obj.SceneIndex, SelectedMaterial.indexc,astMatCurMat.SelectedObject.Index);
                UpdateMaterialList();
                obj.AddToSaveList();
            }
        }

        #endregion

        #region GEOMETRY - PHYSIX - EXPPHYSIX_Expanded

        /// <summary>
        /// Expanding the physics section turns on the engine's mesh bounding-box display, and
        /// collapsing it turns the display off. Both are skipped before load or while Editing.
        /// </summary>
        private void ExpPhysix_Expanded(object sender, RoutedEventArgs e)
        {
            if (!Editing && IsLoaded)
                MainWindow.EVNEBEX.DisplayBoundingBoxMesh_CA3D(true);
        }

        private void ExpPhysix_Collapsed(object sender, RoutedEventArgs e)
        {
            if (!Editing && IsLoaded)
                MainWindow.EVNEBEX.DisplayBoundingBoxMesh_CA3D(false);
        }

        #endregion
        #region PARTIC - SPLINE - NUDSPLWIDTHV

        /// <summary>
        /// Changing the spline width only calls UpdateObject.
        /// </summary>
        private void NudSplWidthv_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        #endregion
        #region SPLINE - ADD and DELETE POINTS - BTNSPLADDPOINT_Click

        /// <summary>
        /// Called by the scene with each picked point while point adding is active. Each point is
        /// appended to this object's spline in the engine. If the object is not a spline, the
        /// callback unregisters itself instead.
        /// </summary>
        public void SelectionPointCallback(CA3D_VEC3 point)
        {
            if (spline != null)
                MainWindow.EVNEBEX.AddSplinePoint_CA3D(obj.Index, obj.SceneIndex, point);
            else
                App.MainWin.scene.SetSelectionPointCallBack(null);
        }

        /// <summary>
        /// The toggle state decides the picking mode: checked registers SelectionPointCallback with
        /// the scene, and unchecked clears it.
        /// </summary>
        private void BtnSplAddPoint_Click(object sender, RoutedEventArgs e)
        {
            if (btnSplAddPoint.IsChecked==true)
                App.MainWin.scene.SetSelectionPointCallBack(SelectionPointCallback);
            else
                App.MainWin.scene.SetSelectionPointCallBack(null);
        }


        /// <summary>
        /// Deletes the spline point that is selected as a child object in the scene. Nothing
        /// happens when spline is null.
        /// </summary>
        public void DeleteSelectedSpilinePoint()
        {
            if (spline != null)
            {
                var indexpoint = App.MainWin.scene.GetSelectedChildObject();
                // The selected child must be a Point with an index above -1. Otherwise the
                // "Msg_SelectPoint" warning is shown and nothing is deleted.
                if (indexpoint != null && indexpoint.type == (int)ObjectType.Point && indexpoint.index > -1)
                    MainWindow.EVNEBEX.DeleteSplinePoint_CA3D(obj.Index, obj.SceneIndex, indexpoint.index);
                else
                    NotifyCenter.ShowMainMessage("Msg_SelectPoint", MessageType.Warnning, 8000);
            }
        }

        private void BtnSplDelPoint_Click(object sender, RoutedEventArgs e)
        {
            DeleteSelectedSpilinePoint();
        }

        #endregion

        #region SPLINE - Empty in center - UserControl_Unloaded

        /// <summary>
        /// Clears the scene's point callback when the control unloads, so picks stop calling
        /// SelectionPointCallback on a panel that is no longer shown.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            App.MainWin.scene.SetSelectionPointCallBack(null);
        }

        #endregion

        #region RESET OBJECT PARAMETER - BTNRESETALLPROPS_Click

        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion
    }
}
