/*
 * Wraps engine animator and area objects as editor assets that keep a local CA3D struct in step
 * with MainWindow.EVNEBEX. Each constructor either creates the object in the engine and records an
 * Add operation, when the index is -1 or -3, or adopts the given index without an engine call.
 * Animate tracks two actions and two object links as references and rewrites them by field name.
 * Area tracks none but can append points straight to the engine.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [System.Serializable]
    public class Animate : ObjectGame, IReferenceChecker, IOperation
    {
        public CA3D_ANIMATE animate;

        public Animate(int i, int l, string n, float x, float y, float z)
        {
            Name = n;
            SceneIndex = l;
            Type = ObjectType.Animator;
            AssetType = ResourceType.Animator;
            Icon = "..\\Image\\AnimateDoc.png";

            animate = new CA3D_ANIMATE();
            animate.positi = new CA3D_VEC3(x, y, z);
            if (i == -1 || i == -3)
            {

                Index = MainWindow.EVNEBEX.UpdateAnimate_CA3D(-1, SceneIndex, animate);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else
                Index = i;
        }

        /// <summary>
        /// CheckReference runs after the struct is replaced, so the registrations reflect the new
        /// action and link fields.
        /// </summary>
        public void Update(CA3D_ANIMATE a, string name)
        {
            Name = name;
            animate = a;
            MainWindow.EVNEBEX.UpdateAnimate_CA3D(Index, SceneIndex, animate);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetAnimate_CA3D(Index, SceneIndex, animate);
            PreObject = Utils.Clone(animate);
            return animate;
        }

        public override object GetClassWithoutUpdate()
        {
            return animate;
        }

        public override void SetClass(TagClass obj)
        {
            animate = Utils.Clone(obj.Main as CA3D_ANIMATE);
            MainWindow.EVNEBEX.UpdateAnimate_CA3D(Index, SceneIndex, animate);
            AddToSaveList();
        }

        public void CheckReference()
        {
            ReferenceChecker.AddProperty(this, new Property(0, "action", "Action", ""), ResourceType.Action, animate.action, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "sactio", "Second Action", ""), ResourceType.Action, animate.sactio, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "object", "Object", ""), (ResourceType)animate.@object.type, animate.@object.index, animate.@object.level);
            ReferenceChecker.AddProperty(this, new Property(0, "follow", "Follow", ""), (ResourceType)animate.follow.type, animate.follow.index, animate.follow.level);
        }

        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetAnimate_CA3D(Index, SceneIndex, animate);

            // Deleted object or follow links are cleared by setting their type to 0 while index
            // and level stay; action fields are set to 0, whereas Billboard clears its look link
            // with -1.
            if (usage.Property.Name == "object")
                animate.@object.type = 0;
            else if (usage.Property.Name == "follow")
                animate.follow.type = 0;
            else
                animate.GetType().GetField(usage.Property.Name).SetValue(animate, 0);
            MainWindow.EVNEBEX.UpdateAnimate_CA3D(Index, SceneIndex, animate);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            // Replaces the struct and pushes it without re-registering references or recording an
            // operation.
            animate = obj as CA3D_ANIMATE;
            MainWindow.EVNEBEX.UpdateAnimate_CA3D(Index, SceneIndex, animate);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            animate = obj as CA3D_ANIMATE;

            // Example: a reference named follow to an asset with Index 5 and SceneIndex 2 rebuilds
            // animate.follow from 5, 2 and that asset's AssetType; one named action with Index 3
            // sets animate.action to 3.
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference rf in References)
                {
                    if (rf.Property.Name == "object")
                        animate.@object = new CA3D_COBJECT(rf.Object.Index, rf.Object.SceneIndex, (int)rf.Object.AssetType);
                    else if (rf.Property.Name == "follow")
                        animate.follow = new CA3D_COBJECT(rf.Object.Index, rf.Object.SceneIndex, (int)rf.Object.AssetType);
                    else
                        animate.GetType().GetField(rf.Property.Name).SetValue(animate, rf.Object.Index);
                }
            }
            MainWindow.EVNEBEX.UpdateAnimate_CA3D(Index, SceneIndex, animate);
        }
    }

    [System.Serializable]
    public class Area : ObjectGame, IReferenceChecker, IOperation
    {
        public CA3D_AREA area;

        public Area(int i, int l, string n, float x, float y, float z)
        {
            Name = n;
            SceneIndex = l;
            Type = ObjectType.Area;
            AssetType = ResourceType.Area;
            Icon = "..\\Image\\AreaDoc.png";

            area = new CA3D_AREA();
            area.positi = new CA3D_VEC3(x, y, z);
            if (i == -1 || i == -3)
            {

                // GetClass, called for the Add operation, passes area to the engine getter and
                // stores its clone in PreObject.
                Index = MainWindow.EVNEBEX.UpdateArea_CA3D(-1, SceneIndex, area);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else
                Index = i;
        }

        public void Update(CA3D_AREA a, string name)
        {
            Name = name;
            area = a;
            MainWindow.EVNEBEX.UpdateArea_CA3D(Index, SceneIndex, area);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetArea_CA3D(Index, SceneIndex, area);
            PreObject = Utils.Clone(area);
            return area;
        }

        public override object GetClassWithoutUpdate()
        {
            return area;
        }

        public override void SetClass(TagClass obj)
        {
            area = Utils.Clone(obj.Main as CA3D_AREA);
            MainWindow.EVNEBEX.UpdateArea_CA3D(Index, SceneIndex, area);
            AddToSaveList();
        }

        /// <summary>
        /// The point goes straight to the engine: the local area struct is not changed, the asset
        /// is not marked for saving, and no operation is recorded.
        /// </summary>
        public void AddPoint(CA3D_VEC3 p)
        {
            MainWindow.EVNEBEX.AddAreaPoint_CA3D(Index, SceneIndex, p);
        }

        /// <summary>
        /// Area registers no references, so this and RefrenceDeleting are empty and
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
            area = obj as CA3D_AREA;
            MainWindow.EVNEBEX.UpdateArea_CA3D(Index, SceneIndex, area);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            area = obj as CA3D_AREA;
            MainWindow.EVNEBEX.UpdateArea_CA3D(Index, SceneIndex, area);
        }
    }
}
