/*
 * Wraps a scene's video control, whose CA3D_VIDEOCTRL struct refers to a video file through vdoidx
 * and to a texture through texidx, and mirrors it to MainWindow.EVNEBEX by Index and SceneIndex.
 * Update pushes changes, registers both references, records undo and refreshes the scene XML. When
 * a referenced asset is deleted, RefrenceDeleting resets the matching field. UpdateReferences
 * writes asset indices back into those fields by name, so the property names in CheckReference
 * must stay equal to the struct field names.
 */
using ZalmeTor.Source;
using System;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [Serializable]
    public class VideoCtrl : ControlGame, IReferenceChecker, IOperation
    {
        public CA3DCLR.CA3D_VIDEOCTRL videoctrl;
        #region Constructors
        public VideoCtrl(int i, string n)
        {
            Index = i;
            Name = n;
            Type = ControlType.VideoCtrl;
            AssetType = ResourceType.VideoCtrl;
            Icon = "..\\Image\\VideoCtrlDoc.png";
            videoctrl = new CA3DCLR.CA3D_VIDEOCTRL();
        }
        /// <summary>
        /// For iidx -1 or -3, EVNEBEX supplies Index, and the add is registered for undo before the
        /// references are recorded; any other iidx sends nothing.
        /// </summary>
        public VideoCtrl(int i, string n, float x, float y,int iidx,int scene)
        {
            Index = i;
            Name = n;
            Type = ControlType.VideoCtrl;
            AssetType = ResourceType.VideoCtrl;
            Icon = "..\\Image\\VideoCtrlDoc.png";
            SceneIndex = scene;
            videoctrl = new CA3DCLR.CA3D_VIDEOCTRL();
            videoctrl.x = x;
            videoctrl.y = y;
            if (iidx == -1 || iidx == -3)
            {
                Index = MainWindow.EVNEBEX.UpdateVideoCtrl_CA3D(iidx, SceneIndex, videoctrl);
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
                CheckReference();
            }
        }
        #endregion
        /// <summary>
        /// Besides pushing the data, this registers the two references again from the new values
        /// and refreshes the scene XML.
        /// </summary>
        public void Update(CA3DCLR.CA3D_VIDEOCTRL s, string name)
        {
            Name = name;
            videoctrl = s;
            MainWindow.EVNEBEX.UpdateVideoCtrl_CA3D(Index, SceneIndex, videoctrl);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            App.MainWin.scene.UpdateXML();
            AddToSaveList();
        }
        /// <summary>
        /// Refreshes videoctrl through GetVideoCtrl_CA3D, then stores a Utils.Clone in PreObject
        /// and returns the held struct.
        /// </summary>
        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetVideoCtrl_CA3D(Index, SceneIndex, videoctrl);
            PreObject = Utils.Clone<CA3DCLR.CA3D_VIDEOCTRL>(videoctrl);
            return videoctrl;
        }
        public override object GetClassWithoutUpdate()
        {
            return videoctrl;
        }
        /// <summary>
        /// obj.Add also attaches the control to the screen with the video-control type id.
        /// </summary>
        public override void SetClass(TagClass obj)
        {
            videoctrl = Utils.Clone<CA3DCLR.CA3D_VIDEOCTRL>(obj.Main as CA3DCLR.CA3D_VIDEOCTRL);
            MainWindow.EVNEBEX.UpdateVideoCtrl_CA3D(Index, SceneIndex, videoctrl);
            AddToSaveList();
            if (obj.Add) MainWindow.EVNEBEX.AddScreenChild_CA3D(Index, SceneIndex, (int)CA3DCLR.IDLIST.I_CAVIDEOCTRL);
        }

        /// <summary>
        /// Both references use property index 0 and are told apart only by name, which is also the
        /// struct field that RefrenceDeleting and UpdateReferences set.
        /// </summary>
        public void CheckReference()
        {
            ReferenceChecker.AddProperty(this, new Property(0, "vdoidx", "Video File", ""), ResourceType.VideoFile, videoctrl.vdoidx,-1);
            ReferenceChecker.AddProperty(this, new Property(0, "texidx", "Texture", ""), ResourceType.Texture, videoctrl.texidx,-1);
        }
        public void RefrenceDeleting(UsageReference usage)
        {
            // Read first, so that resetting one field leaves the others at their live values.
            MainWindow.EVNEBEX.GetVideoCtrl_CA3D(Index, SceneIndex, videoctrl);
            // Sets the field named by the deleted reference to -1 (none); the name must match a struct field.
            videoctrl.GetType().GetField(usage.Property.Name).SetValue(videoctrl, -1);
            MainWindow.EVNEBEX.UpdateVideoCtrl_CA3D(Index, SceneIndex, videoctrl);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            videoctrl = obj as CA3DCLR.CA3D_VIDEOCTRL;
            MainWindow.EVNEBEX.UpdateVideoCtrl_CA3D(Index, SceneIndex, videoctrl);
            AddToSaveList();
        }

        /// <summary>
        /// For example, a "vdoidx" reference to a video file with Index 2 sets vdoidx to 2, while
        /// texidx keeps obj's value unless a "texidx" reference is also listed.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            videoctrl = obj as CA3DCLR.CA3D_VIDEOCTRL;
            if (References != null && References.Count > 0)
            {
                foreach (var item in References)
                {
                    videoctrl.GetType().GetField(item.Property.Name).SetValue(videoctrl, item.Object.Index);
                }
            }
            MainWindow.EVNEBEX.UpdateVideoCtrl_CA3D(Index, SceneIndex, videoctrl);
        }
    }
}
