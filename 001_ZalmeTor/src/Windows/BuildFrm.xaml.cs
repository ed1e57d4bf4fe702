/*
 * Runs the game build dialog: the constructor copies a Game settings object into the form, Save
 * copies the form back, and the build, keystore and folder handlers all read from that Game
 * object. A build goes through StartBuild, which checks levels, saves the form and calls Build.
 * Build compiles pending actions, validates every selected platform before writing anything, then
 * runs BuildEXE for Windows and BuildAPK for Android. BuildAPK decodes a template package with
 * apktool, rewrites its resources, rebuilds it and signs it with jarsigner. Keystores are made by
 * feeding answers to keytool's prompts over standard input. All of this runs synchronously in
 * click handlers, reporting through two progress bars and a colored log, with Utils.UpdateUI
 * called after each step.
 */
using ZalmeTor.RenleNex;
using ZalmeTor.Model;
using ZalmeTor.Source;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ZalmeTor.Windows
{
    /// <summary>
    /// Interaction logic for BuildFrm.xaml
    /// </summary>
    public partial class BuildFrm : Window
    {
        /// <summary>
        /// The settings being edited. Build replaces this object with a fresh GetGameSettings
        /// result when it sends the user to save the project, so a reference held elsewhere can go
        /// stale after a Build call.
        /// </summary>
        Game game;
        /// <summary>
        /// Set true by Apply and by a finished build, and false in the constructor and by Cancel.
        /// </summary>
        bool accept = false;
        /// <summary>
        /// Leaves game null, but the handlers in this class read game, so the form only works when
        /// built through the Game overload.
        /// </summary>
        public BuildFrm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads each Game field into its control. Save performs the reverse mapping, so a field
        /// added here needs a matching line there.
        /// </summary>
        public BuildFrm(Game _game)
        {
            InitializeComponent();
            accept = false;
            game = _game;

            tbxName.Text = game.Name;
            tbxIconPath.Text = game.Icon;
            tbxVersion.Text = game.Version;
            nudVersionCode.Number = game.VersionCode;
            chxBuildWindows.IsChecked = game.BuildForWindows;
            chxBuildAndroid.IsChecked = game.BuildForAndroid;
            chxBuildIOS.IsChecked = game.BuildForiOS;
            chxRunWindows.IsChecked = game.RunWindowsGame;
            // The preview is loaded only when the stored icon file still exists; a stale path
            // still shows in the text box, just without an image.
            if (File.Exists(game.Icon))
                imgIcon.Source = Utils.LoadBitmapImage(game.Icon);
            tbxWinBuildPath.Text = game.WindowsBuildPath;
            tbxAndBuildPath.Text = game.AndroidBuildPath;
            tbxAndFName.Text = game.FirstName;
            tbxAndLName.Text = game.LastName;
            tbxAndAName.Text = game.AliasName;
            tbxAndPass.Text = game.Password;
            tbxAndOUName.Text = game.OrganizationalUnitName;
            tbxAndOName.Text = game.OrganizationName;
            tbxAndCName.Text = game.CityName;
            tbxAndPName.Text = game.ProvinceName;
            tbxAndCCode.Text = game.CountryCode;
            nudAndExpire.Number = game.Expire;
            tbxAndKeyPath.Text = game.KeystoreFilePath;
            // Non-positive SDK levels are written onto the Game object itself before the spinners
            // read them. A project storing 0 therefore shows 19 and 29, and game already holds
            // those values even before Save runs.
            if (game.MinSdkVersion <= 0)
                game.MinSdkVersion = 19;
            if (game.TargetSdkVersion <= 0)
                game.TargetSdkVersion = 29;
            nudAndMinSdkVersion.Number = game.MinSdkVersion;
            nudAndTarSdkVersion.Number = game.TargetSdkVersion;
            chxAndLandsc.IsChecked = game.DisplayLandscape;
            chxAndFullsc.IsChecked = game.DisplayFullscreen;
            chxAndFilAcc.IsChecked = game.StorageAccess;
            chxAndWakAcc.IsChecked = game.WakeLock;
            chxAndIntAcc.IsChecked = game.InternetAccess;
            chxAndLocAcc.IsChecked = game.LocationAccess;
            chxAndPayAcc.IsChecked = game.PayThrough;
            // The two key buttons are always in opposite states: Create is offered only when no
            // key is recorded, and Delete only when one is.
            if (game.IsKeyCreated)
            {
                btnAndCreateKey.IsEnabled = false;
                btnAndDeleteKey.IsEnabled = true;
            }
            else
            {
                btnAndCreateKey.IsEnabled = true;
                btnAndDeleteKey.IsEnabled = false;
            }
            tbxiOSBuildPath.Text = game.iOSBuildPath;
        }

        /// <summary>
        /// Escape closes without saving the form, and the Closed handler still runs.
        /// </summary>
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
                Close();
        }

        /// <summary>
        /// Runs however the dialog closes: Escape, Cancel, the window frame, or the Close call
        /// Build makes when the user declines to save.
        /// </summary>
        private void Window_Closed(object sender, System.EventArgs e)
        {
            App.MainWin.assetlist.RefreshChilds();
        }

        /// <summary>
        /// Closes without copying the form into game. The keystore handlers are the exception,
        /// since they write their fields straight into game.
        /// </summary>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            accept = false;
            Close();
        }

        /// <summary>
        /// Copies the form into game and marks the dialog accepted. The confirmation appears once
        /// Save has returned.
        /// </summary>
        private void BtnApply_Click(object sender, RoutedEventArgs e)
        {
            btnApply.IsEnabled = false;
            Save();
            accept = true;
            NotifyCenter.Show("Msg_AllItemsSaved", "MessageBox_Message", MessageButton.OK, MessageIcon.Notification);
            btnApply.IsEnabled = true;
        }

        private void BtnBuild_Click(object sender, RoutedEventArgs e)
        {
            StartBuild();
        }

        /// <summary>
        /// Order matters here. Levels are checked first, then Save copies the form into game, and
        /// Build reads only game. A build run without Save would use the values the constructor
        /// loaded. Build can call StartBuild again after the user saves the project, so this can
        /// nest, and the inner call re-enables the button before the outer one does.
        /// </summary>
        private void StartBuild()
        {
            btnBuild.IsEnabled = false;
            CheckUnloadedLevels();
            Save();
            Build();
            btnBuild.IsEnabled = true;
        }

        private void BtnIcon_Click(object sender, RoutedEventArgs e)
        {
            SelectIcon();
        }

        /// <summary>
        /// The dialog starts at the icon box's text, or at Settings.OpenImageDirectory when the box
        /// is empty. Only a confirmed pick changes the path and the preview, and any exception goes
        /// to ErrorHandler.
        /// </summary>
        void SelectIcon()
        {
            try
            {
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                openFileDialog.CheckFileExists = true;
                openFileDialog.InitialDirectory = string.IsNullOrEmpty(tbxIconPath.Text) ? Settings.OpenImageDirectory : tbxIconPath.Text;
                openFileDialog.Filter = "Image files (*.png)|*.png|All files (*.*)|*.*";
                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    tbxIconPath.Text = openFileDialog.FileName;
                    imgIcon.Source = Utils.LoadBitmapImage(openFileDialog.FileName);
                }
            }
            catch (Exception exc)
            { ErrorHandler.Handle(exc, true); }
        }

        /// <summary>
        /// Writes each control back into game. Checkboxes map unchecked or indeterminate to false
        /// through the == true test, and spinner numbers are cast to int. KeystoreFilePath and
        /// IsKeyCreated are not written here, because the keystore handlers set them on game
        /// directly. An exception stops the copy part-way, leaves the earlier fields already
        /// updated, and goes to ErrorHandler.
        /// </summary>
        private void Save()
        {
            try
            {
                game.Name = tbxName.Text;
                game.Icon = tbxIconPath.Text;
                game.Version = tbxVersion.Text;
                game.VersionCode = (int)nudVersionCode.Number;
                game.BuildForWindows = chxBuildWindows.IsChecked == true;
                game.BuildForAndroid = chxBuildAndroid.IsChecked == true;
                game.BuildForiOS = chxBuildIOS.IsChecked == true;
                game.RunWindowsGame = chxRunWindows.IsChecked == true;
                game.WindowsBuildPath = tbxWinBuildPath.Text;
                game.FirstName = tbxAndFName.Text;
                game.LastName = tbxAndLName.Text;
                game.AliasName = tbxAndAName.Text;
                game.Password = tbxAndPass.Text;
                game.OrganizationalUnitName = tbxAndOUName.Text;
                game.OrganizationName = tbxAndOName.Text;
                game.CityName = tbxAndCName.Text;
                game.ProvinceName = tbxAndPName.Text;
                game.CountryCode = tbxAndCCode.Text;
                game.Expire = (int)nudAndExpire.Number;
                game.AndroidBuildPath = tbxAndBuildPath.Text;
                game.MinSdkVersion = (int)nudAndMinSdkVersion.Number;
                game.TargetSdkVersion = (int)nudAndTarSdkVersion.Number;
                game.DisplayLandscape = chxAndLandsc.IsChecked == true;
                game.DisplayFullscreen = chxAndFullsc.IsChecked == true;
                game.StorageAccess = chxAndFilAcc.IsChecked == true;
                game.WakeLock = chxAndWakAcc.IsChecked == true;
                game.InternetAccess = chxAndIntAcc.IsChecked == true;
                game.LocationAccess = chxAndLocAcc.IsChecked == true;
                game.PayThrough = chxAndPayAcc.IsChecked == true;
                game.iOSBuildPath = tbxiOSBuildPath.Text;
                game.UpdateName();
            }
            catch (Exception exc)
            { ErrorHandler.Handle(exc, true); }
        }

        /// <summary>
        /// Runs the whole build from game: action compilation, then one validation pass over every
        /// selected platform, then the platform builds. All validation happens before any output is
        /// written, so a bad Android path stops a Windows plus Android build before the Windows
        /// folder is touched. Each failure shows a message and returns, leaving the progress bars
        /// where they stopped.
        /// </summary>
        void Build()
        {
            // Any action that fails to compile stops the build here; CheckActionError has already
            // logged the errors in red.
            if (CheckActionError())
                return;

            int buildtargetcount = 0;
            prgItemBuild.Value = 0;
            prgItemBuild.Maximum = 100;
            prgTotalBuild.Value = 0;
            tbkStatus.Text = "Build started ...";
            Log();
            // Runs on every build attempt, before the platform checks, even when a later check
            // stops the build.
            MainWindow.EVNEBEX.SaveInit_CA3D(CA3DFile.AssetDirectory);
            if (game.BuildForWindows)
            {
                // An empty path sends the user to save the project. After a successful save, the
                // settings are reloaded from resources into game, the three path boxes refresh,
                // and the build restarts through StartBuild only if this path is now set. A
                // declined save closes the dialog. Either way this call returns, so the outer
                // build never continues past this point.
                if (string.IsNullOrEmpty(game.WindowsBuildPath))
                {
                    NotifyCenter.ShowInformation("Info_WindowsBuildPathEmpty", "MessageBox_Information");
                    if (App.MainWin.Save())
                    {
                        game = App.MainWin.resources.GetGameSettings();
                        tbxWinBuildPath.Text = game.WindowsBuildPath;
                        tbxAndBuildPath.Text = game.AndroidBuildPath;
                        tbxiOSBuildPath.Text = game.iOSBuildPath;
                        if (!string.IsNullOrEmpty(game.WindowsBuildPath))
                            StartBuild();
                    }
                    else
                        Close();
                    return;
                }
                // A relative path is resolved against the process's current directory and stored
                // back. The existence check, the running-process comparison and BuildEXE then all
                // use the absolute form.
                string fullpath = Path.GetFullPath(game.WindowsBuildPath);
                if (fullpath != game.WindowsBuildPath)
                    game.WindowsBuildPath = fullpath;
                if (!Directory.Exists(game.WindowsBuildPath))
                {
                    NotifyCenter.ShowInformation("Info_WindowsBuildPathIncorrect", "MessageBox_Information");
                    return;
                }
                // GetProcessesByName takes the name without .exe, which matches the Name.exe that
                // BuildEXE writes. Only a process whose executable lies under the build folder
                // blocks the build. Reading MainModule throws for processes this application
                // cannot inspect, and those are skipped.
                Process[] processes = Process.GetProcessesByName(game.Name);
                if (processes.Length > 0)
                {
                    foreach (var item in processes)
                    {
                        try
                        {
                            if (item.MainModule.FileName.StartsWith(game.WindowsBuildPath))
                            {
                                NotifyCenter.ShowInformation("Info_GameOrAppIsRunning", "MessageBox_Information");
                                return;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                // Counted only after every check for this platform has passed.
                buildtargetcount++;
            }
            if (game.BuildForAndroid)
            {
                // Same save-and-restart flow as the empty Windows path, keyed on the Android path.
                if (string.IsNullOrEmpty(game.AndroidBuildPath))
                {
                    NotifyCenter.ShowInformation("Info_AndroidBuildPathEmpty", "MessageBox_Information");
                    if (App.MainWin.Save())
                    {
                        game = App.MainWin.resources.GetGameSettings();
                        tbxWinBuildPath.Text = game.WindowsBuildPath;
                        tbxAndBuildPath.Text = game.AndroidBuildPath;
                        tbxiOSBuildPath.Text = game.iOSBuildPath;
                        if (!string.IsNullOrEmpty(game.AndroidBuildPath))
                            StartBuild();
                    }
                    else
                        Close();
                    return;
                }
                // Android builds need a registered user; the registration form opens and the build
                // stops.
                if (Settings.User == null)
                {
                    NotifyCenter.ShowInformation("Info_RegisterFirst", "Msg_Register");
                    App.MainWin.OpenRegisterationForm();
                    return;
                }
                // The keystore path must be set before anything else about the keystore is
                // checked.
                if (string.IsNullOrEmpty(game.KeystoreFilePath))
                {
                    NotifyCenter.ShowInformation("Info_KeystorePathEmpty", "MessageBox_Information");
                    return;
                }
                string fullpath = Path.GetFullPath(game.AndroidBuildPath);
                if (fullpath != game.AndroidBuildPath)
                    game.AndroidBuildPath = fullpath;
                if (!Directory.Exists(game.AndroidBuildPath))
                {
                    NotifyCenter.ShowInformation("Info_AndroidBuildPathIncorrect", "MessageBox_Information");
                    return;
                }
                // When the recorded keystore file is missing, the file named in the key path box
                // is copied to the recorded path, if that file exists. If the keystore is still
                // missing, the Android tab opens and the keystore area is highlighted.
                if (!File.Exists(game.KeystoreFilePath))
                {
                    if (!string.IsNullOrEmpty(tbxAndKeyPath.Text) && File.Exists(tbxAndKeyPath.Text))
                        File.Copy(tbxAndKeyPath.Text, game.KeystoreFilePath);
                    if (!File.Exists(game.KeystoreFilePath))
                    {
                        NotifyCenter.ShowInformation("Info_CannotFindKeystore", "MessageBox_Information");
                        tabMain.SelectedItem = tbiAndroid;
                        Utils.SetBackgroundColorAnimate(borKeystore);
                        return;
                    }
                }
                buildtargetcount++;
            }
            if (game.BuildForiOS)
            {
                // Same save-and-restart flow as the empty Windows path, keyed on the iOS path.
                if (string.IsNullOrEmpty(game.iOSBuildPath))
                {
                    NotifyCenter.ShowInformation("Info_iOSBuildPathEmpty", "MessageBox_Information");
                    if (App.MainWin.Save())
                    {
                        game = App.MainWin.resources.GetGameSettings();
                        tbxWinBuildPath.Text = game.WindowsBuildPath;
                        tbxAndBuildPath.Text = game.AndroidBuildPath;
                        tbxiOSBuildPath.Text = game.iOSBuildPath;
                        if (!string.IsNullOrEmpty(game.iOSBuildPath))
                            StartBuild();
                    }
                    else
                        Close();
                    return;
                }
                string fullpath = Path.GetFullPath(game.iOSBuildPath);
                if (fullpath != game.iOSBuildPath)
                    game.iOSBuildPath = fullpath;
                if (!Directory.Exists(game.iOSBuildPath))
                {
                    NotifyCenter.ShowInformation("Info_iOSBuildPathIncorrect", "MessageBox_Information");
                    return;
                }
                buildtargetcount++;
            }
            // Zero means no platform box is ticked.
            if (buildtargetcount == 0)
            {
                NotifyCenter.ShowInformation("Info_SelectPlatform", "MessageBox_Information");
                return;
            }
            // One step per finished platform; for example, Windows plus Android gives a maximum of
            // 2.
            prgTotalBuild.Maximum = buildtargetcount;
            if (game.BuildForWindows)
            {
                // A failed EXE build returns before Android, so the completion message and the
                // auto-run are skipped.
                if (!BuildEXE())
                    return;
                prgTotalBuild.Value++;
                Utils.UpdateUI();
            }
            if (game.BuildForAndroid)
            {
                // BuildAPK returns nothing; its failures are shown as messages inside it. Opening
                // the output folder goes through the shell, and a failure there is ignored.
                BuildAPK();
                prgTotalBuild.Value++;
                Utils.UpdateUI();
                try
                {
                    Process.Start(game.AndroidBuildPath);
                }
                catch
                {
                }
            }
            if (game.BuildForiOS)
            {
                prgTotalBuild.Value++;
                Utils.UpdateUI();
            }
            accept = true;
            NotifyCenter.Show("Msg_BuildAllCompleted", "Message", MessageButton.OK, MessageIcon.Notification);
            // Starts the Name.exe that BuildEXE wrote, using the build folder as working
            // directory. A launch failure is ignored.
            if (game.BuildForWindows && game.RunWindowsGame)
            {
                try
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.WorkingDirectory = game.WindowsBuildPath;
                    startInfo.FileName = game.WindowsBuildPath + "\\" + game.Name + ".exe";
                    Process.Start(startInfo);
                    App.MainWin.scene.RenderLow();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Compiles one action through the static CODAParser and records the result on the action.
        /// It returns false and changes nothing when the action has no code. Otherwise it returns
        /// true, and additional_error carries Compile's result. With null, code is generated and
        /// HasError follows whether CODAParser.Errors is empty. With any other value, HasError is
        /// set and CompileCode is left as it was. Both callers set CODAParser.Assets first.
        /// </summary>
        public static bool CompileAction(ActionGame action, ref string additional_error)
        {
            if (!string.IsNullOrEmpty(action.CSCode))
            {
                additional_error = CODAParser.Compile(action);
                if (additional_error == null)
                {
                    // Commands, GenerateCode and Errors all read the parser state left by the
                    // Compile call just above, so nothing may run CODAParser in between.
                    action.CommandCount = CODAParser.Commands.Count;
                    action.Update(CODAParser.GenerateCode());
                    if (CODAParser.Errors == null || CODAParser.Errors.Length == 0)
                    {
                        action.HasError = false;
                        action.CompileCode = true;
                    }
                    else
                    {
                        action.HasError = true;
                        action.CompileCode = false;
                    }
                }
                else
                    action.HasError = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compiles each action that is neither locked nor already compiled, and collects a
        /// two-line report per failure; successes are logged in green. When anything failed, it
        /// logs the whole report in red and returns true, which stops Build. CompileAction leaves
        /// additional_error null on success, and the empty-string test treats that the same as the
        /// initial empty value.
        /// </summary>
        private bool CheckActionError()
        {
            StringBuilder stringBuilder = new StringBuilder();
            var actions = App.MainWin.resources.GetAllActions();
            CODAParser.Assets = App.MainWin.resources.GetAllAssets();

            // Actions keep their compiled state on the object, so a second build skips every
            // action compiled cleanly by the first.
            foreach (ActionGame action in actions)
            {
                if (action.Lock)
                    continue;
                if (action.CompileCode == true)
                    continue;

                string additional_error = "";
                if (CompileAction(action, ref additional_error))
                {
                    if (string.IsNullOrEmpty(additional_error))
                    {
                        if (action.HasError)
                        {
                            stringBuilder.Append("Action : " + action.Name + " Not Compiled\n");
                            stringBuilder.Append("Errors : " + CODAParser.Errors.ToString() + "\n\n");
                        }
                        else
                            LogSuccess("Compile Action [" + action.Name + "] successfully.");
                    }
                    else
                    {
                        stringBuilder.Append("Action : " + action.Name + " Not Compiled\n");
                        stringBuilder.Append("Errors : " + additional_error + "\n\n");
                    }
                }
            }
            if (stringBuilder.Length > 0)
            {
                stringBuilder.Append("Please resolve Actions errors and compile again\n");
                LogError(stringBuilder.ToString());
                return true;
            }
            return false;
        }

        /// <summary>
        /// The same pass as CheckActionError without logging or touching this window's controls; it
        /// only reports whether any action failed. Like the dialog version, it still writes
        /// HasError, CompileCode and generated code onto each action.
        /// </summary>
        public static bool CheckActionErrorInBackground()
        {
            bool action_errors_detected = false;
            StringBuilder stringBuilder = new StringBuilder();
            var actions = App.MainWin.resources.GetAllActions();
            CODAParser.Assets = App.MainWin.resources.GetAllAssets();

            foreach (ActionGame action in actions)
            {
                if (action.Lock)
                    continue;
                if (action.CompileCode == true)
                    continue;

                string additional_error = "";
                if (CompileAction(action, ref additional_error))
                {
                    if (string.IsNullOrEmpty(additional_error))
                    {
                        if (action.HasError)
                            action_errors_detected = true;
                    }
                    else
                        action_errors_detected = true;
                }
            }
            return action_errors_detected;
        }

        /// <summary>
        /// Appends the status text as a white line. The log helpers differ only in color and text
        /// source: LogError is red, LogInfo blue, LogSuccess(string) light green, and LogSuccess()
        /// green from the status text. Each scrolls to the end and calls Utils.UpdateUI.
        /// </summary>
        void Log()
        {
            tbxLog.Document.Blocks.Add(new Paragraph(new Run(tbkStatus.Text))
            { Foreground = Brushes.White, Margin = new Thickness(0) });
            tbxLog.ScrollToEnd();
            Utils.UpdateUI();
        }
        void LogError(string log)
        {
            tbxLog.Document.Blocks.Add(new Paragraph(new Run(log))
            { Foreground = Brushes.IndianRed, Margin = new Thickness(0) });
            tbxLog.ScrollToEnd();
            Utils.UpdateUI();
        }
        void LogInfo(string log)
        {
            tbxLog.Document.Blocks.Add(new Paragraph(new Run(log))
            { Foreground = Brushes.DeepSkyBlue, Margin = new Thickness(0) });
            tbxLog.ScrollToEnd();
            Utils.UpdateUI();
        }
        void LogSuccess(string log)
        {
            tbxLog.Document.Blocks.Add(new Paragraph(new Run(log))
            { Foreground = Brushes.LightGreen, Margin = new Thickness(0) });
            tbxLog.ScrollToEnd();
            Utils.UpdateUI();
        }
        void LogSuccess()
        {
            tbxLog.Document.Blocks.Add(new Paragraph(new Run(tbkStatus.Text))
            { Foreground = Brushes.Green, Margin = new Thickness(0) });
            tbxLog.ScrollToEnd();
            Utils.UpdateUI();
        }
        /// <summary>
        /// Returns false when a step failed; the error has then been reported.
        /// </summary>
        bool BuildEXE()
        {
            // Copies CA3D.exe from the application folder under the game's name, along with its
            // DLLs, converts the icon, refills Data with the project resources and creates a
            // shortcut. The item bar runs to 6: one step after the copies, one after the icon, one
            // after the Data folder, one after the resources, and two after the shortcut.
            bool iconcreated = false;
            prgItemBuild.Value = 0;
            prgItemBuild.Maximum = 6;
            tbkStatus.Text = "Starting build Exe file ...";
            Log();
            // Every target sits directly in game.WindowsBuildPath, which Build has already made
            // absolute and checked to exist.
            string data_directory = game.WindowsBuildPath + "\\Data";
            string exe_path = game.WindowsBuildPath + "\\" + game.Name + ".exe";
            string ico_path = game.WindowsBuildPath + "\\" + game.Name + ".lnk";
            string glew_path = App.CurrentDirectory + "glew32.dll";
            string fandxinput_path = App.CurrentDirectory + "openal32.dll";
            string ca3d_path = App.CurrentDirectory + "CA3D.exe";
            string glew_target_path = game.WindowsBuildPath + "\\glew32.dll";
            string openal_target_path = game.WindowsBuildPath + "\\openal32.dll";
            string icon_target_path = game.WindowsBuildPath + "\\icon.ico";
            try
            {
                // Existing targets are deleted first because File.Copy without the overwrite flag
                // throws when the destination exists.
                if (File.Exists(icon_target_path))
                    File.Delete(icon_target_path);
                if (File.Exists(exe_path))
                    File.Delete(exe_path);
                if (File.Exists(glew_target_path))
                    File.Delete(glew_target_path);
                if (File.Exists(openal_target_path))
                    File.Delete(openal_target_path);
                File.Copy(ca3d_path, exe_path);
                File.Copy(fandxinput_path, openal_target_path);
                File.Copy(glew_path, glew_target_path);
                // Each of these three DLLs is copied only when it is present in the application
                // folder, and it replaces any older copy in the build folder.
                if (File.Exists(App.CurrentDirectory + "msvcp140d.dll"))
                {
                    if (File.Exists(game.WindowsBuildPath + "\\msvcp140d.dll"))
                        File.Delete(game.WindowsBuildPath + "\\msvcp140d.dll");
                    File.Copy(App.CurrentDirectory + "msvcp140d.dll", game.WindowsBuildPath + "\\msvcp140d.dll");
                }
                if (File.Exists(App.CurrentDirectory + "ucrtbased.dll"))
                {
                    if (File.Exists(game.WindowsBuildPath + "\\ucrtbased.dll"))
                        File.Delete(game.WindowsBuildPath + "\\ucrtbased.dll");
                    File.Copy(App.CurrentDirectory + "ucrtbased.dll", game.WindowsBuildPath + "\\ucrtbased.dll");
                }
                if (File.Exists(App.CurrentDirectory + "vcruntime140d.dll"))
                {
                    if (File.Exists(game.WindowsBuildPath + "\\vcruntime140d.dll"))
                        File.Delete(game.WindowsBuildPath + "\\vcruntime140d.dll");
                    File.Copy(App.CurrentDirectory + "vcruntime140d.dll", game.WindowsBuildPath + "\\vcruntime140d.dll");
                }

                prgItemBuild.Value++;
                Utils.UpdateUI();

                // Without an existing PNG no icon.ico is written, yet CreateShortcut below still
                // receives icon_target_path.
                if (File.Exists(game.Icon))
                {
                    iconcreated = true;
                    IconFactory.ConvertPNGToIcon(game.Icon, icon_target_path);
                }
                prgItemBuild.Value++;
                Utils.UpdateUI();

                // An existing Data folder is emptied rather than recreated. A new one gets a 100
                // ms pause after creation, before resources are copied into it.
                if (Directory.Exists(data_directory))
                    Utils.DeleteAllFilesAndSubDirectory(data_directory);
                else
                {
                    Directory.CreateDirectory(data_directory);
                    Thread.Sleep(100);
                }
                prgItemBuild.Value++;
                Utils.UpdateUI();

                // The first argument is false here and true in BuildAPK's copy into the Android
                // assets folder.
                App.MainWin.resources.CopyResourcesTo(false, data_directory);
                prgItemBuild.Value++;
                Utils.CreateShortcut(game.Name, exe_path, ico_path, icon_target_path);
                prgItemBuild.Value += 2;
                tbkStatus.Text = "Exe file generated ...";
                LogSuccess();
            }
            catch (Exception exc)
            { ErrorHandler.Handle(exc, true); return false; }
            // Reached only when every step succeeded; any exception above reports through
            // ErrorHandler and returns false, which makes Build stop.
            return true;
        }

        /// <summary>
        /// After confirmation, deletes the keystore file and resets the key state and buttons.
        /// Clearing the path box does not clear game.KeystoreFilePath, because
        /// TbxAndKeyPath_TextChanged ignores empty text.
        /// </summary>
        private void BtnAndDeleteKey_Click(object sender, RoutedEventArgs e)
        {
            if (NotifyCenter.Show("Msg_KeystoreDeleteCannotUpdate", "MessageBox_Warning", MessageButton.YesNo, MessageIcon.Warning) == MessageResult.Yes)
            {
                if (File.Exists(game.KeystoreFilePath))
                    File.Delete(game.KeystoreFilePath);
                game.IsKeyCreated = false;
                btnAndDeleteKey.IsEnabled = false;
                btnAndCreateKey.IsEnabled = true;
                tbxAndKeyPath.Text = "";
            }
        }

        /// <summary>
        /// Quotes a value as one Windows command-line argument. Backslashes before a quote are
        /// doubled and the quote is escaped, and trailing backslashes are doubled so they do not
        /// escape the closing quote. For example, my"key becomes "my\"key", and key\ becomes
        /// "key\\". Null becomes "".
        /// </summary>
        static string QuoteArgument(string value)
        {
            if (value == null)
                value = "";
            value = Regex.Replace(value, "(\\\\*)\"", "$1$1\\\"");
            value = Regex.Replace(value, "(\\\\+)$", "$1$1");
            return "\"" + value + "\"";
        }

        /// <summary>
        /// Validates the Android signing fields, finds the JDK's keytool, and runs it with answers
        /// piped to standard input. Success is judged only by the keystore file existing
        /// afterwards. Any exception goes to ErrorHandler.
        /// </summary>
        private void BtnAndCreateKey_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Save();
                // When the stored path is empty or is not an existing folder, it is replaced by
                // the project's Data folder, taken from CA3DFile.SaveDirectory or else
                // Settings.AppOpenFileDirectory. If that folder does not exist either, the user is
                // asked to save first. Otherwise the file name becomes Name.keystore inside it.
                if (string.IsNullOrEmpty(game.KeystoreFilePath) || !Directory.Exists(game.KeystoreFilePath))
                {
                    game.KeystoreFilePath = (CA3DFile.SaveDirectory != null ? CA3DFile.SaveDirectory : Settings.AppOpenFileDirectory) + "\\Data";
                    if (string.IsNullOrEmpty(game.KeystoreFilePath) || !Directory.Exists(game.KeystoreFilePath))
                    {
                        NotifyCenter.ShowInformation("Info_SaveAtFirst", "MessageBox_Information");
                        return;
                    }
                    game.KeystoreFilePath = game.KeystoreFilePath + "\\" + game.Name + ".keystore";
                }
                // All nine fields must be non-empty, the password at least 6 characters, and the
                // country code exactly 2 characters. A 5-character password or a 3-letter code
                // stops here.
                if (string.IsNullOrEmpty(game.FirstName) || string.IsNullOrEmpty(game.LastName) || string.IsNullOrEmpty(game.AliasName) ||
                    string.IsNullOrEmpty(game.Password) || string.IsNullOrEmpty(game.OrganizationalUnitName) ||
                    string.IsNullOrEmpty(game.OrganizationName) || string.IsNullOrEmpty(game.CityName) ||
                    string.IsNullOrEmpty(game.ProvinceName) || string.IsNullOrEmpty(game.CountryCode))
                {
                    NotifyCenter.Show("Msg_CompleteAllFields", "MessageBox_Error", MessageButton.OK, MessageIcon.Error);
                    return;
                }
                if (game.Password.Length < 6)
                {
                    NotifyCenter.Show("Msg_Password6Char", "MessageBox_Error", MessageButton.OK, MessageIcon.Error);
                    return;
                }
                if (game.CountryCode.Length != 2)
                {
                    NotifyCenter.Show("Msg_CountryCode2Letter", "MessageBox_Error", MessageButton.OK, MessageIcon.Error);
                    return;
                }
                // keytool is looked up in the JDK's bin folder; a missing JDK and a missing
                // keytool give different messages.
                string java_dir = Utils.FindJavaDevelopmentKitPath();
                if (string.IsNullOrEmpty(java_dir))
                {
                    NotifyCenter.Show("Msg_InstallJDK", "MessageBox_Error", MessageButton.OK, MessageIcon.Error);
                    return;
                }
                string gen_key_exe = java_dir + "\\bin\\keytool.exe";
                if (!File.Exists(gen_key_exe))
                {
                    ErrorHandler.Log("keytool not found!");
                    NotifyCenter.Show("Msg_FileNotFoundInstallJDK", "MessageBox_Error", MessageButton.OK, MessageIcon.Error);
                    return;
                }
                // The form and the project are saved before keytool starts.
                Save();
                App.MainWin.Save();
                prgTotalBuild.Value = 0;
                // Twelve steps: one per answer written to keytool, one after exit, and the last on
                // success.
                prgTotalBuild.Maximum = 12;
                tbkStatus.Text = "Starting create Keystore ...";
                Log();
                ProcessStartInfo start = new ProcessStartInfo();
                start.CreateNoWindow = true;
                start.UseShellExecute = false;
                start.RedirectStandardInput = true;
                start.WindowStyle = ProcessWindowStyle.Hidden;
                start.FileName = gen_key_exe;
                // Validity is in days while Expire counts years, so an Expire of 25 gives
                // -validity 9125. The alias goes through QuoteArgument; the keystore path is only
                // wrapped in quotes.
                start.Arguments = (String.Format("-genkey -v -keystore \"{0}\" -alias {1} -keyalg RSA -keysize 2048 -validity {2}", game.KeystoreFilePath, QuoteArgument(game.AliasName), game.Expire * 365));
                // Answers are written in the order of keytool's interactive prompts: the keystore
                // password twice, first and last name, organizational unit, organization, city,
                // province, country code, the y confirmation, then the key password twice. Output
                // is not redirected or read, so the order alone ties each answer to its question,
                // and the 150 ms pauses space them out.
                using (Process exeProcess = Process.Start(start))
                {
                    exeProcess.StandardInput.WriteLine(game.Password);
                    Thread.Sleep(150);
                    prgTotalBuild.Value = 1;
                    Utils.UpdateUI();
                    exeProcess.StandardInput.WriteLine(game.Password);
                    Thread.Sleep(150);
                    prgTotalBuild.Value = 2;
                    Utils.UpdateUI();
                    exeProcess.StandardInput.WriteLine(game.FirstName + " " + game.LastName);
                    Thread.Sleep(150);
                    prgTotalBuild.Value = 3;
                    Utils.UpdateUI();
                    exeProcess.StandardInput.WriteLine(game.OrganizationalUnitName);
                    Thread.Sleep(150);
                    prgTotalBuild.Value = 4;
                    Utils.UpdateUI();
                    exeProcess.StandardInput.WriteLine(game.OrganizationName);
                    Thread.Sleep(150);
                    prgTotalBuild.Value = 5;
                    Utils.UpdateUI();
                    exeProcess.StandardInput.WriteLine(game.CityName);
                    Thread.Sleep(150);
                    prgTotalBuild.Value = 6;
                    Utils.UpdateUI();
                    exeProcess.StandardInput.WriteLine(game.ProvinceName);
                    Thread.Sleep(150);
                    prgTotalBuild.Value = 7;
                    Utils.UpdateUI();
                    exeProcess.StandardInput.WriteLine(game.CountryCode);
                    Thread.Sleep(150);
                    prgTotalBuild.Value = 8;
                    Utils.UpdateUI();
                    exeProcess.StandardInput.WriteLine("y");
                    Thread.Sleep(150);
                    prgTotalBuild.Value = 9;
                    Utils.UpdateUI();
                    exeProcess.StandardInput.WriteLine(game.Password);
                    Thread.Sleep(150);
                    prgTotalBuild.Value = 10;
                    Utils.UpdateUI();
                    exeProcess.StandardInput.WriteLine(game.Password);
                    exeProcess.WaitForExit();
                    prgTotalBuild.Value = 11;
                    Utils.UpdateUI();
                    exeProcess.WaitForExit();
                }
                Thread.Sleep(100);
                // Only when the file exists are the key state, buttons and path box updated and
                // the project saved again. Setting the path box also fires
                // TbxAndKeyPath_TextChanged, which stores the same path.
                if (File.Exists(game.KeystoreFilePath))
                {
                    game.IsKeyCreated = true;
                    btnAndDeleteKey.IsEnabled = true;
                    btnAndCreateKey.IsEnabled = false;
                    tbxAndKeyPath.Text = game.KeystoreFilePath;
                    App.MainWin.Save();
                    prgTotalBuild.Value = 12;
                    tbkStatus.Text = NotifyCenter.GetString("Msg_KeystoreSuccess");
                    LogSuccess();
                    NotifyCenter.Show("Msg_KeystoreSuccess", "Message", MessageButton.OK, MessageIcon.Notification);
                }
            }
            catch (Exception exc)
            { ErrorHandler.Handle(exc, true); }
        }

        /// <summary>
        /// Signs the APK in place with jarsigner from the JDK found by BuildAPK. It returns false
        /// when jarsigner is missing, with a message, or when starting or running it throws, via
        /// ErrorHandler.
        /// </summary>
        private bool SignAPK(string apkpath, string javapath)
        {
            var jarsigner = javapath + "\\bin\\jarsigner.exe";
            if (!File.Exists(jarsigner))
            {
                ErrorHandler.Log("APK Signer not found!");
                NotifyCenter.Show("Msg_FileNotFoundInstallJDK", "MessageBox_Error", MessageButton.OK, MessageIcon.Error);
                return false;
            }
            try
            {
                tbkStatus.Text = "Starting signing apk file ...";
                Log();
                ProcessStartInfo start = new ProcessStartInfo();
                start.CreateNoWindow = true;
                start.UseShellExecute = false;
                start.RedirectStandardInput = true;
                start.WindowStyle = ProcessWindowStyle.Hidden;
                start.FileName = jarsigner;
                // Options, then the quoted keystore, then the quoted APK path, with the alias
                // last, as jarsigner expects.
                start.Arguments = "-verbose -sigalg SHA1withRSA -digestalg SHA1 -keystore \"" + game.KeystoreFilePath + "\" \"" + apkpath + "\" " + QuoteArgument(game.AliasName);
                using (Process exeProcess = Process.Start(start))
                {
                    // Only one line, the keystore password, is written before waiting for the
                    // process to exit.
                    exeProcess.StandardInput.WriteLine(game.Password);
                    Thread.Sleep(100);
                    exeProcess.WaitForExit();
                }
                // This is the ninth and last step of BuildAPK's item bar.
                prgItemBuild.Value++;
                tbkStatus.Text = "APK file signed successfully.";
                LogSuccess();
            }
            catch (Exception exc)
            {
                ErrorHandler.Handle(exc, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Requires a recorded key, an existing keystore file and a non-empty password, checked in
        /// that order, each with its own message. It then decodes the template GalraNo.apk with
        /// apktool, replaces the icons, app name, manifest and assets, patches apktool.yml,
        /// rebuilds, copies dist\GalraNo.apk to Name.apk in the Android folder, and signs that
        /// copy. The item bar runs to 9: seven steps inside the try, one after the copy, and one in
        /// SignAPK.
        /// </summary>
        void BuildAPK()
        {
            if (!game.IsKeyCreated)
                NotifyCenter.Show("Msg_CreateKeystore", "MessageBox_Error", MessageButton.OK, MessageIcon.Error);
            else if (!File.Exists(game.KeystoreFilePath))
                NotifyCenter.Show("Msg_CreateKeystore", "MessageBox_Error", MessageButton.OK, MessageIcon.Error);
            else if (string.IsNullOrEmpty(game.Password))
                NotifyCenter.Show("Msg_SetKeystorePass", "MessageBox_Message", MessageButton.OK, MessageIcon.Information);
            else
            {
                prgItemBuild.Value = 0;
                prgItemBuild.Maximum = 9;
                tbkStatus.Text = "Starting build Apk file ...";
                Log();
                string javapath;
                // Lowercased name used as the package suffix; for example, Racer gives racer.
                string pkgname = game.Name.ToLower();
                string apktool = App.CurrentDirectory + "Tools\\apktool.jar";
                // input_apk_file is the rebuild output under dist, and input_apk_file2 is the
                // template that gets decoded; they are different files.
                string input_apk_file = App.CurrentDirectory + "Android\\GalraNo\\dist\\GalraNo.apk";
                string output_apk_file = game.AndroidBuildPath + "\\" + game.Name + ".apk";
                string desiredpath = App.CurrentDirectory + "Android\\GalraNo";
                string respath = desiredpath + "\\res\\";
                string input_apk_file2 = App.CurrentDirectory + "Android\\GalraNo.apk";
                // Checked before the template folder is deleted, so a missing apktool.jar leaves
                // the previous decode in place.
                if (!File.Exists(apktool))
                {
                    NotifyCenter.Show("Msg_FileNotFoundReinstallEngine", "MessageBox_Error", MessageButton.OK, MessageIcon.Error);
                    return;
                }
                try
                {
                    // apktool refuses to decode into an existing folder. Removing it also removes
                    // any earlier dist\GalraNo.apk, so the existence check after the rebuild
                    // reflects this run only.
                    if (Directory.Exists(desiredpath))
                        Utils.DeleteDirectory(desiredpath);
                    prgItemBuild.Value++;
                    Utils.UpdateUI();
                    // javapath is also handed to SignAPK later, for jarsigner.
                    javapath = Utils.FindJavaDevelopmentKitPath();
                    if (string.IsNullOrEmpty(javapath))
                    {
                        NotifyCenter.Show("Msg_InstallJDK", "MessageBox_Error", MessageButton.OK, MessageIcon.Error);
                        return;
                    }
                    string javaexe = javapath + "\\bin\\java.exe";
                    if (!File.Exists(javaexe))
                    {
                        NotifyCenter.Show("Msg_InstallJDK", "MessageBox_Error", MessageButton.OK, MessageIcon.Error);
                        return;
                    }
                    ProcessStartInfo start = new ProcessStartInfo();
                    start.CreateNoWindow = true;
                    start.UseShellExecute = false;
                    start.WindowStyle = ProcessWindowStyle.Hidden;
                    start.FileName = javaexe;
                    start.WorkingDirectory = App.CurrentDirectory + "Android";
                    // With the working directory set to Android, apktool decodes GalraNo.apk into
                    // a folder named after the file, which is desiredpath. Every later path under
                    // desiredpath depends on this.
                    start.Arguments = "-jar \"" + apktool + "\" d \"" + input_apk_file2 + "\"";
                    using (Process exeProcess = Process.Start(start))
                    {
                        exeProcess.WaitForExit();
                    }
                    prgItemBuild.Value++;
                    Utils.UpdateUI();
                    // The project's PNG replaces icon.png in the hdpi, ldpi and mdpi folders,
                    // unscaled. Without an icon file, the template icons stay.
                    if (File.Exists(game.Icon))
                    {
                        string tmp1 = respath + "drawable-hdpi-v4\\icon.png";
                        string tmp2 = respath + "drawable-ldpi-v4\\icon.png";
                        string tmp3 = respath + "drawable-mdpi-v4\\icon.png";
                        if (File.Exists(tmp1))
                            File.Delete(tmp1);
                        if (File.Exists(tmp2))
                            File.Delete(tmp2);
                        if (File.Exists(tmp3))
                            File.Delete(tmp3);
                        File.Copy(game.Icon, tmp1);
                        File.Copy(game.Icon, tmp2);
                        File.Copy(game.Icon, tmp3);
                    }
                    prgItemBuild.Value++;
                    Utils.UpdateUI();
                    // strings.xml is rewritten to hold only app_name, which the manifest's
                    // @string/app_name labels read.
                    string appname_path = respath + "values\\strings.xml";
                    if (File.Exists(appname_path))
                        File.Delete(appname_path);
                    StreamWriter sw = new StreamWriter(appname_path);
                    sw.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
                                        "<resources>\r\n" +
                                        "    <string name=\"app_name\">" + game.Name + "</string>\r\n" +
                                        "</resources>");
                    sw.Close();
                    prgItemBuild.Value++;
                    Utils.UpdateUI();
                    // The manifest is rebuilt from scratch rather than edited. Permissions are
                    // added only for ticked options: wake lock adds one entry, storage two,
                    // payment one, location one, and internet access three.
                    string path3 = desiredpath + "\\AndroidManifest.xml";
                    sw = new StreamWriter(path3);
                    string s = "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"no\"?><manifest " +
                        "xmlns:android=\"http://schemas.android.com/apk/res/android\" " +
                        "package=\"com.galrano.evnebexgame\" " +
                        "platformBuildVersionCode=\"19\" " +
                        "platformBuildVersionName=\"4.4.2-1456859\">\r\n" +
                        "    <uses-feature android:glEsVersion=\"0x00020000\"/>\r\n";
                    if (game.WakeLock)
                        s += "    <uses-permission android:name=\"android.permission.WAKE_LOCK\"/>\r\n";
                    if (game.StorageAccess)
                    {
                        s += "    <uses-permission android:name=\"android.permission.WRITE_EXTERNAL_STORAGE\"/>\r\n";
                        s += "    <uses-permission android:name=\"android.permission.READ_EXTERNAL_STORAGE\"/>\r\n";
                    }
                    if (game.PayThrough)
                        s += "    <uses-permission android:name=\"com.farsitel.bazaar.permission.PAY_THROUGH_BAZAAR\"/>\r\n";
                    if (game.LocationAccess)
                        s += "    <uses-permission android:name=\"android.permission.ACCESS_FINE_LOCATION\"/>\r\n";
                    if (game.InternetAccess)
                    {
                        s += "    <uses-permission android:name=\"android.permission.ACCESS_NETWORK_STATE\"/>\r\n";
                        s += "    <uses-permission android:name=\"android.permission.ACCESS_WIFI_STATE\"/>\r\n";
                        s += "    <uses-permission android:name=\"android.permission.INTERNET\"/>\r\n";
                    }
                    // Orientation follows the landscape box: sensorLandscape when ticked,
                    // otherwise sensorPortrait.
                    string a_appmode = "sensorPortrait";
                    if (game.DisplayLandscape)
                        a_appmode = "sensorLandscape";
                    s += "    <application android:debuggable=\"false\" android:hasCode=\"true\" android:icon=\"@drawable/icon\" android:label=\"@string/app_name\">\r\n" +
                        "        <activity android:configChanges=\"keyboardHidden|orientation\" " +
                        "android:label=\"@string/app_name\" " +
                        "android:launchMode=\"singleTask\" " +
                        "android:name=\"evnebexgame\" " +
                        "android:screenOrientation=\"" + a_appmode + "\" " +
                        "android:theme=\"@android:style/Theme.NoTitleBar.Fullscreen\">\r\n" +
                        "            <meta-data android:name=\"android.app.lib_name\" android:value=\"GalraNo\"/>\r\n" +
                        "            <intent-filter>\r\n" +
                        "                <action android:name=\"android.intent.action.MAIN\"/>\r\n" +
                        "                <category android:name=\"android.intent.category.LAUNCHER\"/>\r\n" +
                        "            </intent-filter>\r\n" +
                        "        </activity>\r\n" +
                        "    </application>\r\n" +
                        "</manifest>";
                    sw.Write(s);
                    sw.Close();
                    // The template's assets are cleared, then asetting.txt records GameMode for
                    // fullscreen or AppMode otherwise, and the project resources are copied in
                    // with the flag set to true.
                    string assets_path = desiredpath + "\\assets";
                    Utils.DeleteAllFilesAndSubDirectory(assets_path);
                    sw = new StreamWriter(desiredpath + "\\assets\\asetting.txt");
                    string sv_appmode = "AppMode";
                    if (game.DisplayFullscreen)
                        sv_appmode = "GameMode";
                    sw.Write(sv_appmode);
                    sw.Close();
                    App.MainWin.resources.CopyResourcesTo(true, assets_path);
                    prgItemBuild.Value++;
                    Utils.UpdateUI();
                    // Each pattern replaces a quoted value. For example, with MinSdkVersion 21,
                    // the line minSdkVersion: '19' becomes minSdkVersion: '21'. A line that is
                    // absent, or not in this quoted form, is left unchanged.
                    string path1 = desiredpath + "\\apktool.yml";
                    StreamReader sr = new StreamReader(path1);
                    string input = sr.ReadToEnd();
                    sr.Close();
                    Regex regex = new Regex(@"renameManifestPackage: null");
                    // The manifest keeps the fixed package com.galrano.evnebexgame. The real
                    // package comes from this rename: a game named "Tank" gets com.galrano.tank.
                    // TabMain_SelectionChanged shows the same value.
                    input = regex.Replace(input, @"renameManifestPackage: com.galrano." + pkgname);
                    regex = new Regex(@"minSdkVersion: \'([^\']+)\'");
                    input = regex.Replace(input, String.Format("minSdkVersion: '{0}'", game.MinSdkVersion));
                    regex = new Regex(@"targetSdkVersion: \'([^\']+)\'");
                    input = regex.Replace(input, String.Format("targetSdkVersion: '{0}'", game.TargetSdkVersion));
                    regex = new Regex(@"versionCode: \'([^\']+)\'");
                    input = regex.Replace(input, String.Format("versionCode: '{0}'", game.VersionCode));
                    regex = new Regex(@"versionName: \'([^\']+)\'");
                    // The version text is inserted exactly as typed in the form.
                    input = regex.Replace(input, @"versionName: '" + game.Version + "'");
                    sw = new StreamWriter(path1);
                    sw.Write(input);
                    sw.Close();
                    prgItemBuild.Value++;
                    Utils.UpdateUI();
                    start = new ProcessStartInfo();
                    start.CreateNoWindow = true;
                    start.UseShellExecute = false;
                    start.WindowStyle = ProcessWindowStyle.Hidden;
                    start.FileName = javaexe;
                    // apktool writes the rebuilt package to desiredpath\dist\GalraNo.apk, which
                    // is input_apk_file.
                    start.Arguments = "-jar \"" + apktool + "\" b \"" + desiredpath + "\"";
                    using (Process exeProcess = Process.Start(start))
                    {
                        exeProcess.WaitForExit();
                    }
                    prgItemBuild.Value++;
                    Utils.UpdateUI();
                }
                catch (Exception exc)
                { ErrorHandler.HandleCustomMessage(exc, "Build android failed!"); return; }
                // Any older Name.apk is replaced by the new build, which is still unsigned;
                // SignAPK then signs it at output_apk_file.
                if (File.Exists(input_apk_file))
                {
                    if (File.Exists(output_apk_file))
                        File.Delete(output_apk_file);
                    File.Copy(input_apk_file, output_apk_file);
                }
                else
                {
                    NotifyCenter.Show("Msg_AndroidBuildFailed", "MessageBox_Error", MessageButton.OK, MessageIcon.Error);
                    return;
                }
                prgItemBuild.Value++;
                tbkStatus.Text = "APK file build successfully.";
                LogSuccess();
                // A signing failure shows the same message as a failed build, and the unsigned APK
                // stays in the output folder.
                if (!SignAPK(output_apk_file, javapath))
                    NotifyCenter.Show("Msg_AndroidBuildFailed", "MessageBox_Error", MessageButton.OK, MessageIcon.Error);
            }
        }

        /// <summary>
        /// Non-empty text becomes the keystore path at once, and an existing file marks the key as
        /// created. Empty text changes nothing in game.
        /// </summary>
        private void TbxAndKeyPath_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(tbxAndKeyPath.Text))
            {
                game.KeystoreFilePath = tbxAndKeyPath.Text;
                if (File.Exists(game.KeystoreFilePath))
                {
                    game.IsKeyCreated = true;
                    btnAndDeleteKey.IsEnabled = true;
                    btnAndCreateKey.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Requires game.Password, which is the saved value and not the box. After a keystore is
        /// picked, the box's password is copied into game, the path box is set (which fires the
        /// TextChanged handler), and the folder is remembered for the next pick.
        /// </summary>
        private void BtnAndKeyPath_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(game.Password))
            {
                NotifyCenter.Show("Msg_SetPassword", "MessageBox_Message", MessageButton.OK, MessageIcon.Information);
                return;
            }
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.InitialDirectory = Settings.SaveKeyStoreDirectory;
            openFileDialog.Filter = "Keystore files (*.keystore)|*.keystore";
            if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            game.Password = tbxAndPass.Text;
            tbxAndKeyPath.Text = openFileDialog.FileName;
            Settings.SaveKeyStoreDirectory = Path.GetDirectoryName(openFileDialog.FileName);
        }

        /// <summary>
        /// Only updates the text box; game.WindowsBuildPath changes on the next Save. Cancel or a
        /// blank pick leaves the box unchanged.
        /// </summary>
        private void BtnWinBuildPath_Click(object sender, RoutedEventArgs e)
        {
            using (var fbd = new System.Windows.Forms.FolderBrowserDialog())
            {
                System.Windows.Forms.DialogResult result = fbd.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(fbd.SelectedPath))
                    tbxWinBuildPath.Text = fbd.SelectedPath;
            }
        }

        /// <summary>
        /// Same as the Windows picker, for the Android path box.
        /// </summary>
        private void BtnAndBuildPath_Click(object sender, RoutedEventArgs e)
        {
            using (var fbd = new System.Windows.Forms.FolderBrowserDialog())
            {
                System.Windows.Forms.DialogResult result = fbd.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(fbd.SelectedPath))
                    tbxAndBuildPath.Text = fbd.SelectedPath;
            }
        }

        /// <summary>
        /// Same as the Windows picker, for the iOS path box.
        /// </summary>
        private void BtniOSBuildPath_Click(object sender, RoutedEventArgs e)
        {
            using (var fbd = new System.Windows.Forms.FolderBrowserDialog())
            {
                System.Windows.Forms.DialogResult result = fbd.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(fbd.SelectedPath))
                    tbxiOSBuildPath.Text = fbd.SelectedPath;
            }
        }

        /// <summary>
        /// Calls CheckLoadSync on each level in the project. A null list and null entries are
        /// skipped. An exception ends the loop and goes to ErrorHandler, but StartBuild continues
        /// with Save and Build.
        /// </summary>
        public static void CheckUnloadedLevels()
        {
            try
            {
                var levels = App.MainWin.resources.GetLevelsList();
                if (levels != null)
                {
                    foreach (Level level in levels)
                        level?.CheckLoadSync();
                }
            }
            catch (Exception exc)
            { ErrorHandler.Handle(exc, true); }
        }

        /// <summary>
        /// Same loop, calling CheckLoadSyncBackground on each level.
        /// </summary>
        public static void CheckUnloadedLevelsInBackground()
        {
            try
            {
                var levels = App.MainWin.resources.GetLevelsList();
                if (levels != null)
                {
                    foreach (Level level in levels)
                        level?.CheckLoadSyncBackground();
                }
            }
            catch (Exception exc)
            { ErrorHandler.Handle(exc, true); }
        }

        /// <summary>
        /// Clicking the icon border opens the same picker as the icon button.
        /// </summary>
        private void BorIcon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectIcon();
        }

        /// <summary>
        /// Queued at Background priority, so it runs after the first render. The log is cleared,
        /// every resource problem is listed in red, and the Build button is enabled only when
        /// CheckResourceCompleted reported no errors.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            try
            {
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new ThreadStart(delegate
                {
                    List<string> errors = new List<string>();
                    tbxLog.Document.Blocks.Clear();
                    App.MainWin.resources.CheckResourceCompleted(errors);
                    foreach (string msg in errors)
                    {
                        tbxLog.Document.Blocks.Add(new Paragraph(new Run(msg))
                        { Foreground = Brushes.IndianRed, Margin = new Thickness(0) });
                    }
                    btnBuild.IsEnabled = (errors.Count == 0);
                    tbxLog.ScrollToEnd();
                }));
            }
            catch (Exception exc)
            { ErrorHandler.Handle(exc, true); }
        }

        /// <summary>
        /// Events raised before the window has loaded are ignored; in both constructors
        /// InitializeComponent runs before game is assigned. Choosing the Android tab shows the
        /// package name that BuildAPK writes into apktool.yml.
        /// </summary>
        private void TabMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded)
            {
                if(tabMain.SelectedItem == tbiAndroid)
                    tbxPackage.Text = "com.galrano." + game.Name.ToLower();
            }
        }

        /// <summary>
        /// Opens the folder through the shell; an empty or invalid path throws, and that is
        /// ignored.
        /// </summary>
        private void BtnWindowsFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(game.WindowsBuildPath);
            }
            catch
            { }
        }

        /// <summary>
        /// Same as the Windows folder button, for the Android path.
        /// </summary>
        private void BtnAndroidFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(game.AndroidBuildPath);
            }
            catch
            { }
        }

        /// <summary>
        /// Same as the Windows folder button, for the iOS path.
        /// </summary>
        private void BtniOSFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(game.iOSBuildPath);
            }
            catch
            { }
        }

        private void BtnWebFolder_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
