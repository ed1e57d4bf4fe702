/*
 * Keeps a native sound-control record (CA3D_SOUNDCTRL) in step with the engine, addressed by Index
 * and SceneIndex: UpdateSoundCtrl_CA3D pushes the record and GetSoundCtrlCtrl refills it in place.
 * Its only registered reference is sndidx, which is cleared to 0 or rewritten through reflection
 * on the property name. GetClass stores a clone in PreObject, and Update and UndoRedoOperation
 * work with UndoRedoManager.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [Serializable]
    public class SoundCtrlGame : ControlGame, IReferenceChecker, IOperation
    {
        public CA3D_SOUNDCTRL soundctrl;

        /// <summary>
        /// Makes no engine call and leaves SceneIndex unset.
        /// </summary>
        public SoundCtrlGame(int i, String n)
        {
            Index = i;
            Name = n;
            Type = ControlType.SoundCtrl;
            AssetType = ResourceType.SoundCtrl;
            Icon = "..\\Image\\SoundCtrlDoc.png";
            soundctrl = new CA3D_SOUNDCTRL();
        }

        /// <summary>
        /// The defaults give a visible 32×32 control that auto-plays and loops at speed and volume
        /// 1, with sndidx 0. The record is pushed only when iidx is -1 or -3; then Index is
        /// replaced by the engine's return value and the add is logged for undo at once, through
        /// GetClass.
        /// </summary>
        public SoundCtrlGame(int i, String n, float x, float y, int iidx, int scene)
        {
            Index = i;
            Name = n;
            Type = ControlType.SoundCtrl;
            AssetType = ResourceType.SoundCtrl;
            Icon = "..\\Image\\SoundCtrlDoc.png";
            SceneIndex = scene;

            soundctrl = new CA3D_SOUNDCTRL();
            soundctrl.x = x;
            soundctrl.y = y;
            soundctrl.w = 32;
            soundctrl.h = 32;
            soundctrl.visible = true;
            soundctrl.margin = new CA3D_VEC4();
            soundctrl.aupl = true;
            soundctrl.loop = true;
            soundctrl.sped = 1;
            soundctrl.volu = 1;
            soundctrl.sndidx = 0;

            if (iidx == -1 || iidx == -3)
            {
                Index = MainWindow.EVNEBEX.UpdateSoundCtrl_CA3D(iidx, SceneIndex, soundctrl);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
        }

        /// <summary>
        /// Order matters: the record is pushed before CheckReference reads sndidx, and the
        /// operation is registered before the scene XML is refreshed and the asset is marked for
        /// saving.
        /// </summary>
        public void Update(CA3D_SOUNDCTRL s, String name)
        {
            Name = name;
            soundctrl = s;
            MainWindow.EVNEBEX.UpdateSoundCtrl_CA3D(Index, SceneIndex, soundctrl);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            App.MainWin.scene.UpdateXML();
            AddToSaveList();
        }

        /// <summary>
        /// Refills the record in place, then stores a separate clone in PreObject, so later edits
        /// to soundctrl do not alter that copy.
        /// </summary>
        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetSoundCtrlCtrl(Index, SceneIndex, soundctrl);
            PreObject = Utils.Clone<CA3D_SOUNDCTRL>(soundctrl);
            return soundctrl;
        }

        public override object GetClassWithoutUpdate()
        {
            return soundctrl;
        }

        /// <summary>
        /// With Add set, the control is also attached as a child of screen SceneIndex;
        /// ScreenGame.SetClass sets this when it copies a screen's controls.
        /// </summary>
        public override void SetClass(TagClass obj)
        {
            soundctrl = Utils.Clone<CA3D_SOUNDCTRL>(obj.Main as CA3D_SOUNDCTRL);
            MainWindow.EVNEBEX.UpdateSoundCtrl_CA3D(Index, SceneIndex, soundctrl);
            AddToSaveList();

            if (obj.Add)
                MainWindow.EVNEBEX.AddScreenChild_CA3D(Index, SceneIndex, (int)ControlType.SoundCtrl);
        }

        /// <summary>
        /// Registered with owner index -1, not SceneIndex.
        /// </summary>
        public void CheckReference()
        {
            ReferenceChecker.AddProperty(this, new Property(0, "sndidx", "Sound File", ""), ResourceType.SoundFile, soundctrl.sndidx, -1);
        }

        /// <summary>
        /// Unlike the screen, no property name is filtered out: the named field is set to 0 on the
        /// freshly pulled record, and the record is pushed back.
        /// </summary>
        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetSoundCtrlCtrl(Index, SceneIndex, soundctrl);
            soundctrl.GetType().GetField(usage.Property.Name).SetValue(soundctrl, 0);
            MainWindow.EVNEBEX.UpdateSoundCtrl_CA3D(Index, SceneIndex, soundctrl);
            AddToSaveList();
        }

        /// <summary>
        /// Pushes the given record directly; it registers no new undo operation and does not
        /// re-register references.
        /// </summary>
        public void UndoRedoOperation(object obj)
        {
            soundctrl = obj as CA3D_SOUNDCTRL;
            MainWindow.EVNEBEX.UpdateSoundCtrl_CA3D(Index, SceneIndex, soundctrl);
            AddToSaveList();
        }

        /// <summary>
        /// Writes each reference's current object Index into the field named by its property, then
        /// pushes once.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            soundctrl = obj as CA3D_SOUNDCTRL;
            if (References != null && References.Count > 0)
            {
                foreach (var refe in References)
                    soundctrl.GetType().GetField(refe.Property.Name).SetValue(soundctrl, refe.Object.Index);
            }
            MainWindow.EVNEBEX.UpdateSoundCtrl_CA3D(Index, SceneIndex, soundctrl);
        }
    }
}
