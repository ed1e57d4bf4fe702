/*
 * Wraps one engine text box control, keeping a CA3D_TEXTBOX in textbox and mirroring every edit
 * through MainWindow.EVNEBEX.UpdateTextBox_CA3D keyed by Index and SceneIndex. The placing
 * constructor fills in default style values. For iidx -1 or -3 it also creates the engine control
 * and records the add for undo. GetClass reads the engine state back and snapshots it into
 * PreObject, and ReferenceChecker tracks only fontid.
 */
using CA3DCLR;
using ZalmeTor.Source;
using FlowChart;
using System;
using System.Windows.Media.Media3D;

namespace ZalmeTor.Model
{
    [Serializable]
    public class TextBoxGame : ControlGame, IReferenceChecker,IOperation
    {
        public CA3D_TEXTBOX textbox;
        /// <summary>
        /// Sets up only the wrapper around an empty struct; it makes no engine, reference or undo
        /// call.
        /// </summary>
        public TextBoxGame(int i, string name)
        {
            Index = i;
            Name = name;
            Type = ControlType.TextBox;
            AssetType = ResourceType.TextBox;
            Icon = @"..\Image\TextBoxDoc.png";
            textbox = new CA3D_TEXTBOX();
        }
        public TextBoxGame(int i, string n, float x, float y, int iidx, int scene)
        {
            Index = i;
            Name = n;
            Type = ControlType.TextBox;
            AssetType = ResourceType.TextBox;
            Icon = @"..\Image\TextBoxDoc.png";
            SceneIndex = scene;
            textbox = new CA3D_TEXTBOX();
            textbox.x = x;textbox.y = y;
            textbox.w = 120; textbox.h = 36;
            textbox.visible = true;
            textbox.margin = new CA3D_VEC4();
            uint blue = 0xffffffff,
                 gray= 0x595959ff,
                 white=0xaaaaaaff;
            textbox.fontid = 0; textbox.fosize = 20;
            textbox.colorv =(int) gray;textbox.textva = "";textbox.talign = 2;
            textbox.itypev = 0;textbox.reback = true;textbox.bckcol =(int) blue;
            textbox.borena = false;textbox.borcol =(int) white;textbox.borthi =2;
            textbox.mlengt = 1000;
            // Texture 13 becomes the background only when TextureCount is above 13; with a count
            // of 13 or fewer it falls back to 0.
            textbox.bcktex = App.MainWin.resources.TextureCount > 13 ? 13 : 0;
            if (iidx == -1 || iidx == -3)
            {
                // For a newly created control the engine's returned index replaces i; other iidx
                // values keep i.
                Index = MainWindow.EVNEBEX.UpdateTextBox_CA3D(iidx, SceneIndex, textbox);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this,OperationType.Add,GetClass());
            }
        }
        public void Update(CA3D_TEXTBOX t, string name)
        {
            Name = name;
            textbox = t;
            // Pushes the new state before CheckReference, so the registered font id is the new
            // one.
            MainWindow.EVNEBEX.UpdateTextBox_CA3D(Index, SceneIndex, textbox);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            App.MainWin.scene.UpdateXML();
            AddToSaveList();
        }
        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetTextBoxCtrl(Index, SceneIndex, textbox);
            PreObject =Utils.Clone<CA3D_TEXTBOX>(textbox);
            return textbox;
        }
        public override object GetClassWithoutUpdate()
        {
            return textbox;
        }
        public override void SetClass(Source.TagClass obj)
        {
            // The Add flag decides whether the control is also attached to the screen's child list
            // after its state is pushed.
            textbox = Source.Utils.Clone<CA3D_TEXTBOX>(obj.Main as CA3D_TEXTBOX);
            MainWindow.EVNEBEX.UpdateTextBox_CA3D(Index, SceneIndex, textbox);
            AddToSaveList();
            if (obj.Add)
                MainWindow.EVNEBEX.AddScreenChild_CA3D(Index, SceneIndex, (int)ControlType.TextBox);
        }
        public void CheckReference()
        {
            // "fontid" must equal the CA3D_TEXTBOX field name, because RefrenceDeleting and
            // UpdateReferences set that field by reflection.
            ReferenceChecker.AddProperty(this,new Property(0, "fontid", "fontid", ""), ResourceType.Font, textbox.fontid,-1);
        }

        public void RefrenceDeleting(UsageReference reference)
        {
            // Reads the engine state before zeroing the field, so the push writes back current
            // values for every other field.
            MainWindow.EVNEBEX.GetTextBoxCtrl(Index, SceneIndex, textbox);
            textbox.GetType().GetField(reference.Property.Name).SetValue(textbox, 0);
            MainWindow.EVNEBEX.UpdateTextBox_CA3D(Index,SceneIndex, textbox);
            AddToSaveList();
        }
        public void UndoRedoOperation(object obj)
        {
            textbox = obj as CA3D_TEXTBOX;
            MainWindow.EVNEBEX.UpdateTextBox_CA3D(Index, SceneIndex, textbox);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, System.Collections.Generic.List<UsageReference> reference)
        {
            References = reference;
            textbox = obj as CA3D_TEXTBOX;
            // Each usage writes the referenced object's index into its named field, then one
            // engine update sends the whole struct.
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference usage in References)
                    textbox.GetType().GetField(usage.Property.Name).SetValue(textbox, usage.Object.Index);
            }
            MainWindow.EVNEBEX.UpdateTextBox_CA3D(Index, SceneIndex, textbox);
        }
    }
}
