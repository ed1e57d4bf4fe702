/*
 * Holds a key name with separate up, down and press action strings, and records itself as
 * ControlType.Keyboard in BaseType.
 */
using ZalmeTor.Source;

namespace ZalmeTor.Xml
{
    public class Keyboard : Control
    {
        public string Key { get; set; }
        public string ActionUp { get; set; }
        public string ActionDown { get; set; }
        public string ActionPress { get; set; }
        public Keyboard()
        {
            BaseType = ControlType.Keyboard;
        }
    }
}
