// Stand-in of the native CA3D engine: keeps the engine's state in memory and renders nothing.
// This file holds the state, the item tables, the record copying and the engine's files; the
// entry points that CA3DCLR calls are in the other Module1.*.cs files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Bag = System.Collections.Generic.Dictionary<string, object>;

namespace CA3DCLR
{
    /// <summary>
    /// One slot of an engine table. Fields holds the item's record under the record's field names
    /// (a nested record is a Bag, a list or array is a List&lt;object&gt;). Extra holds what the
    /// engine keeps beside the record: level textures, file variables, collision planes, texels,
    /// script code and the like.
    /// </summary>
    [Serializable]
    class Item
    {
        public int Type;
        public string Name;
        public bool Referenced;
        /// <summary>
        /// A deleted item keeps its slot and data, so the indexes after it stay valid and an undo
        /// can restore it.
        /// </summary>
        public bool Deleted;
        public Bag Fields = new Bag();
        public Bag Extra = new Bag();
    }

    /// <summary>
    /// Everything a game is made of; the game-items file is this object.
    /// </summary>
    [Serializable]
    class State
    {
        /// <summary>
        /// One table per kind of item and owner, keyed "kind:owner" (see Module1.Key).
        /// </summary>
        public Dictionary<string, List<Item>> Tables = new Dictionary<string, List<Item>>();
        /// <summary>
        /// The game record (CA3D_GAME fields), with the name, speed and sizes set one by one.
        /// </summary>
        public Bag Game = new Bag();
        public float Width = 1280.0f;
        public float Height = 720.0f;
        public float CameraSpeed = 1.0f;
        public List<object> DefaultCameras = new List<object>();
    }

    public static unsafe partial class Module1
    {
        /// <summary>
        /// The engine's item kinds; the numbers are the type codes the editor passes.
        /// </summary>
        static class Kind
        {
            public const int Material = 109, Font = 201, Language = 202, GameString = 203, Texture = 204,
                SoundFile = 205, Variable = 206, List = 207, File = 208, VideoFile = 209,
                Keyboard = 301, Mouse = 302,
                Text = 401, Image = 402, Button = 403, ProgressBar = 404, JoystickButton = 405, SoundCtrl = 406,
                ViewBox = 407, TextBox = 408, Animate2D = 409, Timer2D = 410, Slider = 411, ListBox = 412,
                ComboBox = 413, VideoCtrl = 414,
                Screen = 500,
                SoundBox = 601, Area = 602, ParticleSystem = 603, Billboard = 604, Elf = 605, Camera = 606,
                StaticMesh = 607, Light = 608, Aura = 610, Group = 612, AnimateMesh = 614, Animate = 615,
                Controller = 616, Timer = 617, WheeledVehicle = 618, SkyBox = 619, SkyDome = 620, Line = 621,
                Water = 623, Human = 624, PostProcess = 625, Spline = 626,
                Level = 700, Action = 801, Shader = 802;
        }

        static State state = new State();
        static readonly List<object> selectedObjects = new List<object>();
        static readonly List<object> selectedControls = new List<object>();
        static int currentScreen;
        static int currentLevel;
        static int renderState;
        static string assetDirectory = "";

        /// <summary>
        /// The record field that holds the length of each list the engine keeps in a record
        /// (screen children and inputs, view-box children).
        /// </summary>
        static readonly Dictionary<string, string> Counts = new Dictionary<string, string>
        {
            { "childs", "childc" }, { "keyboa", "keycou" }, { "mouses", "moucou" }, { "timers", "timcou" }, { "animes", "animac" }
        };

        /// <summary>
        /// The kind of item each list of plain indexes names (a screen's inputs, timers and
        /// animates); the children lists hold type and index.
        /// </summary>
        static readonly Dictionary<string, int> Inputs = new Dictionary<string, int>
        {
            { "keyboa", Kind.Keyboard }, { "mouses", Kind.Mouse }, { "timers", Kind.Timer2D }, { "animes", Kind.Animate2D }
        };

        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        #region TABLES

        /// <summary>
        /// Inputs (301-304) and controls (401-414) belong to a screen and objects (601-632) to a
        /// level; every other kind is project-wide, whatever owner is passed.
        /// </summary>
        static string Key(int type, int owner)
        {
            bool owned = (type > 300 && type < 500) || (type > 600 && type < 700);
            return type + ":" + (owned ? owner : -1);
        }

        static List<Item> Table(int type, int owner)
        {
            string key = Key(type, owner);
            if (!state.Tables.TryGetValue(key, out List<Item> table)) state.Tables[key] = table = new List<Item>();
            return table;
        }

        /// <summary>
        /// The item in slot idx, deleted or not, or null for a slot that is empty or out of range.
        /// </summary>
        static Item Slot(int type, int idx, int owner)
        {
            return state.Tables.TryGetValue(Key(type, owner), out List<Item> table) && idx >= 0 && idx < table.Count ? table[idx] : null;
        }

        static Item Find(int type, int idx, int owner)
        {
            Item item = Slot(type, idx, owner);
            return item != null && !item.Deleted ? item : null;
        }

        /// <summary>
        /// The item in slot idx, made (and the table grown) when missing.
        /// </summary>
        static Item At(int type, int idx, int owner)
        {
            List<Item> table = Table(type, owner);
            while (table.Count <= idx) table.Add(null);
            return table[idx] ?? (table[idx] = new Item { Type = type });
        }

        static int Add(int type, int owner, Item item = null)
        {
            List<Item> table = Table(type, owner);
            table.Add(item ?? new Item { Type = type });
            return table.Count - 1;
        }

        /// <summary>
        /// Adds count empty items to the kind's table for owner.
        /// </summary>
        static void Seed(int type, int count, int owner)
        {
            for (int i = 0; i < count; i++) Add(type, owner);
        }

        static void Delete(int type, int idx, int owner)
        {
            Item item = Find(type, idx, owner);
            if (item != null) item.Deleted = true;
        }

        /// <summary>
        /// The live items of the kinds first to last that belong to owner, each as entry makes it
        /// from its type and index.
        /// </summary>
        static IEnumerable<Bag> Live(int first, int last, int owner, Func<int, int, Bag> entry)
        {
            for (int type = first; type <= last; type++)
            {
                if (!state.Tables.TryGetValue(Key(type, owner), out List<Item> table)) continue;
                for (int i = 0; i < table.Count; i++)
                {
                    if (table[i] != null && !table[i].Deleted) yield return entry(type, i);
                }
            }
        }

        /// <summary>
        /// The live view box of screen sidx that holds the control, or -1.
        /// </summary>
        static int Box(int type, int index, int sidx)
        {
            return Table(Kind.ViewBox, sidx).FindIndex(v => v != null && !v.Deleted && Entries(v.Fields, "childs").Any(c => Is(c, type, index)));
        }

        /// <summary>
        /// The selection entry of a control of screen sidx: pindex and ptype name the view box
        /// that holds it, or are -1 for a control on the screen itself.
        /// </summary>
        static Bag Control(int type, int index, int sidx)
        {
            int box = Box(type, index, sidx);
            return new Bag { { "type", type }, { "index", index }, { "sindex", sidx }, { "pindex", box }, { "ptype", box < 0 ? -1 : Kind.ViewBox } };
        }

        /// <summary>
        /// Changes the list kept under field (made when missing) and, for a counted list, its
        /// count field. Does nothing when there is no item.
        /// </summary>
        static void Edit(Bag bag, string field, Action<List<object>> edit)
        {
            if (bag == null) return;
            if (!(bag.TryGetValue(field, out object value) && value is List<object> list)) bag[field] = list = new List<object>();
            edit(list);
            if (Counts.TryGetValue(field, out string count)) bag[count] = list.Count;
        }

        /// <summary>
        /// The list kept under field, or an empty one when there is none.
        /// </summary>
        static List<object> Entries(Bag bag, string field) => bag != null && bag.TryGetValue(field, out object value) && value is List<object> list ? list : new List<object>();

        /// <summary>
        /// The entries of a caller's list in the engine's form; a null list is an empty one.
        /// </summary>
        static List<object> Entries(object list) => (List<object>)ToBag(list) ?? new List<object>();

        static void Move(List<object> list, int from, int to)
        {
            object entry = list[from];
            list.RemoveAt(from);
            list.Insert(to, entry);
        }

        static bool Is(object entry, int type, int index)
        {
            Bag bag = (Bag)entry;
            return (int)bag["type"] == type && (int)bag["index"] == index;
        }

        static Bag Vector(float x, float y, float z)
        {
            return new Bag { { "x", x }, { "y", y }, { "z", z } };
        }

        #endregion

        #region RECORDS

        /// <summary>
        /// Turns a record into the engine's form: a Bag of its fields by name, lists and arrays
        /// into List&lt;object&gt;, values as they are. A base field that a derived field of the same
        /// name hides is kept apart, under "BaseType.name".
        /// </summary>
        static object ToBag(object value)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value is IEnumerable list) return list.Cast<object>().Select(ToBag).ToList();
            Bag bag = new Bag();
            for (Type t = value.GetType(); t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    bag[bag.ContainsKey(f.Name) ? t.Name + "." + f.Name : f.Name] = ToBag(f.GetValue(value));
                }
            }
            return bag;
        }

        /// <summary>
        /// Writes the fields found in bag into the record, in place; fields the bag lacks keep
        /// their value.
        /// </summary>
        static void Fill(object record, Bag bag)
        {
            HashSet<string> seen = new HashSet<string>();
            for (Type t = record.GetType(); t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (bag.TryGetValue(seen.Add(f.Name) ? f.Name : t.Name + "." + f.Name, out object value)) f.SetValue(record, Make(value, f.FieldType));
                }
            }
        }

        /// <summary>
        /// Makes a value of the given type from the engine's form of it.
        /// </summary>
        static object Make(object value, Type type)
        {
            if (value is Bag bag)
            {
                object record = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : FormatterServices.GetUninitializedObject(type);
                Fill(record, bag);
                return record;
            }
            if (value is List<object> list)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList made = type.IsArray ? Array.CreateInstance(element, list.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < list.Count; i++)
                {
                    if (type.IsArray) made[i] = Make(list[i], element);
                    else made.Add(Make(list[i], element));
                }
                return made;
            }
            return value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type);
        }

        /// <summary>
        /// Replaces the content of a caller's List&lt;T&gt; with the given entries.
        /// </summary>
        static void Assign(object list, IEnumerable<object> entries)
        {
            IList target = (IList)list;
            Type element = list.GetType().GetGenericArguments()[0];
            target.Clear();
            foreach (object entry in entries) target.Add(Make(entry, element));
        }

        static T Copy<T>(T value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, value);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Stores a record in slot idx of the kind's table for owner sidx; a negative idx adds a new
        /// slot. The record's fields replace the stored ones, but for the engine's own lists (a
        /// screen's children and inputs once made, a spline's or area's points, which only its
        /// AddSplinePoint and AddAreaPoint change). Returns the slot's index. A level the editor
        /// adds (-1) starts with its built-in camera 0 and light 0; one read from a project (-2)
        /// gets them from the project.
        /// </summary>
        public static int UpdateItem(int type, int idx, int sidx, object record)
        {
            if (idx < 0)
            {
                bool level = type == Kind.Level && idx == -1;
                idx = Add(type, sidx);
                if (level)
                {
                    Seed(Kind.Camera, 1, idx);
                    Seed(Kind.Light, 1, idx);
                }
            }
            Bag fields = At(type, idx, sidx).Fields;
            foreach (KeyValuePair<string, object> field in (Bag)ToBag(record))
            {
                // The lists the engine keeps itself (screen children and inputs) and their counts
                // stay as they are once made.
                if (fields.ContainsKey(field.Key) && (Counts.ContainsKey(field.Key) || Counts.ContainsValue(field.Key))) continue;
                if (field.Key == "points" && (type == Kind.Spline || type == Kind.Area)) continue;
                fields[field.Key] = field.Value;
            }
            Shape(type, fields, record);
            return idx;
        }

        /// <summary>
        /// The lists the engine sizes itself: a human's four frame arrays (hofcnt, vefcnt, fctime,
        /// texidx) have five slots, idle, walk, jump, crouch and die, and an aura holds pcount
        /// planes. The record handed in gets the sized lists back.
        /// </summary>
        static void Shape(int type, Bag fields, object record)
        {
            string[] lists = type == Kind.Human ? new[] { "hofcnt", "vefcnt", "fctime", "texidx" } : type == Kind.Aura ? new[] { "planes" } : new string[0];
            int size = type == Kind.Human ? 5 : type == Kind.Aura ? (int)fields["pcount"] : 0;
            foreach (string list in lists)
            {
                Edit(fields, list, l =>
                {
                    if (l.Count > size) l.RemoveRange(size, l.Count - size);
                    while (l.Count < size) l.Add(type == Kind.Human ? 0 : (object)new Bag());
                });
                Fill(record, new Bag { { list, fields[list] } });
            }
        }

        /// <summary>
        /// Fills the caller's record with the stored one, the lists of its children and inputs
        /// without the items deleted since; an empty or deleted slot leaves the values as they
        /// are. Either way each nested record and list that is null comes back empty.
        /// </summary>
        public static void GetItem(int type, int idx, int sidx, object record)
        {
            Item item = Find(type, idx, sidx);
            if (item != null) Fill(record, Present(item.Fields, type == Kind.Screen ? idx : sidx));
            Complete(record);
        }

        /// <summary>
        /// The record's fields with the deleted items left out of its lists of children and inputs
        /// (a screen's or view box's); owner is the screen the listed items belong to.
        /// </summary>
        static Bag Present(Bag fields, int owner)
        {
            Bag present = new Bag(fields);
            foreach (KeyValuePair<string, string> list in Counts)
            {
                if (!(fields.TryGetValue(list.Key, out object value) && value is List<object> entries)) continue;
                entries = entries.Where(e => e is Bag c ? Find((int)c["type"], (int)c["index"], owner) != null : Find(Inputs[list.Key], (int)e, owner) != null).ToList();
                present[list.Key] = entries;
                present[list.Value] = entries.Count;
            }
            return present;
        }

        /// <summary>
        /// Makes each nested record, list and array of the record that is null an empty one, and
        /// does the same inside the nested records.
        /// </summary>
        static void Complete(object record)
        {
            for (Type t = record.GetType(); t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    Type type = f.FieldType;
                    if (!type.IsClass || type == typeof(string) || type == typeof(object)) continue;
                    object value = f.GetValue(record);
                    if (value == null) f.SetValue(record, value = Make(type.IsArray || type.IsGenericType ? (object)new List<object>() : new Bag(), type));
                    if (!(value is IEnumerable)) Complete(value);
                }
            }
        }

        /// <summary>
        /// Sets one field of a stored record, or with subfield one field of the record held in it
        /// (for example "positi" and "x").
        /// </summary>
        public static void UpdateItemField(int type, int idx, int sidx, string field, string subfield, object value)
        {
            Bag fields = At(type, idx, sidx).Fields;
            if (subfield == null)
            {
                fields[field] = ToBag(value);
                return;
            }
            if (!(fields.TryGetValue(field, out object held) && held is Bag part)) fields[field] = part = new Bag();
            part[subfield] = ToBag(value);
        }

        #endregion

        #region FILES

        static void Write(string file, object data)
        {
            using (FileStream stream = File.Create(file))
            {
                new BinaryFormatter().Serialize(stream, data);
            }
        }

        static T Read<T>(string file)
        {
            using (FileStream stream = File.OpenRead(file))
            {
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }

        static string Text(char* s) => s == null ? null : new string(s);

        /// <summary>
        /// Sets the folder that SaveAll writes the asset files to.
        /// </summary>
        public static void SaveInit(char* str) => assetDirectory = Text(str);

        /// <summary>
        /// Writes every named item to its asset file, "folder + name + .cast".
        /// </summary>
        public static void SaveAll()
        {
            foreach (Item item in state.Tables.Values.SelectMany(t => t))
            {
                if (item != null && !item.Deleted && item.Name != null) Write(assetDirectory + item.Name + ".cast", item);
            }
        }

        public static void Save(int idx, int sidx, int type, char* filepath)
        {
            Item item = Find(type, idx, sidx);
            if (item != null) Write(Text(filepath) + item.Name + ".cast", item);
        }

        /// <summary>
        /// Reads an asset file into slot idx. Returns 0, or -1 when the file holds another kind of
        /// item. The stand-in loads no sound or picture data, so load_data changes nothing.
        /// </summary>
        public static int Load(int idx, int sidx, int type, char* filepath, bool load_data)
        {
            Item item = Read<Item>(Text(filepath));
            if (item.Type != type) return -1;
            At(type, idx, sidx);
            Table(type, sidx)[idx] = item;
            return 0;
        }

        /// <summary>
        /// The kind of item an asset file holds, or 0 for a file that is not an engine asset.
        /// </summary>
        public static int GetAssetFileType(char* path)
        {
            try
            {
                return Read<Item>(Text(path)).Type;
            }
            catch (Exception e) when (e is IOException || e is SerializationException || e is InvalidCastException)
            {
                return 0;
            }
        }

        /// <summary>
        /// Writes the whole game to "path\game.gdf" for the game player.
        /// </summary>
        public static void SaveGameItems(char* path) => Write(Path.Combine(Text(path), "game.gdf"), state);

        /// <summary>
        /// Writes the level's static and animated meshes to "path + filename + .gdf".
        /// </summary>
        public static void SaveLevelMeshes(int idx, char* filename, char* path, bool others)
        {
            Write(Text(path) + Text(filename) + ".gdf", new List<List<Item>> { Table(Kind.StaticMesh, idx), Table(Kind.AnimateMesh, idx) });
        }

        /// <summary>
        /// Reads the meshes SaveLevelMeshes wrote back into the level. Mesh files bring no textures
        /// or materials here, so both counts come back 0 and the textures would start at the end
        /// of the texture table.
        /// </summary>
        public static void LoadLevelMeshes(int idx, char* name, char* path, ref int startIndex, ref int smaxcount, ref int mmaxcount)
        {
            string file = Text(path) + Text(name) + ".gdf";
            if (File.Exists(file))
            {
                List<List<Item>> meshes = Read<List<List<Item>>>(file);
                state.Tables[Key(Kind.StaticMesh, idx)] = meshes[0];
                state.Tables[Key(Kind.AnimateMesh, idx)] = meshes[1];
            }
            startIndex = Table(Kind.Texture, -1).Count;
            smaxcount = 0;
            mmaxcount = 0;
        }

        /// <summary>
        /// Imports the model file "path + fileName" into level idx. A glTF file (.gltf, .glb) is
        /// read through SharpGLTF (see Gltf); any other becomes one static mesh named after the
        /// file, as the stand-in reads no other format. A missing file adds nothing. Each start is
        /// the end of its table before the import.
        /// </summary>
        public static void LevelLoadMesh(int idx, char* fileName, char* path, ref int startMesh, ref int startAnim, ref int meshCount, ref int animCount, ref int startTex, ref int texCount, ref int startMat, ref int matCount)
        {
            startMesh = Table(Kind.StaticMesh, idx).Count;
            startAnim = Table(Kind.AnimateMesh, idx).Count;
            startTex = Table(Kind.Texture, -1).Count;
            startMat = Table(Kind.Material, -1).Count;
            meshCount = animCount = texCount = matCount = 0;
            string file = Text(path) + Text(fileName), name = Path.GetFileNameWithoutExtension(Text(fileName));
            if (!File.Exists(file)) return;
            string extension = Path.GetExtension(file).ToLowerInvariant();
            if (extension == ".gltf" || extension == ".glb") Gltf(idx, file, Text(path), name, ref meshCount, ref animCount, ref texCount, ref matCount);
            else
            {
                meshCount = 1;
                At(Kind.StaticMesh, Add(Kind.StaticMesh, idx), idx).Fields["nameom"] = name;
            }
        }

        /// <summary>
        /// Imports a glTF file into level idx, each item added at the end of its table: every
        /// image becomes a texture named after its file (or the model and its index), its picture
        /// read as LoadTexture reads one and, when embedded in the model, written beside it under
        /// that name; every material a material of its name (or the model and its index), with
        /// its base colour and texture. A file with animations then becomes one animated mesh
        /// named name, with one animation per glTF animation (1000 ticks a second, its duration in
        /// ticks) and the first current; a file without, one static mesh per glTF mesh, named
        /// after the mesh (or name), whose material list holds one entry per primitive, pointing
        /// at its material (0, the default material, for none). A file SharpGLTF cannot read
        /// throws.
        /// </summary>
        static void Gltf(int idx, string file, string folder, string name, ref int meshCount, ref int animCount, ref int texCount, ref int matCount)
        {
            SharpGLTF.Schema2.ModelRoot model = SharpGLTF.Schema2.ModelRoot.Load(file);
            int startTex = Table(Kind.Texture, -1).Count, startMat = Table(Kind.Material, -1).Count;
            foreach (SharpGLTF.Schema2.Image image in model.LogicalImages)
            {
                Item texture = new Item { Type = Kind.Texture };
                string source = image.Content.SourcePath, own = string.IsNullOrEmpty(image.Name) ? name + image.LogicalIndex : image.Name;
                texture.Fields["name"] = string.IsNullOrEmpty(source) ? own + "." + image.Content.FileExtension : Path.GetFileName(source);
                texture.Fields["path"] = folder;
                texture.Fields["gradient"] = false;
                if (string.IsNullOrEmpty(source)) image.Content.SaveToFile(folder + texture.Fields["name"]);
                using (Stream picture = image.Content.Open())
                {
                    Picture(texture, picture);
                }
                Add(Kind.Texture, -1, texture);
            }
            foreach (SharpGLTF.Schema2.Material material in model.LogicalMaterials)
            {
                Item item = new Item { Type = Kind.Material };
                SharpGLTF.Schema2.MaterialChannel? channel = material.FindChannel("BaseColor");
                // glTF's base colour is white when the file gives none; the editor packs colours
                // as RGBA, a byte each.
                System.Numerics.Vector4 color = channel?.Color ?? System.Numerics.Vector4.One;
                int Byte(float value) => (int)Math.Round(value * 255.0f);
                item.Fields["materialName"] = string.IsNullOrEmpty(material.Name) ? name + material.LogicalIndex : material.Name;
                item.Fields["diffus"] = Byte(color.X) << 24 | Byte(color.Y) << 16 | Byte(color.Z) << 8 | Byte(color.W);
                item.Fields["tdiffu"] = channel?.Texture?.PrimaryImage is SharpGLTF.Schema2.Image image ? startTex + image.LogicalIndex : -1;
                Add(Kind.Material, -1, item);
            }
            texCount = model.LogicalImages.Count;
            matCount = model.LogicalMaterials.Count;
            if (model.LogicalAnimations.Count > 0)
            {
                Item mesh = new Item { Type = Kind.AnimateMesh };
                mesh.Fields["nameom"] = name;
                mesh.Fields["acount"] = model.LogicalAnimations.Count;
                mesh.Fields["curani"] = 0;
                mesh.Extra["animation"] = 0;
                mesh.Extra["animations"] = model.LogicalAnimations.Select(a => (object)new Bag
                {
                    { "indexa", a.LogicalIndex }, { "ticsec", 1000 }, { "ticsde", 1000 }, { "durati", a.Duration * 1000.0f }, { "animationName", a.Name }
                }).ToList();
                Add(Kind.AnimateMesh, idx, mesh);
                animCount = 1;
                return;
            }
            foreach (SharpGLTF.Schema2.Mesh gltf in model.LogicalMeshes)
            {
                Item mesh = new Item { Type = Kind.StaticMesh };
                mesh.Fields["nameom"] = string.IsNullOrEmpty(gltf.Name) ? name : gltf.Name;
                mesh.Extra["materials"] = gltf.Primitives.Select(p => (object)new Bag { { "indexv", p.Material == null ? 0 : startMat + p.Material.LogicalIndex } }).ToList();
                Add(Kind.StaticMesh, idx, mesh);
            }
            meshCount = model.LogicalMeshes.Count;
        }

        #endregion
    }
}
