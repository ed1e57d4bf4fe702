/*
 * Stores an on/off element's settings as nullable properties with no behavior attached. Anything
 * not supplied stays null, so "not given" is kept apart from false, zero or a color value. The
 * constructor sets the inherited BaseType field to ControlType.OnOff, which is how this object
 * announces its kind to code that sees it only as a Control.
 */
using System;
using System.Windows.Media;
using ZalmeTor.Source;

namespace ZalmeTor.Xml
{
    /// <summary>
    /// Same members as CheckBox and Link, including SoundClick. Like them it derives from Control,
    /// not from Button, so it does not share a type with Button.
    /// </summary>
    public class OnOff : Control
    {
        public bool? RenderBackground { get; set; }
        public bool? RenderBorder { get; set; }
        public bool? RenderCaption { get; set; }
        /// <summary>
        /// ToggleButton is a nullable flag like the rest, so it has three states: true, false or
        /// unset.
        /// </summary>
        public bool? ToggleButton { get; set; }
        public bool? PressActionRunOnce { get; set; }
        public bool? BackgroundWidthEnable { get; set; }
        public bool? BackgroundHeightEnable { get; set; }
        public bool? ToggleFlipVertically { get; set; }
        public bool? ToggleFlipHorizontally { get; set; }
        public float? HoverScale { get; set; }
        public float? BackgroundWidth { get; set; }
        public float? BackgroundHeight { get; set; }
        public float? BackgroundRotation { get; set; }
        public float? BorderThickness { get; set; }
        public float? FontSize { get; set; }
        public float? HoverFontSize { get; set; }
        /// <summary>
        /// The plain, hover and toggle colors are kept as independent slots; nothing in this class
        /// derives one from another.
        /// </summary>
        public Color? Color { get; set; }
        public Color? HoverColor { get; set; }
        public Color? ToggleColor { get; set; }
        public Color? ToggleHoverColor { get; set; }
        public Color? BorderColor { get; set; }
        public Color? CaptionColor { get; set; }
        public Color? CaptionHoverColor { get; set; }
        public Color? CaptionToggleColor { get; set; }
        public Color? CaptionToggleHoverColor { get; set; }
        public string Blend { get; set; }
        public string HoverBlend { get; set; }
        public string BlendFunction { get; set; }
        public string Texture { get; set; }
        public string HoverTexture { get; set; }
        public string Shader { get; set; }
        public string Group { get; set; }
        public string Action { get; set; }
        public string PressAction { get; set; }
        public string SoundClick { get; set; }
        public string BackgroundMargin { get; set; }
        public string BackgroundAlignment { get; set; }
        public string ToggleBlend { get; set; }
        public string ToggleHoverBlend { get; set; }
        public string ToggleTexture { get; set; }
        public string ToggleHoverTexture { get; set; }
        public string ToggleAction { get; set; }
        public string CaptionMargin { get; set; }
        public string CaptionAlignment { get; set; }
        public string TextAlignment { get; set; }
        public string String { get; set; }
        public string ToggleString { get; set; }
        public string CaptionVariable { get; set; }
        public OnOff()
        {
            BaseType = ControlType.OnOff;
        }
    }
}
