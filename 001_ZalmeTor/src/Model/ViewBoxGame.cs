/*
 * Wraps one engine view box control holding a CA3D_VIEWBOX, which has its own textures and shader
 * plus a list of child controls recorded by index and type. Edits change viewbox, push it through
 * UpdateViewBox_CA3D keyed by Index and SceneIndex, register references and save. Children are
 * attached in the engine with AddViewBoxCtrlChild and tracked in ReferenceChecker as "child"
 * properties. Deleting or renumbering a child control therefore updates this list. SetClass can
 * also copy all children of another view box into this one.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [Serializable]
    public class ViewBoxGame : ControlGame, IReferenceChecker,IOperation
    {
        public CA3D_VIEWBOX viewbox;
        /// <summary>
        /// Builds only the wrapper around an empty struct; it makes no engine, reference or undo
        /// call.
        /// </summary>
        public ViewBoxGame(int i, string n)
        {
            Index = i;
            Name = n;
            Type = ControlType.ViewBox;
            AssetType = ResourceType.ViewBox;
            Icon = @"..\Image\ViewBoxDoc.png";
            viewbox = new CA3D_VIEWBOX();
        }
        public ViewBoxGame(int i, string n, float x, float y, int iidx, int scene)
        {
            Index = i;
            Name = n;
            Type = ControlType.ViewBox;
            AssetType = ResourceType.ViewBox;
            Icon = @"..\Image\ViewBoxDoc.png";
            SceneIndex = scene;
            viewbox = new CA3D_VIEWBOX();
            viewbox.x = x; viewbox.y = y;
            viewbox.w = 200; viewbox.h = 300;
            // Texture 14 is the default background only if TextureCount is above 14, otherwise 0;
            // GetSampleClass applies the same rule.
            viewbox.bactex = App.MainWin.resources.TextureCount >14 ? 14 : 0;
            viewbox.visible = true;
            viewbox.margin = new CA3D_VEC4();
            // Only iidx -1 or -3 creates the engine control and replaces Index with the engine's
            // return value.
            if (iidx == -1 || iidx==-3)
            {
                Index = MainWindow.EVNEBEX.UpdateViewBox_CA3D(iidx, SceneIndex, viewbox);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
        }
        public void Update(CA3D_VIEWBOX v,string name)
        {
            Name = name;
            viewbox = v;
            MainWindow.EVNEBEX.UpdateViewBox_CA3D(Index, SceneIndex, viewbox);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            App.MainWin.scene.UpdateXML();
            AddToSaveList();
        }
        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetViewBoxCtrl(Index, SceneIndex, viewbox);
            PreObject = Source.Utils.Clone <CA3D_VIEWBOX>(viewbox);
            return this.viewbox;
        }
        public override object GetClassWithoutUpdate()
        {
            return viewbox;
        }
        /// <summary>
        /// Starts from the engine's sample view box and overrides only w, h and bactex with the
        /// constructor's defaults, giving a template without creating a control.
        /// </summary>
        public static CA3D_VIEWBOX GetSampleClass()
        {
            CA3D_VIEWBOX viewbox = new CA3D_VIEWBOX();
            MainWindow.EVNEBEX.GetSampleViewBox_CA3D(viewbox);
            viewbox.w = 200; viewbox.h = 300;
            viewbox.bactex = App.MainWin.resources.TextureCount > 14 ? 14 : 0;
            return viewbox;
        }
        public override void SetClass(Source.TagClass obj)
        {
            viewbox = Source.Utils.Clone<CA3D_VIEWBOX>(obj.Main as CA3D_VIEWBOX);
            MainWindow.EVNEBEX.UpdateViewBox_CA3D(Index,SceneIndex, viewbox);
            AddToSaveList();
            if (obj.Add)
                MainWindow.EVNEBEX.AddScreenChild_CA3D(Index, SceneIndex, (int)ControlType.ViewBox);
            // A ViewBoxGame in Tag means another view box is the source. Each of its children is
            // recreated in this scene as a new asset, given that child's current engine state, and
            // attached here.
            if (obj.Tag != null)
            {
                ViewBoxGame g = obj.Tag as ViewBoxGame;
                List<Asset> child = g.GetChildList();
                if (child != null && child.Count > 0)
                {
                    foreach (Asset item in child)
                    {
                        CA3D_CONTROL control = item.GetClass() as CA3D_CONTROL;
                        // The TagClass passes Add as false, so the copied child's SetClass skips
                        // AddScreenChild_CA3D and the child is attached only to this view box.
                        Asset a = App.MainWin.AddNewItem(item.AssetType, SceneIndex, -1);
                        a.SetClass(new TagClass(control, item, false));
                        this.AddChild(a as ControlGame);
                    }
                    // The asset list is refreshed once, after all children are attached.
                    App.MainWin.RefreshAssetList(null);
                }
            }
        }
        public List<Asset> GetChildList()
        {
            List<Asset> list = new List<Asset>();
            MainWindow.EVNEBEX.GetViewBoxCtrl(Index, SceneIndex, viewbox);
            // childc gives the number of valid childs entries. Entries whose control cannot be
            // found are skipped, so the list can be shorter than childc.
            for(int i = 0; i < viewbox.childc; i++)
            {
                ControlGame game = App.MainWin.resources.GetControlObject(viewbox.childs[i].index, SceneIndex, (ControlType)viewbox.childs[i].type);
                if(game!=null)
                    list.Add(game);
            }
            return list;
        }
        public void AddChild(ControlGame ctrl)
        {
            MainWindow.EVNEBEX.AddViewBoxCtrlChild(Index, SceneIndex, ctrl.Index, (int)ctrl.Type);
            // Casting ControlType to ResourceType assumes the two enums share values for control
            // kinds. The child's own SceneIndex is recorded here, while RemoveChildByTypeAndIndex
            // passes -1.
            ReferenceChecker.AddProperty(this, new Property(0, "child", "Child", ""), (ResourceType)ctrl.Type, ctrl.Index, ctrl.SceneIndex);
            App.MainWin.scene.UpdateXML();
        }
        public void RemoveChildByTypeAndIndex(int idx,ControlType type)
        {
            MainWindow.EVNEBEX.DeleteViewBoxChildByTypeAndIndex_CA3D(Index, SceneIndex, idx,(int)type);
            ReferenceChecker.DeleteProperty(this,new Property(0,"child","Child",""), (ResourceType)type, idx, -1);
        }
        public void CheckReference()
        {
            // Each name must equal a CA3D_VIEWBOX field, because RefrenceDeleting and
            // UpdateReferences set these fields by reflection; "child" is handled separately.
            ReferenceChecker.AddProperty(this, new Property(0, "progra", "Shader", ""), ResourceType.Shader, viewbox.progra, -1);
            ReferenceChecker.AddProperty(this,new Property(0,"bactex","Background Texture",""), ResourceType.Texture, viewbox.bactex, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "mastex", "Mask Texture", ""), ResourceType.Texture, viewbox.mastex, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "masfor", "Mask Foreground", ""), ResourceType.Texture, viewbox.masfor , -1);
            ReferenceChecker.AddProperty(this, new Property(0, "vsctex", "Scroll Ver Texture", ""), ResourceType.Texture, viewbox.vsctex, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "hsctex", "Scroll Hor Texture", ""), ResourceType.Texture, viewbox.hsctex, -1);
        }

        public void RefrenceDeleting(UsageReference usage)
        {
            // There are three cases. A deleted child is detached in the engine by its index and
            // asset type. The shader field progra is reset to 2. Any other field is reset to 0, so
            // deleting the texture used as mastex sets mastex to 0.
            if(usage.Property.Name=="child")
                MainWindow.EVNEBEX.DeleteViewBoxChildByTypeAndIndex_CA3D(Index, SceneIndex, usage.Object.Index, (int)usage.Object.AssetType);
            else if(usage.Property.Name!="progra")
            {
                // Fresh engine state is read before the field changes, so the push keeps every
                // other field current.
                MainWindow.EVNEBEX.GetViewBoxCtrl(Index, SceneIndex, viewbox);
                viewbox.GetType().GetField(usage.Property.Name).SetValue(viewbox, 0);
                MainWindow.EVNEBEX.UpdateViewBox_CA3D(Index, SceneIndex, viewbox);
            }
            else
            {
                MainWindow.EVNEBEX.GetViewBoxCtrl(Index, SceneIndex, viewbox);
                viewbox.GetType().GetField(usage.Property.Name).SetValue(viewbox, 2);
                MainWindow.EVNEBEX.UpdateViewBox_CA3D(Index, SceneIndex, viewbox);
            }
            AddToSaveList();
        }
        public void UndoRedoOperation(object obj)
        {
            viewbox = obj as CA3D_VIEWBOX;
            MainWindow.EVNEBEX.UpdateViewBox_CA3D(Index, SceneIndex, viewbox);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, System.Collections.Generic.List<UsageReference> reference)
        {
            References = reference;
            viewbox = obj as CA3D_VIEWBOX;
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference usage in References)
                {
                    // Children are re-attached in the engine. Every other property, progra
                    // included, receives the referenced object's index, and one update afterwards
                    // sends the struct.
                    if(usage.Property.Name=="child")
                        MainWindow.EVNEBEX.AddViewBoxCtrlChild(Index, SceneIndex, usage.Object.Index, (int)usage.Object.AssetType);
                    else if(usage.Property.Name!="progra")
                        viewbox.GetType().GetField(usage.Property.Name).SetValue(viewbox, usage.Object.Index);
                    else
                        viewbox.GetType().GetField(usage.Property.Name).SetValue(viewbox, usage.Object.Index);
                }
            }
            MainWindow.EVNEBEX.UpdateViewBox_CA3D(Index, SceneIndex, viewbox);
        }
    }
}
