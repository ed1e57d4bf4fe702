/*
 * Wraps a CA3D_PROGRESSBAR record as a scene control asset with background and foreground texture
 * references and a shader reference. The two-argument constructor only builds an empty record. The
 * placed constructor fills a 200 by 20 bar at percent 0.7 and, for iidx -1 or -3, pushes it to
 * MainWindow.EVNEBEX, takes the returned index, registers references and records an Add step. The
 * other methods keep the held record, EVNEBEX and the save list in step, and only Update records a
 * new undo step.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    [Serializable]

    public class ProgressBarGame : ControlGame, IReferenceChecker, IOperation
    {
        public CA3D_PROGRESSBAR progressbar;

        /// <summary>
        /// Leaves SceneIndex unset and the record at its defaults; nothing is sent to EVNEBEX.
        /// </summary>
        public ProgressBarGame(int i, string n)
        {
            Index = i; Name = n; Type = ControlType.ProgressBar;
            AssetType = ResourceType.ProgressBar;
            Icon = @"..\Image\ProgressBarDoc.png";
            progressbar = new CA3D_PROGRESSBAR();
        }

        public ProgressBarGame(int i, string n, float x, float y, int iidx, int scene)
        {
            Index = i; Name = n; Type = ControlType.ProgressBar;
            AssetType = ResourceType.ProgressBar;
            Icon = @"..\Image\ProgressBarDoc.png";
            SceneIndex = scene;

            progressbar = new CA3D_PROGRESSBAR();

            progressbar.x = x;
            progressbar.y = y;
            progressbar.w = 200;
            progressbar.h = 20;

            progressbar.prtype = true;
            progressbar.visible = true;

            progressbar.margin = new CA3D_VEC4();

            // These are cast to int under default unchecked arithmetic: 0xffffffff becomes -1,
            // while 0x65ce00ff stays positive because its top bit is clear.
            uint colorf = 0x65ce00ff;
            uint colorb = 0xffffffff;

            progressbar.backid = 0;
            progressbar.bblend = 771;
            progressbar.bcolor = (int)colorb;
            progressbar.fblend = 771;
            progressbar.fcolor = (int)colorf;
            progressbar.foreid = 0;
            progressbar.inmargin = 0f;
            progressbar.percent = 0.7f;
            // backid, foreid and progid are the fields CheckReference registers, so these starting
            // values are what the reference checker first records.
            progressbar.progid = 2;

            if (iidx == -1 || iidx == -3)
            {
                Index = MainWindow.EVNEBEX.UpdateProgressBar_CA3D(iidx, SceneIndex, progressbar);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
        }

        public void Update(CA3D_PROGRESSBAR p, string name)
        {
            Name = name;
            progressbar = p;
            MainWindow.EVNEBEX.UpdateProgressBar_CA3D(Index, SceneIndex, progressbar);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            App.MainWin.scene.UpdateXML();
            AddToSaveList();
        }

        public override object GetClass()
        {
            // Fetching uses GetProgressBarCtrl while pushes use UpdateProgressBar_CA3D; PreObject
            // receives a Utils.Clone and the held record is returned.
            MainWindow.EVNEBEX.GetProgressBarCtrl(Index, SceneIndex, progressbar);
            PreObject = Utils.Clone<CA3D_PROGRESSBAR>(progressbar);
            return progressbar;
        }

        public override object GetClassWithoutUpdate()
        {
            return progressbar;
        }

        public override void SetClass(TagClass obj)
        {
            progressbar = Utils.Clone<CA3D_PROGRESSBAR>(obj.Main as CA3D_PROGRESSBAR);
            MainWindow.EVNEBEX.UpdateProgressBar_CA3D(Index, SceneIndex, progressbar);
            AddToSaveList();
            // The bar is added to the screen as a child only when obj.Add is set, unlike the
            // keyboard and mouse, which are re-added every time.
            if (obj.Add) MainWindow.EVNEBEX.AddScreenChild_CA3D(Index, SceneIndex, 404);
        }

        public void CheckReference()
        {
            ReferenceChecker.AddProperty(this, new Property(0, "backid", "Background", ""), ResourceType.Texture, progressbar.backid, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "foreid", "Foreground", ""), ResourceType.Texture, progressbar.foreid, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "progid", "Shader", ""), ResourceType.Shader, progressbar.progid, -1);
        }

        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetProgressBarCtrl(Index, SceneIndex, progressbar);
            // Clears the field named by the deleted reference's Property.Name, for example foreid
            // to 0, and then pushes the record.
            progressbar.GetType().GetField(usage.Property.Name).SetValue(progressbar, 0);
            MainWindow.EVNEBEX.UpdateProgressBar_CA3D(Index, SceneIndex, progressbar);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            progressbar = obj as CA3D_PROGRESSBAR;
            MainWindow.EVNEBEX.UpdateProgressBar_CA3D(Index, SceneIndex, progressbar);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;

            // A non-CA3D_PROGRESSBAR obj leaves progressbar null.
            progressbar = obj as CA3D_PROGRESSBAR;
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference rs in References)
                    progressbar.GetType().GetField(rs.Property.Name).SetValue(progressbar, rs.Object.Index);
            }

            MainWindow.EVNEBEX.UpdateProgressBar_CA3D(Index, SceneIndex, progressbar);
        }

    }
}
