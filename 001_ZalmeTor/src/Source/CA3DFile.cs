/*
 * Loads, saves, backs up, imports and exports projects. A project is a BinaryFormatter-serialized
 * Hashtable holding Title, Version, DateTime, MultipleFile and Resources, plus per-asset ".cast"
 * files in an Asset folder beside it. Open deserializes the table into OpenInfo and hands back the
 * Resources; the caller must then call SetData, which decides whether LoadAllAssets pulls asset
 * files from disk. Save and SaveAs write the table and, when App.SupportGit is on, the asset files
 * through SaveAllAssets. The calls are linked by static state (CurrentFile, FileName,
 * AssetDirectory, FirstSave, NeedSaveAs, MultipleFile and the stream fs), and the Saving flag
 * keeps a second save from starting while one runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ZalmeTor.Model;
using ZalmeTor.Windows;

namespace ZalmeTor.Source
{
    /// <summary>
    /// Every member is static, so there is only one open project at a time, and each call reads or
    /// updates the same path and flag fields.
    /// </summary>
    public static class CA3DFile
    {
        /// <summary>
        /// Save and SaveForOthers set this at the start. While it is set, both return true without
        /// writing anything. Their cancel and error paths clear it before they return.
        /// </summary>
        static bool Saving = false;
        /// <summary>
        /// When true, Save shows the file dialog even if SaveAs is false. Reset sets it, Open
        /// copies it from need_save_as, and the dialog branch of Save clears it so later saves
        /// write straight to CurrentFile.
        /// </summary>
        static bool NeedSaveAs = true;
        /// <summary>
        /// Open sets this. Save and SaveAllAssets clear it. While it is true and the opened file
        /// had MultipleFile false, SaveAllAssets writes every asset instead of only the changed
        /// ones.
        /// </summary>
        static bool FirstSave = false;
        /// <summary>
        /// Copied from the opened file's "MultipleFile" entry. SetData reads it to choose between
        /// loading asset files and keeping the data embedded in the project file.
        /// </summary>
        static bool MultipleFile = false;
        /// <summary>
        /// Stored under "Title" in every project file written by Save and SaveForOthers.
        /// </summary>
        static string FileTitle = "GalraNo";
        static string Extentions = "GalraNo Files|*.ca3";
        /// <summary>
        /// Appended to names returned by the save dialogs, whose Filter is null, and used for
        /// backup file names.
        /// </summary>
        static string Format = ".ca3";
        public static string FileExtention = "ca3";
        public static string FileName { get; set; }
        public static string SaveDirectory = "";
        public static string AssetDirectory = "";
        public static string CurrentFile = "";

        /// <summary>
        /// Holds the Hashtable read by the last Open. ImportWithAllReferences also replaces it.
        /// SetData does nothing while it is null.
        /// </summary>
        static Hashtable OpenInfo = null;
        /// <summary>
        /// Upper bound used by CreateOpenBackup. When this many numbered backups exist, one is
        /// deleted before the next is written.
        /// </summary>
        static readonly int MaxBackupCount = 5;
        /// <summary>
        /// The read stream left open by Open. Reset, the next Open and Save close it.
        /// CheckFileVersion also closes it when it rejects a file.
        /// </summary>
        static FileStream fs = null;
        /// <summary>
        /// The "Version" entry of the opened file, or 0 when that entry is not an int.
        /// </summary>
        public static int FileVersion = 0;
        /// <summary>
        /// SetData keeps these two flags opposite. This class only ever sets LoadAsMultipleFile to
        /// false, never back to true.
        /// </summary>
        public static bool LoadAsSingleFile = false;
        public static bool LoadAsMultipleFile = true;

        /// <summary>
        /// Clears the current file identity so that the next Save shows the dialog, and closes the
        /// stream kept by Open. Any exception goes to ErrorHandler instead of the caller.
        /// </summary>
        public static void Reset()
        {
            try
            {
                FileName = "";
                CurrentFile = "";
                NeedSaveAs = true;
                FirstSave = false;
                fs?.Close();
            }
            catch (Exception e)
            {
                ErrorHandler.Handle(e, true);
            }
        }

        /// <summary>
        /// Works in two phases. The first picks the path: from a dialog when fname is null, or from
        /// fname after checking that the file exists, and it records the path in the recent list.
        /// The second deserializes the project table and checks its version. It returns true only
        /// when both succeed. On success, resource is set from the "Resources" entry; the "as" cast
        /// makes it null if that entry is not a Resources object.
        /// </summary>
        public static bool Open(ref Resources resource, string fname = null, bool add_recent = true,
            bool need_save_as = false)
        {
            try
            {
                // Cleared first so that a failed open leaves SetData nothing to apply.
                OpenInfo = null;
                if (fname == null)
                {
                    OpenFileDialog dlg = new OpenFileDialog
                    {
                        CheckFileExists = true, CheckPathExists = true, Filter = Extentions,
                        InitialDirectory = Settings.AppOpenFileDirectory, Title = "Open File"
                    };
                    if (dlg.ShowDialog() != DialogResult.OK)
                        return false;
                    fname = dlg.FileName;
                }
                else if (!File.Exists(fname))
                {
                    // A path from the recent list that no longer exists is reported and dropped
                    // from that list, and the method returns before touching the current project.
                    NotifyCenter.ShowMainMessage("Msg_SaveFileNotFound", MessageType.Error, 8000);
                    Settings.RemoveRecentFilePath(fname);
                    return false;
                }

                // With add_recent false, only the default open directory is updated.
                if (add_recent)
                    Settings.AddToRecentFiles(fname);
                else
                    Settings.SetOpenDirectory(fname);
                // Marks the next save as the first one after opening; SaveAllAssets uses this.
                FirstSave = true;
            }
            catch (Exception e)
            {
                ErrorHandler.Handle(e, true);
            }

            try
            {
                // The stream of any earlier project is closed before fs is replaced.
                fs?.Close();
                NeedSaveAs = need_save_as;
                CurrentFile = fname;
                // ProjectFileBinder is given to the formatter, so it resolves the type names found
                // in the file during deserialization.
                BinaryFormatter bf = new BinaryFormatter { Binder = new ProjectFileBinder() };
                // The stream stays open after this method returns, held in fs until the next
                // Reset, Open or Save.
                fs = new FileStream(CurrentFile, FileMode.Open, FileAccess.Read);
                FileName = Path.GetFileNameWithoutExtension(CurrentFile);

                OpenInfo = (Hashtable)bf.Deserialize(fs);
                // Asset files are looked for next to the project file. For example, C:\P\Game.ca3
                // gives C:\P\Asset\.
                AssetDirectory = Path.GetDirectoryName(CurrentFile) + "\\Asset\\";

                if (!CheckFileVersion())
                    return false;
                // A missing or non-bool entry gives null, which is not equal to true, so
                // MultipleFile becomes false.
                MultipleFile = (OpenInfo["MultipleFile"] as bool?) == true;
                resource = OpenInfo["Resources"] as Resources;

                return true;
            }
            catch (Exception e)
            {
                ErrorHandler.Handle(e, true);
            }

            return false;
        }

        /// <summary>
        /// Compares the file's version with App.VersionCode. If the table has no "Version" key, the
        /// GetType call throws, and Open's catch reports it and returns false.
        /// </summary>
        static bool CheckFileVersion()
        {
            FileVersion = 0;
            if (OpenInfo["Version"].GetType() == typeof(int))
                FileVersion = (int)OpenInfo["Version"];
            // For example, a file with Version 12 opened by version code 10 is refused: the stream
            // is closed, the user is told, and the update window is shown modally before false is
            // returned.
            if (FileVersion > App.VersionCode)
            {
                fs?.Close();
                NotifyCenter.ShowInformation("Info_FileVersionGreater", "MessageBox_Information");
                UpdateFrm updfrm = new UpdateFrm();
                updfrm.ShowDialog();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Call after a successful Open, passing the Resources it returned. Asset files are loaded
        /// from disk only when the file was saved as multi-file, the Asset folder exists and
        /// App.SupportGit is on. The engine data is set from Settings.AppOpenFileDirectory first;
        /// if that fails, an error is shown and false is returned. It returns true without doing
        /// anything when no table was read.
        /// </summary>
        public static bool SetData(Resources resource)
        {
            if (OpenInfo != null)
            {
                bool all_assets_not_found = false;
                if (!Directory.Exists(AssetDirectory))
                    all_assets_not_found = true;

                if (!MultipleFile || all_assets_not_found || !App.SupportGit)
                    LoadAsMultipleFile = false;
                LoadAsSingleFile = !LoadAsMultipleFile;

                // Assets are loaded only after SetEngineData succeeds, because LoadAllAssets
                // pushes data into the engine by each asset's index.
                if (resource.SetEngineData(Settings.AppOpenFileDirectory))
                {
                    if (LoadAsMultipleFile)
                        LoadAllAssets();
                }
                else
                {
                    NotifyCenter.ShowError("Error_LoadProjectFailed", "MessageBox_Error");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same as Save, but the file dialog is always shown.
        /// </summary>
        public static bool SaveAs(Resources resource)
        {
            return Save(resource, true);
        }

        /// <summary>
        /// Returns true without writing while another save is running. Without a known target, or
        /// with SaveAs, it asks for a name and builds a project folder. Then it updates engine
        /// data, writes asset files when App.SupportGit is on, and serializes the table to
        /// CurrentFile. It returns false on a cancel or on a write error. Exceptions raised before
        /// the stream is opened are rethrown after Saving is cleared.
        /// </summary>
        public static bool Save(Resources resource, bool SaveAs = false)
        {
            if (!Saving)
            {
                // Set only when the dialog branch runs. It then adds the new path to the recent
                // list and makes SaveAllAssets write every asset.
                bool isff = false;
                Saving = true;
                Game settings = resource.GetGameSettings();
                try
                {
                if (NeedSaveAs || SaveAs)
                {
                    SaveFileDialog dlg = new SaveFileDialog
                    {
                        CheckPathExists = true, CheckFileExists = false, FileName = settings.Name, Filter = null,
                        InitialDirectory = Settings.AppSaveFileDirectory, Title = (SaveAs ? "Save As File" : "Save File")
                    };
                    if (dlg.ShowDialog() != DialogResult.OK)
                    {
                        Saving = false;
                        return false;
                    }
                    isff = true;

                    // The dialog has no filter, so the extension is appended here.
                    dlg.FileName += Format;

                    // The project gets its own folder named after the chosen file. For example,
                    // picking D:\Work\My Game gives SaveDirectory D:\Work\My Game, CurrentFile
                    // D:\Work\My Game\My Game.ca3 and settings.Name My_Game.
                    FileName = Path.GetFileNameWithoutExtension(dlg.FileName);

                    Settings.AppSaveFileDirectory = Path.GetDirectoryName(dlg.FileName);

                    SaveDirectory = Settings.AppSaveFileDirectory + "\\" + FileName;
                    CurrentFile = SaveDirectory + "\\" + Path.GetFileName(dlg.FileName);

                    // Cleared so that later saves go to CurrentFile without a dialog.
                    NeedSaveAs = false;

                    // Spaces become underscores in the game name, and the alias follows it. The
                    // keystore path below uses this underscored name.
                    settings.Name = FileName.Replace(' ', '_');
                    settings.AliasName = settings.Name;

                    string data_dir = SaveDirectory + "\\Data";
                    settings.KeystoreFilePath = data_dir + "\\" + settings.Name + ".keystore";

                    settings.WindowsBuildPath = SaveDirectory + "\\Build\\Windows";
                    settings.AndroidBuildPath = SaveDirectory + "\\Build\\Android";
                    settings.iOSBuildPath = SaveDirectory + "\\Build\\iOS";
                    settings.UpdateName();

                    // Creates the project folder with Build\Windows, Build\Android, Build\iOS and
                    // Data inside it. CreateDirectory does nothing for folders that already exist.
                    Directory.CreateDirectory(SaveDirectory);
                    Directory.CreateDirectory(SaveDirectory + "\\Build");
                    Directory.CreateDirectory(data_dir);
                    Directory.CreateDirectory(settings.WindowsBuildPath);
                    Directory.CreateDirectory(settings.AndroidBuildPath);
                    Directory.CreateDirectory(settings.iOSBuildPath);
                }
                else
                    SaveDirectory = Path.GetDirectoryName(CurrentFile);

                // Asset files always go to the Asset folder of the save directory, including when
                // the save directory differs from the folder the project was opened from.
                AssetDirectory = SaveDirectory + "\\Asset\\";

                // The current camera speed is read back from the engine so that it is stored with
                // the settings.
                settings.CameraSpeed = MainWindow.EVNEBEX.GetCameraSpeed_CA3D();

                // The save directory is passed with a trailing backslash, and the SaveAs flag is
                // passed through.
                resource.UpdateEngineData(SaveDirectory + "\\", SaveAs, false);
                }
                catch
                {
                    // Clears the guard so that later saves are not blocked, then rethrows the
                    // original exception to the caller.
                    Saving = false;
                    throw;
                }

                // The levels that are not loaded were copied from the folder the project was opened
                // from; only now does the open folder move to the new one.
                if (isff) Settings.AddToRecentFiles(CurrentFile);

                // "MultipleFile" records App.SupportGit at save time. Open reads it back, and
                // SetData uses it to decide whether to load asset files.
                Hashtable saveInfo = new Hashtable
                {
                    { "Title", FileTitle },
                    { "Version", App.VersionCode },
                    { "DateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                    { "MultipleFile", App.SupportGit },
                    { "Resources", resource }
                };

                BinaryFormatter bf = new BinaryFormatter();
                
                try
                {
                    // Open may still hold a read stream on this same path, so it is closed before
                    // FileMode.Create truncates the file for writing.
                    fs?.Close();
                    fs = new FileStream(CurrentFile, FileMode.Create);
                }
                catch (Exception e)
                {
                    ErrorHandler.Handle(e, true);
                    
                    Saving = false;
                    return false;
                }
                
                try
                {
                    // Asset files are written before the table. An exception from either is
                    // reported and makes Save return false.
                    if (App.SupportGit)
                        SaveAllAssets(isff);

                    bf.Serialize(fs, saveInfo);
                }
                catch (Exception e)
                {
                    ErrorHandler.Handle(e, true);
                    
                    Saving = false;
                    return false;
                }
                finally
                {
                    // Runs on both success and failure. fs keeps the closed stream, and a later
                    // fs?.Close() on a closed FileStream does nothing.
                    fs.Close();
                }
                
                // With the first save done, later incremental saves write only the assets on the
                // undo list.
                FirstSave = false;
                Saving = false;
            }

            return true;
        }

        /// <summary>
        /// Writes a self-contained copy for sharing without changing the current project's path or
        /// flags. It uses a copy of the game settings with empty build paths, copies the resource
        /// files into Data, serializes a single-file table, zips the folder and puts back the
        /// original settings. For example, picking D:\Out\Pack builds D:\Out\Pack\ holding
        /// &lt;Name&gt;.ca3, then writes D:\Out\Pack.zip.
        /// </summary>
        public static bool SaveForOthers(Resources resource)
        {
            if (!Saving)
            {
                Saving = true;
                Game oldgame = resource.GetGameSettings();
                Game settings = resource.GetGameSettingsCopy();
                SaveFileDialog dlg = new SaveFileDialog
                {
                    CheckPathExists = true, CheckFileExists = false,
                    FileName = settings.Name + "_" + DateTime.Now.ToString("yyyyMMddHHmmss"), Filter = null,
                    InitialDirectory = Settings.AppSaveFileDirectory, Title = "Save For Others"
                };
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    Saving = false;
                    return false;
                }

                dlg.FileName += Format;

                string fname = Path.GetFileNameWithoutExtension(dlg.FileName);

                string folder = Path.GetDirectoryName(dlg.FileName) + "\\";

                string d = folder + fname + "\\";

                string file = d + settings.Name + Format;
                string data_dir = d + "Data\\";

                // Build paths are cleared so the shared copy holds no folder paths from this
                // machine.
                settings.WindowsBuildPath = "";
                settings.AndroidBuildPath = "";
                settings.iOSBuildPath = "";

                settings.CameraSpeed = MainWindow.EVNEBEX.GetCameraSpeed_CA3D();

                // The copied settings are swapped in so that UpdateEngineData and serialization
                // see them. The original object is put back at the end.
                resource.SetGameSettings(settings);

                // TrimEnd removes the trailing separator from d and data_dir before the folders
                // are created.
                Directory.CreateDirectory(d.TrimEnd('\\'));
                Directory.CreateDirectory(d + "Build");
                Directory.CreateDirectory(data_dir.TrimEnd('\\'));
                Directory.CreateDirectory(d + "Build\\Windows");
                Directory.CreateDirectory(d + "Build\\Android");
                Directory.CreateDirectory(d + "Build\\iOS");

                resource.UpdateEngineData(d, true, true);
                resource.CopyResourcesFileTo(data_dir);

                // Set after the resources are copied. The shared file stores only the keystore
                // file name, relative to its own folder.
                settings.KeystoreFilePath = settings.Name + ".keystore";

                // "MultipleFile" is false here, so opening the copy keeps the data embedded in the
                // project file instead of reading asset files.
                Hashtable saveInfo = new Hashtable
                {
                    { "Title", FileTitle },
                    { "Version", App.VersionCode },
                    { "DateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                    { "MultipleFile", false },
                    { "Resources", resource }
                };

                // A separate stream is used, so the static fs of the open project is not touched.
                FileStream fstr = new FileStream(file, FileMode.Create);

                BinaryFormatter bf = new BinaryFormatter();
                try
                {
                    bf.Serialize(fstr, saveInfo);
                }
                catch (Exception e)
                {
                    ErrorHandler.Handle(e, true);

                    Saving = false;
                    return false;
                }
                finally
                {
                    fstr.Close();
                }

                try
                {
                    // The last argument keeps the base folder, so the archive's root holds the
                    // Pack folder. A zip error is reported, but the method still restores the
                    // settings and returns true.
                    ZipFile.CreateFromDirectory(d, folder + fname + ".zip", CompressionLevel.Optimal, true);
                    Utils.DeleteDirectory(d);
                }
                catch (Exception e)
                {
                    ErrorHandler.Handle(e, true);
                }

                // Puts back the settings object that was in place before the export.
                resource.SetGameSettings(oldgame);

                Saving = false;
            }

            return true;
        }

        /// <summary>
        /// Keeps rolling copies of the opened file in App.CurrentDirectory\Backup, named
        /// FileName_Backup_NN plus Format. It does nothing when no file is open, and it ignores
        /// every error. "First" and "last" below follow the order in which GetFiles returns the
        /// files.
        /// </summary>
        public static void CreateOpenBackup()
        {
            try
            {
                if (!String.IsNullOrEmpty(CurrentFile))
                {
                    Directory.CreateDirectory(App.CurrentDirectory + "Backup\\");
                    DirectoryInfo di = new DirectoryInfo(App.CurrentDirectory + "Backup\\");
                    FileInfo[] fi = di.GetFiles();

                    string fnstart = FileName + "_Backup_";

                    // This local named fs hides the static stream field within this method.
                    List<FileInfo> fs = fi.Where(p => p.Name.StartsWith(fnstart) && p.Exists).ToList();

                    if (fs != null && fs.Count > 0)
                    {
                        // Keeps the count at the limit. For example, with five backups present,
                        // one is deleted and a new one is added, which leaves five.
                        if (fs.Count >= MaxBackupCount)
                        {
                            FileInfo fs1 = fs.FirstOrDefault();
                            fs1?.Delete();
                        }

                        FileInfo fs2 = fs.LastOrDefault();
                        if (fs2 != null)
                        {
                            // Takes the number after the last underscore of the part before the
                            // first dot. For example, Game_Backup_03.ca3 gives "Game_Backup_03",
                            // then parts Game, Backup, 03, then 3, then 4, so Game_Backup_04.ca3
                            // is written.
                            string[] ssa = fs2.Name.Split('.');

                            if (ssa != null && ssa.Length > 0)
                            {
                                string[] ssa2 = ssa[0].Split('_');

                                if (ssa2 != null && ssa2.Length >= 3)
                                {
                                    int fn = 0;

                                    // If the number does not parse, fn stays 0 and becomes 1, so
                                    // _01 is written.
                                    int.TryParse(ssa2[ssa2.Length - 1], out fn);

                                    fn++;

                                    File.Copy(CurrentFile,
                                        App.CurrentDirectory + "Backup\\" + FileName + "_Backup_" + fn.ToString("D2") +
                                        Format, true);

                                    // Returning here skips the default _01 copy below.
                                    return;
                                }
                            }
                        }
                    }

                    // Reached when no backup exists or the last name has fewer than three
                    // underscore parts. An existing _01 file is overwritten.
                    File.Copy(CurrentFile, App.CurrentDirectory + "Backup\\" + FileName + "_Backup_01" + Format, true);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps a single FileName_LastBackup copy, overwritten on every call. The Backup folder is
        /// created even when no file is open, and errors are ignored.
        /// </summary>
        public static void CreateSaveBackup()
        {
            try
            {
                Directory.CreateDirectory(App.CurrentDirectory + "Backup\\");
                if (!String.IsNullOrEmpty(CurrentFile))
                    File.Copy(CurrentFile, App.CurrentDirectory + "Backup\\" + FileName + "_LastBackup" + Format,
                        true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Makes sure the Asset folder exists, pausing 100 ms after creating it. It returns false
        /// after reporting an error, and SaveAllAssets then writes nothing.
        /// </summary>
        static bool CheckAllDirectories()
        {
            try
            {
                if (!Directory.Exists(AssetDirectory))
                {
                    Directory.CreateDirectory(AssetDirectory);
                    Thread.Sleep(100);
                }

                return true;
            }
            catch (Exception e)
            {
                ErrorHandler.Handle(e, true);
            }

            return false;
        }

        /// <summary>
        /// Pushes each asset's current name to the engine, keyed by index, scene index and type, so
        /// that files the engine writes later carry those names. It returns the same list so the
        /// caller can reuse it.
        /// </summary>
        static List<Asset> UpdateAllAssetsName()
        {
            List<Asset> all = App.MainWin.resources.GetAllAssets();

            foreach (Asset em in all)
            {
                if(em != null)
                    MainWindow.EVNEBEX.UpdateAssetName_CA3D(em.Index, em.SceneIndex, (int)em.AssetType, em.Name);
            }

            return all;
        }
        
        /// <summary>
        /// Writes asset files to AssetDirectory. A full write happens when saveas is true, or on
        /// the first save of a project that was opened as single-file. Otherwise only the assets
        /// from UndoRedoManager's save list are written. ReferenceChecker.Save follows either path.
        /// It returns false only when the Asset folder cannot be made.
        /// </summary>
        static bool SaveAllAssets(bool saveas)
        {
            if (!CheckAllDirectories())
                return false;

            // A project opened with MultipleFile false gets all of its assets written out on the
            // first save after opening, not only the changed ones.
            if (!MultipleFile && FirstSave)
                saveas = true;

            if (saveas)
            {
                List<Asset> all = UpdateAllAssetsName();
                
                // The engine is given the folder first and then saves all of its assets there.
                // Shader and action code is written by this method as UTF-8 text.
                MainWindow.EVNEBEX.SaveInit_CA3D(AssetDirectory);
                MainWindow.EVNEBEX.SaveAll_CA3D();

                List<Shader> ls = App.MainWin.resources.GetShaderList();
                List<ActionGame> la = App.MainWin.resources.GetActionsList();

                foreach (Shader en in ls)
                {
                    if (en != null)
                        File.WriteAllText(AssetDirectory + en.Name + ".cast", en.Code, Encoding.UTF8);
                }

                foreach (ActionGame en in la)
                {
                    if (en != null)
                        File.WriteAllText(AssetDirectory + en.Name + ".cast", en.CSCode, Encoding.UTF8);
                }

                // Each asset's LastModified becomes the write time of its file in yyMMddHHmmss
                // form. For a missing file, GetLastWriteTime returns a fixed placeholder time
                // instead of throwing.
                foreach (Asset en in all)
                {
                    if (en != null)
                        en.LastModified = File.GetLastWriteTime(AssetDirectory + en.Name + ".cast")
                            .ToString("yyMMddHHmmss");
                }
            }
            else
            {
                // An empty or null save list writes no files, but references are still saved and
                // FirstSave is still cleared.
                List<Asset> sl = UndoRedoManager.GetSaveList();
                if (sl != null && sl.Count > 0)
                {
                    foreach (Asset en in sl)
                    {
                        // Index -1 is a "nothing picked" placeholder, which has nothing to save.
                        if (en != null && en.Index >= 0)
                        {
                            string fname = AssetDirectory + en.Name + ".cast";
                            
                            // The name is pushed first so that the engine writes the file under
                            // the asset's current name.
                            MainWindow.EVNEBEX.UpdateAssetName_CA3D(en.Index, en.SceneIndex, (int)en.AssetType, en.Name);
                            if (en.AssetType == ResourceType.Shader)
                                        File.WriteAllText(fname, (en as Shader).Code, Encoding.UTF8);
                                    else if (en.AssetType == ResourceType.Action)
                                        File.WriteAllText(fname, (en as ActionGame).CSCode, Encoding.UTF8);
                                    else
                                        MainWindow.EVNEBEX.Save_CA3D(en.Index, en.SceneIndex, (int) en.AssetType,
                                            AssetDirectory);

                                // The stamp comes from the file just written, and Changed is
                                // cleared to mark the asset as saved.
                                en.LastModified = File.GetLastWriteTime(fname).ToString("yyMMddHHmmss");
                                en.Changed = false;
                            
                        }
                    }
                    
                }
            }

            ReferenceChecker.Save();

            FirstSave = false;
            return true;
        }

        /// <summary>
        /// Reads each asset that is not a level item and not already Opened from its .cast file in
        /// AssetDirectory, and applies it by type. Missing files are reported one by one and
        /// skipped. An exception stops the rest of the loop and is reported.
        /// </summary>
        static void LoadAllAssets()
        {
            try
            {
                List<Asset> all = App.MainWin.resources.GetAllAssetsWithoutLevelItems();
                foreach (Asset en in all)
                {
                    if (en != null)
                    {
                        if (!en.Opened)
                        {
                            string fname = AssetDirectory + en.Name + ".cast";
                            if (File.Exists(fname))
                            {
                                if (en.AssetType == ResourceType.Action)
                                {
                                    ActionGame ca = en as ActionGame;
                                    ca.CSCode = File.ReadAllText(fname);
                                }
                                else if (en.AssetType == ResourceType.Shader)
                                {
                                    Shader cs = en as Shader;
                                    cs.Code = File.ReadAllText(fname);
                                    MainWindow.EVNEBEX.UpdateShader_CA3D(en.Index, cs.GetCodeWithoutKeyword());
                                }
                                else if (en.AssetType == ResourceType.SoundFile)
                                {
                                    if (!en.Lock)
                                    {
                                        // Sound files are loaded only when unlocked, with the
                                        // extra false argument, and are then marked not Loaded.
                                        MainWindow.EVNEBEX.Load_CA3D(en.Index, en.SceneIndex, (int) en.AssetType, fname, false);

                                        (en as SoundFile).Loaded = false;
                                    }
                                }
                                else if (en.AssetType == ResourceType.Texture)
                                {
                                    // Locked textures skip the engine load, but LoadImage still
                                    // runs for them.
                                    if (!en.Lock)
                                        MainWindow.EVNEBEX.Load_CA3D(en.Index, en.SceneIndex, (int) en.AssetType, fname);

                                    (en as Texture).LoadImage();
                                }
                                else
                                {
                                    // Other types are skipped only when locked and of type Font,
                                    // Material or Variable. For example, a locked Font is skipped,
                                    // but a locked StaticMesh is still loaded.
                                    if (!en.Lock || (en.AssetType != ResourceType.Font &&
                                                     en.AssetType != ResourceType.Material &&
                                                     en.AssetType != ResourceType.Variable))
                                        MainWindow.EVNEBEX.Load_CA3D(en.Index, en.SceneIndex, (int) en.AssetType,
                                            fname);
                                }
                            }
                            else
                                NotifyCenter.ShowError("Error_AssetFileNotFound", NotifyCenter.ErrorTitle, en.Name);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorHandler.Handle(e, true);
            }
        }

        /// <summary>
        /// Imports one .cast file as a new asset whose type the engine reports. exceptiontype
        /// rescues only an unknown type, and only when it is Action or Shader. A control is added
        /// to the current screen only if that screen is unlocked. Engine loads set res, where 0
        /// means success; code assets leave it at 0.
        /// </summary>
        public static void ImportAsset(ResourceType exceptiontype = ResourceType.None)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog
                {
                    Multiselect = false, CheckFileExists = true, CheckPathExists = true,
                    Filter = "Evnebex Asset Files|*.cast", InitialDirectory = Settings.AppOpenFileDirectory, Title = "Import Asset"
                };
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;

                ResourceType rt = (ResourceType)MainWindow.EVNEBEX.GetAssetFileType_CA3D(dlg.FileName);
                // IsDefined rejects a number from the engine that matches no ResourceType member.
                if (rt == ResourceType.None || !Enum.IsDefined(typeof(ResourceType), rt))
                {
                    if (exceptiontype != ResourceType.Action && exceptiontype != ResourceType.Shader)
                    {
                        NotifyCenter.ShowMainError("Error_ImportFailed", DisplayTime.Long);
                        return;
                    }
                    else
                        rt = exceptiontype;
                }

                Asset itm = App.MainWin.resourcesctrl.AddNewItem(rt, 0f, 0f, 0, -1, -1, false);

                if (itm == null)
                {
                    NotifyCenter.ShowMainError("Error_ImportFailed", DisplayTime.Long);
                    return;
                }

                if (itm is ControlGame)
                {
                    ScreenGame screen = App.MainWin.scene.GetCurrentScreenObject();
                    if(!screen.Lock)
                        screen.AddChild(itm as ControlGame, false);
                    else
                    {
                        NotifyCenter.ShowMainError("Msg_ScreenLocked", DisplayTime.Long);
                        return;
                    }
                }

                int res = 0;

                if (itm.AssetType == ResourceType.Action)
                {
                    ActionGame ca = itm as ActionGame;
                    // Action and Shader files hold plain code text. Shader code, minus its
                    // keyword, is also sent to the engine.
                    ca.CSCode = File.ReadAllText(dlg.FileName);
                }
                else if (itm.AssetType == ResourceType.Shader)
                {
                    Shader cs = itm as Shader;
                    cs.Code = File.ReadAllText(dlg.FileName);
                    MainWindow.EVNEBEX.UpdateShader_CA3D(itm.Index, cs.GetCodeWithoutKeyword());
                }
                else if (itm.AssetType == ResourceType.Texture)
                {
                    res = MainWindow.EVNEBEX.Load_CA3D(itm.Index, itm.SceneIndex, (int) itm.AssetType, dlg.FileName);
                    Texture ct = itm as Texture;
                    ct.LoadImageFromTexture();
                }
                else
                    res = MainWindow.EVNEBEX.Load_CA3D(itm.Index, itm.SceneIndex, (int) itm.AssetType, dlg.FileName);

                // The asset list is refreshed before the result is reported, whichever way the
                // import went.
                App.MainWin.assetlist.RefreshList();

                if (res == 0)
                    NotifyCenter.ShowMainNotification("Notify_ImportSuccess", DisplayTime.Long);
                else
                    NotifyCenter.ShowMainError("Error_ImportFailed", DisplayTime.Long);
            }
            catch (Exception e)
            {
                ErrorHandler.Handle(e, true);
            }
        }

        /// <summary>
        /// Exports one asset to the chosen name plus .cast. Action and Shader text is written
        /// straight to that file. Other types are saved by the engine as item.Name.cast in the same
        /// folder and then renamed. Success is judged by whether the expected file exists.
        /// </summary>
        public static void ExportAsset(Asset item)
        {
            try
            {
                if (item == null)
                {
                    NotifyCenter.ShowMainError("Error_ExportFailed", DisplayTime.Long);
                    return;
                }

                SaveFileDialog dlg = new SaveFileDialog
                    {CheckPathExists = true, CheckFileExists = false, FileName = item.Name, Filter = null,
                        Title = "Export Asset"};
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;

                string file = dlg.FileName + ".cast";

                // Asks before replacing an existing target. Declining leaves everything unchanged.
                if (File.Exists(file))
                {
                    if (NotifyCenter.ShowWarning("Warning_OverwriteFile", "MessageBox_Warning", MessageButton.YesNo) !=
                        MessageResult.Yes)
                        return;
                }

                string folder = Path.GetDirectoryName(file) + "\\";

                MainWindow.EVNEBEX.UpdateAssetName_CA3D(item.Index, item.SceneIndex, (int) item.AssetType, item.Name);

                if (item.AssetType == ResourceType.Action)
                    File.WriteAllText(file, (item as ActionGame).CSCode, Encoding.UTF8);
                else if (item.AssetType == ResourceType.Shader)
                    File.WriteAllText(file, (item as Shader).Code, Encoding.UTF8);
                else
                    MainWindow.EVNEBEX.Save_CA3D(item.Index, item.SceneIndex, (int) item.AssetType, folder);

                string fn1 = Path.GetFileNameWithoutExtension(file);
                string file1 = (item.AssetType == ResourceType.Action || item.AssetType == ResourceType.Shader)
                    ? file
                    : folder + item.Name + ".cast";

                if (File.Exists(file1))
                {
                    // For example, item Tree exported as D:\Out\Oak: the engine writes Tree.cast,
                    // then Oak.cast is deleted if present and Tree.cast is moved onto it.
                    // Exporting Tree as "tree" differs by name, but the paths match when case is
                    // ignored, so there is no move that would delete the file.
                    if (item.Name != fn1 && !string.Equals(file1, file, StringComparison.OrdinalIgnoreCase))
                    {
                        if (File.Exists(file))
                            File.Delete(file);
                        File.Move(file1, file);
                    }

                    NotifyCenter.ShowMainNotification("Notify_ExportSuccess", DisplayTime.Long);
                }
                else
                    NotifyCenter.ShowMainError("Error_ExportFailed", DisplayTime.Long);
            }
            catch (Exception e)
            {
                ErrorHandler.Handle(e, true);
            }
        }

        /// <summary>
        /// Reads the asset again from its .cast file in AssetDirectory. Locked Font, Material,
        /// Variable and Texture assets are skipped with no message. For example, a locked Texture
        /// is skipped, but a locked StaticMesh is reloaded.
        /// </summary>
        public static void ReloadAsset(Asset item)
        {
            try
            {
                if (item == null)
                {
                    NotifyCenter.ShowMainError("Error_ReloadFailed", DisplayTime.Long);
                    return;
                }

                string fname = AssetDirectory + item.Name + ".cast";
                if (File.Exists(fname))
                {
                    if (item.AssetType == ResourceType.Action)
                    {
                        ActionGame ca = item as ActionGame;
                        ca.CSCode = File.ReadAllText(fname);
                        NotifyCenter.ShowMainNotification("Notify_ReloadSuccess", DisplayTime.Long);
                    }
                    else if (item.AssetType == ResourceType.Shader)
                    {
                        Shader cs = item as Shader;
                        cs.Code = File.ReadAllText(fname);
                        MainWindow.EVNEBEX.UpdateShader_CA3D(item.Index, cs.GetCodeWithoutKeyword());
                        NotifyCenter.ShowMainNotification("Notify_ReloadSuccess", DisplayTime.Long);
                    }
                    else
                    {
                        if (!item.Lock || (item.AssetType != ResourceType.Font &&
                                           item.AssetType != ResourceType.Material &&
                                           item.AssetType != ResourceType.Variable &&
                                           item.AssetType != ResourceType.Texture))
                        {
                            MainWindow.EVNEBEX.Load_CA3D(item.Index, item.SceneIndex, (int) item.AssetType, fname);
                            NotifyCenter.ShowMainNotification("Notify_ReloadSuccess", DisplayTime.Long);
                        }
                    }
                }
                else
                    NotifyCenter.ShowError("Error_AssetFileNotFound", NotifyCenter.ErrorTitle, item.Name);
            }
            catch (Exception e)
            {
                ErrorHandler.Handle(e, true);
            }
        }

        /// <summary>
        /// Builds the list depth-first with dependencies before their dependents. Action and Shader
        /// assets are never followed: as a root they are added without being searched, and when
        /// referenced they are left out. An asset reachable by two paths appears twice. For
        /// example, if A refers to B and C, and B refers to C, the list is C, B, C, A.
        /// </summary>
        static void FindReferences(Asset asset, List<Asset> references)
        {
            if (asset.AssetType != ResourceType.Action && asset.AssetType != ResourceType.Shader)
            {
                if (asset.References != null && asset.References.Count > 0)
                {
                    foreach (UsageReference ur in asset.References)
                    {
                        if (ur != null)
                        {
                            if (ur.Object.AssetType != ResourceType.Action &&
                                ur.Object.AssetType != ResourceType.Shader)
                                FindReferences(ur.Object, references);
                        }
                    }
                }
            }

            references.Add(asset);
        }

        /// <summary>
        /// Writes a .cref bundle into its own folder. The bundle holds a serialized table with the
        /// version and the reference list, so Action and Shader code travels inside the asset
        /// objects. Fonts, textures, sounds and meshes are saved by the engine as separate .cast
        /// files in the same folder, once per name. For example, picking D:\Out\Pack gives
        /// D:\Out\Pack\Pack.cref.
        /// </summary>
        public static void ExportWithAllReferences(Asset item)
        {
            try
            {
                if (item == null)
                {
                    NotifyCenter.ShowMainError("Error_ExportFailed", DisplayTime.Long);
                    return;
                }

                SaveFileDialog dlg = new SaveFileDialog
                    {CheckPathExists = true, CheckFileExists = false, FileName = item.Name, Filter = null, Title = "Export Asset"};
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;

                string file = dlg.FileName + ".cref";
                string fn = Path.GetFileNameWithoutExtension(file);
                string folder = Path.GetDirectoryName(file) + "\\" + fn + "\\";
                file = folder + fn + ".cref";

                if (File.Exists(file))
                {
                    if (NotifyCenter.ShowWarning("Warning_OverwriteFile", "MessageBox_Warning", MessageButton.YesNo) !=
                        MessageResult.Yes)
                        return;
                }

                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);

                List<Asset> references = new List<Asset>();
                FindReferences(item, references);

                Hashtable exportInfo = new Hashtable
                {
                    { "Version", App.VersionCode }, { "References", references }
                };

                FileStream fstr = new FileStream(file, FileMode.Create);

                BinaryFormatter bf = new BinaryFormatter();
                try
                {
                    bf.Serialize(fstr, exportInfo);
                }
                catch (Exception e)
                {
                    ErrorHandler.Handle(e, true);

                    return;
                }
                finally
                {
                    fstr.Close();
                }

                List<Asset> rs = new List<Asset>();

                foreach (Asset r in references)
                {
                    if (r != null)
                    {
                        if ((r.AssetType == ResourceType.Font) || (r.AssetType == ResourceType.Texture) ||
                            (r.AssetType == ResourceType.SoundFile) || (r.AssetType == ResourceType.StaticMesh) ||
                            (r.AssetType == ResourceType.AnimateMesh))
                        {
                            // Name is the key for skipping duplicates, so the repeated entries
                            // from FindReferences are saved only once.
                            if (!rs.Any(p => p.Name == r.Name))
                            {
                                rs.Add(r);

                                MainWindow.EVNEBEX.UpdateAssetName_CA3D(r.Index, r.SceneIndex, (int) r.AssetType,
                                    r.Name);
                                MainWindow.EVNEBEX.Save_CA3D(r.Index, r.SceneIndex, (int) r.AssetType, folder);
                            }
                        }
                    }
                }

                NotifyCenter.ShowMainNotification("Notify_ExportSuccess", DisplayTime.Long);
            }
            catch (Exception e)
            {
                ErrorHandler.Handle(e, true);
            }
        }

        /// <summary>
        /// Imports a .cref bundle, creating one new asset per distinct name in list order, which
        /// puts dependencies first. File-backed types are loaded from .cast files next to the
        /// bundle. Other types take their data from the deserialized object. The deserialized table
        /// replaces the OpenInfo stored by Open.
        /// </summary>
        public static void ImportWithAllReferences()
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog
                {
                    Multiselect = false, CheckFileExists = true, CheckPathExists = true,
                    Filter = "Evnebex Reference Files|*.cref", InitialDirectory = Settings.AppOpenFileDirectory,
                    Title = "Import Asset With All References"
                };
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;

                FileStream fs = null;
                List<Asset> references = null;
                try
                {
                    BinaryFormatter bf = new BinaryFormatter { Binder = new ProjectFileBinder() };
                    fs = new FileStream(dlg.FileName, FileMode.Open);
                    // ProjectFileBinder is given to the formatter, as in Open. Any read error is
                    // reported and ends the import before any asset is created.
                    OpenInfo = (Hashtable)bf.Deserialize(fs);

                    references = OpenInfo["References"] as List<Asset>;
                }
                catch (Exception e)
                {
                    ErrorHandler.Handle(e, true);
                    return;
                }
                finally
                {
                    fs?.Close();
                }

                if (references == null)
                {
                    NotifyCenter.ShowMainError("Error_ImportFailed", DisplayTime.Long);
                    return;
                }

                int res = 0;
                List<ImportReference> newreferences = new List<ImportReference>();

                string folder = Path.GetDirectoryName(dlg.FileName) + "\\";

                foreach (Asset item in references)
                {
                    if (item != null)
                    {
                        // An entry whose name was already imported is skipped, so the first
                        // occurrence wins.
                        ImportReference nr = newreferences.FirstOrDefault(p => p.ImportedName == item.Name);
                        if (nr != null)
                        {
                            continue;
                        }

                        Asset itm = App.MainWin.resourcesctrl.AddNewItem(item.AssetType, 0f, 0f, 0, -1, -1, false);

                        if (itm == null)
                        {
                            NotifyCenter.ShowMainError("Error_ImportFailed", DisplayTime.Long);
                            return;
                        }

                        if (itm is ControlGame)
                        {
                            ScreenGame screen = App.MainWin.scene.GetCurrentScreenObject();
                            if(!screen.Lock)
                                screen.AddChild(itm as ControlGame, false);
                        }

                        object oitem = null;

                        bool update_references = true;

                        if ((item.AssetType == ResourceType.Font) || (item.AssetType == ResourceType.Texture) ||
                            (item.AssetType == ResourceType.SoundFile) ||
                            (item.AssetType == ResourceType.StaticMesh) ||
                            (item.AssetType == ResourceType.AnimateMesh))
                        {
                            // res adds up the engine results, and success is shown only when the
                            // sum is 0. These types keep their class data from the loaded file, so
                            // update_references stays false.
                            res += MainWindow.EVNEBEX.Load_CA3D(itm.Index, itm.SceneIndex, (int) item.AssetType,
                                folder + item.Name + ".cast");
                            oitem = itm.GetClass();
                            update_references = false;
                        }
                        else
                            oitem = item.GetClassWithoutUpdate();


                        if (item.References != null && item.References.Count > 0)
                        {
                            foreach (UsageReference rfs in item.References)
                            {
                                if (rfs != null)
                                {
                                    // References to assets already imported in this run are
                                    // pointed at the new assets, matched by original name. Because
                                    // dependencies come first in the list, they have usually been
                                    // created already.
                                    nr = newreferences.FirstOrDefault(p => p.ImportedName == rfs.Object.Name);
                                    if (nr != null)
                                        rfs.Object = nr.Asset;
                                }
                            }

                            // Code is copied only inside this branch. An Action or Shader with no
                            // references instead gets its class data through SetClass below.
                            if (item.AssetType == ResourceType.Action)
                                (itm as ActionGame).CSCode = (item as ActionGame).CSCode;
                            else if (item.AssetType == ResourceType.Shader)
                            {
                                (itm as Shader).Code = (item as Shader).Code;
                                MainWindow.EVNEBEX.UpdateShader_CA3D(itm.Index, (itm as Shader).GetCodeWithoutKeyword());
                            }
                            else
                                itm.UpdateReferences(oitem, item.References);
                        }
                        else
                        {
                            // File-backed types skip SetClass because their data came from the
                            // engine load.
                            if (update_references)
                                itm.SetClass(new TagClass(oitem, null));
                        }

                        // The new asset is recorded under its original name so that later entries
                        // can be rewired to it, and repeated names are skipped.
                        newreferences.Add(new ImportReference(itm, item.Name));
                    }

                    App.MainWin.assetlist.RefreshList();

                    if (res == 0)
                        NotifyCenter.ShowMainNotification("Notify_ImportSuccess", DisplayTime.Long);
                    else
                        NotifyCenter.ShowMainError("Error_ImportFailed", DisplayTime.Long);
                }
            }
            catch (Exception e)
            {
                ErrorHandler.Handle(e, true);
            }
        }
    }
}
