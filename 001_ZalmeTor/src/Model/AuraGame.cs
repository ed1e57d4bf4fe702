/*
 * Wraps engine aura and billboard structs as editor objects, each keeping a local CA3D struct and
 * syncing it with MainWindow.EVNEBEX by Index and SceneIndex. A constructor index of -1 or -3
 * creates the object in the engine and records an Add operation; any other index is simply
 * adopted. Edits go through Update, which pushes the struct, re-registers references, records an
 * operation and marks the asset for saving. SetClass, UndoRedoOperation and UpdateReferences push
 * a supplied struct with fewer of those steps. Referenced resources are tracked by field name, so
 * RefrenceDeleting and UpdateReferences can rewrite them by reflection.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [System.Serializable]
    public class Aura : ObjectGame, IReferenceChecker, IOperation
    {
        public CA3D_AURA aura;

        public Aura(int i, int l, string n, float x, float y, float z)
        {
            Name = n;
            SceneIndex = l;
            Type = ObjectType.Aura;
            AssetType = ResourceType.Aura;
            Icon = "..\\Image\\AuraDoc.png";

            aura = new CA3D_AURA();
            aura.positi = new CA3D_VEC3(x, y, z);
            // The struct is sent with index -1 and the returned value becomes Index; GetClass then
            // runs so the Add operation receives the struct it returns.
            if (i == -1 || i == -3)
            {

                Index = MainWindow.EVNEBEX.UpdateAura_CA3D(-1, SceneIndex, aura);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else
                Index = i;
        }

        /// <summary>
        /// Unlike SetClass and UndoRedoOperation, this path both refreshes the reference
        /// registrations and records an operation.
        /// </summary>
        public void Update(CA3D_AURA b, string name)
        {
            Name = name;
            aura = b;
            MainWindow.EVNEBEX.UpdateAura_CA3D(Index, SceneIndex, aura);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        /// <summary>
        /// Passes the existing aura instance to GetAura_CA3D, stores what Utils.Clone returns for
        /// it in PreObject, and returns the field itself, so the caller shares that instance.
        /// </summary>
        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetAura_CA3D(Index, SceneIndex, aura);
            PreObject = Utils.Clone(aura);
            return aura;
        }

        /// <summary>
        /// No engine call, so the result holds only what was last stored or fetched on this object.
        /// </summary>
        public override object GetClassWithoutUpdate()
        {
            return aura;
        }

        /// <summary>
        /// Stores a clone of obj.Main instead of the instance itself and pushes it; no operation is
        /// recorded and references are not re-registered.
        /// </summary>
        public override void SetClass(TagClass obj)
        {
            aura = Utils.Clone(obj.Main as CA3D_AURA);
            MainWindow.EVNEBEX.UpdateAura_CA3D(Index, SceneIndex, aura);
            AddToSaveList();
        }

        /// <summary>
        /// The second Property argument must equal a public field name of CA3D_AURA, because
        /// RefrenceDeleting and UpdateReferences look it up with GetField. Texture and shader are
        /// registered with level -1, the particle system with this object's SceneIndex.
        /// </summary>
        public void CheckReference()
        {
            ReferenceChecker.AddProperty(this, new Property(0, "rtexid", "Texture", ""), ResourceType.Texture, aura.rtexid, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "shader", "Shader", ""), ResourceType.Shader, aura.shader, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "parsys", "parsys", ""), ResourceType.ParticleSystem, aura.parsys, SceneIndex);
        }

        public void RefrenceDeleting(UsageReference usage)
        {
            // The struct is passed to GetAura_CA3D before the named field is changed and pushed
            // back; e.g. a usage on shader sets aura.shader to -1.
            MainWindow.EVNEBEX.GetAura_CA3D(Index, SceneIndex, aura);
            aura.GetType().GetField(usage.Property.Name).SetValue(aura, -1);
            MainWindow.EVNEBEX.UpdateAura_CA3D(Index, SceneIndex, aura);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            // Neither references nor an operation are recorded here, unlike Update.
            aura = obj as CA3D_AURA;
            MainWindow.EVNEBEX.UpdateAura_CA3D(Index, SceneIndex, obj as CA3D_AURA);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            aura = obj as CA3D_AURA;

            // Each reference writes its target's Index into the field named by its property, e.g.
            // Property.Name parsys with Object.Index 4 sets aura.parsys to 4. With no references
            // the struct is pushed as given, and AddToSaveList is not called.
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference rf in References)
                    aura.GetType().GetField(rf.Property.Name).SetValue(aura, rf.Object.Index);
            }

            MainWindow.EVNEBEX.UpdateAura_CA3D(Index, SceneIndex, aura);
        }
    }

    [System.Serializable]
    public class Billboard : ObjectGame, IReferenceChecker, IOperation
    {
        public CA3D_BILLBOARD billboard;

        /// <summary>
        /// mode2d reaches the engine only on creation; every later UpdateBillboard_CA3D call in
        /// this class passes false.
        /// </summary>
        public Billboard(int i, int l, string n, float x, float y, float z, bool mode2d)
        {
            Name = n;
            SceneIndex = l;
            Type = ObjectType.Billboard;
            AssetType = ResourceType.Billboard;
            Icon = "..\\Image\\BillboardDoc.png";

            billboard = new CA3D_BILLBOARD();
            billboard.positi = new CA3D_VEC3(x, y, z);
            if (i == -1 || i == -3)
            {

                Index = MainWindow.EVNEBEX.UpdateBillboard_CA3D(-1, SceneIndex, billboard, mode2d);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else
                Index = i;
        }

        public void Update(CA3D_BILLBOARD b, string name)
        {
            Name = name;
            billboard = b;
            MainWindow.EVNEBEX.UpdateBillboard_CA3D(Index, SceneIndex, billboard, false);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetBillboard_CA3D(Index, SceneIndex, billboard);
            PreObject = Utils.Clone(billboard);
            return billboard;
        }

        public override object GetClassWithoutUpdate()
        {
            return billboard;
        }

        public override void SetClass(TagClass obj)
        {
            billboard = Utils.Clone(obj.Main as CA3D_BILLBOARD);
            MainWindow.EVNEBEX.UpdateBillboard_CA3D(Index, SceneIndex, billboard, false);
            AddToSaveList();
        }

        public void CheckReference()
        {
            ReferenceChecker.AddProperty(this, new Property(0, "textur", "Texture", ""), ResourceType.Texture, billboard.textur, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "progra", "Shader", ""), ResourceType.Shader, billboard.progra, -1);
            // look is a CA3D_COBJECT whose own type field supplies the ResourceType, so the
            // look-at target may be of any kind, with its own index and level.
            ReferenceChecker.AddProperty(this, new Property(0, "look", "Look at", ""), (ResourceType)billboard.look.type, billboard.look.index, billboard.look.level);
        }

        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetBillboard_CA3D(Index, SceneIndex, billboard);
            // A deleted look target is cleared by setting look.type to -1 while index and level
            // stay; other named fields are set to 0 by reflection, whereas Aura uses -1.
            if (usage.Property.Name == "look")
                billboard.look.type = -1;
            else
                billboard.GetType().GetField(usage.Property.Name).SetValue(billboard, 0);
            MainWindow.EVNEBEX.UpdateBillboard_CA3D(Index, SceneIndex, billboard, false);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            billboard = obj as CA3D_BILLBOARD;
            MainWindow.EVNEBEX.UpdateBillboard_CA3D(Index, SceneIndex, obj as CA3D_BILLBOARD, false);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            billboard = obj as CA3D_BILLBOARD;

            if (References != null && References.Count > 0)
            {
                foreach (UsageReference rf in References)
                {
                    // look is rebuilt from the referenced asset's Index, SceneIndex and AssetType,
                    // the same triple GetCA3DObject packs; any other name receives only the Index.
                    if (rf.Property.Name == "look")
                        billboard.look = new CA3D_COBJECT(rf.Object.Index, rf.Object.SceneIndex, (int)rf.Object.AssetType);
                    else
                        billboard.GetType().GetField(rf.Property.Name).SetValue(billboard, rf.Object.Index);
                }
            }
            MainWindow.EVNEBEX.UpdateBillboard_CA3D(Index, SceneIndex, billboard, false);
        }
    }
}
