/*
 * Hosts a code editor that shows and edits the source of one Shader or ActionGame asset at a time,
 * chosen through CodeObject. Setting CodeObject loads the asset's name, code, lock icon and editor
 * mode, and clears undo history only when the asset changes. Shader edits are copied into the
 * shader at once, and a 3-second DispatcherTimer debounces Shader.Update until typing pauses. Menu
 * handlers import or export the text through file dialogs and rename the asset after the chosen
 * file, remembering folders in Settings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalmeTor.Source;
using ZalmeTor.Model;
using CCodeEditorLib;
using System.IO;
using System.Windows.Threading;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Interaction logic for CodeEditorCtrl.xaml
    /// </summary>
    public partial class CodeEditorCtrl : UserControl
    {
        private MainWindow wnd;
        /// <summary>
        /// Plain stored value; setting it does not change tblTitle.
        /// </summary>
        private string title = "Code Editor";
        private Asset tag;
        private Asset PreAsset = null;
        private string currentFileName;
        private DispatcherTimer timer;

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        /// <summary>
        /// Reads and writes the editor's CodeType directly, so the CodeObject setter overrides it
        /// whenever an asset is loaded.
        /// </summary>
        public CodeEditor.EditorCodeType IsXML
        {
            get
            {
                return codeEditor.CodeType;
            }
            set
            {
                codeEditor.CodeType = value;
            }
        }

        public Asset CodeObject
        {
            get
            {
                return tag;
            }
            set
            {
                // Clearing tag first means codeEditor_TextChanged, should it fire while new text
                // loads, finds no Shader and writes nothing into either asset.
                tag = null;
                // A locked shader only shows the lock icon; the editor is not made read-only here,
                // and its text loads only while the editor is enabled.
                if (value is Shader)
                {
                    tblTitle.Text = (value as Shader).Name;
                    codeEditor.CodeType = CodeEditor.EditorCodeType.CS;
                    if (codeEditor.IsEnabled) codeEditor.Text = (value as Shader).Code;
                    imgLock.Visibility = (value as Shader).Lock ? Visibility.Visible : Visibility.Collapsed;
                }
                else if (value is ActionGame)
                {
                    tblTitle.Text = (value as ActionGame).Name;
                    codeEditor.CodeType = CodeEditor.EditorCodeType.TEXT;
                    codeEditor.Text = (value as ActionGame).CSCode;
                    codeEditor.IsReadOnly = (value as ActionGame).Lock;
                    imgLock.Visibility = (value as ActionGame).Lock ? Visibility.Visible : Visibility.Collapsed;
                }
                codeEditor.Format();
                // History survives re-assigning the same asset but is cleared on a switch, for
                // example shader A to shader B, or A to null.
                if (PreAsset != value) codeEditor.ClearUndoRedo();
                PreAsset = value;
                tag = value;
            }
        }

        public CodeEditorCtrl()
        {
            InitializeComponent();
            // The parameterless constructor takes the window from App.MainWin; the other one
            // receives it from the caller.
            wnd = App.MainWin;
            timer = new DispatcherTimer();
            // Interval used by the debounce in codeEditor_TextChanged.
            timer.Interval = TimeSpan.FromSeconds(3);
            timer.Tick += timer_Tick;
            timer.Stop();
        }

        public CodeEditorCtrl(MainWindow wm)
        {
            InitializeComponent();
            wnd = wm;
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(3);
            timer.Tick += timer_Tick;
            timer.Stop();
        }

        /// <summary>
        /// Lets go of the shown shader or action too, so no later edit is written into it.
        /// </summary>
        public void Reset()
        {
            CodeObject = null;
            tblTitle.Text = "";
            imgLock.Visibility = Visibility.Collapsed;
            codeEditor.Reset();
        }

        public void Update()
        {
            // Reloads the current asset's name and code without touching undo history; a locked
            // action is left as shown.
            if (CodeObject is Shader)
            {
                tblTitle.Text = (CodeObject as Shader).Name;
                codeEditor.Text = (CodeObject as Shader).Code;
            }
            else if (CodeObject is ActionGame)
            {
                if (!(CodeObject as ActionGame).Lock)
                {
                    tblTitle.Text = (CodeObject as ActionGame).Name;
                    codeEditor.Text = (CodeObject as ActionGame).CSCode;
                }
            } 
        }

        private void codeEditor_TextChanged(object sender, EventArgs e)
        {
            if (tag is Shader)
            {
                // Stop then Start restarts the countdown on every change, so edits at 0s, 1s and
                // 2s produce one tick at 5s.
                timer.Stop();
                (tag as Shader).Code = codeEditor.Text;
                timer.Start();
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Stopping makes the timer fire once per pause; CodeObject is read at tick time, so
            // after Reset no Update runs.
            timer.Stop();
            if (CodeObject is Shader) (CodeObject as Shader).Update();
        }

        public void mnuFormat_Click(object sender, RoutedEventArgs e)
        {           
            codeEditor.Format();
        }

        private void mnuImport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Import does nothing while the editor is disabled.
                if (codeEditor.IsEnabled)
                {
                    System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                    openFileDialog.CheckFileExists = true;
                    openFileDialog.InitialDirectory = Settings.OpenShaderDirectory;
                    openFileDialog.Filter = "Text files (*.cs, *.txt)|*.cs;*.txt|All files (*.*)|*.*";
                    if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        currentFileName = openFileDialog.FileName;
                        codeEditor.Open(currentFileName);
                        // The asset is renamed after the file, so importing Water.cs names the
                        // shader or action Water.
                        tblTitle.Text = Path.GetFileNameWithoutExtension(currentFileName);
                        if (CodeObject is Shader) (CodeObject as Shader).Name = tblTitle.Text;
                        else if (CodeObject is ActionGame) (CodeObject as ActionGame).Name = tblTitle.Text;
                        // Remembered so the next import opens in the same folder.
                        Settings.OpenShaderDirectory = Path.GetDirectoryName(openFileDialog.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure from the dialog or from reading the file goes to ErrorHandler
                // instead of escaping the click.
                ErrorHandler.Handle(ex, true);
            }
        }
        private void mnuExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (codeEditor.IsEnabled)
                {
                    System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                    saveFileDialog.Filter = "Text files (*.cs, *.txt)|*.cs;*.txt|All files (*.*)|*.*";
                    saveFileDialog.InitialDirectory = Settings.SaveShaderDirectory;
                    // Assets suggest their own name with a cs extension; with no asset loaded the
                    // default is Text.txt.
                    if (CodeObject is Shader)
                    {
                        saveFileDialog.DefaultExt = "cs";
                        saveFileDialog.FileName = (CodeObject as Shader).Name;
                    }
                    else if (CodeObject is ActionGame)
                    {
                        saveFileDialog.DefaultExt = "cs";
                        saveFileDialog.FileName = (CodeObject as ActionGame).Name;
                    }
                    else
                    {
                        saveFileDialog.DefaultExt = "txt";
                        saveFileDialog.FileName = "Text";
                    }
                    // Cancelling returns before anything is renamed or saved.
                    if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) currentFileName = saveFileDialog.FileName;
                    else return;
                    tblTitle.Text = Path.GetFileNameWithoutExtension(currentFileName);
                    Settings.SaveShaderDirectory = Path.GetDirectoryName(saveFileDialog.FileName);
                    // Renames the asset to the saved file's base name before writing the editor
                    // text to disk.
                    if (CodeObject is Shader) (CodeObject as Shader).Name = tblTitle.Text;
                    else if (CodeObject is ActionGame) (CodeObject as ActionGame).Name = tblTitle.Text;
                    codeEditor.Save(currentFileName);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, true);
            }
        }

        private void codeEditor_GotFocus(object sender, RoutedEventArgs e)
        {
            // Focusing the editor opens the properties panel for the loaded asset with the
            // matching resource type; with nothing loaded, nothing is shown.
            if (CodeObject is Shader) wnd.ShowPanel(EditorPanel.Properties, tag, ResourceType.Shader, false, null);
            else if (CodeObject is ActionGame) wnd.ShowPanel(EditorPanel.Properties, tag, ResourceType.Action, false, null);
        }

        private void MnuFind_Click(object sender, RoutedEventArgs e)
        {
            // Find, Comment and Uncomment pass straight to the editor and need no loaded asset.
            codeEditor.DisplayFindPane();
        }

        private void MnuComment_Click(object sender, RoutedEventArgs e)
        {
            codeEditor.Comment();
        }

        private void MnuUncomment_Click(object sender, RoutedEventArgs e)
        {
            codeEditor.Uncomment();
        }
    }
}
