/*
 * Wraps a native CA3D_ELF record as an editor scene object and mirrors it in the engine through
 * MainWindow.EVNEBEX with UpdateElf_CA3D and GetElf_CA3D. Its one registered link is the shell.
 * The shell can be set by applying an Elf record, or by applying a mesh through SetClass, which
 * turns that Mesh into the shell link. Creation, edits, undo/redo replays and reference changes
 * each end by writing the record to the engine.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [Serializable]
    public class Elf : ObjectGame, IReferenceChecker, IOperation
    {
        /// <summary>
        /// Held record that GetClass refreshes in place and the other mutators replace or edit.
        /// </summary>
        public CA3D_ELF elf;

        #region Constructors

        public Elf(int i, int l, string n, float x, float y, float z)
        {
            Name = n;
            SceneIndex = l;
            Type = ObjectType.Elf;
            AssetType = ResourceType.Elf;
            Icon = @"..\Image\ElfDoc.png";
            elf = new CA3D_ELF();
            elf.positi = new CA3D_VEC3(x, y, z);
            // -1 or -3 creates a new engine entry and records an undoable Add. Any other value is
            // adopted as an existing index.
            if (i == -1 || i == -3)
            {
                Index = MainWindow.EVNEBEX.UpdateElf_CA3D(-1, SceneIndex, elf);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else
                Index = i;
        }

        public void Update(CA3D_ELF e, string name)
        {
            Name = name;
            // Written to the engine before CheckReference, so the registered shell link matches
            // what was just stored.
            elf = e;
            MainWindow.EVNEBEX.UpdateElf_CA3D(Index, SceneIndex, elf);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetElf_CA3D(Index, SceneIndex, elf);
            // Snapshot of the freshly read engine state, kept in PreObject.
            PreObject = Utils.Clone<CA3D_ELF>(elf);
            return elf;
        }

        public override object GetClassWithoutUpdate()
        {
            return elf;
        }

        public override void SetClass(TagClass obj)
        {
            // Three cases. An Elf record replaces the held one. A mesh record moves the elf to the
            // mesh's position and links the mesh as shell. Anything else leaves the record as is
            // but still pushes it and marks it for saving.
            if (obj.Main is CA3D_ELF)
                elf = Utils.Clone<CA3D_ELF>(obj.Main as CA3D_ELF);
            else if (obj.Main is CA3D_MESH)
            {
                // obj.Tag must be the Mesh matching obj.Main, since its Index and SceneIndex build
                // the shell link below.
                Mesh m = obj.Tag as Mesh;
                CA3D_MESH temp = Utils.Clone<CA3D_MESH>(obj.Main as CA3D_MESH);
                elf.positi = temp.positi;
                // The shell link is built from the mesh's Index and SceneIndex with 607 as the
                // third argument.
                elf.shell = new CA3D_COBJECT(m.Index, m.SceneIndex, 607);
            }
            MainWindow.EVNEBEX.UpdateElf_CA3D(Index, SceneIndex, elf);
            AddToSaveList();
        }

        public void CheckReference()
        {
            // The shell's stored type, index and level are passed as they are.
            ReferenceChecker.AddProperty(this, new Property(0, "shell", "Shell", ""), (ResourceType)elf.shell.type, elf.shell.index, elf.shell.level);
        }

        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetElf_CA3D(Index, SceneIndex, elf);
            // Clearing the shell sets only its index to -1. Other names are treated as public
            // CA3D_ELF field names and set to 0 by reflection, so they must match a field exactly.
            if (usage.Property.Name == "shell")
                elf.shell.index = -1;
            else
                typeof(CA3D_ELF).GetField(usage.Property.Name).SetValue(elf, 0);
            MainWindow.EVNEBEX.UpdateElf_CA3D(Index, SceneIndex, elf);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            // Applies the undo/redo state and writes it to the engine.
            elf = obj as CA3D_ELF;
            MainWindow.EVNEBEX.UpdateElf_CA3D(Index, SceneIndex, elf);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            elf = obj as CA3D_ELF;
            // shell is rebound to the referenced object's GetCA3DObject value. Any other name
            // receives r.Object.Index in the same-named field.
            if (References != null && References.Count > 0)
            {
                foreach (var r in References)
                {
                    if (r.Property.Name == "shell")
                        elf.shell = r.Object.GetCA3DObject();
                    else
                        typeof(CA3D_ELF).GetField(r.Property.Name).SetValue(elf, r.Object.Index);
                }
            }
            MainWindow.EVNEBEX.UpdateElf_CA3D(Index, SceneIndex, elf);
        }
        #endregion Constructors
    }
}
