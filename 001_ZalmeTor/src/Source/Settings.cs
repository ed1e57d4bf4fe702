/*
 * Keeps the editor's user preferences in static fields and persists them as a
 * BinaryFormatter-serialized Hashtable in App.CurrentDirectory. Most property setters write the
 * field and call Save at once, so each change rewrites the whole file. LastMessageID, AppVersion
 * and NewUpdateVersionCode only change memory; the first two of these are written by the next Save
 * that another change triggers. Load reads Settings.cse, or falls back to the older
 * CA3DSettings.cat, and assigns values through the same setters with Loading set so their Saves
 * are skipped. AppVersion is neither saved nor loaded.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace ZalmeTor.Source
{
    [Serializable]
    public static class Settings
    {
        /// <summary>
        /// True while Load runs, so Save returns without writing and Load's setter calls don't
        /// rewrite the file once per key.
        /// </summary>
        private static bool Loading = false;
        private static string SettingsFileNameOld = "CA3DSettings.cat";
        private static string SettingsFileNameNew = "Settings.cse";
        private static string appopenfiledirectory = "";
        private static string appsavefiledirectory = "";
        private static string openfontdirectory = "";
        private static string opentexturedirectory = "";
        private static string opensounddirectory = "";
        private static string openvideodirectory = "";
        private static string openmeshdirectory = "";
        private static string openactiondirectory = "";
        private static string saveactiondirectory = "";
        private static string openshaderdirectory = "";
        private static string saveshaderdirectory = "";
        private static string savekeystoredirectory = "";
        private static string openimagedirectory = "";
        private static string curlanguage = "en-US";
        private static string appid = "";
        private static bool appenable = true;
        private static bool enabletlsssl = false;
        private static bool registerfileextention = false;
        private static int lastmessageid = 0;
        private static int appversion = 0;
        /// <summary>
        /// Upper bound on RecentFile, enforced by AddToRecentFiles; the Queue constructor argument
        /// below is only an initial capacity and puts no limit on the queue.
        /// </summary>
        private static int RecentCapacity = 30;
        /// <summary>
        /// Starts at the running build's App.VersionCode until Load replaces it; a file lacking the
        /// key loads 0 instead.
        /// </summary>
        private static int newupdateversioncode = App.VersionCode;
        private static bool seenintrostep = false;
        /// <summary>
        /// Holds the oldest path at the head and the newest at the tail.
        /// </summary>
        private static Queue<string> RecentFile = new Queue<string>(RecentCapacity);
        private static UserInfo user;

        public static string AppOpenFileDirectory
        {
            get { return appopenfiledirectory; }
            set
            {
                appopenfiledirectory = value;
                Save();
            }
        }

        public static string AppSaveFileDirectory
        {
            get { return appsavefiledirectory; }
            set
            {
                appsavefiledirectory = value;
                Save();
            }
        }

        public static string OpenFontDirectory
        {
            get { return openfontdirectory; }
            set
            {
                openfontdirectory = value;
                Save();
            }
        }

        public static string OpenTextureDirectory
        {
            get { return opentexturedirectory; }
            set
            {
                opentexturedirectory = value;
                Save();
            }
        }

        public static string OpenSoundDirectory
        {
            get { return opensounddirectory; }
            set
            {
                opensounddirectory = value;
                Save();
            }
        }

        public static string OpenVideoDirectory
        {
            get { return openvideodirectory; }
            set
            {
                openvideodirectory = value;
                Save();
            }
        }

        public static string OpenMeshDirectory
        {
            get { return openmeshdirectory; }
            set
            {
                openmeshdirectory = value;
                Save();
            }
        }

        public static string OpenActionDirectory
        {
            get { return openactiondirectory; }
            set
            {
                openactiondirectory = value;
                Save();
            }
        }

        public static string SaveActionDirectory
        {
            get { return saveactiondirectory; }
            set
            {
                saveactiondirectory = value;
                Save();
            }
        }

        public static string OpenShaderDirectory
        {
            get { return openshaderdirectory; }
            set
            {
                openshaderdirectory = value;
                Save();
            }
        }

        public static string SaveShaderDirectory
        {
            get { return saveshaderdirectory; }
            set
            {
                saveshaderdirectory = value;
                Save();
            }
        }

        public static string SaveKeyStoreDirectory
        {
            get { return savekeystoredirectory; }
            set
            {
                savekeystoredirectory = value;
                Save();
            }
        }

        public static string OpenImageDirectory
        {
            get { return openimagedirectory; }
            set
            {
                openimagedirectory = value;
                Save();
            }
        }

        public static int LastMessageID
        {
            get { return lastmessageid; }
            set
            {
                lastmessageid = value;
            }
        }

        public static int AppVersion
        {
            get { return appversion; }
            set
            {
                appversion = value;
            }
        }

        public static string AppID
        {
            get { return appid ; }
            set
            {
                appid = value;
                Save();
            }
        }

        public static bool AppEnable
        {
            get { return appenable; }
            set
            {
                appenable = value;
                Save();
            }
        }

        public static bool EnableTlsSsl
        {
            get { return enabletlsssl; }
            set
            {
                enabletlsssl = value;
                Save();
            }
        }

        public static UserInfo User { get { return user; }
            set
            {
                user = value;
                Save();
            }
        }

        /// <summary>
        /// Unlike the other saving setters, assigning the value already held triggers no Save.
        /// </summary>
        public static string CurrentLanguage
        {
            get { return curlanguage; }
            set
            {
                if (curlanguage != value)
                {
                    curlanguage = value;
                    Save();
                }
            }
        }

        public static bool RegisterFileExtention
        {
            get { return registerfileextention; }
            set
            {
                registerfileextention = value;
                Save();
            }
        }

        public static bool SeenIntroStep
        {
            get { return seenintrostep; }
            set
            {
                seenintrostep = value;
                Save();
            }
        }

        public static int NewUpdateVersionCode
        {
            get { return newupdateversioncode; }
            set
            {
                newupdateversioncode = value;
            }
        }

        /// <summary>
        /// Moves FilePath to the newest end and trims the oldest entries beyond RecentCapacity.
        /// With 30 stored paths, a new path makes 31, so overfill is 1 and the oldest is dequeued.
        /// Re-adding a stored path rebuilds the queue without it first, so the count stays 30 and
        /// nothing is dropped. The directory field is set directly so only one Save runs.
        /// </summary>
        public static void AddToRecentFiles(string FilePath)
        {
            appopenfiledirectory = Path.GetDirectoryName(FilePath);
            if (RecentFile.Any(p => p == FilePath))
                RecentFile = new Queue<string>(RecentFile.Where(p => p != FilePath));
            RecentFile.Enqueue(FilePath);
            int overfill = RecentFile.Count - RecentCapacity;
            for (int i = 0; i < overfill; i++)
                RecentFile.Dequeue();
            Save();
        }

        /// <summary>
        /// Sets the field rather than AppOpenFileDirectory so that Save runs once.
        /// </summary>
        public static void SetOpenDirectory(string FilePath)
        {
            appopenfiledirectory = Path.GetDirectoryName(FilePath);
            Save();
        }

        /// <summary>
        /// Removes every occurrence of FilePath and keeps the order of the remaining paths.
        /// </summary>
        public static void RemoveRecentFilePath(string FilePath)
        {
            RecentFile = new Queue<string>(RecentFile.Where(p => p != FilePath));
            Save();
        }

        /// <summary>
        /// Returns a new list ordered newest first, since the queue keeps the newest path at its
        /// tail.
        /// </summary>
        public static List<string> GetRecentFileList()
        {
            return RecentFile.Reverse().ToList();
        }

        /// <summary>
        /// Restricts what Load may deserialize. Each type name the formatter passes in resolves
        /// only if it is one of the listed framework types or is defined in this application's
        /// assembly. Any other name, or one that doesn't resolve, throws SerializationException,
        /// which Load's catch passes to ErrorHandler.
        /// </summary>
        private sealed class SettingsBinder : System.Runtime.Serialization.SerializationBinder
        {
            private static readonly Type[] Allowed = { typeof(Hashtable), typeof(Queue<string>), typeof(string[]), typeof(object[]), typeof(string), typeof(int), typeof(bool), typeof(long), typeof(DateTime) };

            public override Type BindToType(string assemblyName, string typeName)
            {
                Type t = Type.GetType(typeName + ", " + assemblyName, false);
                if (t != null && (Allowed.Contains(t) || t.Assembly == typeof(Settings).Assembly))
                    return t;
                throw new System.Runtime.Serialization.SerializationException("Unexpected type in settings file: " + typeName);
            }
        }

        /// <summary>
        /// Returns without changing anything when neither settings file exists. Otherwise it reads
        /// the newer file if present, else the old one, and assigns each stored value through its
        /// property. Finally it applies the loaded language.
        /// </summary>
        public static void Load()
        {
            bool ConvertState = false;
            if (!File.Exists(App.CurrentDirectory + SettingsFileNameNew))
            {
                if (File.Exists(App.CurrentDirectory + SettingsFileNameOld))
                    ConvertState = true;
                else
                    return;
            }
            Loading = true;
            FileStream fs = null;
            try
            {
                Hashtable hash;
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Binder = new SettingsBinder();
                string filename;
                // The old file has the same Hashtable layout, so only the file name differs here.
                if (!ConvertState) filename = App.CurrentDirectory + SettingsFileNameNew; else filename = App.CurrentDirectory + SettingsFileNameOld;
                using (fs = new FileStream(filename, FileMode.Open))
                {
                    hash = (Hashtable)bf.Deserialize(fs);
                }
                // Keys read through ToString without a null check must be present: the Hashtable
                // indexer returns null for a missing key, ToString then throws, and the catch
                // reports it. Settings assigned before that point keep their loaded values; later
                // ones keep their previous values.
                AppOpenFileDirectory = hash["AppOpenFileDirectory"].ToString();
                AppSaveFileDirectory = hash["AppSaveFileDirectory"].ToString();
                OpenFontDirectory = hash["OpenFontDirectory"].ToString();
                OpenTextureDirectory = hash["OpenTextureDirectory"].ToString();
                OpenSoundDirectory = hash["OpenSoundDirectory"].ToString();
                OpenMeshDirectory = hash["OpenMeshDirectory"].ToString();
                OpenActionDirectory = hash["OpenActionDirectory"].ToString();
                SaveActionDirectory = hash["SaveActionDirectory"].ToString();
                OpenShaderDirectory = hash["OpenShaderDirectory"].ToString();
                SaveShaderDirectory = hash["SaveShaderDirectory"].ToString();
                SaveKeyStoreDirectory = hash["SaveKeyStoreDirectory"].ToString();
                OpenImageDirectory = hash["OpenImageDirectory"].ToString();
                // Keys checked for null fall back to a default, so files saved before those keys
                // existed still load.
                OpenVideoDirectory = hash["OpenVideoDirectory"] != null ? hash["OpenVideoDirectory"].ToString() : "";
                LastMessageID = hash["LastMessageID"] != null ? int.Parse(hash["LastMessageID"].ToString()) : 0;
                AppID = hash["AppID"].ToString();
                AppEnable = hash["AppEnable"] != null ? bool.Parse(hash["AppEnable"].ToString()) : true;
                EnableTlsSsl = hash["EnableTlsSsl"] != null ? bool.Parse(hash["EnableTlsSsl"].ToString()) : true;
                User = hash["UserInfo"] as UserInfo;
                CurrentLanguage = hash["CurrentLanguage"] != null ? hash["CurrentLanguage"].ToString() : "en-US";
                // The whole queue is replaced only when the key is present; otherwise the current
                // queue stays.
                if (hash["RecentFiles"] != null)
                    RecentFile = hash["RecentFiles"] as Queue<string>;
                RegisterFileExtention = hash["RegisterFileExtention"] != null ? bool.Parse(hash["RegisterFileExtention"].ToString()) : false;
                SeenIntroStep = hash["SeenIntroStep"] != null ? bool.Parse(hash["SeenIntroStep"].ToString()) : false;
                NewUpdateVersionCode = hash["NewUpdateVersionCode"] != null ? int.Parse(hash["NewUpdateVersionCode"].ToString()) : 0;
                // Runs only if every line above succeeded.
                App.SetForceLanguageDictionary(CurrentLanguage);
            }
            catch (Exception e)
            {
                ErrorHandler.Handle(e, false);
            }
            finally
            {
                fs?.Close();
            }
            // Cleared after the try block, so saving is re-enabled even when loading failed.
            Loading = false;
        }

        /// <summary>
        /// Builds a fresh Hashtable of every persisted setting and serializes it to Settings.cse
        /// with FileMode.Create, which replaces any earlier content. Does nothing while Load is
        /// running.
        /// </summary>
        public static void Save()
        {
            if (!Loading)
            {
                FileStream fs = null;
                try
                {
                    Hashtable hash = new Hashtable();
                    hash.Add("AppOpenFileDirectory", AppOpenFileDirectory);
                    hash.Add("AppSaveFileDirectory", AppSaveFileDirectory);
                    hash.Add("OpenFontDirectory", OpenFontDirectory);
                    hash.Add("OpenTextureDirectory", OpenTextureDirectory);
                    hash.Add("OpenSoundDirectory", OpenSoundDirectory);
                    hash.Add("OpenVideoDirectory", OpenVideoDirectory);
                    hash.Add("OpenMeshDirectory", OpenMeshDirectory);
                    hash.Add("OpenActionDirectory", OpenActionDirectory);
                    hash.Add("SaveActionDirectory", SaveActionDirectory);
                    hash.Add("OpenShaderDirectory", OpenShaderDirectory);
                    hash.Add("SaveShaderDirectory", SaveShaderDirectory);
                    hash.Add("SaveKeyStoreDirectory", SaveKeyStoreDirectory);
                    hash.Add("OpenImageDirectory", OpenImageDirectory);
                    hash.Add("LastMessageID", LastMessageID);
                    hash.Add("AppID", AppID);
                    hash.Add("AppEnable", AppEnable);
                    hash.Add("EnableTlsSsl", EnableTlsSsl);
                    hash.Add("UserInfo", User);
                    // The queue object itself is stored, so its oldest-first order survives a save
                    // and load.
                    hash.Add("RecentFiles", RecentFile);
                    hash.Add("CurrentLanguage", CurrentLanguage);
                    hash.Add("RegisterFileExtention", RegisterFileExtention);
                    hash.Add("SeenIntroStep", SeenIntroStep);
                    hash.Add("NewUpdateVersionCode", NewUpdateVersionCode);
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    using (fs = new FileStream(App.CurrentDirectory + SettingsFileNameNew, FileMode.Create))
                    {
                        bf.Serialize(fs, hash);
                    }
                    // Deleted only after the new file was written without an exception, so once
                    // the new format exists the old file is not read again.
                    if(File.Exists(App.CurrentDirectory + SettingsFileNameOld))
                        File.Delete(App.CurrentDirectory + SettingsFileNameOld);
                }
                catch (Exception e)
                {
                    ErrorHandler.Handle(e, true);
                }
                finally
                {
                    fs?.Close();
                }
            }
        }
    }
}
