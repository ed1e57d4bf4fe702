/*
 * Holds a slider's back and fore layers with their blends, colors and images, a hover color, an
 * Action string and an optional Percent, and marks itself ControlType.Slider.
 */
using System;
using System.Windows.Media;
using ZalmeTor.Source;


namespace ZalmeTor.Xml
{
    public class Slider : Control
    {
        public float? Percent { get; set; }
        /// <summary>
        /// Kept apart from the inherited Width and Height; both stay null until given.
        /// </summary>
        public float? ForeWidth { get; set; }
        public float? ForeHeight { get; set; }
        public string BackBlend { get; set; }
        public string ForeBlend { get; set; }
        public Color? BackColor { get; set; }
        public Color? ForeColor { get; set; }
        public Color? HoverColor { get; set; }
        public string Background { get; set; }
        public string Foreground { get; set; }
        public string Shader { get; set; }
        public string Action { get; set; }
        public Slider()
        {
            BaseType = ControlType.Slider;
        }
    }
}
