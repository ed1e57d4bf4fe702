// Stand-in of the outside code-editor library CCodeEditorLib: the completion entries and XML element
// classes. Touches no WPF type (the colour is kept as object), so the parser's assembly loads under Mono.
using System.Collections.Generic;

namespace CCodeEditorLib.Source
{
    public enum KeywordType
    {
        Other,
        Property,
        Class,
        Enum,
        Variable,
        LocalVariable
    }

    /// <summary>
    /// One completion entry: Text is shown in the list and InsertText is written into the code.
    /// </summary>
    public class Keyword
    {
        /// <summary>
        /// The Brush the entry is shown with in the completion list.
        /// </summary>
        public object Color { get; private set; }
        public string Text { get; private set; }
        public KeywordType Type { get; private set; }
        public string InsertText { get; private set; }
        /// <summary>
        /// True: InsertText replaces the part of the word already typed. False: it is written after it.
        /// </summary>
        public bool ReplaceWord { get; private set; }
        /// <summary>
        /// How many characters the caret steps back from the end of InsertText, e.g. 1 to land
        /// between the quotes of Name="".
        /// </summary>
        public int CaretBack { get; private set; }

        public Keyword(object color, string text, KeywordType type, string insertText, bool replaceWord, int caretBack)
        {
            Color = color;
            Text = text;
            Type = type;
            InsertText = insertText;
            ReplaceWord = replaceWord;
            CaretBack = caretBack;
        }
    }

    /// <summary>
    /// An XML element the editor completes: its own attributes plus the inherited ones (or null).
    /// </summary>
    public class KeywordClass
    {
        public string Name { get; private set; }
        public List<Keyword> Attributes { get; private set; }
        public List<Keyword> InheritedAttributes { get; private set; }

        public KeywordClass(string name, List<Keyword> attributes, List<Keyword> inheritedAttributes)
        {
            Name = name;
            Attributes = attributes;
            InheritedAttributes = inheritedAttributes;
        }
    }
}
