/*
 * Carries a text box's settings as properties that start out null and records ControlType.TextBox
 * in BaseType. It declares exactly the members of ComboBox and ListBox.
 */
using System.Windows.Media;
using ZalmeTor.Source;

namespace ZalmeTor.Xml
{
    public class TextBox : Control
    {
        public bool? RenderBorder { get; set; }
        public bool? RenderBackground { get; set; }
        /// <summary>
        /// An int?, so a null length is distinct from a length of zero.
        /// </summary>
        public int? MaxLength { get; set; }
        public float? FontSize { get; set; }
        public float? BorderThickness { get; set; }
        public Color? Color { get; set; }
        public Color? BorderColor { get; set; }
        public Color? BackgroundColor { get; set; }
        public string Text { get; set; }
        public string Blend { get; set; }
        public string TextAlignment { get; set; }
        public string InputType { get; set; }
        public string Font { get; set; }
        public string TextChangeAction { get; set; }
        public string Background { get; set; }
        public TextBox()
        {
            BaseType = ControlType.TextBox;
        }
    }
}
