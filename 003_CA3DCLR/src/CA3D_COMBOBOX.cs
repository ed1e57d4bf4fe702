/*
 * Holds combo box settings as public serializable fields on top of CA3D_CONTROL, with no logic
 * beyond one constructor default.
 */
using System;
using System.Collections.Generic;

namespace CA3DCLR
{
    [Serializable]
    public class CA3D_COMBOBOX : CA3D_CONTROL
    {
        public bool borena;
        public bool reback;
        public int blendv;
        public int colorv;
        public int selcol;
        public int borcol;
        public int bckcol;
        public int fontid;
        public int talign;
        public int scacti;
        public int bcktex;
        public int libcol;
        public int libtex;
        public int arrcol;
        public int arrtex;
        public float fosize;
        public float borthi;
        /// <summary>
        /// Null after construction, so readers must assign or check it before use.
        /// </summary>
        public List<string> itemss;

        public CA3D_COMBOBOX()
        {
            // Every other field keeps its default of false, zero or null.
            blendv = 771;
        }
    }
}
