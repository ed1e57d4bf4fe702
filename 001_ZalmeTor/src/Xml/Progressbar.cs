/*
 * Describes a progress bar as back and fore layers, each with its own blend, color and image name,
 * plus optional Percent and Padding, and marks itself ControlType.ProgressBar.
 */
using System.Windows.Media;
using ZalmeTor.Source;

namespace ZalmeTor.Xml
{
    public class Progressbar : Control
    {
        public float? Percent { get; set; }
        public float? Padding { get; set; }
        public string BackBlend { get; set; }
        public string ForeBlend { get; set; }
        public Color? BackColor { get; set; }
        public Color? ForeColor { get; set; }
        public string Background { get; set; }
        public string Foreground { get; set; }
        public string Shader { get; set; }
        public Progressbar()
        {
            BaseType = ControlType.ProgressBar;
        }
    }
}
