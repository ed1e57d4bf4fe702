/*
 * Keeps the editor's record of one level: a CA3D_LEVEL settings object mirrored into the engine
 * through MainWindow.EVNEBEX, per-type lists of the scene objects the level owns, the texture and
 * sound file indices attached to it, and a table of collision tag IDs. Edits to the settings push
 * the whole object to the engine, register its references with ReferenceChecker and queue a save.
 * Loading is deferred: while Loaded is false, CheckLoad (dispatcher timer), CheckLoadSync (with
 * progress UI) or CheckLoadSyncBackground (no UI) runs LoadLevel once and then sets Loaded. When a
 * referenced resource goes away, RefrenceDeleting clears the matching setting, and
 * UpdateReferences reapplies settings from a list of usage references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CA3DCLR;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ZalmeTor.Source;
using System.Windows.Threading;

namespace ZalmeTor.Model
{
    [Serializable]
    public class Level : Asset, IReferenceChecker
    {
        /// <summary>
        /// Every load entry point acts only while this is false and sets it true once LoadLevel has
        /// run. The constructor sets it true because a level created here has nothing to load.
        /// </summary>
        public bool Loaded { get; set; }

        /// <summary>
        /// Not serialized, so it is null after deserialization and CheckLoad creates it on first
        /// use.
        /// </summary>
        [NonSerialized]
        private DispatcherTimer Timer;

        /// <summary>
        /// Level settings exchanged with the engine. GetClass refills this same instance from the
        /// engine, while GetClassWithoutUpdate returns it as held.
        /// </summary>
        public CA3D_LEVEL level;
        /// <summary>
        /// Texture asset indices attached to the level. Each entry is also registered with the
        /// engine and with ReferenceChecker under "textureidx", both by AddTexture and again when
        /// LoadLevel runs.
        /// </summary>
        public List<Int32> Texture;
        public List<Int32> SoundFile;

        /// <summary>
        /// Next ID that AddCollisionTag hands out. It starts at 0, and no code here decrements it.
        /// </summary>
        public Int32 CollisionIDCounter = 0;
        public Dictionary<string, int> CollisionIDs = new Dictionary<string, int>();

        /// <summary>
        /// Objects owned by the level, one list per kind. Entries may be null, and IsEmpty is the
        /// only reader here that does not skip them.
        /// </summary>
        public List<Elf> elf = new List<Elf>();
        public List<Aura> aura = new List<Aura>();
        public List<Mesh> mesh = new List<Mesh>();
        public List<Area> area = new List<Area>();
        public List<Group> group = new List<Group>();
        public List<Timer> timer = new List<Timer>();
        public List<Light> light = new List<Light>();
        public List<Water> water = new List<Water>();
        public List<Human> human = new List<Human>();
        public List<Spline> spline = new List<Spline>();
        public List<Camera> camera = new List<Camera>();
        public List<SkyBox> skybox = new List<SkyBox>();
        public List<LineGame> line = new List<LineGame>();
        public List<SkyDome> skydome = new List<SkyDome>();
        public List<Animate> animate = new List<Animate>();
        public List<SoundBox> soundbox = new List<SoundBox>();
        public List<Billboard> billboard = new List<Billboard>();
        public List<AnimateMesh> amesh = new List<AnimateMesh>();
        public List<Controller> controller = new List<Controller>();
        public List<PostProcess> postprocess = new List<PostProcess>();
        public List<ParticleSystem> particlesystem = new List<ParticleSystem>();
        public List<WheeledVehicle> wheeledvehicle = new List<WheeledVehicle>();

        /// <summary>
        /// Passes -1 rather than idx as the index to UpdateLevel_CA3D; every later update passes
        /// Index.
        /// </summary>
        public Level(Int32 idx, String name)
        {
            Index = idx;
            Name = name;
            Loaded = true;
            AssetType = ResourceType.Level;
            Icon = "..\\Image\\LevelDoc.png";
            Texture = new List<int>();
            SoundFile = new List<int>();
            level = new CA3D_LEVEL();
            MainWindow.EVNEBEX.UpdateLevel_CA3D(-1, level);
        }

        /// <summary>
        /// Returns false as soon as any list holds more than its allowance. Camera, light and area
        /// lists may hold one entry each, so a level with one camera, one light and one area still
        /// counts as empty; all other lists must hold nothing. Null entries are counted.
        /// </summary>
        public Boolean IsEmpty()
        {
            if (mesh.Count > 0) return false;
            else if (amesh.Count > 0) return false;
            else if (aura.Count > 0) return false;
            else if (billboard.Count > 0) return false;
            else if (elf.Count > 0) return false;
            else if (particlesystem.Count > 0) return false;
            else if (soundbox.Count > 0) return false;
            else if (camera.Count > 1) return false;
            else if (light.Count > 1) return false;
            else if (area.Count > 1) return false;
            else if (spline.Count > 0) return false;
            else if (animate.Count > 0) return false;
            else if (controller.Count > 0) return false;
            else if (timer.Count > 0) return false;
            else if (wheeledvehicle.Count > 0) return false;
            else if (skybox.Count > 0) return false;
            else if (skydome.Count > 0) return false;
            else if (line.Count > 0) return false;
            else if (group.Count > 0) return false;
            else if (water.Count > 0) return false;
            else if (human.Count > 0) return false;
            else if (postprocess.Count > 0) return false;
            else return true;
        }

        /// <summary>
        /// Replaces the settings, pushes them to the engine, re-registers references from the new
        /// field values and queues a save, in that order.
        /// </summary>
        public void Update(CA3D_LEVEL l)
        {
            level = l;
            MainWindow.EVNEBEX.UpdateLevel_CA3D(Index, level);
            CheckReference();
            AddToSaveList();
        }

        /// <summary>
        /// Passes the held instance to GetLevel_CA3D to be filled, so the returned object is the
        /// same one stored in the field.
        /// </summary>
        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetLevel_CA3D(Index, level);
            return level;
        }

        public override object GetClassWithoutUpdate()
        {
            return level;
        }

        /// <summary>
        /// Takes a clone of obj.Main, so later edits to the source do not reach this level. When
        /// obj.Tag carries another Level, copies each of that level's objects whose CanDelete is
        /// true: reads its current data with GetClass, creates a new asset of the same type with
        /// this level's Index, and hands the data to it along with the source object. The asset
        /// list is refreshed once after all copies.
        /// </summary>
        public override void SetClass(TagClass obj)
        {
            level = (obj.Main as CA3D_LEVEL).Clone<CA3D_LEVEL>();
            MainWindow.EVNEBEX.UpdateLevel_CA3D(Index, level);
            AddToSaveList();

            if (obj.Tag != null)
            {
                Level lvl = obj.Tag as Level;
                List<Asset> al = lvl.GetAllObjects();
                if (al != null && al.Count > 0)
                {
                    foreach (var itm in al)
                    {
                        if (itm.CanDelete)
                        {
                            object r = itm.GetClass();
                            Asset asset = App.MainWin.AddNewItem(itm.AssetType, Index, -1);
                            asset.SetClass(new TagClass(r, itm, true));
                        }
                    }
                    App.MainWin.RefreshAssetList(null);
                }
            }
        }

        /// <summary>
        /// Calls GetClass on every non-null object so that each one's editor-side data is refreshed
        /// from the engine, as Light.GetClass does for lights.
        /// </summary>
        public void UpdateResource()
        {
            foreach (var itm in aura) if(itm != null) itm.GetClass();
            foreach (var itm in animate) if (itm != null) itm.GetClass();
            foreach (var itm in billboard) if (itm != null) itm.GetClass();
            foreach (var itm in camera) if (itm != null) itm.GetClass();
            foreach (var itm in controller) if (itm != null) itm.GetClass();
            foreach (var itm in elf) if (itm != null) itm.GetClass();
            foreach (var itm in light) if (itm != null) itm.GetClass();
            foreach (var itm in mesh) if (itm != null) itm.GetClass();
            foreach (var itm in amesh) if (itm != null) itm.GetClass();
            foreach (var itm in particlesystem) if (itm != null) itm.GetClass();
            foreach (var itm in area) if (itm != null) itm.GetClass();
            foreach (var itm in spline) if (itm != null) itm.GetClass();
            foreach (var itm in soundbox) if (itm != null) itm.GetClass();
            foreach (var itm in timer) if (itm != null) itm.GetClass();
            foreach (var itm in wheeledvehicle) if (itm != null) itm.GetClass();
            foreach (var itm in skybox) if (itm != null) itm.GetClass();
            foreach (var itm in skydome) if (itm != null) itm.GetClass();
            foreach (var itm in line) if (itm != null) itm.GetClass();
            foreach (var itm in group) if (itm != null) itm.GetClass();
            foreach (var itm in water) if (itm != null) itm.GetClass();
            foreach (var itm in human) if (itm != null) itm.GetClass();
            foreach (var itm in postprocess) if (itm != null) itm.GetClass();
        }

        /// <summary>
        /// Builds a new flat list in a fixed order, with meshes first and splines last, skipping
        /// null entries. LoadLevel loads objects and SetClass copies them in this order.
        /// </summary>
        public List<Asset> GetAllObjects()
        {
            List<Asset> assetlist = new List<Asset>();

            assetlist.AddRange(mesh.Where(p => p != null).ToList());
            assetlist.AddRange(amesh.Where(p => p != null).ToList());

            assetlist.AddRange(aura.Where(p => p != null).ToList());
            assetlist.AddRange(billboard.Where(p => p != null).ToList());
            assetlist.AddRange(elf.Where(p => p != null).ToList());
            assetlist.AddRange(particlesystem.Where(p => p != null).ToList());
            assetlist.AddRange(soundbox.Where(p => p != null).ToList());

            assetlist.AddRange(camera.Where(p => p != null).ToList());
            assetlist.AddRange(light.Where(p => p != null).ToList());
            assetlist.AddRange(area.Where(p => p != null).ToList());

            assetlist.AddRange(animate.Where(p => p != null).ToList());
            assetlist.AddRange(controller.Where(p => p != null).ToList());
            assetlist.AddRange(timer.Where(p => p != null).ToList());
            assetlist.AddRange(wheeledvehicle.Where(p => p != null).ToList());

            assetlist.AddRange(skybox.Where(p => p != null).ToList());
            assetlist.AddRange(skydome.Where(p => p != null).ToList());

            assetlist.AddRange(line.Where(p => p != null).ToList());
            assetlist.AddRange(group.Where(p => p != null).ToList());
            assetlist.AddRange(water.Where(p => p != null).ToList());
            assetlist.AddRange(human.Where(p => p != null).ToList());
            assetlist.AddRange(postprocess.Where(p => p != null).ToList());

            assetlist.AddRange(spline.Where(p => p != null).ToList());

            return assetlist;
        }

        /// <summary>
        /// Asynchronous load. It shows the progress dialog at step 1 of 4, then starts a timer
        /// whose Tick does the work. Loaded is not set here, so calling this again before the tick
        /// only restarts the same timer.
        /// </summary>
        public void CheckLoad()
        {
            try
            {
                if (!Loaded)
                {
                    if (Timer == null)
                    {
                        Timer = new DispatcherTimer();
                        // TimeSpan(long) counts 100 ns ticks, so 200 ticks is 20 microseconds and
                        // the load runs at the dispatcher's next chance after this call returns.
                        Timer.Interval = new TimeSpan(200);
                        Timer.Tick += Timer_Tick;
                    }

                    App.MainWin.SetLoadingMax(4);
                    App.MainWin.AddLoadingValue(1);

                    Timer.Start();
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, true);
            }
        }

        /// <summary>
        /// Same progress steps as CheckLoad, but LoadLevel runs on the calling thread. After
        /// reporting step 4 the completed bar stays up for 100 ms before the dialog closes. If
        /// LoadLevel throws, Loaded stays false, so a later call tries again.
        /// </summary>
        public void CheckLoadSync()
        {
            try
            {
                if (!Loaded)
                {
                    App.MainWin.SetLoadingMax(4);
                    App.MainWin.AddLoadingValue(1);

                    LoadLevel();

                    Loaded = true;
                    App.MainWin.AddLoadingValue(4);
                    Thread.Sleep(100);
                    App.MainWin.CloseLoading();
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, true);
            }
        }

        /// <summary>
        /// Loads without touching the progress dialog.
        /// </summary>
        public void CheckLoadSyncBackground()
        {
            try
            {
                if (!Loaded)
                {
                    LoadLevel();
                    Loaded = true;
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, true);
            }
        }

        /// <summary>
        /// Chooses between two load modes by CA3DFile.LoadAsMultipleFile. In multi-file mode every
        /// object not yet Opened is loaded from AssetDirectory + Name + ".cast". A missing file is
        /// reported by name and skipped, and AfterLoadLevelItems_CA3D runs once after all objects.
        /// Exceptions in this mode are handled inside, so callers still set Loaded.
        /// </summary>
        private void LoadLevel()
        {
            if (CA3DFile.LoadAsMultipleFile)
            {
                try
                {
                    List<Asset> assetlist = GetAllObjects();
                    foreach (var itm in assetlist)
                    {
                        if (itm != null && !itm.Opened)
                        {
                            String fl = CA3DFile.AssetDirectory + itm.Name + ".cast";
                            if (File.Exists(fl))
                                MainWindow.EVNEBEX.Load_CA3D(itm.Index, itm.SceneIndex, (Int32)itm.AssetType, fl, true);
                            else
                                NotifyCenter.ShowError("Error_AssetFileNotFound", NotifyCenter.ErrorTitle, itm.Name);
                        }
                    }
                    MainWindow.EVNEBEX.AfterLoadLevelItems_CA3D(Index);
                }
                catch(Exception ex)
                {
                    ErrorHandler.Handle(ex, true);
                }
            }
            else
            {
                // Single-file mode. The engine loads the level's mesh bundle, named "Level" plus
                // Index+1 as two digits (Index 0 gives "Level01", Index 11 gives "Level12"), and
                // reports its first texture slot and its texture and material counts through the
                // ref arguments.
                Int32 Smaxcount = 0;
                Int32 Mmaxcount = 0;
                Int32 StartIndex = 0;
                MainWindow.EVNEBEX.LoadLevelMeshes_CA3D(Index, String.Format("Level{0:00}", (Index + 1)), Settings.AppOpenFileDirectory + "\\", ref StartIndex, ref Smaxcount, ref Mmaxcount);
                if (Smaxcount > 0)
                {
                    // Turns the count into an end bound. For example, StartIndex 5 and Smaxcount 3
                    // give texture assets for slots 5, 6 and 7.
                    Smaxcount += StartIndex;
                    for (Int32 i = StartIndex; i < Smaxcount; i++)
                    {
                        Texture txt = App.MainWin.AddNewItemWithoutRefresh(ResourceType.Texture, -1, i) as Texture;
                        if(txt != null) txt.UpdateFromWRP();
                    }
                }
                // Reattaches stored texture indices to the engine and re-registers them with
                // ReferenceChecker, since the engine-side level was just loaded.
                if (Texture != null) {
                    foreach (var txt in Texture) {
                        MainWindow.EVNEBEX.AddLevelTexture_CA3D(Index, txt);
                        ReferenceChecker.AddProperty(this, new Property(0, "textureidx", "Texture", ""), ResourceType.Texture, txt, -1);
                    }
                }

                if (SoundFile != null) {
                    foreach (var snd in SoundFile) {
                        MainWindow.EVNEBEX.AddLevelSoundFile_CA3D(Index, snd);
                        ReferenceChecker.AddProperty(this, new Property(0, "soundfileidx", "Sound File", ""), ResourceType.SoundFile, snd, -1);
                    }
                }

                if (Mmaxcount > 0)
                {
                    // Material slots are numbered from 0, without the StartIndex offset used for
                    // textures.
                    for (Int32 i = 0; i < Mmaxcount; i++)
                    {
                        Material mat = App.MainWin.AddNewItemWithoutRefresh(ResourceType.Material, -1, i) as Material;
                        if(mat != null) mat.UpdateFromWRP();
                    }
                }
            }
        }

        /// <summary>
        /// Stops the timer first, so the load runs once per CheckLoad. On failure the dialog is
        /// still closed and Loaded stays false.
        /// </summary>
        void Timer_Tick(object sender, EventArgs e)
        {
            Timer.Stop();

            try
            {
                LoadLevel();

                Loaded = true;
                App.MainWin.AddLoadingValue(4);
                Thread.Sleep(100);
                App.MainWin.CloseLoading();
            }
            catch (Exception ex)
            {
                App.MainWin.CloseLoading();
                ErrorHandler.Handle(ex, true);
            }
        }

        /// <summary>
        /// Keeps three records in step: the Texture list, the engine and ReferenceChecker;
        /// DeleteTexture undoes all three. Adding the same idx twice adds it twice to the list, and
        /// each Remove takes out one occurrence.
        /// </summary>
        public void AddTexture(Int32 idx)
        {
            Texture.Add(idx);
            MainWindow.EVNEBEX.AddLevelTexture_CA3D(Index, idx);
            ReferenceChecker.AddProperty(this, new Property(0, "textureidx", "Texture", ""), ResourceType.Texture, idx, -1);
        }

        public void DeleteTexture(Int32 idx)
        {
            Texture.Remove(idx);
            MainWindow.EVNEBEX.DeleteLevelTexture_CA3D(Index, idx);
            ReferenceChecker.DeleteProperty(this, new Property(0, "textureidx", "Texture", ""), ResourceType.Texture, idx, -1);
        }

        /// <summary>
        /// Same three-way bookkeeping as AddTexture, for sound files under "soundfileidx".
        /// </summary>
        public void AddSoundFile(Int32 idx)
        {
            SoundFile.Add(idx);
            MainWindow.EVNEBEX.AddLevelSoundFile_CA3D(Index, idx);
            ReferenceChecker.AddProperty(this, new Property(0, "soundfileidx", "Sound File", ""), ResourceType.SoundFile, idx, -1);
        }

        public void DeleteSoundFile(Int32 idx)
        {
            SoundFile.Remove(idx);
            MainWindow.EVNEBEX.DeleteLevelSoundFile_CA3D(Index, idx);
            ReferenceChecker.DeleteProperty(this, new Property(0, "soundfileidx", "Sound File", ""), ResourceType.SoundFile, idx, -1);
        }

        /// <summary>
        /// Deleting a level needs no extra cleanup here.
        /// </summary>
        public override void Deleting()
        {
            
        }

        /// <summary>
        /// Registers each reference held in the settings so that deleting the target calls
        /// RefrenceDeleting with the matching property name. The last argument is -1 for shaders,
        /// the reset action and the progress bar, this level's Index for the start camera, and the
        /// character's own level for the main character, whose resource type also comes from the
        /// stored data.
        /// </summary>
        public void CheckReference()
        {
            ReferenceChecker.AddProperty(this, new Property(0, "mainpr", "Main Shader", ""), ResourceType.Shader, level.mainpr, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "shadpr", "Shadow Shader", ""), ResourceType.Shader, level.shadpr, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "blenpr", "Blend Shader", ""), ResourceType.Shader, level.blenpr, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "resact", "Reset Action", ""), ResourceType.Action, level.resact, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "loadpb", "Load Progressbar", ""), ResourceType.ProgressBar, level.loadpb, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "curcam", "Start Camera", ""), ResourceType.Camera, level.curcam, Index);
            ReferenceChecker.AddProperty(this, new Property(0, "charac", "Main Character", ""), (ResourceType)level.charac.type, level.charac.index, level.charac.level);
        }

        /// <summary>
        /// Dispatches on the property name registered by CheckReference or AddTexture/AddSoundFile.
        /// For textures and sound files it drops the index from both the list and the engine. For
        /// the main character it sets type to -1. For any other name it zeroes the field of that
        /// name. Settings are first re-read from the engine so its current values are not
        /// overwritten, and the change is saved at the end.
        /// </summary>
        public void RefrenceDeleting(UsageReference usage)
        {
            if (usage.Property.Name == "textureidx") { Texture.Remove(usage.Object.Index); MainWindow.EVNEBEX.DeleteLevelTexture_CA3D(Index, usage.Object.Index); }
            else if (usage.Property.Name == "soundfileidx") { SoundFile.Remove(usage.Object.Index); MainWindow.EVNEBEX.DeleteLevelSoundFile_CA3D(Index, usage.Object.Index); }
            else if (usage.Property.Name == "charac")
            {
                MainWindow.EVNEBEX.GetLevel_CA3D(Index, level);
                level.charac.type = -1;
                MainWindow.EVNEBEX.UpdateLevel_CA3D(Index, level);
            }
            else
            {
                MainWindow.EVNEBEX.GetLevel_CA3D(Index, level);

                // Works because the property names registered in CheckReference (mainpr, shadpr,
                // blenpr, resact, loadpb, curcam) are also the CA3D_LEVEL field names.
                level.GetType().GetField(usage.Property.Name).SetValue(level, 0);

                MainWindow.EVNEBEX.UpdateLevel_CA3D(Index, level);
            }
            AddToSaveList();
        }

        /// <summary>
        /// Returns -1 for a null or empty tag and the stored ID for a known tag; otherwise stores
        /// the current counter value and then advances the counter. For example, on a fresh level
        /// "wall" gets 0, "floor" gets 1, and "wall" again returns 0.
        /// </summary>
        public Int32 AddCollisionTag(String tag)
        {
            if (String.IsNullOrEmpty(tag)) return -1;

            if (CollisionIDs == null) CollisionIDs = new Dictionary<string, int>();
            if(CollisionIDs.ContainsKey(tag)) return CollisionIDs[tag];

            CollisionIDs.Add(tag, CollisionIDCounter);
            CollisionIDCounter++;
            return CollisionIDCounter - 1;
        }

        /// <summary>
        /// Returns 0 when there is no table or the tag is unknown. That is also the ID of the first
        /// tag added, so 0 alone does not show that the tag exists.
        /// </summary>
        public Int32 GetCollisionID(String tag)
        {
            if (CollisionIDs == null) return 0;
            if(CollisionIDs.ContainsKey(tag)) return CollisionIDs[tag];
            return 0;
        }

        /// <summary>
        /// Takes over the given reference list and settings object, then reapplies each reference.
        /// Textures and sound files are re-added to the engine only, leaving the Texture and
        /// SoundFile lists unchanged. The character is rebuilt with GetCA3DObject. Any other
        /// property sets the field of that name to the referenced object's Index. The settings are
        /// pushed to the engine once at the end.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            level = obj as CA3D_LEVEL;
            if (References != null && References.Count > 0)
            {
                foreach (var i in References)
                {
                    if (i.Property.Name == "textureidx") MainWindow.EVNEBEX.AddLevelTexture_CA3D(Index, i.Object.Index);
                    else if (i.Property.Name == "soundfileidx") MainWindow.EVNEBEX.AddLevelSoundFile_CA3D(Index, i.Object.Index);
                    else if (i.Property.Name == "charac") level.charac = i.Object.GetCA3DObject();
                    else level.GetType().GetField(i.Property.Name).SetValue(level, i.Object.Index);
                }
            }
            MainWindow.EVNEBEX.UpdateLevel_CA3D(Index, level);
        }
    }
}
