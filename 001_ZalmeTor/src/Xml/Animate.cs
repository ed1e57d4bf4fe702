/*
 * An Animate element as a Control: it holds string and nullable number and flag properties. The
 * constructor fixes the base type to ControlType.Animate2D.
 */
using ZalmeTor.Source;

namespace ZalmeTor.Xml
{
    public class Animate: Control
    {       
        public string Type { get; set; }
        /// <summary>
        /// Nullable types let each flag and number stay null when it is absent, which is distinct
        /// from false or zero.
        /// </summary>
        public bool? Play { get; set; }
        public bool? StopAfter { get; set; }
        public bool? Resetable { get; set; }
        public float? Speed { get; set; }
        public float? Degree { get; set; }
        public float? Min { get; set; }
        public float? Max { get; set; }
        public float? Tag { get; set; }
        public string Add { get; set; }
        public string LockVector { get; set; }
        public string Action { get; set; }
        public string SecondAction { get; set; }
        public string Control { get; set; }
        public string Destination { get; set; }
      
       
        /// <summary>
        /// BaseType is set here, so every instance reports Animate2D without the caller having to
        /// set it.
        /// </summary>
        public Animate() {
            BaseType = ControlType.Animate2D;
        }
    }

}
