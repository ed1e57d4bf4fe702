/*
 * Editor model for an image control backed by a CA3D_IMAGE record. The record is pushed to the
 * engine on creation, edit, undo and reference changes. GetClass pulls it back and also snapshots
 * PreObject for undo. Only the shader field progra and the texture field textur are tracked as
 * references.
 */
using System;
using System.Collections.Generic;
using ZalmeTor.Source;

namespace ZalmeTor.Model
{
    [Serializable]
    public class ImageGame : ControlGame, IReferenceChecker, IOperation
    {
        public CA3DCLR.CA3D_IMAGE image;
        public ImageGame()
        {
            image = new CA3DCLR.CA3D_IMAGE();
        }
        /// <summary>
        /// Builds a local object only; no engine call is made.
        /// </summary>
        public ImageGame(int i, string n, bool _lock = false)
        {
            Index = i;
            Name = n;
            Lock = _lock;

            Type = ControlType.Image;
            AssetType = ResourceType.Image;
            Icon = @"..\Image\ImageDoc.png";
            image = new CA3DCLR.CA3D_IMAGE();
        }
        /// <summary>
        /// Defaults are 32 by 32, visible and fit-scaled, with shader 2 and texture 1, and the
        /// blend and colour values as given. Only an iidx of -1 or -3 creates the engine record and
        /// adopts the returned Index.
        /// </summary>
        public ImageGame(int i, string n, float x, float y, int iidx, int scene)
        {
            Index = i;
            Name = n;
            Type = ControlType.Image;
            AssetType = ResourceType.Image;
            Icon = @"..\Image\ImageDoc.png";
            SceneIndex = scene;

            image = new CA3DCLR.CA3D_IMAGE();
            image.x = x;
            image.y = y;
            image.w = 32;
            image.h = 32;
            image.visible = true;
            image.margin = new CA3DCLR.CA3D_VEC4();
            uint col = 0xFFFFFFFF;
            image.blendv = 771;
            image.blndfu = 770;
            image.colorv = (int)col;
            image.progra = 2;
            image.fitscl = true;
            image.textur = 1;
            if (iidx == -1 || iidx == -3)
            {
                Index = MainWindow.EVNEBEX.UpdateImage_CA3D(iidx, SceneIndex, image);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
        }

        public void Update(CA3DCLR.CA3D_IMAGE i, string name)
        {
            Name = name;
            image = i;
            MainWindow.EVNEBEX.UpdateImage_CA3D(Index, SceneIndex, image);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            App.MainWin.scene.UpdateXML();
            AddToSaveList();
        }

        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetImageCtrl(Index, SceneIndex, image);
            PreObject = Utils.Clone<CA3DCLR.CA3D_IMAGE>(image);
            return image;
        }
        public override object GetClassWithoutUpdate()
        {
            return image;
        }

        /// <summary>
        /// A true obj.Add also attaches the image to the scene, passing 402 as given.
        /// </summary>
        public override void SetClass(TagClass obj)
        {
            image = Utils.Clone<CA3DCLR.CA3D_IMAGE>(obj.Main as CA3DCLR.CA3D_IMAGE);
            MainWindow.EVNEBEX.UpdateImage_CA3D(Index, SceneIndex, image);
            AddToSaveList();
            if (obj.Add)
                MainWindow.EVNEBEX.AddScreenChild_CA3D(Index, SceneIndex, 402);
        }

        public void CheckReference()
        {
            ReferenceChecker.AddProperty(this, new Property(0, "progra", "Shader", ""), ResourceType.Shader, image.progra);
            ReferenceChecker.AddProperty(this, new Property(0, "textur", "Texture", ""), ResourceType.Texture, image.textur);
        }

        /// <summary>
        /// Resets textur to 1 or progra to 2, the same values the positioning constructor uses. Any
        /// other name leaves the record as read from the engine, and it is still pushed and queued
        /// for saving.
        /// </summary>
        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetImageCtrl(Index, SceneIndex, image);
            if (usage.Property.Name == "textur")
                image.GetType().GetField(usage.Property.Name).SetValue(image, 1);
            else if (usage.Property.Name == "progra")
                image.GetType().GetField(usage.Property.Name).SetValue(image, 2);
            MainWindow.EVNEBEX.UpdateImage_CA3D(Index, SceneIndex, image);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            image = obj as CA3DCLR.CA3D_IMAGE;
            MainWindow.EVNEBEX.UpdateImage_CA3D(Index, SceneIndex, image);
            AddToSaveList();
        }

        /// <summary>
        /// Only textur and progra are written, each set to the referenced object's Index; other
        /// names are ignored. The record is pushed regardless.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            image = obj as CA3DCLR.CA3D_IMAGE;
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference item in References)
                {
                    if (item.Property.Name == "textur")
                        image.GetType().GetField(item.Property.Name).SetValue(image, item.Object.Index);
                    else if (item.Property.Name == "progra")
                        image.GetType().GetField(item.Property.Name).SetValue(image, item.Object.Index);
                }
            }
            MainWindow.EVNEBEX.UpdateImage_CA3D(Index, SceneIndex, image);
        }
    }
}
