using System.Windows.Media;

namespace ZalmeTor.Source
{
    /// <summary>
    /// The editor's dark theme: the grey brushes code sets on panels and buttons at run time.
    /// </summary>
    public static class AppTheme
    {
        /// <summary>
        /// Builds the theme brushes and publishes them in Utils.ColorDictionary. Gray3 is an
        /// active tab, Gray6 an inactive one and Gray8 a selected button or a name box.
        /// </summary>
        public static void RefreshTheme()
        {
            Utils.ColorDictionary.Clear();
            Utils.ColorDictionary["Gray3"] = Frozen(0x2D, 0x2D, 0x30);
            Utils.ColorDictionary["Gray6"] = Frozen(0x3F, 0x3F, 0x46);
            Utils.ColorDictionary["Gray8"] = Frozen(0x55, 0x55, 0x5A);
        }

        private static SolidColorBrush Frozen(byte r, byte g, byte b)
        {
            SolidColorBrush brush = new SolidColorBrush(Color.FromRgb(r, g, b));
            brush.Freeze();
            return brush;
        }
    }
}
