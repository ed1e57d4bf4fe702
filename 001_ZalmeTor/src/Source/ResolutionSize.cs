/*
 * Describes one selectable screen resolution with its size, label and preview image, and classes
 * it as desktop or mobile from its proportions.
 */
namespace ZalmeTor.Source
{
    public class ResolutionSize
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public string ImageSource { get; set; }
        public bool IsEnabled { get; set; }
        public ResolutionType Type { get; set; }
        /// <summary>
        /// One shared static instance, so changing its properties changes them for every user of
        /// it.
        /// </summary>
        public static ResolutionSize MobileScrHorizontalResolution = new ResolutionSize(15, "Mini", "450 x 700", 450, 700, "..\\Image\\AndroidResolution.png");
        /// <summary>
        /// Type is not derived here and keeps the enum's default value.
        /// </summary>
        public ResolutionSize() { }
        public ResolutionSize(int id, string name, string desc, float width, float height, string source, bool enable = true)
        {
            ID = id;
            Name = name;
            Width = width;
            Height = height;
            Description = desc;
            ImageSource = source;
            IsEnabled = enable;
            // Landscape or square sizes count as Desktop and taller ones as Mobile: 450 x 700
            // gives Mobile, 700 x 700 gives Desktop.
            Type = width >= height ? ResolutionType.Desktop : ResolutionType.Mobile;
        }
    }
}
