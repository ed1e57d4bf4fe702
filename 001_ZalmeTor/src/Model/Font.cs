/*
 * Represents a font asset backed by a native CA3D_FONT record. It keeps the record and the engine
 * in step through UpdateFont_CA3D and GetFont_CA3D, which are keyed by Index and the font's
 * directory. Unlike scene objects it has no scene index and records no undo entries. One
 * constructor builds a locked, disabled placeholder that never reaches the engine. The other two
 * register a record with the engine and its shader link with ReferenceChecker. Update rebuilds the
 * whole record from the current FileName and new settings, and Load asks the engine to load the
 * file only when it exists on disk.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System;
using System.Collections.Generic;
using System.IO;

namespace ZalmeTor.Model
{
    [Serializable]
    public class Font : Asset, IReferenceChecker
    {
        #region Field

        /// <summary>
        /// Held native record. Update replaces it completely, while GetClass refills it from the
        /// engine.
        /// </summary>
        public CA3D_FONT font;
        #endregion Field

        #region Properties

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        public string Address { get; set; }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>
        /// The file path.
        /// </value>
        public string FilePath { get; set; }
        #endregion Properties

        #region Constructors

        public Font(int i, string name)
        {
            // Locked, disabled and undeletable, with an empty record. No engine call is made, and
            // Index is the given value.
            Lock = true;
            Disable = true;
            CanDelete = false;
            Index = i;
            Name = name;
            AssetType = ResourceType.Font;
            Icon = @"..\Image\FontDoc.png";
            font = new CA3D_FONT();
        }

        public Font(int i, string name, bool disable)
        {
            Index = i;
            Address = null;
            AssetType = ResourceType.Font;
            Icon = @"..\Image\FontDoc.png";
            FileName = null;
            Name = name;
            FilePath = null;
            Disable = disable;
            // With no address, FileName is null when the record is built with size 40, texture
            // size 512, both flags true, shader 0 and scale 1. The engine call gets a null path.
            font = new CA3D_FONT(FileName, 40, 512, true, true, 0, 1);
            MainWindow.EVNEBEX.UpdateFont_CA3D(-1, FilePath, font);
            CheckReference();
        }

        public Font(int i, string adres, float q, int s, bool ltr, bool al, bool disable = false)
        {
            Index = i;
            Address = adres;
            AssetType = ResourceType.Font;
            Icon = @"..\Image\FontDoc.png";
            // For an address of C:\Assets\Title.ttf, FileName becomes Title.ttf, Name becomes
            // Title, and FilePath becomes C:\Assets\ with the trailing backslash appended here.
            FileName = Path.GetFileName(Address);
            Name = Path.GetFileNameWithoutExtension(Address);
            FilePath = Path.GetDirectoryName(adres) + "\\";
            Disable = disable;
            font = new CA3D_FONT(FileName, q, s, ltr, al, 0, 1);
            // The engine is called with -1 while Index keeps the value passed in, so the return
            // value is not used.
            MainWindow.EVNEBEX.UpdateFont_CA3D(-1, FilePath, font);
            CheckReference();
        }
        #endregion Constructors

        #region Methods

        public override object GetClass()
        {
            // Refreshes the held record from the engine. Unlike scene objects, no PreObject
            // snapshot is kept.
            MainWindow.EVNEBEX.GetFont_CA3D(Index, font);
            return font;
        }

        public override object GetClassWithoutUpdate()
        {
            return font;
        }

        public override void SetClass(TagClass obj)
        {
            font = Utils.Clone<CA3D_FONT>(obj.Main as CA3D_FONT);
            // When the tag carries another Font, its file details are copied over. Disable can
            // only be cleared here, and only if the source is enabled and the copied Address is
            // non-empty; it is never set to true.
            if (obj.Tag != null)
            {
                Font temp = obj.Tag as Font;
                Address = temp.Address;
                FileName = temp.FileName;
                FilePath = temp.FilePath;
                if (!temp.Disable && !string.IsNullOrEmpty(Address))
                    Disable = false;
            }
            MainWindow.EVNEBEX.UpdateFont_CA3D(Index, FilePath, font);
            AddToSaveList();
        }

        public void Update(float s, int ts, bool ltr, bool aload, int sidx, float scale)
        {
            // Builds a fresh record, so any field not given as an argument goes back to the
            // CA3D_FONT constructor's value.
            font = new CA3D_FONT(FileName, s, ts, ltr, aload, sidx, scale);
            MainWindow.EVNEBEX.UpdateFont_CA3D(Index, FilePath, font);
            CheckReference();
            AddToSaveList();
        }

        public void Load()
        {
            // File.Exists is false for a null or empty Address, so placeholder fonts never trigger
            // a load.
            if (File.Exists(Address))
                MainWindow.EVNEBEX.FontLoad(Index, FilePath);
        }

        public void CheckReference()
        {
            // The shader link has no level, so -1 is passed; the property name sindex must match
            // the CA3D_FONT field it names.
            ReferenceChecker.AddProperty(this, new Property(0, "sindex", "Shader", ""), ResourceType.Shader, font.sindex, -1);
        }

        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetFont_CA3D(Index, font);
            // Sets the field named by the property, here sindex, to 0 by reflection after
            // refreshing the record from the engine.
            typeof(CA3D_FONT).GetField(usage.Property.Name).SetValue(font, 0);
            MainWindow.EVNEBEX.UpdateFont_CA3D(Index, FilePath, font);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            font = obj as CA3D_FONT;
            if (References != null && References.Count > 0)
            {
                // Each entry writes the referenced object's Index into the field it names; a null
                // or empty list pushes the record unchanged.
                foreach (var r in References)
                    typeof(CA3D_FONT).GetField(r.Property.Name).SetValue(font, r.Object.Index);
            }
            MainWindow.EVNEBEX.UpdateFont_CA3D(Index, FilePath, font);
        }
        #endregion Methods
    }
}
