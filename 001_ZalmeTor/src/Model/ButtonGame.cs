/*
 * Editor model for a button-like control whose ButtonType selects a plain button, check box,
 * on/off switch or link. The CA3D_BUTTON record is the shared state. Constructors size it,
 * ChangeAndUpdateProperty applies per-type presets, and Update, SetClass, UndoRedoOperation and
 * the reference hooks push it to the engine through MainWindow.EVNEBEX. GetClass pulls engine
 * state back and keeps a PreObject snapshot for undo. CheckReference registers the fields that
 * point at assets, and RefrenceDeleting and UpdateReferences later set those fields by reflection.
 */
using System;
using System.Collections.Generic;
using ZalmeTor.Source;

namespace ZalmeTor.Model
{
    [Serializable]
    public class ButtonGame : ControlGame, IReferenceChecker, IOperation
    {
        public CA3DCLR.CA3D_BUTTON button;
        /// <summary>
        /// Private and set only by the constructors; it drives the size switch and the presets in
        /// ChangeAndUpdateProperty.
        /// </summary>
        ButtonType TypeButton = ButtonType.Button;
        /// <summary>
        /// This constructor and the (i, n) one build a local object only and never contact the
        /// engine.
        /// </summary>
        public ButtonGame()
        {
            TypeButton = ButtonType.Button;
            button = new CA3DCLR.CA3D_BUTTON();
        }

        public ButtonGame(int i, string n)
        {
            Index = i;
            Name = n;

            Type = ControlType.Button;
            AssetType = ResourceType.Button;
            TypeButton = ButtonType.Button;
            Icon = @"..\Image\ButtonDoc.png";
            button = new CA3DCLR.CA3D_BUTTON();
        }
        /// <summary>
        /// The size depends on btype: CheckBox is 25 by 25, OnOff 55 by 34, Link 130 by 12, and
        /// anything else 150 by 51. Only an iidx of -1 or -3 creates an engine record; the returned
        /// Index is adopted before references and the Add undo step are recorded.
        /// </summary>
        public ButtonGame(int i, string n, float x, float y, int iidx, int scene, ButtonType btype)
        {
            Index = i;
            Name = n;
            Type = ControlType.Button;
            AssetType = ResourceType.Button;
            Icon = @"..\Image\ButtonDoc.png";
            SceneIndex = scene;

            button = new CA3DCLR.CA3D_BUTTON();
            button.x = x;
            button.y = y;
            TypeButton = btype;
            button.visible = true;
            button.margin = new CA3DCLR.CA3D_VEC4();

            switch (btype)
            {
                case ButtonType.CheckBox:
                    {
                        button.w = 25; button.h = 25;
                        break;
                    }
                case ButtonType.OnOff:
                    {
                        button.w = 55; button.h = 34;
                        break;
                    }
                case ButtonType.Link:
                    {
                        button.w = 130; button.h = 12;
                        break;
                    }
                default:
                    {
                        button.w = 150; button.h = 51;
                        break;
                    }
            }
            if (iidx == -1 || iidx == -3)
            {
                Index = MainWindow.EVNEBEX.UpdateButton_CA3D(iidx, SceneIndex, button);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
        }

        public ButtonType GetButtonType()
        {
            return TypeButton;
        }

        /// <summary>
        /// Overwrites style fields of btn in place according to TypeButton. Nothing is sent to the
        /// engine here, so callers must push the result themselves.
        /// </summary>
        private void ChangeAndUpdateProperty(CA3DCLR.CA3D_BUTTON btn)
        {
            if (TypeButton == ButtonType.CheckBox)
            {
                uint col = 0xFFFFFFFF;
                btn.hovsiz = 1.0F;
                btn.borcol = (int)col;
                btn.fstcol = (int)col;
                btn.fsthco = (int)col;
                btn.imghei = 0F;
                btn.imgwid = 0F;
                btn.useiwi = false;
                btn.useihe = false;
                btn.borena = true;
                btn.twosta = true;
                btn.retext = false;
                btn.sstcol = 0;
                btn.ssthco = 0;
                btn.fsttex = 5;
                btn.fsthte = 5;
            }
            else if (TypeButton == ButtonType.OnOff)
            {
                uint col = 0xFFFFFFFF;
                btn.hovsiz = 1.0F;
                btn.fstcol = (int)col;
                btn.fsthco = (int)col;
                btn.twosta = true;
                btn.retext = false;
                btn.borena = false;
                btn.sstcol = (int)col;
                btn.ssthco = (int)col;
                btn.fsttex = 7;
                btn.fsthte = 7;
                btn.ssttex = 6;
                btn.ssthte = 6;
            }
            else if (TypeButton == ButtonType.Link)
            {
                uint col = 0x0033F0FF;
                uint fcol = 0x1E4BF2FF;
                btn.textfc = (int)col;
                btn.texfhc = (int)fcol;
                btn.twosta = false;
                btn.retext = true;
                btn.borena = false;
                btn.reback = false;
                btn.texfst = 4;
                btn.fstact = 6;
                btn.textfs = 20;
                btn.texthf = 22;
            }
            else
            {
                // Default buttons use texture 12 for both states only when more than 12 textures
                // exist, otherwise 0. With a TextureCount of 13 both become 12; with exactly 12
                // both become 0.
                btn.fsttex = App.MainWin.resources.TextureCount > 12 ? 12 : 0;
                btn.fsthte = App.MainWin.resources.TextureCount > 12 ? 12 : 0;
            }
        }

        /// <summary>
        /// Builds a preview record from the engine's sample at the current width and height, then
        /// applies the type presets. The held button record is left unchanged.
        /// </summary>
        public CA3DCLR.CA3D_BUTTON InitSampleClass()
        {
            CA3DCLR.CA3D_BUTTON sampleBtn = new CA3DCLR.CA3D_BUTTON();
            MainWindow.EVNEBEX.GetSampleButton_CA3D(button.w, button.h, sampleBtn);
            ChangeAndUpdateProperty(sampleBtn);
            return sampleBtn;
        }

        /// <summary>
        /// Pulls engine state into button and applies the presets. They are pushed back only when
        /// update is true; otherwise the engine keeps its old values until another push.
        /// </summary>
        public CA3DCLR.CA3D_BUTTON InitClass(bool update = false)
        {
            GetClass();
            ChangeAndUpdateProperty(button);
            if (update)
                MainWindow.EVNEBEX.UpdateButton_CA3D(Index, SceneIndex, button);
            return button;
        }

        public void Update(CA3DCLR.CA3D_BUTTON b, string name)
        {
            Name = name;
            button = b;
            MainWindow.EVNEBEX.UpdateButton_CA3D(Index, SceneIndex, button);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            App.MainWin.scene.UpdateXML();
            AddToSaveList();
        }

        public override object GetClass()
        {
            // Reads through GetButtonCtrl and then snapshots PreObject for undo.
            MainWindow.EVNEBEX.GetButtonCtrl(Index, SceneIndex, button);
            PreObject = Utils.Clone<CA3DCLR.CA3D_BUTTON>(button);
            return button;
        }
        public override object GetClassWithoutUpdate()
        {
            return button;
        }

        public override void SetClass(TagClass obj)
        {
            button = Utils.Clone<CA3DCLR.CA3D_BUTTON>(obj.Main as CA3DCLR.CA3D_BUTTON);
            MainWindow.EVNEBEX.UpdateButton_CA3D(Index, SceneIndex, button);
            AddToSaveList();
            // A true obj.Add also attaches the control to the scene, passing 403 as given.
            if (obj.Add)
                MainWindow.EVNEBEX.AddScreenChild_CA3D(Index, SceneIndex, 403);
        }

        /// <summary>
        /// Registers twelve fields. groupb is typed as Button, so a button can reference another
        /// button, and it is the only entry that also passes sidx.
        /// </summary>
        public void CheckReference()
        {
            ReferenceChecker.AddProperty(this, new Property(0, "fsttex", "Texture", ""), ResourceType.Texture, button.fsttex);
            ReferenceChecker.AddProperty(this, new Property(0, "fsthte", "Hover Texture", ""), ResourceType.Texture, button.fsthte);
            ReferenceChecker.AddProperty(this, new Property(0, "progra", "Shader", ""), ResourceType.Shader, button.progra);
            ReferenceChecker.AddProperty(this, new Property(0, "groupb", "Group", ""), ResourceType.Button, button.groupb, button.sidx);
            ReferenceChecker.AddProperty(this, new Property(0, "fstact", "Action", ""), ResourceType.Action, button.fstact);
            ReferenceChecker.AddProperty(this, new Property(0, "preact", "Press Action", ""), ResourceType.Action, button.preact);
            ReferenceChecker.AddProperty(this, new Property(0, "ssttex", "Toggle Texture", ""), ResourceType.Texture, button.ssttex);
            ReferenceChecker.AddProperty(this, new Property(0, "ssthte", "Toggle Hover Texture", ""), ResourceType.Texture, button.ssthte);
            ReferenceChecker.AddProperty(this, new Property(0, "sstact", "Toggle Action", ""), ResourceType.Action, button.sstact);
            ReferenceChecker.AddProperty(this, new Property(0, "texfst", "String", ""), ResourceType.GameString, button.texfst);
            ReferenceChecker.AddProperty(this, new Property(0, "texsst", "Toggle String", ""), ResourceType.GameString, button.texsst);
            ReferenceChecker.AddProperty(this, new Property(0, "textva", "Variable", ""), ResourceType.Variable, button.textva);
        }

        /// <summary>
        /// Reloads the record first so that only the named field changes. groupb is cleared to -1
        /// and every other registered field to 0.
        /// </summary>
        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetButtonCtrl(Index, SceneIndex, button);
            if (usage.Property.Name != "groupb")
                button.GetType().GetField(usage.Property.Name).SetValue(button, 0);
            else
                button.GetType().GetField(usage.Property.Name).SetValue(button, -1);
            MainWindow.EVNEBEX.UpdateButton_CA3D(Index, SceneIndex, button);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            button = obj as CA3DCLR.CA3D_BUTTON;
            MainWindow.EVNEBEX.UpdateButton_CA3D(Index, SceneIndex, button);
            AddToSaveList();
        }

        /// <summary>
        /// Every reference, groupb included, is written by reflection as the referenced object's
        /// Index. The record is pushed even when the list is empty.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            button = obj as CA3DCLR.CA3D_BUTTON;
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference item in References)
                    button.GetType().GetField(item.Property.Name).SetValue(button, item.Object.Index);
            }
            MainWindow.EVNEBEX.UpdateButton_CA3D(Index, SceneIndex, button);
        }
    }
}
