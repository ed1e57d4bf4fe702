/*
 * Edits one material. On load it copies the material's fields into the name box, number pickers,
 * color pickers and texture selectors. Every later control change copies all of them back, updates
 * the material and the main window, and refreshes a blended color preview. A static IsEditing flag
 * blocks the write-back while the controls are being filled, so change events raised by that
 * filling do not reach the model. Renames go through ReferenceChecker first, and the paging
 * buttons only forward to App.MainWin.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Lógica de interacción para MaterialCtrl.xaml
    /// </summary>
    public partial class MaterialCtrl : UserControl
    {
        MainWindow wnd = null;
        Model.Material material = null;

        /// <summary>
        /// Static, so one flag is shared by every MaterialCtrl instance. It is true only while
        /// UserControl_Loaded fills the controls.
        /// </summary>
        static bool IsEditing = false; //Prevents infinite loop

        private void BtnPagingPrev_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.PreviousPropertiesPaging();
        }

        private void BtnPagingNext_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.NextPropertiesPaging();
        }

        /// <summary>
        /// wnd supplies the resources used for texture lookup and receives Update calls. obj may be
        /// null, in which case the controls are neither filled nor written back.
        /// </summary>
        public MaterialCtrl(MainWindow mw, Model.Material obj)
        {
            wnd = mw;
            material = obj;
            InitializeComponent();

            
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (material != null)
            {
                IsEditing = true;

                material.GetClass();

                tbxName.Text = material.material.namemt;

                nudMatExpone.Number = material.material.expone;
                nudMatNorInt.Number = material.material.ninten;

                // Colors are stored as int and reinterpreted as uint for the picker.
                // UpdateMaterial casts them back the same way.
                cpkMatAmbien.SelectedColor = Source.Utils.GetColorByUInt((uint)material.material.ambien);
                cpkMatDiffus.SelectedColor = Source.Utils.GetColorByUInt((uint)material.material.diffus);
                cpkMatSpecul.SelectedColor = Source.Utils.GetColorByUInt((uint)material.material.specul);
                cpkMatEmissi.SelectedColor = Source.Utils.GetColorByUInt((uint)material.material.emissi);

                // A texture index of -1 or lower means no texture and leaves the selector empty.
                astMatTDiffu.SelectedObject = material.material.tdiffu > -1 ? wnd.resources.GetTexture(material.material.tdiffu) : null;
                astMatTNorma.SelectedObject = material.material.tnorma > -1 ? wnd.resources.GetTexture(material.material.tnorma) : null;


                scoMatBlendColor.Color = Source.Utils.GetMaterialResultColor(material.material);

                IsEditing = false;


            }


        }

        /// <summary>
        /// Reads every control, not only the one that changed, so all handlers can share this
        /// method. It does nothing while IsEditing is set, before the control is loaded, or when
        /// there is no material.
        /// </summary>
        private void UpdateMaterial()
        {
            //If object is null, not update, what set values directly from XAML
            if (IsEditing == false && this.IsLoaded && material != null)
            {
                material.material.expone = (float)nudMatExpone.Number;
                material.material.ninten = (float)nudMatNorInt.Number;

                material.material.ambien = (int)Source.Utils.GetUIntByColor(cpkMatAmbien.SelectedColor);
                material.material.diffus = (int)Source.Utils.GetUIntByColor(cpkMatDiffus.SelectedColor);
                material.material.specul = (int)Source.Utils.GetUIntByColor(cpkMatSpecul.SelectedColor);
                material.material.emissi = (int)Source.Utils.GetUIntByColor(cpkMatEmissi.SelectedColor);

                // An empty selector stores -1, the same value UserControl_Loaded treats as no
                // texture.
                material.material.tdiffu = astMatTDiffu.SelectedObject != null ? astMatTDiffu.SelectedObject.Index : -1;
                material.material.tnorma = astMatTNorma.SelectedObject != null ? astMatTNorma.SelectedObject.Index : -1;

                // The model is updated first, then the main window is notified with it, and then
                // the preview is recomputed from the values just written.
                material.Update();
                wnd.Update(material, true);
                scoMatBlendColor.Color = Source.Utils.GetMaterialResultColor(material.material);
            }
        }

        private void NudMatExpone_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateMaterial();
        }

        private void CpkMatAmbien_SelectedColorChanged(object sender, RoutedEventArgs e)
        {
            UpdateMaterial();
        }

        private void CpkMatDiffus_SelectedColorChanged(object sender, RoutedEventArgs e)
        {
            UpdateMaterial();
        }

        private void CpkMatSpecul_SelectedColorChanged(object sender, RoutedEventArgs e)
        {
            UpdateMaterial();
        }

        private void CpkMatEmissi_SelectedColorChanged(object sender, RoutedEventArgs e)
        {
            UpdateMaterial();
        }

        private void AstMatTDiffu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateMaterial();
        }

        private void TbxName_NameChanged(object sender, TextChangedEventArgs e)
        {
            // The new name is applied only when RenameAsset returns true. namemt is then copied
            // from material.Name, not from the text box.
            if (Source.ReferenceChecker.RenameAsset(material, tbxName.Text))
            {
                material.material.namemt = material.Name;

                UpdateMaterial();
            }
        }

        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e)
        {
        }

        private void AstMatTNorma_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateMaterial();
        }

        private void NudMatNorInt_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateMaterial();
        }
    }
}
