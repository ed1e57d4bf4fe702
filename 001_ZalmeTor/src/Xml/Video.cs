/*
 * Describes a video element through a file plus playback settings (autoplay, loop, volume, speed)
 * and drawing settings such as fit, blend, color and texture, all null until set. Its BaseType
 * becomes ControlType.VideoCtrl.
 */
using System.Windows.Media;
using ZalmeTor.Source;

namespace ZalmeTor.Xml
{
    public class Video : Control
    {
        public bool? Fit { get; set; }
        public bool? AutoPlay { get; set; }
        public bool? Loop { get; set; }
        public float? Volume { get; set; }
        public float? Speed { get; set; }
        public string Blend { get; set; }
        public Color? Color { get; set; }
        public string File { get; set; }
        public string Texture { get; set; }
        public Video()
        {
            BaseType = ControlType.VideoCtrl;
        }
    }
}
