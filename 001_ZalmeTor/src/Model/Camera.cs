/*
 * Wraps a native CA3D_CAMERA record as an editor scene object and keeps it in step with the engine
 * through MainWindow.EVNEBEX. Writes go through UpdateCamera_CA3D, keyed by Index and SceneIndex.
 * Reads refresh the held camera in place through GetCamera_CA3D. The camera's target and follow
 * links are registered with ReferenceChecker, cleared when the linked object is deleted, and
 * rebound in UpdateReferences. Edits and undo/redo replays both end by pushing the record to the
 * engine, and most of them also call AddToSaveList.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [Serializable]
    public class Camera : ObjectGame, IReferenceChecker, IOperation
    {
        /// <summary>
        /// Held record shared by every method. GetClass refills it from the engine in place, while
        /// Update, SetClass, UndoRedoOperation and UpdateReferences replace it with another
        /// instance.
        /// </summary>
        public CA3D_CAMERA camera;

        public Camera(int i, int l, string n, float x, float y, float z)
        {
            Name = n;
            SceneIndex = l;
            Type = ObjectType.Camera;
            AssetType = ResourceType.Camera;
            Icon = @"..\Image\CameraDoc.png";
            camera = new CA3D_CAMERA();
            camera.positi = new CA3D_VEC3(x, y, z);
            // An index of -1 or -3 creates a new engine entry. Passing -1 makes UpdateCamera_CA3D
            // return the new Index, and the creation is then recorded as an Add operation. Any
            // other value adopts that existing engine index, with no engine call and no undo
            // entry.
            if (i == -1 || i == -3)
            {
                Index = MainWindow.EVNEBEX.UpdateCamera_CA3D(-1, SceneIndex, camera);
                CheckReference();
                // GetClass reads the new camera back from the engine and stores a snapshot in
                // PreObject before the Add operation is recorded.
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else
                Index = i;
        }

        public void Update(CA3D_CAMERA c, string name)
        {
            Name = name;
            // The engine is written before CheckReference, so the links registered next are those
            // of the record just stored.
            camera = c;
            MainWindow.EVNEBEX.UpdateCamera_CA3D(Index, SceneIndex, camera);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetCamera_CA3D(Index, SceneIndex, camera);
            // The snapshot is taken after the engine read, so PreObject reflects the engine's
            // current state rather than whatever was last held locally.
            PreObject = Utils.Clone<CA3D_CAMERA>(camera);
            return camera;
        }

        public override object GetClassWithoutUpdate()
        {
            // Returns the held record without asking the engine, so it can lag behind engine-side
            // changes.
            return camera;
        }

        public override void SetClass(TagClass obj)
        {
            // Applies the record carried in obj.Main, writes it to the engine and marks the object
            // for saving. No undo entry is registered here.
            camera = Utils.Clone<CA3D_CAMERA>(obj.Main as CA3D_CAMERA);
            MainWindow.EVNEBEX.UpdateCamera_CA3D(Index, SceneIndex, camera);
            AddToSaveList();
        }

        public void CheckReference()
        {
            // Type, index and level of each link are passed as stored in the record. The names
            // "target" and "follow" are what RefrenceDeleting and UpdateReferences match on later.
            ReferenceChecker.AddProperty(this, new Property(0, "target", "Target", ""), (ResourceType)camera.target.type, camera.target.index, camera.target.level);
            ReferenceChecker.AddProperty(this, new Property(0, "follow", "Follow", ""), (ResourceType)camera.follow.type, camera.follow.index, camera.follow.level);
        }

        public void RefrenceDeleting(UsageReference usage)
        {
            // The engine copy is read first so the cleared link lands on the current state. Only
            // the link's type becomes -1; its index and level stay.
            MainWindow.EVNEBEX.GetCamera_CA3D(Index, SceneIndex, camera);
            if (usage.Property.Name == "target")
                camera.target.type = -1;
            else if (usage.Property.Name == "follow")
                camera.follow.type = -1;
            MainWindow.EVNEBEX.UpdateCamera_CA3D(Index, SceneIndex, camera);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            // obj is the state handed back by the undo/redo system. It replaces the held record
            // and is written straight to the engine.
            camera = obj as CA3D_CAMERA;
            MainWindow.EVNEBEX.UpdateCamera_CA3D(Index, SceneIndex, obj as CA3D_CAMERA);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            camera = obj as CA3D_CAMERA;
            // A null or empty list pushes the record unchanged. Otherwise entries named target or
            // follow rebind that link to the referenced object's GetCA3DObject value, and other
            // names are ignored.
            if (References != null && References.Count > 0)
            {
                foreach (var r in References)
                {
                    if (r.Property.Name == "target")
                        camera.target = r.Object.GetCA3DObject();
                    else if (r.Property.Name == "follow")
                        camera.follow = r.Object.GetCA3DObject();
                }
            }
            MainWindow.EVNEBEX.UpdateCamera_CA3D(Index, SceneIndex, camera);
        }
    }
}
