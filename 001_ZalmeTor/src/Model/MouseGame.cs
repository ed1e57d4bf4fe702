/*
 * Wraps a CA3D_MOUSE record, holding one mouse state and one action, as a scene control asset kept
 * in step with MainWindow.EVNEBEX, the reference checker, undo/redo and the save list. The
 * constructor and Update push the record and register the action reference, and Update also
 * records an undo step. UndoRedoOperation and SetClass only push and mark for saving. Deleting the
 * referenced action sets that field to 0 through reflection.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [Serializable]

    public class MouseGame : ControlGame, IReferenceChecker, IOperation
    {
        public CA3D_MOUSE mouse;

        public MouseGame(int i, MouseState state, int action, float x, float y, int iidx, int scene)
        {
            Index = i; mouse = new CA3D_MOUSE();
            mouse.x = x;
            mouse.y = y;
            mouse.w = 32;
            mouse.h = 32;
            mouse.mstate = (int)state;
            mouse.action = action;
            AssetType = ResourceType.Mouse;
            Icon = @"..\Image\MouseDoc.png";
            SceneIndex = scene;

            // Only iidx -1 or -3 replaces Index with the value UpdateMouse_CA3D returns and
            // records an Add step; otherwise Index stays i.
            if (iidx == -1 || iidx == -3)
            {   
                Index = MainWindow.EVNEBEX.UpdateMouse_CA3D(iidx, SceneIndex, mouse);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
        }

        public void Update(CA3D_MOUSE wm)
        {
            mouse = wm;
            MainWindow.EVNEBEX.UpdateMouse_CA3D(Index, SceneIndex, mouse);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            App.MainWin.scene.UpdateXML();
            AddToSaveList();
        }

        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetMouse_CA3D(Index, SceneIndex, mouse);
            PreObject = Utils.Clone<CA3D_MOUSE>(mouse);
            return mouse;
        }

        public override object GetClassWithoutUpdate()
        {
            return mouse;
        }

        public override void SetClass(TagClass obj)
        {
            mouse = Utils.Clone<CA3D_MOUSE>(obj.Main as CA3D_MOUSE);
            MainWindow.EVNEBEX.UpdateMouse_CA3D(Index, SceneIndex, mouse);
            // Unlike ProgressBarGame, the mouse is re-added to the screen on every SetClass call.
            MainWindow.EVNEBEX.AddScreenMouse_CA3D(SceneIndex, Index);
            AddToSaveList();
        }

        public void CheckReference()
        {
            // The name action must match the CA3D_MOUSE field, because RefrenceDeleting and
            // UpdateReferences find it with GetField.
            ReferenceChecker.AddProperty(this, new Property(0, "action", "Action", ""), ResourceType.Action, mouse.action, -1);
        }

        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetMouse_CA3D(Index, SceneIndex, mouse);
            mouse.GetType().GetField(usage.Property.Name).SetValue(mouse, 0);
            MainWindow.EVNEBEX.UpdateMouse_CA3D(Index, SceneIndex, mouse);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            // A non-CA3D_MOUSE obj leaves mouse null.
            mouse = obj as CA3D_MOUSE;
            MainWindow.EVNEBEX.UpdateMouse_CA3D(Index, SceneIndex, mouse);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;

            mouse = obj as CA3D_MOUSE;
            // A null or empty list only replaces mouse and pushes it unchanged.
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference rs in References)
                    mouse.GetType().GetField(rs.Property.Name).SetValue(mouse, rs.Object.Index);
            }

            MainWindow.EVNEBEX.UpdateMouse_CA3D(Index, SceneIndex, mouse);
        }
    }
}
