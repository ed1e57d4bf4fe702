/*
 * Wraps a native CA3D_CONTROLLER record as an editor scene object and mirrors it in the engine
 * through MainWindow.EVNEBEX, writing with UpdateController_CA3D and reading back in place with
 * GetController_CA3D. A controller carries four links. Two are action indices (action, actioi) and
 * two are object links (objecf, objecs). Each link is registered with ReferenceChecker under a
 * property name, and that same name later drives clearing and rebinding. For action links the name
 * is resolved by reflection to a public field of CA3D_CONTROLLER, so property names and field
 * names must match exactly. Creation, edits and undo/redo replays each end with an engine write.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [Serializable]
    public class Controller : ObjectGame, IReferenceChecker, IOperation
    {
        /// <summary>
        /// Held record shared by all methods. Some paths refresh it in place from the engine and
        /// others swap in a new instance.
        /// </summary>
        public CA3D_CONTROLLER controller;

        public Controller(int i, int l, string n, float x, float y, float z)
        {
            Name = n;
            SceneIndex = l;
            Type = ObjectType.Controller;
            AssetType = ResourceType.Controller;
            Icon = @"..\Image\ControllerDoc.png";
            controller = new CA3D_CONTROLLER();
            controller.positi = new CA3D_VEC3(x, y, z);
            // A value of -1 or -3 asks the engine for a new entry, and its returned index becomes
            // Index. The creation is registered as an undoable Add. Any other value is taken as an
            // existing engine index.
            if (i == -1 || i == -3)
            {
                Index = MainWindow.EVNEBEX.UpdateController_CA3D(-1, SceneIndex, controller);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else
                Index = i;
        }

        public void Update(CA3D_CONTROLLER c, string name)
        {
            Name = name;
            controller = c;
            // The engine write precedes CheckReference and the undo registration, so both see the
            // record just applied.
            MainWindow.EVNEBEX.UpdateController_CA3D(Index, SceneIndex, controller);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetController_CA3D(Index, SceneIndex, controller);
            // PreObject receives a snapshot taken right after refreshing from the engine.
            PreObject = Utils.Clone<CA3D_CONTROLLER>(controller);
            return controller;
        }

        public override object GetClassWithoutUpdate()
        {
            // No engine read, so this returns whatever was last held or refreshed.
            return controller;
        }

        public override void SetClass(TagClass obj)
        {
            // Replaces the record from obj.Main and pushes it. No reference registration or undo
            // entry happens here.
            controller = Utils.Clone<CA3D_CONTROLLER>(obj.Main as CA3D_CONTROLLER);
            MainWindow.EVNEBEX.UpdateController_CA3D(Index, SceneIndex, controller);
            AddToSaveList();
        }

        public void CheckReference()
        {
            // Action links carry no level, so -1 is passed. Their resource type is fixed to Action
            // instead of being read from the record.
            ReferenceChecker.AddProperty(this, new Property(0, "action", "Action", ""), ResourceType.Action, controller.action, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "actioi", "Inverse Action", ""), ResourceType.Action, controller.actioi, -1);
            // Object links pass their own stored type, index and level. A type of -1, as set by
            // RefrenceDeleting, is cast to ResourceType unchanged.
            ReferenceChecker.AddProperty(this, new Property(0, "objecf", "First Object", ""), (ResourceType)controller.objecf.type, controller.objecf.index, controller.objecf.level);
            ReferenceChecker.AddProperty(this, new Property(0, "objecs", "Second Object", ""), (ResourceType)controller.objecs.type, controller.objecs.index, controller.objecs.level);
        }

        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetController_CA3D(Index, SceneIndex, controller);
            // Object links are cleared by setting their type to -1. Any other name, such as action
            // or actioi, is looked up as a public field of CA3D_CONTROLLER and set to 0 through
            // reflection.
            if (usage.Property.Name == "objecf")
                controller.objecf.type = -1;
            else if (usage.Property.Name == "objecs")
                controller.objecs.type = -1;
            else
                typeof(CA3D_CONTROLLER).GetField(usage.Property.Name).SetValue(controller, 0);
            MainWindow.EVNEBEX.UpdateController_CA3D(Index, SceneIndex, controller);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            // Restores a state handed back by the undo/redo system and writes it to the engine
            // without re-registering references.
            controller = obj as CA3D_CONTROLLER;
            MainWindow.EVNEBEX.UpdateController_CA3D(Index, SceneIndex, controller);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            controller = obj as CA3D_CONTROLLER;
            // objecf and objecs take the referenced object's GetCA3DObject value. Every other name
            // writes r.Object.Index into the same-named field; for example, an "action" entry
            // whose object has Index 5 sets controller.action to 5.
            if (References != null && References.Count > 0)
            {
                foreach (var r in References)
                {
                    if (r.Property.Name == "objecf")
                        controller.objecf = r.Object.GetCA3DObject();
                    else if (r.Property.Name == "objecs")
                        controller.objecs = r.Object.GetCA3DObject();
                    else
                        typeof(CA3D_CONTROLLER).GetField(r.Property.Name).SetValue(controller, r.Object.Index);
                }
            }
            MainWindow.EVNEBEX.UpdateController_CA3D(Index, SceneIndex, controller);
        }
    }
}
