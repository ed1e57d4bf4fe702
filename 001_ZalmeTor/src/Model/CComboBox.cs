/*
 * Wraps a scene's combo-box control, keeping its settings in a CA3D_COMBOBOX struct that is sent
 * to MainWindow.EVNEBEX by Index and SceneIndex. Edits go through Update, which pushes the struct,
 * registers the font reference and an undo step, and refreshes the scene XML. Undo goes through
 * UndoRedoOperation, and snapshot restores go through SetClass. References work by field name:
 * CheckReference registers the property "fontid", and RefrenceDeleting and UpdateReferences use
 * that name to find the struct field through reflection.
 */
using ZalmeTor.Source;
using System;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [Serializable]
    public class CComboBox : ControlGame, IReferenceChecker , IOperation
    {
        public CA3DCLR.CA3D_COMBOBOX combobox;
        #region Constructors
        /// <summary>
        /// Sets up the model only; nothing is sent to EVNEBEX.
        /// </summary>
        public CComboBox(int i, string name)
        {
            Index = i;
            Name = name;
            Type = ControlType.ComboBox;
            AssetType = ResourceType.ComboBox;
            Icon = "..\\Image\\ComboBoxDoc.png";
            combobox = new CA3DCLR.CA3D_COMBOBOX();
        }
        /// <summary>
        /// Only when iidx is -1 or -3 is the control sent to EVNEBEX, whose return value replaces
        /// Index; the font reference and an immediate undo entry for the add follow. Any other iidx
        /// sends nothing, and Index stays i.
        /// </summary>
        public CComboBox(int i, string n, float x, float y, int iidx, int scene)
        {
            Index = i;
            Name = n;
            Type = ControlType.ComboBox;
            AssetType = ResourceType.ComboBox;
            Icon = "..\\Image\\ComboBoxDoc.png";
            SceneIndex = scene;
            combobox = new CA3DCLR.CA3D_COMBOBOX();
            combobox.x = x;
            combobox.y = y;
            if (iidx == -1 || iidx == -3)
            {
                Index = MainWindow.EVNEBEX.UpdateComboBox_CA3D(iidx, SceneIndex, combobox);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
        }
        #endregion
         
        public void Update(CA3DCLR.CA3D_COMBOBOX t, string name)
        {
            Name = name;
            combobox = t;
            MainWindow.EVNEBEX.UpdateComboBox_CA3D(Index, SceneIndex, combobox);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            App.MainWin.scene.UpdateXML();
            AddToSaveList();
        }
        /// <summary>
        /// Fills the held struct through GetComboBoxCtrl, keeps a Utils.Clone of it in PreObject as
        /// the prior state, and returns the held struct itself.
        /// </summary>
        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetComboBoxCtrl(Index, SceneIndex, combobox);
            PreObject = Utils.Clone<CA3DCLR.CA3D_COMBOBOX>(combobox);
            return combobox;
        }
        public override object GetClassWithoutUpdate()
        {
            return combobox;
        }
        /// <summary>
        /// When obj.Add is set, the control is also attached to the screen with the combo-box type
        /// id, after its data has been sent.
        /// </summary>
        public override void SetClass(TagClass obj)
        {
            combobox = Utils.Clone<CA3DCLR.CA3D_COMBOBOX>(obj.Main as CA3DCLR.CA3D_COMBOBOX);
            MainWindow.EVNEBEX.UpdateComboBox_CA3D(Index, SceneIndex, combobox);
            AddToSaveList();
            if (obj.Add) MainWindow.EVNEBEX.AddScreenChild_CA3D(Index, SceneIndex, (int)CA3DCLR.IDLIST.I_CACOMBOBOX);
        }
        public void CheckReference()
        {
            ZalmeTor.Source.ReferenceChecker.AddProperty(this, new ZalmeTor.Source.Property(0, "fontid", "fontid", ""), ResourceType.Font, combobox.fontid,-1);
        }

        /// <summary>
        /// Reads the current data first, so only the named field changes; that field is set to 0.
        /// </summary>
        public void RefrenceDeleting(UsageReference reference)
        {
            MainWindow.EVNEBEX.GetComboBoxCtrl(Index, SceneIndex, combobox);
            combobox.GetType().GetField(reference.Property.Name).SetValue(combobox, 0);
            MainWindow.EVNEBEX.UpdateComboBox_CA3D(Index, SceneIndex, combobox);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            combobox = obj as CA3DCLR.CA3D_COMBOBOX;
            MainWindow.EVNEBEX.UpdateComboBox_CA3D(Index, SceneIndex, combobox);
            AddToSaveList();
        }

        /// <summary>
        /// Each reference writes its asset's Index into the field named by its property. For
        /// example, a reference named "fontid" to a font with Index 4 sets fontid to 4. With no
        /// references, the struct from obj is sent unchanged.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            combobox = obj as CA3DCLR.CA3D_COMBOBOX;
            if (References != null && References.Count > 0)
            {
                foreach (var item in References)
                {
                    combobox.GetType().GetField(item.Property.Name).SetValue(combobox, item.Object.Index);
                }
            }
            MainWindow.EVNEBEX.UpdateComboBox_CA3D(Index, SceneIndex, combobox);
        }

    }
}
