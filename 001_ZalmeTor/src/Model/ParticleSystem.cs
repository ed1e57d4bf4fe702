/*
 * Mirrors one particle system of a scene in the engine and holds its settings in a
 * CA3D_PARTICLESYSTEM that is pushed on every edit, undo and restore. At construction only a
 * create index reaches the engine; a load index is adopted without registering references or undo.
 * The texture and shader references are stored under the struct's own field names, which lets
 * deletion and remapping write those fields by reflection.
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
    public class ParticleSystem : ObjectGame, IReferenceChecker, IOperation
    {
        public CA3DCLR.CA3D_PARTICLESYSTEM particlesystem;

        public ParticleSystem(int i, int l, string n,float x,float y,float z)
        {
            Name = n;
            SceneIndex = l;
            Type = ObjectType.ParticleSystem;
            AssetType = ResourceType.ParticleSystem;
            Icon = "..\\Image\\ParticleSysDoc.png";

            particlesystem = new CA3DCLR.CA3D_PARTICLESYSTEM();
            // The position is set before the create call so the new engine object starts at the
            // given coordinates.
            particlesystem.positi = new CA3DCLR.CA3D_VEC3(x, y, z);
            // Both -1 and -3 create, and the engine is passed -1 in either case; the index it
            // returns becomes Index.
            if (i == -1 || i==-3) //Create ParticleSystem
            {
                Index = MainWindow.EVNEBEX.UpdateParticleSystem_CA3D(-1, SceneIndex, particlesystem);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else //Load ParticleSystem
                Index = i;
        }
        public void Update(CA3DCLR.CA3D_PARTICLESYSTEM s,string name)
        {
            Name = name;
            particlesystem = s;
            MainWindow.EVNEBEX.UpdateParticleSystem_CA3D(Index, SceneIndex, particlesystem);
            // References are registered again after the push so they follow the new texture and
            // shader values.
            CheckReference();

            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        #region Memory
        public override object GetClass()
        {
            // Reads the engine state into the held struct before cloning it as PreObject, so the
            // snapshot matches the engine rather than any local change not yet pushed.
            MainWindow.EVNEBEX.GetParticleSystem_CA3D(Index, SceneIndex, particlesystem);
            PreObject = Utils.Clone(particlesystem);
            return particlesystem;
        }
        public override object GetClassWithoutUpdate() { return particlesystem; }
        public override void SetClass(TagClass obj)
        {
            particlesystem = Utils.Clone(obj.Main as CA3DCLR.CA3D_PARTICLESYSTEM);
            MainWindow.EVNEBEX.UpdateParticleSystem_CA3D(Index, SceneIndex, particlesystem);

            AddToSaveList();
        }
        #endregion

        #region ReferenceChecker
        public void CheckReference()
        {
            // The property name must equal a field name of the struct, because RefrenceDeleting
            // and UpdateReferences look the field up with GetField on that name.
            ReferenceChecker.AddProperty(this, new Property(0, "textur", "Texture", ""), ResourceType.Texture, particlesystem.textur);
            ReferenceChecker.AddProperty(this, new Property(0, "progra", "Shader", ""), ResourceType.Shader, particlesystem.progra);
        }
        public void RefrenceDeleting(UsageReference usage)
        {
            // Refreshes first, so only the named field differs from the engine copy when it is set
            // to 0 and pushed back.
            MainWindow.EVNEBEX.GetParticleSystem_CA3D(Index, SceneIndex, particlesystem);
            particlesystem.GetType().GetField(usage.Property.Name).SetValue(particlesystem, 0);
            MainWindow.EVNEBEX.UpdateParticleSystem_CA3D(Index, SceneIndex, particlesystem);

            AddToSaveList();
        }
        #endregion

        #region IOperation
        public void UndoRedoOperation(object obj)
        {
            particlesystem = obj as CA3DCLR.CA3D_PARTICLESYSTEM;
            MainWindow.EVNEBEX.UpdateParticleSystem_CA3D(Index, SceneIndex, particlesystem);

            AddToSaveList();
        }
        #endregion

        #region ContentComparer
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            particlesystem = obj as CA3DCLR.CA3D_PARTICLESYSTEM;

            if (References != null && References.Count > 0)
            {
                // Writes each referenced object's Index into the field named by the property; a
                // textur reference to object 5 sets textur to 5.
                foreach (UsageReference u in References)
                    particlesystem.GetType().GetField(u.Property.Name).SetValue(particlesystem, u.Object.Index);
            }
            MainWindow.EVNEBEX.UpdateParticleSystem_CA3D(Index, SceneIndex, particlesystem); //change xml
        }
        #endregion
    }
}
