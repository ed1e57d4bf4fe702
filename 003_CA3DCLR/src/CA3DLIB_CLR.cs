/*
 * Defines plain data records with public fields and no logic beyond constructors and three name
 * properties. Records mostly point at each other by integer type and index pairs, as in
 * CA3D_CTRLINDEX, CA3D_OBJINDEX and CA3D_COBJECT, or by lists of plain ints. A parameterless
 * CA3D_COBJECT uses -1 as its unset index and level. Most of the data sits in two inheritance
 * chains: controls derive from CA3D_CONTROL and objects from CA3D_OBJECT. C# runs the base
 * constructor first, so each derived constructor only adds or overrides defaults. Constructors
 * decide which nested vectors, indexes and lists exist and which stay null, so readers must check
 * the ones left unset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using System.IO.Compression;
using System.Windows.Threading;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace CA3DCLR
{
#region ASSET
   /// <summary>
   /// Names an asset with integer type, index and sindex codes. The parameterless constructor sets
   /// index and sindex to -1, sets type to 0 and leaves name null.
   /// </summary>
   [Serializable]
    public class CA3D_ASSET
    {
        public int type;
        public int index;
        public int sindex;
        public string name;
        /// <summary>
        /// Parameters come in the order index, type, sindex, name, which differs from the field
        /// order; new CA3D_ASSET(3, 1, -1, "a") gives index 3 and type 1.
        /// </summary>
        public CA3D_ASSET(int _index, int _type, int _sindex, string _name)
        {   type = _type;
            index = _index;
            sindex = _sindex;
            name = _name;
        }
        public CA3D_ASSET()
        {   type = 0;
            index = -1;
            sindex = -1;
        }
    }
#endregion

#region INDEX DATA
   /// <summary>
   /// Points at a record by type and index, plus a parent type and index and an sindex. Which of
   /// the three constructors is used decides whether the parent fields read -1 or 0.
   /// </summary>
   [Serializable]
   public class CA3D_CTRLINDEX
   {
       public int type;
       public int index;
       public int ptype;
       public int pindex;
       public int sindex;
       /// <summary>
       /// Argument order is index, type, parent index, parent type, sindex; new CA3D_CTRLINDEX(4,
       /// 2, 0, 1, -1) sets index 4, type 2, pindex 0, ptype 1 and sindex -1.
       /// </summary>
       public CA3D_CTRLINDEX(int idx, int typ, int pidx, int ptyp, int sidx)
       {   type = typ;
           index = idx;
           ptype = ptyp;
           pindex = pidx;
           sindex = sidx;
       }
       /// <summary>
       /// Sets ptype, pindex and sindex to -1, so a record built here carries -1 in its parent
       /// fields, unlike the parameterless constructor.
       /// </summary>
       public CA3D_CTRLINDEX(int idx, int typ)
       {   type = typ;
           index = idx;
           ptype = -1;
           pindex = -1;
           sindex = -1;
       }
       /// <summary>
       /// Sets type, index, ptype and pindex to 0. sindex is not assigned and keeps the int default
       /// of 0, so the result matches an explicit (0, 0, 0, 0, 0) entry.
       /// </summary>
       public CA3D_CTRLINDEX()
       {   type = 0;
           index = 0;
           ptype = 0;
           pindex = 0;
       }
   }
   /// <summary>
   /// Type and index pair with only a two-argument constructor, so code creating one must supply
   /// both values; the parameter order is index first, then type.
   /// </summary>
   [Serializable]
   public class CA3D_OBJINDEX
   {
       public int type;
       public int index;
       public CA3D_OBJINDEX(int idx, int typ)
       {   index = idx;
           type = typ;
       }
   }
   /// <summary>
   /// Refers to an object by index within a level, together with its type and a parent type and
   /// index. The parameterless form gives index -1 and level -1, and many constructors below use it
   /// for embedded references that start unassigned.
   /// </summary>
   [Serializable]
   public class CA3D_COBJECT
   {
       public int type;
       public int index;
       public int level;
       public int ptype;
       public int pindex;
       /// <summary>
       /// Argument order is index, level, type, parent type, parent index; new CA3D_COBJECT(5, 0,
       /// 3, 1, 2) stores index 5, level 0, type 3, ptype 1 and pindex 2.
       /// </summary>
       public CA3D_COBJECT(int idx, int lidx, int t, int pt, int pi)
       {   type = t;
           index = idx;
           level = lidx;
           ptype = pt;
           pindex = pi;
       }
       /// <summary>
       /// Leaves ptype and pindex at 0, the same parent values the parameterless constructor uses.
       /// </summary>
       public CA3D_COBJECT(int idx, int lidx, int t)
       {   type = t;
           index = idx;
           level = lidx;
           ptype = 0;
           pindex = 0;
       }
       public CA3D_COBJECT()
       {   type = 0;
           index = -1;
           level = -1;
           ptype = 0;
           pindex = 0;
       }
   }
#endregion

#region VECTOR DATA
   /// <summary>
   /// A class rather than a struct, so assigning one instance to two fields shares it, and a change
   /// made through one field is seen through the other.
   /// </summary>
   [Serializable]
   public class CA3D_VEC2
   {
       public float x;
       public float y;
       public CA3D_VEC2(float _x, float _y)
       {   x = _x;
           y = _y;
       }
       public CA3D_VEC2()
       {   x = 0.0f;
           y = 0.0f;
       }
   }
   /// <summary>
   /// Also a reference type; constructors in this file create a fresh instance per field, so each
   /// record owns its vectors unless a caller assigns a shared one.
   /// </summary>
   [Serializable]
   public class CA3D_VEC3
   {
       public float x;
       public float y;
       public float z;
       public CA3D_VEC3(float _x, float _y, float _z)
       {   x = _x;
           y = _y;
           z = _z;
       }
       public CA3D_VEC3()
       {   x = 0.0f;
           y = 0.0f;
           z = 0.0f;
       }
   }
   /// <summary>
   /// Four-component form held by CA3D_COMMAND, CA3D_VARIABLE, and the margin fields of
   /// CA3D_CONTROL and CA3D_BUTTON.
   /// </summary>
   [Serializable]
   public class CA3D_VEC4
   {
       public float x;
       public float y;
       public float z;
       public float w;
       public CA3D_VEC4(float _x, float _y, float _z, float _w)
       {   x = _x;
           y = _y;
           z = _z;
           w = _w;
       }
       public CA3D_VEC4()
       {   x = 0.0f;
           y = 0.0f;
           z = 0.0f;
           w = 0.0f;
       }
   }
#endregion

#region COMMAND LIST DATA
   /// <summary>
   /// Not marked [Serializable], and its constructor is empty, so cdname and parame start null and
   /// the int codes start at 0.
   /// </summary>
   public class CA3D_CMDP
   {
       public int codecd;
       public int parcnt;
       public int typecd;
       public int typeme;
       public int retype;
       public string cdname;
       public string parame;
       public CA3D_CMDP(){}
   }
   /// <summary>
   /// Not marked [Serializable]. No constructor allocates vector or the five arrays, so each stays
   /// null until a caller assigns it.
   /// </summary>
   public class CA3D_COMMAND
   {   public int codecd;
       public CA3D_VEC4 vector;
       public int[] getpar;
       public int[] dataty;
       public int[] type;
       public int[] subtype;
       public string[] values;
       public CA3D_COMMAND(){}
   }
#endregion

#region COLLISION DATA
   /// <summary>
   /// Three integer indexes. Both constructors leave them at 0 unless values are given; unlike
   /// CA3D_COBJECT, there is no -1 default here.
   /// </summary>
   [Serializable]
   public class CA3D_COLLISIONINDEX
   {
       public int firidx;
       public int secidx;
       public int actidx;
       public CA3D_COLLISIONINDEX(int f, int s, int a)
       {   firidx = f;
           secidx = s;
           actidx = a;
       }
       public CA3D_COLLISIONINDEX()
       {   firidx = 0;
           secidx = 0;
           actidx = 0;
       }
   }
#endregion

#region COMMAND DATA
   /// <summary>
   /// Holds a type code, a double and an optional vector. The parameterless constructor gives type
   /// 7 and value 0.0 and leaves vector null.
   /// </summary>
   [Serializable]
   public class CA3D_VARIABLE
   {
       public int type;
       public double value;
       public CA3D_VEC4 vector;
       /// <summary>
       /// Stores the vector reference it is given, so later edits to that CA3D_VEC4 through the
       /// caller's reference show up in this record.
       /// </summary>
       public CA3D_VARIABLE(int t, double v, CA3D_VEC4 vec)
       {   type = t;
           value = v;
           vector = vec;
       }
       /// <summary>
       /// vector stays null with this constructor, so readers must check it before use.
       /// </summary>
       public CA3D_VARIABLE(int t, double v)
       {   type = t;
           value = v;
       }
       public CA3D_VARIABLE()
       {   value = 0.0;
           type = 7;
       }
   }
   /// <summary>
   /// items starts null; callers create the list before adding entries.
   /// </summary>
   [Serializable]
   public class CA3D_LIST
   {
       public List<CA3D_VARIABLE> items;
       public CA3D_LIST(){}
   }
#endregion

#region RESOURCE
   [Serializable]
   public class CA3D_FONT
   {
       public bool letori;
       public bool auload;
       public int sindex;
       public int sizete;
       public float sizefo;
       public float scalef;
       public string namefo;
       /// <summary>
       /// Parameters (n, s, ts, lr, al, si, sc) map to namefo, sizefo, sizete, letori, auload,
       /// sindex and scalef, in that order, not in field order.
       /// </summary>
       public CA3D_FONT(string n, float s, int ts, bool lr, bool al, int si, float sc)
       {   namefo = n;
           sizefo = s;
           auload = al;
           sizete = ts;
           letori = lr;
           sindex = si;
           scalef = sc;
       }
       public CA3D_FONT(){}
   }
   /// <summary>
   /// gradient records which constructor filled the record. The gradient form sets color1, color2,
   /// start and end. The other form sets flag1, flag2 and filter. Fields a constructor does not
   /// touch stay at 0 or null.
   /// </summary>
   [Serializable]
   public class CA3D_TEXTURE
   {
       public bool gradient;
       public bool autoload;
       public int end;
       public int flag1;
       public int flag2;
       public int start;
       public int filter;
       public int size;
       public int width;
       public int height;
       public int format;
       public uint color1;
       public uint color2;
       public string name;
       public string path;
       public CA3D_TEXTURE(string _name, uint _color1, uint _color2, int _start, int _end, bool _autoload)
       {   gradient = true;
           end = _end;
           name = _name;
           start = _start;
           color1 = _color1;
           color2 = _color2;
           autoload = _autoload;
       }
       public CA3D_TEXTURE(string _name, int _flag1, int _flag2, int _filter, bool _autoload)
       {   gradient = false;
           flag1 = _flag1;
           flag2 = _flag2;
           name = _name;
           filter = _filter;
           autoload = _autoload;
       }
       /// <summary>
       /// Leaves gradient false and gives name an empty, non-null string. path stays null.
       /// </summary>
       public CA3D_TEXTURE()
       {   name = "";
       }
   }
   /// <summary>
   /// The constructor takes (idx, li, str) and stores idx in subidx and li in lidx, so the first
   /// argument is not lidx.
   /// </summary>
   [Serializable]
   public class CA3D_SUBSTRING
   {
       public int lidx;
       public int subidx;
       public string gstring;
       public CA3D_SUBSTRING(int idx, int li, string str)
       {   lidx = li;
           subidx = idx;
           gstring = str;
       }
       public CA3D_SUBSTRING(){}
   }
   /// <summary>
   /// substring starts null; callers create the list before adding CA3D_SUBSTRING entries.
   /// </summary>
   [Serializable]
   public class CA3D_GAMESTRING
   {
       public List<CA3D_SUBSTRING> substring;
       public CA3D_GAMESTRING(){}
   }
   /// <summary>
   /// Its constructor is empty, so all four strings start null and both bools start false.
   /// </summary>
   [Serializable]
   public class CA3D_FILE
   {
       public bool cpatha;
       public bool cpathw;
       public string extent;
       public string finame;
       public string pathan;
       public string pathwi;
       public CA3D_FILE(){}
   }
   [Serializable]
   public class CA3D_SOUNDFILE
   {
       public bool reload;
       public bool autoload;
       public string name;
       public string path;
       public CA3D_SOUNDFILE(){}
   }
   [Serializable]
   public class CA3D_VIDEOFILE
   {
       public string name;
       public string path;
       public CA3D_VIDEOFILE(){}
   }
   [Serializable]
   public class CA3D_LANGUAGE
   {
       public int font;
       public string name;
       public CA3D_LANGUAGE(){}
   }
#endregion

#region CONTROL
   /// <summary>
   /// Base of the control chain. Its constructor runs before each derived one and sets enable,
   /// visible and effect to true, rottype and vstatus to 1, and creates non-null center and margin
   /// vectors.
   /// </summary>
   [Serializable]
   public class CA3D_CONTROL
   {
       public bool @lock;
       public bool flipv;
       public bool fliph;
       public bool lhand;
       public bool enable;
       public bool effect;
       public bool visible;
       public bool focusv;
       public bool xp;
       public bool yp;
       public bool wp;
       public bool hp;
       public bool mhp;
       public bool mvp;
       public int rottype;
       public int vstatus;
       public int alignm;
       /// <summary>
       /// sidx, pidx, ptyp, s and tagval1 are not set by the constructor, so they begin at 0 or
       /// null.
       /// </summary>
       public int sidx;
       public int pidx;
       public int ptyp;
       public float x;
       public float y;
       public float w;
       public float h;
       public float s;
       public float degree;
       public double tagval;
       public string tagval1;
       public CA3D_VEC2 center;
       public CA3D_VEC4 margin;
       public int mmacti;
       public CA3D_CONTROL()
       {   xp = false;
           yp = false;
           wp = false;
           hp = false;
           mhp = false;
           mvp = false;
           @lock = false;
           flipv = false;
           fliph = false;
           lhand = false;
           effect = true;
           enable = true;
           visible = true;
           focusv = false;
           x = 0.0f;
           y = 0.0f;
           w = 0.0f;
           h = 0.0f;
           degree = 0;
           tagval = 0.0;
           mmacti = 0;
           rottype = 1;
           vstatus = 1;
           alignm = 0;
           center = new CA3D_VEC2();
           margin = new CA3D_VEC4();
       }
   }
   /// <summary>
   /// Starts w and h at 50, overwriting the 0 values the base constructor has just set.
   /// </summary>
   [Serializable]
   public class CA3D_KEYBOARD : CA3D_CONTROL
   {   
       public bool ruaact;
       public int keycod;
       public int dowact;
       public int upacti;
       public int prsact;
       public CA3D_KEYBOARD(){w = 50.0f; h = 50.0f;}
   }
   /// <summary>
   /// Same 50 by 50 starting w and h as CA3D_KEYBOARD.
   /// </summary>
   [Serializable]
   public class CA3D_MOUSE : CA3D_CONTROL
   {   
       public int mstate;
       public int action;
       public CA3D_MOUSE() { w = 50.0f; h = 50.0f; }
   }
   /// <summary>
   /// Starts with autow and autoh true, wrap false, fontid 0 and blend 771; the same 771 blend
   /// value is the default in CA3D_TEXTBOX and CA3D_LISTBOX.
   /// </summary>
   [Serializable]
   public class CA3D_TEXT : CA3D_CONTROL
   {   public bool wrap;
       public bool autow;
       public bool autoh;
       /// <summary>
       /// This bool hides CA3D_CONTROL.effect. The constructor's effect = false sets only this
       /// field, so code holding the object as a CA3D_CONTROL still reads the base value, true.
       /// </summary>
       public bool effect;
       public int color;
       public int blend;
       public int @string;
       public int variable;
       public int talign;
       public int fontid;
       public float fsize;
       public CA3D_TEXT()
       {   wrap = false; autow = true;
           autoh = true; effect = false;
           fontid = 0;
           blend = 771;
       }
   }
   /// <summary>
   /// Only blendv gets a non-zero default; textva starts null and the other ints start at 0.
   /// </summary>
   [Serializable]
   public class CA3D_TEXTBOX : CA3D_CONTROL
   {   
       public bool borena;
       public bool reback;
       public bool rindic;
       public int colorv;
       public int blendv;
       public int borcol;
       public int bckcol;
       public int fontid;
       public int talign;
       public int tcacti;
       public int itypev;
       public int mlengt;
       public int bcktex;
       public int valign;
       public float fosize;
       public float borthi;
       public string textva;
       public CA3D_TEXTBOX() { blendv = 771; }
   }
   /// <summary>
   /// fitscl starts true; textur, blendv and the other ints start at 0.
   /// </summary>
   [Serializable]
   public class CA3D_IMAGE : CA3D_CONTROL
   {   
       public bool fitscl;
       public int textur;
       public int blendv;
       public int colorv;
       public int progra;
       public int blndfu;
       public CA3D_IMAGE(){fitscl = true;}
   }
   /// <summary>
   /// The constructor sets nothing beyond the base defaults, so percent and inmargin start at 0 and
   /// prtype starts false.
   /// </summary>
   [Serializable]
   public class CA3D_PROGRESSBAR : CA3D_CONTROL
   {   
       public int backid;
       public int foreid;
       public int progid;
       public int bblend;
       public int fblend;
       public int bcolor;
       public int fcolor;
       public float percent;
       public float inmargin;
       public bool prtype;
       public CA3D_PROGRESSBAR() {}
   }
   /// <summary>
   /// Same empty constructor as CA3D_PROGRESSBAR, so percen, fwidth and fheigh start at 0.
   /// </summary>
   [Serializable]
   public class CA3D_SLIDER : CA3D_CONTROL
   {   
       public int backid;
       public int foreid;
       public int progid;
       public int bblend;
       public int fblend;
       public int bcolor;
       public int fcolor;
       public int hcolor;
       public int action;
       public float percen;
       public float fwidth;
       public float fheigh;
       public CA3D_SLIDER() {}
   }
   [Serializable]
   public class CA3D_JOYSTICKBUTTON : CA3D_CONTROL
   {   
       public bool limitx;
       public bool limity;
       public int backid;
       public int buttid;
       public int progid;
       public int action;
       public int bblend;
       public int ublend;
       public int hblend;
       public int bcolor;
       public int ucolor;
       public int hcolor;
       public float dirx;
       public float diry;
       public float radi;
       public CA3D_JOYSTICKBUTTON() { }
   }
   /// <summary>
   /// The constructor is empty, so volu and sped start at 0, and aupl and loop start false.
   /// </summary>
   [Serializable]
   public class CA3D_SOUNDCTRL : CA3D_CONTROL
   {   
       public bool aupl;
       public bool loop;
       public int type;
       public int sndidx;
       public float volu;
       public float sped;
       public CA3D_SOUNDCTRL(){}
   }
   /// <summary>
   /// groupb, clicsn and hovesn start at -1 while the other ints start at 0. imgmar and txtmar are
   /// created, so both are non-null after construction.
   /// </summary>
   [Serializable]
   public class CA3D_BUTTON : CA3D_CONTROL
   {   
       public bool twosta;
       public bool jusorp;
       public bool borena;
       public bool sstfve;
       public bool sstfho;
       public bool reback;
       public bool retext;
       public bool useiwi;
       public bool useihe;
       public int progra;
       public int blendf;
       public int groupb;
       public int imgali;
       public int borcol;
       public int preact;
       public int fstact;
       public int fsttex;
       public int fstcol;
       public int fstble;
       public int fsthte;
       public int fsthco;
       public int fsthbl;
       public int sstact;
       public int ssttex;
       public int sstcol;
       public int sstble;
       public int ssthte;
       public int ssthco;
       public int ssthbl;
       public int textva;
       public int textfc;
       public int texfhc;
       public int textsc;
       public int texshc;
       public int textal;
       public int texsal;
       public int texfst;
       public int texsst;
       public int clicsn;
       public int hovesn;
       public float rotati;
       public float hovsiz;
       public float imgwid;
       public float imghei;
       public float borthi;
       public float textfs;
       public float texthf;
       public CA3D_VEC4 imgmar;
       public CA3D_VEC4 txtmar;
       public CA3D_BUTTON() {groupb = -1; clicsn = -1; hovesn = -1; imgmar = new CA3D_VEC4(); txtmar = new CA3D_VEC4();}
   }
   /// <summary>
   /// zoomva starts at 1.0 and vscpos and hscpos at 0.0. childs starts null and holds CA3D_OBJINDEX
   /// entries once assigned.
   /// </summary>
   [Serializable]
   public class CA3D_VIEWBOX : CA3D_CONTROL
   {   public bool sortit;
       public bool renbac;
       public bool renmas;
       public bool renfwv;
       public bool renbor;
       public bool vscena;
       public bool hscena;
       public bool zoopan;
       public bool hitest;
       public int progra;
       public int bactex;
       public int baccol;
       public int bacble;
       public int bacblf;
       public int mastex;
       public int masfor;
       public int borcol;
       /// <summary>
       /// This int hides the bool CA3D_CONTROL.effect. The base field keeps its default of true and
       /// is what code reads through a CA3D_CONTROL reference.
       /// </summary>
       public int effect;
       public int vsctex;
       public int hsctex;
       public int scrcol;
       public int scrble;
       public int childc;
       public float mashei;
       public float borthi;
       public float effrad;
       public float effval;
       public float vscspd;
       public float hscspd;
       public float vscpos;
       public float hscpos;
       public float vscmin;
       public float vscmax;
       public float hscmin;
       public float hscmax;
       public float vscllx;
       public float hsclly;
       public float vscwid;
       public float hschei;
       public float vscbwi;
       public float hscbhe;
       public float zoomva;
       public List<CA3D_OBJINDEX> childs;
       public CA3D_VIEWBOX() { vscpos = 0.0f; hscpos = 0.0f; zoomva = 1.0f;}
   }
   [Serializable]
   public class CA3D_TIMER2D : CA3D_CONTROL
   {   
       public bool onceru;
       public float timeru;
       public int action;
       public int @string;
       public int format;
       public CA3D_TIMER2D(){onceru = false; enable = true; 
                             timeru = 0.0f; action = 0; format = 0;}
   }
   /// <summary>
   /// Creates addvec, lockve, contro and destin, so none is null. contro and destin come from
   /// CA3D_CTRLINDEX's parameterless constructor and so hold type 0 and index 0, not -1.
   /// </summary>
   [Serializable]
   public class CA3D_ANIMATE2D : CA3D_CONTROL
   {   
       public bool playan;
       public bool safter;
       public bool reseta;
       public int anityp;
       public int action;
       public int sactio;
       public float speedv;
       /// <summary>
       /// degree hides CA3D_CONTROL.degree. The two floats are stored separately, and which one is
       /// read depends on the static type of the reference.
       /// </summary>
       public float degree;
       public float minval;
       public float maxval;
       public CA3D_VEC3 addvec;
       public CA3D_VEC3 lockve;
       public CA3D_CTRLINDEX contro;
       public CA3D_CTRLINDEX destin;
       public CA3D_ANIMATE2D() { playan = true; safter = false; reseta = true; addvec = new CA3D_VEC3(); lockve = new CA3D_VEC3(); contro = new CA3D_CTRLINDEX();
                                 destin = new CA3D_CTRLINDEX();        }
   }
   /// <summary>
   /// Not derived from CA3D_CONTROL, so none of the control defaults apply. backbt starts at -1,
   /// and mouses, keyboa, timers, animes and childs all start null.
   /// </summary>
   [Serializable]
   public class CA3D_SCREEN
   {   
       public bool enable;
       public bool gscree;
       public bool tuback;
       public bool diacro;
       public bool displa;
       public bool renbac;
       public bool fitver;
       public bool fithor;
       public int disact;
       public int prepea;
       public int backbt;
       public int exitef;
       public int entref;
       public int childc;
       public int animac;
       public int moucou;
       public int keycou;
       public int timcou;
       public int backgr;
       public int backco;
       public float tagscr;
       public float distim;
       public float exefsp;
       public float enefsp;
       public string tagscr1;
       public List<int> mouses;
       public List<int> keyboa;
       public List<int> timers;
       public List<int> animes;
       public List<CA3D_CTRLINDEX> childs;
       public CA3D_SCREEN(){backbt = -1; }
   }
   /// <summary>
   /// Defaults include speed 1.0 and name "My_Game". width, height, fixwidth and fixheight start at
   /// 0.
   /// </summary>
   [Serializable]
   public class CA3D_GAME
   {   
       public bool fullscreen;
       public int vmode;
       public int shaopt;
       public int conopt;
       public int language;
       public int saction;
       public int paction;
       public float speed;
       public float width;
       public float height;
       public float fixwidth;
       public float fixheight;
       public string name;
       public CA3D_GAME() { vmode = 0; fullscreen = false; shaopt = 0; conopt = 0;
                            language = 0; saction = 0; paction = 0; speed = 1.0f; name = "My_Game"; }
   }
   /// <summary>
   /// loadpb and loadps start at -1. charac is a fresh CA3D_COBJECT with index and level -1, and
   /// colidx starts null.
   /// </summary>
   [Serializable]
   public class CA3D_LEVEL
   {   public bool rendsh;
       public bool renppr;
       public int fogcol;
       public int backco;
       public int mainpr;
       public int shadpr;
       public int blenpr;
       public int curcam;
       public int resact;
       public int loadpb;
       public int loadps;
       public int curlig;
       public int colmax;
       public float taglvl;
       public float fogdis;
       public float gravit;
       public string taglvl1;
       public CA3D_COBJECT charac;
       public List<CA3D_COLLISIONINDEX> colidx;
       public CA3D_LEVEL() { loadpb = -1; loadps = -1; charac = new CA3D_COBJECT(); }
   }
   [Serializable]
   public class CA3D_OBJFILE
   {   
       public string fnam;
       public string fpat;
       public CA3D_OBJFILE(){}
   }
#endregion

#region OBJECT
   /// <summary>
   /// All eight vectors are created at zero, so readers need no null checks on them after
   /// construction.
   /// </summary>
   [Serializable]
   public class CA3D_CONSTRAINT
   {   
       public bool cccoli;
       public bool userfa;
       public int cntype;
       public float softva;
       public float factor;
       public float relaxa;
       public CA3D_VEC3 axisia;
       public CA3D_VEC3 axisib;
       public CA3D_VEC3 pivfra;
       public CA3D_VEC3 pivfrb;
       public CA3D_VEC3 movmin;
       public CA3D_VEC3 movmax;
       public CA3D_VEC3 rotmin;
       public CA3D_VEC3 rotmax;
       public CA3D_CONSTRAINT()
       {   
         axisia = new CA3D_VEC3();
         axisib = new CA3D_VEC3();
         movmax = new CA3D_VEC3();
         movmin = new CA3D_VEC3();
         rotmax = new CA3D_VEC3();
         rotmin = new CA3D_VEC3();
         pivfra = new CA3D_VEC3();
         pivfrb = new CA3D_VEC3();
       }
   }
   /// <summary>
   /// fricti starts at 2.0, and lfacto and afacto at (1, 1, 1). attobj and constr stay null.
   /// </summary>
   [Serializable]
   public class CA3D_PHYSIX
   {   
       public bool dynami;
       public int colsha;
       public float massob;
       public float fricti;
       public float restit;
       public float lindam;
       public float angdam;
       public float radiu1;
       public float radiu2;
       public float hheigh;
       public CA3D_VEC3 lfacto;
       public CA3D_VEC3 afacto;
       public CA3D_COBJECT attobj;
       public CA3D_CONSTRAINT constr;
       public CA3D_PHYSIX()
       {   fricti = 2.0f;
           lfacto = new CA3D_VEC3(1.0f, 1.0f, 1.0f);
           afacto = new CA3D_VEC3(1.0f, 1.0f, 1.0f);
       }
   }
   /// <summary>
   /// Base of the object chain. Its constructor sets enable true, scalev to (1, 1, 1), the other
   /// vectors to zero, and creates a fresh CA3D_PHYSIX. visibl is not set and starts false, unlike
   /// CA3D_CONTROL.visible.
   /// </summary>
   [Serializable]
   public class CA3D_OBJECT
   {   
       public bool enable;
       public bool fogeef;
       public bool rtoaar;
       public bool visibl;
       public bool dftest;
       public bool refere;
       public bool enablp;
       public bool shadow;
       public int blendv;
       public int tagidv;
       public float minrad;
       public float maxrad;
       public string tagval;
       public CA3D_VEC3 minbnd;
       public CA3D_VEC3 maxbnd;
       public CA3D_VEC3 scalev;
       public CA3D_VEC3 rotati;
       public CA3D_VEC3 positi;
       public CA3D_VEC3 center;
       public CA3D_PHYSIX physix;
       public CA3D_OBJECT()
       {   enable = true; shadow = false; minbnd = new CA3D_VEC3();
           maxbnd = new CA3D_VEC3(); rotati = new CA3D_VEC3(); center = new CA3D_VEC3();
           positi = new CA3D_VEC3(); scalev = new CA3D_VEC3(1.0f, 1.0f, 1.0f); physix = new CA3D_PHYSIX();}
   }
   [Serializable]
   public class CA3D_ANIMATE : CA3D_OBJECT 
   {   
       public bool playan;
       public bool safter;
       public bool reseta;
       public int anityp;
       public int action;
       public int sactio;
       public int statev;
       public float speedv;
       public float degree;
       public float minval;
       public float maxval;
       public float mintim;
       public float maxtim;
       public CA3D_VEC3 addvec;
       public CA3D_VEC3 lockve;
       public CA3D_COBJECT @object;
       public CA3D_COBJECT follow;
       public List<CA3D_COBJECT> addobj;
       public CA3D_ANIMATE() { playan = true; safter = false; reseta = true; @object = new CA3D_COBJECT();
                               follow = new CA3D_COBJECT(); }
   }
   /// <summary>
   /// tyrerl starts at 20 and tyretc at 0.1. vehicl, dyntyr and statyr start null.
   /// </summary>
   [Serializable]
   public class CA3D_WHEELEDVEHICLE : CA3D_OBJECT
   {   
       public int forwar;
       public float slimit;
       public float sspeed;
       public float maxefo;
       public float tyrefr;
       public float tyreco;
       public float tyreri;
       public float breakf;
       public float tdampi;
       public float tstiff;
       public float tyrerl;
       public float tyretc;
       public float handbr;
       public CA3D_COBJECT vehicl;
       public List<CA3D_COBJECT> dyntyr;
       public List<CA3D_COBJECT> statyr;
       public CA3D_WHEELEDVEHICLE() { tyrerl = 20.0f; tyretc = 0.1f; }
   }
   /// <summary>
   /// obgtid starts at -1, and objecf and objecs are created unassigned with index -1. minvec,
   /// maxvec and fsobjs stay null.
   /// </summary>
   [Serializable]
   public class CA3D_CONTROLLER : CA3D_OBJECT
   {   
       public bool direct;
       public bool inshap;
       public bool runeve;
       public int action;
       public int actioi;
       public int compar;
       public int rotaxs;
       public int typech;
       public int actype;
       public int obgtid;
       public float checti;
       public float disrad;
       public float height;
       public CA3D_VEC3 minvec;
       public CA3D_VEC3 maxvec;
       public CA3D_COBJECT objecf;
       public CA3D_COBJECT objecs;
       public List<CA3D_COBJECT> fsobjs;
       public CA3D_CONTROLLER() { obgtid = -1; objecf = new CA3D_COBJECT(); objecs = new CA3D_COBJECT(); }
   }
   /// <summary>
   /// Has the same onceru, timeru and action fields as CA3D_TIMER2D but derives from CA3D_OBJECT,
   /// so it takes that base's defaults and vectors instead of the control ones.
   /// </summary>
   [Serializable]
   public class CA3D_TIMER : CA3D_OBJECT
   {   
       public bool onceru;
       public float timeru;
       public int action;
       public CA3D_TIMER(){}
   }
   /// <summary>
   /// multip starts at 1.0; addvec and target stay null.
   /// </summary>
   [Serializable]
   public class CA3D_LIGHT : CA3D_OBJECT
   {   
       public int colorv;
       public int ambien;
       public int diffus;
       public int specul;
       public int typeli;
       public float radius;
       public float icutof;
       public float ocutof;
       public float multip;
       public CA3D_VEC3 addvec;
       public CA3D_VEC3 target;
       public CA3D_LIGHT(){multip = 1.0f;}
    }
   /// <summary>
   /// The constructor is empty, so radius, volume and speeds start at 0 and the bools start false.
   /// </summary>
   [Serializable]
   public class CA3D_SOUNDBOX : CA3D_OBJECT
   {
       public bool loopsn;
       public bool autopl;
       public int indexs;
       public float radius;
       public float volume;
       public float speeds;
       public CA3D_SOUNDBOX(){}
   }
   /// <summary>
   /// The constructor is empty, so veloci, gravit and winddi start null and the numbers start at 0.
   /// </summary>
   [Serializable]
   public class CA3D_PARTICLESYSTEM : CA3D_OBJECT
   {   
       public bool rotate;
       public bool repeat;
       public bool airres;
       public int textur;
       public int progra;
       public int fcolor;
       public int lcolor;
       public int mparti;
       public int ntorel;
       public int copcnt;
       public float relint;
       public float fisize;
       public float lasize;
       public float lifsyc;
       public float vlocva;
       public float speedp;
       public CA3D_VEC3 veloci;
       public CA3D_VEC3 gravit;
       public CA3D_VEC3 winddi;
       public CA3D_PARTICLESYSTEM() {}
   }
   /// <summary>
   /// look is created unassigned with index -1, and offsex and offsey start at 0.
   /// </summary>
   [Serializable]
   public class CA3D_BILLBOARD : CA3D_OBJECT
   {   
       public bool usemat;
       public bool useani;
       public int textur;
       public int progra;
       public int colorb;
       public float utextu;
       public float vtextu;
       public float widthb;
       public float height;
       public float offsex;
       public float offsey;
       public CA3D_COBJECT look;
       public CA3D_BILLBOARD(){offsex = 0.0f; offsey =0.0f; look = new CA3D_COBJECT();}
   }
   /// <summary>
   /// shell is created unassigned with index -1; updrot and updsca start false.
   /// </summary>
   [Serializable]
   public class CA3D_ELF : CA3D_OBJECT
   {   
       public bool updrot;
       public bool updsca;
       public CA3D_COBJECT shell;
       public CA3D_ELF(){shell = new CA3D_COBJECT();}
   }
   /// <summary>
   /// follow and target are created as unassigned entries with index -1. tarvec, taradd, camadd,
   /// rlimin and rlimax stay null.
   /// </summary>
   [Serializable]
   public class CA3D_CAMERA : CA3D_OBJECT
   {   
       public bool rlimen;
       public bool freemo;
       public float zfarpl;
       public float znearp;
       public float fodist;
       public float fovcam;
       public float ovdist;
       public CA3D_VEC3 tarvec;
       public CA3D_VEC3 taradd;
       public CA3D_VEC3 camadd;
       public CA3D_VEC3 rlimin;
       public CA3D_VEC3 rlimax;
       public CA3D_COBJECT follow;
       public CA3D_COBJECT target;
       public CA3D_CAMERA() { rlimen = false; freemo = false; follow = new CA3D_COBJECT(); target = new CA3D_COBJECT();}
   }
   /// <summary>
   /// Stores the two vectors it is given without copying, so the caller and this record share them.
   /// It has no parameterless constructor.
   /// </summary>
   [Serializable]
   public class CA3D_DEF_CAMERA
   {
       public CA3D_VEC3 positi;
       public CA3D_VEC3 rotate;
       public CA3D_DEF_CAMERA(CA3D_VEC3 p, CA3D_VEC3 r)
       {   positi = p;
           rotate = r;
       }
   }
   /// <summary>
   /// texspe starts null and nameom starts null.
   /// </summary>
   [Serializable]
   public class CA3D_MESH : CA3D_OBJECT 
   {
       public string nameom;
       public CA3D_VEC2 texspe;
       public CA3D_MESH() { }
   }
   /// <summary>
   /// Not marked [Serializable]. The name is kept in a private field behind the namean property,
   /// which returns it unchanged.
   /// </summary>
   public class CA3D_ANIMATION
   {   public int indexa;
       public int ticsec;
       public int ticsde;
       public float durati;
       private string animationName;
       public string namean
       {   
           get
           {   string name = animationName;
               return name;
           }
           set { animationName = value; }
       }
       /// <summary>
       /// Parameter order is index, ticsec, ticsde, durati, name; the name is stored through the
       /// property setter.
       /// </summary>
       public CA3D_ANIMATION(int id, int ts, int td, float du, string na)
       {  indexa = id;
          ticsec = ts;
          ticsde = td;
          durati = du;
          namean = na;
       }
       public CA3D_ANIMATION(){}
   }
   /// <summary>
   /// The constructor is empty, so playan starts false, whereas CA3D_ANIMATE starts its playan
   /// true.
   /// </summary>
   [Serializable]
   public class CA3D_ANIMATEMESH : CA3D_OBJECT
   {   
       public bool playan;
       public bool stopaf;
       public int acount;
       public int action;
       public int curani;
       public string nameom;
       public CA3D_ANIMATEMESH() { }
   }
   /// <summary>
   /// points starts null; callers create the list before adding vertices.
   /// </summary>
   [Serializable]
   public class CA3D_AREA : CA3D_OBJECT  
   {
       public int actype;
       public List<CA3D_VEC3> points;
       public CA3D_AREA() { }
   }
   [Serializable]
   public class CA3D_SPLINE : CA3D_OBJECT
   {
       public float widthv;
       public List<CA3D_VEC3> points;
       public CA3D_SPLINE() { }
   }
   /// <summary>
   /// Not derived from either chain; instances are held in the planes list of CA3D_AURA.
   /// </summary>
   [Serializable]
   public class CA3D_AURAPLANE
   {   
       public bool rotate;
       public bool chaalp;
       public float sizepl;
       public float maxsiz;
       public float rspeed;
       public float sspeed;
       public float ospeed;
       public float opacit;
       public float maxopa;
       public int blendv;
       public int textur;
       public int colorv;
       public CA3D_AURAPLANE() { }
   }
   /// <summary>
   /// parsys starts at -1; planes starts null.
   /// </summary>
   [Serializable]
   public class CA3D_AURA : CA3D_OBJECT
   {   
       public bool usedco;
       public bool folcam;
       public float maxzra;
       public float ranspd;
       public float ramspd;
       public float rnwidt;
       public float rmwidt;
       public float rnhegh;
       public float rmhegh;
       public float pdista;
       public float rayrad;
       public int pcount;
       public int rcount;
       public int rtexid;
       public int shader;
       public int maskco;
       public int rcolor;
       public int parsys;
       public List<CA3D_AURAPLANE> planes;
       public CA3D_AURA() { parsys = -1; }
   }
   [Serializable]
   public class CA3D_SKYBOX : CA3D_OBJECT
   {
       public int progra;
       public int colors;
       public int textur;
       public float sizesk;
       public CA3D_SKYBOX() {}
   }
   [Serializable]
   public class CA3D_SKYDOME : CA3D_OBJECT
   {
       public int progra;
       public int colors;
       public int textur;
       public float speedv;
       public float radius;
       public CA3D_SKYDOME() {}
   }
   [Serializable]
   public class CA3D_LINE : CA3D_OBJECT
   {
       public int textur;
       public int colorb;
       public float thickn;
       public CA3D_VEC3 point1;
       public CA3D_VEC3 point2;
       public CA3D_LINE() {}
   }
   [Serializable]
   public class CA3D_GROUP : CA3D_OBJECT
   {
       public List<CA3D_COBJECT> @object;
       public CA3D_GROUP() {@object = new List<CA3D_COBJECT>();}
   }
   [Serializable]
   public class CA3D_WATER : CA3D_OBJECT
   {
       public int prgidx;
       public int txidx1;
       public int txidx2;
       public int color1;
       public int color2;
       public float widthv;
       public float length;
       public float speed1;
       public float speed2;
       public float degre1;
       public float degre2;
       public float distan;
       public float tscale;
       public CA3D_WATER() {}
   }
   /// <summary>
   /// The name is kept in a private field behind namebo. Because the class is [Serializable],
   /// runtime serialization stores that private field directly.
   /// </summary>
   [Serializable]
   public class CA3D_BONE
   {
       private string boneName;
       public float radius;
       public CA3D_VEC3 joint1;
       public CA3D_VEC3 joint2;
       public CA3D_BONE() {}
       public string namebo
       {
           get
           {
               string name = boneName;
               return name;
           }
           set { boneName = value; }
       }
    }
   /// <summary>
   /// cindex and bindex start at -1. bones, hofcnt, vefcnt, texidx and fctime start null, and
   /// nothing here keeps the array lengths matched.
   /// </summary>
   [Serializable]
   public class CA3D_HUMAN : CA3D_OBJECT
   {
       public int mindex;
       public int antype;
       public int modehu;
       public int cindex;
       public float spwalh;
       public float spwalf;
       public float spwald;
       public float spwalm;
       public float sprunh;
       public float sprunf;
       public float sprund;
       public float sprunm;
       public List<CA3D_BONE> bones;
       public int bindex;
       public float spjump;
       public int[] hofcnt;
       public int[] vefcnt;
       public int[] texidx;
       public float[] fctime;
       public CA3D_HUMAN() { cindex = -1; bindex = -1; }
   }
   [Serializable]
   public class CA3D_POSTPROCESS : CA3D_OBJECT
   {
       public bool unboun;
       public bool bluref;
       public int bradiu;
       public float bsizev;
       public float binten;
       public CA3D_POSTPROCESS() {}
   }
   /// <summary>
   /// Not marked [Serializable]. Tag is typed Object, so any value can be attached. The name sits
   /// behind namemt, as in CA3D_MATERIAL.
   /// </summary>
   public class CA3D_MATERIAL_MESH
   {   
       private string materialName;
       public int ambien;
       public int diffus;
       public int specul;
       public int emissi;
       public int indexv;
       public int indexc;
       public int tnorma;
       public float ninten;
       public Object Tag;
       public string namemt
       {   
           get
           {   string name = materialName;
               return name;
           }
           set { materialName = value; }
       }
       public CA3D_MATERIAL_MESH() { }
   }
   /// <summary>
   /// Marked [Serializable]. It has tdiffu and expone, but not indexv, indexc or Tag from
   /// CA3D_MATERIAL_MESH.
   /// </summary>
   [Serializable]
   public class CA3D_MATERIAL
   {   
       private string materialName;
       public int ambien;
       public int diffus;
       public int specul;
       public int tdiffu;
       public int emissi;
       public int tnorma;
       public float expone;
       public float ninten;
       public string namemt
       {   
           get
           {   string name = materialName;
               return name;
           }
           set { materialName = value; }
       }
       public CA3D_MATERIAL() {}
   }
    /// <summary>
    /// blendv starts at 771, as in CA3D_TEXTBOX. itemss starts null, so callers create the list
    /// before adding strings.
    /// </summary>
    [Serializable]
    public class CA3D_LISTBOX : CA3D_CONTROL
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
        public float fosize;
        public float borthi;
        public List<string> itemss;
        public CA3D_LISTBOX() {blendv = 771;}
    }
#endregion
}
