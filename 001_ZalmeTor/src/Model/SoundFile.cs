/*
 * Represents a sound file asset whose location is split into a directory Address ending in a
 * backslash and a FileName; both are copied into the engine struct's path and name before it is
 * sent. A reload flag in that struct asks the engine to reread the file when the location changes,
 * and Update clears it after each push. Play and Stop first load a matching .cast file from the
 * asset directory, once, and then act only when the asset is not disabled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

using ZalmeTor.Source;

namespace ZalmeTor.Model
{
    [Serializable()]
    public class SoundFile : Asset, IReferenceChecker
    {
        public string Address { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// Splits a non-empty path, so sounds\a.wav gives FileName a.wav and Address sounds\ ; a
        /// path that differs from the current one sets the reload flag, and an empty value clears
        /// both parts without touching the flag.
        /// </summary>
        public string FullPath
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (value != Address + FileName)
                        soundfile.reload = true;

                    FileName = System.IO.Path.GetFileName(value);
                    Address = System.IO.Path.GetDirectoryName(value) + "\\";
                }
                else
                {
                    FileName = "";
                    Address = "";
                }
            }
            get { return Address + FileName; }
        }
        public bool Loaded = false; //Lazy Load
        public CA3DCLR.CA3D_SOUNDFILE soundfile;

        public SoundFile(int i, bool aload, string adres)
        {
            // Allocated before FullPath is assigned because the setter writes soundfile.reload.
            soundfile = new CA3DCLR.CA3D_SOUNDFILE();
            Index = i;
            FullPath = adres;
            AssetType = ResourceType.SoundFile;
            Icon = "..\\Image\\SoundFileDoc.png";

            Name = System.IO.Path.GetFileNameWithoutExtension(adres);
            soundfile.autoload = aload;
            // Reload is forced on for the new entry, whatever the setter decided.
            soundfile.reload = true;
            soundfile.name = FileName;
            soundfile.path = Address;
            MainWindow.EVNEBEX.UpdateSoundFile_CA3D(-1, soundfile);
        }
        public void Update()
        {
            // Both parts are required; if either is missing, nothing is sent and a warning is
            // shown instead.
            if (!string.IsNullOrEmpty(Address) && !string.IsNullOrEmpty(FileName))
            {
                // Reload is requested when the file name differs, or when the FullPath setter
                // already requested it.
                soundfile.reload = soundfile.reload || soundfile.name != FileName;
                soundfile.path = Address;
                soundfile.name = FileName;
                MainWindow.EVNEBEX.UpdateSoundFile_CA3D(Index, soundfile);

                // Cleared after the push so the next Update reloads only if the name or path
                // changes again.
                soundfile.reload = false;
                AddToSaveList();
                if (!string.IsNullOrEmpty(soundfile.path) && !string.IsNullOrEmpty(soundfile.name))
                    Disable = false;
            }
            else
                NotifyCenter.ShowMainMessage("Msg_SelectSoundFile", MessageType.Warnning);
        }

        #region Memory
        public override object GetClass()
        {
            soundfile.path = Address;
            soundfile.name = FileName;
            return soundfile;
        }
        public override object GetClassWithoutUpdate() { return soundfile; }
        public override void SetClass(TagClass obj)
        {
            soundfile = Utils.Clone(obj.Main as CA3DCLR.CA3D_SOUNDFILE);
            // The Tag snapshot restores the location by assigning the fields directly, which
            // bypasses the FullPath setter and its reload check; Disable can be cleared here but
            // is not set.
            if (obj.Tag != null)
            {
                SoundFile s = obj.Tag as SoundFile;
                Address = s.Address;
                FileName = s.FileName;
                if (!s.Disable && !string.IsNullOrEmpty(Address))
                    Disable = false;
            }
            MainWindow.EVNEBEX.UpdateSoundFile_CA3D(Index, soundfile);

            AddToSaveList();
        }
        #endregion

        #region SoundFile Control
        private void CheckLoadFromCastFile()
        {
            if (!Loaded)
            {
                // For Name "a" this is AssetDirectory followed by a.cast. Loaded is set only when
                // the file exists, so a missing file is looked for again on every Play or Stop.
                string path = CA3DFile.AssetDirectory + Name + ".cast";
                if (File.Exists(path))
                {
                    MainWindow.EVNEBEX.Load_CA3D(Index, SceneIndex, (int)AssetType, path,true);
                    Loaded = true;
                }
            }
        }
        public void Play()
        {
            CheckLoadFromCastFile();
            if(!Disable)
                MainWindow.EVNEBEX.SoundFileCtrl(Index, true, Address);
            else
                NotifyCenter.ShowMainMessage("Msg_SelectSoundFile", MessageType.Warnning);
        }
        public void Stop()
        {
            CheckLoadFromCastFile();
            if (!Disable)
                MainWindow.EVNEBEX.SoundFileCtrl(Index, false, Address);
            else
                NotifyCenter.ShowMainMessage("Msg_SelectSoundFile", MessageType.Warnning);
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
            soundfile = obj as CA3DCLR.CA3D_SOUNDFILE;
            MainWindow.EVNEBEX.UpdateSoundFile_CA3D(Index, soundfile);
        }
        #endregion
    }
}
