/*
 * Keeps the project's asset tables as lists: functions, actions, shaders, fonts, languages, game
 * strings, textures, sound and video files, variables, lists, data files, and per-screen keyboard
 * and mouse bindings. For most tables, a Default* method adds the built-in entries and sets the
 * matching Index* counter to the list length, and the Add* method then takes the next value from
 * that counter. Load* methods pass the default entries to the native engine through
 * MainWindow.EVNEBEX, so the Default* methods must run first. PasteAssets re-creates copied assets
 * in a scene and gives each one the copied class object. Most getters return the stored lists
 * themselves, so changes made by a caller are seen by every other user.
 */
using CA3DCLR;
using ZalmeTor.RenleNex;
using ZalmeTor.Controls;
using ZalmeTor.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using Variable = ZalmeTor.Model.Variable;

namespace ZalmeTor.Source
{
    public partial class Resources
    {
        
        /// <summary>
        /// Re-creates each asset in AssetCopyList. When SceneIndex is -1, each copy goes into its
        /// source asset's own scene. Otherwise all copies go into the given scene. When
        /// select_new_items is false, lst stays null and RefreshAssetList receives null.
        /// </summary>
        public void PasteAssets(int SceneIndex = -1, bool select_new_items = false)
        {
            // An exception in any iteration stops the loop and goes to ErrorHandler. Assets
            // already created stay in place, and the list refresh is skipped.
            try
            {
                if (AssetCopyList != null && AssetCopyList.Count > 0)
                {
                    List<Asset> lst = null;
                    if (select_new_items) lst = new List<Asset>();
                    foreach (Asset ca in AssetCopyList)
                    {
                        Asset a;

                        // The copied asset's own scene is the default target. It is replaced just
                        // below when the caller names a scene.
                        int SceneIdex = ca.SceneIndex;
                        object Code = ca.GetClass();

                        if (SceneIndex != -1) SceneIdex = SceneIndex;

                        // Types other than the two mesh types get a new, empty item (-1 is
                        // passed). A static mesh first has its engine mesh cloned from the source
                        // index and scene into the target scene, and the returned index r is given
                        // to AddNewItem. An animated mesh is added as an item of type Elf.
                        if (ca.AssetType != ResourceType.StaticMesh && ca.AssetType != ResourceType.AnimateMesh)
                            a = App.MainWin.AddNewItem(ca.AssetType, SceneIdex, -1);
                        else
                            if (ca.AssetType == ResourceType.StaticMesh)
                        {
                            int r = MainWindow.EVNEBEX.CloneMesh_CA3D(ca.Index, ca.SceneIndex , SceneIdex);
                            a = App.MainWin.AddNewItem(ca.AssetType, SceneIdex, r);
                        }
                        else
                            a = App.MainWin.AddNewItem(ResourceType.Elf, SceneIdex, -1);
                        

                        // The class object takes the new item's generated name. CA3D_ASSET exposes
                        // name directly. Other types are set through reflection on a public field
                        // called "name", and the ?. skips types that have no such field.
                        CA3D_ASSET cal = Code as CA3D_ASSET;
                        if (cal != null) cal.name = a.Name;
                        else Code.GetType().GetField("name")?.SetValue(Code, a.Name);

                        // Wraps the copied class object together with its source asset, then tells
                        // the engine the new name using the new item's index, scene and numeric
                        // type.
                        a.SetClass(new TagClass(Code, ca, true));
                        MainWindow.EVNEBEX.UpdateAssetName_CA3D((a as Asset).Index, (a as Asset).SceneIndex, (int)(a as Asset).AssetType, a.Name);

                        if (select_new_items) lst.Add(a);
                    }
                    App.MainWin.RefreshAssetList(lst);

                }

            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, true);
            }
        }

        public void DefaultGameSettings()
        {
            // Resets the game settings to the name "MyGame" and a 1366 x 768 size.
            game = new Game("MyGame", 1366f, 768f);
        }

        public Game GetGameSettings()
        {
            return game;
        }

        public void SetGameSettings(Game g)
        {
            game = g;
        }

        /// <summary>
        /// GetGameSettings hands out the stored instance. This method instead returns whatever
        /// Utils.Clone produces from it.
        /// </summary>
        public Game GetGameSettingsCopy()
        {
            return Utils.Clone(game);
        }

        public int FunctionsCount
        {
            get
            {
                return function.Count;
            }
        }

        public FunctionProperty GetFunction(int idx)
        {
            return function[idx];
        }

        /// <summary>
        /// Returns the live list. SetFunctionsList replaces the field, but it does not change the
        /// references that DefaultFunctions passed to CODAParser and ActionCtrl.
        /// </summary>
        public List<FunctionProperty> GetFunctionsList()
        {
            return function;
        }

        public List<FunctionProperty> GetSetFunctionsList()
        {
            return setfunctions;
        }

        public List<FunctionProperty> GetGetFunctionsList()
        {
            return getfunctions;
        }

        public void SetFunctionsList(List<FunctionProperty> lst)
        {
            function = lst;
        }

        public void SetSetFunctionsList(List<FunctionProperty> lst)
        {
            setfunctions = lst;
        }

        public void SetGetFunctionsList(List<FunctionProperty> lst)
        {
            getfunctions = lst;
        }

        /// <summary>
        /// Builds the function tables from the engine. Each engine function is read into a
        /// CA3D_CMDP record, and its comma-separated parame text becomes a list of ResourceType
        /// values. Only the first parcnt entries are parsed, so parame must hold at least that many
        /// numbers or ss[j] throws. For example, parame "3,5" with parcnt 2 gives [(ResourceType)3,
        /// (ResourceType)5].
        /// </summary>
        public void DefaultFunctions()
        {
            int cnt = MainWindow.EVNEBEX.GetFunctionsCount_CA3D();

            for (int i = 0; i < cnt; i++)
            {
                CA3D_CMDP f = new CA3D_CMDP();

                MainWindow.EVNEBEX.GetFunction_CA3D(i, f);

                string[] ss = f.parame.Split(new char[] { ',' });

                List<ResourceType> lst = new List<ResourceType>();

                if (f.parcnt > 0)
                {
                    for (int j = 0; j < f.parcnt; j++)
                        lst.Add((ResourceType)int.Parse(ss[j]));
                }

                FunctionProperty p = new FunctionProperty { Code = f.codecd, Name = f.cdname, Type = (ResourceType)f.typecd, MType = (MethodeType)f.typeme, Parameter = lst, ReturnType=(ResourceType)f.retype };

                function.Add(p);
                // A GetSet function goes into both the get list and the set list, as well as the
                // full list.
                if (p.MType == MethodeType.GET || p.MType == MethodeType.GetSet)
                    getfunctions.Add(p);
                if (p.MType == MethodeType.SET || p.MType == MethodeType.GetSet)
                    setfunctions.Add(p);
            }

            // The parser and the action control receive this same list object, not a copy.
            CODAParser.SetFunctions(function);
            ActionCtrl.FunctionLst = function;
        }

        public int ActionsCount
        {
            get 
            {
                return action.Count;
            }
        }

        /// <summary>
        /// A negative index returns a new placeholder named "None" with Index -1 that is not stored
        /// in the list. An index past the end throws.
        /// </summary>
        public ActionGame GetAction(int idx)
        {
            if (idx > -1)
                return action[idx];
            else
                return new ActionGame { Index = -1, Name = "None" };
        }

        public List<ActionGame> GetActionsList()
        {
            return action;
        }

        /// <summary>
        /// Asks the engine for the command count of each action, matching list position to engine
        /// action index. Position 0, the "ACTION" entry with empty Code, is skipped.
        /// </summary>
        public void InitAction()
        {
            for (int i = 1; i < action.Count; i++)
                action[i].CommandCount = MainWindow.EVNEBEX.GetActionCommandCount_CA3D(i);
        }

        public void DefaultAction()
        {

            // The first six built-in actions are locked and cannot be deleted. The last three can
            // be edited and deleted. Code holds each action's command text, and some entries have
            // several lines separated by \n.
            action.Add(new ActionGame { Index = 0, Lock = true, CanDelete = false, Name = "ACTION", AssetType = ResourceType.Action, Code = "", CompileCode = true });
            action.Add(new ActionGame { Index = 1, Lock = true, CanDelete = false, Name = "ShowMessageBox", AssetType = ResourceType.Action, Code = "10022│203│0│5│", CompileCode = true });
            action.Add(new ActionGame { Index = 2, Lock = true, CanDelete = false, Name = "HideMessageBox", AssetType = ResourceType.Action, Code = "10023│", CompileCode = true });
            action.Add(new ActionGame { Index = 3, Lock = true, CanDelete = false, Name = "PauseGame", AssetType = ResourceType.Action, Code = "10013│", CompileCode = true });
            action.Add(new ActionGame { Index = 4, Lock = true, CanDelete = false, Name = "GotoFirstScreen", AssetType = ResourceType.Action, Code = "10000│500│0│1│\n10014│", CompileCode = true });
            action.Add(new ActionGame { Index = 5, Lock = true, CanDelete = false, Name = "OpenLink", AssetType = ResourceType.Action, Code = "10905│12│0│https://www.gamestudio.example│", CompileCode = true });
            action.Add(new ActionGame { Index = 6, Lock = false, CanDelete = true, Name = "LoadLevel", AssetType = ResourceType.Action, Code = "10002│700│0│0│\n10000│500│0│2│\n10014│", CompileCode = true });
            action.Add(new ActionGame { Index = 7, Lock = false, CanDelete = true, Name = "ChangeLanguage", AssetType = ResourceType.Action, Code = "10007│202│0│0│", CompileCode = true });
            action.Add(new ActionGame { Index = 8, Lock = false, CanDelete = true, Name = "ExitGame", AssetType = ResourceType.Action, Code = "10012│", CompileCode = true });

            // The counter becomes 9 here, so the first user action gets index 9.
            IndexActionGame = action.Count;
        }

        public Asset AddAction()
        {
            // The index is the counter before the increment, and the name uses the value after it.
            // With the counter at 9, the action gets index 9 and the name "Action10". D2 pads to
            // two digits, so a counter of 5 gives "Action05" and 100 gives "Action100". The other
            // Add* methods follow the same pattern.
            int idx = IndexActionGame++;
            string nm = "Action" + IndexActionGame.ToString("D2");
            ActionGame a = new ActionGame(idx, nm);
            action.Add(a);
            return a;
        }

        public int ShaderCount
        {
            get
            {
                return shader.Count;
            }
        }

        public Shader GetShader(int idx)
        {
            return shader[idx];
        }

        public List<Shader> GetShaderList()
        {
            return shader;
        }

        public void DefaultShaders()
        {
            // Each built-in shader's source text is read by name from the application's resource
            // strings. ResourceManager.GetString returns null when no string has that name.
            shader.Add(new Shader (0, "FontShader", Properties.Resources.ResourceManager.GetString("FontShader")) { CanDelete = false, Lock = true });
            shader.Add(new Shader (1, "MarkerShader", Properties.Resources.ResourceManager.GetString("MarkerShader")) { CanDelete = false, Lock = true });
            shader.Add(new Shader (2, "ImageShader", Properties.Resources.ResourceManager.GetString("ImageShader")) { CanDelete = false, Lock = true });
            shader.Add(new Shader (3, "ParticleSysShader", Properties.Resources.ResourceManager.GetString("ParticleSysShader")) { CanDelete = false, Lock = true });
            shader.Add(new Shader (4, "ShadowShader", Properties.Resources.ResourceManager.GetString("ShadowShader")) { CanDelete = false, Lock = true });
            shader.Add(new Shader (5, "MainShader", Properties.Resources.ResourceManager.GetString("MainShader")) { CanDelete = false, Lock = true });
            shader.Add(new Shader (6, "AnimateShader", Properties.Resources.ResourceManager.GetString("AnimateShader")) { CanDelete = false, Lock = true });
            shader.Add(new Shader (7, "BumpShader", Properties.Resources.ResourceManager.GetString("BumpShader")) { CanDelete = false, Lock = true });
            shader.Add(new Shader (8, "PostProcessShader", Properties.Resources.ResourceManager.GetString("PostProcessShader")) { CanDelete = false, Lock = true });
            shader.Add(new Shader(9, "BlurShader", Properties.Resources.ResourceManager.GetString("BlurShader")) { CanDelete = false, Lock = true });

            IndexShader = shader.Count;
        }

        public Asset AddShader()
        {
            int idx = IndexShader++;
            string nm = "Shader" + IndexShader.ToString("D2");
            // A new shader starts from the resource string "Shader" and is neither locked nor
            // protected from deletion.
            Shader a = new Shader(idx, nm, Properties.Resources.ResourceManager.GetString("Shader"));
            shader.Add(a);
            return a;
        }

        public int FontCount
        {
            get
            {
                return font.Count;
            }
        }

        public Font GetFont(int idx)
        {
            return font[idx];
        }

        public List<Font> GetFontList()
        {
            return font;
        }

        public void DefaultFonts()
        {
            // Index 0 is a placeholder font named "FONT". Index 1 is loaded from a .ttf file under
            // CurPath.
            font.Add(new Font (0, "FONT") { Disable = false }); 
            font.Add(new Font (1, CurPath + "chanel3.ttf", 100f, 1024, false, true, false)); 
            IndexFont = font.Count;
        }

        public void LoadDefualtFonts()
        {
            // Loads every font now in the list, including fonts added after the defaults.
            foreach (Font f in font) f.Load();
        }

        public Asset AddFont()
        {
            int idx = IndexFont++;
            string nm = "Font" + IndexFont.ToString("D2");
            Font a = new Font (idx, nm, true);
            font.Add(a);
            return a;
        }

        public int LanguageCount
        {
            get
            {
                return language.Count;
            }
        }

        public Language GetLanguage(int idx)
        {
            return language[idx];
        }

        public List<Language> GetLanguageList()
        {
            return language;
        }

        public void AddDefaultLanguage()
        {
            // English is protected from deletion, while FA can be deleted. The two languages pass
            // 0 and 1 as their third argument.
            language.Add(new Language(0, "EN", 0) { CanDelete = false});
            language.Add(new Language(1, "FA", 1));
            IndexLanguage = language.Count;
        }

        public Asset AddLanguage()
        {
            int idx = IndexLanguage++;
            string nm = "Language" + IndexLanguage.ToString("D2");
            Language a = new Language(idx, nm, 0);
            language.Add(a);
            return a;
        }

        public int GameStringCount
        {
            get
            {
                return gstring.Count;
            }
        }

        public StringGame GetGameString(int idx)
        {
            return gstring[idx];
        }

        public List<StringGame> GetGameStringList()
        {
            return gstring;
        }

        public void DefaultGameStrings()
        {
            // There are 26 built-in strings. The first six cannot be deleted. "Link" also sets a
            // DisplayName.
            gstring.Add(new StringGame(0, "STRING", true) { CanDelete = false});
            gstring.Add(new StringGame(1, "NumberDisplayer", false) { CanDelete = false });
            gstring.Add(new StringGame(2, "TEXT", true) { CanDelete = false});
            gstring.Add(new StringGame(3, "OK", false) {CanDelete = false});
            gstring.Add(new StringGame(4, "Link", false) { DisplayName="www.gamestudio.example", CanDelete=false});
            gstring.Add(new StringGame(5, "Message", false) { CanDelete = false });
            gstring.Add(new StringGame(6, "Play", false));
            gstring.Add(new StringGame(7, "Start", false));
            gstring.Add(new StringGame(8, "Options", false));
            gstring.Add(new StringGame(9, "Settings", false));
            gstring.Add(new StringGame(10, "Exit", false));
            gstring.Add(new StringGame(11, "Pause", false));
            gstring.Add(new StringGame(12, "Stop", false));
            gstring.Add(new StringGame(13, "Producers", false));
            gstring.Add(new StringGame(14, "About", false));
            gstring.Add(new StringGame(15, "Shop", false));
            gstring.Add(new StringGame(16, "GAME_OVER", false));
            gstring.Add(new StringGame(17, "VICTORY", false));
            gstring.Add(new StringGame(18, "Score__0f", false));
            gstring.Add(new StringGame(19, "High_Score__0f", false));
            gstring.Add(new StringGame(20, "Return", false));
            gstring.Add(new StringGame(21, "Yes", false));
            gstring.Add(new StringGame(22, "No", false));
            gstring.Add(new StringGame(23, "Cancel", false));
            gstring.Add(new StringGame(24, "Retry", false));
            gstring.Add(new StringGame(25, "Share", false));
            IndexStringGame = gstring.Count;
        }

        public Asset AddGameString()
        {
            int idx = IndexStringGame++;
            string nm = "String" + IndexStringGame.ToString("D2");           
            StringGame a = new StringGame(idx, nm, false) ;
            gstring.Add(a);
            return a;
        }

        public int TextureCount
        {
            get
            {
                return texture.Count;
            }
        }

        /// <summary>
        /// A negative index returns an unstored placeholder texture named "None". Any other index
        /// is used directly on the list.
        /// </summary>
        public Texture GetTexture(int idx)
        {
            if (idx > -1)
                return texture[idx];
            else
                return new Texture { Index = -1, AssetType = ResourceType.Texture, Name = "None" };
        }

        public List<Texture> GetTextureList()
        {
            return texture;
        }

        /// <summary>
        /// Adds 23 built-in textures. Indexes 0 to 2 are named slots with no file path. Indexes 3
        /// to 20 are image files under CurPath. Indexes 21 and 22 have an empty path and are named
        /// VideoTexture and RenderTexture. LoadDefualtTextures fills 21 and 22 by those literal
        /// indexes, so they must keep their positions.
        /// </summary>
        public void DefaultTextures() 
        {            
            texture.Add(new Texture (0, TEXTURE_MIPMAP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, "TEXTURE", true) { CanDelete = false });
            texture.Add(new Texture (1, TEXTURE_CLAMP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, "ImageBox", true) { CanDelete = false });
            texture.Add(new Texture (2, TEXTURE_CLAMP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, "GalraNo", true) { CanDelete = false });
            texture.Add(new Texture (3, TEXTURE_CLAMP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, CurPath + "JoyBack.png", true) { CanDelete = false });
            texture.Add(new Texture (4, TEXTURE_CLAMP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, CurPath + "JoyButton.png", true) { CanDelete = false });
            texture.Add(new Texture (5, TEXTURE_CLAMP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, CurPath + "Check.png", true) { CanDelete = false });
            texture.Add(new Texture (6, TEXTURE_CLAMP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, CurPath + "Off.png", true) { CanDelete = false });
            texture.Add(new Texture (7, TEXTURE_CLAMP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, CurPath + "On.png", true) { CanDelete = false });
            texture.Add(new Texture (8, TEXTURE_CLAMP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, CurPath + "Fire.png", true) { CanDelete = false });
            texture.Add(new Texture (9, TEXTURE_CLAMP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, CurPath + "Particle.png", true) { CanDelete = false });
            texture.Add(new Texture (10, TEXTURE_CLAMP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, CurPath + "Smook.png", true) { CanDelete = false });
            texture.Add(new Texture (11, TEXTURE_CLAMP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, CurPath + "Aura.png", true) { CanDelete = false });
            texture.Add(new Texture (12, TEXTURE_CLAMP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, CurPath + "Button.png", true) { CanDelete = false });
            texture.Add(new Texture (13, TEXTURE_CLAMP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, CurPath + "TextBox.png", true) { CanDelete = false });
            texture.Add(new Texture (14, TEXTURE_CLAMP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, CurPath + "Border.png", true) { CanDelete = false });
            texture.Add(new Texture (15, TEXTURE_MIPMAP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, CurPath + "Wave01.png", true) { CanDelete = false });
            texture.Add(new Texture (16, TEXTURE_MIPMAP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, CurPath + "SkyDomeTexture.png", true) { CanDelete = false });
            texture.Add(new Texture (17, TEXTURE_CLAMP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, CurPath + "SkyBoxTexture.png", true) { CanDelete = false });
            texture.Add(new Texture (18, TEXTURE_MIPMAP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, CurPath + "GridTexture.png", true) { CanDelete = false });
            texture.Add(new Texture (19, TEXTURE_MIPMAP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, CurPath + "CloseTexture.png", true) { CanDelete = false });
            texture.Add(new Texture (20, TEXTURE_MIPMAP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, CurPath + "DownTexture.png", true) { CanDelete = false });
            
            texture.Add(new Texture (21, TEXTURE_CLAMP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, "", true) { Name = "VideoTexture", CanDelete = false });
            texture.Add(new Texture (22, TEXTURE_CLAMP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, "", true) { Name = "RenderTexture", CanDelete = false });

            foreach (Texture t in texture)
            {
                // Textures with an empty path, such as 21 and 22, get no timestamp. The others
                // record the file's last write time as a 12-character yyMMddHHmmss string.
                if (!string.IsNullOrEmpty(t.FullPath))
                    t.LastModifiedImage = File.GetLastWriteTime(t.FullPath).ToString("yyMMddHHmmss");
            }

            IndexTexture = texture.Count;
        }

        public void LoadDefualtTextures()
        {
            // Load runs on every texture in the list. Afterwards the engine fills slots 21 and 22
            // with a 640 x 480 opaque dark grey (RGB 30,30,30), so those two targets start with
            // content before any video or render output exists.
            foreach (Texture t in texture) t.Load();
            
            MainWindow.EVNEBEX.FillTexture_CA3D(21, 640, 480, (int)Utils.GetUIntByColor(Color.FromArgb(255,30,30,30)));
            MainWindow.EVNEBEX.FillTexture_CA3D(22, 640, 480, (int)Utils.GetUIntByColor(Color.FromArgb(255, 30, 30, 30)));
        }

        /// <summary>
        /// An idx of -1 or -3 takes the index from the counter and sets autoload. Any other idx is
        /// used as given, with autoload off. The counter still increments in every case. For
        /// example, with the counter at 23, AddTexture(5) gives index 5 and the name "Texture24".
        /// </summary>
        public Asset AddTexture(int idx)
        {
            bool autoload = true;
            int id = IndexTexture++;
            if (idx != -1 && idx != -3) { id = idx; autoload = false; }
            string nm = "Texture" + IndexTexture.ToString("D2");
            Texture a = new Texture (id, TEXTURE_MIPMAP, TEXTURE_16_BITS_5551, TEXTURE_FILTER_2X, true, "", autoload);
            // LoadImage runs before the generated name is set and before the texture joins the
            // list.
            a.LoadImage();
            a.Name = nm;
            texture.Add(a);
            return a;
        }

        public int SoundFileCount
        {
            get
            {
                return soundfile.Count;
            }
        }

        public SoundFile GetSoundFile(int idx)
        {
            return soundfile[idx];
        }

        public List<SoundFile> GetSoundFileList()
        {
            return soundfile;
        }

        public void DefaultSoundFile()
        {
            // The only built-in sound, a click .ogg under CurPath, cannot be deleted.
            soundfile.Add(new SoundFile(0, true, CurPath + "Click.ogg") { CanDelete = false });
            IndexSoundFile = soundfile.Count;
        }

        
        public void LoadDefaultSoundFile()
        {
            // Only sound files whose autoload flag is set are passed to the engine, by their Index
            // and Address.
            for (int i = 0; i < soundfile.Count; i++)
                if (soundfile[i].soundfile.autoload)
                    MainWindow.EVNEBEX.SoundFileLoad(soundfile[i].Index, soundfile[i].Address);
        }
        

        public Asset AddSoundFile()
        {
            int idx = IndexSoundFile++;
            string nm = "SoundFile" + IndexSoundFile.ToString("D2");
            // A new sound file starts disabled with an empty path. It has to be set up before it
            // is of any use.
            SoundFile a = new SoundFile(idx, true, "");
            a.Disable = true;
            a.Name = nm;
            soundfile.Add(a);
            return a;
        }

        public int VideoFileCount
        {
            get
            {
                return videofile.Count;
            }
        }

        public VideoFile GetVideoFile(int idx)
        {
            return videofile[idx];
        }

        public List<VideoFile> GetVideoFileList()
        {
            return videofile;
        }

        /// <summary>
        /// Adds no built-in video, so IndexVideoFile is not set here. AddVideoFile starts from
        /// whatever value that counter already holds.
        /// </summary>
        public void DefaultVideoFile()
        {
        }

        public void LoadDefaultVideoFile()
        {
        }

        public Asset AddVideoFile()
        {
            int idx = IndexVideoFile++;
            string nm = "VideoFile" + IndexVideoFile.ToString("D2");
            // A new video file starts disabled with an empty path, in the same way as
            // AddSoundFile.
            VideoFile a = new VideoFile(idx, true, "");
            a.Disable = true;
            a.Name = nm;
            videofile.Add(a);
            return a;
        }

        public int VariableCount
        {
            get
            {
                return variable.Count;
            }
        }

        /// <summary>
        /// Both bounds are checked. Any out-of-range index returns an unstored placeholder named
        /// "VARIABLE" with Index -1.
        /// </summary>
        public Variable GetVariable(int idx)
        {
            if ( idx > -1 && idx < variable.Count)
                return variable[idx];
            else
                return new Variable { Index = -1, Name = "VARIABLE" };
        }

        public List<Variable> GetVariableList()
        {
            return variable;
        }

        public void DefaultVariable()
        {

            // The single built-in variable is an integer named "VARIABLE" with initial value 0. It
            // is locked and cannot be deleted.
            variable.Add(new Variable(0, DataType.Integer, "VARIABLE", 0) { CanDelete = false, Lock = true });
            IndexVariable = variable.Count;
        }

        public Asset AddVariable()
        {
            int idx = IndexVariable++;
            string nm = "Variable" + IndexVariable.ToString("D2");
            Variable a = new Variable(idx, DataType.Integer, nm, 0);
            variable.Add(a);
            return a;
        }

        public int ListGameCount
        {
            get
            {
                return glist.Count;
            }
        }

        /// <summary>
        /// Bounds are checked on both sides, the same as GetVariable. The placeholder is named
        /// "LIST".
        /// </summary>
        public ListGame GetListGame(int idx)
        {
            if ( idx > -1 && idx < glist.Count)
                return glist[idx];
            else
                return new ListGame { Index = -1, Name = "LIST" };
        }

        public List<ListGame> GetListGameList()
        {
            return glist;
        }

        /// <summary>
        /// Lists have no Default* method, so IndexList starts from whatever value it already holds.
        /// </summary>
        public Asset AddListGame()
        {
            int idx = IndexList++;
            string nm = "List" + IndexList.ToString("D2");
            ListGame a = new ListGame(idx, nm);
            glist.Add(a);
            return a;
        }

        public int GFileCount
        {
            get
            {
                return gfile.Count;
            }
        }

        public FileGame GetGFile(int idx)
        {
            return gfile[idx];
        }

        public List<FileGame> GetGFileList()
        {
            return gfile;
        }

        public void DefaultGFile()
        {
            // The built-in data file "DataFile" uses "cdt" and cannot be deleted. AddVariable(0)
            // is called on it before it joins the list.
            FileGame g = new FileGame("DataFile", "cdt", "","" , true, true) { CanDelete = false };
            g.AddVariable(0);
            gfile.Add(g);
            IndexFileGame = gfile.Count;
        }

        public Asset AddGFile()
        {
            // The counter sets only the generated name. The FileGame constructor does not receive
            // idx.
            int idx = IndexFileGame++;
            string nm = "File" + IndexFileGame.ToString("D2");
            FileGame a = new FileGame(nm, "cdt", "", "", true, true);
            gfile.Add(a);
            return a;
        }

        public KeyboardGame GetKeyboard(int idx, int sidx)
        {
            // Searches the screen's keyboard bindings by their Index property, not by list
            // position. Null entries are skipped, and null is returned when nothing matches.
            return screen[sidx].keyboard.Where(p => p != null && p.Index == idx).FirstOrDefault();
        }

        public List<KeyboardGame> GetKeyboardList(int sidx)
        {
            // Returns a new filtered list, or null when the screen has no keyboard list. Adding to
            // the result does not change the screen's own list.
            return screen[sidx].keyboard?.Where(p => p != null).ToList();
        }

        /// <summary>
        /// The counter is one field shared by all screens. An idx other than -1 or -3 overrides the
        /// index, but the counter still advances and sets the name. The raw idx and sidx are also
        /// passed to the constructor.
        /// </summary>
        public Asset AddKeyboard(float x, float y, int idx, int sidx)
        {
            int idex = IndexKeyboardGame++;
            if (idx != -1 && idx != -3) idex = idx;
            KeyboardGame a = new KeyboardGame(idex, KeyName.UNKNOWN, 0, 0, 0, x, y, idx, sidx);
            a.Name = "Keyboard" + IndexKeyboardGame.ToString("D2");
            screen[sidx].keyboard.Add(a);
            return a;
        }

        public MouseGame GetMouse(int idx, int sidx)
        {
            // Looks up by the Index property and skips nulls, returning null when nothing matches,
            // the same as GetKeyboard.
            return screen[sidx].mouse.Where(p => p != null && p.Index == idx).FirstOrDefault();
        }

        public List<MouseGame> GetMouseList(int sidx)
        {
            // Returns a new list without null entries, or null when the screen has no mouse list.
            return screen[sidx].mouse?.Where(p => p != null).ToList();
        }

        /// <summary>
        /// Uses the same index rules as AddKeyboard, with its own counter that is shared across
        /// screens. The binding starts with MouseState.None at the given x and y.
        /// </summary>
        public Asset AddMouse(float x, float y, int idx, int sidx)
        {
            int idex = IndexMouseGame++;
            if (idx != -1 && idx != -3) idex = idx;
            MouseGame a = new MouseGame(idex, MouseState.None, 0, x, y, idx, sidx);
            a.Name = "Mouse" + IndexMouseGame.ToString("D2");
            screen[sidx].mouse.Add(a);
            return a;
        }
    }
}
