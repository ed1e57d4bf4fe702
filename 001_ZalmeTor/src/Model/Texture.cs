/*
 * Represents a texture asset that is either a file (Type 0) or a two-color gradient (Type 1) and
 * is mirrored in the engine through ChangeTexture, which receives the directory for file textures
 * and an empty path for gradients. Passing -1 to ChangeTexture adds a new engine texture, while
 * Index updates the existing one. Lock makes the update, add and load methods skip their engine
 * calls. The preview Image is built from texel bytes read back from the engine. Image and
 * LastModifiedImage are not serialized, so a deserialized texture has no preview until an
 * image-loading method runs.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.IO;

using ZalmeTor.Source;

namespace ZalmeTor.Model
{
    [Serializable()]
    public class Texture : Asset, IReferenceChecker
    {
        /// <summary>
        /// It selects the icon, decides whether HasImage holds and decides whether a path is sent
        /// to the engine.
        /// </summary>
        public int Type; //0: file, 1:gradient
        public string Address { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// Also writes texture.name, so texture must exist first; tex\wall.png gives FileName
        /// wall.png and Address tex\ , and an empty value clears all three.
        /// </summary>
        public string FullPath
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    FileName = System.IO.Path.GetFileName(value);
                    Address = System.IO.Path.GetDirectoryName(value) + "\\";
                    texture.name = FileName;
                }
                else
                {
                    Address = "";
                    FileName = "";
                    texture.name = "";
                }
            }
            get { return Address + FileName; }
        }
        /// <summary>
        /// A gradient counts as having an image even without a file name.
        /// </summary>
        public bool HasImage { get { return !string.IsNullOrEmpty(FileName) || Type == 1; } }
        public CA3DCLR.CA3D_TEXTURE texture;
        /// <summary>
        /// The setter discards the value, so the icon follows Type alone.
        /// </summary>
        public override string Icon
        {
            get
            {
                if (Type == 0)
                    return "..\\Image\\TextureDoc.png";
                else// Type=1
                    return "..\\Image\\GradientDoc.png";
            }
            set { }
        }
        [NonSerialized()]
        public System.Windows.Media.ImageSource Image = null;
        [NonSerialized()]
        public string LastModifiedImage = null;

        public Texture()
        {
            Type = 0;
            texture = new CA3DCLR.CA3D_TEXTURE();
        }
        public Texture(int i, int flg1, int flg2, int flt, string name, bool _lock)
        {
            texture = new CA3DCLR.CA3D_TEXTURE();
            Lock = _lock;
            Type = 0;
            Index = i;
            texture.flag1 = flg1;
            texture.flag2 = flg2;
            texture.filter = flt;
            texture.autoload = false;
            texture.gradient = false;
            texture.name = name;
            FullPath = "";
            Name = name;
            AssetType = ResourceType.Texture;
        }
        public Texture(int iidx, int flg1, int flg2, int flt, bool aload, string adres, bool add=true)
        {
            texture = new CA3DCLR.CA3D_TEXTURE();
            Type = 0;//Type File
            Index = iidx;
            texture.flag1 = flg1;
            texture.flag2 = flg2;
            texture.filter = flt;
            texture.autoload = aload;
            texture.gradient = false;
            AssetType = ResourceType.Texture;
            // With no address both names are empty; otherwise Name drops the extension while
            // texture.name keeps it, for example wall for wall.png.
            if (String.IsNullOrEmpty(adres))
            {
                Name = "";
                FullPath = "";
                texture.name = Name;
            }
            else
            {
                FullPath = adres;
                Name = System.IO.Path.GetFileNameWithoutExtension(adres);
                texture.name = System.IO.Path.GetFileName(adres);
            }
            // Creation runs when add is true, which is its default, or when the index is -1 or -3.
            if ((iidx == -1 || iidx == -3) | add) //Create Texture
                MainWindow.EVNEBEX.ChangeTexture(-1, Address, texture);
        }
        /// <summary>
        /// Gradient constructor; the engine struct is flagged as gradient and Type becomes 1.
        /// </summary>
        public Texture(int i, uint c1, uint c2, int s, int e, bool aload,string n)
        {
            texture = new CA3DCLR.CA3D_TEXTURE();
            texture.end = e;
            texture.start = s;
            texture.color1 = c1;
            texture.color2 = c2;
            texture.autoload = aload;
            texture.name = n;
            texture.gradient = true;
            Type = 1;//Gradient Type
            Index = i;
            Address = "";
            FileName = n;
            Name = n;
            AssetType = ResourceType.Texture;
            // The gradient is added with an empty path because it has no file.
            MainWindow.EVNEBEX.ChangeTexture(-1, "", texture);
        }

        /// <summary>
        /// Refreshes the struct so width, height and format are current. A zero size leaves Image
        /// as it was; otherwise the engine's texel bytes are reordered from RGBA to BGRA for the
        /// given format and wrapped as an image.
        /// </summary>
        public void LoadImageFromTexture()
        {
            if (!Lock)
            {
                UpdateClassFromWRP();
                if (texture.width > 0 && texture.height > 0)
                {
                    byte[] bb = MainWindow.EVNEBEX.GetTextureTexelArray_CA3D(Index);
                    Image = Utils.LoadRawPixels(Utils.ConvertRGBAToBGRA(bb,texture.format), texture.width, texture.height, texture.format);
                }
            }
        }

        public void Update()
        {
            if (!Lock)
            {
                if (Type == 0)
                    MainWindow.EVNEBEX.ChangeTexture(Index, Address, texture);
                else
                    MainWindow.EVNEBEX.ChangeTexture(Index, "", texture);
                AddToSaveList();
            }
            // This preview reload sits outside the Lock check, but LoadImageFromTexture itself
            // does nothing when locked.
            if ((HasImage && !string.IsNullOrEmpty(FullPath)) || Type == 1)
                LoadImageFromTexture();
        }
        public void UpdateWithoutImage()
        {
            if (!Lock)
            {
                if (Type == 0)
                    MainWindow.EVNEBEX.ChangeTexture(Index, Address, texture);
                else
                    MainWindow.EVNEBEX.ChangeTexture(Index, "", texture);
                AddToSaveList();
            }
        }
        /// <summary>
        /// Works in the opposite direction to Update: editor fields are rebuilt from the engine
        /// struct, with Type taken from its gradient flag and Address from its path.
        /// </summary>
        public void UpdateFromWRP()
        {
            MainWindow.EVNEBEX.GetTexture_CA3D(Index, texture);
            Type = texture.gradient ? 1 : 0;
            Address = texture.path;
            FileName = texture.name;
            Name = System.IO.Path.GetFileNameWithoutExtension(FileName);

            if (HasImage)
                if (!string.IsNullOrEmpty(FullPath))
                    LoadImageFromTexture();
        }
        public void UpdateClassFromWRP()
        {
            MainWindow.EVNEBEX.GetTexture_CA3D(Index, texture);
        }


        #region Memory
        /// <summary>
        /// No engine read happens here, unlike the scene objects, so the returned struct holds
        /// whatever was last set or fetched.
        /// </summary>
        public override object GetClass() { return texture; }
        public override object GetClassWithoutUpdate() { return texture; }
        public override void SetClass(TagClass obj)
        {
            texture = Utils.Clone(obj.Main as CA3DCLR.CA3D_TEXTURE);
            // The Tag snapshot restores the editor fields Type, Image, Address and FileName, which
            // come from the Tag object rather than from the cloned struct.
            if(obj.Tag!=null)
            {
                Texture tt = obj.Tag as Texture;
                Type = tt.Type;
                Image = tt.Image;
                Address = tt.Address;
                FileName = tt.FileName;
                // A missing address marks a file texture disabled.
                if (tt.Disable || (Type == 0 && string.IsNullOrEmpty(Address)))
                    Disable = true;
            }
            // Disable can be set above but is not cleared here; the restored state is pushed with
            // the directory only for file textures.
            if (Type == 0)
                MainWindow.EVNEBEX.ChangeTexture(Index, Address, texture);
            else
                MainWindow.EVNEBEX.ChangeTexture(Index, "", texture);

            AddToSaveList();
        }
        #endregion

        #region Texture Control
        /// <summary>
        /// -1 adds a fresh engine texture; Index is not changed.
        /// </summary>
        public void Add() //Create Texture
        {
            if (!Lock)
            {
                if (Type == 0)
                    MainWindow.EVNEBEX.ChangeTexture(-1, Address, texture);
                else
                    MainWindow.EVNEBEX.ChangeTexture(-1, "", texture);
            }
        }
        public void AddAndLoad() //Create Texture And Load File
        {
            if (!Lock)
            {
                if (Type == 0)
                    MainWindow.EVNEBEX.ChangeTexture(-1, Address, texture);
                else
                    MainWindow.EVNEBEX.ChangeTexture(-1, "", texture);

                // With autoload on, the file data is loaded into Index right after the entry is
                // added.
                if (texture.autoload)
                    MainWindow.EVNEBEX.TextureLoad(Index, Address);
            }
            // Without an image, the icon itself becomes the preview, loaded by relative URI.
            if (HasImage)
            {
                if (!string.IsNullOrEmpty(FullPath))
                    LoadImageFromTexture();
            }
            else
                Image = new BitmapImage(new Uri(Icon, UriKind.Relative));
        }
        public void Load() //Load Texture Data
        {
            if (!Lock)
            {
                // The file is loaded only when autoload is on and a file exists at FullPath, and
                // only then is the asset queued for saving.
                if (texture.autoload)
                    if (System.IO.File.Exists(FullPath))
                    {
                        MainWindow.EVNEBEX.TextureLoad(Index, Address);
                        AddToSaveList();
                    }
            }
            if (HasImage)
            {
                if (!string.IsNullOrEmpty(FullPath))
                    LoadImageFromTexture();
            }
            else
                Image = new BitmapImage(new Uri(Icon, UriKind.Relative));
        }
        /// <summary>
        /// Makes no engine writes. Gradients and file textures with a path get the engine preview,
        /// file textures with an image but no path keep their current preview, and the rest show
        /// the icon.
        /// </summary>
        public void LoadImage()
        {
            if (HasImage)
            {
                if (!string.IsNullOrEmpty(FullPath) || Type == 1)
                    LoadImageFromTexture();
            }
            else
                Image = new BitmapImage(new Uri(Icon, UriKind.Relative));
        }
        #endregion

        #region ReferenceChecker
        public void CheckReference()
        {
        }
        public void RefrenceDeleting(UsageReference usage)
        {
        }
        #endregion

        #region ContentComparer
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            texture = obj as CA3DCLR.CA3D_TEXTURE;
            // Address is passed for both kinds, and unlike SetClass the asset is not queued for
            // saving.
            MainWindow.EVNEBEX.ChangeTexture(Index, Address, texture);
        }
        #endregion
    }
}
