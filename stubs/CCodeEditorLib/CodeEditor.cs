// Stand-in of the outside code-editor library CCodeEditorLib: a plain WPF TextBox with undo/redo, a
// find/replace pane, line comments, brace indenting, an error bar and a completion list fed by keyword
// lists and by the host. It colours no text in the editor itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using CCodeEditorLib.Source;

namespace CCodeEditorLib
{
    public class CodeEditor : UserControl
    {
        public enum EditorCodeType
        {
            TEXT,
            CS,
            XML
        }

        public delegate void XMLChangedHandler(object sender, string xml);
        public delegate void RequestToReplaceTextHandler(CodeEditor editor);
        public delegate void UpdateSubSuggestionListHandler(List<string> part);

        /// <summary>
        /// Raised by "Replace all" in the find pane of any editor. The handler confirms and calls
        /// TextReplace; with no handler the editor replaces at once.
        /// </summary>
        public static event RequestToReplaceTextHandler RequestToReplaceText;
        /// <summary>
        /// XML mode only: raised with the whole text after each change, and once for each Text assignment.
        /// </summary>
        public event XMLChangedHandler XmlChanged;
        /// <summary>
        /// Raised while a dotted expression is typed, with its words before the last '.' (argument
        /// lists left out). The handler answers at once by setting SubSuggestions.
        /// </summary>
        public event UpdateSubSuggestionListHandler UpdateSubSuggestionList;
        public event TextChangedEventHandler TextChanged;

        private static readonly string[] LanguageKeywords = { "public", "var", "new", "if", "else", "for", "foreach", "in", "while", "return", "true", "false", "null" };
        private static readonly Brush KeywordBrush = Brushes.CornflowerBlue;
        private static readonly Brush ClassBrush = Brushes.MediumAquamarine;
        private static readonly Brush EnumBrush = Brushes.Khaki;
        private static readonly Brush VariableBrush = Brushes.LightSkyBlue;
        private static readonly Brush AttributeBrush = Brushes.LightSkyBlue;

        private readonly TextBox textBox = new TextBox();
        private readonly StackPanel findPane = new StackPanel();
        private readonly TextBox findBox = new TextBox();
        private readonly TextBox replaceBox = new TextBox();
        private readonly TextBlock errorBar = new TextBlock();
        private readonly ListBox suggestionList = new ListBox();
        private readonly Popup suggestionPopup = new Popup();
        private readonly SortedSet<string> classKeywords = new SortedSet<string>();
        private readonly SortedSet<string> enumKeywords = new SortedSet<string>();
        private readonly SortedSet<string> variableKeywords = new SortedSet<string>();
        private readonly SortedSet<string> localVariableKeywords = new SortedSet<string>();
        private KeywordClass xmlRoot;
        private KeywordClass xmlClassWithChild;
        private List<KeywordClass> xmlClasses = new List<KeywordClass>();
        private string error;
        private int errorLine = -1;
        /// <summary>
        /// Set while Text is assigned, which raises its one XmlChanged itself.
        /// </summary>
        private bool settingText;
        /// <summary>
        /// The text last passed to XmlChanged, which is the text the host parses.
        /// </summary>
        private string lastXml;
        /// <summary>
        /// Start of the word that the open completion list completes.
        /// </summary>
        private int wordStart;

        public EditorCodeType CodeType { get; set; }

        /// <summary>
        /// The members the host offers for the dotted expression passed in UpdateSubSuggestionList.
        /// </summary>
        public List<Keyword> SubSuggestions { get; set; }

        public CodeEditor()
        {
            textBox.AcceptsReturn = true;
            textBox.AcceptsTab = true;
            textBox.FontFamily = new FontFamily("Consolas");
            textBox.Background = new SolidColorBrush(Color.FromRgb(30, 30, 30));
            textBox.Foreground = Brushes.Gainsboro;
            textBox.CaretBrush = Brushes.White;
            textBox.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            textBox.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            textBox.IsInactiveSelectionHighlightEnabled = true;
            // The host's context menu is set on this control; the TextBox shows it instead of its own.
            textBox.SetBinding(ContextMenuProperty, new Binding("ContextMenu") { Source = this });
            textBox.TextChanged += TextBox_TextChanged;
            textBox.PreviewKeyDown += TextBox_PreviewKeyDown;
            textBox.PreviewMouseDown += (s, e) => suggestionPopup.IsOpen = false;
            textBox.LostKeyboardFocus += (s, e) => suggestionPopup.IsOpen = false;
            // Typed text only: programmatic changes never open the completion list.
            textBox.AddHandler(TextCompositionManager.TextInputEvent, new TextCompositionEventHandler((s, e) => ShowSuggestions(false)), true);

            Button next = new Button { Content = "Find next", Margin = new Thickness(4, 0, 0, 0) };
            Button replaceAll = new Button { Content = "Replace all", Margin = new Thickness(4, 0, 0, 0) };
            Button close = new Button { Content = "X", Margin = new Thickness(4, 0, 0, 0) };
            next.Click += (s, e) => FindNext();
            replaceAll.Click += (s, e) =>
            {
                if (RequestToReplaceText != null)
                    RequestToReplaceText(this);
                else
                    TextReplace();
            };
            close.Click += (s, e) => CloseFindPane();
            findBox.Width = replaceBox.Width = 160;
            findBox.KeyDown += (s, e) =>
            {
                if (e.Key == Key.Enter)
                    FindNext();
                else if (e.Key == Key.Escape)
                    CloseFindPane();
            };
            findPane.Orientation = Orientation.Horizontal;
            findPane.Margin = new Thickness(2);
            findPane.Visibility = Visibility.Collapsed;
            findPane.Children.Add(new TextBlock { Text = "Find ", VerticalAlignment = VerticalAlignment.Center });
            findPane.Children.Add(findBox);
            findPane.Children.Add(new TextBlock { Text = " Replace ", VerticalAlignment = VerticalAlignment.Center });
            findPane.Children.Add(replaceBox);
            findPane.Children.Add(next);
            findPane.Children.Add(replaceAll);
            findPane.Children.Add(close);

            errorBar.Background = Brushes.DarkRed;
            errorBar.Foreground = Brushes.White;
            errorBar.Padding = new Thickness(4, 2, 4, 2);
            errorBar.TextWrapping = TextWrapping.Wrap;
            errorBar.Visibility = Visibility.Collapsed;
            errorBar.Cursor = Cursors.Hand;
            errorBar.MouseLeftButtonUp += (s, e) => GoToLine(errorLine);

            suggestionList.Background = new SolidColorBrush(Color.FromRgb(37, 37, 38));
            suggestionList.Foreground = Brushes.WhiteSmoke;
            suggestionList.MinWidth = 160;
            suggestionList.MaxHeight = 200;
            suggestionList.Focusable = false;
            suggestionList.PreviewMouseLeftButtonDown += (s, e) =>
            {
                ListBoxItem item = ItemsControl.ContainerFromElement(suggestionList, e.OriginalSource as DependencyObject) as ListBoxItem;
                if (item != null)
                    AcceptSuggestion(item);
                e.Handled = true;
            };
            suggestionPopup.Child = suggestionList;
            suggestionPopup.PlacementTarget = textBox;
            suggestionPopup.Placement = PlacementMode.Bottom;

            DockPanel panel = new DockPanel();
            DockPanel.SetDock(findPane, Dock.Top);
            DockPanel.SetDock(errorBar, Dock.Bottom);
            panel.Children.Add(findPane);
            panel.Children.Add(errorBar);
            panel.Children.Add(textBox);
            Content = panel;
        }

        /// <summary>
        /// The whole document. Assigning it raises TextChanged (when it differs) and, in XML mode,
        /// exactly one XmlChanged, even when the text is the same.
        /// </summary>
        public string Text
        {
            get
            {
                return textBox.Text;
            }
            set
            {
                suggestionPopup.IsOpen = false;
                settingText = true;
                textBox.Text = value;
                settingText = false;
                if (CodeType == EditorCodeType.XML)
                    RaiseXmlChanged();
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return textBox.IsReadOnly;
            }
            set
            {
                textBox.IsReadOnly = value;
            }
        }

        /// <summary>
        /// Shows the message in the error bar under the text, or hides the bar for null. A "line N"
        /// in the message makes a click on the bar select that line.
        /// </summary>
        public string Error
        {
            get
            {
                return error;
            }
            set
            {
                error = value;
                errorBar.Text = value;
                errorBar.Visibility = string.IsNullOrEmpty(value) ? Visibility.Collapsed : Visibility.Visible;
                Match match = value == null ? Match.Empty : Regex.Match(value, @"\bline (\d+)", RegexOptions.IgnoreCase);
                errorLine = match.Success ? int.Parse(match.Groups[1].Value) - 1 : -1;
            }
        }

        /// <summary>
        /// Re-indents code by its braces, four spaces a level. XML text is left as it is.
        /// </summary>
        public void Format()
        {
            if (CodeType == EditorCodeType.XML)
                return;
            string[] lines = textBox.Text.Replace("\r\n", "\n").Split('\n');
            int depth = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                int level = line.StartsWith("}") ? depth - 1 : depth;
                lines[i] = line.Length == 0 ? "" : new string(' ', 4 * Math.Max(level, 0)) + line;
                depth = Math.Max(depth + BraceBalance(line), 0);
            }
            string text = string.Join(Environment.NewLine, lines);
            if (text != textBox.Text)
                ReplaceRange(0, textBox.Text.Length, text);
        }

        /// <summary>
        /// Empties the editor: text, undo history and error. Raises no change event, because
        /// emptying is not an edit for the host to save or parse.
        /// </summary>
        public void Reset()
        {
            suggestionPopup.IsOpen = false;
            textBox.TextChanged -= TextBox_TextChanged;
            textBox.Text = "";
            textBox.TextChanged += TextBox_TextChanged;
            ClearUndoRedo();
            Error = null;
            SubSuggestions = null;
            lastXml = null;
        }

        public void ClearUndoRedo()
        {
            // Switching undo off drops the TextBox's undo and redo stacks.
            textBox.IsUndoEnabled = false;
            textBox.IsUndoEnabled = true;
        }

        public void Undo()
        {
            textBox.Undo();
        }

        public void Redo()
        {
            textBox.Redo();
        }

        public void Open(string path)
        {
            Text = File.ReadAllText(path);
        }

        public void Save(string path)
        {
            File.WriteAllText(path, Text);
        }

        /// <summary>
        /// Shows the find/replace pane, with a one-line selection as the text to find.
        /// </summary>
        public void DisplayFindPane()
        {
            findPane.Visibility = Visibility.Visible;
            if (textBox.SelectionLength > 0 && !textBox.SelectedText.Contains("\n"))
                findBox.Text = textBox.SelectedText;
            findBox.Focus();
            findBox.SelectAll();
        }

        /// <summary>
        /// Replaces every match of the find pane's text (case-sensitive) with its replace text, as
        /// one undo step, and returns the number of matches.
        /// </summary>
        public int TextReplace()
        {
            string find = findBox.Text;
            if (find.Length == 0)
                return 0;
            string text = textBox.Text;
            int count = 0;
            for (int at = text.IndexOf(find, StringComparison.Ordinal); at >= 0; at = text.IndexOf(find, at + find.Length, StringComparison.Ordinal))
                count++;
            if (count > 0)
                ReplaceRange(0, text.Length, text.Replace(find, replaceBox.Text));
            return count;
        }

        /// <summary>
        /// Puts "//" before the first non-blank character of each selected line; blank lines are skipped.
        /// </summary>
        public void Comment()
        {
            EditSelectedLines(line => line.Trim().Length == 0 ? line : line.Insert(Indent(line), "//"));
        }

        /// <summary>
        /// Removes the "//" that starts a selected line (after its indent).
        /// </summary>
        public void Uncomment()
        {
            EditSelectedLines(line => string.CompareOrdinal(line, Indent(line), "//", 0, 2) == 0 ? line.Remove(Indent(line), 2) : line);
        }

        public void UpdateFirstLine(string line)
        {
            string text = textBox.Text;
            int end = text.IndexOf('\n');
            if (end < 0)
                end = text.Length;
            else if (end > 0 && text[end - 1] == '\r')
                end--;
            ReplaceRange(0, end, line);
        }

        public void AddCSharpClassKeyword(string name)
        {
            classKeywords.Add(name);
        }

        public void AddCSharpEnumKeyword(string name)
        {
            enumKeywords.Add(name);
        }

        public void AddCSharpVariableKeyword(string name)
        {
            variableKeywords.Add(name);
        }

        public void ClearVariableKeywords()
        {
            variableKeywords.Clear();
        }

        public void AddCSharpLocalVariableKeyword(string name)
        {
            localVariableKeywords.Add(name);
        }

        public void ClearLocalVariableKeywords()
        {
            localVariableKeywords.Clear();
        }

        /// <summary>
        /// One attribute keyword per name, inserted as Name="" with the caret between the quotes.
        /// </summary>
        public List<Keyword> GetXmlAttrib(List<string> names)
        {
            return names.Select(name => new Keyword(AttributeBrush, name, KeywordType.Property, name + "=\"\"", true, 1)).ToList();
        }

        public void SetXmlRoot(KeywordClass root)
        {
            xmlRoot = root;
        }

        public void SetXmlClasses(List<KeywordClass> classes)
        {
            xmlClasses = classes;
        }

        public void SetXmlClassWithChild(KeywordClass cls)
        {
            xmlClassWithChild = cls;
        }

        /// <summary>
        /// names has one entry per control element of the text last passed to XmlChanged, in the
        /// order the host visits them: every element except a Screen, descending only into Screen and
        /// ViewBox. A non-null entry is the name the host gave a control created for an element
        /// without one; it is written into that element as Name="...", so the next parse finds the
        /// control instead of creating another. This writing raises no XmlChanged.
        /// </summary>
        public void SetTagNames(List<string> names)
        {
            string text = textBox.Text;
            if (text != lastXml)
                return;
            List<int> lineStarts = new List<int> { 0 };
            for (int i = 0; i < text.Length; i++)
                if (text[i] == '\n')
                    lineStarts.Add(i + 1);
            List<KeyValuePair<int, string>> inserts = new List<KeyValuePair<int, string>>();
            List<string> path = new List<string>();
            List<bool> visited = new List<bool>();
            int n = 0;
            using (XmlTextReader reader = new XmlTextReader(new StringReader(text)))
            {
                reader.DtdProcessing = DtdProcessing.Ignore;
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element)
                        continue;
                    int depth = reader.Depth;
                    path.RemoveRange(depth, path.Count - depth);
                    visited.RemoveRange(depth, visited.Count - depth);
                    bool isVisited = depth == 0 || (visited[depth - 1] && (path[depth - 1] == "Screen" || path[depth - 1] == "ViewBox"));
                    path.Add(reader.Name);
                    visited.Add(isVisited);
                    if (!isVisited || reader.Name == "Screen")
                        continue;
                    if (n < names.Count && names[n] != null)
                    {
                        // LinePosition is where the element name starts; the attribute goes after it.
                        int at = lineStarts[reader.LineNumber - 1] + reader.LinePosition - 1 + reader.Name.Length;
                        inserts.Add(new KeyValuePair<int, string>(at, " Name=\"" + names[n] + "\""));
                    }
                    n++;
                }
            }
            if (inserts.Count == 0)
                return;
            int caret = textBox.CaretIndex;
            for (int i = inserts.Count - 1; i >= 0; i--)
            {
                text = text.Insert(inserts[i].Key, inserts[i].Value);
                if (inserts[i].Key < caret)
                    caret += inserts[i].Value.Length;
            }
            settingText = true;
            ReplaceRange(0, textBox.Text.Length, text);
            settingText = false;
            textBox.CaretIndex = caret;
            lastXml = text;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChanged?.Invoke(this, e);
            if (CodeType == EditorCodeType.XML && !settingText)
                RaiseXmlChanged();
        }

        private void RaiseXmlChanged()
        {
            lastXml = textBox.Text;
            XmlChanged?.Invoke(this, lastXml);
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (suggestionPopup.IsOpen)
            {
                if (e.Key == Key.Down || e.Key == Key.Up)
                {
                    int i = suggestionList.SelectedIndex + (e.Key == Key.Down ? 1 : -1);
                    suggestionList.SelectedIndex = Math.Max(0, Math.Min(i, suggestionList.Items.Count - 1));
                    suggestionList.ScrollIntoView(suggestionList.SelectedItem);
                    e.Handled = true;
                    return;
                }
                if (e.Key == Key.Enter || e.Key == Key.Tab)
                {
                    AcceptSuggestion((ListBoxItem)suggestionList.SelectedItem);
                    e.Handled = true;
                    return;
                }
                // Any other key closes the list; a typed character opens it again, filtered.
                suggestionPopup.IsOpen = false;
                if (e.Key == Key.Escape)
                {
                    e.Handled = true;
                    return;
                }
            }
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.Space)
            {
                ShowSuggestions(true);
                e.Handled = true;
            }
            else if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.F)
            {
                DisplayFindPane();
                e.Handled = true;
            }
            else if (e.Key == Key.F3)
            {
                FindNext();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Opens the completion list for the word before the caret. Typing opens it once a word has
        /// begun or right after '.' or '&lt;'; Ctrl+Space (always) opens it for an empty word too.
        /// </summary>
        private void ShowSuggestions(bool always)
        {
            suggestionPopup.IsOpen = false;
            string text = textBox.Text;
            int caret = textBox.CaretIndex;
            wordStart = caret;
            while (wordStart > 0 && TextUtils.IsWordChar(text[wordStart - 1]))
                wordStart--;
            string word = text.Substring(wordStart, caret - wordStart);
            if (!always && word.Length == 0 && (caret == 0 || (text[caret - 1] != '.' && text[caret - 1] != '<')))
                return;
            List<Keyword> list = CodeType == EditorCodeType.XML ? XmlSuggestions(text) : CodeSuggestions(text);
            if (list == null)
                return;
            suggestionList.Items.Clear();
            foreach (Keyword keyword in list.Where(k => k.Text != null && k.Text != word && k.Text.StartsWith(word, StringComparison.OrdinalIgnoreCase)))
                suggestionList.Items.Add(new ListBoxItem { Content = keyword.Text, Foreground = keyword.Color as Brush ?? Brushes.WhiteSmoke, Tag = keyword });
            if (suggestionList.Items.Count == 0)
                return;
            suggestionList.SelectedIndex = 0;
            suggestionPopup.PlacementRectangle = textBox.GetRectFromCharacterIndex(caret);
            suggestionPopup.IsOpen = true;
        }

        /// <summary>
        /// After a dotted expression, the members the host gives through UpdateSubSuggestionList;
        /// otherwise the language keywords and the class, enum, variable and local variable names.
        /// </summary>
        private List<Keyword> CodeSuggestions(string text)
        {
            List<string> part = DottedWords(text, wordStart);
            if (part != null)
            {
                SubSuggestions = null;
                UpdateSubSuggestionList?.Invoke(part);
                return SubSuggestions;
            }
            return Words(LanguageKeywords, KeywordBrush, KeywordType.Other)
                .Concat(Words(classKeywords, ClassBrush, KeywordType.Class))
                .Concat(Words(enumKeywords, EnumBrush, KeywordType.Enum))
                .Concat(Words(variableKeywords, VariableBrush, KeywordType.Variable))
                .Concat(Words(localVariableKeywords, VariableBrush, KeywordType.LocalVariable))
                .ToList();
        }

        private static IEnumerable<Keyword> Words(IEnumerable<string> names, Brush color, KeywordType type)
        {
            return names.Select(name => new Keyword(color, name, type, name, true, 0));
        }

        /// <summary>
        /// For "Player.Move(1, 2).Po" with the word starting at "Po", returns ["Player", "Move"]: the
        /// words of the dotted expression before the word, without argument lists. Null when no '.'
        /// comes right before the word.
        /// </summary>
        private static List<string> DottedWords(string text, int end)
        {
            List<string> part = new List<string>();
            while (end > 0 && text[end - 1] == '.')
            {
                int i = end - 1;
                if (i > 0 && text[i - 1] == ')')
                {
                    int depth = 0;
                    do
                    {
                        i--;
                        if (text[i] == ')')
                            depth++;
                        else if (text[i] == '(')
                            depth--;
                    }
                    while (i > 0 && depth > 0);
                }
                int start = i;
                while (start > 0 && TextUtils.IsWordChar(text[start - 1]))
                    start--;
                part.Insert(0, text.Substring(start, i - start));
                end = start;
            }
            return part.Count > 0 ? part : null;
        }

        /// <summary>
        /// Inside a tag: right after '&lt;' or '&lt;/' the element names, after the element name its
        /// own and inherited attributes. Null elsewhere and inside attribute values.
        /// </summary>
        private List<Keyword> XmlSuggestions(string text)
        {
            string before = text.Substring(0, wordStart);
            int open = before.LastIndexOf('<');
            if (open < 0 || before.LastIndexOf('>') > open)
                return null;
            string tag = before.Substring(open + 1);
            IEnumerable<KeywordClass> classes = new[] { xmlRoot, xmlClassWithChild }.Concat(xmlClasses).Where(c => c != null);
            if (tag.Length == 0 || tag == "/")
                return classes.Select(c => new Keyword(ClassBrush, c.Name, KeywordType.Class, c.Name, true, 0)).ToList();
            if (tag.Count(c => c == '"') % 2 == 1)
                return null;
            string name = tag.Split(new[] { ' ', '\t', '\r', '\n' }, 2)[0];
            KeywordClass cls = classes.FirstOrDefault(c => c.Name == name);
            if (cls == null)
                return null;
            return cls.Attributes.Concat(cls.InheritedAttributes ?? new List<Keyword>()).ToList();
        }

        private void AcceptSuggestion(ListBoxItem item)
        {
            suggestionPopup.IsOpen = false;
            Keyword keyword = (Keyword)item.Tag;
            string insert = keyword.InsertText ?? keyword.Text;
            int caret = textBox.CaretIndex;
            int start = keyword.ReplaceWord ? wordStart : caret;
            textBox.Select(start, caret - start);
            textBox.SelectedText = insert;
            textBox.CaretIndex = start + insert.Length - keyword.CaretBack;
        }

        /// <summary>
        /// Selects the next match of the find text after the selection, starting again at the top
        /// after the last one.
        /// </summary>
        private void FindNext()
        {
            string find = findBox.Text;
            if (find.Length == 0)
                return;
            string text = textBox.Text;
            int at = text.IndexOf(find, textBox.SelectionStart + textBox.SelectionLength, StringComparison.Ordinal);
            if (at < 0)
                at = text.IndexOf(find, StringComparison.Ordinal);
            if (at < 0)
                return;
            textBox.Select(at, find.Length);
            textBox.ScrollToLine(textBox.GetLineIndexFromCharacterIndex(at));
        }

        private void CloseFindPane()
        {
            findPane.Visibility = Visibility.Collapsed;
            textBox.Focus();
        }

        private void GoToLine(int line)
        {
            if (line < 0 || line >= textBox.LineCount)
                return;
            textBox.Focus();
            textBox.Select(textBox.GetCharacterIndexFromLineIndex(line), textBox.GetLineLength(line));
            textBox.ScrollToLine(line);
        }

        /// <summary>
        /// Replaces a range through the selection, so the change is one step of the undo history.
        /// The caret keeps its place in the text around the range.
        /// </summary>
        private void ReplaceRange(int start, int length, string text)
        {
            int caret = textBox.CaretIndex;
            textBox.Select(start, length);
            textBox.SelectedText = text;
            textBox.CaretIndex = caret < start ? caret : caret >= start + length ? caret + text.Length - length : Math.Min(caret, start + text.Length);
        }

        /// <summary>
        /// Replaces the whole lines the selection touches, each passed through edit, and selects them.
        /// </summary>
        private void EditSelectedLines(Func<string, string> edit)
        {
            string text = textBox.Text;
            int start = textBox.SelectionStart;
            int end = start + textBox.SelectionLength;
            // A selection that ends at the start of a line leaves that line out.
            if (end > start && text[end - 1] == '\n')
                end--;
            start = start == 0 ? 0 : text.LastIndexOf('\n', start - 1) + 1;
            int stop = text.IndexOf('\n', end);
            if (stop < 0)
                stop = text.Length;
            string block = string.Join("\n", text.Substring(start, stop - start).Split('\n').Select(edit));
            ReplaceRange(start, stop - start, block);
            textBox.Select(start, block.Length);
        }

        private static int Indent(string line)
        {
            int i = 0;
            while (i < line.Length && (line[i] == ' ' || line[i] == '\t'))
                i++;
            return i;
        }

        /// <summary>
        /// Opening minus closing braces of a line, outside strings and before a "//" comment.
        /// </summary>
        private static int BraceBalance(string line)
        {
            int balance = 0;
            bool inString = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (c == '"')
                    inString = !inString;
                else if (!inString && c == '/' && i + 1 < line.Length && line[i + 1] == '/')
                    break;
                else if (!inString && c == '{')
                    balance++;
                else if (!inString && c == '}')
                    balance--;
            }
            return balance;
        }
    }
}
