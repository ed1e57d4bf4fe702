/*
 * Copies the values shown in the object-properties editor into per-type data records (aura,
 * camera, light and so on) and pushes them to the selected object. UpdateObject is the hub: for
 * the current type it fills the shared fields with GetObjectValues, then the type-specific fields
 * with one of the GetXValues methods, calls the object's Update and finally notifies wnd. Most
 * change handlers either call UpdateObject or, when several objects are selected, send one named
 * parameter through UpdateObjectParameter instead. The Editing and Changing flags suppress
 * UpdateObject; the particle collision-plane methods set Changing while they write controls or the
 * plane list so those writes are not sent back as edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZalmeTor.Source;
using ZalmeTor.Model;
using System.Windows.Controls;
using System.Windows;
using ZalmeTor.UserControls;
using CA3DCLR;

namespace ZalmeTor.Controls
{
    public partial class ObjectCtrl : UserControl
    {
        /// <summary>
        /// Fills the aura record from its controls. Numeric boxes are narrowed to float or int, and
        /// colors go through Utils.GetUIntByColor and are then cast to int, so a uint with the top
        /// bit set becomes a negative int unless checked arithmetic is enabled. The particle
        /// selection is stored as -1 when the selected entry is named "None"; otherwise its Index
        /// is stored.
        /// </summary>
        private void GetAuraValues()
        {
            aura.usedco = chxAurUseDeC.IsChecked == true;
            aura.folcam = chxAurFolCam.IsChecked == true;
            aura.rayrad = (float)nudAurRayRad.Number;
            aura.rmhegh = (float)nudAurMaxHei.Number;
            aura.rmwidt = (float)nudAurMaxWit.Number;
            aura.maxzra = (float)nudAurMaxZSt.Number;
            aura.rnhegh = (float)nudAurMinHei.Number;
            aura.rnwidt = (float)nudAurMinWit.Number;
            aura.pdista = (float)nudAurPlaDis.Number;
            aura.ramspd = (float)nudAurRayCMS.Number;
            aura.ranspd = (float)nudAurRayCNS.Number;
            aura.rcount = (int)nudAurRayCou.Number;
            aura.pcount = (int)nudAurPlaCou.Number;
            aura.maskco = (int)Utils.GetUIntByColor(cpkAurMasCol.SelectedColor);
            aura.rcolor = (int)Utils.GetUIntByColor(cpkAurRayCol.SelectedColor);
            aura.rtexid = astAurRayTex.SelectedObject.Index;
            aura.shader = astAurShader.SelectedObject.Index;
            // Tests the display name, not the Index, so an entry named "None" is stored as -1
            // whatever its index is.
            if (astAurPartic.SelectedObject.Name != "None") aura.parsys = astAurPartic.SelectedObject.Index;
            else aura.parsys = -1;
        }

        /// <summary>
        /// Fills the billboard record, including its look-at target and physics values. The target
        /// is stored as a (Index, SceneIndex, Type) triple built from the chosen game object. An
        /// empty CA3D_COBJECT is stored when nothing is selected or the selection is not an
        /// ObjectGame.
        /// </summary>
        private void GetBillboardValues()
        {
            // The 'as' cast yields null for a non-ObjectGame selection, which then takes the
            // empty-reference branch below.
            ObjectGame ap = astBilLookat.SelectedObject as ObjectGame;

            billboard.useani = chxBilUseAni.IsChecked == true;
            billboard.usemat = chxBilUseMat.IsChecked == true;
            billboard.height = (float)nudBilHeight.Number;
            billboard.utextu = (float)nudBilUTextu.Number;
            billboard.vtextu = (float)nudBilVTextu.Number;
            billboard.offsex = (float)nudBilOffseX.Number;
            billboard.offsey = (float)nudBilOffseY.Number;
            billboard.widthb = (float)nudBilWidthb.Number;
            billboard.colorb = (int)Utils.GetUIntByColor(cpkBilColorb.SelectedColor);
            billboard.textur = astBilTextur.SelectedObject.Index;
            billboard.progra = astBilShader.SelectedObject.Index;
            if (ap != null) billboard.look = new CA3D_COBJECT(ap.Index, ap.SceneIndex, (int)ap.Type);
            else billboard.look = new CA3D_COBJECT();

            // Physics values live in a sub-record of the billboard, and GetPhysixValues fills that
            // sub-record in place.
            GetPhysixValues(billboard.physix);
        }

        /// <summary>
        /// Fills the elf record and validates its shell object. Camera, Animator, Area, Controller,
        /// Elf, Light, Timer and Spline objects are refused as shells. Only an accepted shell
        /// causes the physics values to be read.
        /// </summary>
        private void GetElfValues()
        {
            ObjectGame ap = astElfShellO.SelectedObject as ObjectGame;

            elf.updrot = chxElfUpdRot.IsChecked == true;
            elf.updsca = chxElfUpdScl.IsChecked == true;

            if (ap != null)
            {
                // Accepted shells are those whose type is not one of the eight listed here; any
                // other ObjectType passes.
                if (ap.Type != ObjectType.Camera && ap.Type != ObjectType.Animator && ap.Type != ObjectType.Area && ap.Type != ObjectType.Controller &&
                    ap.Type != ObjectType.Elf && ap.Type != ObjectType.Light && ap.Type != ObjectType.Timer && ap.Type != ObjectType.Spline)
                {
                    elf.shell = new CA3D_COBJECT(ap.Index, ap.SceneIndex, (int)ap.Type);
                    GetPhysixValues(elf.physix);
                }
                else
                {
                    // Clears the picker and warns the user. elf.shell keeps its previous value in
                    // this branch, and the physics values are not read.
                    astElfShellO.SelectedObject = null;

                    NotifyCenter.ShowMainMessage("Msg_ImpossibleSelect", MessageType.Warnning, 8000);
                }
            }
            else elf.shell = new CA3D_COBJECT();
        }

        /// <summary>
        /// SelectedValue is unboxed straight to int, so the combo box must hold a selection whose
        /// value is an int.
        /// </summary>
        private void GetAreaValues()
        {
            area.actype = (int)cbxAreActTyp.SelectedValue;
        }

        private void GetSplineValues()
        {
            spline.widthv = (float)nudSplWidthv.Number;
        }
        
        /// <summary>
        /// Fills the camera record. The target and follow objects are each stored as an (Index,
        /// SceneIndex, Type) triple, or as an empty CA3D_COBJECT when their picker holds nothing.
        /// The vector fields are taken as whole Vector3 values from their boxes.
        /// </summary>
        private void GetCameraValues()
        {
            ObjectGame ao = astCamTarget.SelectedObject as ObjectGame;
            ObjectGame fo = astCamFollow.SelectedObject as ObjectGame;

            camera.rlimen = chxCamRLimEn.IsChecked == true;
            camera.enablp = chxCamEnablP.IsChecked == true;

            camera.znearp = (float)nudCamZNearv.Number;
            camera.zfarpl = (float)nudCamZFarva.Number;

            camera.fodist = (float)nudCamFolDis.Number;
            camera.fovcam = (float)nudCamFovCam.Number;

            camera.ovdist = (float)nudCamOVDDis.Number;

            if (ao != null) camera.target = new CA3D_COBJECT(ao.Index, ao.SceneIndex, (int)ao.Type);
            else camera.target = new CA3D_COBJECT();

            if (fo != null) camera.follow = new CA3D_COBJECT(fo.Index, fo.SceneIndex, (int)fo.Type);
            else camera.follow = new CA3D_COBJECT();

            camera.tarvec = vecCamTarVec.Vector3;
            camera.taradd = vecCamTarAdd.Vector3;
            camera.camadd = vecCamCamAdd.Vector3;
            camera.rlimin = vecCamRLiMin.Vector3;
            camera.rlimax = vecCamRLiMax.Vector3;

            // Free mode is on only when the second mode entry (index 1) is chosen; index 0 and no
            // selection both give false.
            camera.freemo = cbxCamModeTy.SelectedIndex == 1;
        }
        
        /// <summary>
        /// Fills the animator record: flags, timing and range numbers, the two vectors, the action
        /// indices and the driven and followed object references.
        /// </summary>
        private void GetAnimateValues()
        {
            ObjectGame o = astAniObject.SelectedObject as ObjectGame;
            ObjectGame f = astAniFolObj.SelectedObject as ObjectGame;
            animate.anityp = (int)cbxAniAniTyp.SelectedValue;
            animate.playan = chxAniPlayAn.IsChecked == true;
            animate.safter = chxAniSAfter.IsChecked == true;
            animate.reseta = chxAniReseta.IsChecked == true;

            animate.speedv = (float)nudAniSpeedv.Number;
            animate.degree = (float)nudAniDegree.Number;
            animate.minval = (float)nudAniMinVal.Number;
            animate.maxval = (float)nudAniMaxVal.Number;
            animate.mintim = (float)nudAniMinTim.Number;
            animate.maxtim = (float)nudAniMaxTim.Number;
            animate.addvec = vecAniAddVec.Vector3;
            animate.lockve = vecAniLockVe.Vector3;

            animate.action = astAniAction.SelectedObject.Index;
            animate.sactio = astAniSActio.SelectedObject.Index;

            // Shifts the axis selection down by one, so index 0 and no selection both map to -1.
            // For example, index 2 is stored as 1.
            animate.statev = cbxAniMoAxis.SelectedIndex == -1 ? -1 : cbxAniMoAxis.SelectedIndex - 1;

            // The '@' prefix lets the C# keyword 'object' be used as a field name.
            if (o != null) animate.@object = new CA3D_COBJECT(o.Index, o.SceneIndex, (int)o.Type);
            else animate.@object = new CA3D_COBJECT();
            if (f != null) animate.follow = new CA3D_COBJECT(f.Index, f.SceneIndex, (int)f.Type);
            else animate.follow = new CA3D_COBJECT();
        }
        
        /// <summary>
        /// Fills the controller record. Three combo-box values are unboxed to int and must
        /// therefore be set. The object-type id is the only combo box here that falls back to -1
        /// when nothing is selected.
        /// </summary>
        private void GetControllerValues()
        {
            ObjectGame o = astConSObjec.SelectedObject as ObjectGame;

            controller.direct = chxConDirect.IsChecked == true;
            controller.runeve = chxConRuneve.IsChecked == true;
            controller.inshap = chxConInShap.IsChecked == true;

            controller.checti = (float)nudConChecTi.Number;
            controller.disrad = (float)nudConDisRad.Number;
            controller.height = (float)nudConHeight.Number;

            controller.minvec = vecConMinVec.Vector3;
            controller.maxvec = vecConMaxVec.Vector3;
            controller.typech = (int)cbxConCheTyp.SelectedValue;
            controller.compar = (int)cbxConCompar.SelectedValue;
            controller.rotaxs = (int)cbxConRotAxi.SelectedValue;

            controller.action = astConAction.SelectedObject.Index;
            controller.actioi = astConiActio.SelectedObject.Index;
            // Unlike typech, compar and rotaxs above, a null SelectedValue is tolerated here and
            // stored as -1.
            controller.obgtid = cbxConObGTID.SelectedValue != null ? (int)cbxConObGTID.SelectedValue : -1;

            if (o != null) controller.objecs = new CA3D_COBJECT(o.Index, o.SceneIndex, (int)o.Type);
            else controller.objecs = new CA3D_COBJECT();
        }

        /// <summary>
        /// Fills the timer record: run-once flag, time value and the action index to run.
        /// </summary>
        private void GetTimerValues()
        {
            timer.onceru = chxTimOnceru.IsChecked == true;

            timer.timeru = (float)nudTimTimeru.Number;

            timer.action = astTimAction.SelectedObject.Index;
        }

        /// <summary>
        /// Fills the light record. All four colors are converted through GetUIntByColor and cast to
        /// int in the same way as in the other records.
        /// </summary>
        private void GetLightValues()
        {
            light.typeli = (int)cbxLigTypeli.SelectedValue;

            light.radius = (float)nudLigRadius.Number;
            light.icutof = (float)nudLigICutof.Number;
            light.ocutof = (float)nudLigOCutof.Number;
            light.multip = (float)nudLigMultip.Number;
            light.colorv = (int)Utils.GetUIntByColor(cpkLigColorV.SelectedColor);
            light.ambien = (int)Utils.GetUIntByColor(cpkLigAmbien.SelectedColor);
            light.diffus = (int)Utils.GetUIntByColor(cpkLigDiffus.SelectedColor);
            light.specul = (int)Utils.GetUIntByColor(cpkLigSpecul.SelectedColor);

            light.addvec = vecLigAddVec.Vector3;
            light.target = vecLigTarget.Vector3;
        }

        /// <summary>
        /// Fills the sky box record with its size, tint color, shader index and texture index.
        /// </summary>
        private void GetSkyBoxValues()
        {
            skybox.sizesk = (float)nudSkBSizesk.Number;

            skybox.colors = (int)Utils.GetUIntByColor(cpkSkBColors.SelectedColor);

            skybox.progra = astSkBShader.SelectedObject.Index;
            skybox.textur = astSkBTextur.SelectedObject.Index;
        }

        /// <summary>
        /// Fills the sky dome record; it takes a radius and speed where the sky box takes a size.
        /// </summary>
        private void GetSkyDomeValues()
        {
            skydome.radius = (float)nudSkDRadius.Number;
            skydome.speedv = (float)nudSkDSpeedv.Number;
            skydome.colors = (int)Utils.GetUIntByColor(cpkSkDColors.SelectedColor);

            skydome.progra = astSkDShader.SelectedObject.Index;
            skydome.textur = astSkDTextur.SelectedObject.Index;
        }

        /// <summary>
        /// Fills the line record: thickness, color, texture and the two end points taken from
        /// vector boxes.
        /// </summary>
        private void GetLineValues()
        {
            line.thickn = (float)nudLinThickn.Number;
            line.colorb = (int)Utils.GetUIntByColor(cpkLinColorb.SelectedColor);

            line.textur = astLinTextur.SelectedObject.Index;

            line.point1 = vecLinPoint1.Vector3;
            line.point2 = vecLinPoint2.Vector3;
        }

        /// <summary>
        /// Fills the water record: two speeds, two angles, two colors and two texture indices,
        /// along with size, distance, texture scale and shader.
        /// </summary>
        private void GetWaterValues()
        {
            water.widthv = (float)nudWatWidthv.Number;
            water.length = (float)nudWatLength.Number;
            water.speed1 = (float)nudWatSpeed1.Number;
            water.speed2 = (float)nudWatSpeed2.Number;
            water.degre1 = (float)nudWatDegre1.Number;
            water.degre2 = (float)nudWatDegre2.Number;
            water.distan = (float)nudWatDistan.Number;
            water.tscale = (float)nudWatTScale.Number;
            water.color1= (int)Utils.GetUIntByColor(cpkWatColor1.SelectedColor);
            water.color2 = (int)Utils.GetUIntByColor(cpkWatColor2.SelectedColor);

            water.txidx1 = astWatTextu1.SelectedObject.Index;
            water.txidx2 = astWatTextu2.SelectedObject.Index;
            water.prgidx = astWatShader.SelectedObject.Index;
        }

        /// <summary>
        /// Fills the human record. The mode is the raw combo-box position. The three asset slots
        /// store the picker's list position, or -1 when the selected entry's SceneIndex is -1. The
        /// per-state arrays are filled at slots 0 to 4, each slot from its own group of controls,
        /// so the arrays must already hold at least five entries.
        /// </summary>
        private void GetHumanValues()
        {
            human.modehu = cbxHumModeHu.SelectedIndex;
            human.antype = (int)cbxHumAnType.SelectedValue;

            // Stores SelectedIndex, the position in the picker, not the selected object's Index.
            // Only the -1 case comes from the object itself.
            human.mindex = astHumMindex.SelectedObject.SceneIndex == -1 ? -1 : astHumMindex.SelectedIndex;
            human.cindex = astHumCindex.SelectedObject.SceneIndex == -1 ? -1 : astHumCindex.SelectedIndex;
            human.bindex = astHumBindex.SelectedObject.SceneIndex == -1 ? -1 : astHumBindex.SelectedIndex;

            human.spwalh = (float)nudHumSpwalH.Number;
            human.spwalf = (float)nudHumSpwalF.Number;
            human.spwald = (float)nudHumSpwalD.Number;
            human.spwalm = (float)nudHumSpwalM.Number;
            human.spjump = (float)nudHumSpJump.Number;

            human.hofcnt[0] = (int)nudHumFHId2D.Number;
            human.vefcnt[0] = (int)nudHumFVId2D.Number;
            human.fctime[0] = (float)nudHumFCId2D.Number;
            human.texidx[0] = cbxHumIdTe2D.SelectedObject.Index;

            human.hofcnt[1] = (int)nudHumFHWa2D.Number;
            human.vefcnt[1] = (int)nudHumFVWa2D.Number;
            human.fctime[1] = (float)nudHumFCWa2D.Number;
            human.texidx[1] = cbxHumWaTe2D.SelectedObject.Index;

            human.hofcnt[2] = (int)nudHumFHJu2D.Number;
            human.vefcnt[2] = (int)nudHumFVJu2D.Number;
            human.fctime[2] = (float)nudHumFCJu2D.Number;
            human.texidx[2] = cbxHumJuTe2D.SelectedObject.Index;

            human.hofcnt[3] = (int)nudHumFHCr2D.Number;
            human.vefcnt[3] = (int)nudHumFVCr2D.Number;
            human.fctime[3] = (float)nudHumFCCr2D.Number;
            human.texidx[3] = cbxHumCrTe2D.SelectedObject.Index;

            human.hofcnt[4] = (int)nudHumFHDe2D.Number;
            human.vefcnt[4] = (int)nudHumFVDe2D.Number;
            human.fctime[4] = (float)nudHumFCDe2D.Number;
            human.texidx[4] = cbxHumDeTe2D.SelectedObject.Index;
        }

        /// <summary>
        /// Fills the post-process record; the blur radius is stored as an int while the other two
        /// blur values are floats.
        /// </summary>
        private void GetPostProcessValues()
        {
            postprocess.unboun = chxPPrUnboun.IsChecked == true;
            postprocess.bluref = chxPPrBlurEf.IsChecked == true;

            postprocess.bradiu = (int)nudPPrBRadiu.Number;
            postprocess.bsizev = (float)nudPPrBSizev.Number;
            postprocess.binten = (float)nudPPrBInten.Number;
        }

        /// <summary>
        /// Rebuilds the group's member list from GroupList every time. A fresh list replaces the
        /// old one, so members removed from GroupList drop out, and each member is stored as an
        /// (Index, SceneIndex, AssetType) triple.
        /// </summary>
        private void GetGroupValues()
        {
            group.@object = new List<CA3D_COBJECT>();
            foreach (Asset item in GroupList) group.@object.Add(new CA3D_COBJECT(item.Index, item.SceneIndex, (int)item.AssetType));
        }

        /// <summary>
        /// Regenerates the plane list labels from particlesys.copcnt, so that count must match the
        /// engine's plane count. "D2" pads to two digits: a count of 3 gives "Collision Plane 01",
        /// "02" and "03", while plane 100 and above show three digits.
        /// </summary>
        private void UpdateCollisionPlaneList()
        {
            List<string> items = new List<string>();

            for (int i = 0; i < particlesys.copcnt; i++) items.Add("Collision Plane " + (i + 1).ToString("D2"));
            
            // Replacing ItemsSource rebuilds the list, so any previous selection does not carry
            // over.
            lbxPSYPlnLst.ItemsSource = items;
        }

        /// <summary>
        /// Pushes the editor state into the selected object, but only when neither Editing nor
        /// Changing is set, so programmatic control updates do not write back. For each type the
        /// shared fields are read before the type-specific ones, then the record is handed to the
        /// object's Update. Each 'as' cast assumes obj matches the type held in 'type'. Mesh and
        /// AnimateMesh updates take no name; every other type also passes obj.Name.
        /// </summary>
        private void UpdateObject()
        {
            if (!Editing && !Changing)
            {
                switch (type)
                {
                    case ObjectType.StaticMesh:
                        GetObjectValues(mesh);
                        GetMeshValues();
                        (obj as Mesh).Update(mesh);
                        break;

                    case ObjectType.AnimateMesh:
                        GetObjectValues(amesh);
                        GetAnimateMeshValues();
                        (obj as AnimateMesh).Update(amesh);
                        break;

                    case ObjectType.Aura:
                        GetObjectValues(aura);
                        GetAuraValues();
                        (obj as Aura).Update(aura, obj.Name);
                        break;

                    case ObjectType.Billboard:
                        GetObjectValues(billboard);
                        GetBillboardValues();
                        (obj as Billboard).Update(billboard, obj.Name);
                        break;

                    case ObjectType.Elf:
                        GetObjectValues(elf);
                        GetElfValues();
                        (obj as Elf).Update(elf, obj.Name);
                        break;

                    case ObjectType.Area:
                        GetObjectValues(area);
                        GetAreaValues();
                        (obj as Area).Update(area, obj.Name);
                        break;

                    case ObjectType.Spline:
                        GetObjectValues(spline);
                        GetSplineValues();
                        (obj as Spline).Update(spline, obj.Name);
                        break;

                    // Firefly and Fog copy nothing, yet still reach wnd.Update below, as does any
                    // type not listed in the switch.
                    case ObjectType.Firefly:
                        break;

                    case ObjectType.ParticleSystem:
                        GetObjectValues(particlesys);
                        GetParticleSystemValues();
                        (obj as ParticleSystem).Update(particlesys, obj.Name);
                        break;

                    case ObjectType.Group:
                        GetObjectValues(group);
                        GetGroupValues();
                        (obj as Group).Update(group, obj.Name);
                        break;

                    case ObjectType.Fog:
                        break;

                    case ObjectType.SoundBox:
                        GetObjectValues(soundbox);
                        GetSoundBoxValues();
                        (obj as SoundBox).Update(soundbox, obj.Name);
                        break;

                    case ObjectType.Camera:
                        GetObjectValues(camera);
                        GetCameraValues();
                        (obj as Camera).Update(camera, obj.Name);
                        break;

                    case ObjectType.Animator:
                        GetObjectValues(animate);
                        GetAnimateValues();
                        (obj as Animate).Update(animate, obj.Name);
                        break;

                    case ObjectType.Controller:
                        GetObjectValues(controller);
                        GetControllerValues();
                        (obj as Controller).Update(controller, obj.Name);
                        break;

                    case ObjectType.Timer:
                        GetObjectValues(timer);
                        GetTimerValues();
                        (obj as Timer).Update(timer, obj.Name);
                        break;

                    case ObjectType.Light:
                        GetObjectValues(light);
                        GetLightValues();
                        (obj as Light).Update(light, obj.Name);
                        break;

                    case ObjectType.SkyBox:
                        GetObjectValues(skybox);
                        GetSkyBoxValues();
                        (obj as SkyBox).Update(skybox, obj.Name);
                        break;

                    case ObjectType.SkyDome:
                        GetObjectValues(skydome);
                        GetSkyDomeValues();
                        (obj as SkyDome).Update(skydome, obj.Name);
                        break;

                    case ObjectType.Line:
                        GetObjectValues(line);
                        GetLineValues();
                        (obj as LineGame).Update(line, obj.Name);
                        break;

                    case ObjectType.Water:
                        GetObjectValues(water);
                        GetWaterValues();
                        (obj as Water).Update(water, obj.Name);
                        break;

                    case ObjectType.Human:
                        GetObjectValues(human);
                        GetHumanValues();
                        (obj as Human).Update(human, obj.Name);
                        break;

                    case ObjectType.PostProcess:
                        GetObjectValues(postprocess);
                        GetPostProcessValues();
                        (obj as PostProcess).Update(postprocess, obj.Name);
                        break;
                }
                // Notifies the main window after every type, including those that copied nothing.
                wnd.Update(obj,true);
            }
        }
        
        /// <summary>
        /// Applies the new name only when ReferenceChecker.RenameAsset accepts it; a refused rename
        /// sends no update.
        /// </summary>
        private void TbxName_NameChanged(object sender, TextChangedEventArgs e)
        {
            if (ReferenceChecker.RenameAsset(obj, tbxName.Text)) UpdateObject();
        }
        
        /// <summary>
        /// With several objects selected, only the visibility parameter is sent by name; with a
        /// single object the whole editor state is pushed through UpdateObject.
        /// </summary>
        private void ChxObjVisibl_Click(object sender, RoutedEventArgs e)
        {
            if (multiple) UpdateObjectParameter("visibl", chxObjVisibl.IsChecked == true, null);
            else UpdateObject();
        }

        /// <summary>
        /// In multi-select mode the combo's SelectedValue is passed on unconverted, as an object.
        /// </summary>
        private void CbxObjBlendv_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (multiple) UpdateObjectParameter("blendv", cbxObjBlendv.SelectedValue, null);
            else UpdateObject();
        }

        /// <summary>
        /// In multi-select mode only the axis being edited is sent. GetValueAxis supplies its value
        /// and GetPropAxis the suffix "x", "y" or "z", with "positi" as the parameter name.
        /// </summary>
        private void VecObjPositi_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (multiple) UpdateObjectParameter("positi", GetValueAxis(vecObjPositi), GetPropAxis(vecObjPositi.SelectedAxis));
            else UpdateObject();
        }

        /// <summary>
        /// Maps the selected axis to its lower-case letter; any other value gives an empty string.
        /// </summary>
        private string GetPropAxis(VectorBox.AxisBox axis)
        {
            switch (axis)
            {
                case VectorBox.AxisBox.X: return "x";
                case VectorBox.AxisBox.Y: return "y";
                case VectorBox.AxisBox.Z: return "z";
                case VectorBox.AxisBox.W: return "w";
            }
            return "";
        }

        /// <summary>
        /// Reads the selected component from the box's Vector3. There is no W component to read, so
        /// W and any other axis give 0.
        /// </summary>
        private float GetValueAxis(VectorBox vbox)
        {
            switch (vbox.SelectedAxis)
            {
                case VectorBox.AxisBox.X: return vbox.Vector3.x;
                case VectorBox.AxisBox.Y: return vbox.Vector3.y;
                case VectorBox.AxisBox.Z: return vbox.Vector3.z;
            }
            return 0;
        }
        
        /// <summary>
        /// Radius changes always push the whole record, without the multi-select check.
        /// </summary>
        private void NudSbxRadius_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        private void CpkPSYFColor_SelectedColorChanged(object sender, RoutedEventArgs e)
        {
            UpdateObject();
        }

        /// <summary>
        /// Plays the sound box's sound file. Nothing happens when there is no sound box record,
        /// when its index is -1 or lower, or when the resource lookup returns null.
        /// </summary>
        private void BtnSbxSndPly_Click(object sender, RoutedEventArgs e)
        {
            if (soundbox != null)
            {
                if (soundbox.indexs > -1)
                {
                    SoundFile sou = wnd.resources.GetSoundFile(soundbox.indexs);

                    if (sou != null) sou.Play();
                }
            }
        }
        
        /// <summary>
        /// Stops the sound file, with the same guards as the play button.
        /// </summary>
        private void BtnSbxSndStp_Click(object sender, RoutedEventArgs e)
        {
            if (soundbox != null)
            {
                if (soundbox.indexs > -1)
                {
                    SoundFile sou = wnd.resources.GetSoundFile(soundbox.indexs);

                    if (sou != null) sou.Stop();
                }
            }
        }

        // PARTICLE SYSTEM PLANE
        private void LbxPSYPlnLst_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection (-1) reads nothing, which the add and delete buttons rely on
            // when they reset the selection.
            if (lbxPSYPlnLst.SelectedIndex != -1)
            {
                // Keeps the control writes below from running UpdateObject while the plane's
                // stored values are being loaded into the editor.
                Changing = true;

                int cr = 0;
                float bf = 0;
                CA3D_VEC3 pos = new CA3D_VEC3(),
                    nor = new CA3D_VEC3();
                
                ParticleSystem psy = obj as ParticleSystem;
                // Reads the selected plane from the engine; cr and bf come back by ref, and pos
                // and nor are handed over and then shown in the vector boxes.
                MainWindow.EVNEBEX.GetParticleSystemCollisionPlane_CA3D(psy.Index, psy.SceneIndex, lbxPSYPlnLst.SelectedIndex, ref cr, ref bf, pos, nor);

                nudPSYBouFac.Number = bf;
                // The collision result is shown as a combo-box position, so cr must be a valid
                // index into that list.
                cbxPSYColRes.SelectedIndex = cr;
                vecPSYPlnPos.Vector3 = pos;
                vecPSYPlnNor.Vector3 = nor;

                Changing = false;
            }
        }

        /// <summary>
        /// Metodo para Actualizar un plano de una particula, estando el controlador seleccionado y con los datos correspondientes.
        /// </summary>
        /// <param name="index">Indica el plano que va a ser guardado</param>
        /// <param name="cr">Indica si el plano detiene a la particula o por el contrario, es traspasado.</param>
        /// <param name="bf">Indica la cantidad de 'bounce' o rebote que tiene al colisionar</param>
        /// <param name="pos">Indica la posición del plano en 3D en coordenadas X, Y, Z</param>
        /// <param name="nor">Indica la dirección normal del plano en 3D en coordenadas X, Y, Z</param>
        private void UpdateParticleSystemPlane(int index, int cr, float bf, CA3D_VEC3 pos, CA3D_VEC3 nor)
        {
            // Index -1, meaning no plane is selected, writes nothing.
            if(index != -1)
            {
                ParticleSystem psy = obj as ParticleSystem;
                MainWindow.EVNEBEX.SetParticleSystemCollisionPlane_CA3D(psy.Index, psy.SceneIndex, index, cr, bf, pos, nor);
            }
        }

        /// <summary>
        /// El método añade un plano de manera interna al sistema de particula seleccionado.
        /// </summary>
        private void AddParticleSystemPlane()
        {
            // The engine call and the local count change together, and the list is then rebuilt
            // from copcnt. Changing stays set throughout so that any handlers fired by rebuilding
            // the list do not push values.
            Changing = true;

            ParticleSystem psy = obj as ParticleSystem;
            MainWindow.EVNEBEX.AddParticleSystemCollisionPlane_CA3D(psy.Index, psy.SceneIndex);

            // Keeps the local count in step with the engine; UpdateCollisionPlaneList builds its
            // labels from this number.
            particlesys.copcnt++;

            UpdateCollisionPlaneList();

            Changing = false;
        }

        /// <summary>
        /// El método elimina un plano de la lista interna del sistema de partícula.
        /// </summary>
        /// <param name="index">Indice del plano que se va a eliminar</param>
        private void DeleteParticleSystemPlane(int index)
        {
            // Index -1 means no selection and is ignored, so deleting with nothing selected has no
            // effect.
            if (index != -1)
            {
                Changing = true;

                ParticleSystem psy = obj as ParticleSystem;
                MainWindow.EVNEBEX.DeleteParticleSystemCollisionPlane_CA3D(psy.Index, psy.SceneIndex, index);

                // Decremented only after the engine delete, so the relabelled list shrinks by one;
                // planes after the deleted one move up a position.
                particlesys.copcnt--;

                UpdateCollisionPlaneList();

                Changing = false;
            }
        }

        /// <summary>
        /// Eliminar todos los planos de colisión
        /// </summary>
        private void DeleteAllParticleSystemPlane()
        {
            // Deletes from the last index down so earlier indices stay valid while the list
            // shrinks. With three planes it deletes 2, 1, then 0; the loop bound is read once at
            // the start.
            for (int i = lbxPSYPlnLst.Items.Count - 1; i >= 0; i--) DeleteParticleSystemPlane(i);
        }

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            // The new plane is added at the engine end; clearing the selection afterwards leaves
            // no plane loaded into the editor.
            AddParticleSystemPlane();
            lbxPSYPlnLst.SelectedIndex = -1;
        }

        private void BtnDel_Click(object sender, RoutedEventArgs e)
        {
            // Passes the current selection, which is -1 when nothing is selected and then does
            // nothing.
            DeleteParticleSystemPlane(lbxPSYPlnLst.SelectedIndex);
            lbxPSYPlnLst.SelectedIndex = -1;
        }
        
        /// <summary>
        /// Any asset-picker change pushes the whole object state, subject to the Editing and
        /// Changing checks in UpdateObject.
        /// </summary>
        private void AstObject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateObject();
        }

        /// <summary>
        /// A texture change for the particle system pushes the whole object, not only the texture
        /// field.
        /// </summary>
        private void CbxPSYTextur_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateObject();
        }
    }
}
