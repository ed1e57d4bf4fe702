/*
 * Holds a State string and an Action string, and stamps ControlType.MouseTouch into BaseType.
 */
using System;
using ZalmeTor.Source;

namespace ZalmeTor.Xml
{
    public class Mouse : Control
    {
        public string State { get; set; }
        public string Action { get; set; }
        public Mouse()
        {
            BaseType = ControlType.MouseTouch;
        }
    }
}
