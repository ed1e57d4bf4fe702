/*
 * Mirrors an on-screen text control in the engine through a CA3D_TEXT struct. One constructor only
 * allocates an empty struct; the other fills in defaults and, for index -1 or -3, creates the
 * engine control and records an Add undo step. Edits, undo and restores push the struct. The
 * string, variable and font references are stored under the struct's field names so that
 * reflection can write them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

using ZalmeTor.Source;

namespace ZalmeTor.Model
{
    [Serializable()]
    public class Text : ControlGame, IReferenceChecker, IOperation
    {
        public CA3DCLR.CA3D_TEXT text;

        /// <summary>
        /// Creates no engine control and leaves SceneIndex unset, so Index and SceneIndex have to
        /// be set before any engine call uses them.
        /// </summary>
        public Text(int i,string name)
        {
            Index = i;
            Name = name;
            Type = ControlType.Text;
            AssetType = ResourceType.Text;
            Icon = "..\\Image\\TextDoc.png";

            text = new CA3DCLR.CA3D_TEXT();
        }

        public Text(int i, string n, float x, float y, int iidx,int scene)
        {
            // On the create path, the value the engine returns replaces this Index.
            Index = i;
            Name = n;
            Type = ControlType.Text;
            AssetType = ResourceType.Text;
            Icon = "..\\Image\\TextDoc.png";
            SceneIndex = scene;

            text = new CA3DCLR.CA3D_TEXT();
            text.x = x;
            text.y = y;
            text.w = 100;
            text.h = 50;
            text.visible = true;
            text.margin = new CA3DCLR.CA3D_VEC4();
            // The unchecked cast keeps all 32 bits, so color stores the all-ones pattern as the
            // int -1.
            uint white = 0xFFFFFFFF;
            text.fsize = 20;
            text.color = (int)white;
            text.wrap = false;
            text.@string = 2; //default string
            text.variable = 0;
            text.fontid = 0;
            text.talign = 2;
            
            if (iidx == -1 || iidx == -3)//Create Text
            {
                // Unlike the particle system and sound box, the create index itself is passed, so
                // -1 and -3 reach the engine as given.
                Index = MainWindow.EVNEBEX.UpdateText_CA3D(iidx, SceneIndex, text);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
        }
        public void Update(CA3DCLR.CA3D_TEXT t, string name)
        {
            Name = name;
            text = t;
            MainWindow.EVNEBEX.UpdateText_CA3D(Index, SceneIndex, text);
            CheckReference();

            UndoRedoManager.RegisterOperation(this);
            App.MainWin.scene.UpdateXML(); //for alignment
            AddToSaveList();
        }

        #region Memory
        public override object GetClass()
        {
            // The control is read with GetTextCtrl rather than a _CA3D getter and then cloned into
            // PreObject.
            MainWindow.EVNEBEX.GetTextCtrl(Index, SceneIndex, text);
            PreObject = Utils.Clone(text);
            return text;
        }
        public override object GetClassWithoutUpdate() { return text; }
        public override void SetClass(TagClass obj)
        {
            text = Utils.Clone(obj.Main as CA3DCLR.CA3D_TEXT);
            MainWindow.EVNEBEX.UpdateText_CA3D(Index, SceneIndex, text);

            AddToSaveList();
            // When the restored state is an addition, the control is also attached to the screen
            // with the value 401.
            if (obj.Add)
                MainWindow.EVNEBEX.AddScreenChild_CA3D(Index, SceneIndex, 401);
        }
        #endregion

        #region ReferenceChecker
        public void CheckReference()
        {
            // The property name "string" matches the field declared as @string, because the @ only
            // escapes the keyword and GetField finds the field by that plain name.
            ReferenceChecker.AddProperty(this, new Property(0, "string", "String", ""), ResourceType.GameString, text.@string);
            ReferenceChecker.AddProperty(this, new Property(0, "variable", "Variable", ""), ResourceType.Variable, text.variable);
            ReferenceChecker.AddProperty(this, new Property(0, "fontid", "Font", ""), ResourceType.Font, text.fontid);
        }
        public void RefrenceDeleting(UsageReference reference)
        {
            MainWindow.EVNEBEX.GetTextCtrl(Index, SceneIndex, text);
            text.GetType().GetField(reference.Property.Name).SetValue(text, 0);
            MainWindow.EVNEBEX.UpdateText_CA3D(Index, SceneIndex, text);

            AddToSaveList();
        }
        #endregion

        #region IOperation
        public void UndoRedoOperation(object obj)
        {
            text = obj as CA3DCLR.CA3D_TEXT;
            MainWindow.EVNEBEX.UpdateText_CA3D(Index, SceneIndex, text);

            AddToSaveList();
        }
        #endregion

        #region ContentComparer
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            text = obj as CA3DCLR.CA3D_TEXT;

            if (References != null && References.Count > 0)
            {
                // Writes each reference's object Index into the named field; a fontid reference to
                // font 2 sets fontid to 2.
                foreach (UsageReference u in References)
                    text.GetType().GetField(u.Property.Name).SetValue(text, u.Object.Index);
            }
            MainWindow.EVNEBEX.UpdateText_CA3D(Index, SceneIndex, text); //change xml
        }
        #endregion
    }
}
