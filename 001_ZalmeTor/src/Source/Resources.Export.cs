/*
 * Checks and exports the project's resources for a build. It verifies that each referenced font,
 * texture, sound and video has a usable source, and copies those sources and the game keystore
 * into an output folder. It also writes shader and action code into .gdf files. Two lookup helpers
 * turn index references back into screen controls and level objects by scanning per-screen and
 * per-level lists for a matching Index. All methods share the font, texture, soundfile, videofile,
 * shader, action, screen and level collections and the game object of the partial Resources class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Text;
using ZalmeTor.Model;

namespace ZalmeTor.Source
{
    public partial class Resources
    {
        /// <summary>
        /// Starts asynchronous loading only in single-file mode. In any other mode it just clears
        /// the main window's CheckAndReloadTexture flag and loads nothing here.
        /// </summary>
        public void RunBackgroundLoading()
        {
            if (CA3DFile.LoadAsSingleFile)
            {
                // UseSecondThread is called and the loading indicator shown before the worker
                // starts, so both are in place while Worker_DoWork runs.
                MainWindow.EVNEBEX.UseSecondThread();
                App.MainWin.DisplayLoadingWorker(true);
                // Each call creates a new BackgroundWorker in the worker field. Worker_DoWork runs
                // on a pool thread, and Worker_RunWorkerCompleted is raised afterwards through the
                // starting thread's synchronization context.
                worker = new BackgroundWorker();
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
                worker.RunWorkerAsync();
            }
            else
            {
                App.MainWin.CheckAndReloadTexture = false;
            }
        }

        /// <summary>
        /// Copies each resource's source file into path under its FileName. A file already present
        /// at the target is left untouched, so repeated exports never overwrite.
        /// </summary>
        public void CopyResourcesFileTo(string path)
        {
            // One try covers every loop, so the first failed copy stops all copies after it and
            // only one message is shown.
            try
            {
                foreach (var tex in font)
                {
                    // Null slots and entries with an empty Address are skipped. Fonts copy from
                    // Address itself, while textures, sounds and videos copy from FullPath.
                    if (tex != null)
                    {
                        if (!string.IsNullOrEmpty(tex.Address))
                        {
                            // The target path is plain concatenation, so path must already end
                            // with a separator: "C:\out\" plus "wood.png" gives "C:\out\wood.png",
                            // whereas "C:\out" would give "C:\outwood.png".
                            string texPath = path + tex.FileName;
                            if (!File.Exists(texPath)) File.Copy(tex.Address, texPath);
                        }
                    }
                }
                foreach (var tex in texture)
                {
                    if (tex != null)
                    {
                        if (!string.IsNullOrEmpty(tex.Address))
                        {
                            string texPath = path + tex.FileName;
                            if (!File.Exists(texPath)) File.Copy(tex.FullPath, texPath);
                        }
                    }
                }
                foreach (var tex in soundfile)
                {
                    if (tex != null)
                    {
                        if (!string.IsNullOrEmpty(tex.Address))
                        {
                            string texPath = path + tex.FileName;
                            if (!File.Exists(texPath)) File.Copy(tex.FullPath, texPath);
                        }
                    }
                }
                foreach (var tex in videofile)
                {
                    if (tex != null)
                    {
                        if (!string.IsNullOrEmpty(tex.Address))
                        {
                            string texPath = path + tex.FileName;
                            if (!File.Exists(texPath)) File.Copy(tex.FullPath, texPath);
                        }
                    }
                }
                // The conditional binds before the concatenation. A non-null KeystoreFilePath is
                // used unchanged. Otherwise the save directory, or the app open directory when
                // that is null, is joined with \Data\ and the game name; a game named Race gives
                // ...\Data\Race.keystore.
                string keystorePath = game.KeystoreFilePath != null ? game.KeystoreFilePath : (CA3DFile.SaveDirectory != null ? CA3DFile.SaveDirectory : Settings.AppOpenFileDirectory) + "\\Data\\" + game.Name + ".keystore";
                if (File.Exists(keystorePath))
                {
                    // The keystore is copied only when that source exists, and it is always named
                    // after the game in the output folder.
                    string texPath = path + game.Name + ".keystore";
                    if (!File.Exists(texPath)) File.Copy(keystorePath, texPath);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleCustomMessage(ex, "Some files can't copy.");
            }
        }

        /// <summary>
        /// Appends one line to UncompleteList for each resource whose source cannot be used, and
        /// leaves the list unchanged when all are fine. The list belongs to the caller and is not
        /// cleared first.
        /// </summary>
        public void CheckResourceCompleted(List<string> UncompleteList)
        {
            try
            {
                foreach (var tex in font)
                {
                    if (tex != null)
                    { 
                        // Locked entries are not checked. Neither is any resource whose Name.cast
                        // file already exists in the asset directory.
                        if (!tex.Lock)
                        {
                            if (!File.Exists(CA3DFile.AssetDirectory + tex.Name + ".cast"))
                            {
                                // An empty Address gives the not-selected message. Otherwise a
                                // missing file gives the not-found message, with a tab separating
                                // the name from the reason.
                                if (string.IsNullOrEmpty(tex.Address))
                                    UncompleteList.Add("Font : " + tex.Name + "\t File not selected.");
                                else if(!File.Exists(tex.Address))
                                    UncompleteList.Add("Font : " + tex.Name + "\t File not found or access denied.");
                            }
                        }
                    }
                }
                foreach (var tex in texture)
                {
                    if (tex != null)
                    {
                        if (!tex.Lock)
                        {
                            // Render textures are left out of the check entirely.
                            if (tex.Type != TextureType.Render)
                            if (!File.Exists(CA3DFile.AssetDirectory + tex.Name + ".cast"))
                            {
                                if (string.IsNullOrEmpty(tex.Address))
                                    UncompleteList.Add("Texture : " + tex.Name + "\t Image file not selected.");
                                else if(!File.Exists(tex.FullPath))
                                    UncompleteList.Add("Texture : " + tex.Name + "\t File not found or access denied.");
                            }
                        }
                    }
                }
                foreach (var tex in soundfile)
                {
                    if (tex != null)
                    {
                        if (!tex.Lock)
                        {
                            if (!File.Exists(CA3DFile.AssetDirectory + tex.Name + ".cast"))
                            {
                                if (string.IsNullOrEmpty(tex.Address))
                                    UncompleteList.Add("Sound File : " + tex.Name + "\t File not selected.");
                                else if(!File.Exists(tex.FullPath))
                                    UncompleteList.Add("Sound File : " + tex.Name + "\t File not found or access denied.");
                            }
                        }
                    }
                }
                foreach (var tex in videofile)
                {
                    if (tex != null)
                    {
                        if (!tex.Lock)
                        {
                            if (!File.Exists(CA3DFile.AssetDirectory + tex.Name + ".cast"))
                            {
                                if (string.IsNullOrEmpty(tex.Address))
                                    UncompleteList.Add("Video File : " + tex.Name + "\t File not selected.");
                                else if(!File.Exists(tex.FullPath))
                                    UncompleteList.Add("Video File : " + tex.Name + "\t File not found or access denied.");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the check early, so the list then holds only results for
                // resources checked before it.
                ErrorHandler.HandleCustomMessage(ex, "Some files can't copy.");
            }
        }

        /// <summary>
        /// Writes program.gdf with every shader and action.gdf with the action code into path, then
        /// calls SaveGameItems_CA3D for the same path. Here path is joined with a backslash, so
        /// unlike CopyResourcesFileTo it should not end with one.
        /// </summary>
        public void CopyResourcesTo(bool IsAndroid, string path)
        {
            StringBuilder CodeSb = new StringBuilder("");
            // Each shader is wrapped in START_SHADER and END_SHADER lines. For Android the full
            // code is kept with carriage returns removed; otherwise GetCodeWithoutKeyword supplies
            // the text.
            if (IsAndroid)
            {
                foreach (var sd in shader)
                {
                    if (sd != null)
                    {
                        CodeSb.Append("START_SHADER\n");
                        CodeSb.Append(sd.Code.Replace("\r", ""));
                        CodeSb.Append("\nEND_SHADER\n");
                    }
                }
            }
            else
            {
                foreach (var sd in shader)
                {
                    if (sd != null)
                    {
                        CodeSb.Append("START_SHADER\n");
                        CodeSb.Append(sd.GetCodeWithoutKeyword());
                        CodeSb.Append("\nEND_SHADER\n");
                    }
                }
            }
            // WriteAllText replaces any existing program.gdf.
            File.WriteAllText(path + "\\program.gdf", CodeSb.ToString());

            StringBuilder ActionSb = new StringBuilder("");
            // Action code is wrapped in ╠ and ╣ markers in list order. A null slot writes an empty
            // pair ╠╣, while locked or non-deletable actions write nothing at all.
            foreach (var ad in action)
            {
                if (ad != null)
                {
                    if (!ad.Lock && ad.CanDelete)
                        ActionSb.Append("╠" + ad.Code + "╣");
                }
                else
                    ActionSb.Append("╠╣");
            }

            // FileMode.Create truncates an existing action.gdf. Encoding.Unicode writes UTF-16
            // little-endian with a byte order mark, and WriteLine adds a line break after the last
            // marker.
            using (StreamWriter outputFile = new StreamWriter(File.Open(path + "\\action.gdf", FileMode.Create), Encoding.Unicode))
            {
                outputFile.WriteLine( ActionSb.ToString());
            }

            MainWindow.EVNEBEX.SaveGameItems_CA3D(path);
        }

        /// <summary>
        /// Sets the fixed width and height on the game's gobject. Does nothing when gobject is
        /// null.
        /// </summary>
        public void SetGameFixWidthAndHeight(float width, float height)
        {
            if (game.gobject != null)
            {
                game.gobject.fixwidth = width;
                game.gobject.fixheight = height;
            }
        }

        /// <summary>
        /// Refreshes the game, then reloads each action in list order. Every null action slot calls
        /// SetActionName_CA3D with index -1 and an empty name.
        /// </summary>
        public void Refresh()
        {
            game.Refresh();

            foreach (var ct in action)
            {
                if (ct != null)
                    ct.Load();
                else
                    MainWindow.EVNEBEX.SetActionName_CA3D(-1, "");
            }
        }

        /// <summary>
        /// Finds a control on screen sidx by type and returns the first non-null entry whose Index
        /// equals idx. sidx is not range-checked here. A type with no case, or no matching entry,
        /// gives null.
        /// </summary>
        public ControlGame GetControlObject(int idx, int sidx, ControlType type)
        {
            switch (type)
            {
                case ControlType.Text: return screen[sidx].text.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ControlType.Image: return screen[sidx].image.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ControlType.Button: return screen[sidx].gbutton.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ControlType.ProgressBar: return screen[sidx].progressbar.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ControlType.Slider: return screen[sidx].slider.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ControlType.JoystickButton: return screen[sidx].joystickbutton.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ControlType.ViewBox: return screen[sidx].viewbox.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ControlType.SoundCtrl: return screen[sidx].soundctrl.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ControlType.MouseTouch: return screen[sidx].mouse.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ControlType.Keyboard: return screen[sidx].keyboard.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ControlType.TextBox: return screen[sidx].textbox.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ControlType.ListBox: return screen[sidx].listbox.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ControlType.ComboBox: return screen[sidx].combobox.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ControlType.VideoCtrl: return screen[sidx].videoctrl.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ControlType.Timer2D: return screen[sidx].timer2d.Where(p => p != null && p.Index == idx).FirstOrDefault();
                case ControlType.Animate2D: return screen[sidx].animate2d.Where(p => p != null && p.Index == idx).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Resolves a CA3D_COBJECT by casting its type code to ObjectType. It then searches that
        /// type's list in level o.level for the first non-null entry whose Index equals o.index.
        /// </summary>
        public ObjectGame GetObject(CA3DCLR.CA3D_COBJECT o)
        {
            switch ((ObjectType)o.type)
            {
                case ObjectType.None: return null;
                case ObjectType.StaticMesh: return level[o.level].mesh.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.AnimateMesh: return level[o.level].amesh.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.Aura: return level[o.level].aura.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.Billboard: return level[o.level].billboard.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.Elf: return level[o.level].elf.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                // Firefly, Fog, Terrain and Point have no list here, so like None and any unlisted
                // type code they return null.
                case ObjectType.Firefly:
                    break;
                case ObjectType.ParticleSystem: return level[o.level].particlesystem.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.Group: return level[o.level].group.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.Fog:
                    break;
                case ObjectType.SoundBox: return level[o.level].soundbox.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.Camera: return level[o.level].camera.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.Light: return level[o.level].light.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.Terrain:
                    break;
                case ObjectType.Area: return level[o.level].area.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.Spline: return level[o.level].spline.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.Animator: return level[o.level].animate.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.Controller: return level[o.level].controller.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.Timer: return level[o.level].timer.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.WheeledVehicle: return level[o.level].wheeledvehicle.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.SkyBox: return level[o.level].skybox.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.SkyDome: return level[o.level].skydome.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.Line: return level[o.level].line.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.Water: return level[o.level].water.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.Human: return level[o.level].human.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.PostProcess: return level[o.level].postprocess.Where(p => p != null && p.Index == o.index).FirstOrDefault();
                case ObjectType.Point:
                    break;
            }
            return null;
        }
    }
}
