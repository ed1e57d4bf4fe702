/*
 * Represents a video file asset by directory (Address) and file name (FileName), and copies both
 * into a CA3D_VIDEOFILE struct sent to MainWindow.EVNEBEX. FullPath splits an incoming path into
 * those two parts. Update pushes the struct only when both are set, and otherwise shows a warning.
 * SetClass restores them from a snapshot whose Tag is another VideoFile. CheckLoadFromCastFile
 * loads a matching ".cast" file from the asset directory at most once.
 */
using ZalmeTor.Source;
using System;
using System.Collections.Generic;
using System.IO;

namespace ZalmeTor.Model
{
    [Serializable]
    public class VideoFile : Asset,IReferenceChecker
    {
        #region GetSet
        public string Address { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// Address keeps a trailing backslash so the getter can simply join the parts, e.g.
        /// "media\clip.avi" gives Address "media\" and FileName "clip.avi". A null or empty value
        /// clears both.
        /// </summary>
        public string FullPath
        {
            get { return Address + FileName; }
            set {
                if (!string.IsNullOrEmpty(value))
                {
                    FileName = Path.GetFileName(value);
                    Address = Path.GetDirectoryName(value) + "\\";
                }
                else
                {
                    FileName = "";
                    Address = "";
                } }
        }
        #endregion

        public CA3DCLR.CA3D_VIDEOFILE videofile;
        /// <summary>
        /// Set by CheckLoadFromCastFile once the cast file has been loaded.
        /// </summary>
        public bool Loaded = false;

        #region Constructors
        /// <summary>
        /// Index stays i; -1 is passed to UpdateVideoFile_CA3D and its result is not used. Name is
        /// the file name without extension, which CheckLoadFromCastFile uses to build the cast file
        /// name.
        /// </summary>
        public VideoFile(int i,bool aload,string adres)
        {
            videofile = new CA3DCLR.CA3D_VIDEOFILE();
            Index = i;
            FullPath = adres;
            AssetType = ResourceType.VideoFile;
            Icon = "..\\Image\\VideoFileDoc.png";
            Name = Path.GetFileNameWithoutExtension(adres);
            videofile.name = this.FileName;
            videofile.path = this.Address;
            MainWindow.EVNEBEX.UpdateVideoFile_CA3D(-1, videofile);
        }
        #endregion
        #region Functions
        /// <summary>
        /// Sends and saves only when both Address and FileName are non-empty; the warning is shown
        /// with message key "Msg_SelectVideoFile" and the value 8000.
        /// </summary>
        public void Update()
        {
            if (!string.IsNullOrEmpty(Address) && !string.IsNullOrEmpty(FileName))
            {
                videofile.path = Address;
                videofile.name = FileName;
                MainWindow.EVNEBEX.UpdateVideoFile_CA3D(Index, videofile);
                AddToSaveList();
                if (!string.IsNullOrEmpty(videofile.path) && !string.IsNullOrEmpty(videofile.name))
                    Disable = false;
            }
            else
                NotifyCenter.ShowMainMessage("Msg_SelectVideoFile", MessageType.Warnning,8000);
        }
        /// <summary>
        /// Copies Address and FileName into the struct so a snapshot carries the current path;
        /// EVNEBEX is not called.
        /// </summary>
        public override object GetClass()
        {
            videofile.path = Address;
            videofile.name = FileName;
            return videofile;
        }
        public override object GetClassWithoutUpdate()
        {
            return videofile;
        }
        /// <summary>
        /// Disable is only ever cleared here, when the tagged file is not disabled and has an
        /// Address; a null Tag keeps the current Address and FileName.
        /// </summary>
        public override void SetClass(TagClass obj)
        {
            videofile = Utils.Clone<CA3DCLR.CA3D_VIDEOFILE>(obj.Main as CA3DCLR.CA3D_VIDEOFILE);
            if (obj.Tag != null)
            {
                VideoFile image = obj.Tag as VideoFile;
                Address = image.Address;
                FileName = image.FileName;
                if (image.Disable==false && !string.IsNullOrEmpty(Address))
                    Disable = false;
            }
            MainWindow.EVNEBEX.UpdateVideoFile_CA3D(Index, videofile);
            AddToSaveList();
        }
        #endregion
        /// <summary>
        /// Looks for AssetDirectory plus Name plus ".cast". If the file is missing, Loaded stays
        /// false, so a later call tries again.
        /// </summary>
        private void CheckLoadFromCastFile()
        {
            
            if(!Loaded)
            {
                string castfile = CA3DFile.AssetDirectory + Name + ".cast";
                if(File.Exists(castfile))
                {
                    MainWindow.EVNEBEX.Load_CA3D(Index, SceneIndex, (int)AssetType, castfile, true);
                    Loaded = true;
                }
            }
        }

        public void CheckReference()
        {
        }

        public void RefrenceDeleting(UsageReference usage)
        {
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
                videofile = obj as CA3DCLR.CA3D_VIDEOFILE;
                MainWindow.EVNEBEX.UpdateVideoFile_CA3D(Index, videofile);
        }
    }
}
