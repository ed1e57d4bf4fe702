/*
 * Keeps the project's resource collections (fonts, levels, files, actions, shaders, screens,
 * strings, textures, variables, lists, materials, languages, sound and video files) and one index
 * field per element kind, and exchanges their data with the engine object reached through
 * MainWindow.EVNEBEX. Before a save, UpdateEngineData refreshes each item and writes or copies the
 * per-level mesh files into the save folder, then refills the default camera list from the engine.
 * A BackgroundWorker handler autoloads sound files found on disk and, on completion, hides the
 * loading display and releases the worker. FindFile and BrowseFiles locate a file by searching a
 * growing list of folders, falling back to asking the user for one.
 */
namespace ZalmeTor.Source
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using CA3DCLR;
    using ZalmeTor.Model;

    [Serializable]
    public partial class Resources
    {
        /// <summary>
        /// [NonSerialized] leaves these three lists out of the serialized form; with
        /// formatter-based deserialization field initializers do not run, so on a loaded instance
        /// they are null until assigned again.
        /// </summary>
        [NonSerialized]
        private List<FunctionProperty> function = new List<FunctionProperty>();
        [NonSerialized]
        private List<FunctionProperty> getfunctions = new List<FunctionProperty>();
        [NonSerialized]
        private List<FunctionProperty> setfunctions = new List<FunctionProperty>();

        /// <summary>
        /// These lists are serialized with the object; entries may be null, and every loop in this
        /// class skips null entries.
        /// </summary>
        private List<Font> font = new List<Font>();
        private List<Level> level = new List<Level>();
        private List<FileGame> gfile = new List<FileGame>();
        private List<ActionGame> action = new List<ActionGame>();
        private List<Shader> shader = new List<Shader>();
        private List<ScreenGame> screen = new List<ScreenGame>();
        private List<StringGame> gstring = new List<StringGame>();
        private List<Texture> texture = new List<Texture>();
        private List<Variable> variable = new List<Variable>();
        private List<ListGame>  glist = new List<ListGame>();
        private List<Material> material = new List<Material>();
        private List<Language> language = new List<Language>();
        private List<SoundFile> soundfile = new List<SoundFile>();
        private List<VideoFile> videofile = new List<VideoFile>();
        private Game game;
        /// <summary>
        /// Serialized with the resources; UpdateEngineData empties it and lets the engine fill it
        /// with the default camera of each level at save time.
        /// </summary>
        private List<CA3D_DEF_CAMERA> DefCamList = new List<CA3D_DEF_CAMERA>();

        private List<Asset> AssetCopyList;

        /// <summary>
        /// One int index per element kind, all starting at zero; Reset sets every one of them back
        /// to zero.
        /// </summary>
        private int IndexElf = 0;
        private int IndexAura = 0;
        private int IndexArea = 0;
        private int IndexSpline = 0;
        private int IndexText = 0;
        private int IndexFont = 0;
        private int IndexMesh = 0;
        private int IndexAnimateMesh = 0;
        private int IndexLevel = 0;
        private int IndexTimer = 0;
        private int IndexLight = 0;
        private int IndexTimer2D = 0;
        private int IndexAnimate2D = 0;
        private int IndexFileGame = 0;
        private int IndexImageGame = 0;
        private int IndexMouseGame = 0;
        private int IndexActionGame = 0;
        private int IndexShader = 0;
        private int IndexCamera = 0;
        private int IndexScreenGame = 0;
        private int IndexAnimate = 0;
        private int IndexStringGame = 0;
        private int IndexButtonGame = 0;
        private int IndexTexture = 0;
        private int IndexVariable = 0;
        private int IndexList = 0;
        private int IndexViewBoxGame = 0;
        private int IndexTextBoxGame = 0;
        private int IndexListBox = 0;
        private int IndexComboBox = 0;
        private int IndexVideoCtrl = 0;
        private int IndexLanguage = 0;
        private int IndexMaterial = 0;
        private int IndexSoundBox = 0;
        private int IndexKeyboardGame = 0;
        private int IndexBillboard = 0;
        private int IndexSoundFile = 0;
        private int IndexVideoFile = 0;
        private int IndexSoundCtrlGame = 0;
        private int IndexController = 0;
        private int IndexProgressBarGame = 0;
        private int IndexSlider = 0;
        private int IndexJoystickButton = 0;
        private int IndexParticleSystem = 0;
        private int IndexWheeledVehicle = 0;
        private int IndexSkyBox = 0;
        private int IndexSkyDome = 0;
        private int IndexLine = 0;
        private int IndexGroup = 0;
        private int IndexWater = 0;
        private int IndexHuman = 0;
        private int IndexPostProcess = 0;
        /// <summary>
        /// Runtime-only worker, kept out of the saved state; set to null once its work completes.
        /// </summary>
        [NonSerialized]
        private BackgroundWorker worker;

        /// <summary>
        /// The field initializers already create every list and zero every index, so a new instance
        /// starts empty; game stays null until assigned.
        /// </summary>
        public Resources()
        {

        }

        public void AfterCheckOldVersion()
        {
            if (CA3DFile.FileVersion < 1900)
            {
            }
        }

        /// <summary>
        /// Runs once DoWork returns, cancelled or not: hides the loading display and refreshes the
        /// UI, disposes the worker and sets it to null so BeforeExitApp skips it, then has the
        /// engine delete its second thread before clearing the texture reload flag.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            App.MainWin.DisplayLoadingWorker(false);
            Utils.UpdateUI();

            worker.Dispose();
            worker = null;
            MainWindow.EVNEBEX.DeleteSecondThread();
            App.MainWin.CheckAndReloadTexture = false;
        }

        /// <summary>
        /// CancellationPending is checked per item, so a cancel stops further loads between files
        /// but not during a load. Only non-null entries with autoload set and an existing FullPath
        /// are passed to the engine by Index and Address; with three autoload files where the
        /// second is missing on disk, the first and third are loaded.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (soundfile != null)
            {
                foreach (var item in soundfile)
                {
                    if (item == null) continue;
                    if (worker.CancellationPending == false && item.soundfile != null)
                    {
                        if (item.soundfile.autoload)
                        {
                            if (File.Exists(item.FullPath))
                                MainWindow.EVNEBEX.SoundFileLoad(item.Index, item.Address);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only on an existing, busy worker; CancelAsync is only a request, which DoWork sees
        /// at its next item.
        /// </summary>
        public void BeforeExitApp()
        {
            if (worker != null && worker.IsBusy)
            {
                worker.CancelAsync();
                worker.Dispose();
            }
        }

        /// <summary>
        /// Clears the fourteen resource lists, zeroes every index field and then resets the game;
        /// DefCamList is not touched here, because UpdateEngineData clears and refills it.
        /// </summary>
        public void Reset()
        {
            font.Clear();
            gfile.Clear();
            level.Clear();
            action.Clear();
            shader.Clear();
            screen.Clear();
            gstring.Clear();
            texture.Clear();
            variable.Clear();
            glist.Clear();
            language.Clear();
            material.Clear();
            soundfile.Clear();
            videofile.Clear();

            IndexElf = 0;
            IndexAura = 0;
            IndexArea = 0;
            IndexSpline = 0;
            IndexText = 0;
            IndexFont = 0;
            IndexMesh = 0;
            IndexAnimateMesh = 0;
            IndexLevel = 0;
            IndexTimer = 0;
            IndexLight = 0;
            IndexTimer2D = 0;
            IndexFileGame = 0;
            IndexAnimate2D = 0;
            IndexImageGame = 0;
            IndexMouseGame = 0;
            IndexActionGame = 0;
            IndexShader = 0;
            IndexCamera = 0;
            IndexScreenGame = 0;
            IndexAnimate = 0;
            IndexStringGame = 0;
            IndexButtonGame = 0;
            IndexTexture = 0;
            IndexVariable = 0;
            IndexList = 0;
            IndexViewBoxGame = 0;
            IndexTextBoxGame = 0;
            IndexListBox = 0;
            IndexComboBox = 0;
            IndexVideoCtrl = 0;
            IndexLanguage = 0;
            IndexMaterial = 0;
            IndexSoundBox = 0;
            IndexKeyboardGame = 0;
            IndexBillboard = 0;
            IndexSoundFile = 0;
            IndexVideoFile = 0;
            IndexSoundCtrlGame = 0;
            IndexController = 0;
            IndexSlider = 0;
            IndexProgressBarGame = 0;
            IndexJoystickButton = 0;
            IndexParticleSystem = 0;
            IndexWheeledVehicle = 0;
            IndexSkyBox = 0;
            IndexSkyDome = 0;
            IndexLine = 0;
            IndexGroup = 0;
            IndexWater = 0;
            IndexHuman = 0;
            IndexPostProcess = 0;

            game.Reset();
        }

        /// <summary>
        /// Calls GetClass on strings, fonts, variables, lists and files, then GetClass and
        /// UpdateResource on screens and levels, in that order, before any level files are written.
        /// isSaveAs picks between saving only loaded levels and the save-as path, where others
        /// makes every non-null level be written with the last flag true.
        /// </summary>
        public void UpdateEngineData(string SaveAddress, bool isSaveAs = false, bool others = false)
        {
            foreach (var item in gstring)
            {
                if (item == null)
                    continue;

                item.GetClass();
            }
            foreach (var item in font)
            {
                if (item == null)
                    continue;

                item.GetClass();
            }
            foreach (var item in variable)
            {
                if (item == null)
                    continue;

                item.GetClass();
            }
            foreach (var item in glist)
            {
                if (item == null)
                    continue;

                item.GetClass();
            }
            foreach (var item in gfile)
            {
                if (item == null)
                    continue;

                item.GetClass();
            }
            foreach (var item in screen)
            {
                if (item == null)
                    continue;

                item.GetClass();
                item.UpdateResource();
            }
            if (isSaveAs == false)
            {
                // i counts null slots too, so each file name follows the level's list position:
                // position 0 gives "Level01", position 9 gives "Level10", and position 99 gives
                // "Level100", since "00" sets only a minimum of two digits.
                int i = 0;
                foreach (var item in level)
                {
                    if (item != null)
                    {
                        item.GetClass();
                        item.UpdateResource();
                        // In a plain save only loaded levels are written; an unloaded level keeps
                        // the files already in the save folder.
                        if(item.Loaded)
                            MainWindow.EVNEBEX.SaveLevelMeshes_CA3D(i, "Level" + (i + 1).ToString("00"), SaveAddress, false);
                    }
                    i++;
                }
            }
            else
            {
                int i = 0;
                foreach (var item in level)
                {
                    if (item != null)
                    {
                        item.GetClass();
                        item.UpdateResource();

                        // Not from my project
                        if (others)
                        {
                            MainWindow.EVNEBEX.SaveLevelMeshes_CA3D(i, "Level" + (i + 1).ToString("00"), SaveAddress, true);
                        }
                        // From my project
                        else if (item.Loaded)
                            MainWindow.EVNEBEX.SaveLevelMeshes_CA3D(i, "Level" + (i + 1).ToString("00"), SaveAddress, false);
                        // Saved into the folder it was opened from, the files are there already.
                        else if (!string.Equals(Settings.AppOpenFileDirectory + "\\", SaveAddress, StringComparison.OrdinalIgnoreCase)) {
                            // At i = 2 this gives "Level03", so the files copied are "Level03.gdf"
                            // and "Level03.tdt"; each file is copied only if it exists in the
                            // folder the project was opened from.
                            string AName = "Level" + (i + 1).ToString("00");
                            string GName = AName + ".gdf";
                            string TName = AName + ".tdt";
                            // SaveAddress is joined without a separator, so it must already end
                            // with one. An existing target file is overwritten.
                            if (File.Exists(Settings.AppOpenFileDirectory + "\\" + GName))
                                File.Copy(Settings.AppOpenFileDirectory + "\\" + GName, SaveAddress + GName, true);

                            if (File.Exists(Settings.AppOpenFileDirectory + "\\" + TName))
                                File.Copy(Settings.AppOpenFileDirectory + "\\" + TName, SaveAddress + TName, true);
                        }
                    }
                    i++;
                }
            }

            // A null list is replaced and an existing one emptied, so the engine fills it from
            // scratch instead of appending to the cameras of an earlier save.
            if (DefCamList == null)
                DefCamList = new List<CA3D_DEF_CAMERA>();
            else
                DefCamList.Clear();

            MainWindow.EVNEBEX.GetDefaultLevelsCamera_CA3D(DefCamList);
        }

        /// <summary>
        /// Shows a folder picker to the user and returns the search result for FileName in the
        /// chosen folder, or null when the dialog is cancelled or the path is blank.
        /// </summary>
        private string BrowseFiles(List<string> UsePath, string FileName)
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                // LastOrDefault gives null for an empty list, which makes the dialog start in
                // App.CurrentDirectory + "Data" instead of the last folder searched.
                string LastPath = UsePath.LastOrDefault();

                folderBrowserDialog.ShowNewFolderButton = false;
                folderBrowserDialog.Description = "Select folder contain file : " + FileName;
                folderBrowserDialog.SelectedPath = string.IsNullOrEmpty(LastPath) == false ? LastPath : App.CurrentDirectory + "Data";
                DialogResult dialogResult = folderBrowserDialog.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    if (!string.IsNullOrWhiteSpace(folderBrowserDialog.SelectedPath))
                    {
                        // Add first for prevent endless loop
                        UsePath.Add(folderBrowserDialog.SelectedPath);

                        // The search result is returned unchecked and may be null or empty; unlike
                        // the loop in FindFile, no File.Exists test is made here.
                        return Utils.SearchInDirectory(folderBrowserDialog.SelectedPath, FileName);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null at once for a null or empty FileName. Otherwise the folders in UsePath are
        /// searched in list order and the first existing match wins; the user is asked only when no
        /// folder matches. Because BrowseFiles appends the chosen folder, a caller reusing one list
        /// for many files is asked once per folder: with UsePath ["A"] and the file in B, picking B
        /// makes the list ["A", "B"], and the next file in B is found without a dialog.
        /// </summary>
        private string FindFile(List<string> UsePath, string FileName)
        {
            if (string.IsNullOrEmpty(FileName))     return null;

            foreach (string Item in UsePath)
            {
                string FilePath = Utils.SearchInDirectory(Item, FileName);

                // Found it in current path
                if (!string.IsNullOrEmpty(FilePath))
                    if (File.Exists(FilePath)) return FilePath;
            }

            // Browse file
            return BrowseFiles(UsePath, FileName);
        }
    }
}
