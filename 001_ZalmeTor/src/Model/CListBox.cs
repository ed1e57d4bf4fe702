/*
 * Wraps a scene's list-box control in the same way as the combo box: a CA3D_LISTBOX struct is kept
 * locally and pushed to MainWindow.EVNEBEX under Index and SceneIndex whenever it changes. Update
 * is the editing path (push, font reference, undo step, scene XML, save list). GetClass reads the
 * live state back before snapshotting it. The single tracked reference is "fontid", a name that
 * must match the struct field, because RefrenceDeleting and UpdateReferences set that field
 * through reflection.
 */
using ZalmeTor.Source;
using System;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [Serializable]
    public class CListBox : ControlGame, IReferenceChecker, IOperation
    {
        public CA3DCLR.CA3D_LISTBOX listbox;

        #region Constructors
        /// <summary>
        /// Model-only setup; EVNEBEX is not called.
        /// </summary>
        public CListBox(int i, string name)
        {
            Index = i;
            Name = name;
            Type = ControlType.ListBox;
            AssetType = ResourceType.ListBox;
            Icon = "..\\Image\\ListBoxDoc.png";
            listbox = new CA3DCLR.CA3D_LISTBOX();
        }
        /// <summary>
        /// For iidx -1 or -3, EVNEBEX's return value becomes Index, and the font reference and an
        /// add undo entry are recorded; otherwise Index is i and nothing is sent.
        /// </summary>
        public CListBox(int i, string n, float x, float y, int iidx, int scene)
        {
            Index = i;
            Name = n;
            Type = ControlType.ListBox;
            AssetType = ResourceType.ListBox;
            Icon = "..\\Image\\ListBoxDoc.png";
            SceneIndex = scene;
            listbox = new CA3DCLR.CA3D_LISTBOX();
            listbox.x = x;
            listbox.y = y;
            if (iidx == -1 || iidx == -3)
            {
                Index = MainWindow.EVNEBEX.UpdateListBox_CA3D(iidx, SceneIndex, listbox);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
        }
        #endregion
        public void Update(CA3DCLR.CA3D_LISTBOX t, string name)
        {
            Name = name;
            listbox = t;
            MainWindow.EVNEBEX.UpdateListBox_CA3D(Index, SceneIndex, listbox);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            App.MainWin.scene.UpdateXML();
            AddToSaveList();
        }
        /// <summary>
        /// Refreshes listbox through GetListBoxCtrl before storing a Utils.Clone in PreObject, so
        /// the saved prior state matches EVNEBEX rather than the last local edit.
        /// </summary>
        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetListBoxCtrl(Index, SceneIndex, listbox);
            PreObject = Utils.Clone<CA3DCLR.CA3D_LISTBOX>(listbox);
            return listbox;
        }
        public override object GetClassWithoutUpdate()
        {
            return listbox;
        }
        /// <summary>
        /// The snapshot in obj.Main is taken through Utils.Clone before sending; obj.Add
        /// additionally attaches the control to the screen with the list-box type id.
        /// </summary>
        public override void SetClass(TagClass obj)
        {
            listbox = Utils.Clone<CA3DCLR.CA3D_LISTBOX>(obj.Main as CA3DCLR.CA3D_LISTBOX);
            MainWindow.EVNEBEX.UpdateListBox_CA3D(Index, SceneIndex, listbox);
            AddToSaveList();
            if (obj.Add)MainWindow.EVNEBEX.AddScreenChild_CA3D(Index, SceneIndex, (int)CA3DCLR.IDLIST.I_CALISTBOX);
        }
        public void CheckReference()
        {
            ReferenceChecker.AddProperty(this, new Property(0, "fontid", "fontid", ""), ResourceType.Font, listbox.fontid,-1);
        }

        /// <summary>
        /// Re-reads the list box so the other fields keep their live values, then sets the named
        /// field to 0.
        /// </summary>
        public void RefrenceDeleting(UsageReference reference)
        {
            MainWindow.EVNEBEX.GetListBoxCtrl(Index,SceneIndex,listbox);
            listbox.GetType().GetField(reference.Property.Name).SetValue(listbox, 0);
            MainWindow.EVNEBEX.UpdateListBox_CA3D(Index, SceneIndex, listbox);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            listbox = obj as CA3DCLR.CA3D_LISTBOX;
            MainWindow.EVNEBEX.UpdateListBox_CA3D(Index, SceneIndex, listbox);
            AddToSaveList();
        }

        /// <summary>
        /// Writes each referenced asset's Index into the field named by the reference, so "fontid"
        /// pointing at a font with Index 2 gives fontid 2. A null or empty list leaves obj's values
        /// as they are.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            listbox = obj as CA3DCLR.CA3D_LISTBOX;
            if (References != null && References.Count > 0)
            {
                foreach (var item in References)
                {
                    listbox.GetType().GetField(item.Property.Name).SetValue(listbox, item.Object.Index);
                }
            }
            MainWindow.EVNEBEX.UpdateListBox_CA3D(Index, SceneIndex, listbox);
        }
    }
}
