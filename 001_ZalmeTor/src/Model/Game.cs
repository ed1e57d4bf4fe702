/*
 * Holds the serializable game project settings: name, version, build targets and paths, Android
 * SDK levels, keystore details, permissions and camera speed. It also holds gobject, a native
 * CA3D_GAME record that mirrors the name, size and runtime options. Most setters change one
 * gobject field and then push the whole record with UpdateGameOptions_CA3D. Name, size, speed and
 * resolution use dedicated EVNEBEX calls instead. Reset restores the project-level defaults but
 * leaves gobject and RunWindowsGame as they are.
 */
using CA3DCLR;
using ZalmeTor.Source;
using System;

namespace ZalmeTor.Model
{
    [Serializable]
    public class Game
    {
        #region Properties

        public string Name { get; set; } = "My_Game";

        #endregion Properties

        #region Fields

        public string Icon;

        public string Version = "1.0";
        public int VersionCode = 1;

        public int Expire = 50;

        public string iOSBuildPath;
        public string AndroidBuildPath;
        public string WindowsBuildPath;

        /// <summary>
        /// Android API levels written as plain integers. Reset puts them back to 19 and 29.
        /// </summary>
        public int MinSdkVersion = 19;
        public int TargetSdkVersion = 29;

        public bool DisplayLandscape = false;
        public bool DisplayFullscreen = false;

        public bool BuildForWindows = true;
        public bool BuildForAndroid = false;
        public bool BuildForiOS = false;
        public bool RunWindowsGame = true;

        public bool IsKeyCreated = false;

        public string KeystoreName;
        public string AliasName;
        public string Password;
        public string FirstName;
        public string LastName;
        public string OrganizationalUnitName;
        public string OrganizationName;
        public string CityName;
        public string ProvinceName;
        public string CountryCode;
        public string KeystoreFilePath;

        /// <summary>
        /// Default resolution choice; Reset restores 4.
        /// </summary>
        public int ResolutionID = 4;
        #endregion Fields

        #region Requierd Permmision

        public bool StorageAccess = true;

        public bool WakeLock = true;

        public bool InternetAccess = false;

        public bool LocationAccess = false;

        public bool PayThrough = true;
        #endregion

        #region Oher Settings

        public float CameraSpeed = 0.02f;

        #endregion

        /// <summary>
        /// Created with the object, so the null checks below guard only against it being replaced
        /// with null later.
        /// </summary>
        public CA3D_GAME gobject = new CA3D_GAME();

        #region Constructors

        public Game()
        {
        }

        /// <summary>
        /// Restores every settings field except RunWindowsGame to its default. Icon and the path
        /// and keystore strings become empty strings rather than null. Only the camera speed is
        /// sent to the engine.
        /// </summary>
        public void Reset()
        {
            Name = "My_Game";
            Icon = "";
            Version = "1.0";
            VersionCode = 1;
            iOSBuildPath = "";
            AndroidBuildPath = "";
            WindowsBuildPath = "";
            KeystoreName = "";
            AliasName = "";
            Password = "";
            FirstName = "";
            LastName = "";
            OrganizationalUnitName = "";
            OrganizationName = "";
            CityName = "";
            ProvinceName = "";
            CountryCode = "";
            KeystoreFilePath = "";
            MinSdkVersion = 19;
            TargetSdkVersion = 29;
            DisplayLandscape = false;
            DisplayFullscreen = false;
            Expire = 50;
            ResolutionID = 4;
            BuildForWindows = true;
            BuildForAndroid = false;
            BuildForiOS = false;
            IsKeyCreated = false;
            StorageAccess = true;
            WakeLock = true;
            InternetAccess = false;
            LocationAccess = false;
            PayThrough = true;
            CameraSpeed = 0.02f;
            MainWindow.EVNEBEX.SetCameraSpeed_CA3D(CameraSpeed);
        }

        /// <summary>
        /// Name and gobject.name are set together here, with no engine call.
        /// </summary>
        public Game(string n, float w, float h)
        {
            gobject.name = Name = n;
            gobject.width = w;
            gobject.height = h;
        }

        public void UpdateName()
        {
            gobject.name = Name;
            MainWindow.EVNEBEX.SetGameName_CA3D(Name);
        }

        /// <summary>
        /// Stores the fixed width and height in gobject before sending them with
        /// SetFixWidthAndHeight_CA3D.
        /// </summary>
        public void Update(float w, float h)
        {
            if (gobject != null)
            {
                gobject.width = w;
                gobject.height = h;
                MainWindow.EVNEBEX.SetFixWidthAndHeight_CA3D(gobject.width, gobject.height);
            }
        }

        /// <summary>
        /// Sends a resolution to the engine without storing it in gobject, so it is not kept with
        /// the project.
        /// </summary>
        public void Simulation(float w, float h)
        {
            MainWindow.EVNEBEX.UpdateGameResolution_CA3D(w, h);
        }

        /// <summary>
        /// Re-sends the full gobject, for example after its fields were set directly.
        /// </summary>
        public void Update()
        {
            MainWindow.EVNEBEX.UpdateGameOptions_CA3D(gobject);
        }

        /// <summary>
        /// Keeps Name, gobject.name and gobject.fullscreen in step, then sends only the name and
        /// fullscreen flag.
        /// </summary>
        public void Update(string n, bool fullscreen)
        {
            gobject.name = Name = n;
            gobject.fullscreen = fullscreen;
            MainWindow.EVNEBEX.UpdateGameSettings_CA3D(Name, fullscreen);
        }

        /// <summary>
        /// Both enums are stored as their integer values in gobject before the full record is sent.
        /// </summary>
        public void UpdateOptions(ShadowOption so, ControlOption co)
        {
            gobject.shaopt = (int)so;
            gobject.conopt = (int)co;
            MainWindow.EVNEBEX.UpdateGameOptions_CA3D(gobject);
        }

        /// <summary>
        /// Speed goes through the dedicated GameSpeed call instead of UpdateGameOptions_CA3D.
        /// </summary>
        public void SetGameSpeed(float spd)
        {
            if (gobject != null)
            {
                gobject.speed = spd;
                MainWindow.EVNEBEX.GameSpeed(spd);
            }
        }

        /// <summary>
        /// The view mode is stored as its integer value, and then the whole options record is
        /// pushed.
        /// </summary>
        public void SetViewMode(ViewMode vmode)
        {
            if (gobject != null)
            {
                gobject.vmode = (int)vmode;
                MainWindow.EVNEBEX.UpdateGameOptions_CA3D(gobject);
            }
        }

        public void SetCurrentLanguage(int language)
        {
            if (gobject != null)
            {
                gobject.language = language;
                MainWindow.EVNEBEX.UpdateGameOptions_CA3D(gobject);
            }
        }

        public void SetStartAction(int act)
        {
            if (gobject != null)
            {
                gobject.saction = act;
                MainWindow.EVNEBEX.UpdateGameOptions_CA3D(gobject);
            }
        }

        public void SetPauseAction(int act)
        {
            if (gobject != null)
            {
                gobject.paction = act;
                MainWindow.EVNEBEX.UpdateGameOptions_CA3D(gobject);
            }
        }

        /// <summary>
        /// Re-sends the stored speed so the engine matches gobject again.
        /// </summary>
        public void Refresh()
        {
            if (gobject != null)
                MainWindow.EVNEBEX.GameSpeed(gobject.speed);
        }
        #endregion Constructors
    }
}
