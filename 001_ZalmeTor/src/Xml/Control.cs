/*
 * Base for every element class in this namespace, holding the position, size, naming, state and
 * layout settings they all share. Each of these members is nullable or a reference type, so it
 * stays empty until set.
 */
using ZalmeTor.Source;

namespace ZalmeTor.Xml
{
    public class Control
    {
        /// <summary>
        /// A plain field, not a property. The derived constructors assign it, and a bare Control
        /// keeps the enum's default value.
        /// </summary>
        public ControlType BaseType;
        public float? X { get; set; }
        public float? Y { get; set; }
        public float? Width { get; set; }
        public float? Height { get; set; }
        public bool? Visibile { get; set; }
        public bool? Enable { get; set; }
        public string Tag { get; set; }
        public string Name { get; set; }
        public bool? LeftHanded { get; set; }
        public bool? Lock { get; set; }
        public bool? Effect { get; set; }
        public bool? FilpVertically { get; set; }
        public bool? FilpHorizontally { get; set; }
        public bool? XPerPrecent { get; set; }
        public bool? YPerPrecent { get; set; }
        public bool? WidthPerPrecent { get; set; }
        public bool? HeightPerPrecent { get; set; }
        public bool? MarginVerticallyPerPrecent { get; set; }
        public bool? MarginHorizontallyPerPrecent { get; set; }
        public float? Rotation { get; set; }
        public string Margin { get; set; }
        public string Center { get; set; }
        public string VisibilityStatus { get; set; }
        public string Alignment { get; set; }
    }
}
