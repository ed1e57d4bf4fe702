/*
 * Holds the optional settings of an on-screen joystick, split into back and button parts, and
 * stamps BaseType with ControlType.JoystickButton when created.
 */
using System;
using System.Windows.Media;
using ZalmeTor.Source;

namespace ZalmeTor.Xml
{
    public class Joystick : Control
    {
        /// <summary>
        /// LimitX and LimitY each pair with their own nullable enable flag, so a limit value and
        /// whether it is enabled are stored separately.
        /// </summary>
        public bool? LimitXEnable { get; set; }
        public bool? LimitYEnable { get; set; }
        public float? Radius { get; set; }
        public float? LimitX { get; set; }
        public float? LimitY { get; set; }
        public Color? BackColor { get; set; }
        public Color? ButtonColor { get; set; }
        public Color? HoverColor { get; set; }
        public string BackBlend { get; set; }
        public string ButtonBlend { get; set; }
        public string HoverBlend { get; set; }
        public string BackTexture { get; set; }
        public string ButtonTexture { get; set; }
        public string Shader { get; set; }
        public string Action { get; set; }
        public Joystick()
        {
            BaseType = ControlType.JoystickButton;
        }
    }
}
