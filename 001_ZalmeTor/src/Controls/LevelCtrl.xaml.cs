/*
 * Edits the properties of one game level. SetLevelObject must be called first: it stores the Level
 * model, takes its CA3D_LEVEL data, fills every control through SetProperties and rebuilds the
 * texture and sound lists. Most change handlers then call UpdateLevel. UpdateLevel copies every
 * control value back into that same CA3D_LEVEL and hands it to level.Update. The texture and sound
 * lists are edited separately through the AddTexture/DeleteTexture and
 * AddSoundFile/DeleteSoundFile calls on the model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using CA3DCLR;
using CCodeEditorLib;
using System.Windows.Media;
using ZalmeTor.Model;
using ZalmeTor.Source;
using ZalmeTor.Windows;
using ZalmeTor.UserControls;

namespace ZalmeTor.Controls
{
    public partial class LevelCtrl : UserControl
    {
        private MainWindow wnd;
        /// <summary>
        /// Stays false while SetProperties fills the controls, so change events raised by that
        /// filling do not write half-loaded values back into the level.
        /// </summary>
        private bool loaded = false;

        public LevelCtrl(MainWindow mw)
        {
            InitializeComponent();
            wnd = mw;
        }

        private void BtnPagingPrev_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.PreviousPropertiesPaging();
        }

        private void BtnPagingNext_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.NextPropertiesPaging();
        }

        private Level level;
        /// <summary>
        /// Working copy of the level data: controls are read from it and written into it, then the
        /// whole object is passed to level.Update.
        /// </summary>
        private CA3D_LEVEL lvl;
        /// <summary>
        /// Kept in the same order as the level's own texture and sound index lists, because
        /// deletion passes a list position to the model.
        /// </summary>
        private List<Asset> Texture = new List<Asset>();
        private List<Asset> SoundFile = new List<Asset>();

        public LevelCtrl SetLevelObject(Level l)
        {
            level = l;
            lvl = new CA3D_LEVEL();
            tbxName.Text = level.Name;
            lvl = level.GetClass() as CA3D_LEVEL;
            SetProperties();
            // A locked level disables the whole control, so no handler can change it.
            IsEnabled = !level.Lock;
            // Cleared first because GetLevelTexture and GetLevelSoundFile append to these lists
            // rather than replace them.
            Texture.Clear();
            SoundFile.Clear();
            astTexLst.ItemsSource = GetLevelTexture();
            astSndLst.ItemsSource = GetLevelSoundFile();
            return this;
        }

        public void SetProperties()
        {
            loaded = false;
            // Restricts the camera, character and light pickers to objects of this level before
            // their selections are set below.
            astLvlCamera.FilterObjects(level.Index);
            astLvlCharac.FilterObjects(level.Index);
            astLvlLighti.FilterObjects(level.Index);
            chxLvlRenSha.IsChecked = lvl.rendsh;
            nudLvlFogDis.Number = lvl.fogdis;
            nudLvlTagval.Number = lvl.taglvl;
            nudLvlGravit.Number = lvl.gravit;
            cpkLvlBakgnd.SelectedColor = Utils.GetColorByUInt((uint)lvl.backco);
            cpkLvlFogCol.SelectedColor = Utils.GetColorByUInt((uint)lvl.fogcol);
            astLvlCharac.SelectedObject = wnd.resources.GetObject(lvl.charac);
            // -1 marks an unset reference and gives an empty selection instead of a lookup.
            astLvlMainSh.SelectedObject = lvl.mainpr != -1 ? wnd.resources.GetShader(lvl.mainpr) : null;
            astLvlShadSh.SelectedObject = lvl.shadpr != -1 ? wnd.resources.GetShader(lvl.shadpr) : null;
            astLvlBlenSh.SelectedObject = lvl.blenpr != -1 ? wnd.resources.GetShader(lvl.blenpr) : null;
            astLvlAction.SelectedObject = lvl.resact != -1 ? wnd.resources.GetAction(lvl.resact) : null;
            // A progress bar is found by its own index plus the screen index stored in loadps.
            astLvlPrgsBa.SelectedObject = lvl.loadpb != -1 ? wnd.resources.GetProgressBar(lvl.loadpb, lvl.loadps) : null;
            astLvlCamera.SelectedObject = lvl.curcam != -1 ? wnd.resources.GetCamera(lvl.curcam, level.Index) : null;
            astLvlLighti.SelectedObject = lvl.curlig != -1 ? wnd.resources.GetLight(lvl.curlig, level.Index) : null;
            loaded = true;
        }
        
        /// <summary>
        /// Writes every field each time, so any single change handler brings the whole level back
        /// in line with the controls.
        /// </summary>
        private void UpdateLevel()
        {
            if (loaded)
            {
                var o = astLvlCharac.SelectedObject as ObjectGame;
                lvl.rendsh = (chxLvlRenSha.IsChecked == true);
                lvl.fogdis = (float)nudLvlFogDis.Number;
                lvl.taglvl = (float)nudLvlTagval.Number;
                lvl.gravit = (float)nudLvlGravit.Number;
                lvl.fogcol = (int)Utils.GetUIntByColor((Color)cpkLvlFogCol.SelectedColor);
                lvl.backco = (int)Utils.GetUIntByColor((Color)cpkLvlBakgnd.SelectedColor);
                lvl.mainpr = astLvlMainSh.SelectedIndex;
                lvl.shadpr = astLvlShadSh.SelectedIndex;
                lvl.blenpr = astLvlBlenSh.SelectedIndex;
                lvl.curcam = astLvlCamera.SelectedIndex;
                lvl.resact = astLvlAction.SelectedIndex;
                // The picker's Remove leaves an asset in no screen: the level then has no bar.
                lvl.loadps = astLvlPrgsBa.SelectedObject.SceneIndex;
                // For example, a bar with SceneIndex 2 at SelectedIndex 5 stores loadps 2 and
                // loadpb 5, while SceneIndex -1 stores -1 in both.
                lvl.loadpb = lvl.loadps != -1 ? astLvlPrgsBa.SelectedIndex : -1;
                lvl.curlig = astLvlLighti.SelectedIndex;
                // The character is stored as its index, scene index and type. With no selection it
                // becomes a default CA3D_COBJECT.
                if (o != null)
                    lvl.charac = new CA3D_COBJECT(o.Index, o.SceneIndex, (int)o.Type);
                else
                    lvl.charac = new CA3D_COBJECT();
                level.Update(lvl);
            }
        }

        private void TbxName_NameChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every text change, so the asset is renamed through ReferenceChecker
            // keystroke by keystroke.
            ReferenceChecker.RenameAsset(level, tbxName.Text);
        }

        private void ChxLvlRenSha_Click(object sender, RoutedEventArgs e)
        {
            UpdateLevel();
        }

        private void AstLvlMainSh_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateLevel();
        }

        private void CpkLvlBakgnd_SelectedColorChanged(object sender, RoutedEventArgs e)
        {
            UpdateLevel();
        }

        private void NudLvlFogDis_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateLevel();
        }

        private void AstLvlTexSel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (astLvlTexSel.SelectedObject != null)
            {
                // Duplicates are found by Index, so picking a texture already in the list changes
                // nothing in the list or the model.
                if (!Texture.Any(p => p.Index == astLvlTexSel.SelectedObject.Index))
                {
                    Texture.Add(astLvlTexSel.SelectedObject);
                    astTexLst.ItemsSource = Texture;
                    level.AddTexture(astLvlTexSel.SelectedObject.Index);
                }
            }
        }

        private void BtnlvlDelTex_Click(object sender, RoutedEventArgs e)
        {
            if (astTexLst.SelectedObject != null)
            {
                // The position is taken before Remove because the model deletes by position. For
                // example, removing B from [A, B, C] calls DeleteTexture(1).
                var t = Texture.IndexOf(astTexLst.SelectedObject);
                Texture.Remove(astTexLst.SelectedObject);
                astTexLst.ItemsSource = Texture;
                level.DeleteTexture(t);
            }
        }

        private List<Asset> GetLevelTexture()
        {
            // Each stored texture index is resolved to an Asset through the main window's
            // resources, keeping the level's order.
            foreach (var tex in level.Texture)
                Texture.Add(wnd.resources.GetTexture(tex));
            return Texture;
        }

        private List<Asset> GetLevelSoundFile()
        {
            foreach (var snd in level.SoundFile)
                SoundFile.Add(wnd.resources.GetSoundFile(snd));
            return SoundFile;
        }

        private void AstLvlSndSel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (astLvlSndSel.SelectedObject != null)
            {
                // Works the same way as the texture picker: a sound file whose Index is already
                // listed is ignored.
                if (!SoundFile.Any(p => p.Index == astLvlSndSel.SelectedObject.Index))
                {
                    SoundFile.Add(astLvlSndSel.SelectedObject);
                    astSndLst.ItemsSource = SoundFile;
                    level.AddSoundFile(astLvlSndSel.SelectedObject.Index);
                }
            }
        }

        private void BtnlvlDelSnd_Click(object sender, RoutedEventArgs e)
        {
            if (astSndLst.SelectedObject != null)
            {
                // The position is read before removal and passed to DeleteSoundFile, as with
                // textures.
                var s = SoundFile.IndexOf(astSndLst.SelectedObject);
                SoundFile.Remove(astSndLst.SelectedObject);
                astSndLst.ItemsSource = SoundFile;
                level.DeleteSoundFile(s);
            }
        }

        private void NudLvlTagval_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            UpdateLevel();
        }

        private void BtnCollision_Click(object sender, RoutedEventArgs e)
        {
            CollisionTableFrm frm = new CollisionTableFrm();
            // ShowDialog is modal, so the editor waits until the collision table window closes.
            frm.ShowDialog();
        }

        private void ChxLvlRenPPr_Click(object sender, RoutedEventArgs e)
        {
            UpdateLevel();
        }

        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
