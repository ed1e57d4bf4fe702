namespace ZalmeTor.Source
{
    /// <summary>
    /// Size of a monitor in pixels.
    /// </summary>
    public class WindowsScreen
    {
        public int Width { get; set; }
        public int Height { get; set; }

        public WindowsScreen(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }
}
