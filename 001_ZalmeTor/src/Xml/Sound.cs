/*
 * Holds a sound element's file, type, volume, speed, autoplay and loop settings, all empty until
 * set, and records ControlType.SoundCtrl as its kind.
 */
using System;
using ZalmeTor.Source;

namespace ZalmeTor.Xml
{
    public class Sound : Control
    {
        public bool? AutoPlay { get; set; }
        public bool? Loop { get; set; }
        public float? Volume { get; set; }
        public float? Speed { get; set; }
        public string File { get; set; }
        public string Type { get; set; }
        public Sound()
        {
            BaseType = ControlType.SoundCtrl;
        }
    }
}
