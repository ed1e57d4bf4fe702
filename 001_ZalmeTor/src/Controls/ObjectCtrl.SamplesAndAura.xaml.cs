/*
 * Event handlers for an object-editing control, part of a larger partial class, that copy control
 * values into the edited scene object. Particle presets fill every particle field with fixed
 * values and then push the object once. The object, motion-texture and physics handlers work in
 * one of two ways. When `multiple` is set, they send one named parameter through
 * UpdateObjectParameter. Otherwise they rebuild the object with UpdateObject. The aura section
 * shows up to ten plane entries, loads the selected plane into the editors, and writes edits back
 * as a whole plane through Aura.Update. The shared `Changing` flag is raised while code writes to
 * controls, so handlers that check it skip their updates.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalmeTor.Source;
using CA3DCLR;
using System.Windows.Threading;
using ZalmeTor.Model;
using ZalmeTor.UserControls;
using ZalmeTor.Windows;
using Newtonsoft.Json;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace ZalmeTor.Controls
{
    public partial class ObjectCtrl : UserControl
    {
        #region PARTICLE

        /// <summary>
        /// Applies a numbered preset. It clears the existing particle planes, and for any tag it
        /// sets repeat on and shader 3. A tag outside 1–4 falls to default, which still ends with
        /// UpdateObject and the timer start.
        /// </summary>
        private void CbxPSYSample_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = cbxPSYSample.SelectedItem as ComboBoxItem;
            if (item != null)
            {
                Editing = true;
                DeleteAllParticleSystemPlane();
                // The tag is parsed as an int, so a non-numeric tag throws FormatException and a
                // null Tag throws NullReferenceException before any field changes.
                var sample = int.Parse(item.Tag.ToString());
                chxPSYRepeat.IsChecked = true;
                cbxPSYShader.SelectedObject = wnd.resources.GetShader(3);
                switch (sample)
                {
                    case 1:
                        cbxObjBlendv.Text = "ONE";
                        chxPSYResist.IsChecked = true;
                        chxPSYRotate.IsChecked = false;
                        nudPSYMaxPar.Number = 30;
                        nudPSYNumRel.Number = 1;
                        nudPSYRelInt.Number = 0.003f;
                        nudPSYFirSiz.Number = 0.15f;
                        nudPSYLasSiz.Number = 0.01f;
                        nudPSYLifSyc.Number = 0.13f;
                        nudPSYSpeedP.Number = 0.0002f;
                        nudPSYVelVar.Number = 4;
                        // Colors are ARGB hex strings, so the first two hex digits give alpha. For
                        // example, 0x32 gives an alpha of 50 out of 255 for the first color.
                        cpkPSYFColor.SelectedColor = (Color)ColorConverter.ConvertFromString("#32F09100");
                        cpkPSYLColor.SelectedColor = (Color)ColorConverter.ConvertFromString("#C0A00D00");
                        cbxPSYTextur.SelectedObject = wnd.resources.GetTexture(0);
                        vecPSYVeloci.Vector3 = new CA3D_VEC3(0, 0, 5);
                        vecPSYGravit.Vector3 = new CA3D_VEC3(0, 0, 0);
                        vecPSYWindDi.Vector3 = new CA3D_VEC3(0, 0, 0);
                        break;
                    case 2:
                        cbxObjBlendv.Text = "ONE";
                        chxPSYResist.IsChecked = true;
                        chxPSYRotate.IsChecked = false;
                        nudPSYMaxPar.Number = 15;
                        nudPSYNumRel.Number = 1;
                        nudPSYRelInt.Number = 0.005f;
                        nudPSYFirSiz.Number = 0.4f;
                        nudPSYLasSiz.Number = 0.4f;
                        nudPSYLifSyc.Number = 0.1f;
                        nudPSYSpeedP.Number = 0.0002f;
                        nudPSYVelVar.Number = 0.5;
                        cpkPSYFColor.SelectedColor = (Color)ColorConverter.ConvertFromString("#82E8C300");
                        cpkPSYLColor.SelectedColor = (Color)ColorConverter.ConvertFromString("#0AF23600");
                        cbxPSYTextur.SelectedObject = wnd.resources.GetTexture(8);
                        vecPSYVeloci.Vector3 = new CA3D_VEC3(0, 0, 4);
                        vecPSYGravit.Vector3 = new CA3D_VEC3(0, 0, 0);
                        vecPSYWindDi.Vector3 = new CA3D_VEC3(0, 0, 0);
                        break;
                    case 3:
                        cbxObjBlendv.Text = "ONE_MINUS_SOURCE_ALPHA";
                        chxPSYResist.IsChecked = true;
                        chxPSYRotate.IsChecked = true;
                        nudPSYMaxPar.Number = 70;
                        nudPSYNumRel.Number = 1;
                        nudPSYRelInt.Number = 0.003f;
                        nudPSYFirSiz.Number = 0.15f;
                        nudPSYLasSiz.Number = 0.3f;
                        nudPSYLifSyc.Number = 0.13f;
                        nudPSYSpeedP.Number = 0.0001f;
                        nudPSYVelVar.Number = 1;
                        cpkPSYFColor.SelectedColor = (Color)ColorConverter.ConvertFromString("#96C2C1C2");
                        cpkPSYLColor.SelectedColor = (Color)ColorConverter.ConvertFromString("#00363636");
                        cbxPSYTextur.SelectedObject = wnd.resources.GetTexture(10);
                        vecPSYVeloci.Vector3 = new CA3D_VEC3(0, 0, 5);
                        vecPSYGravit.Vector3 = new CA3D_VEC3(0, 0, 0);
                        vecPSYWindDi.Vector3 = new CA3D_VEC3(0, 40, 0);
                        break;
                    case 4:
                        cbxObjBlendv.Text = "ONE";
                        chxPSYResist.IsChecked = false;
                        chxPSYRotate.IsChecked = true;
                        // This preset is far denser than the others: 400 particles with 4 released
                        // per interval, against at most 70 and 1 in the others.
                        nudPSYMaxPar.Number = 400;
                        nudPSYNumRel.Number = 4;
                        nudPSYRelInt.Number = 0.003f;
                        nudPSYFirSiz.Number = 0.4f;
                        nudPSYLasSiz.Number = 0.6f;
                        nudPSYLifSyc.Number = 0.75f;
                        nudPSYSpeedP.Number = 0.0007f;
                        nudPSYVelVar.Number = 1.9f;
                        cpkPSYFColor.SelectedColor = (Color)ColorConverter.ConvertFromString("#5096EBC8");
                        cpkPSYLColor.SelectedColor = (Color)ColorConverter.ConvertFromString("#0ADCF0DC");
                        cbxPSYTextur.SelectedObject = wnd.resources.GetTexture(9);
                        vecPSYVeloci.Vector3 = new CA3D_VEC3(0, 0, -20);
                        vecPSYGravit.Vector3 = new CA3D_VEC3(0, 0, -10);
                        vecPSYWindDi.Vector3 = new CA3D_VEC3(0, 0, 0);
                        // This is the only preset that adds a particle plane. Because all planes
                        // were deleted at the start, it is the only plane that follows.
                        AddParticleSystemPlane();
                        UpdateParticleSystemPlane(0, 0, 0, new CA3D_VEC3(0, 0, -10), new CA3D_VEC3(0, 0, 1));
                        break;
                    default: break;
                }
                // Editing is cleared before UpdateObject, so the single push happens only after
                // every field holds the preset's values. UpdateTimer is then started.
                Editing = false;
                UpdateObject();
                UpdateTimer.Start();
            }
        }

        #endregion

        #region OBJECT

        /// <summary>
        /// Each object-flag handler follows the same split. With several objects selected, only
        /// this key and boolean go to UpdateObjectParameter with no sub-key. With one object, the
        /// whole object is rebuilt from the controls.
        /// </summary>
        private void ChxObjVisiIA_Click(object sender, RoutedEventArgs e)
        {
            if (multiple)
            {
                UpdateObjectParameter("rtoaar", chxObjVisiIA.IsChecked == true, null);
            }
            else UpdateObject();
        }
        private void ChxObjDisTes_Click(object sender, RoutedEventArgs e)
        {
            if (multiple)
            {
                UpdateObjectParameter("dftest", chxObjDisTes.IsChecked == true, null);
            }
            else UpdateObject();
        }
        private void ChxObjFogEff_Click(object sender, RoutedEventArgs e)
        {
            if (multiple)
            {
                UpdateObjectParameter("fogeef", chxObjFogEff.IsChecked == true, null);
            }
            else UpdateObject();
        }

        /// <summary>
        /// GetValueAxis gives the value of the vector editor's selected axis, and GetPropAxis names
        /// that axis. A multi-object edit therefore changes only that component on each object, not
        /// all three.
        /// </summary>
        private void VecObjScalev_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (multiple) UpdateObjectParameter("scalev", GetValueAxis(vecObjScalev), GetPropAxis(vecObjScalev.SelectedAxis));
            else UpdateObject();
        }
        private void VecObjRotati_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (multiple) UpdateObjectParameter("rotati", GetValueAxis(vecObjRotati), GetPropAxis(vecObjRotati.SelectedAxis));
            else UpdateObject();
        }

        /// <summary>
        /// Returns the texture scroll speeds when motion is enabled. When it is disabled, it zeroes
        /// both speed fields and returns (0, 0). For example, with U at 0.5 and the box unchecked,
        /// both editors read 0 afterwards.
        /// </summary>
        private CA3D_VEC2 GetMotionTextureVec()
        {
            if (chxMotEnable.IsChecked == true) return new CA3D_VEC2((float)nudMotUSpeed.Number, (float)nudMotVSpeed.Number);
            else
            {
                // Changing is held across both writes. If those writes raise the speed handlers,
                // their multi-selection branches see the flag and do not send texspe again
                // mid-reset.
                Changing = true;
                nudMotUSpeed.Number = 0;
                nudMotVSpeed.Number = 0;
                Changing = false;
                return new CA3D_VEC2(0, 0);
            }
        }
        /// <summary>
        /// The enable box and both speed editors all send the same texspe vector. Toggling any one
        /// of them resends U and V together.
        /// </summary>
        private void ChxMotEnable_Click(object sender, RoutedEventArgs e)
        {
            if (multiple)
            {
                // The Changing check drops clicks that arrive while speeds are being reset by
                // code. The single-object branch does not check the flag.
                if (!Changing) UpdateObjectParameter("texspe", GetMotionTextureVec(), null);
            }
            else UpdateObject();
        }
        private void NudMotUSpeed_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (multiple)
            {
                if (!Changing) UpdateObjectParameter("texspe", GetMotionTextureVec(), null);
            }
            else UpdateObject();
        }
        private void NudMotVSpeed_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (multiple)
            {
                if (!Changing) UpdateObjectParameter("texspe", GetMotionTextureVec(), null);
            }
            else UpdateObject();
        }

        #endregion

        #region PHYSIC

        /// <summary>
        /// Physics values all travel under the physix key, with a sub-key naming the field. The
        /// collision shape is sent as the combo's integer index, while the other fields go as
        /// floats.
        /// </summary>
        private void CbxPhyColSha_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (multiple) UpdateObjectParameter("physix", cbxPhyColSha.SelectedIndex, "colsha");
            else UpdateObject();
        }
        private void NudPhyMassOb_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (multiple) UpdateObjectParameter("physix", (float)nudPhyMassOb.Number, "massob");
            else UpdateObject();
        }
        private void NudPhyFricti_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (multiple) UpdateObjectParameter("physix", (float)nudPhyFricti.Number, "fricti");
            else UpdateObject();
        }
        private void NudPhyRestit_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (multiple) UpdateObjectParameter("physix", (float)nudPhyRestit.Number, "restit");
            else UpdateObject();
        }
        private void NudPhyLinDam_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (multiple) UpdateObjectParameter("physix", (float)nudPhyLinDam.Number, "lindam");
            else UpdateObject();
        }
        private void NudPhyAngDam_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (multiple) UpdateObjectParameter("physix", (float)nudPhyAngDam.Number, "angdam");
            else UpdateObject();
        }

        #endregion

        #region AURA

        /// <summary>
        /// The list visibility is refreshed before the object update, so both follow the new count.
        /// A count of zero clears the selection, which raises LstAurPla_SelectionChanged and hides
        /// the plane group box.
        /// </summary>
        private void NudAurPlaCou_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateAuraPlaneList();
            UpdateObject();
            if (nudAurPlaCou.Number == 0) lstAurPla.SelectedItem = null;
        }
        /// <summary>
        /// Shows the first `count` entries and collapses the rest. For example, a count of 3 shows
        /// entries 0–2 and collapses 3–9. The indices run to 9, so the list needs at least ten
        /// items and the count must stay within ten.
        /// </summary>
        private void UpdateAuraPlaneList()
        {
            for (int i = 0; i < nudAurPlaCou.Number; i++)
                (lstAurPla.Items[i] as ListBoxItem).Visibility = Visibility.Visible;
            for (int i = (int)nudAurPlaCou.Number; i < 10; i++)
                (lstAurPla.Items[i] as ListBoxItem).Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// The plane editor is visible only while a plane is selected. The selected index is used
        /// directly as the plane index.
        /// </summary>
        private void LstAurPla_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lstAurPla.SelectedItem != null)
            {
                gbxPlane.Visibility = Visibility.Visible;
                SetAuraPlaneValues(lstAurPla.SelectedIndex);
            }
            else gbxPlane.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Loads one stored plane into the editors. Changing is held for the whole load, so each
        /// control write does not make UpdateAuraPlaneValues rebuild and send a half-loaded plane.
        /// </summary>
        private void SetAuraPlaneValues(int pidx)
        {
            Changing = true;
            var plane = (obj as Aura).aura.planes[pidx];
            chxAurRotPla.IsChecked = plane.rotate;
            chxAurChaAlp.IsChecked = plane.chaalp;
            nudAurSizePl.Number = plane.sizepl;
            nudAurMaxSiz.Number = plane.maxsiz;
            nudAurOpacit.Number = plane.opacit;
            nudAurMaxOpa.Number = plane.maxopa;
            nudAurRotSpe.Number = plane.rspeed;
            nudAurScaSpe.Number = plane.sspeed;
            nudAurOpaSpe.Number = plane.ospeed;
            cpkAurPlaCol.SelectedColor = Utils.GetColorByUInt((uint)plane.colorv);
            cbxAurPlaBle.SelectedValue = plane.blendv;
            astAurPlaTex.SelectedObject = wnd.resources.GetTexture(plane.textur);
            Changing = false;
        }
        /// <summary>
        /// Builds a fresh plane from every editor and replaces the entry at the selected index,
        /// then pushes the whole aura with the object's current name. It does nothing when no plane
        /// is selected or while values are being loaded.
        /// </summary>
        private void UpdateAuraPlaneValues()
        {
            if (lstAurPla.SelectedIndex != -1 && !Changing)
            {
                var plane = new CA3D_AURAPLANE();
                plane.rotate = chxAurRotPla.IsChecked == true;
                plane.chaalp = chxAurChaAlp.IsChecked == true;
                plane.sizepl = (float)nudAurSizePl.Number;
                plane.maxsiz = (float)nudAurMaxSiz.Number;
                plane.opacit = (float)nudAurOpacit.Number;
                plane.maxopa = (float)nudAurMaxOpa.Number;
                plane.rspeed = (float)nudAurRotSpe.Number;
                plane.sspeed = (float)nudAurScaSpe.Number;
                plane.ospeed = (float)nudAurOpaSpe.Number;
                plane.colorv = (int)Utils.GetUIntByColor(cpkAurPlaCol.SelectedColor);
                // SelectedValue is cast straight to int, so the blend combo must have a selected
                // int value here.
                plane.blendv = (int)cbxAurPlaBle.SelectedValue;
                // The texture is stored as the selected asset's Index, the same value that
                // GetTexture takes when the plane is loaded.
                plane.textur = astAurPlaTex.SelectedObject.Index;
                aura.planes[lstAurPla.SelectedIndex] = plane;
                (obj as Aura).Update(aura, obj.Name);
            }
        }
        /// <summary>
        /// Each plane-editor handler rebuilds and sends the whole plane rather than the one field
        /// that changed.
        /// </summary>
        private void ChxAurRotPla_Click(object sender, RoutedEventArgs e)
        {
            UpdateAuraPlaneValues();
        }
        private void NudAurSizePl_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateAuraPlaneValues();
        }
        private void CpkAurPlaCol_SelectedColorChanged(object sender, RoutedEventArgs e)
        {
            UpdateAuraPlaneValues();
        }
        private void CbxAurPlaBle_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateAuraPlaneValues();
        }
        private void AstAurPlaTex_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateAuraPlaneValues();
        }

        #endregion
    }
}
