/*
 * Keeps one engine-side joystick button in the editor's asset model, holding a CA3D_JOYSTICKBUTTON
 * in joybutton as the local copy of the engine state. Each edit path changes joybutton and then
 * pushes it through MainWindow.EVNEBEX.UpdateJoystickButton_CA3D, keyed by Index and SceneIndex.
 * GetClass pulls the engine state back in. CheckReference registers the texture, shader and action
 * ids with ReferenceChecker. RefrenceDeleting and UpdateReferences later write those fields by the
 * registered property names through reflection.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System;

namespace ZalmeTor.Model
{
    [Serializable]
    public class JoystickButton : ControlGame,IReferenceChecker,IOperation
    {
        public CA3D_JOYSTICKBUTTON joybutton;
        /// <summary>
        /// Builds only the local wrapper around an empty struct; it makes no engine, reference or
        /// undo call.
        /// </summary>
        public JoystickButton(int i, string n)
        {
            Index = i;
            Name = n;
            Type = ControlType.JoystickButton;
            AssetType = ResourceType.JoystickButton;
            Icon = @"..\Image\JoystickButtonDoc.png";
            joybutton = new CA3D_JOYSTICKBUTTON();
        }
        public JoystickButton(int i, string n, float x, float y, int iidx, int scene)
        {
            Index = i;
            Name = n;
            Type = ControlType.JoystickButton;
            AssetType = ResourceType.JoystickButton;
            Icon = @"..\Image\JoystickButtonDoc.png";
            SceneIndex = scene;
            joybutton = new CA3D_JOYSTICKBUTTON();
            joybutton.x = x; joybutton.y = y;
            joybutton.w = 150; joybutton.h = 150;
            joybutton.visible = true;
            joybutton.margin = new CA3D_VEC4();
            uint white = 0xF2B400ff,
                blue = 0xffffffff;
            joybutton.backid = 3;
            joybutton.bblend = 0x0303;
            joybutton.bcolor =  (int)blue;
            joybutton.ublend = 0x0303;
            joybutton.ucolor =(int)blue;
            joybutton.buttid = 4;
            joybutton.action = 0;
            joybutton.hblend = 1;
            joybutton.hcolor = (int)white;
            joybutton.progid = 2;
            joybutton.radi = 50;
            // Only iidx -1 or -3 creates the button in the engine. The index the engine returns
            // replaces i, and the add is recorded for undo with the state GetClass reads back. Any
            // other iidx keeps Index as i and leaves the engine untouched.
            if (iidx == -1 || iidx == -3)
            {
                Index = MainWindow.EVNEBEX.UpdateJoystickButton_CA3D(iidx, SceneIndex, joybutton);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
        }
        public void Update(CA3D_JOYSTICKBUTTON j,string name)
        {
            Name = name;
            joybutton = j;
            // Pushes the new state first, so the reference registration that follows reads the new
            // resource ids from joybutton.
            MainWindow.EVNEBEX.UpdateJoystickButton_CA3D(Index,SceneIndex, joybutton);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            App.MainWin.scene.UpdateXML();
            AddToSaveList();
        }
        public override object GetClass()
        {
            // Refreshes joybutton from the engine and stores a Utils.Clone of it in PreObject
            // before returning the live object.
            MainWindow.EVNEBEX.GetJoystickButtonCtrl(Index, SceneIndex, joybutton);
            PreObject = Source.Utils.Clone<CA3D_JOYSTICKBUTTON>(joybutton);
            return joybutton;
        }
        public override object GetClassWithoutUpdate()
        {
            return joybutton;
        }
        public override void SetClass(Source.TagClass obj)
        {
            joybutton = Source.Utils.Clone<CA3D_JOYSTICKBUTTON>(obj.Main as CA3D_JOYSTICKBUTTON);
            MainWindow.EVNEBEX.UpdateJoystickButton_CA3D(Index, SceneIndex, joybutton);
            AddToSaveList();
            if (obj.Add)
                MainWindow.EVNEBEX.AddScreenChild_CA3D(Index,SceneIndex,(int)ControlType.JoystickButton);
        }
        public void CheckReference()
        {
            // Each Property name must equal a CA3D_JOYSTICKBUTTON field, because reflection looks
            // the field up by that name. On a mismatch GetField returns null and the SetValue call
            // throws.
            ReferenceChecker.AddProperty(this, new Property(0, "backid", "Back Texture", ""), ResourceType.Texture, joybutton.backid, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "buttid", "Button Texture", ""), ResourceType.Texture, joybutton.buttid, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "progid", "Shader", ""), ResourceType.Shader, joybutton.progid, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "action", "Action", ""), ResourceType.Action, joybutton.action, -1);
        }
        public void RefrenceDeleting(UsageReference usage)
        {
            // Reads the engine state first, so pushing the struct back changes only the named
            // field and does not overwrite newer engine values with the cached copy.
            MainWindow.EVNEBEX.GetJoystickButtonCtrl(Index, SceneIndex, joybutton);
            joybutton.GetType().GetField(usage.Property.Name).SetValue(joybutton, 0);
            MainWindow.EVNEBEX.UpdateJoystickButton_CA3D(Index,SceneIndex, joybutton);
            AddToSaveList();
        }
        public void UndoRedoOperation(object obj)
        {
            // Pushes the given state without registering a new undo operation, unlike Update.
            joybutton = obj as CA3D_JOYSTICKBUTTON;
            MainWindow.EVNEBEX.UpdateJoystickButton_CA3D(Index, SceneIndex, joybutton);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, System.Collections.Generic.List<UsageReference> reference)
        {
            References = reference;
            joybutton = obj as CA3D_JOYSTICKBUTTON;
            // Each usage sets the field named by its property to the referenced object's index.
            // For example, a backid usage whose texture now has index 7 sets backid to 7. The
            // engine is updated once, after all the fields are set.
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference usage in References)
                    joybutton.GetType().GetField(usage.Property.Name).SetValue(joybutton, usage.Object.Index);
            }
            MainWindow.EVNEBEX.UpdateJoystickButton_CA3D(Index, SceneIndex, joybutton);
        }
    }
}
