/*
 * Describes a text element's font, size, color, alignment, wrapping and auto-sizing as optional
 * settings, and marks itself ControlType.Text.
 */
using System;
using System.Windows.Media;
using ZalmeTor.Source;


namespace ZalmeTor.Xml
{
    public class Text : Control
    {
        public float? FontSize { get; set; }
        public Color? Color { get; set; }
        public string String { get; set; }
        public string Blend { get; set; } 
        public string TextAlignment { get; set; }
        public bool? WrapText { get; set; }
        public bool? AutoWidth { get; set; }
        public bool? AutoHeight { get; set; }
        public bool? EnableEffect { get; set; }
        public string Font { get; set; }
        /// <summary>
        /// Variable is stored apart from String; nothing here links the two.
        /// </summary>
        public string Variable { get; set; }
        public Text()
        {
            BaseType = ControlType.Text;
        }
    }
}
