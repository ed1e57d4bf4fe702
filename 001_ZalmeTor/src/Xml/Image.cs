/*
 * Describes an image element through optional settings and marks itself as ControlType.Image on
 * construction; unset values remain null.
 */
using System.Windows.Media;
using ZalmeTor.Source;

namespace ZalmeTor.Xml
{
    public class Image : Control
    {
        public bool? Fit { get; set; }
        public string Blend { get; set; }
        public string BlendFunc { get; set; }
        public Color? Color { get; set; }
        public string Shader { get; set; }
        public string Texture { get; set; }
        public Image()
        {
            BaseType = ControlType.Image;
        }
    }
}
