/*
 * Mirrors a scene's sound box in the engine, using the same create, edit, undo and restore pattern
 * as the other scene objects. Construction creates an engine entry only for index -1 or -3, and
 * any other index is adopted as loaded. Its single reference links the indexs field to a sound
 * file asset, and reflection writes that field name on deletion and remapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

using ZalmeTor.Source;

namespace ZalmeTor.Model
{
    [Serializable()]
    public class SoundBox : ObjectGame, IReferenceChecker, IOperation
    {
        public CA3DCLR.CA3D_SOUNDBOX soundbox;

        public SoundBox(int i, int l, string n, float x, float y, float z)
        {
            Name = n;
            SceneIndex = l;
            Type = ObjectType.SoundBox;
            AssetType = ResourceType.SoundBox;
            Icon = "..\\Image\\SoundBoxDoc.png";

            soundbox = new CA3DCLR.CA3D_SOUNDBOX();
            soundbox.positi = new CA3DCLR.CA3D_VEC3(x, y, z);
            // The engine is given -1 for both create indices and returns the new Index; the
            // position is already in the struct, so the box is created at (x, y, z).
            if (i == -1 || i == -3) //Create SoundBox
            {
                Index = MainWindow.EVNEBEX.UpdateSoundBox_CA3D(-1, SceneIndex, soundbox);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else //Load SoundBox
                Index = i;
        }
        public void Update(CA3DCLR.CA3D_SOUNDBOX s, string name)
        {
            Name = name;
            soundbox = s;
            MainWindow.EVNEBEX.UpdateSoundBox_CA3D(Index, SceneIndex, soundbox);
            CheckReference();

            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        #region Memory
        public override object GetClass()
        {
            // Fills soundbox from the engine before cloning it into PreObject, so the undo
            // snapshot reflects the engine's current values.
            MainWindow.EVNEBEX.GetSoundBox_CA3D(Index, SceneIndex, soundbox);
            PreObject = Utils.Clone(soundbox);
            return soundbox;
        }
        public override object GetClassWithoutUpdate() { return soundbox; }
        public override void SetClass(TagClass obj)
        {
            soundbox = Utils.Clone(obj.Main as CA3DCLR.CA3D_SOUNDBOX);
            MainWindow.EVNEBEX.UpdateSoundBox_CA3D(Index, SceneIndex, soundbox);

            AddToSaveList();
        }
        #endregion

        #region ReferenceChecker
        public void CheckReference()
        {
            ReferenceChecker.AddProperty(this, new Property(0, "indexs", "Sound File", ""), ResourceType.SoundFile, soundbox.indexs);
        }
        public void RefrenceDeleting(UsageReference usage)
        {
            // The refresh keeps every other field at its engine value; only the named field,
            // indexs being the one registered here, is zeroed before the struct is pushed back.
            MainWindow.EVNEBEX.GetSoundBox_CA3D(Index, SceneIndex, soundbox);
            soundbox.GetType().GetField(usage.Property.Name).SetValue(soundbox, 0);
            MainWindow.EVNEBEX.UpdateSoundBox_CA3D(Index, SceneIndex, soundbox);

            AddToSaveList();
        }
        #endregion

        #region IOperation
        public void UndoRedoOperation(object obj)
        {
            // The recorded object is taken as it is, without cloning, and pushed to the engine.
            soundbox = obj as CA3DCLR.CA3D_SOUNDBOX;
            MainWindow.EVNEBEX.UpdateSoundBox_CA3D(Index, SceneIndex, soundbox);

            AddToSaveList();
        }
        #endregion

        #region ContentComparer
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            soundbox = obj as CA3DCLR.CA3D_SOUNDBOX;

            if (References != null && References.Count > 0)
            {
                // Each reference's object Index is written into the field it names, so an indexs
                // reference to sound file 3 stores 3.
                foreach (UsageReference u in References)
                    soundbox.GetType().GetField(u.Property.Name).SetValue(soundbox, u.Object.Index);
            }
            MainWindow.EVNEBEX.UpdateSoundBox_CA3D(Index, SceneIndex, soundbox); //change xml
        }
        #endregion
    }
}
