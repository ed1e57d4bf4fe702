/*
 * Loads the fields of engine-side object structures (physics, meshes, sound, particles, aura,
 * billboard, camera, animator, controller, light, sky, water, human, post-process, group) into the
 * editor's WPF controls, and reads some of them back. Each Set method copies one structure into
 * its panel, resolving stored indices into resource objects through wnd.resources. Each Get method
 * does the reverse and writes into the same structure instance. UpdateObjectParameter pushes one
 * named parameter to every valid selected object and then registers the operation with the scene.
 * The Editing and Changing flags are shared state: while either is true, UpdateObjectParameter
 * does nothing, so code that rewrites controls raises one of them first.
 */
using ZalmeTor.Model;
using ZalmeTor.Source;
using ZalmeTor.UserControls;
using System;
using System.Windows;
using System.Windows.Controls;
using CA3DCLR;

namespace ZalmeTor.Controls
{
    #region === Properties Value Assignement ===
    public partial class ObjectCtrl : UserControl
    {
        /// <summary>
        /// Shared by the mesh, animated mesh, billboard and elf panels. colsha becomes a combo
        /// index directly, so the combo's item order must match the engine's shape numbering, while
        /// cntype is matched by SelectedValue. The stored hheigh is a half height and the control
        /// shows the full height. For example, hheigh 0.75 is shown as 1.5, and GetPhysixValues
        /// halves it back to 0.75.
        /// </summary>
        private void SetPhysixValues(CA3D_PHYSIX physix)
        {
            cbxPhyColSha.SelectedIndex = physix.colsha;
            nudPhyMassOb.Number = physix.massob;
            nudPhyFricti.Number = physix.fricti;
            nudPhyRestit.Number = physix.restit;
            nudPhyLinDam.Number = physix.lindam;
            nudPhyAngDam.Number = physix.angdam;
            nudPhyRadiu1.Number = physix.radiu1;
            nudPhyRadiu2.Number = physix.radiu2;
            nudPhyHHeigh.Number = physix.hheigh * 2.0f;
            vecPhyLinear.Vector3 = physix.lfacto;
            vecPhyAngula.Vector3 = physix.afacto;
            cbxPhyAttTyp.SelectedValue = physix.constr.cntype;
            chxPhyAttCCC.IsChecked = physix.constr.cccoli;
            chxPhyAttReA.IsChecked = physix.constr.userfa;
            nudPhyAttSof.Number = physix.constr.softva;
            nudPhyAttFac.Number = physix.constr.factor;
            nudPhyAttRel.Number = physix.constr.relaxa;
            vecPhyAttAxA.Vector3 = physix.constr.axisia;
            vecPhyAttAxB.Vector3 = physix.constr.axisib;
            vecPhyAttPFA.Vector3 = physix.constr.pivfra;
            vecPhyAttPFB.Vector3 = physix.constr.pivfrb;
            vecPhyAttLiN.Vector3 = physix.constr.movmin;
            vecPhyAttLiM.Vector3 = physix.constr.movmax;
            vecPhyAttAnN.Vector3 = physix.constr.rotmin;
            vecPhyAttAnM.Vector3 = physix.constr.rotmax;

            // A null attobj clears the selector. GetPhysixValues never stores null: with nothing
            // selected it writes a default CA3D_COBJECT, so a reload passes that value to
            // GetObject.
            cbxPhyAttObj.SelectedObject = physix.attobj == null ? null : wnd.resources.GetObject(physix.attobj);
        }

        /// <summary>
        /// The motion checkbox is derived rather than stored. It is checked when either texture
        /// speed is non-zero, so (0, 0.2) shows as enabled and (0, 0) as disabled.
        /// </summary>
        private void SetMeshValues()
        {
            nudMotUSpeed.Number = mesh.texspe.x;
            nudMotVSpeed.Number = mesh.texspe.y;
            chxMotEnable.IsChecked = (mesh.texspe.x != 0.0f || mesh.texspe.y != 0.0f);
            SetPhysixValues(mesh.physix);

            // Clearing the selection before the list is rebuilt means UpdateMaterialList marks no
            // button as selected.
            SelectedMaterial = null;
            astMatCurMat.SelectedObject = null;
            UpdateMaterialList();
        }

        /// <summary>
        /// Refills Materials from the engine for this object's index and scene index, then rebuilds
        /// one HorButton per material. Each material and its button point at each other through
        /// Tag, which HorItem_Click relies on to map a clicked button back to its material.
        /// </summary>
        private void UpdateMaterialList()
        {
            Materials.Clear(); wnd.scene.EVNEBEX.GetMeshMaterialList_CA3D(obj.Index, obj.SceneIndex, Materials);

            int id = 0;
            stkMaterial.Children.Clear();
            foreach (var material in Materials)
            {
                // Post-increment makes indexc 0-based while the displayed numbers are 1-based. The
                // third material gets indexc 2, and an unnamed one becomes "Material03" with the
                // button text "03 Material03".
                material.indexc = id++;
                if (string.IsNullOrEmpty(material.namemt)) material.namemt = $"Material{id:D2}";
                var button = new HorButton();
                material.Tag = button;
                button.Tag = material;
                button.Text = $"{id:D2} {material.namemt}";
                button.Click += HorItem_Click;
                button.MouseDoubleClick += HorItem_MouseDoubleClick;
                button.Margin = new Thickness(2, 2, 2, 2);
                button.Image = $"../Image/Material.png";
                button.Blend = Utils.GetMaterialResultColor(material);
                // Selection is matched on indexv, not on the list position in indexc, so it
                // survives a rebuild that reorders entries.
                button.IsSelected = SelectedMaterial == null ? false : material.indexv == SelectedMaterial.indexv;
                stkMaterial.Children.Add(button);
            }
        }

        /// <summary>
        /// Opens the editor for whatever astMatCurMat currently holds, which HorItem_Click sets
        /// when the button is clicked.
        /// </summary>
        private void HorItem_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            astMatCurMat.EditSelectedItem();
        }

        /// <summary>
        /// Holds Editing true while the material selector and button highlights change, so
        /// UpdateObjectParameter returns without touching objects during that span. A button whose
        /// Tag is not a CA3D_MATERIAL_MESH leaves everything unchanged.
        /// </summary>
        private void HorItem_Click(object sender, RoutedEventArgs e)
        {
            if (sender is HorButton)
            {
                SelectedMaterial = (sender as HorButton).Tag as CA3D_MATERIAL_MESH;
                if (SelectedMaterial != null)
                {
                    Editing = true;
                    astMatCurMat.SelectedObject = App.MainWin.resources.GetMaterial(SelectedMaterial.indexv);
                    // Uses reference comparison on Tag, so exactly the clicked button is
                    // highlighted. The cast assumes stkMaterial holds only the HorButtons added by
                    // UpdateMaterialList.
                    foreach (HorButton button in stkMaterial.Children) button.IsSelected = button.Tag == SelectedMaterial;
                    Editing = false;
                }
            }
        }

        /// <summary>
        /// Physics is loaded first, then the flags and the action. An action of -1 or less means
        /// none and clears the selector.
        /// </summary>
        private void SetAnimateMeshValues()
        {
            SetPhysixValues(amesh.physix);
            chxAmePlayAn.IsChecked = amesh.playan;
            chxAmeSAfter.IsChecked = amesh.stopaf;
            astAmeAction.SelectedObject = amesh.action > -1 ? wnd.resources.GetAction(amesh.action) : null;

            int index;
            // GetAnimationList returns the list and reports the current position through index.
            // The selection is set only after ItemsSource, so it indexes the new list before the
            // timeline is refreshed.
            cbxAmeAnimat.ItemsSource = (obj as AnimateMesh).GetAnimationList(out index);
            cbxAmeAnimat.SelectedIndex = index;
            UpdateTimeLine();
        }

        /// <summary>
        /// A sound file index of -1 or less means no file.
        /// </summary>
        private void SetSoundBoxValues()
        {
            chxSbxAutPly.IsChecked = soundbox.autopl;
            chxSbxLopPly.IsChecked = soundbox.loopsn;
            nudSbxRadius.Number = soundbox.radius;
            nudSbxVolume.Number = soundbox.volume;
            nudSbxSpeedp.Number = soundbox.speeds;
            cbxSbxSndFil.SelectedObject = soundbox.indexs > -1 ? wnd.resources.GetSoundFile(soundbox.indexs) : null;
            // There is no stored background flag: the checkbox is checked only when the radius is
            // at float.MaxValue. A radius of 50 leaves it unchecked.
            chxSbxBakgnd.IsChecked = soundbox.radius >= float.MaxValue;
        }

        /// <summary>
        /// Colors are stored as int and reinterpreted as uint for conversion. For example, -1
        /// becomes 0xFFFFFFFF, so the top bits survive the round trip with GetParticleSystemValues.
        /// </summary>
        private void SetParticleSystemValues()
        {
            chxPSYRepeat.IsChecked = particlesys.repeat;
            chxPSYRotate.IsChecked = particlesys.rotate;
            chxPSYResist.IsChecked = particlesys.airres;

            nudPSYLifSyc.Number = particlesys.lifsyc;
            nudPSYMaxPar.Number = particlesys.mparti;
            nudPSYNumRel.Number = particlesys.ntorel;
            nudPSYFirSiz.Number = particlesys.fisize;
            nudPSYLasSiz.Number = particlesys.lasize;
            nudPSYRelInt.Number = particlesys.relint;
            nudPSYSpeedP.Number = particlesys.speedp;
            nudPSYVelVar.Number = particlesys.vlocva;

            cpkPSYFColor.SelectedColor = Utils.GetColorByUInt((uint)particlesys.fcolor);
            cpkPSYLColor.SelectedColor = Utils.GetColorByUInt((uint)particlesys.lcolor);
            cbxPSYTextur.SelectedObject = wnd.resources.GetTexture(particlesys.textur);
            cbxPSYShader.SelectedObject = wnd.resources.GetShader(particlesys.progra);

            vecPSYGravit.Vector3 = particlesys.gravit;
            vecPSYVeloci.Vector3 = particlesys.veloci;
            vecPSYWindDi.Vector3 = particlesys.winddi;
        }

        /// <summary>
        /// The plane list selection is cleared before the values load, and UpdateAuraPlaneList runs
        /// last. The particle system lookup needs the object's scene index in addition to parsys.
        /// </summary>
        private void SetAuraValues()
        {
            lstAurPla.SelectedItem = null;
            chxAurUseDeC.IsChecked = aura.usedco;
            chxAurFolCam.IsChecked = aura.folcam;

            nudAurMaxHei.Number = aura.rmhegh;
            nudAurMaxWit.Number = aura.rmwidt;
            nudAurMaxZSt.Number = aura.maxzra;
            nudAurMinHei.Number = aura.rnhegh;
            nudAurMinWit.Number = aura.rnwidt;
            nudAurPlaDis.Number = aura.pdista;
            nudAurRayRad.Number = aura.rayrad;
            nudAurRayCMS.Number = aura.ramspd;
            nudAurRayCNS.Number = aura.ranspd;
            nudAurRayCou.Number = aura.rcount;
            nudAurPlaCou.Number = aura.pcount;

            cpkAurMasCol.SelectedColor = Utils.GetColorByUInt((uint)aura.maskco);
            cpkAurRayCol.SelectedColor = Utils.GetColorByUInt((uint)aura.rcolor);
            astAurRayTex.SelectedObject = wnd.resources.GetTexture(aura.rtexid);
            astAurShader.SelectedObject = wnd.resources.GetShader(aura.shader);
            astAurPartic.SelectedObject = wnd.resources.GetParticleSystem(aura.parsys, obj.SceneIndex);
            UpdateAuraPlaneList();
        }

        /// <summary>
        /// Billboards carry their own physics block, loaded last through the shared physics panel.
        /// </summary>
        private void SetBillboardValues()
        {
            chxBilUseAni.IsChecked = billboard.useani;
            chxBilUseMat.IsChecked = billboard.usemat;
            nudBilHeight.Number = billboard.height;
            nudBilUTextu.Number = billboard.utextu;
            nudBilVTextu.Number = billboard.vtextu;
            nudBilOffseX.Number = billboard.offsex;
            nudBilOffseY.Number = billboard.offsey;
            nudBilWidthb.Number = billboard.widthb;
            cpkBilColorb.SelectedColor = Utils.GetColorByUInt((uint)billboard.colorb);
            astBilTextur.SelectedObject = wnd.resources.GetTexture(billboard.textur);
            astBilShader.SelectedObject = wnd.resources.GetShader(billboard.progra);
            astBilLookat.SelectedObject = wnd.resources.GetObject(billboard.look);
            SetPhysixValues(billboard.physix);
        }

        /// <summary>
        /// The physics panel is made visible and filled only when the shell resolves to a static or
        /// animated mesh. For any other shell, expPhysix's visibility is left as it was and
        /// elf.physix is not shown.
        /// </summary>
        private void SetElfValues()
        {
            chxElfUpdRot.IsChecked = elf.updrot;
            chxElfUpdScl.IsChecked = elf.updsca;
            astElfShellO.SelectedObject = wnd.resources.GetObject(elf.shell);
            if (astElfShellO.SelectedObject != null && (astElfShellO.SelectedObject.AssetType == ResourceType.StaticMesh ||
                astElfShellO.SelectedObject.AssetType == ResourceType.AnimateMesh))
            {
                expPhysix.Visibility = System.Windows.Visibility.Visible;
                SetPhysixValues(elf.physix);
            }
        }

        /// <summary>
        /// The action type is matched by SelectedValue, so the combo's values must use the same
        /// numbering as actype.
        /// </summary>
        private void SetAreaValues()
        {
            cbxAreActTyp.SelectedValue = area.actype;
        }

        private void SetSplineValues()
        {
            nudSplWidthv.Number = spline.widthv;
        }

        /// <summary>
        /// The mode combo maps freemo true to index 1 and false to index 0.
        /// </summary>
        private void SetCameraValues()
        {
            chxCamRLimEn.IsChecked = camera.rlimen;
            chxCamEnablP.IsChecked = camera.enablp;
            nudCamZNearv.Number = camera.znearp;
            nudCamZFarva.Number = camera.zfarpl;
            nudCamFolDis.Number = camera.fodist;
            nudCamFovCam.Number = camera.fovcam;
            nudCamOVDDis.Number = camera.ovdist;
            vecCamTarVec.Vector3 = camera.tarvec;
            vecCamTarAdd.Vector3 = camera.taradd;
            vecCamCamAdd.Vector3 = camera.camadd;
            vecCamRLiMin.Vector3 = camera.rlimin;
            vecCamRLiMax.Vector3 = camera.rlimax;
            astCamTarget.SelectedObject = wnd.resources.GetObject(camera.target);
            astCamFollow.SelectedObject = wnd.resources.GetObject(camera.follow);
            cbxCamModeTy.SelectedIndex = camera.freemo ? 1 : 0;
        }

        /// <summary>
        /// SelectedAnimatorType is set before SetAnimatorType is called at the end, so that call
        /// sees the animator type of this object.
        /// </summary>
        private void SetAnimateValues()
        {
            SelectedAnimatorType = (Animate3DType)animate.anityp;
            cbxAniAniTyp.SelectedValue = animate.anityp;
            chxAniPlayAn.IsChecked = animate.playan;
            chxAniSAfter.IsChecked = animate.safter;
            chxAniReseta.IsChecked = animate.reseta;
            nudAniSpeedv.Number = animate.speedv;
            nudAniDegree.Number = animate.degree;
            nudAniMinVal.Number = animate.minval;
            nudAniMaxVal.Number = animate.maxval;
            nudAniMinTim.Number = animate.mintim;
            nudAniMaxTim.Number = animate.maxtim;
            vecAniAddVec.Vector3 = animate.addvec;
            vecAniLockVe.Vector3 = animate.lockve;
            astAniAction.SelectedObject = wnd.resources.GetAction(animate.action);
            astAniSActio.SelectedObject = wnd.resources.GetAction(animate.sactio);
            astAniObject.SelectedObject = wnd.resources.GetObject(animate.@object);
            astAniFolObj.SelectedObject = wnd.resources.GetObject(animate.follow);
            // The axis combo reserves index 0 for "no state". A statev of -1 or less selects 0, 0
            // selects 1, and 2 selects 3.
            cbxAniMoAxis.SelectedIndex = animate.statev <= -1 ? 0 : animate.statev + 1;
            SetAnimatorType();

            // The additional-objects list is rebuilt in stored order, with each entry resolved
            // through GetObject. A null addobj leaves it empty.
            AdditionalList.Clear();
            if (animate.addobj != null)
            {
                foreach (var cobj in animate.addobj) AdditionalList.Add(wnd.resources.GetObject(cobj));
            }
            lstAniAddion.ItemsSource = AdditionalList;
        }

        /// <summary>
        /// Resolves the action and object references first, then rebuilds the collision-ID source
        /// and the follow-object list.
        /// </summary>
        private void SetControllerValues()
        {
            chxConDirect.IsChecked = controller.direct;
            chxConRuneve.IsChecked = controller.runeve;
            chxConInShap.IsChecked = controller.inshap;
            nudConChecTi.Number = controller.checti;
            nudConDisRad.Number = controller.disrad;
            nudConHeight.Number = controller.height;
            vecConMinVec.Vector3 = controller.minvec;
            vecConMaxVec.Vector3 = controller.maxvec;
            cbxConCheTyp.SelectedValue = controller.typech;
            cbxConCompar.SelectedValue = controller.compar;
            cbxConRotAxi.SelectedValue = controller.rotaxs;
            astConAction.SelectedObject = wnd.resources.GetAction(controller.action);
            astConiActio.SelectedObject = wnd.resources.GetAction(controller.actioi);
            astConSObjec.SelectedObject = wnd.resources.GetObject(controller.objecs);
            SetControllerCheckShape();

            // Resetting ItemsSource to null before reassigning forces the combo to reload even
            // when GetLevel returns the same collection. If the level is not found, the source
            // stays null.
            cbxConObGTID.ItemsSource = null;
            cbxConObGTID.ItemsSource = wnd.resources.GetLevel(obj.SceneIndex)?.CollisionIDs;
            cbxConObGTID.SelectedValue = controller.obgtid;
            // An obgtid of -1 selects object type 0, and any other value selects type 1.
            // ControllerObjectTypeChanged then runs with that choice.
            cbxConObjTyp.SelectedIndex = controller.obgtid == -1 ? 0 : 1;
            ControllerObjectTypeChanged();

            // Rebuilt from fsobjs in stored order. A null fsobjs leaves the list empty.
            CtrlObjectList.Clear();
            if (controller.fsobjs != null)
            {
                foreach (var cobj in controller.fsobjs) CtrlObjectList.Add(wnd.resources.GetObject(cobj));
            }
            lstConFsObjs.ItemsSource = CtrlObjectList;
        }

        /// <summary>
        /// Loads the run-once flag, the time value and the action reference into the timer panel.
        /// </summary>
        private void SetTimerValues()
        {
            chxTimOnceru.IsChecked = timer.onceru;
            nudTimTimeru.Number = timer.timeru;
            astTimAction.SelectedObject = wnd.resources.GetAction(timer.action);
        }

        /// <summary>
        /// SetLightType is called after all values are loaded, with typeli cast to LightType, so it
        /// works on fields that are already filled.
        /// </summary>
        private void SetLightValues()
        {
            cbxLigTypeli.SelectedValue = light.typeli;
            nudLigRadius.Number = light.radius;
            nudLigICutof.Number = light.icutof;
            nudLigOCutof.Number = light.ocutof;
            nudLigMultip.Number = light.multip;
            cpkLigColorV.SelectedColor = Utils.GetColorByUInt((uint)light.colorv);
            cpkLigAmbien.SelectedColor = Utils.GetColorByUInt((uint)light.ambien);
            cpkLigDiffus.SelectedColor = Utils.GetColorByUInt((uint)light.diffus);
            cpkLigSpecul.SelectedColor = Utils.GetColorByUInt((uint)light.specul);
            vecLigAddVec.Vector3 = light.addvec;
            vecLigTarget.Vector3 = light.target;

            SetLightType((LightType)light.typeli);
        }

        /// <summary>
        /// The sky box and sky dome loaders below resolve their shader and texture indices through
        /// wnd.resources and convert their stored int colors through uint.
        /// </summary>
        private void SetSkyBoxValues()
        {
            nudSkBSizesk.Number = skybox.sizesk;
            cpkSkBColors.SelectedColor = Utils.GetColorByUInt((uint)skybox.colors);
            astSkBShader.SelectedObject = wnd.resources.GetShader(skybox.progra);
            astSkBTextur.SelectedObject = wnd.resources.GetTexture(skybox.textur);
        }

        private void SetSkyDomeValues()
        {
            nudSkDRadius.Number = skydome.radius;
            nudSkDSpeedv.Number = skydome.speedv;
            cpkSkDColors.SelectedColor = Utils.GetColorByUInt((uint)skydome.colors);
            astSkDShader.SelectedObject = wnd.resources.GetShader(skydome.progra);
            astSkDTextur.SelectedObject = wnd.resources.GetTexture(skydome.textur);
        }

        /// <summary>
        /// Loads the line thickness, color, texture and both end points.
        /// </summary>
        private void SetLineValues()
        {
            nudLinThickn.Number = line.thickn;
            cpkLinColorb.SelectedColor = Utils.GetColorByUInt((uint)line.colorb);
            astLinTextur.SelectedObject = wnd.resources.GetTexture(line.textur);
            vecLinPoint1.Vector3 = line.point1;
            vecLinPoint2.Vector3 = line.point2;
        }

        /// <summary>
        /// The water panel has two color and texture sets and a single shader.
        /// </summary>
        private void SetWaterValues()
        {
            nudWatWidthv.Number = water.widthv;
            nudWatLength.Number = water.length;
            nudWatSpeed1.Number = water.speed1;
            nudWatSpeed2.Number = water.speed2;
            nudWatDegre1.Number = water.degre1;
            nudWatDegre2.Number = water.degre2;
            nudWatDistan.Number = water.distan;
            nudWatTScale.Number = water.tscale;
            cpkWatColor1.SelectedColor = Utils.GetColorByUInt((uint)water.color1);
            cpkWatColor2.SelectedColor = Utils.GetColorByUInt((uint)water.color2);
            astWatTextu1.SelectedObject = wnd.resources.GetTexture(water.txidx1);
            astWatTextu2.SelectedObject = wnd.resources.GetTexture(water.txidx2);
            astWatShader.SelectedObject = wnd.resources.GetShader(water.prgidx);
        }

        /// <summary>
        /// The 2D frame settings use five states at array positions 0 to 4, so hofcnt, vefcnt,
        /// fctime and texidx must each hold at least five entries. Mesh, camera and billboard
        /// indices of -1 mean none, and the other values are looked up within the object's scene.
        /// </summary>
        private void SetHumanValues()
        {
            cbxHumModeHu.SelectedIndex = human.modehu;
            cbxHumAnType.SelectedValue = human.antype;
            astHumMindex.SelectedObject = human.mindex == -1 ? null : wnd.resources.GetMesh(human.mindex, obj.SceneIndex);
            astHumCindex.SelectedObject = human.cindex == -1 ? null : wnd.resources.GetCamera(human.cindex, obj.SceneIndex);
            astHumBindex.SelectedObject = human.bindex == -1 ? null : wnd.resources.GetBillboard(human.bindex, obj.SceneIndex);
            nudHumSpwalH.Number = human.spwalh;
            nudHumSpwalF.Number = human.spwalf;
            nudHumSpwalD.Number = human.spwald;
            nudHumSpwalM.Number = human.spwalm;
            nudHumSpJump.Number = human.spjump;
            nudHumFHId2D.Number = human.hofcnt[0];
            nudHumFVId2D.Number = human.vefcnt[0];
            nudHumFCId2D.Number = human.fctime[0];
            cbxHumIdTe2D.SelectedObject = wnd.resources.GetTexture(human.texidx[0]);
            nudHumFHWa2D.Number = human.hofcnt[1];
            nudHumFVWa2D.Number = human.vefcnt[1];
            nudHumFCWa2D.Number = human.fctime[1];
            cbxHumWaTe2D.SelectedObject = wnd.resources.GetTexture(human.texidx[1]);
            nudHumFHJu2D.Number = human.hofcnt[2];
            nudHumFVJu2D.Number = human.vefcnt[2];
            nudHumFCJu2D.Number = human.fctime[2];
            cbxHumJuTe2D.SelectedObject = wnd.resources.GetTexture(human.texidx[2]);
            nudHumFHCr2D.Number = human.hofcnt[3];
            nudHumFVCr2D.Number = human.vefcnt[3];
            nudHumFCCr2D.Number = human.fctime[3];
            cbxHumCrTe2D.SelectedObject = wnd.resources.GetTexture(human.texidx[3]);
            nudHumFHDe2D.Number = human.hofcnt[4];
            nudHumFVDe2D.Number = human.vefcnt[4];
            nudHumFCDe2D.Number = human.fctime[4];
            cbxHumDeTe2D.SelectedObject = wnd.resources.GetTexture(human.texidx[4]);
            // The bone list is reset to null and reassigned so it reloads even if human.bones is
            // the same instance, and its selection is cleared. ChangeHumanMode runs last, after
            // the mode combo is set.
            lstHumBoneLs.ItemsSource = null;
            lstHumBoneLs.ItemsSource = human.bones;
            lstHumBoneLs.SelectedItem = null;
            ChangeHumanMode();
        }

        /// <summary>
        /// Loads the unbounded and blur flags and the three blur settings.
        /// </summary>
        private void SetPostProcessValues()
        {
            chxPPrUnboun.IsChecked = postprocess.unboun;
            chxPPrBlurEf.IsChecked = postprocess.bluref;
            nudPPrBRadiu.Number = postprocess.bradiu;
            nudPPrBSizev.Number = postprocess.bsizev;
            nudPPrBInten.Number = postprocess.binten;
        }

        /// <summary>
        /// Rebuilds GroupList from group.@object in stored order, resolving each entry through
        /// GetObject.
        /// </summary>
        private void SetGroupValues()
        {
            GroupList.Clear();
            foreach (var cobj in group.@object) GroupList.Add(wnd.resources.GetObject(cobj));
            alcGrpObject.ItemsSource = GroupList;
        }
    }
    #endregion

    #region === Properties Value Assignement To Object ===
    public partial class ObjectCtrl : UserControl
    {
        /// <summary>
        /// Does nothing while Editing or Changing is set, or when Objects is null. Only entries
        /// with index above -1, type above 0 and level above -1 are sent to the engine, with sname
        /// passed through unchanged. RegisterObjectsOperation runs once after the loop, even if no
        /// entry qualified.
        /// </summary>
        private void UpdateObjectParameter(string param, object value, string sname = null)
        {
            if (!Editing && !Changing && Objects != null)
            {
                foreach (CA3D_COBJECT cobj in Objects)
                    if (cobj.index > -1 && cobj.type > 0 && cobj.level > -1) MainWindow.EVNEBEX.UpdateObject_CA3D(cobj, param, value, sname);
                wnd.scene.RegisterObjectsOperation();
            }
        }

        /// <summary>
        /// Comparing IsChecked with true turns an indeterminate (null) checkbox into false. With no
        /// blend mode selected, blendv falls back to 1.
        /// </summary>
        private void GetObjectValues(CA3D_OBJECT cobject)
        {
            cobject.visibl = chxObjVisibl.IsChecked == true;
            cobject.rtoaar = chxObjVisiIA.IsChecked == true;
            cobject.dftest = chxObjDisTes.IsChecked == true;
            cobject.fogeef = chxObjFogEff.IsChecked == true;
            cobject.enable = chxObjEnable.IsChecked == true;
            cobject.shadow = chxObjShadow.IsChecked == true;
            cobject.blendv = cbxObjBlendv.SelectedValue != null ? (int)cbxObjBlendv.SelectedValue : 1;
            cobject.scalev = vecObjScalev.Vector3;
            cobject.rotati = vecObjRotati.Vector3;
            cobject.positi = vecObjPositi.Vector3;
            cobject.center = vecObjCenter.Vector3;
            cobject.tagval = tbxObjGroTag.Text;
            cobject.tagidv = CollisionID;
        }

        /// <summary>
        /// The inverse of SetPhysixValues, writing into the given instance. The shown full height
        /// is halved, so 1.5 is stored as 0.75.
        /// </summary>
        private void GetPhysixValues(CA3D_PHYSIX physix)
        {
            physix.colsha = cbxPhyColSha.SelectedIndex;
            physix.massob = (float)nudPhyMassOb.Number;
            physix.fricti = (float)nudPhyFricti.Number;
            physix.restit = (float)nudPhyRestit.Number;
            physix.lindam = (float)nudPhyLinDam.Number;
            physix.angdam = (float)nudPhyAngDam.Number;
            physix.radiu1 = (float)nudPhyRadiu1.Number;
            physix.radiu2 = (float)nudPhyRadiu2.Number;
            physix.hheigh = (float)nudPhyHHeigh.Number * 0.5f;
            physix.lfacto = vecPhyLinear.Vector3;
            physix.afacto = vecPhyAngula.Vector3;
            // With no constraint type selected, cntype falls back to 0.
            physix.constr.cntype = cbxPhyAttTyp.SelectedValue != null ? (int)cbxPhyAttTyp.SelectedValue : 0;
            physix.constr.cccoli = chxPhyAttCCC.IsChecked == true;
            physix.constr.userfa = chxPhyAttReA.IsChecked == true;
            physix.constr.softva = (float)nudPhyAttSof.Number;
            physix.constr.factor = (float)nudPhyAttFac.Number;
            physix.constr.relaxa = (float)nudPhyAttRel.Number;
            physix.constr.axisia = vecPhyAttAxA.Vector3;
            physix.constr.axisib = vecPhyAttAxB.Vector3;
            physix.constr.pivfra = vecPhyAttPFA.Vector3;
            physix.constr.pivfrb = vecPhyAttPFB.Vector3;
            physix.constr.movmin = vecPhyAttLiN.Vector3;
            physix.constr.movmax = vecPhyAttLiM.Vector3;
            physix.constr.rotmin = vecPhyAttAnN.Vector3;
            physix.constr.rotmax = vecPhyAttAnM.Vector3;

            var cobj = cbxPhyAttObj.SelectedObject as ObjectGame;
            // The attached object is stored as index, scene index and type. With nothing selected,
            // a default CA3D_COBJECT is stored instead of null.
            if (cobj != null) physix.attobj = new CA3D_COBJECT(cobj.Index, cobj.SceneIndex, (int)cobj.Type);
            else physix.attobj = new CA3D_COBJECT();
        }

        /// <summary>
        /// Copies the object name and physics into mesh. Texture speeds are kept only while motion
        /// is enabled.
        /// </summary>
        private void GetMeshValues()
        {
            mesh.nameom = obj.Name;
            GetPhysixValues(mesh.physix);
            if (chxMotEnable.IsChecked == true) mesh.texspe = new CA3D_VEC2((float)nudMotUSpeed.Number, (float)nudMotVSpeed.Number);
            else
            {
                // With motion disabled, the speed controls are zeroed under Changing so their
                // change notifications cannot reach UpdateObjectParameter. Storing (0, 0) also
                // makes SetMeshValues show motion as unchecked on reload.
                Changing = true;
                nudMotUSpeed.Number = 0.0;
                nudMotVSpeed.Number = 0.0;
                mesh.texspe = new CA3D_VEC2(0.0f, 0.0f);
                Changing = false;
            }
        }

        private void GetAnimateMeshValues()
        {
            // Editing stays true for the whole read-back, so any change raised while the fields
            // are copied is not forwarded through UpdateObjectParameter.
            Editing = true; amesh.nameom = obj.Name;
            amesh.playan = chxAmePlayAn.IsChecked == true;
            amesh.stopaf = chxAmeSAfter.IsChecked == true;
            // With no action selected, -1 is stored, which SetAnimateMeshValues treats as none.
            amesh.action = astAmeAction.SelectedObject?.Index ?? -1;
            // With no animation selected, the current animation index is kept.
            amesh.curani = (cbxAmeAnimat.SelectedItem as CA3D_ANIMATION)?.indexa ?? amesh.curani;
            GetPhysixValues(amesh.physix);
            Editing = false;
        }

        /// <summary>
        /// No background flag is read back: the radius is stored as shown, and the background
        /// checkbox is derived from it on reload.
        /// </summary>
        private void GetSoundBoxValues()
        {
            soundbox.autopl = chxSbxAutPly.IsChecked == true;
            soundbox.loopsn = chxSbxLopPly.IsChecked == true;
            soundbox.radius = (float)nudSbxRadius.Number;
            soundbox.volume = (float)nudSbxVolume.Number;
            soundbox.speeds = (float)nudSbxSpeedp.Number;
            // With no sound file selected, -1 is stored, matching the check in SetSoundBoxValues.
            soundbox.indexs = cbxSbxSndFil.SelectedObject?.Index ?? -1;
        }

        private void GetParticleSystemValues()
        {
            particlesys.repeat = chxPSYRepeat.IsChecked == true;
            particlesys.rotate = chxPSYRotate.IsChecked == true;
            particlesys.airres = chxPSYResist.IsChecked == true;
            particlesys.mparti = (int)nudPSYMaxPar.Number;
            particlesys.ntorel = (int)nudPSYNumRel.Number;
            particlesys.lifsyc = (float)nudPSYLifSyc.Number;
            particlesys.fisize = (float)nudPSYFirSiz.Number;
            particlesys.lasize = (float)nudPSYLasSiz.Number;
            particlesys.relint = (float)nudPSYRelInt.Number;
            particlesys.speedp = (float)nudPSYSpeedP.Number;
            particlesys.vlocva = (float)nudPSYVelVar.Number;
            // Colors go from the picker to uint and then to int, the reverse of
            // SetParticleSystemValues. For example, 0xFFFFFFFF is stored as -1.
            particlesys.fcolor = (int)Utils.GetUIntByColor(cpkPSYFColor.SelectedColor);
            particlesys.lcolor = (int)Utils.GetUIntByColor(cpkPSYLColor.SelectedColor);
            // Unlike the sound file, the texture and shader have no fallback, so both selectors
            // must hold an object when this runs.
            particlesys.textur = cbxPSYTextur.SelectedObject.Index;
            particlesys.progra = cbxPSYShader.SelectedObject.Index;
            particlesys.gravit = vecPSYGravit.Vector3;
            particlesys.veloci = vecPSYVeloci.Vector3;
            particlesys.winddi = vecPSYWindDi.Vector3;
            // The plane is updated last, using the selected list position, the collision response
            // index, the bounce factor, and the plane's position and normal.
            UpdateParticleSystemPlane(lbxPSYPlnLst.SelectedIndex, cbxPSYColRes.SelectedIndex, (float)nudPSYBouFac.Number, vecPSYPlnPos.Vector3, vecPSYPlnNor.Vector3);
        }
    }
    #endregion
}
