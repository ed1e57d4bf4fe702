/*
 * Wraps an engine-side 2D animation record for the editor. The object holds a CA3D_ANIMATE2D, and
 * every edit path pushes it to the engine through MainWindow.EVNEBEX using Index and SceneIndex.
 * GetClass reads engine state back and snapshots it into PreObject for undo. CheckReference tells
 * ReferenceChecker which fields point at other assets, so RefrenceDeleting and UpdateReferences
 * can later clear or renumber those same fields by name.
 */
using System;
using System.Collections.Generic;
using ZalmeTor.Source;

namespace ZalmeTor.Model
{
    [Serializable]
    public class Animate2D : ControlGame, IReferenceChecker, IOperation
    {
        public CA3DCLR.CA3D_ANIMATE2D animate;

        /// <summary>
        /// The animation starts 32 by 32 at (x, y). Only an iidx of -1 or -3 creates an engine
        /// record, and Index then becomes the value the engine returns. References and the Add undo
        /// step come after that, because GetClass reads the record at the new Index.
        /// </summary>
        public Animate2D(int i, float x, float y, int iidx, int scene)
        {
            Index = i;
            animate = new CA3DCLR.CA3D_ANIMATE2D();
            animate.x = x;
            animate.y = y;
            animate.w = 32;
            animate.h = 32;
            AssetType = ResourceType.Animate2D;
            Icon = @"..\Image\AnimateDoc.png";
            SceneIndex = scene;
            if (iidx == -1 || iidx == -3)
            {
                Index = MainWindow.EVNEBEX.UpdateAnimate2D_CA3D(iidx, SceneIndex, animate);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
        }

        /// <summary>
        /// The engine gets the new record before references are re-registered, the undo step is
        /// recorded, the scene XML is rebuilt and the asset is queued for saving.
        /// </summary>
        public void Update(CA3DCLR.CA3D_ANIMATE2D an)
        {
            animate = an;
            MainWindow.EVNEBEX.UpdateAnimate2D_CA3D(Index, SceneIndex, animate);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            App.MainWin.scene.UpdateXML();
            AddToSaveList();
        }

        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetAnimate2D_CA3D(Index, SceneIndex, animate);
            PreObject = Utils.Clone<CA3DCLR.CA3D_ANIMATE2D>(animate);
            return animate;
        }
        public override object GetClassWithoutUpdate()
        {
            return animate;
        }

        /// <summary>
        /// Stores the result of Utils.Clone rather than obj.Main itself. A true obj.Add also places
        /// the animation on the scene screen.
        /// </summary>
        public override void SetClass(TagClass obj)
        {
            animate = Utils.Clone<CA3DCLR.CA3D_ANIMATE2D>(obj.Main as CA3DCLR.CA3D_ANIMATE2D);
            MainWindow.EVNEBEX.UpdateAnimate2D_CA3D(Index, SceneIndex, animate);
            AddToSaveList();
            if (obj.Add)
                MainWindow.EVNEBEX.AddScreenAnimate2D_CA3D(SceneIndex, Index);
        }

        public void CheckReference()
        {
            ReferenceChecker.AddProperty(this, new Property(0, "action", "Action", ""), ResourceType.Action, animate.action);
            ReferenceChecker.AddProperty(this, new Property(0, "sactio", "Second Action", ""), ResourceType.Action, animate.sactio);
            ReferenceChecker.AddProperty(this, new Property(0, "contro", "Control", ""), (ResourceType)animate.contro.type, animate.contro.index, animate.contro.sindex);
            ReferenceChecker.AddProperty(this, new Property(0, "destin", "Destination", ""), (ResourceType)animate.destin.type, animate.destin.index, animate.destin.sindex);
        }

        /// <summary>
        /// Reloads from the engine first so that writing back keeps every other field current.
        /// contro and destin are cleared by setting their type to -1. Any other name is looked up
        /// as a public field by reflection and set to 0, so names given in CheckReference must
        /// match field names exactly.
        /// </summary>
        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetAnimate2D_CA3D(Index, SceneIndex, animate);
            if (usage.Property.Name == "contro")
                animate.contro.type = -1;
            else if (usage.Property.Name == "destin")
                animate.destin.type = -1;
            else
                animate.GetType().GetField(usage.Property.Name).SetValue(animate, 0);
            MainWindow.EVNEBEX.UpdateAnimate2D_CA3D(Index, SceneIndex, animate);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            // Applies an undo or redo state without re-registering references or recording another
            // undo step.
            animate = obj as CA3DCLR.CA3D_ANIMATE2D;
            MainWindow.EVNEBEX.UpdateAnimate2D_CA3D(Index, SceneIndex, animate);
            AddToSaveList();
        }

        /// <summary>
        /// contro and destin get a new CA3D_CTRLINDEX built from the referenced object's Index and
        /// AssetType; every other name gets that Index. The record is pushed even when the list is
        /// null or empty.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            animate = obj as CA3DCLR.CA3D_ANIMATE2D;
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference item in References)
                {
                    if (item.Property.Name == "contro")
                        animate.contro = new CA3DCLR.CA3D_CTRLINDEX(item.Object.Index, (int)item.Object.AssetType);
                    else if (item.Property.Name == "destin")
                        animate.destin = new CA3DCLR.CA3D_CTRLINDEX(item.Object.Index, (int)item.Object.AssetType);
                    else
                        animate.GetType().GetField(item.Property.Name).SetValue(animate, item.Object.Index);
                }
            }
            MainWindow.EVNEBEX.UpdateAnimate2D_CA3D(Index, SceneIndex, animate);
        }
    }
}
