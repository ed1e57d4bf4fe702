/*
 * Holds video control settings as public serializable fields on top of CA3D_CONTROL; with no
 * constructor, every field starts at false or zero, blendv included.
 */
using System;


namespace CA3DCLR
{
    [Serializable]
    public class CA3D_VIDEOCTRL : CA3D_CONTROL
    {
        public bool fitsiz;
        public bool auplay;
        public bool loopvi;
        public int vdoidx;
        public int texidx;
        public int colorv;
        public int blendv;
        public float volume;
        public float speedv;
    }
}
