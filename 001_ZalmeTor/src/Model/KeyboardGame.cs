/*
 * Wraps a CA3D_KEYBOARD record as a scene control asset and keeps it in step with
 * MainWindow.EVNEBEX, the reference checker, the undo/redo manager and the save list. Update
 * pushes the record, re-registers its three action references and records an undo step.
 * UndoRedoOperation and SetClass replace the record without recording a step. Reference fields are
 * rewritten by reflection on deletion or relinking.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [Serializable]
    public class KeyboardGame : ControlGame, IReferenceChecker, IOperation
    {
        public CA3D_KEYBOARD keyboard;
        /// <summary>
        /// The constructor, Update, SetClass and UndoRedoOperation keep this equal to
        /// (KeyName)keyboard.keycod.
        /// </summary>
        public KeyName Key;

        public KeyboardGame(int i, KeyName keycode, int aiu, int aid, int aip, float x, float y, int iidx, int scene)
        {
            Index = i; Key = keycode;
            keyboard = new CA3D_KEYBOARD();
            keyboard.x = x;
            keyboard.y = y;
            keyboard.w = 32;
            keyboard.h = 32;
            keyboard.upacti = aiu;
            keyboard.dowact = aid;
            keyboard.prsact = aip;
            keyboard.keycod = (int)keycode;
            AssetType = ResourceType.Keyboard;
            Icon = @"..\Image\KeyboardDoc.png";
            SceneIndex = scene;

            // Only when iidx is -1 or -3 does the constructor push the record, take the index
            // returned by UpdateKeyboard_CA3D in place of i, register references and record an Add
            // step. Any other iidx keeps Index = i and calls nothing outside this object.
            if (iidx == -1 || iidx == -3)
            {
                Index = MainWindow.EVNEBEX.UpdateKeyboard_CA3D(iidx, SceneIndex, keyboard);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
        }

        public void Update(CA3D_KEYBOARD wk)
        {
            Key = (KeyName)wk.keycod;
            keyboard = wk;
            MainWindow.EVNEBEX.UpdateKeyboard_CA3D(Index, SceneIndex, keyboard);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            App.MainWin.scene.UpdateXML();
            AddToSaveList();
        }

        public override object GetClass()
        {
            // Calls GetKeyboard_CA3D on the held record first, then stores a Utils.Clone of it in
            // PreObject and returns the held record itself, not the clone.
            MainWindow.EVNEBEX.GetKeyboard_CA3D(Index, SceneIndex, keyboard);
            PreObject = Utils.Clone<CA3D_KEYBOARD>(keyboard);
            return keyboard;
        }

        public override object GetClassWithoutUpdate()
        {
            return keyboard;
        }

        public override void SetClass(TagClass obj)
        {
            keyboard = Utils.Clone<CA3D_KEYBOARD>(obj.Main as CA3D_KEYBOARD);
            Key = (KeyName)keyboard.keycod;
            MainWindow.EVNEBEX.UpdateKeyboard_CA3D(Index, SceneIndex, keyboard);
            MainWindow.EVNEBEX.AddScreenKeyboard_CA3D(SceneIndex, Index);
            AddToSaveList();
        }

        public void CheckReference()
        {
            ReferenceChecker.AddProperty(this, new Property(0, "upacti", "Action Up", ""), ResourceType.Action, keyboard.upacti, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "dowact", "Action Down", ""), ResourceType.Action, keyboard.dowact, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "prsact", "Action Press", ""), ResourceType.Action, keyboard.prsact, -1);
        }

        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetKeyboard_CA3D(Index, SceneIndex, keyboard);
            // The names registered in CheckReference must equal public field names of
            // CA3D_KEYBOARD, because GetField looks them up here; the matching field is set to 0.
            keyboard.GetType().GetField(usage.Property.Name).SetValue(keyboard, 0);
            MainWindow.EVNEBEX.UpdateKeyboard_CA3D(Index, SceneIndex, keyboard);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            keyboard = obj as CA3D_KEYBOARD;
            Key = (KeyName)keyboard.keycod;
            MainWindow.EVNEBEX.UpdateKeyboard_CA3D(Index, SceneIndex, keyboard);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;

            keyboard = obj as CA3D_KEYBOARD;
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference rs in References)
                    keyboard.GetType().GetField(rs.Property.Name).SetValue(keyboard, rs.Object.Index);
            }

            MainWindow.EVNEBEX.UpdateKeyboard_CA3D(Index, SceneIndex, keyboard);
        }
    }
}
