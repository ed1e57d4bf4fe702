/*
 * Editor model for a 2D timer backed by a CA3D_TIMER2D record, whose only tracked reference is its
 * action field. It follows the same flow as the other controls. The constructor may create the
 * engine record, Update pushes edits and records undo, and GetClass reads the record back and
 * snapshots PreObject. The reference hooks rewrite the action field by name.
 */
using System;
using System.Collections.Generic;
using ZalmeTor.Source;

namespace ZalmeTor.Model
{
    [Serializable]
    public class Timer2D : ControlGame, IReferenceChecker, IOperation
    {
        public CA3DCLR.CA3D_TIMER2D timer;

        /// <summary>
        /// The timer is placed at (x, y) with a size of 32 by 32. An iidx of -1 or -3 creates the
        /// engine record and replaces Index with the engine's value.
        /// </summary>
        public Timer2D(int i, float x, float y, int iidx, int scene)
        {
            Index = i;
            timer = new CA3DCLR.CA3D_TIMER2D();
            timer.x = x;
            timer.y = y;
            timer.w = 32;
            timer.h = 32;
            AssetType = ResourceType.Timer2D;
            Icon = @"..\Image\TimerDoc.png";
            SceneIndex = scene;
            if (iidx == -1 || iidx == -3)
            {
                Index = MainWindow.EVNEBEX.UpdateTimer2D_CA3D(iidx, SceneIndex, timer);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }

        }

        public void Update(CA3DCLR.CA3D_TIMER2D ti)
        {
            timer = ti;
            MainWindow.EVNEBEX.UpdateTimer2D_CA3D(Index, SceneIndex, timer);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            App.MainWin.scene.UpdateXML();
            AddToSaveList();
        }

        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetTimer2D_CA3D(Index, SceneIndex, timer);
            PreObject = Utils.Clone<CA3DCLR.CA3D_TIMER2D>(timer);
            return timer;
        }
        public override object GetClassWithoutUpdate()
        {
            return timer;
        }
        /// <summary>
        /// Pushes the record and then adds the timer to the scene on every call, whatever obj.Add
        /// holds.
        /// </summary>
        public override void SetClass(TagClass obj)
        {
            timer = Utils.Clone<CA3DCLR.CA3D_TIMER2D>(obj.Main as CA3DCLR.CA3D_TIMER2D);
            MainWindow.EVNEBEX.UpdateTimer2D_CA3D(Index, SceneIndex, timer);
            MainWindow.EVNEBEX.AddScreenTimer2D_CA3D(SceneIndex, Index);
            AddToSaveList();
        }

        public void CheckReference()
        {
            ReferenceChecker.AddProperty(this, new Property(0, "action", "Action", ""), ResourceType.Action, timer.action);
        }

        /// <summary>
        /// Reloads first, then clears the named field to 0 by reflection. The name must match a
        /// public field of CA3D_TIMER2D.
        /// </summary>
        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetTimer2D_CA3D(Index, SceneIndex, timer);
            timer.GetType().GetField(usage.Property.Name).SetValue(timer, 0);
            MainWindow.EVNEBEX.UpdateTimer2D_CA3D(Index, SceneIndex, timer);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            timer = obj as CA3DCLR.CA3D_TIMER2D;
            MainWindow.EVNEBEX.UpdateTimer2D_CA3D(Index, SceneIndex, timer);
            AddToSaveList();
        }

        /// <summary>
        /// Sets each referenced field to the new Index and pushes the record even when there are no
        /// references.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            timer = obj as CA3DCLR.CA3D_TIMER2D;
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference item in References)
                    timer.GetType().GetField(item.Property.Name).SetValue(timer, item.Object.Index);
            }
            MainWindow.EVNEBEX.UpdateTimer2D_CA3D(Index, SceneIndex, timer);
        }
    }
}
