/*
 * Holds the settings of one button as a flat set of properties, with no logic of its own beyond
 * recording its kind. Every bool, float and Color property is nullable, so null stands for a value
 * that was never given and can be told apart from false, zero or a real color. String properties
 * stay null until assigned. The constructor writes ControlType.Button into the inherited BaseType
 * field, and that field is what tells this object's kind to code that holds it as a Control.
 */
using System;
using System.Windows.Media;
using ZalmeTor.Source;

namespace ZalmeTor.Xml
{
    public class Button : Control
    {
        public bool? RenderBackground { get; set; }
        public bool? RenderBorder { get; set; }
        public bool? RenderCaption { get; set; }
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
        /// System.Windows.Media.Color is a struct, so the ? is what lets these color slots stay
        /// empty.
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
        /// <summary>
        /// Here the click sound is ClickSound, with a separate HoverSound beside it. CheckBox, Link
        /// and OnOff otherwise declare the same set, but they name their click sound SoundClick and
        /// have no hover sound.
        /// </summary>
        public string ClickSound { get; set; }
        public string HoverSound { get; set; }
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
        public Button()
        {
            BaseType = ControlType.Button;
        }
    }
}
