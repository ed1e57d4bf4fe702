using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Media;
using ZalmeTor.Source;

namespace ZalmeTor
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public static App Self;

        public static string OpenFileArg = null;
        public static Windows.LoadingFrm LoadingWindow;
        //Language
        public static string LanguageName { get; set; } = "EN";
        public static string CurrentLanguageKey = "en-US";
        public static ResourceDictionary CurrentLanDic;
        public static LanguageDirection LangDir = new LanguageDirection();

        public static string Version = "3.2.9.0";
        public static int VersionCode = 3290; //last one digit is used to tell release, beta and indev e.g. 3210r = 32101 or 3210b = 32102 or 3210i = 32103 or 3210 = 32100

        public static MainWindow MainWin;

        //jeżeli plik istnieje sprawdza dany folder istnieje lub jest dostępny, nie używać System.Environment.CurrentDirectory
        public static string CurrentDirectory = ""; // ścieżka aktualnego programu OTO PATH !!

        public static bool SupportGit = true; // currently in develop, unable support on all devices

        /// <summary>
        /// These cursors are built in static initializers, so the .cur resources must exist in the
        /// assembly or the App type fails to initialize before startup runs.
        /// </summary>
        public static System.Windows.Input.Cursor CPickerCursor = new Cursor(Application.GetResourceStream(new Uri("Cursor/CPicker.cur", UriKind.Relative)).Stream);
        public static System.Windows.Input.Cursor SelectMoveCursor = new Cursor(Application.GetResourceStream(new Uri("Cursor/SelectMove.cur", UriKind.Relative)).Stream);
        public static System.Windows.Input.Cursor SelectArrowCursor = new Cursor(Application.GetResourceStream(new Uri("Cursor/SelectArrow.cur", UriKind.Relative)).Stream);
        public static System.Windows.Input.Cursor RotationCursor = new Cursor(Application.GetResourceStream(new Uri("Cursor/Rotation.cur", UriKind.Relative)).Stream);
        public static System.Windows.Input.Cursor HandPickCursor = new Cursor(Application.GetResourceStream(new Uri("Cursor/HandPick.cur", UriKind.Relative)).Stream);



        protected override async void OnStartup(StartupEventArgs e)
        {
            Self = this;
            try
            {
                // The log is emptied only if it already exists; a failure here is passed to
                // ErrorHandler instead of stopping startup.
                if (File.Exists(ErrorHandler.LogFileName)) File.WriteAllText(ErrorHandler.LogFileName, "", Encoding.Unicode);
            }
            catch (Exception ex)
            {
               ErrorHandler.Handle(ex, false);
            }

            

            //---Set Current Path
            CurrentDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\";

            // Settings must load before themes are refreshed and before SeenIntroStep is read
            // below.
            Source.Settings.Load(); // Loading Settings
            AppTheme.RefreshTheme(); // Intialize & Load Themes

            // Only the first launch argument is kept; with no arguments this stays null.
            OpenFileArg = e?.Args?.FirstOrDefault();
            // Until the intro step has been seen, the language comes from the current culture.
            if (!Source.Settings.SeenIntroStep) SetLanguageDictionary(); //Set Default language

            // fix textbox select all only with explicit focus input & text copy paste selected text
            // Select the text in a TextBox when it receives focus.
            EventManager.RegisterClassHandler(typeof(System.Windows.Controls.TextBox),
                    System.Windows.Controls.TextBox.GotKeyboardFocusEvent, new System.Windows.RoutedEventHandler(SelectAllText));
            // Double click also selects all, replacing the default word selection.
            EventManager.RegisterClassHandler(typeof(System.Windows.Controls.TextBox),
                    System.Windows.Controls.TextBox.MouseDoubleClickEvent, new System.Windows.RoutedEventHandler(SelectAllText));
            // Ignore bubbling PreviewMouseLeftButtonDown event and selectively restore it to only initiate focus change (as tunneling PreviewMouseLeftButtonDown) and not initial caret positioning
            EventManager.RegisterClassHandler(typeof(System.Windows.Controls.TextBox), System.Windows.Controls.TextBox.PreviewMouseLeftButtonDownEvent,
                new System.Windows.Input.MouseButtonEventHandler(SelectivelyIgnoreMouseButton));
        }
        /// <summary>
        /// Clicking an unfocused TextBox would place the caret and undo the select-all from focus,
        /// so the first click only moves focus and is swallowed.
        /// </summary>
        private void SelectivelyIgnoreMouseButton(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Find the TextBox
            try
            {
                // The click may start on a visual inside the template, so walk up the visual tree
                // to the owning TextBox.
                DependencyObject parent = e.OriginalSource as UIElement;
                while (parent != null && !(parent is System.Windows.Controls.TextBox))
                    parent = VisualTreeHelper.GetParent(parent);

                if (parent != null)
                {
                    var textBox = (System.Windows.Controls.TextBox)parent;
                    // Once focused, clicks pass through so the caret and mouse selection work
                    // normally.
                    if (!textBox.IsKeyboardFocusWithin)
                    {
                        // If the text box is not yet focused, give it the focus and
                        // stop further processing of this click event.
                        textBox.Focus();
                        e.Handled = true;
                    }
                }
            }
            catch { }
        }
        private void SelectAllText(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                var textBox = e.OriginalSource as System.Windows.Controls.TextBox;
                if (textBox != null) textBox.SelectAll();
            }
            catch { }
        }
        
       
        private void Application_SessionEnding(object sender, System.Windows.SessionEndingCancelEventArgs e)
        {
            // Assumes MainWin is set by the time the session ends; if it is still null this call
            // throws.
            MainWin.Exit(e, null);
        }
        public static void SetForceLanguageDictionary(string LanguageKey)
        {
            CurrentLanDic = new ResourceDictionary();
            switch (LanguageKey)
            {
                case "en-US":
                    LanguageName = "EN";
                    LangDir.LanguageFlowDirection = FlowDirection.LeftToRight;
                    CurrentLanDic.Source = new Uri("Language\\en-US.xaml", UriKind.Relative);
                    break;
                case "fa-IR":
                    LanguageName = "FA";
                    LangDir.LanguageFlowDirection = FlowDirection.RightToLeft;
                    CurrentLanDic.Source = new Uri("Language\\fa-IR.xaml", UriKind.Relative);
                    break;
                default:
                    LanguageName = "EN";
                    // Any unknown key, including a culture name like "de-DE", falls back to
                    // English, and CurrentLanguageKey records "en-US" rather than the requested
                    // key.
                    LanguageKey = "en-US";
                    LangDir.LanguageFlowDirection = FlowDirection.LeftToRight;
                    CurrentLanDic.Source = new Uri("Language\\en-US.xaml", UriKind.Relative);
                    break;
            }
            CurrentLanguageKey = LanguageKey;
            // Each call adds another dictionary without removing the previous one; lookups take
            // the last merged dictionary, so the newest language wins.
            Self.Resources.MergedDictionaries.Add(CurrentLanDic);
        }
        /// <summary>
        /// if LanguageKey is null try to find language by current windows language culture
        /// </summary>
        public static void SetLanguageDictionary(string LanguageKey = null)
        {
            // When called with null, this compares null to CurrentLanguageKey, which starts as
            // "en-US", so the culture lookup still runs on a first null call.
            if(LanguageKey != CurrentLanguageKey)
            {
                if (LanguageKey == null) LanguageKey = Thread.CurrentThread.CurrentCulture.ToString();
                SetForceLanguageDictionary(LanguageKey);
                // Stores the key as passed or taken from the culture, not the "en-US" fallback
                // that SetForceLanguageDictionary substitutes for unknown keys, so settings can
                // hold a key that displays English.
                ZalmeTor.Source.Settings.CurrentLanguage = LanguageKey;
            }           
        }
    }
}
