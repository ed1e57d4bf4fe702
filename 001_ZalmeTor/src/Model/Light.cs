/*
 * Mirrors one light in a scene as a CA3D_LIGHT kept in step with the engine. Creating it with
 * index -1 or -3 registers a new engine light and records an undoable add, while any other index
 * adopts an existing light. Update, SetClass and UndoRedoOperation push the held data to the
 * engine. GetClass refreshes it from the engine first, and lights hold no references to check.
 */
using System;
using System.Collections.Generic;
using CA3DCLR;
using ZalmeTor.Source;

namespace ZalmeTor.Model
{
    [Serializable]
    public class Light : ObjectGame, IReferenceChecker, IOperation
    {
        public CA3D_LIGHT light;

        public Light(Int32 i, Int32 l, String n, Single x, Single y, Single z)
        {
            Name = n;
            SceneIndex = l;
            Type = ObjectType.Light;
            AssetType = ResourceType.Light;
            Icon = "..\\Image\\LightDoc.png";
            light = new CA3D_LIGHT();
            light.positi = new CA3D_VEC3(x, y, z);
            if (i == -1 || i == -3)
            {
                // The engine assigns the index for a new light; only these two values trigger
                // creation.
                Index = MainWindow.EVNEBEX.UpdateLight_CA3D(-1, SceneIndex, light);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else Index = i;
        }

        public void Update(CA3D_LIGHT l, String name)
        {
            Name = name;
            light = l;
            MainWindow.EVNEBEX.UpdateLight_CA3D(Index, SceneIndex, light);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        /// <summary>
        /// Fills the held light from the engine and keeps a separate clone in PreObject, so later
        /// edits to light do not change that snapshot.
        /// </summary>
        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetLight_CA3D(Index, SceneIndex, light);
            PreObject = light.Clone<CA3D_LIGHT>();
            return light;
        }

        public override object GetClassWithoutUpdate()
        {
            return light;
        }

        public override void SetClass(TagClass obj)
        {
            light = (obj.Main as CA3D_LIGHT).Clone<CA3D_LIGHT>();
            MainWindow.EVNEBEX.UpdateLight_CA3D(Index, SceneIndex, light);
            AddToSaveList();
        }

        public void CheckReference()
        {
        }

        public void RefrenceDeleting(UsageReference usage)
        {
        }

        public void UndoRedoOperation(object obj)
        {
            light = obj as CA3D_LIGHT;
            MainWindow.EVNEBEX.UpdateLight_CA3D(Index, SceneIndex, light);
            AddToSaveList();
        }

        /// <summary>
        /// Ignores the reference list, since a light registers none, and only pushes the given data
        /// to the engine.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            light = obj as CA3D_LIGHT;
            MainWindow.EVNEBEX.UpdateLight_CA3D(Index, SceneIndex, light);
        }
    }
}
