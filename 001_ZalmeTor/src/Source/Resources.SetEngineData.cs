/*
 * Pushes the project model held in this partial Resources class into the engine through
 * MainWindow.EVNEBEX, one category at a time, with screens and their controls next to last and
 * levels with their scene objects last. A non-null entry either gets a bare Add call and leaves
 * Opened untouched, or is marked Opened and has its data sent by one or more Update calls; the
 * CA3DFile mode flags and the entry's LastModified stamp decide which. Null entries become
 * AddGameIndex_CA3D calls with a per-category code. A font, texture, sound or video file missing
 * from disk is searched for and then asked of the user, and cancelling resets the engine and
 * returns false.
 */
using System.Collections.Generic;

namespace ZalmeTor.Source
{
    public partial class Resources
    {
        /// <summary>
        /// Returns false only when the user cancels the file dialog for a missing font, texture,
        /// sound or video file, after App.MainWin.ResetEngine has run; every category after the
        /// failing one is then left unsent. OpenAddress serves twice: as the first folder searched
        /// for missing files, and as the root of the default build and keystore paths set near the
        /// end. Several null collections on this object, and on its screens and levels, are
        /// replaced with empty lists along the way, so callers may find them non-null afterwards.
        /// </summary>
        public bool SetEngineData(string OpenAddress)
        {
            // Search folders for missing asset files, in this order: the project folder first,
            // then the Data folder under App.CurrentDirectory. The list is read only by the
            // FindFile calls in the font, texture, sound file and video file sections.
            List<string> dataFolders = new List<string>();
            dataFolders.Add(OpenAddress);
            dataFolders.Add(App.CurrentDirectory + "Data");

            

            // A camera speed of zero or below is never sent, so in that case this method makes no
            // camera speed call at all.
            if (game.CameraSpeed > 0f) MainWindow.EVNEBEX.SetCameraSpeed_CA3D(game.CameraSpeed);

            //Reading shader stings
            if (shader != null)
            {
                // Shaders come first. Unlike most later categories, an opened shader is loaded
                // through its own Load method rather than through an Update call on
                // MainWindow.EVNEBEX.
                foreach (Model.Shader ss in shader)
                {
                    if (ss != null)
                    {
                        // The stamp test used throughout the method: in multiple-file mode, the
                        // entry's LastModified string is compared with the last write time of
                        // AssetDirectory + Name + ".cast", formatted as the twelve digits
                        // yyMMddHHmmss. For a shader named Sky, the file checked is AssetDirectory
                        // + "Sky.cast". Because the format stops at whole seconds, a rewrite
                        // within the same second is not seen as a change.
                        if (CA3DFile.LoadAsMultipleFile && ss.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + ss.Name + ".cast").ToString("yyMMddHHmmss"))
                        {
                            // On a mismatch the engine gets a bare shader Add call, and the model
                            // entry is neither loaded nor marked Opened here.
                            MainWindow.EVNEBEX.AddShader_CA3D();
                        }
                        else
                        {
                            // Single-file mode, or a matching stamp, loads the shader first and
                            // only then flags it Opened.
                            ss.Load();
                            ss.Opened = true;
                        }
                    }
                    else
                    {
                        // Null shader entries are not skipped. Each one is reported through
                        // AddGameIndex_CA3D with this category code and -1 in both index
                        // arguments; later sections put a level index in the second argument and a
                        // screen index in the third.
                        MainWindow.EVNEBEX.AddGameIndex_CA3D(802, -1, -1);
                    }
                }
            }

            //Reading action strings
            if (action != null)
            {
                // Actions never reach the engine in this method. Each non-null action only has its
                // flags set, and null actions are ignored with no AddGameIndex_CA3D call.
                foreach (Model.ActionGame a in action)
                {
                    if (a != null)
                    {
                        // Compilation is switched off for every non-null action, whether or not it
                        // ends up Opened.
                        a.CompileCode = false;
                        // This test is written the other way round from the shader one: it opens
                        // the entry when LoadAsSingleFile is set or the stamp matches. In
                        // multiple-file mode with a mismatch, the action is left as it was.
                        if (CA3DFile.LoadAsSingleFile || a.LastModified == System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + a.Name + ".cast").ToString("yyMMddHHmmss"))
                        {
                            a.Opened = true;
                        }
                    }
                }
            }

            // Progress steps: eight increments of 1 and one of 10 after the screens, 18 in all
            // when the method runs to the end. An early return stops the increments partway.
            App.MainWin.AddLoadingValue(1);

            //Creating fonts
            if (font != null)
            {
                // Fonts are the first category that may need a file from disk. Locked fonts are
                // passed over completely, with no engine call and no AddGameIndex_CA3D report.
                foreach (Model.Font f in font)
                {
                    if (f != null)
                    {
                        if (!f.Lock)
                        {
                            // In multiple-file mode every unlocked font gets a bare Add call with
                            // no stamp check, and no file lookup happens.
                            if (CA3DFile.LoadAsMultipleFile)
                            {
                                MainWindow.EVNEBEX.AddFont_CA3D();
                            }
                            else
                            {
                                // f.Address holds the full path of the font file, while f.FilePath
                                // holds its folder with a trailing backslash; both engine calls
                                // below take the folder, not the file path.
                                if (System.IO.File.Exists(f.Address))
                                {
                                    // Two steps per font: the first call passes -1 with the folder
                                    // and the font data, and the second loads the font's
                                    // characters under f.Index. Neither call asks the engine to
                                    // refresh all text.
                                    MainWindow.EVNEBEX.UpdateFontWithoutUpdateAllText_CA3D(-1, f.FilePath, f.font);
                                    MainWindow.EVNEBEX.FontLoadWithoutUpdateAllText(f.Index, f.FilePath); //load chars of font
                                }
                                else
                                {
                                    // The loading popup is closed while the search runs and while
                                    // a file dialog may be shown, and it is opened again once a
                                    // file has been found or picked.
                                    App.MainWin.popLoading.IsOpen = false;
                                    // FindFile is given the search folders and the bare FileName;
                                    // a null result sends control on to the file dialog.
                                    f.Address = FindFile(dataFolders, f.FileName);
                                    if (f.Address != null)
                                    {
                                        // GetDirectoryName drops both the file name and the last
                                        // separator, so the backslash is added back. For a found
                                        // path X\Fonts\Title.ttf, FilePath becomes X\Fonts\.
                                        f.FilePath = System.IO.Path.GetDirectoryName(f.Address) + "\\";
                                        MainWindow.EVNEBEX.UpdateFontWithoutUpdateAllText_CA3D(-1, f.FilePath, f.font);
                                        MainWindow.EVNEBEX.FontLoadWithoutUpdateAllText(f.Index, f.FilePath);
                                    }
                                    else
                                    {
                                        // As a last resort the user picks the file. The prompt is
                                        // the localized Info_CannotFindFile string, formatted with
                                        // the missing file name.
                                        f.Address = Source.Utils.OpenFile(string.Format(NotifyCenter.GetString("Info_CannotFindFile"), f.FileName));
                                        if (f.Address != null)
                                        {
                                            // A picked file may carry a different name from the
                                            // stored one, so the font data's namefo takes the
                                            // picked file name. The FindFile branch above leaves
                                            // namefo as it was, because it searched for the stored
                                            // FileName.
                                            f.font.namefo = System.IO.Path.GetFileName(f.Address);
                                            f.FilePath = System.IO.Path.GetDirectoryName(f.Address) + "\\";
                                            MainWindow.EVNEBEX.UpdateFontWithoutUpdateAllText_CA3D(-1, f.FilePath, f.font);
                                            MainWindow.EVNEBEX.FontLoadWithoutUpdateAllText(f.Index, f.FilePath);
                                        }
                                        else
                                        {
                                            // Cancelling the dialog aborts the whole load: the
                                            // engine is reset and false is returned. Every
                                            // category after fonts stays unsent, and the loading
                                            // popup stays closed because the reopening line below
                                            // is never reached.
                                            App.MainWin.ResetEngine();
                                            return false;
                                        }
                                    }
                                    // This line runs only on the recovery path, after a file was
                                    // found or picked. The UpdateUI call that follows appears only
                                    // in this font branch.
                                    App.MainWin.popLoading.IsOpen = true;
                                    Source.Utils.UpdateUI();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Locked fonts are skipped without any call, but a null font entry is
                        // still reported, with code 201.
                        MainWindow.EVNEBEX.AddGameIndex_CA3D(201, -1, -1);
                    }
                }
            }

            App.MainWin.AddLoadingValue(1);

            //Reading language strings
            if (language != null)
            {
                // Languages need both the entry and its language data. A non-null entry whose
                // language is null is reported exactly like a null entry, with code 202.
                foreach (Model.Language l in language)
                {
                    if (l != null && l.language != null)
                    {
                        // Same stamp test as the shaders. The language data is sent only on the
                        // else branch; a mismatch gives only a bare Add call.
                        if (CA3DFile.LoadAsMultipleFile && l.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + l.Name + ".cast").ToString("yyMMddHHmmss"))
                        {
                            MainWindow.EVNEBEX.AddLanguage_CA3D();
                        }
                        else
                        {
                            l.Opened = true;
                            // Opened is set before the engine call, and the language data goes in
                            // with index -1 without refreshing all text.
                            MainWindow.EVNEBEX.UpdateLanguageWithoutUpdateAllText_CA3D(-1, l.language);
                        }
                    }
                    else
                    {
                        MainWindow.EVNEBEX.AddGameIndex_CA3D(202, -1, -1);
                    }
                }
            }

            App.MainWin.AddLoadingValue(1);

            //Creating strings
            if (gstring != null)
            {
                // Strings get an AddGameString_CA3D call first, whatever the stamp test says. Only
                // the ones that pass then have their substrings filled in under their Index.
                foreach (Model.StringGame s in gstring)
                {
                    if (s != null)
                    {
                        MainWindow.EVNEBEX.AddGameString_CA3D();
                        // Single-file mode or a matching stamp opens the string. Otherwise it
                        // keeps just the Add call made above.
                        if (CA3DFile.LoadAsSingleFile || s.LastModified == System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + s.Name + ".cast").ToString("yyMMddHHmmss"))
                        {
                            s.Opened = true;
                            // Each substring of the string data is sent on its own against
                            // s.Index, in list order.
                            foreach (CA3DCLR.CA3D_SUBSTRING ss in s.gstrig.substring)
                            {
                                // subidx is saved, forced to -1 for the engine call, and then
                                // restored, so ChangeGameSubString sees -1 while the model keeps
                                // its own value. A substring stored with subidx 3 is sent with -1
                                // and holds 3 again once the call returns.
                                int oldSubIdx = ss.subidx;
                                ss.subidx = -1;
                                MainWindow.EVNEBEX.ChangeGameSubString(s.Index, ss);
                                ss.subidx = oldSubIdx;
                            }
                        }
                    }
                    else
                    {
                        MainWindow.EVNEBEX.AddGameIndex_CA3D(203, -1, -1);
                    }
                }
            }

            App.MainWin.AddLoadingValue(1);

            //Reading textures
            if (texture != null)
            {
                // Textures differ from fonts in three ways: Opened is set before any file lookup,
                // the lookup runs only when a stored Address exists, and the image's last-write
                // stamp is recorded in both modes.
                foreach (Model.Texture t in texture)
                {
                    if (t != null)
                    {
                        if (!t.Lock)
                        {
                            // Multiple-file mode gives every unlocked texture a bare Add call,
                            // with no stamp check and no lookup.
                            if (CA3DFile.LoadAsMultipleFile)
                            {
                                MainWindow.EVNEBEX.AddTexture_CA3D();
                            }
                            else
                            {
                                // Because Opened is set here, a texture whose dialog is later
                                // cancelled is still marked Opened when false is returned.
                                t.Opened = true;
                                // The search starts only when the file at FullPath is missing and
                                // Address is non-empty. A texture with an empty Address goes
                                // straight on to the calls below, even if FullPath does not exist.
                                if (!System.IO.File.Exists(t.FullPath) && !string.IsNullOrEmpty(t.Address))
                                {
                                    App.MainWin.popLoading.IsOpen = false;
                                    string f = FindFile(dataFolders, t.FileName);
                                    if (f != null)
                                    {
                                        // A found file sets FullPath to the full path and Address
                                        // to its folder with a trailing backslash. texture.name is
                                        // left unchanged on this branch.
                                        t.FullPath = f;
                                        t.Address = System.IO.Path.GetDirectoryName(f) + "\\";
                                    }
                                    else
                                    {
                                        t.FullPath = Source.Utils.OpenFile(string.Format(NotifyCenter.GetString("Info_CannotFindFile"), t.FileName));
                                        if (t.FullPath != null)
                                        {
                                            // A picked file renames the texture data to the picked
                                            // file name, matching what the font branch does with
                                            // namefo.
                                            t.texture.name = System.IO.Path.GetFileName(t.FullPath);
                                            t.Address = System.IO.Path.GetDirectoryName(t.FullPath) + "\\";
                                        }
                                        else
                                        {
                                            // Cancelling here also resets the engine and returns
                                            // false. Shaders, actions, fonts, languages and
                                            // strings have already been processed by this point;
                                            // nothing from materials onward has.
                                            App.MainWin.ResetEngine();
                                            return false;
                                        }
                                    }
                                    App.MainWin.popLoading.IsOpen = true;
                                }
                                // Three calls on the texture model itself, in this fixed order,
                                // take the place of the MainWindow.EVNEBEX calls that other
                                // categories make.
                                t.Add();
                                t.UpdateWithoutImage();
                                t.LoadImage();
                            }
                            // This runs in single-file and multiple-file mode alike whenever
                            // FullPath is set. It stores the image file's write time in the same
                            // yyMMddHHmmss form as the .cast stamps.
                            if (!string.IsNullOrEmpty(t.FullPath))
                                t.LastModifiedImage = System.IO.File.GetLastWriteTime(t.FullPath).ToString("yyMMddHHmmss");
                        }
                    }
                    else
                    {
                        // Null texture entries are reported with code 204. No progress step
                        // follows the textures; the next one comes after the materials.
                        MainWindow.EVNEBEX.AddGameIndex_CA3D(204, -1, -1);
                    }
                }
            }

            //Reading materials
            if (material != null)
            {
                // Materials follow the common pattern plus a Lock check. An entry with null
                // material data counts as null and is reported with code 109, while locked
                // materials get no call at all.
                foreach (Model.Material m in material)
                {
                    if (m != null && m.material != null)
                    {
                        if (!m.Lock)
                        {
                            if (CA3DFile.LoadAsMultipleFile && m.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + m.Name + ".cast").ToString("yyMMddHHmmss"))
                            {
                                MainWindow.EVNEBEX.AddMaterial_CA3D();
                            }
                            else
                            {
                                m.Opened = true;
                                // Opened material data is sent with index -1.
                                MainWindow.EVNEBEX.UpdateMaterial_CA3D(-1, m.material);
                            }
                        }
                    }
                    else
                    {
                        MainWindow.EVNEBEX.AddGameIndex_CA3D(109, -1, -1);
                    }
                }
            }
            else
            {
                // A missing material collection becomes an empty list, so the field is non-null
                // after this method even though nothing was sent for it.
                material = new List<Model.Material>();
            }

            App.MainWin.AddLoadingValue(1);

            //Reading sound files
            if (soundfile != null)
            {
                // Sound files, like fonts and textures, skip the stamp test in multiple-file mode
                // and get only a bare Add call there. An entry needs both the model and its
                // soundfile data to count as present; otherwise it is reported with code 205.
                foreach (Model.SoundFile s in soundfile)
                {
                    if (s != null && s.soundfile != null)
                    {
                        if (CA3DFile.LoadAsMultipleFile)
                        {
                            MainWindow.EVNEBEX.AddSoundFile_CA3D();
                        }
                        else
                        {
                            // Opened is set before the lookup, so a cancelled dialog still leaves
                            // this entry marked Opened when false is returned.
                            s.Opened = true;
                            // Unlike textures, the lookup runs whenever the file at FullPath is
                            // missing, whatever Address holds.
                            if (!System.IO.File.Exists(s.FullPath))
                            {
                                App.MainWin.popLoading.IsOpen = false;
                                string f = FindFile(dataFolders, s.FileName);
                                if (f != null)
                                {
                                    // A found file changes only Address, to its folder with a
                                    // trailing backslash; FileName and FullPath keep their stored
                                    // values.
                                    s.Address = System.IO.Path.GetDirectoryName(f) + "\\";
                                }
                                else
                                {
                                    // Address briefly holds the full picked path, which the next
                                    // two lines split into FileName and the folder. Picking
                                    // X\Audio\hit.wav gives FileName hit.wav and Address X\Audio\.
                                    s.Address = Source.Utils.OpenFile(string.Format(NotifyCenter.GetString("Info_CannotFindFile"), s.FileName));
                                    if (s.Address != null)
                                    {
                                        s.FileName = System.IO.Path.GetFileName(s.Address);
                                        s.Address = System.IO.Path.GetDirectoryName(s.Address) + "\\";
                                    }
                                    else
                                    {
                                        App.MainWin.ResetEngine();
                                        return false;
                                    }
                                }
                                App.MainWin.popLoading.IsOpen = true;
                            }
                            // Every opened sound file is flagged for reload and given Address, the
                            // folder, as its path, whether or not a lookup took place. It is then
                            // sent with index -1.
                            s.soundfile.reload = true;
                            s.soundfile.path = s.Address;
                            MainWindow.EVNEBEX.UpdateSoundFile_CA3D(-1, s.soundfile);
                        }
                    }
                    else
                    {
                        MainWindow.EVNEBEX.AddGameIndex_CA3D(205, -1, -1);
                    }
                }
            }

            //Reading video files
            if (videofile != null)
            {
                // Video files repeat the sound file steps, including the folder-only Address and
                // the FileName update after a pick, but set no reload flag. Incomplete entries are
                // reported with code 209.
                foreach (Model.VideoFile v in videofile)
                {
                    if (v != null && v.videofile != null)
                    {
                        if (CA3DFile.LoadAsMultipleFile)
                        {
                            MainWindow.EVNEBEX.AddVideoFile_CA3D();
                        }
                        else
                        {
                            v.Opened = true;
                            if (!System.IO.File.Exists(v.FullPath))
                            {
                                App.MainWin.popLoading.IsOpen = false;
                                string f = FindFile(dataFolders, v.FileName);
                                if (f != null)
                                {
                                    v.Address = System.IO.Path.GetDirectoryName(f) + "\\";
                                }
                                else
                                {
                                    v.Address = Source.Utils.OpenFile(string.Format(NotifyCenter.GetString("Info_CannotFindFile"), v.FileName));
                                    if (v.Address != null)
                                    {
                                        v.FileName = System.IO.Path.GetFileName(v.Address);
                                        v.Address = System.IO.Path.GetDirectoryName(v.Address) + "\\";
                                    }
                                    else
                                    {
                                        App.MainWin.ResetEngine();
                                        return false;
                                    }
                                }
                                App.MainWin.popLoading.IsOpen = true;
                            }
                            // Only the folder is copied into the video data's path before the
                            // update with index -1.
                            v.videofile.path = v.Address;
                            MainWindow.EVNEBEX.UpdateVideoFile_CA3D(-1, v.videofile);
                        }
                    }
                    else
                    {
                        MainWindow.EVNEBEX.AddGameIndex_CA3D(209, -1, -1);
                    }
                }
            }
            else
            {
                // As with materials, a null video collection is replaced by an empty list.
                videofile = new List<Model.VideoFile>();
            }

            App.MainWin.AddLoadingValue(1);

            //Reading variable
            if (variable != null)
            {
                // Variables are sent before lists and files, so the engine already holds them when
                // the files section attaches variables and lists further down.
                foreach (Model.Variable v in variable)
                {
                    if (v != null)
                    {
                        if (!v.Lock)
                        {
                            if (CA3DFile.LoadAsMultipleFile && v.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + v.Name + ".cast").ToString("yyMMddHHmmss"))
                            {
                                MainWindow.EVNEBEX.AddVariable_CA3D();
                            }
                            else
                            {
                                v.Opened = true;
                                // Opened variables are sent with index -1. Locked variables get no
                                // call, while null ones are reported with code 206.
                                MainWindow.EVNEBEX.UpdateVariable_CA3D(-1, v.variable);
                            }
                        }
                    }
                    else
                    {
                        MainWindow.EVNEBEX.AddGameIndex_CA3D(206, -1, -1);
                    }
                }
            }

            //Reading lists
            if (glist != null)
            {
                // Lists follow the string pattern: every non-null list first gets an AddList_CA3D
                // call, and only opened lists are then filled in under their Index.
                foreach (Model.ListGame l in glist)
                {
                    if (l != null)
                    {
                        MainWindow.EVNEBEX.AddList_CA3D();
                        if (CA3DFile.LoadAsSingleFile || l.LastModified == System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + l.Name + ".cast").ToString("yyMMddHHmmss"))
                        {
                            l.Opened = true;
                            // The list's existing Index is used here, not -1, because the Add call
                            // above has already made the engine entry this update targets.
                            MainWindow.EVNEBEX.UpdateList_CA3D(l.Index, l.list);
                        }
                    }
                    else
                    {
                        MainWindow.EVNEBEX.AddGameIndex_CA3D(207, -1, -1);
                    }
                }
            }
            else //Please allow lists to be empty.
            {
                glist = new List<Model.ListGame>();
            }

            App.MainWin.AddLoadingValue(1);

            //Reading files
            if (gfile != null)
            {
                // Files come after variables and lists. An opened file is sent to the engine and
                // then has all variables and lists attached through the model's own method, in
                // that order.
                foreach (Model.FileGame f in gfile)
                {
                    if (f != null)
                    {
                        if (CA3DFile.LoadAsMultipleFile && f.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + f.Name + ".cast").ToString("yyMMddHHmmss"))
                        {
                            MainWindow.EVNEBEX.AddFile_CA3D();
                        }
                        else
                        {
                            f.Opened = true;
                            // A file entry with no file data gets default data built from its Name
                            // before it is sent, so the update below never receives null.
                            if (f.file == null)
                            {
                                f.file = new CA3DCLR.CA3D_FILE();
                                f.file.cpatha = true;
                                f.file.cpathw = true;
                                f.file.finame = f.Name;
                                // The defaults give the extension cdt and empty path strings, with
                                // both cpatha and cpathw set. A file named Save is sent with
                                // finame Save and extent cdt.
                                f.file.extent = "cdt";
                                f.file.pathan = "";
                                f.file.pathwi = "";
                            }
                            //Update file to creat new file phisiclly
                            MainWindow.EVNEBEX.UpdateFile_CA3D(-1, f.file);
                            //Add all variables and lists to file
                            f.AddAllVariablesAndLists();
                        }
                    }
                    else
                    {
                        // Null file entries are reported with code 208.
                        MainWindow.EVNEBEX.AddGameIndex_CA3D(208, -1, -1);
                    }
                }
            }

            App.MainWin.AddLoadingValue(1);

            //Reading screens
            if (screen != null)
            {
                // Each non-null screen first registers with UndoRedoManager and gets an
                // AddScreen_CA3D call, then sends its control groups one after another. A null
                // screen registers an empty screen and is reported with code 500.
                foreach (Model.ScreenGame s in screen)
                {
                    if (s != null)
                    {
                        UndoRedoManager.AddScreen();
                        MainWindow.EVNEBEX.AddScreen_CA3D();
                        // Screens use the single-file-or-matching-stamp form. When neither holds,
                        // the screen keeps only its Add call, but its controls below are still
                        // handled, each on its own stamp.
                        if (CA3DFile.LoadAsSingleFile || s.LastModified == System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + s.Name + ".cast").ToString("yyMMddHHmmss"))
                        {
                            s.Opened = true;
                            // Screen data is sent under the screen's existing Index, the one the
                            // controls' AddGameIndex_CA3D reports also pass.
                            MainWindow.EVNEBEX.UpdateScreen_CA3D(s.Index, s.screen);
                        }

                        if (s.keyboard != null)
                        {
                            foreach (Model.KeyboardGame k in s.keyboard)
                            {
                                if (k != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && k.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + k.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddKeyboard_CA3D(k.SceneIndex);
                                    }
                                    else
                                    {
                                        // In the keyboard, mouse, Timer2D and Animate2D branches,
                                        // the child entry is built from Index as it stands before
                                        // the update call, and the update then overwrites Index
                                        // with the engine's return value. The collected childs
                                        // reach the engine only in single-file mode, through
                                        // SetScreenChilds_CA3D at the end of each screen.
                                        k.Opened = true;
                                        // Update the screen childs index to update property menu (when switch between screens)
                                        s.screen.childs.Add(new CA3DCLR.CA3D_CTRLINDEX(k.Index, Source.Utils.GameTypes.Keyboard));

                                        // Screen controls pass -2 and keep the returned value as
                                        // their new Index. Most level objects further down pass -1
                                        // and ignore the return value.
                                        k.Index = MainWindow.EVNEBEX.UpdateKeyboard_CA3D(-2, k.SceneIndex, k.keyboard);
                                    }
                                }
                                else
                                {
                                    // Null controls inside a screen pass the screen's Index as the
                                    // third argument, where top-level categories pass -1.
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(301, -1, s.Index);
                                }
                            }
                        }

                        if (s.mouse != null)
                        {
                            foreach (Model.MouseGame m in s.mouse)
                            {
                                if (m != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && m.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + m.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddMouse_CA3D(m.SceneIndex);
                                    }
                                    else
                                    {
                                        m.Opened = true;
                                        //Update the screen childs index to update property menu (when switch between screens)
                                        s.screen.childs.Add(new CA3DCLR.CA3D_CTRLINDEX(m.Index, Source.Utils.GameTypes.Mouse));

                                        m.Index = MainWindow.EVNEBEX.UpdateMouse_CA3D(-2, m.SceneIndex, m.mouse);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(302, -1, s.Index);
                                }
                            }
                        }

                        if (s.text != null)
                        {
                            foreach (Model.Text t in s.text)
                            {
                                if (t != null)
                                {
                                    // Text, image, progress bar, button, slider and view box
                                    // entries with a SceneIndex of -1 or below are skipped without
                                    // any call, not even an AddGameIndex_CA3D report. Keyboard,
                                    // mouse and the other control groups have no such check.
                                    if (t.SceneIndex > -1)
                                    {
                                        if (CA3DFile.LoadAsMultipleFile && t.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + t.Name + ".cast").ToString("yyMMddHHmmss"))
                                        {
                                            MainWindow.EVNEBEX.AddText_CA3D(t.SceneIndex);
                                        }
                                        else
                                        {
                                            t.Opened = true;
                                            t.Index = MainWindow.EVNEBEX.UpdateText_CA3D(-2, t.SceneIndex, t.text);
                                        }
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(401, -1, s.Index);
                                }
                            }
                        }

                        if (s.image != null)
                        {
                            foreach (Model.ImageGame i in s.image)
                            {
                                if (i != null)
                                {
                                    if (i.SceneIndex > -1)
                                    {
                                        if (CA3DFile.LoadAsMultipleFile && i.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + i.Name + ".cast").ToString("yyMMddHHmmss"))
                                        {
                                            MainWindow.EVNEBEX.AddImage_CA3D(i.SceneIndex);
                                        }
                                        else
                                        {
                                            i.Opened = true;
                                            i.Index = MainWindow.EVNEBEX.UpdateImage_CA3D(-2, i.SceneIndex, i.image);
                                        }
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(402, -1, s.Index);
                                }
                            }
                        }

                        if (s.progressbar != null)
                        {
                            foreach (Model.ProgressBarGame pb in s.progressbar)
                            {
                                if (pb != null)
                                {
                                    if (pb.SceneIndex > -1)
                                    {
                                        if (CA3DFile.LoadAsMultipleFile && pb.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + pb.Name + ".cast").ToString("yyMMddHHmmss"))
                                        {
                                            MainWindow.EVNEBEX.AddProgressBar_CA3D(pb.SceneIndex);
                                        }
                                        else
                                        {
                                            pb.Opened = true;
                                            pb.Index = MainWindow.EVNEBEX.UpdateProgressBar_CA3D(-2, pb.SceneIndex, pb.progressbar);
                                        }
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(404, -1, s.Index);
                                }
                            }
                        }

                        if (s.joystickbutton != null)
                        {
                            foreach (Model.JoystickButton jb in s.joystickbutton)
                            {
                                if (jb != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && jb.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + jb.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddJoystickButton_CA3D(jb.SceneIndex);
                                    }
                                    else
                                    {
                                        jb.Opened = true;
                                        jb.Index = MainWindow.EVNEBEX.UpdateJoystickButton_CA3D(-2, jb.SceneIndex, jb.joybutton);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(405, -1, s.Index);
                                }
                            }
                        }

                        if (s.gbutton != null)
                        {
                            foreach (Model.ButtonGame b in s.gbutton)
                            {
                                if (b != null)
                                {
                                    if (b.SceneIndex > -1)
                                    {
                                        if (CA3DFile.LoadAsMultipleFile && b.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + b.Name + ".cast").ToString("yyMMddHHmmss"))
                                        {
                                            MainWindow.EVNEBEX.AddButton_CA3D(b.SceneIndex);
                                        }
                                        else
                                        {
                                            // Buttons are sent twice: the first call passes -2 and
                                            // yields the new Index, and the second resends the
                                            // same data under that Index. Text boxes, list boxes,
                                            // combo boxes and video controls follow the same
                                            // two-call order.
                                            b.Opened = true;
                                            //update and add to to Cui_manager & chnage index
                                            b.Index = MainWindow.EVNEBEX.UpdateButton_CA3D(-2, b.SceneIndex, b.button);
                                            // update image & font
                                            MainWindow.EVNEBEX.UpdateButton_CA3D(b.Index, b.SceneIndex, b.button);
                                        }
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(403, -1, s.Index);
                                }
                            }
                        }

                        if (s.soundctrl != null)
                        {
                            foreach (Model.SoundCtrlGame sc in s.soundctrl)
                            {
                                if (sc != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && sc.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + sc.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddSoundCtrl_CA3D(sc.SceneIndex);
                                    }
                                    else
                                    {
                                        sc.Opened = true;
                                        sc.Index = MainWindow.EVNEBEX.UpdateSoundCtrl_CA3D(-2, sc.SceneIndex, sc.soundctrl);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(406, -1, s.Index);
                                }
                            }
                        }

                        if (s.textbox != null)
                        {
                            foreach (Model.TextBoxGame t in s.textbox)
                            {
                                if (t != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && t.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + t.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddTextBox_CA3D(t.SceneIndex); 
                                    }
                                    else
                                    {
                                        t.Opened = true;
                                        //update and add to to Cui_manager & chnage index
                                        t.Index = MainWindow.EVNEBEX.UpdateTextBox_CA3D(-2, t.SceneIndex, t.textbox);
                                        //update image & font
                                        MainWindow.EVNEBEX.UpdateTextBox_CA3D(t.Index, t.SceneIndex, t.textbox);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(408, -1, s.Index);
                                }
                            }
                        }

                        if (s.listbox != null)
                        {
                            foreach (Model.CListBox lb in s.listbox)
                            {
                                if (lb != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && lb.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + lb.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddListBox_CA3D(lb.SceneIndex);
                                    }
                                    else
                                    {
                                        lb.Opened = true;
                                        //update and add to to Cui_manager & chnage index
                                        lb.Index = MainWindow.EVNEBEX.UpdateListBox_CA3D(-2, lb.SceneIndex, lb.listbox);
                                        //update image & font
                                        MainWindow.EVNEBEX.UpdateListBox_CA3D(lb.Index, lb.SceneIndex, lb.listbox);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(412, -1, s.Index);
                                }
                            }
                        }
                        else //Please allow lb to be empty !
                        {
                            // Only some control groups are replaced with empty lists when null:
                            // list box, combo box, video control, slider, Timer2D and Animate2D.
                            // Keyboard, mouse, text, image, progress bar, joystick button, button,
                            // sound control, text box and view box collections are left null.
                            s.listbox = new List<Model.CListBox>();
                        }

                        if (s.combobox != null)
                        {
                            foreach (Model.CComboBox cb in s.combobox)
                            {
                                if (cb != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && cb.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + cb.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddComboBox_CA3D(cb.SceneIndex);
                                    }
                                    else
                                    {
                                        cb.Opened = true;
                                        //update and add to to Cui_manager & chnage index
                                        cb.Index = MainWindow.EVNEBEX.UpdateComboBox_CA3D(-2, cb.SceneIndex, cb.combobox);
                                        //update image & font
                                        MainWindow.EVNEBEX.UpdateComboBox_CA3D(cb.Index, cb.SceneIndex, cb.combobox);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(413, -1, s.Index);
                                }
                            }
                        }
                        else //Please allow cb to be empty !
                        {
                            s.combobox = new List<Model.CComboBox>();
                        }

                        if (s.videoctrl != null)
                        {
                            foreach (Model.VideoCtrl vc in s.videoctrl)
                            {
                                if (vc != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && vc.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + vc.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddVideoCtrl_CA3D(vc.SceneIndex);
                                    }
                                    else
                                    {
                                        vc.Opened = true;
                                        //update and add to to Cui_manager & chnage index
                                        vc.Index = MainWindow.EVNEBEX.UpdateVideoCtrl_CA3D(-2, vc.SceneIndex, vc.videoctrl);
                                        //update image & font
                                        MainWindow.EVNEBEX.UpdateVideoCtrl_CA3D(vc.Index, vc.SceneIndex, vc.videoctrl);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(414, -1, s.Index);
                                }
                            }
                        }
                        else //Please allow vc to be empty !
                        {
                            s.videoctrl = new List<Model.VideoCtrl>();
                        }

                        if (s.slider != null)
                        {
                            foreach (Model.Slider sl in s.slider)
                            {
                                if (sl != null)
                                {
                                    if (sl.SceneIndex > -1)
                                    {
                                        if (CA3DFile.LoadAsMultipleFile && sl.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + sl.Name + ".cast").ToString("yyMMddHHmmss"))
                                        {
                                            MainWindow.EVNEBEX.AddSlider_CA3D(sl.SceneIndex);
                                        }
                                        else
                                        {
                                            sl.Opened = true;
                                            sl.Index = MainWindow.EVNEBEX.UpdateSlider_CA3D(-2, sl.SceneIndex, sl.slider);
                                        }
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(411, -1, s.Index);
                                }
                            }
                        }
                        else //Please allow lb to be empty !
                        {
                            s.slider = new List<Model.Slider>();
                        }

                        if (s.viewbox != null)
                        {
                            foreach (Model.ViewBoxGame v in s.viewbox)
                            {
                                if (v != null)
                                {
                                    if (v.SceneIndex > -1)
                                    {
                                        if (CA3DFile.LoadAsMultipleFile && v.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + v.Name + ".cast").ToString("yyMMddHHmmss"))
                                        {
                                            MainWindow.EVNEBEX.AddViewBox_CA3D(v.SceneIndex);
                                        }
                                        else
                                        {
                                            v.Opened = true;
                                            v.Index = MainWindow.EVNEBEX.UpdateViewBox_CA3D(-2, v.SceneIndex, v.viewbox);

                                            // A zoom of 0 is changed to 1 after the first update,
                                            // and the second update sends the corrected value. Any
                                            // non-zero zoom is sent unchanged in both calls.
                                            if (v.viewbox.zoomva == 0) v.viewbox.zoomva = 1;
                                            MainWindow.EVNEBEX.UpdateViewBox_CA3D(v.Index, v.SceneIndex, v.viewbox);
                                        }
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(407, -1, s.Index);
                                }
                            }
                        }

                        if (s.timer2d != null)
                        {
                            foreach (Model.Timer2D t2d in s.timer2d)
                            {
                                if (t2d != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && t2d.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + t2d.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddTimer2D_CA3D(t2d.SceneIndex);
                                    }
                                    else
                                    {
                                        t2d.Opened = true;
                                        // Update the screen childs index to update property menu (when switch between screens)
                                        s.screen.childs.Add(new CA3DCLR.CA3D_CTRLINDEX(t2d.Index, Source.Utils.GameTypes.Timer2D));

                                        t2d.Index = MainWindow.EVNEBEX.UpdateTimer2D_CA3D(-2, t2d.SceneIndex, t2d.timer);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(410, -1, s.Index);
                                }
                            }
                        }
                        else //Please allow lb to be empty !
                        {
                            s.timer2d = new List<Model.Timer2D>();
                        }

                        if (s.animate2d != null)
                        {
                            foreach (Model.Animate2D anim2d in s.animate2d)
                            {
                                if (anim2d != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && anim2d.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + anim2d.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddAnimate2D_CA3D(anim2d.SceneIndex);
                                    }
                                    else
                                    {
                                        anim2d.Opened = true;
                                        // Update the screen childs index to update property menu (when switch between screens)
                                        s.screen.childs.Add(new CA3DCLR.CA3D_CTRLINDEX(anim2d.Index, Source.Utils.GameTypes.Animate2D));

                                        anim2d.Index = MainWindow.EVNEBEX.UpdateAnimate2D_CA3D(-2, anim2d.SceneIndex, anim2d.animate);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(409, -1, s.Index);
                                }
                            }
                        }
                        else //Please allow lb to be empty !
                        {
                            s.animate2d = new List<Model.Animate2D>();
                        }

                        //Set childs for screen
                        if (CA3DFile.LoadAsSingleFile) MainWindow.EVNEBEX.SetScreenChilds_CA3D(s.Index, s.screen.childs);
                    }
                    else
                    {
                        // A null screen is still counted, both in the undo/redo manager and in the
                        // engine through code 500, so screen positions after it are not skipped
                        // over in either.
                        UndoRedoManager.AddEmptyScreen();
                        MainWindow.EVNEBEX.AddGameIndex_CA3D(500, -1, -1);
                    }
                }
            }

            // Screens count for ten progress steps, the largest single increment in the method.
            App.MainWin.AddLoadingValue(10);

            //Reading levels
            if (level != null)
            {
                // Levels come last. Each non-null level clears Loaded, registers with
                // UndoRedoManager, gets either a bare Add call or its data with -2, and then sends
                // its scene objects; a null level registers an empty level and is reported with
                // code 700.
                foreach (Model.Level ss in level)
                {
                    if (ss != null)
                    {
                        ss.Loaded = false;
                        UndoRedoManager.AddLevel();
                        if (CA3DFile.LoadAsMultipleFile && ss.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + ss.Name + ".cast").ToString("yyMMddHHmmss"))
                        {
                            MainWindow.EVNEBEX.AddLevel_CA3D();
                        }
                        else
                        {
                            ss.Opened = true;
                            // The level data is sent here with -2 and, if Opened, a second time at
                            // the end under its Index, after all of its objects.
                            MainWindow.EVNEBEX.UpdateLevel_CA3D(-2, ss.level);
                        }

                        // Cameras are handled in two passes. Here they get a bare Add call or
                        // their data with -1; a second pass after the elf entries sends them again
                        // under their Index.
                        if (ss.camera != null)
                        {
                            foreach (Model.Camera c in ss.camera)
                            {
                                if (c != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && c.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + c.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddCamera_CA3D(c.SceneIndex);
                                    }
                                    else
                                    {
                                        c.Opened = true;
                                        MainWindow.EVNEBEX.UpdateCamera_CA3D(-1, c.SceneIndex, c.camera);
                                    }
                                }
                                else
                                {
                                    // Null scene objects pass the level's Index as the second
                                    // argument, the mirror image of screen controls.
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(606, ss.Index, -1);
                                }
                            }
                        }

                        if (ss.area != null)
                        {
                            foreach (Model.Area a in ss.area)
                            {
                                if (a != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && a.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + a.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddArea_CA3D(a.SceneIndex);
                                    }
                                    else
                                    {
                                        a.Opened = true;
                                        int index = MainWindow.EVNEBEX.UpdateArea_CA3D(-2, a.SceneIndex, a.area);
                                        // After the area itself is sent with -2, each stored point
                                        // is added one by one under a.Index and a.SceneIndex, in
                                        // list order.
                                        foreach (CA3DCLR.CA3D_VEC3 p in a.area.points) MainWindow.EVNEBEX.AddAreaPoint_CA3D(a.Index, a.SceneIndex, p);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(602, ss.Index, -1);
                                }
                            }
                        }

                        if (ss.soundbox != null)
                        {
                            foreach (Model.SoundBox sb in ss.soundbox)
                            {
                                if (sb != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && sb.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + sb.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddSoundBox_CA3D(sb.SceneIndex);
                                    }
                                    else
                                    {
                                        sb.Opened = true;
                                        // Sound boxes, and most scene objects after them, are sent
                                        // twice: first with -1, then under their stored Index. The
                                        // return values are not kept, so these calls never change
                                        // Index.
                                        MainWindow.EVNEBEX.UpdateSoundBox_CA3D(-1, sb.SceneIndex, sb.soundbox);
                                        //Update Ui_Manager
                                        MainWindow.EVNEBEX.UpdateSoundBox_CA3D(sb.Index, sb.SceneIndex, sb.soundbox);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(601, ss.Index, -1);
                                }
                            }
                        }

                        if (ss.billboard != null)
                        {
                            foreach (Model.Billboard b in ss.billboard)
                            {
                                if (b != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && b.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + b.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddBillboard_CA3D(b.SceneIndex);
                                    }
                                    else
                                    {
                                        b.Opened = true;
                                        MainWindow.EVNEBEX.UpdateBillboard_CA3D(-1, b.SceneIndex, b.billboard, false);
                                        //get index from shared memory
                                        MainWindow.EVNEBEX.UpdateBillboard_CA3D(b.Index, b.SceneIndex, b.billboard, false);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(604, ss.Index, -1);
                                }
                            }
                        }

                        if (ss.light != null)
                        {
                            foreach (Model.Light l in ss.light)
                            {
                                if (l != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && l.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + l.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddLight_CA3D(l.SceneIndex);
                                    }
                                    else
                                    {
                                        l.Opened = true;
                                        MainWindow.EVNEBEX.UpdateLight_CA3D(-1, l.SceneIndex, l.light);
                                        //get index from shared memory
                                        MainWindow.EVNEBEX.UpdateLight_CA3D(l.Index, l.SceneIndex, l.light);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(608, ss.Index, -1);
                                }
                            }
                        }

                        if (ss.mesh != null)
                        {
                            foreach (Model.Mesh m in ss.mesh)
                            {
                                if (m != null)
                                {
                                    // Static and animated meshes have no stamp test: multiple-file
                                    // mode always gives them a bare Add call, and otherwise they
                                    // are opened and sent once with -1.
                                    if (CA3DFile.LoadAsMultipleFile)
                                    {
                                            MainWindow.EVNEBEX.AddStaticMesh_CA3D(m.SceneIndex);
                                    }
                                    else
                                    {
                                        m.Opened = true;
                                        MainWindow.EVNEBEX.UpdateMesh_CA3D(-1, m.SceneIndex, m.mesh);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(607, ss.Index, -1);
                                }
                            }
                        }

                        if (ss.amesh != null)
                        {
                            foreach (Model.AnimateMesh m in ss.amesh)
                            {
                                if (m != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile)
                                    {
                                        MainWindow.EVNEBEX.AddAnimateMesh_CA3D(m.SceneIndex);
                                    }
                                    else
                                    {
                                        m.Opened = true;
                                        MainWindow.EVNEBEX.UpdateAnimateMesh_CA3D(-1, m.SceneIndex, m.mesh);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(614, ss.Index, -1);
                                }
                            }
                        }

                        if (ss.particlesystem != null)
                        {
                            foreach (Model.ParticleSystem ps in ss.particlesystem)
                            {
                                if (ps != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && ps.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + ps.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddParticleSystem_CA3D(ps.SceneIndex);
                                    }
                                    else
                                    {
                                        ps.Opened = true;
                                        MainWindow.EVNEBEX.UpdateParticleSystem_CA3D(-1, ps.SceneIndex, ps.particlesystem);
                                        //get index from shared memory
                                        MainWindow.EVNEBEX.UpdateParticleSystem_CA3D(ps.Index, ps.SceneIndex, ps.particlesystem);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(603, ss.Index, -1);
                                }
                            }
                        }

                        // Sky box, sky dome, line, water, spline, human, post-process, group and
                        // wheeled vehicle collections are replaced with empty lists when null.
                        // Camera, area, sound box, billboard, light, mesh, animated mesh,
                        // particle, aura, elf, controller, animate and timer collections are left
                        // null.
                        if (ss.skybox != null)
                        {
                            foreach (Model.SkyBox sb in ss.skybox)
                            {
                                if (sb != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && sb.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + sb.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddSkyBox_CA3D(sb.SceneIndex);
                                    }
                                    else
                                    {
                                        sb.Opened = true;
                                        MainWindow.EVNEBEX.UpdateSkyBox_CA3D(-1, sb.SceneIndex, sb.skybox);
                                        //get index from shared memory
                                        MainWindow.EVNEBEX.UpdateSkyBox_CA3D(sb.Index, sb.SceneIndex, sb.skybox);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(619, ss.Index, -1);
                                }
                            }
                        }
                        else
                        {
                            ss.skybox = new List<Model.SkyBox>();
                        }

                        if (ss.skydome != null)
                        {
                            foreach (Model.SkyDome sd in ss.skydome)
                            {
                                if (sd != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && sd.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + sd.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddSkyDome_CA3D(sd.SceneIndex);
                                    }
                                    else
                                    {
                                        sd.Opened = true;
                                        MainWindow.EVNEBEX.UpdateSkyDome_CA3D(-1, sd.SceneIndex, sd.skydome);
                                        //get index from shared memory
                                        MainWindow.EVNEBEX.UpdateSkyDome_CA3D(sd.Index, sd.SceneIndex, sd.skydome);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(620, ss.Index, -1);
                                }
                            }
                        }
                        else
                        {
                            ss.skydome = new List<Model.SkyDome>();
                        }

                        if (ss.line != null)
                        {
                            foreach (Model.LineGame l in ss.line)
                            {
                                if (l != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && l.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + l.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddLine_CA3D(l.SceneIndex);
                                    }
                                    else
                                    {
                                        l.Opened = true;
                                        MainWindow.EVNEBEX.UpdateLine_CA3D(-1, l.SceneIndex, l.line);
                                        //get index from shared memory
                                        MainWindow.EVNEBEX.UpdateLine_CA3D(l.Index, l.SceneIndex, l.line);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(621, ss.Index, -1);
                                }
                            }
                        }
                        else
                        {
                            ss.line = new List<Model.LineGame>();
                        }

                        if (ss.water != null)
                        {
                            foreach (Model.Water w in ss.water)
                            {
                                if (w != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && w.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + w.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddWater_CA3D(w.SceneIndex);
                                    }
                                    else
                                    {
                                        w.Opened = true;
                                        MainWindow.EVNEBEX.UpdateWater_CA3D(-1, w.SceneIndex, w.water);
                                        //get index from shared memory
                                        MainWindow.EVNEBEX.UpdateWater_CA3D(w.Index, w.SceneIndex, w.water);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(623, ss.Index, -1);
                                }
                            }
                        }
                        else
                        {
                            ss.water = new List<Model.Water>();
                        }

                        if (ss.spline != null)
                        {
                            foreach (Model.Spline s in ss.spline)
                            {
                                if (s != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && s.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + s.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddSpline_CA3D(s.SceneIndex);
                                    }
                                    else
                                    {
                                        s.Opened = true;
                                        int index = MainWindow.EVNEBEX.UpdateSpline_CA3D(-2, s.SceneIndex, s.spline);
                                        // Spline points are added after the spline has been sent
                                        // with -2, each under s.Index in list order.
                                        foreach (CA3DCLR.CA3D_VEC3 p in s.spline.points)
                                        {
                                            MainWindow.EVNEBEX.AddSplinePoint_CA3D(s.Index, s.SceneIndex, p);
                                        }
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(626, ss.Index, -1);
                                }
                            }
                        }
                        else
                        {
                            ss.spline = new List<Model.Spline>();
                        }

                        if (ss.human != null)
                        {
                            foreach (Model.Human h in ss.human)
                            {
                                if (h != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && h.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + h.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddHuman_CA3D(h.SceneIndex);
                                    }
                                    else
                                    {
                                        h.Opened = true;
                                        MainWindow.EVNEBEX.UpdateHuman_CA3D(-1, h.SceneIndex, h.human);
                                        //get index from shared memory
                                        MainWindow.EVNEBEX.UpdateHuman_CA3D(h.Index, h.SceneIndex, h.human);
                                        // Bones are sent with their list position as the bone
                                        // number, counting from 0, so a human with three bones
                                        // produces calls for 0, 1 and 2. A null bone list is
                                        // replaced with an empty one and nothing is sent.
                                        if (h.human.bones != null)
                                        {
                                            int j = 0;
                                            foreach (CA3DCLR.CA3D_BONE b in h.human.bones)
                                            {
                                                MainWindow.EVNEBEX.UpdateHumanBone_CA3D(h.Index, h.SceneIndex, j, b);
                                                j++;
                                            }
                                        }
                                        else h.human.bones = new List<CA3DCLR.CA3D_BONE>();
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(624, ss.Index, -1);
                                }
                            }
                        }
                        else
                        {
                            ss.human = new List<Model.Human>();
                        }

                        if (ss.postprocess != null)
                        {
                            foreach (Model.PostProcess sb in ss.postprocess)
                            {
                                if (sb != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && sb.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + sb.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddPostProcess_CA3D(sb.SceneIndex);
                                    }
                                    else
                                    {
                                        sb.Opened = true;
                                        MainWindow.EVNEBEX.UpdatePostProcess_CA3D(-1, sb.SceneIndex, sb.postprocess);
                                        //get index from shared memory
                                        MainWindow.EVNEBEX.UpdatePostProcess_CA3D(sb.Index, sb.SceneIndex, sb.postprocess);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(625, ss.Index, -1);
                                }
                            }
                        }
                        else
                        {
                            ss.postprocess = new List<Model.PostProcess>();
                        }

                        if (ss.aura != null)
                        {
                            foreach (Model.Aura a in ss.aura)
                            {
                                if (a != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && a.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + a.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddAura_CA3D(a.SceneIndex);
                                    }
                                    else
                                    {
                                        a.Opened = true;
                                        MainWindow.EVNEBEX.UpdateAura_CA3D(-1, a.SceneIndex, a.aura);
                                        //get index from shared memory
                                        MainWindow.EVNEBEX.UpdateAura_CA3D(a.Index, a.SceneIndex, a.aura);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(610, ss.Index, -1);
                                }
                            }
                        }
                        if (ss.group != null)
                        {
                            foreach (Model.Group g in ss.group)
                            {
                                if (g != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && g.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + g.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddGroup_CA3D(g.SceneIndex);
                                    }
                                    else
                                    {
                                        g.Opened = true;
                                        MainWindow.EVNEBEX.UpdateGroup_CA3D(-1, g.SceneIndex, g.group);
                                        //get index from shared memory
                                        MainWindow.EVNEBEX.UpdateGroup_CA3D(g.Index, g.SceneIndex, g.group);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(612, ss.Index, -1);
                                }
                            }
                        }
                        else
                        {
                            ss.group = new List<Model.Group>();
                        }
                        if (ss.elf != null)
                        {
                            foreach (Model.Elf e in ss.elf)
                            {
                                if (e != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && e.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + e.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddElf_CA3D(e.SceneIndex);
                                    }
                                    else
                                    {
                                        e.Opened = true;
                                        MainWindow.EVNEBEX.UpdateElf_CA3D(-1, e.SceneIndex, e.elf);
                                        //get index from shared memory
                                        MainWindow.EVNEBEX.UpdateElf_CA3D(e.Index, e.SceneIndex, e.elf);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(605, ss.Index, -1);
                                }
                            }
                        }
                        // Second camera pass, run after the objects from sound boxes through
                        // elves. In single-file mode every non-null camera is sent again under its
                        // Index. Otherwise only cameras whose stamp matches are resent, and a
                        // camera with a mismatch keeps just its Add call.
                        if (ss.camera != null)
                        {
                            if (CA3DFile.LoadAsSingleFile)
                                foreach (Model.Camera c in ss.camera)
                                {
                                    if (c != null)
                                    MainWindow.EVNEBEX.UpdateCamera_CA3D(c.Index, c.SceneIndex, c.camera);
                                }
                            else
                                foreach (Model.Camera c in ss.camera)
                                {
                                    if (c != null)
                                    {
                                        // The same .cast stamp test as in the first pass, written
                                        // as an equality, decides which cameras are resent.
                                        if (c.LastModified == System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + c.Name + ".cast").ToString("yyMMddHHmmss"))
                                            MainWindow.EVNEBEX.UpdateCamera_CA3D(c.Index, c.SceneIndex, c.camera);
                                    }
                                }
                        }
                        if (ss.wheeledvehicle != null)
                        {
                            foreach (Model.WheeledVehicle wv in ss.wheeledvehicle)
                            {
                                if (wv != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && wv.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + wv.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddWheeledVehicle_CA3D(wv.SceneIndex);
                                    }
                                    else
                                    {
                                        wv.Opened = true;
                                        MainWindow.EVNEBEX.UpdateWheeledVehicle_CA3D(-1, wv.SceneIndex, wv.wheeledvehicle);
                                        //get index from shared memory
                                        MainWindow.EVNEBEX.UpdateWheeledVehicle_CA3D(wv.Index, wv.SceneIndex, wv.wheeledvehicle);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(618, ss.Index, -1);
                                }
                            }
                        }
                        else
                        {
                            ss.wheeledvehicle = new List<Model.WheeledVehicle>();
                        }
                        if (ss.controller != null)
                        {
                            foreach (Model.Controller c in ss.controller)
                            {
                                if (c != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && c.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + c.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddController_CA3D(c.SceneIndex);
                                    }
                                    else
                                    {
                                        c.Opened = true;
                                        // A single object held in objecf is moved into the fsobjs
                                        // list before sending: the list is created if missing, the
                                        // object appended and objecf cleared. A controller with
                                        // two entries in fsobjs and a non-null objecf is sent with
                                        // three entries and objecf null, in both update calls.
                                        if (c.controller.objecf != null)
                                        {
                                            if (c.controller.fsobjs == null)
                                                c.controller.fsobjs = new List<CA3DCLR.CA3D_COBJECT>();
                                            c.controller.fsobjs.Add(c.controller.objecf);
                                            c.controller.objecf = null;
                                        }
                                        MainWindow.EVNEBEX.UpdateController_CA3D(-1, c.SceneIndex, c.controller);
                                        //get index from shared memory
                                        MainWindow.EVNEBEX.UpdateController_CA3D(c.Index, c.SceneIndex, c.controller);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(616, ss.Index, -1);
                                }
                            }
                        }
                        if (ss.animate != null)
                        {
                            foreach (Model.Animate a in ss.animate)
                            {
                                if (a != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && a.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + a.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddAnimate_CA3D(a.SceneIndex);
                                    }
                                    else
                                    {
                                        a.Opened = true;
                                        MainWindow.EVNEBEX.UpdateAnimate_CA3D(-1, a.SceneIndex, a.animate);
                                        //get index from shared memory
                                        MainWindow.EVNEBEX.UpdateAnimate_CA3D(a.Index, a.SceneIndex, a.animate);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(615, ss.Index, -1);
                                }
                            }
                        }
                        if (ss.timer != null)
                        {
                            foreach (Model.Timer t in ss.timer)
                            {
                                if (t != null)
                                {
                                    if (CA3DFile.LoadAsMultipleFile && t.LastModified != System.IO.File.GetLastWriteTime(CA3DFile.AssetDirectory + t.Name + ".cast").ToString("yyMMddHHmmss"))
                                    {
                                        MainWindow.EVNEBEX.AddTimer_CA3D(t.SceneIndex);
                                    }
                                    else
                                    {
                                        t.Opened = true;
                                        MainWindow.EVNEBEX.UpdateTimer_CA3D(-1, t.SceneIndex, t.timer);
                                        //get index from shared memory
                                        MainWindow.EVNEBEX.UpdateTimer_CA3D(t.Index, t.SceneIndex, t.timer);
                                    }
                                }
                                else
                                {
                                    MainWindow.EVNEBEX.AddGameIndex_CA3D(617, ss.Index, -1);
                                }
                            }
                        }

                        // Only an opened level gets this final update under its Index, which runs
                        // after all of its objects have been sent; unopened levels keep just their
                        // Add call.
                        if (ss.Opened) MainWindow.EVNEBEX.UpdateLevel_CA3D(ss.Index, ss.level);
                    }
                    else
                    {
                        UndoRedoManager.AddEmptyLevel();
                        MainWindow.EVNEBEX.AddGameIndex_CA3D(700, -1, -1);
                    }
                }
            }

            // Default level cameras are sent only when DefCamList has at least one entry; a null
            // or empty list makes no call.
            if (DefCamList != null && DefCamList.Count > 0) MainWindow.EVNEBEX.SetDefaultLevelsCamera_CA3D(DefCamList);
            // Each build folder that does not exist is reset to a fixed folder under OpenAddress.
            // With OpenAddress P, the Windows path becomes P\Build\Windows. The folder is only
            // named here, not created.
            if (!System.IO.Directory.Exists(game.WindowsBuildPath))
            {
                game.WindowsBuildPath = OpenAddress + "\\Build\\Windows";
            }
            if (!System.IO.Directory.Exists(game.AndroidBuildPath))
            {
                game.AndroidBuildPath = OpenAddress + "\\Build\\Android";
            }
            if (!System.IO.Directory.Exists(game.iOSBuildPath))
            {
                game.iOSBuildPath = OpenAddress + "\\Build\\iOS";
            }
            // The keystore is checked by its folder rather than by the file itself. If that folder
            // does not exist, the path becomes the Data folder under OpenAddress, ending in a
            // backslash and without a file name.
            string folder = System.IO.Path.GetDirectoryName(game.KeystoreFilePath);
            if (!System.IO.Directory.Exists(folder))
            {
                game.KeystoreFilePath = OpenAddress + "\\Data\\";
            }

            // AfterCheckOldVersion runs only when every category has been handled without a
            // cancelled dialog, just before the method reports success.
            AfterCheckOldVersion();

            return true;
        }
    }
}
