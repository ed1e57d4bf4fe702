/*
 * Wraps animated meshes and wheeled vehicles as editor assets that mirror a CA3D struct and sync
 * it through MainWindow.EVNEBEX. AnimateMesh only attaches to a mesh the engine already holds,
 * reading its struct and name on construction, and adds controls for the current animation, its
 * time and its speed. WheeledVehicle follows the create-or-adopt constructor pattern, where index
 * -1 or -3 creates it in the engine and records an Add operation, and tracks its chassis and tyre
 * meshes as references. Both push edited structs back through Update, SetClass, UndoRedoOperation
 * and UpdateReferences.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [System.Serializable]
    public class AnimateMesh : ObjectGame, IReferenceChecker, IOperation
    {
        public CA3D_ANIMATEMESH mesh;

        private int CurrentAnimationIndex = 0;

        /// <summary>
        /// Nothing is created or recorded here: the struct is fetched for the given indices and
        /// Name is taken from its nameom field.
        /// </summary>
        public AnimateMesh(int i, int l)
        {
            Index = i;
            SceneIndex = l;
            Type = ObjectType.AnimateMesh;
            AssetType = ResourceType.AnimateMesh;
            Icon = "..\\Image\\MeshDoc.png";

            mesh = new CA3D_ANIMATEMESH();
            MainWindow.EVNEBEX.GetAnimateMesh_CA3D(Index, SceneIndex, mesh);
            CheckReference();
            Name = mesh.nameom;
        }

        public void Update(CA3D_ANIMATEMESH m)
        {
            Name = m.nameom;
            mesh = m;
            MainWindow.EVNEBEX.UpdateAnimateMesh_CA3D(Index, SceneIndex, mesh);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        /// <summary>
        /// Besides refreshing the struct and PreObject, this copies nameom into Name, so a name
        /// changed on the engine side appears after the next call.
        /// </summary>
        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetAnimateMesh_CA3D(Index, SceneIndex, mesh);
            PreObject = Utils.Clone(mesh);
            Name = mesh.nameom;
            return mesh;
        }

        public override object GetClassWithoutUpdate()
        {
            return mesh;
        }

        public override void SetClass(TagClass obj)
        {
            mesh = Utils.Clone(obj.Main as CA3D_ANIMATEMESH);
            MainWindow.EVNEBEX.UpdateAnimateMesh_CA3D(Index, SceneIndex, mesh);
            AddToSaveList();
        }

        /// <summary>
        /// selected is set to -1 before being passed by reference, so -1 comes back if the engine
        /// leaves it untouched; the result is cached in CurrentAnimationIndex.
        /// </summary>
        public List<CA3D_ANIMATION> GetAnimationList(out int selected)
        {
            selected = -1;
            List<CA3D_ANIMATION> list = MainWindow.EVNEBEX.GetAnimateMeshAnimationList_CA3D(SceneIndex, Index, ref selected);
            CurrentAnimationIndex = selected;
            return list;
        }

        /// <summary>
        /// Example: right after construction the cache is 0, so SetCurrentAnimation(0) makes no
        /// engine call whatever the engine has selected; calling GetAnimationList first brings the
        /// cache in line.
        /// </summary>
        public void SetCurrentAnimation(int aidx)
        {
            // Only calls the engine when the index differs from the cached one, and caches it.
            if (aidx != CurrentAnimationIndex)
            {
                // The animation calls take SceneIndex before Index, the reverse order of the Get
                // and Update calls in this class.
                MainWindow.EVNEBEX.SetAnimateMeshCurrentAnimation_CA3D(SceneIndex, Index, aidx);
                CurrentAnimationIndex = aidx;
            }
        }

        public void SetCurrentAnimationTime(float time)
        {
            MainWindow.EVNEBEX.SetAnimateMeshCurrentAnimationTime_CA3D(SceneIndex, Index, time);
        }

        public float GetCurrentAnimationTime()
        {
            return MainWindow.EVNEBEX.GetAnimateMeshCurrentAnimationTime_CA3D(SceneIndex, Index);
        }

        public void SetCurrentAnimationSpeed(float speed,float xspeed)
        {
            MainWindow.EVNEBEX.SetAnimateMeshCurrentAnimationSpeed_CA3D(SceneIndex, Index, speed, xspeed);
        }

        /// <summary>
        /// An animated mesh registers no references, so this and RefrenceDeleting are empty and
        /// UpdateReferences ignores its list.
        /// </summary>
        public void CheckReference()
        {
        }

        public void RefrenceDeleting(UsageReference usage)
        {
        }

        public void UndoRedoOperation(object obj)
        {
            mesh = obj as CA3D_ANIMATEMESH;
            MainWindow.EVNEBEX.UpdateAnimateMesh_CA3D(Index, SceneIndex, mesh);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            mesh = obj as CA3D_ANIMATEMESH;
            MainWindow.EVNEBEX.UpdateAnimateMesh_CA3D(Index, SceneIndex, mesh);
        }
    }

    [System.Serializable]
    public class WheeledVehicle : ObjectGame, IReferenceChecker, IOperation
    {
        public CA3D_WHEELEDVEHICLE wheeledvehicle;

        public WheeledVehicle(int i, int l, string n, float x, float y, float z)
        {
            Name = n;
            SceneIndex = l;
            Type = ObjectType.WheeledVehicle;
            AssetType = ResourceType.WheeledVehicle;
            Icon = "..\\Image\\WheeledVehicleDoc.png";

            wheeledvehicle = new CA3D_WHEELEDVEHICLE();
            wheeledvehicle.positi = new CA3D_VEC3(x, y, z);
            if (i == -1 || i == -3)
            {

                Index = MainWindow.EVNEBEX.UpdateWheeledVehicle_CA3D(-1, SceneIndex, wheeledvehicle);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else
                Index = i;
        }

        public void Update(CA3D_WHEELEDVEHICLE w, string name)
        {
            Name = name;
            wheeledvehicle = w;
            MainWindow.EVNEBEX.UpdateWheeledVehicle_CA3D(Index, SceneIndex, wheeledvehicle);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetWheeledVehicle_CA3D(Index, SceneIndex, wheeledvehicle);
            PreObject = Utils.Clone(wheeledvehicle);
            return wheeledvehicle;
        }

        public override object GetClassWithoutUpdate()
        {
            return wheeledvehicle;
        }

        public override void SetClass(TagClass obj)
        {
            wheeledvehicle = Utils.Clone(obj.Main as CA3D_WHEELEDVEHICLE);
            MainWindow.EVNEBEX.UpdateWheeledVehicle_CA3D(Index, SceneIndex, wheeledvehicle);
            AddToSaveList();
        }

        public void CheckReference()
        {
            // Nothing is registered while vehicl is null, even when tyre lists exist. Each tyre
            // gets its list position as Property index, e.g. the third steering tyre registers as
            // dyntyr index 2, which RefrenceDeleting uses to remove it. All targets are registered
            // as StaticMesh.
            if (wheeledvehicle.vehicl != null)
            {
                ReferenceChecker.AddProperty(this, new Property(0, "vehicl", "Vehicle Object", ""), ResourceType.StaticMesh, wheeledvehicle.vehicl.index, wheeledvehicle.vehicl.level);

                if (wheeledvehicle.dyntyr != null && wheeledvehicle.dyntyr.Count > 0)
                {
                    int i = 0;
                    foreach (CA3D_COBJECT obj in wheeledvehicle.dyntyr)
                        ReferenceChecker.AddProperty(this, new Property(i++, "dyntyr", "Steering Tyres List", ""), ResourceType.StaticMesh, obj.index, obj.level);
                }
                if (wheeledvehicle.statyr != null && wheeledvehicle.statyr.Count > 0)
                {
                    int i = 0;
                    foreach (CA3D_COBJECT obj in wheeledvehicle.statyr)
                        ReferenceChecker.AddProperty(this, new Property(i++, "statyr", "Static Tyres List", ""), ResourceType.StaticMesh, obj.index, obj.level);
                }
            }
        }

        public void RefrenceDeleting(UsageReference usage)
        {
            // The struct is passed to the engine getter first, then only the matching entry is
            // changed before it is pushed back.
            MainWindow.EVNEBEX.GetWheeledVehicle_CA3D(Index, SceneIndex, wheeledvehicle);

            // Tyres are removed by position and out-of-range positions are skipped: with three
            // steering tyres, index 1 removes the second and index 3 does nothing. A chassis
            // reference only sets vehicl.index to -1, keeping the object.
            if (usage.Property.Name == "dyntyr")
            {
                if (wheeledvehicle.dyntyr != null && wheeledvehicle.dyntyr.Count > 0 && usage.Property.Index > -1 && usage.Property.Index < wheeledvehicle.dyntyr.Count)
                    wheeledvehicle.dyntyr.RemoveAt(usage.Property.Index);
            }
            else if (usage.Property.Name == "statyr")
            {
                if (wheeledvehicle.statyr != null && wheeledvehicle.statyr.Count > 0 && usage.Property.Index > -1 && usage.Property.Index < wheeledvehicle.statyr.Count)
                    wheeledvehicle.statyr.RemoveAt(usage.Property.Index);
            }
            else if (usage.Property.Name == "vehicl")
            {
                if (wheeledvehicle.vehicl != null)
                    wheeledvehicle.vehicl.index = -1;
            }

            MainWindow.EVNEBEX.UpdateWheeledVehicle_CA3D(Index, SceneIndex, wheeledvehicle);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            wheeledvehicle = obj as CA3D_WHEELEDVEHICLE;
            MainWindow.EVNEBEX.UpdateWheeledVehicle_CA3D(Index, SceneIndex, wheeledvehicle);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            wheeledvehicle = obj as CA3D_WHEELEDVEHICLE;

            // Both tyre lists are emptied, or created when null, so they can be rebuilt purely
            // from References in that list's order.
            if (wheeledvehicle.dyntyr != null)
                wheeledvehicle.dyntyr.Clear();
            else
                wheeledvehicle.dyntyr = new List<CA3D_COBJECT>();

            if (wheeledvehicle.statyr != null)
                wheeledvehicle.statyr.Clear();
            else
                wheeledvehicle.statyr = new List<CA3D_COBJECT>();

            if (wheeledvehicle.vehicl == null)
                wheeledvehicle.vehicl = new CA3D_COBJECT();

            // Each target is packed with GetCA3DObject, carrying its Index, SceneIndex and
            // AssetType. vehicl keeps the value from obj unless a reference named vehicl replaces
            // it, and other names are ignored.
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference rf in References)
                {
                    if (rf.Property.Name == "dyntyr")
                        wheeledvehicle.dyntyr.Add(rf.Object.GetCA3DObject());
                    else if (rf.Property.Name == "statyr")
                        wheeledvehicle.statyr.Add(rf.Object.GetCA3DObject());
                    else if (rf.Property.Name == "vehicl")
                        wheeledvehicle.vehicl = rf.Object.GetCA3DObject();
                }
            }
            MainWindow.EVNEBEX.UpdateWheeledVehicle_CA3D(Index, SceneIndex, wheeledvehicle);
        }
    }
}
