/*
 * Holds optional settings for a whole screen and sets BaseType to ControlType.None rather than a
 * kind of its own.
 */
using System.Windows.Media;
using ZalmeTor.Source;

namespace ZalmeTor.Xml
{
    public class Screen : Control
    {
        /// <summary>
        /// Redeclares Enable and hides the inherited one; through a Control reference the base
        /// property is used.
        /// </summary>
        public bool? Enable { get; set; }
        public bool? LevelScreen { get; set; }
        public bool? TouchBack { get; set; }
        public bool? DisplayActionRunOnce { get; set; }
        public bool? RenderBackground { get; set; }
        public float? ActionTime { get; set; }
        public float? EnterSpeed { get; set; }
        public float? ExitSpeed { get; set; }
        /// <summary>
        /// A float? Tag that hides the inherited string Tag; which one is reached depends on the
        /// type the caller holds.
        /// </summary>
        public float? Tag { get; set; }
        public string DisplayAction { get; set; }
        public string LoadAction { get; set; }
        public string BackButton { get; set; }
        public string Background { get; set; }
        public string EnterEffect { get; set; }
        public string ExitEffect { get; set; }
        public Color? BackColor { get; set; }
        public Screen()
        {
            BaseType = ControlType.None;
        }
    }
}
