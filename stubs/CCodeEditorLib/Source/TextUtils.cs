// Stand-in of the outside code-editor library CCodeEditorLib: the string helpers that the editor and
// the script parser share. Touches no WPF type, so it also runs where WPF does not load.
using System.Text;

namespace CCodeEditorLib.Source
{
    public static class TextUtils
    {
        /// <summary>
        /// Returns the text inside the first outermost pair of parentheses: "Vector(1,2,3)" gives
        /// "1,2,3", "f(a,g(b))" gives "a,g(b)" and "Run()" gives "". index is set to the position of
        /// the closing parenthesis. Without a complete pair it returns null and leaves index alone.
        /// </summary>
        public static string GetStringBetweenParanteses(string text, ref int index)
        {
            int open = text.IndexOf('(');
            if (open < 0)
                return null;
            int depth = 0;
            for (int i = open; i < text.Length; i++)
            {
                if (text[i] == '(')
                    depth++;
                else if (text[i] == ')' && --depth == 0)
                {
                    index = i;
                    return text.Substring(open + 1, i - open - 1);
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces every whole-word occurrence of oldName with newName. A match may not touch a
        /// letter, digit or '_' on either side, so renaming "Box" leaves "Box2" and "MyBox" alone.
        /// Text inside double-quoted strings is not changed.
        /// </summary>
        public static void RenameVariableInString(ref string text, string oldName, string newName)
        {
            if (string.IsNullOrEmpty(oldName))
                return;
            StringBuilder sb = new StringBuilder(text.Length);
            bool inString = false;
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (c == '"' && (i == 0 || text[i - 1] != '\\'))
                    inString = !inString;
                else if (!inString && string.CompareOrdinal(text, i, oldName, 0, oldName.Length) == 0
                    && (i == 0 || !IsWordChar(text[i - 1]))
                    && (i + oldName.Length == text.Length || !IsWordChar(text[i + oldName.Length])))
                {
                    sb.Append(newName);
                    i += oldName.Length;
                    continue;
                }
                sb.Append(c);
                i++;
            }
            text = sb.ToString();
        }

        /// <summary>
        /// True for the characters an identifier is made of: letters, digits and '_'.
        /// </summary>
        internal static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }
    }
}
