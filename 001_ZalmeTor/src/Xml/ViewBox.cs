/*
 * Holds the settings of a view box, a framed area with its own background, border, mask,
 * foreground image, zoom, effect and separate vertical and horizontal scroll bars. Every bool,
 * float and Color is nullable and every string starts null, so each setting reads as unset until
 * assigned. The constructor records ControlType.ViewBox in BaseType, and no other behavior is
 * defined.
 */
using ZalmeTor.Source;
using System.Windows.Media;


namespace ZalmeTor.Xml
{
    public class ViewBox : Control
    {
        public bool? RenderBackground { get; set; }
        public bool? RenderBorder { get; set; }
        public bool? RenderMask { get; set; }
        public bool? RenderForeground { get; set; }
        public bool? SortItems { get; set; }
        public bool? VerticalScrollEnable { get; set; }
        public bool? HorizontalScrollEnable { get; set; }
        public float? Zoom { get; set; }
        public float? BorderThickness { get; set; }
        public float? MaskHeight { get; set; }
        public float? EffectRadius { get; set; }
        public float? EffectValue { get; set; }
        /// <summary>
        /// Vertical scroll settings take an X position and a width, while horizontal ones take a Y
        /// position and a height, so each bar is placed and sized only along its cross axis.
        /// </summary>
        public float? ScrollVerticalX { get; set; }
        public float? ScrollHorizontalY { get; set; }
        public float? ScrollVerticalWidth { get; set; }
        public float? ScrollHorizontalHeight { get; set; }
        public float? ScrollVerticalBackgroundWidth { get; set; }
        public float? ScrollHorizontalBackgroundHeight { get; set; }
        public float? ScrollVerticalSpeed { get; set; }
        public float? ScrollHorizontalSpeed { get; set; }
        /// <summary>
        /// Each Min and Max is stored as given; this class enforces no ordering between them.
        /// </summary>
        public float? ScrollVerticalMin { get; set; }
        public float? ScrollVerticalMax { get; set; }
        public float? ScrollHorizontalMin { get; set; }
        public float? ScrollHorizontalMax { get; set; }
        public Color? BackgroundColor { get; set; }
        public Color? BorderColor { get; set; }
        public Color? ScrollColor { get; set; }
        public string Blend { get; set; }
        public string BlendFunc { get; set; }
        public string Shader { get; set; }
        /// <summary>
        /// Texture, MaskTexture and ForegroundImage are independent image names, each null until
        /// set.
        /// </summary>
        public string Texture { get; set; }
        public string MaskTexture { get; set; }
        public string ForegroundImage { get; set; }
        public string EffectType { get; set; }
        public string ScrollBlend { get; set; }
        public string ScrollVerticalTexture { get; set; }
        public string ScrollHorizontalTexture { get; set; }
        public ViewBox()
        {
            BaseType = ControlType.ViewBox;
        }
    }
}
