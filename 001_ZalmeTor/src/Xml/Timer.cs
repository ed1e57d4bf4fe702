/*
 * Holds a time value, a run-once flag, an action and a string with its format, and marks itself
 * ControlType.Timer2D.
 */
using System;
using ZalmeTor.Source;


namespace ZalmeTor.Xml
{
    public class Timer : Control
    {
        public bool? Once { get; set; }
        public float? Time { get; set; }
        public string Action { get; set; }
        public string String { get; set; }
        public string Format { get; set; }
        public Timer()
        {
            BaseType = ControlType.Timer2D;
        }
    }
}
