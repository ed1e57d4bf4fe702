// Stand-in of the native CA3D engine: the engine entry points. Items live in the tables of
// Module1.cs; drawing, the camera, picking with the mouse and playing sound or video do nothing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Bag = System.Collections.Generic.Dictionary<string, object>;

namespace CA3DCLR
{
    public static unsafe partial class Module1
    {
        /// <summary>
        /// The script functions the engine offers to actions: the ones the editor names itself (the
        /// script parser's built-in calls, the chart's six conditions and the action's Sender and
        /// Parameter getters), each as "name ResourceType MethodeType (0 get, 1 set) return-type
        /// parameter-types", with codes from 20001 in this order. The stand-in runs no scripts.
        /// </summary>
        static readonly List<Bag> functions = new[]
        {
            "GoTo 801 1 0 11", "ReturnWithValue 801 1 0 11", "Foreach 801 1 0 3,3,207,11", "GetAsset 101 0 -1 -1",
            "AddPublicVariable 206 1 0 11", "GetPublicVariable 206 0 11 206", "SetPublicVariable 206 1 0 206,11",
            "SumPublicVariable 206 1 0 206,11", "SubPublicVariable 206 1 0 206,11", "MulPublicVariable 206 1 0 206,11",
            "DivPublicVariable 206 1 0 206,11", "PowPublicVariable 206 1 0 206,11", "IncPublicVariable 206 1 0 206",
            "DecPublicVariable 206 1 0 206", "InVPublicVariable 206 1 0 206,11", "DeVPublicVariable 206 1 0 206,11",
            "MuVPublicVariable 206 1 0 206,11", "DiVPublicVariable 206 1 0 206,11",
            "AddLocalVariable 3 1 0 11", "GetLocalVariable 3 0 11 3", "SetLocalVariable 3 1 0 3,11",
            "SumLocalVariable 3 1 0 3,11", "SubLocalVariable 3 1 0 3,11", "MulLocalVariable 3 1 0 3,11",
            "DivLocalVariable 3 1 0 3,11", "PowLocalVariable 3 1 0 3,11", "IncLocalVariable 3 1 0 3",
            "DecLocalVariable 3 1 0 3", "InVLocalVariable 3 1 0 3,11", "DeVLocalVariable 3 1 0 3,11",
            "MuVLocalVariable 3 1 0 3,11", "DiVLocalVariable 3 1 0 3,11",
            "SumGet 103 0 11 11,11", "SubGet 103 0 11 11,11", "MulGet 103 0 11 11,11", "DivGet 103 0 11 11,11",
            "PowGet 103 0 11 11,11",
            "GreaterGet 2 0 11 11,11", "LessGet 2 0 11 11,11", "GreaterEqualGet 2 0 11 11,11", "LessEqualGet 2 0 11 11,11",
            "EqualGet 2 0 11 11,11", "NotEqualGet 2 0 11 11,11", "OrGet 2 0 11 11,11", "AndGet 2 0 11 11,11",
            "Validate 2 1 0 11,11", "Equal 2 1 0 11,11,11", "NotEqual 2 1 0 11,11,11", "Greater 2 1 0 11,11,11",
            "Less 2 1 0 11,11,11", "GreaterEqual 2 1 0 11,11,11", "LessEqual 2 1 0 11,11,11", "Sender 801 0 -1 801", "Parameter 801 0 -1 801"
        }.Select((f, i) =>
        {
            string[] p = f.Split(' ');
            return new Bag { { "codecd", 20001 + i }, { "cdname", p[0] }, { "typecd", int.Parse(p[1]) }, { "typeme", int.Parse(p[2]) },
                { "retype", int.Parse(p[3]) }, { "parame", p[4] }, { "parcnt", p[4].Split(',').Length } };
        }).ToList();

        #region CORE

        /// <summary>
        /// Gives the emptied tables the engine's built-in items, which the editor counts on and
        /// never sends. A new game has screen 0 with its logo (image 0) and loading bar (progress
        /// bar 0), font 0, textures 0-2 and actions 0-8; each level the editor adds gets camera 0
        /// and light 0 (see UpdateItem). An engine emptied to be filled from a project keeps only
        /// the locked items the project does not send again: font 0, textures 0-2, variable 0 and
        /// actions 0-5.
        /// </summary>
        static void BuiltIns(bool emptied)
        {
            Seed(Kind.Font, 1, -1);
            Seed(Kind.Texture, 3, -1);
            Seed(Kind.Action, emptied ? 6 : 9, -1);
            if (emptied)
            {
                Seed(Kind.Variable, 1, -1);
                return;
            }
            Seed(Kind.Screen, 1, -1);
            Seed(Kind.Image, 1, 0);
            Seed(Kind.ProgressBar, 1, 0);
            AddScreenChild(0, 0, Kind.Image);
            AddScreenChild(0, 0, Kind.ProgressBar);
        }

        public static void GameStartPoint()
        {
            state = new State();
            BuiltIns(false);
        }

        public static void Reset()
        {
            GameStartPoint();
            selectedObjects.Clear();
            selectedControls.Clear();
        }

        /// <summary>
        /// Drops every item but the built-in ones a project does not send; the game settings stay.
        /// </summary>
        public static void Empty()
        {
            state.Tables.Clear();
            BuiltIns(true);
            selectedObjects.Clear();
            selectedControls.Clear();
        }

        public static void ReleaseGame() => Reset();

        public static float GetWidth() => state.Width;

        public static float GetHeight() => state.Height;

        public static void SetGameName(sbyte* name) => state.Game["name"] = new string(name);

        public static void UpdateGameSettings(sbyte* name, bool fullscreen)
        {
            state.Game["name"] = new string(name);
            state.Game["fullscreen"] = fullscreen;
        }

        /// <summary>
        /// The size the game runs at, here for a simulated screen; the game record keeps its own.
        /// </summary>
        public static void UpdateGameResolution(float w, float h)
        {
            state.Width = w;
            state.Height = h;
        }

        /// <summary>
        /// The game's own size, kept in the game record too.
        /// </summary>
        public static void SetFixWidthAndHeight(float w, float h)
        {
            state.Width = w;
            state.Height = h;
            state.Game["width"] = w;
            state.Game["height"] = h;
        }

        public static void UpdateGameOptions(object game)
        {
            foreach (KeyValuePair<string, object> field in (Bag)ToBag(game)) state.Game[field.Key] = field.Value;
        }

        public static void SetGameSpeed(float spd) => state.Game["speed"] = spd;

        public static void SetViewMode(int vmode, bool flag) => state.Game["vmode"] = vmode;

        public static void SetCameraSpeed(float spd) => state.CameraSpeed = spd;

        public static float GetCameraSpeed() => state.CameraSpeed;

        /// <summary>
        /// Which editor view is drawn: 0 object, 1 screen, 2 level. SelectAll picks by it.
        /// </summary>
        public static void SetRenderState(int view) => renderState = view;

        /// <summary>
        /// There is no GL here; the version is reported as 0.0 and the shading language as "".
        /// </summary>
        public static sbyte* GetOpenGLVersion(ref int vmaj, ref int vmin)
        {
            vmaj = 0;
            vmin = 0;
            return StringToChar("");
        }

        /// <summary>
        /// Writes the rendered frame beside the editor as Render.png, at the game's size; the
        /// stand-in draws nothing, so the picture is blank.
        /// </summary>
        public static void RenderToFile()
        {
            using (Bitmap frame = new Bitmap((int)state.Width, (int)state.Height))
            {
                frame.Save(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "Render.png"), ImageFormat.Png);
            }
        }

        public static void LauncherRenderToFile() => RenderToFile();

        public static void AddGameIndex(int type, int lidx, int sidx) => Table(type, type > 600 && type < 700 ? lidx : sidx).Add(null);

        public static void UpdateAssetName(int idx, int sidx, int type, char* name)
        {
            Item item = Find(type, idx, sidx);
            if (item != null) item.Name = Text(name);
        }

        public static void SetReferenced(int idx, int sidx, int type, bool @ref)
        {
            Item item = Find(type, idx, sidx);
            if (item != null) item.Referenced = @ref;
        }

        public static void RestoreDeletedObject(int lidx, int idx, int type)
        {
            Item item = Slot(type, idx, lidx);
            if (item != null) item.Deleted = false;
        }

        /// <summary>
        /// The stand-in has no sample styles: a sample screen, view box or button is the record's
        /// own defaults (a button at the size asked for).
        /// </summary>
        public static void GetSampleScreen(object screen) { }

        public static void GetSampleViewBox(object viewbox) { }

        public static void GetSampleButton(float w, float h, object button)
        {
            Fill(button, new Bag { { "w", w }, { "h", h } });
        }

        public static void SetDefaultLevelsCamera(object cameras) => state.DefaultCameras = Entries(cameras);

        public static void GetDefaultLevelsCamera(object cameras) => Assign(cameras, state.DefaultCameras);

        #endregion

        #region ACTIONS

        public static int AddAction() => Add(Kind.Action, -1);

        /// <summary>
        /// A negative idx adds a new action with that name. Returns the action's index.
        /// </summary>
        public static int SetActionName(int idx, char* name)
        {
            if (idx < 0) idx = Add(Kind.Action, -1);
            At(Kind.Action, idx, -1).Name = Text(name);
            return idx;
        }

        /// <summary>
        /// Keeps the action's compiled code, whose commands GetActionCommand gives back.
        /// </summary>
        public static void UpdateAction(int idx, char* code) => At(Kind.Action, idx, -1).Extra["code"] = Text(code);

        public static void DeleteAction(int idx) => Delete(Kind.Action, idx, -1);

        public static int GetActionsCount() => Table(Kind.Action, -1).Count;

        /// <summary>
        /// The compiled commands of action idx, one "code│type│sub│value│..." line each: the body,
        /// which ends at the first empty line, or with main false the get table after it.
        /// </summary>
        static string[] Commands(int idx, bool main)
        {
            object code = null;
            string[] lines = (Find(Kind.Action, idx, -1)?.Extra.TryGetValue("code", out code) == true ? (string)code ?? "" : "").Split('\n');
            int end = Array.IndexOf(lines, "");
            if (end < 0) end = lines.Length;
            return main ? lines.Take(end).ToArray() : lines.Skip(end + 1).Where(l => l != "").ToArray();
        }

        public static int GetActionCommandCount(int idx) => Commands(idx, true).Length;

        /// <summary>
        /// Fills command with command cidx: its code and, per parameter, type, sub (data type or
        /// scene, also given as dataty) and value; getpar is the get-table row of a parameter of
        /// type 1 and -1 for a value given in the line, and vector is the first vector value.
        /// </summary>
        public static void GetActionCommand(int idx, int cidx, bool main, object command)
        {
            string[] p = Commands(idx, main)[cidx].Split('│');
            List<object> type = new List<object>(), sub = new List<object>(), values = new List<object>(), getpar = new List<object>();
            Bag vector = null;
            for (int i = 1; i + 2 < p.Length; i += 3)
            {
                type.Add(int.Parse(p[i]));
                sub.Add(int.Parse(p[i + 1]));
                values.Add(p[i + 2]);
                getpar.Add(p[i] == "1" ? int.Parse(p[i + 2]) : -1);
                string[] v = (p[i + 2] + ",0,0,0").Split(',');
                if (p[i] == "13" && vector == null) vector = new Bag { { "x", float.Parse(v[0]) }, { "y", float.Parse(v[1]) }, { "z", float.Parse(v[2]) }, { "w", float.Parse(v[3]) } };
            }
            Fill(command, new Bag { { "codecd", int.Parse(p[0]) }, { "type", type }, { "subtype", sub }, { "dataty", sub }, { "values", values }, { "getpar", getpar }, { "vector", vector } });
            Complete(command);
        }

        public static int GetFunctionsCount() => functions.Count;

        public static void GetFunction(int i, object function) => Fill(function, functions[i]);

        #endregion

        #region SCREEN

        public static int AddScreen() => Add(Kind.Screen, -1);

        public static void DeleteScreen(int idx) => Delete(Kind.Screen, idx, -1);

        public static void ChangeScreen(int idx) => currentScreen = idx;

        static Bag ScreenFields(int idx) => Find(Kind.Screen, idx, -1)?.Fields;

        /// <summary>
        /// Adds control idx of the given type to the children of screen sidx.
        /// </summary>
        public static void AddScreenChild(int idx, int sidx, int type)
        {
            Edit(ScreenFields(sidx), "childs", l => l.Add(new Bag { { "type", type }, { "index", idx } }));
        }

        public static void DeleteScreenChild(int idx, int type, int cidx)
        {
            Edit(ScreenFields(idx), "childs", l => l.RemoveAll(c => Is(c, type, cidx)));
        }

        public static void ChangeScreenChildOrder(int idx, int cidx, int cnidx) => Edit(ScreenFields(idx), "childs", l => Move(l, cidx, cnidx));

        /// <summary>
        /// Fills list with the screen's children in the engine's order, each once: its controls in
        /// drawing order (a view box's children stay under their view box), then its keyboards,
        /// mice, timers and animates. Deleted items are left out.
        /// </summary>
        public static void GetScreenSequentialChilds(int idx, object list)
        {
            Bag screen = Find(Kind.Screen, idx, -1) is Item item ? Present(item.Fields, idx) : null;
            IEnumerable<(int, int)> childs = Entries(screen, "childs").Select(c => ((int)((Bag)c)["type"], (int)((Bag)c)["index"])).Where(c => Box(c.Item1, c.Item2, idx) < 0);
            IEnumerable<(int, int)> inputs = Inputs.SelectMany(l => Entries(screen, l.Key).Select(i => (l.Value, (int)i)));
            Assign(list, childs.Concat(inputs).Distinct().Select(c => new Bag { { "type", c.Item1 }, { "index", c.Item2 } }));
        }

        public static void SetScreenChilds(int idx, object childs)
        {
            Edit(ScreenFields(idx), "childs", l =>
            {
                l.Clear();
                l.AddRange(Entries(childs));
            });
        }

        /// <summary>
        /// Adds an input to a screen's list; one the screen holds already is not added again.
        /// </summary>
        static void AddOnce(List<object> inputs, int key)
        {
            if (!inputs.Contains(key)) inputs.Add(key);
        }

        public static void AddScreenKeyboard(int idx, int key) => Edit(ScreenFields(idx), "keyboa", l => AddOnce(l, key));

        public static void DeleteScreenKeyboard(int idx, int kidx) => Edit(ScreenFields(idx), "keyboa", l => l.Remove(kidx));

        public static void AddScreenMouse(int idx, int key) => Edit(ScreenFields(idx), "mouses", l => AddOnce(l, key));

        public static void DeleteScreenMouse(int idx, int kidx) => Edit(ScreenFields(idx), "mouses", l => l.Remove(kidx));

        public static void AddScreenTimer2D(int idx, int key) => Edit(ScreenFields(idx), "timers", l => AddOnce(l, key));

        public static void DeleteScreenTimer2D(int idx, int kidx) => Edit(ScreenFields(idx), "timers", l => l.Remove(kidx));

        public static void AddScreenAnimate2D(int idx, int key) => Edit(ScreenFields(idx), "animes", l => AddOnce(l, key));

        public static void DeleteScreenAnimate2D(int idx, int kidx) => Edit(ScreenFields(idx), "animes", l => l.Remove(kidx));

        /// <summary>
        /// Drops every input and control of the screen and empties its lists, so their indexes
        /// start again from 0.
        /// </summary>
        public static void ResetScreenIndexes(int idx)
        {
            foreach (int type in new[] { Kind.Keyboard, Kind.Mouse }.Concat(Enumerable.Range(Kind.Text, Kind.VideoCtrl - Kind.Text + 1)))
            {
                state.Tables.Remove(Key(type, idx));
            }
            foreach (string list in Counts.Keys)
            {
                Edit(ScreenFields(idx), list, l => l.Clear());
            }
        }

        public static void UnselectControls() => selectedControls.Clear();

        /// <summary>
        /// Selects every object of the current level in the level view, otherwise every control of
        /// the current screen.
        /// </summary>
        public static void SelectAll()
        {
            if (renderState == 2)
            {
                selectedObjects.Clear();
                selectedObjects.AddRange(Live(Kind.SoundBox, Kind.Spline, currentLevel, (t, i) => new Bag { { "type", t }, { "index", i }, { "level", currentLevel } }));
            }
            else
            {
                selectedControls.Clear();
                selectedControls.AddRange(Live(Kind.Text, Kind.VideoCtrl, currentScreen, (t, i) => Control(t, i, currentScreen)));
            }
        }

        public static void GetSelectedControls(object controls) => Assign(controls, selectedControls);

        /// <summary>
        /// Copies the selected controls into their screens as new children, and selects the copies.
        /// </summary>
        public static void CloneSelectedControl()
        {
            List<object> clones = new List<object>();
            foreach (Bag control in selectedControls)
            {
                int type = (int)control["type"], sidx = (int)control["sindex"];
                Item item = Find(type, (int)control["index"], sidx);
                if (item == null) continue;
                int idx = Add(type, sidx, Copy(item));
                AddScreenChild(idx, sidx, type);
                clones.Add(Control(type, idx, sidx));
            }
            selectedControls.Clear();
            selectedControls.AddRange(clones);
        }

        #endregion

        #region LEVEL

        public static int AddLevel() => Add(Kind.Level, -1);

        public static void DeleteLevel(int idx) => Delete(Kind.Level, idx, -1);

        public static void ChangeLevel(int idx) => currentLevel = idx;

        static Bag LevelExtra(int idx) => Find(Kind.Level, idx, -1)?.Extra;

        public static void AddLevelTexture(int idx, int tidx) => Edit(LevelExtra(idx), "textures", l => l.Add(tidx));

        public static void DeleteLevelTexture(int idx, int tidx) => Edit(LevelExtra(idx), "textures", l => l.Remove(tidx));

        public static void AddLevelSoundFile(int idx, int sidx) => Edit(LevelExtra(idx), "sounds", l => l.Add(sidx));

        public static void DeleteLevelSoundFile(int idx, int sidx) => Edit(LevelExtra(idx), "sounds", l => l.Remove(sidx));

        public static void DeleteLevelObject(int lidx, int idx, int type) => Delete(type, idx, lidx);

        /// <summary>
        /// Adds a static mesh made from primitive idx to the level at (x, y, z); returns its index.
        /// </summary>
        public static int AddPrimaryMeshToLevel(int idx, int lidx, float x, float y, float z)
        {
            int r = Add(Kind.StaticMesh, lidx);
            Item item = At(Kind.StaticMesh, r, lidx);
            item.Fields["positi"] = Vector(x, y, z);
            item.Extra["primitive"] = idx;
            return r;
        }

        public static bool SelectObjectByTypeAndIndex(int type, int lidx, int index)
        {
            if (Find(type, index, lidx) == null) return false;
            UnselectObject(lidx, index, type);
            selectedObjects.Add(new Bag { { "type", type }, { "index", index }, { "level", lidx } });
            return true;
        }

        /// <summary>
        /// Selects exactly the listed objects (index and type) of level lidx.
        /// </summary>
        public static void SelectObjects(object objects, int lidx)
        {
            selectedObjects.Clear();
            foreach (Bag o in Entries(objects))
            {
                SelectObjectByTypeAndIndex((int)o["type"], lidx, (int)o["index"]);
            }
        }

        public static void UnselectObject(int lidx, int idx, int type)
        {
            selectedObjects.RemoveAll(o => Is(o, type, idx) && (int)((Bag)o)["level"] == lidx);
        }

        public static void UnselectObjects() => selectedObjects.Clear();

        public static void GetSelectedObjects(object objects) => Assign(objects, selectedObjects);

        public static void RemoveSelectedObjects()
        {
            foreach (Bag o in selectedObjects)
            {
                Delete((int)o["type"], (int)o["index"], (int)o["level"]);
            }
            selectedObjects.Clear();
        }

        /// <summary>
        /// Copies the selected objects into their levels and selects the copies. Objects the
        /// selection refers to are not copied with them.
        /// </summary>
        public static void CloneSelectedObject(bool with_references)
        {
            List<object> clones = new List<object>();
            foreach (Bag o in selectedObjects)
            {
                int type = (int)o["type"], lidx = (int)o["level"];
                Item item = Find(type, (int)o["index"], lidx);
                if (item != null) clones.Add(new Bag { { "type", type }, { "index", Add(type, lidx, Copy(item)) }, { "level", lidx } });
            }
            selectedObjects.Clear();
            selectedObjects.AddRange(clones);
        }

        public static int IsObjectMoving() => 0;

        #endregion

        #region RESOURCES

        public static int AddShader() => Add(Kind.Shader, -1);

        /// <summary>
        /// A negative idx adds a new shader.
        /// </summary>
        public static void UpdateShader(int idx, sbyte* shader)
        {
            if (idx < 0) idx = Add(Kind.Shader, -1);
            At(Kind.Shader, idx, -1).Extra["code"] = new string(shader);
        }

        public static void DeleteShader(int idx) => Delete(Kind.Shader, idx, -1);

        public static int AddFont() => Add(Kind.Font, -1);

        /// <summary>
        /// Stores the font record and the folder its file is in. No text is laid out here, so
        /// update_text changes nothing.
        /// </summary>
        public static int UpdateFont(int idx, char* path, object font, bool update_text)
        {
            idx = UpdateItem(Kind.Font, idx, -1, font);
            At(Kind.Font, idx, -1).Extra["folder"] = Text(path);
            return idx;
        }

        public static void LoadFont(int idx, char* path) => At(Kind.Font, idx, -1).Extra["file"] = Text(path);

        public static void LoadFontWithoutUpdateAllText(int idx, char* path) => LoadFont(idx, path);

        public static void DeleteFont(int idx) => Delete(Kind.Font, idx, -1);

        public static void AddLanguage() => Add(Kind.Language, -1);

        /// <summary>
        /// No text is laid out here, so update_text changes nothing.
        /// </summary>
        public static int UpdateLanguage(int idx, object language, bool update_text) => UpdateItem(Kind.Language, idx, -1, language);

        public static void DeleteLanguage(int idx) => Delete(Kind.Language, idx, -1);

        public static int AddGameString() => Add(Kind.GameString, -1);

        public static void DeleteGString(int idx) => Delete(Kind.GameString, idx, -1);

        /// <summary>
        /// Stores one language's text of game string idx at position subidx, or adds it when
        /// subidx is negative. Returns the position, which the stored subidx always equals.
        /// </summary>
        public static int UpdateGameSubString(int idx, object substring)
        {
            Bag entry = (Bag)ToBag(substring);
            int position = (int)entry["subidx"];
            Edit(Find(Kind.GameString, idx, -1)?.Fields, "substring", l =>
            {
                if (position < 0)
                {
                    l.Add(entry);
                    position = l.Count - 1;
                }
                else l[position] = entry;
            });
            entry["subidx"] = position;
            return position;
        }

        public static void DeleteGameSubString(int idx, int sidx)
        {
            Edit(Find(Kind.GameString, idx, -1)?.Fields, "substring", l =>
            {
                l.RemoveAt(sidx);
                for (int i = 0; i < l.Count; i++) ((Bag)l[i])["subidx"] = i;
            });
        }

        public static int AddTexture() => Add(Kind.Texture, -1);

        /// <summary>
        /// Stores the texture record with address as its path, and reads the picture of a file
        /// texture; a negative idx adds a new texture.
        /// </summary>
        public static void UpdateTexture(int idx, char* address, object texture)
        {
            idx = UpdateItem(Kind.Texture, idx, -1, texture);
            Item item = At(Kind.Texture, idx, -1);
            item.Fields["path"] = Text(address);
            if (!(bool)item.Fields["gradient"]) LoadTexture(idx, address);
        }

        /// <summary>
        /// Reads the picture "path + the texture's name" into its RGBA texels, width and height;
        /// a file that is missing or that System.Drawing cannot read (TGA) leaves them as they
        /// were.
        /// </summary>
        public static void LoadTexture(int idx, char* path)
        {
            Item item = At(Kind.Texture, idx, -1);
            item.Fields.TryGetValue("name", out object name);
            string file = Text(path) + name;
            item.Extra["file"] = file;
            if (!File.Exists(file)) return;
            using (FileStream stream = File.OpenRead(file))
            {
                Picture(item, stream);
            }
        }

        /// <summary>
        /// Reads a picture file's content into the texture's RGBA texels, width and height; one
        /// that System.Drawing cannot read (TGA) leaves them as they were.
        /// </summary>
        static void Picture(Item item, Stream file)
        {
            try
            {
                using (Bitmap picture = new Bitmap(file))
                {
                    BitmapData data = picture.LockBits(new Rectangle(0, 0, picture.Width, picture.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    byte[] texels = new byte[picture.Width * picture.Height * 4];
                    Marshal.Copy(data.Scan0, texels, 0, texels.Length);
                    picture.UnlockBits(data);
                    // BGRA to RGBA
                    for (int i = 0; i < texels.Length; i += 4)
                    {
                        byte b = texels[i];
                        texels[i] = texels[i + 2];
                        texels[i + 2] = b;
                    }
                    Texels(item, picture.Width, picture.Height, texels);
                }
            }
            catch (ArgumentException)
            {
            }
        }

        static void Texels(Item item, int width, int height, byte[] texels)
        {
            item.Extra["texels"] = texels;
            item.Fields["width"] = width;
            item.Fields["height"] = height;
            item.Fields["format"] = 6408;
            item.Fields["size"] = texels.Length;
        }

        /// <summary>
        /// Makes the texture width by height RGBA texels of one colour, given as 0xAARRGGBB.
        /// </summary>
        public static void FillTexture(int idx, int width, int height, int color)
        {
            byte[] texels = new byte[width * height * 4];
            for (int i = 0; i < texels.Length; i += 4)
            {
                texels[i] = (byte)(color >> 16);
                texels[i + 1] = (byte)(color >> 8);
                texels[i + 2] = (byte)color;
                texels[i + 3] = (byte)(color >> 24);
            }
            Texels(At(Kind.Texture, idx, -1), width, height, texels);
        }

        /// <summary>
        /// A copy of the texture's texels, as the engine copies them into the caller's array.
        /// </summary>
        public static byte[] GetTextureTexels(int idx)
        {
            object texels = null;
            return Find(Kind.Texture, idx, -1)?.Extra.TryGetValue("texels", out texels) == true ? (byte[])((byte[])texels).Clone() : new byte[0];
        }

        public static void DeleteTexture(int idx) => Delete(Kind.Texture, idx, -1);

        public static int AddSoundFile() => Add(Kind.SoundFile, -1);

        public static void LoadSoundFile(int idx, char* path) => At(Kind.SoundFile, idx, -1).Extra["file"] = Text(path);

        public static void DeleteSoundFile(int idx) => Delete(Kind.SoundFile, idx, -1);

        public static int AddVideoFile() => Add(Kind.VideoFile, -1);

        public static void DeleteVideoFile(int idx) => Delete(Kind.VideoFile, idx, -1);

        public static int AddVariable() => Add(Kind.Variable, -1);

        public static void DeleteVariable(int idx) => Delete(Kind.Variable, idx, -1);

        public static int AddList() => Add(Kind.List, -1);

        public static void DeleteList(int idx) => Delete(Kind.List, idx, -1);

        public static int AddFile() => Add(Kind.File, -1);

        public static void DeleteGFile(int idx) => Delete(Kind.File, idx, -1);

        public static void AddFileVariable(int fidx, int vidx) => Edit(Find(Kind.File, fidx, -1)?.Extra, "variables", l => l.Add(vidx));

        public static void DeleteFileVariable(int fidx, int vidx) => Edit(Find(Kind.File, fidx, -1)?.Extra, "variables", l => l.Remove(vidx));

        public static void AddFileList(int fidx, int lidx) => Edit(Find(Kind.File, fidx, -1)?.Extra, "lists", l => l.Add(lidx));

        public static void DeleteFileList(int fidx, int lidx) => Edit(Find(Kind.File, fidx, -1)?.Extra, "lists", l => l.Remove(lidx));

        public static int AddMaterial() => Add(Kind.Material, -1);

        public static void DeleteMaterial(int idx) => Delete(Kind.Material, idx, -1);

        #endregion

        #region CONTROLS

        public static int AddKeyboard(int sidx) => Add(Kind.Keyboard, sidx);
        public static void DeleteKeyboard(int idx, int sidx) => Delete(Kind.Keyboard, idx, sidx);
        public static int AddMouse(int sidx) => Add(Kind.Mouse, sidx);
        public static void DeleteMouse(int idx, int sidx) => Delete(Kind.Mouse, idx, sidx);
        public static int AddText(int sidx) => Add(Kind.Text, sidx);
        public static void DeleteText(int idx, int sidx) => Delete(Kind.Text, idx, sidx);
        public static int AddImage(int sidx) => Add(Kind.Image, sidx);
        public static void DeleteImage(int idx, int sidx) => Delete(Kind.Image, idx, sidx);
        public static int AddButton(int sidx) => Add(Kind.Button, sidx);
        public static void DeleteButton(int idx, int sidx) => Delete(Kind.Button, idx, sidx);
        public static int AddProgressBar(int sidx) => Add(Kind.ProgressBar, sidx);
        public static void DeleteProgressBar(int idx, int sidx) => Delete(Kind.ProgressBar, idx, sidx);
        public static int AddJoystickButton(int sidx) => Add(Kind.JoystickButton, sidx);
        public static void DeleteJoystickButton(int idx, int sidx) => Delete(Kind.JoystickButton, idx, sidx);
        public static int AddSoundCtrl(int sidx) => Add(Kind.SoundCtrl, sidx);
        public static void DeleteSoundCtrl(int idx, int sidx) => Delete(Kind.SoundCtrl, idx, sidx);
        public static int AddViewBox(int sidx) => Add(Kind.ViewBox, sidx);
        public static void DeleteViewBox(int idx, int sidx) => Delete(Kind.ViewBox, idx, sidx);
        public static int AddTextBox(int sidx) => Add(Kind.TextBox, sidx);
        public static void DeleteTextBox(int idx, int sidx) => Delete(Kind.TextBox, idx, sidx);
        public static int AddAnimate2D(int sidx) => Add(Kind.Animate2D, sidx);
        public static void DeleteAnimate2D(int idx, int sidx) => Delete(Kind.Animate2D, idx, sidx);
        public static int AddTimer2D(int sidx) => Add(Kind.Timer2D, sidx);
        public static void DeleteTimer2D(int idx, int sidx) => Delete(Kind.Timer2D, idx, sidx);
        public static int AddSlider(int sidx) => Add(Kind.Slider, sidx);
        public static void DeleteSlider(int idx, int sidx) => Delete(Kind.Slider, idx, sidx);
        public static int AddListBox(int sidx) => Add(Kind.ListBox, sidx);
        public static void DeleteListBox(int idx, int sidx) => Delete(Kind.ListBox, idx, sidx);
        public static int AddComboBox(int sidx) => Add(Kind.ComboBox, sidx);
        public static void DeleteComboBox(int idx, int sidx) => Delete(Kind.ComboBox, idx, sidx);
        public static int AddVideoCtrl(int sidx) => Add(Kind.VideoCtrl, sidx);
        public static void DeleteVideoCtrl(int idx, int sidx) => Delete(Kind.VideoCtrl, idx, sidx);

        static Bag ViewBoxFields(int idx, int sidx) => Find(Kind.ViewBox, idx, sidx)?.Fields;

        public static void AddViewBoxChild(int idx, int sidx, int id, int type)
        {
            Edit(ViewBoxFields(idx, sidx), "childs", l => l.Add(new Bag { { "type", type }, { "index", id } }));
        }

        /// <summary>
        /// Removes the child at position id.
        /// </summary>
        public static void DeleteViewBoxChild(int idx, int sidx, int id) => Edit(ViewBoxFields(idx, sidx), "childs", l => l.RemoveAt(id));

        public static void DeleteViewBoxChildByTypeAndIndex(int idx, int sidx, int id, int type)
        {
            Edit(ViewBoxFields(idx, sidx), "childs", l => l.RemoveAll(c => Is(c, type, id)));
        }

        public static void ChangeViewBoxChildOrder(int idx, int sidx, int cidx, int cnidx)
        {
            Edit(ViewBoxFields(idx, sidx), "childs", l => Move(l, cidx, cnidx));
        }

        #endregion

        #region OBJECTS

        public static int AddSoundBox(int lidx) => Add(Kind.SoundBox, lidx);
        public static void DeleteSoundBox(int idx, int lidx) => Delete(Kind.SoundBox, idx, lidx);
        public static int AddArea(int lidx) => Add(Kind.Area, lidx);
        public static void DeleteArea(int idx, int lidx) => Delete(Kind.Area, idx, lidx);
        public static int AddParticleSystem(int lidx) => Add(Kind.ParticleSystem, lidx);
        public static void DeleteParticleSystem(int idx, int lidx) => Delete(Kind.ParticleSystem, idx, lidx);
        public static int AddBillboard(int lidx) => Add(Kind.Billboard, lidx);
        public static void DeleteBillboard(int idx, int lidx) => Delete(Kind.Billboard, idx, lidx);
        public static int AddElf(int lidx) => Add(Kind.Elf, lidx);
        public static void DeleteElf(int idx, int lidx) => Delete(Kind.Elf, idx, lidx);
        public static int AddCamera(int lidx) => Add(Kind.Camera, lidx);
        public static void DeleteCamera(int idx, int lidx) => Delete(Kind.Camera, idx, lidx);
        public static int AddStaticMesh(int lidx) => Add(Kind.StaticMesh, lidx);
        public static void DeleteMesh(int idx, int lidx) => Delete(Kind.StaticMesh, idx, lidx);
        public static int AddLight(int lidx) => Add(Kind.Light, lidx);
        public static void DeleteLight(int idx, int lidx) => Delete(Kind.Light, idx, lidx);
        public static int AddAura(int lidx) => Add(Kind.Aura, lidx);
        public static void DeleteAura(int idx, int lidx) => Delete(Kind.Aura, idx, lidx);
        public static int AddGroup(int lidx) => Add(Kind.Group, lidx);
        public static void DeleteGroup(int idx, int lidx) => Delete(Kind.Group, idx, lidx);
        public static int AddAnimateMesh(int lidx) => Add(Kind.AnimateMesh, lidx);
        public static void DeleteAnimateMesh(int idx, int lidx) => Delete(Kind.AnimateMesh, idx, lidx);
        public static int AddAnimate(int lidx) => Add(Kind.Animate, lidx);
        public static void DeleteAnimate(int idx, int lidx) => Delete(Kind.Animate, idx, lidx);
        public static int AddController(int lidx) => Add(Kind.Controller, lidx);
        public static void DeleteController(int idx, int lidx) => Delete(Kind.Controller, idx, lidx);
        public static int AddTimer(int lidx) => Add(Kind.Timer, lidx);
        public static void DeleteTimer(int idx, int lidx) => Delete(Kind.Timer, idx, lidx);
        public static int AddWheeledVehicle(int lidx) => Add(Kind.WheeledVehicle, lidx);
        public static void DeleteWheeledVehicle(int idx, int lidx) => Delete(Kind.WheeledVehicle, idx, lidx);
        public static int AddSkyBox(int lidx) => Add(Kind.SkyBox, lidx);
        public static void DeleteSkyBox(int idx, int lidx) => Delete(Kind.SkyBox, idx, lidx);
        public static int AddSkyDome(int lidx) => Add(Kind.SkyDome, lidx);
        public static void DeleteSkyDome(int idx, int lidx) => Delete(Kind.SkyDome, idx, lidx);
        public static int AddLine(int lidx) => Add(Kind.Line, lidx);
        public static void DeleteLine(int idx, int lidx) => Delete(Kind.Line, idx, lidx);
        public static int AddWater(int lidx) => Add(Kind.Water, lidx);
        public static void DeleteWater(int idx, int lidx) => Delete(Kind.Water, idx, lidx);
        public static int AddHuman(int lidx) => Add(Kind.Human, lidx);
        public static void DeleteHuman(int idx, int lidx) => Delete(Kind.Human, idx, lidx);
        public static int AddPostProcess(int lidx) => Add(Kind.PostProcess, lidx);
        public static void DeletePostProcess(int idx, int lidx) => Delete(Kind.PostProcess, idx, lidx);
        public static int AddSpline(int lidx) => Add(Kind.Spline, lidx);
        public static void DeleteSpline(int idx, int lidx) => Delete(Kind.Spline, idx, lidx);

        /// <summary>
        /// Copies mesh idx of level lidx into level newlidx; returns the copy's index.
        /// </summary>
        public static int CloneMesh(int idx, int lidx, int newlidx) => Add(Kind.StaticMesh, newlidx, Copy(Find(Kind.StaticMesh, idx, lidx)));

        /// <summary>
        /// Sets the material of entry triidx of the mesh's material list. A mesh imported from a
        /// glTF file has one entry per primitive (see LevelLoadMesh); other meshes have none.
        /// </summary>
        public static void UpdateMeshMaterial(int idx, int lidx, int triidx, int matidx)
        {
            Edit(Find(Kind.StaticMesh, idx, lidx)?.Extra, "materials", l => ((Bag)l[triidx])["indexv"] = matidx);
        }

        /// <summary>
        /// Fills materials with the mesh's material list, each entry with the name and colours of
        /// the material it points at (indexv).
        /// </summary>
        public static void GetMeshMaterialList(int idx, int lidx, object materials)
        {
            Assign(materials, Entries(Find(Kind.StaticMesh, idx, lidx)?.Extra, "materials").Select(e =>
            {
                Bag entry = new Bag(Find(Kind.Material, (int)((Bag)e)["indexv"], -1)?.Fields ?? new Bag());
                foreach (KeyValuePair<string, object> field in (Bag)e) entry[field.Key] = field.Value;
                return entry;
            }));
        }

        public static void SetAnimateMeshCurrentAnimation(int lidx, int idx, int aidx) => At(Kind.AnimateMesh, idx, lidx).Extra["animation"] = aidx;

        public static void SetAnimateMeshCurrentAnimationTime(int lidx, int idx, float time) => At(Kind.AnimateMesh, idx, lidx).Extra["time"] = time;

        public static float GetAnimateMeshCurrentAnimationTime(int lidx, int idx)
        {
            object time = null;
            return Find(Kind.AnimateMesh, idx, lidx)?.Extra.TryGetValue("time", out time) == true ? (float)time : 0.0f;
        }

        /// <summary>
        /// Sets the current animation's ticks per second; xspeed, the timeline's playback
        /// multiplier, is not kept, as the stand-in plays nothing.
        /// </summary>
        public static void SetAnimateMeshCurrentAnimationSpeed(int lidx, int idx, float speed, float xspeed)
        {
            Bag extra = At(Kind.AnimateMesh, idx, lidx).Extra;
            List<object> animations = Entries(extra, "animations");
            if (extra.TryGetValue("animation", out object current) && current is int i && i >= 0 && i < animations.Count)
                ((Bag)animations[i])["ticsec"] = (int)Math.Round(speed);
        }

        /// <summary>
        /// The animations of an animated mesh, which come from its glTF file (see LevelLoadMesh);
        /// selected is the animation last made current, or -1.
        /// </summary>
        public static void GetAnimateMeshAnimationList(int lidx, int idx, object animations, ref int selected)
        {
            object animation = null;
            Bag extra = Find(Kind.AnimateMesh, idx, lidx)?.Extra;
            selected = extra?.TryGetValue("animation", out animation) == true ? (int)animation : -1;
            Assign(animations, Entries(extra, "animations"));
        }

        public static void AddAreaPoint(int idx, int lidx, float x, float y, float z)
        {
            Edit(Find(Kind.Area, idx, lidx)?.Fields, "points", l => l.Add(Vector(x, y, z)));
        }

        public static void AddSplinePoint(int idx, int lidx, float x, float y, float z)
        {
            Edit(Find(Kind.Spline, idx, lidx)?.Fields, "points", l => l.Add(Vector(x, y, z)));
        }

        public static void DeleteSplinePoint(int idx, int lidx, int sidx)
        {
            Edit(Find(Kind.Spline, idx, lidx)?.Fields, "points", l => l.RemoveAt(sidx));
        }

        public static void DeleteAnimateAdditionalObject(int idx, int lidx, int ddix)
        {
            Edit(Find(Kind.Animate, idx, lidx)?.Fields, "addobj", l => l.RemoveAt(ddix));
        }

        public static void DeleteControllerObject(int idx, int lidx, int oidx)
        {
            Edit(Find(Kind.Controller, idx, lidx)?.Fields, "fsobjs", l => l.RemoveAt(oidx));
        }

        /// <summary>
        /// Replaces bone j of the human, or adds it when j is the bone count.
        /// </summary>
        public static void UpdateHumanBone(int idx, int lidx, int j, object bone)
        {
            Edit(Find(Kind.Human, idx, lidx)?.Fields, "bones", l =>
            {
                if (j == l.Count) l.Add(ToBag(bone));
                else l[j] = ToBag(bone);
            });
        }

        /// <summary>
        /// Stores the billboard; mode2d only changes how the engine draws it.
        /// </summary>
        public static int UpdateBillboard(int idx, int lidx, object billboard, bool mode2d) => UpdateItem(Kind.Billboard, idx, lidx, billboard);

        static Bag Planes(int idx, int lidx) => Find(Kind.ParticleSystem, idx, lidx)?.Extra;

        /// <summary>
        /// Adds or deletes collision planes and keeps the system's plane count (copcnt) equal to
        /// the planes it holds.
        /// </summary>
        static void EditPlanes(int idx, int lidx, Action<List<object>> edit)
        {
            Item item = Find(Kind.ParticleSystem, idx, lidx);
            Edit(item?.Extra, "planes", edit);
            if (item != null) item.Fields["copcnt"] = Entries(item.Extra, "planes").Count;
        }

        public static void AddParticleSystemCollisionPlane(int idx, int lidx)
        {
            EditPlanes(idx, lidx, l => l.Add(new Bag { { "cr", 0 }, { "bf", 0.0f } }));
        }

        public static void DeleteParticleSystemCollisionPlane(int idx, int lidx, int pidx)
        {
            EditPlanes(idx, lidx, l => l.RemoveAt(pidx));
        }

        public static void SetParticleSystemCollisionPlane(int idx, int lidx, int pidx, int cr, float bf, object pos, object nor)
        {
            Edit(Planes(idx, lidx), "planes", l => l[pidx] = new Bag { { "cr", cr }, { "bf", bf }, { "pos", ToBag(pos) }, { "nor", ToBag(nor) } });
        }

        /// <summary>
        /// Reads plane pidx; pos and nor are filled in place and stay as they are until the plane
        /// has been set.
        /// </summary>
        public static void GetParticleSystemCollisionPlane(int idx, int lidx, int pidx, ref int cr, ref float bf, object pos, object nor)
        {
            Bag plane = (Bag)Entries(Planes(idx, lidx), "planes")[pidx];
            cr = (int)plane["cr"];
            bf = (float)plane["bf"];
            if (plane.TryGetValue("pos", out object p)) Fill(pos, (Bag)p);
            if (plane.TryGetValue("nor", out object n)) Fill(nor, (Bag)n);
        }

        #endregion
    }
}
