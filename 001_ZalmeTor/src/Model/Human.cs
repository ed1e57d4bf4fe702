/*
 * Wraps the engine records of a scene (humans, sliders, post-processing, materials, water, lines,
 * sky domes and sky boxes) in editor objects, each holding a local CA3DCLR record that it keeps in
 * step with MainWindow.EVNEBEX. The constructors either create the record in the engine (index -1
 * or -3) or adopt an existing index. Update and SetClass push the local record to the engine, and
 * GetClass reads the engine state back and stores a clone in PreObject. CheckReference registers
 * index fields with ReferenceChecker under their exact field names, and RefrenceDeleting and
 * UpdateReferences later use those names through reflection to clear or rewrite the fields.
 */
using ZalmeTor.Source;
using System;
using System.Collections.Generic;

namespace ZalmeTor.Model
{
    #region HUMAN

    [Serializable]
    public class Human : ObjectGame, IReferenceChecker, IOperation
    {
        /// <summary>
        /// Local record for this human. GetClass refreshes it in place and returns this same
        /// instance, so edits to the returned object also change this field.
        /// </summary>
        public CA3DCLR.CA3D_HUMAN human;

        /// <summary>
        /// An i of -1 or -3 creates a new engine record at (x, y, z) and takes the index the engine
        /// returns. Any other i is treated as the index of an existing record, and nothing is sent
        /// to the engine. l becomes SceneIndex, which every later engine call passes.
        /// </summary>
        public Human(int i, int l, string n, float x, float y, float z)
        {
            Name = n;
            SceneIndex = l;
            Type = ObjectType.Human;
            AssetType = ResourceType.Human;
            Icon = @"..\Image\HumanDoc.png";

            human = new CA3DCLR.CA3D_HUMAN();
            human.positi = new CA3DCLR.CA3D_VEC3(x, y, z);

            // Both -1 and -3 pass -1 to the engine, so the engine assigns the index.
            // CheckReference runs before the Add is registered, and GetClass reads the record
            // back, which also fills PreObject before the undo manager receives it.
            if (i == -1 || i == -3) //new / undo del
            {
                Index = MainWindow.EVNEBEX.UpdateHuman_CA3D(-1, SceneIndex, human);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else Index = i;
        }

        /// <summary>
        /// Takes w as the new local record, with no clone, and pushes it. It then re-registers
        /// references because mindex may have changed, records the change with the undo manager and
        /// queues the object for saving.
        /// </summary>
        public void Update(CA3DCLR.CA3D_HUMAN w, string name)
        {
            Name = name;
            human = w;
            MainWindow.EVNEBEX.UpdateHuman_CA3D(Index, SceneIndex, human);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        public override object GetClass()
        {
            // GetHumanBoneList_CA3D fills an existing list, so a null bones list is replaced by an
            // empty one before the call.
            if (human.bones == null) human.bones = new List<CA3DCLR.CA3D_BONE>();
            MainWindow.EVNEBEX.GetHuman_CA3D(Index, SceneIndex, human);
            MainWindow.EVNEBEX.GetHumanBoneList_CA3D(Index, SceneIndex, human.bones);
            // PreObject is a clone taken after both engine reads, held apart from the human
            // instance that is returned.
            PreObject = Utils.Clone<CA3DCLR.CA3D_HUMAN>(human);
            return human;
        }

        /// <summary>
        /// Returns the cached record without reading the engine, so it can differ from the engine
        /// state.
        /// </summary>
        public override object GetClassWithoutUpdate()
        {
            return human;
        }

        public override void SetClass(TagClass obj)
        {
            // Stores the result of Utils.Clone on obj.Main rather than obj.Main itself, then
            // pushes that record to the engine.
            human = Utils.Clone<CA3DCLR.CA3D_HUMAN>(obj.Main as CA3DCLR.CA3D_HUMAN);
            MainWindow.EVNEBEX.UpdateHuman_CA3D(Index, SceneIndex, human);
            AddToSaveList();
        }

        public void CheckReference()
        {
            // The Property name must equal the CA3D_HUMAN field name, because RefrenceDeleting and
            // UpdateReferences look the field up by that string. Unlike the other classes here,
            // the scene index is passed instead of -1.
            ReferenceChecker.AddProperty(this, new Property(0, "mindex", "Mesh", ""), ResourceType.StaticMesh, human.mindex, SceneIndex);
        }

        /// <summary>
        /// Reads the engine record first so that only the named field changes. mindex is cleared to
        /// -1, and any other named field is set to 0 through reflection. Property.Name must match a
        /// public field, otherwise GetField returns null and the SetValue call throws.
        /// </summary>
        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetHuman_CA3D(Index, SceneIndex, human);
            if (usage.Property.Name == "mindex") human.mindex = -1;
            else human.GetType().GetField(usage.Property.Name).SetValue(human, 0);
            MainWindow.EVNEBEX.UpdateHuman_CA3D(Index, SceneIndex, human);
            AddToSaveList();
        }

        /// <summary>
        /// obj becomes the local record as given and is pushed to the engine. No undo operation is
        /// registered from here.
        /// </summary>
        public void UndoRedoOperation(object obj)
        {
            human = obj as CA3DCLR.CA3D_HUMAN;
            MainWindow.EVNEBEX.UpdateHuman_CA3D(Index, SceneIndex, obj as CA3DCLR.CA3D_HUMAN);
            AddToSaveList();
        }

        /// <summary>
        /// Stores the reference list, then writes each referenced object's Index into the field
        /// that the reference names. For example, a reference named mindex to a mesh with Index 7
        /// sets human.mindex to 7. Unlike the other write paths, this method does not call
        /// AddToSaveList.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            human = obj as CA3DCLR.CA3D_HUMAN;
            // A null or empty list skips the rewrite, but the record is still pushed to the
            // engine.
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference r in References)
                {
                    if (r.Property.Name == "mindex") human.mindex = r.Object.Index;
                    else human.GetType().GetField(r.Property.Name).SetValue(human, r.Object.Index);
                }
            }
            MainWindow.EVNEBEX.UpdateHuman_CA3D(Index, SceneIndex, human);
        }
    }

    #endregion HUMAN

    #region SLIDER

    [Serializable]
    public class Slider : ControlGame, IReferenceChecker, IOperation
    {
        /// <summary>
        /// Local slider control record. GetClass refreshes it in place and returns this same
        /// instance.
        /// </summary>
        public CA3DCLR.CA3D_SLIDER slider;

        /// <summary>
        /// Wraps an existing slider index without calling the engine. The record starts empty and
        /// SceneIndex keeps its default.
        /// </summary>
        public Slider(int i, string n)
        {
            Index = i;
            Name = n;
            Type = ControlType.Slider;
            AssetType = ResourceType.Slider;
            Icon = @"..\Image\SliderDoc.png";
            slider = new CA3DCLR.CA3D_SLIDER();
        }

        /// <summary>
        /// Sets a default size of 120 by 4 at (x, y). An iidx of -1 or -3 creates the slider in the
        /// engine and replaces Index with the returned value, while any other iidx leaves Index as
        /// i.
        /// </summary>
        public Slider(int i, string n, float x, float y, int iidx, int scene)
        {
            Index = i;
            Name = n;
            Type = ControlType.Slider;
            AssetType = ResourceType.Slider;
            Icon = @"..\Image\SliderDoc.png";
            SceneIndex = scene;

            slider = new CA3DCLR.CA3D_SLIDER();
            slider.x = x;
            slider.y = y;
            slider.w = 120;
            slider.h = 4;

            // Unlike the object classes, iidx itself (-1 or -3) is passed to the engine rather
            // than a fixed -1.
            if (iidx == -1 || iidx == -3) //new / undo del
            {
                Index = MainWindow.EVNEBEX.UpdateSlider_CA3D(iidx, SceneIndex, slider);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
        }

        /// <summary>
        /// Same cycle as the other Update methods, with App.MainWin.scene.UpdateXML added after the
        /// undo registration and before saving.
        /// </summary>
        public void Update(CA3DCLR.CA3D_SLIDER p, string name)
        {
            Name = name;
            slider = p;
            MainWindow.EVNEBEX.UpdateSlider_CA3D(Index, SceneIndex, slider);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            App.MainWin.scene.UpdateXML();
            AddToSaveList();
        }

        public override object GetClass()
        {
            // GetSliderCtrl fills slider in place, and the clone taken afterwards becomes
            // PreObject.
            MainWindow.EVNEBEX.GetSliderCtrl(Index, SceneIndex, slider);
            PreObject = Utils.Clone<CA3DCLR.CA3D_SLIDER>(slider);
            return slider;
        }

        public override object GetClassWithoutUpdate()
        {
            return slider;
        }

        public override void SetClass(TagClass obj)
        {
            slider = Utils.Clone<CA3DCLR.CA3D_SLIDER>(obj.Main as CA3DCLR.CA3D_SLIDER);
            MainWindow.EVNEBEX.UpdateSlider_CA3D(Index, SceneIndex, slider);
            AddToSaveList();
            // When the TagClass is flagged Add, the slider is also registered as a screen child,
            // with the constant 411 passed as it stands.
            if (obj.Add)
            {
                MainWindow.EVNEBEX.AddScreenChild_CA3D(Index, SceneIndex, 411);
            }
        }

        public void CheckReference()
        {
            // All four references pass -1 as the scene index. Each Property name matches a
            // CA3D_SLIDER field so that the reflection lookups below find it.
            ReferenceChecker.AddProperty(this, new Property(0, "backid", "Background", ""), ResourceType.Texture, slider.backid, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "foreid", "Foreground", ""), ResourceType.Texture, slider.foreid, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "action", "Action", ""), ResourceType.Action, slider.action, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "progid", "Shader", ""), ResourceType.Shader, slider.progid, -1);
        }

        /// <summary>
        /// Reads the current engine state, sets the field named by usage to 0 and pushes the record
        /// back. For example, deleting the shader referenced as progid zeroes only progid.
        /// </summary>
        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetSliderCtrl(Index, SceneIndex, slider);
            slider.GetType().GetField(usage.Property.Name).SetValue(slider, 0);
            MainWindow.EVNEBEX.UpdateSlider_CA3D(Index, SceneIndex, slider);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            slider = obj as CA3DCLR.CA3D_SLIDER;
            MainWindow.EVNEBEX.UpdateSlider_CA3D(Index, SceneIndex, slider);
            AddToSaveList();
        }

        /// <summary>
        /// Writes each referenced object's Index into the named field. For example, a texture with
        /// Index 3 referenced as foreid sets slider.foreid to 3, after which the record is pushed
        /// to the engine.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            slider = obj as CA3DCLR.CA3D_SLIDER;
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference r in References) slider.GetType().GetField(r.Property.Name).SetValue(slider, r.Object.Index);
            }
            MainWindow.EVNEBEX.UpdateSlider_CA3D(Index, SceneIndex, slider);
        }
    }

    #endregion SLIDER

    #region POSTPROCESS

    [Serializable]
    public class PostProcess : ObjectGame, IReferenceChecker, IOperation
    {
        /// <summary>
        /// Local post-process record, kept in step with the engine the same way as the other object
        /// records.
        /// </summary>
        public CA3DCLR.CA3D_POSTPROCESS postprocess;

        /// <summary>
        /// Same creation rule as Human: -1 or -3 creates a record at (x, y, z) and passes -1 to the
        /// engine, and any other i adopts an existing index.
        /// </summary>
        public PostProcess(int i, int l, string n, float x, float y, float z)
        {
            Name = n;
            SceneIndex = l;
            Type = ObjectType.PostProcess;
            AssetType = ResourceType.PostProcess;
            Icon = @"..\Image\PostProcessDoc.png";

            postprocess = new CA3DCLR.CA3D_POSTPROCESS();
            postprocess.positi = new CA3DCLR.CA3D_VEC3(x, y, z);

            if (i == -1 || i == -3) //new / undo del
            {
                Index = MainWindow.EVNEBEX.UpdatePostProcess_CA3D(-1, SceneIndex, postprocess);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else Index = i;
        }

        public void Update(CA3DCLR.CA3D_POSTPROCESS w, string name)
        {
            Name = name;
            postprocess = w;
            MainWindow.EVNEBEX.UpdatePostProcess_CA3D(Index, SceneIndex, postprocess);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        public override object GetClass()
        {
            // Refreshes postprocess in place from the engine, then stores a clone of it in
            // PreObject.
            MainWindow.EVNEBEX.GetPostProcess_CA3D(Index, SceneIndex, postprocess);
            PreObject = Utils.Clone<CA3DCLR.CA3D_POSTPROCESS>(postprocess);
            return postprocess;
        }

        public override object GetClassWithoutUpdate()
        {
            return postprocess;
        }

        public override void SetClass(TagClass obj)
        {
            postprocess = Utils.Clone<CA3DCLR.CA3D_POSTPROCESS>(obj.Main as CA3DCLR.CA3D_POSTPROCESS);
            MainWindow.EVNEBEX.UpdatePostProcess_CA3D(Index, SceneIndex, postprocess);
            AddToSaveList();
        }

        /// <summary>
        /// Registers nothing, so ReferenceChecker holds no entries for this record and the deletion
        /// hook below has nothing to clear.
        /// </summary>
        public void CheckReference()
        {
        }

        public void RefrenceDeleting(UsageReference usage)
        {
        }

        public void UndoRedoOperation(object obj)
        {
            postprocess = obj as CA3DCLR.CA3D_POSTPROCESS;
            MainWindow.EVNEBEX.UpdatePostProcess_CA3D(Index, SceneIndex, obj as CA3DCLR.CA3D_POSTPROCESS);
            AddToSaveList();
        }

        /// <summary>
        /// Unlike the other classes, the reference list is neither stored nor applied. obj is
        /// adopted and pushed unchanged.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            postprocess = obj as CA3DCLR.CA3D_POSTPROCESS;
            MainWindow.EVNEBEX.UpdatePostProcess_CA3D(Index, SceneIndex, obj as CA3DCLR.CA3D_POSTPROCESS);
        }
    }

    #endregion POSTPROCESS

    #region MATERIAL

    [Serializable]
    public class Material : Asset, IReferenceChecker
    {
        /// <summary>
        /// Material records have no scene: every engine call for them takes only Index.
        /// </summary>
        public CA3DCLR.CA3D_MATERIAL material;

        /// <summary>
        /// Leaves Index and Name at their defaults and registers the tdiffu reference immediately.
        /// </summary>
        public Material()
        {
            material = new CA3DCLR.CA3D_MATERIAL();
            AssetType = ResourceType.Material;
            Icon = @"..\Image\Material.png";
            CheckReference();
        }

        /// <summary>
        /// Seeds the material with white ambient, diffuse and specular, black emissive, tdiffu of
        /// -1 and expone of 1. It stores the name in both Name and namemt.
        /// </summary>
        public Material(int idx, string name, bool _lock)
        {
            material = new CA3DCLR.CA3D_MATERIAL();
            Name = name;
            Lock = _lock;
            Icon = @"..\Image\Material.png";
            AssetType = ResourceType.Material;

            material.ambien = (int)Utils.GetUIntByColor(System.Windows.Media.Colors.White);
            material.diffus = (int)Utils.GetUIntByColor(System.Windows.Media.Colors.White);
            material.specul = (int)Utils.GetUIntByColor(System.Windows.Media.Colors.White);
            material.emissi = (int)Utils.GetUIntByColor(System.Windows.Media.Colors.Black);
            material.tdiffu = -1;
            material.expone = 1;

            material.namemt = name;
            // With an idx of -1 or -3, the material is created in the engine with idx passed as
            // given, and Index takes the returned value. This branch registers neither references
            // nor an undo operation.
            if (idx == -1 || idx == -3) Index = MainWindow.EVNEBEX.UpdateMaterial_CA3D(idx, material); //new undo del
            else if (Index > -1)
            {
                Index = idx;
                MainWindow.EVNEBEX.GetMaterial_CA3D(Index, material);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
        }

        /// <summary>
        /// Does nothing while Lock is set. Otherwise Name is taken from namemt before the push, so
        /// editing namemt renames the asset. No undo operation is registered here.
        /// </summary>
        public void Update()
        {
            if (!Lock)
            {
                Name = material.namemt;
                MainWindow.EVNEBEX.UpdateMaterial_CA3D(Index, material);
                CheckReference();
                AddToSaveList();
            }
        }

        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetMaterial_CA3D(Index, material);
            // If the engine returns no name, namemt is filled from Name, so callers receive the
            // editor name in that case.
            if (string.IsNullOrEmpty(material.namemt)) material.namemt = Name;
            return material;
        }

        /// <summary>
        /// Reads the engine record and takes its namemt as Name. This is the reverse direction of
        /// Update.
        /// </summary>
        public void UpdateFromWRP()
        {
            MainWindow.EVNEBEX.GetMaterial_CA3D(Index, material);
            Name = material.namemt;
        }

        public override object GetClassWithoutUpdate()
        {
            return material;
        }

        public override void SetClass(TagClass obj)
        {
            material = Utils.Clone<CA3DCLR.CA3D_MATERIAL>(obj.Main as CA3DCLR.CA3D_MATERIAL);
            // When the TagClass carries a previous Material in Tag, its Disable flag is copied
            // onto this object before the push.
            if (obj.Tag != null)
            {
                Material old = obj.Tag as Material;
                Disable = old.Disable;
            }
            MainWindow.EVNEBEX.UpdateMaterial_CA3D(Index, material);
            AddToSaveList();
        }

        public void CheckReference()
        {
            // Uses scene index -1 and a Property named after the tdiffu field, which the
            // reflection in the two methods below depends on.
            ReferenceChecker.AddProperty(this, new Property(0, "tdiffu", "Diffuse Texture", ""), ResourceType.Texture, material.tdiffu, -1);
        }

        /// <summary>
        /// Sets the named field to -1, the same value the constructor uses for tdiffu, after
        /// reading the engine copy. It then pushes the record and queues the save.
        /// </summary>
        public void RefrenceDeleting(UsageReference usage)
        {
            material.tdiffu = -1;
            MainWindow.EVNEBEX.GetMaterial_CA3D(Index, material);
            material.GetType().GetField(usage.Property.Name).SetValue(material, -1);
            MainWindow.EVNEBEX.UpdateMaterial_CA3D(Index, material);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            material = obj as CA3DCLR.CA3D_MATERIAL;
            MainWindow.EVNEBEX.UpdateMaterial_CA3D(Index, material);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            material = obj as CA3DCLR.CA3D_MATERIAL;
            if (References != null && References.Count > 0)
            {
                // For example, a texture with Index 4 referenced as tdiffu sets material.tdiffu to
                // 4.
                foreach (UsageReference r in References) material.GetType().GetField(r.Property.Name).SetValue(material, r.Object.Index);
            }
            MainWindow.EVNEBEX.UpdateMaterial_CA3D(Index, material);
        }
    }

    #endregion MATERIAL

    #region WATER

    [Serializable]
    public class Water : ObjectGame, IReferenceChecker, IOperation
    {
        /// <summary>
        /// Local water record, refreshed in place by GetClass.
        /// </summary>
        public CA3DCLR.CA3D_WATER water;

        /// <summary>
        /// An i of -1 or -3 creates the record at (x, y, z) with -1 passed to the engine, and any
        /// other i adopts an existing index.
        /// </summary>
        public Water(int i, int l, string n, float x, float y, float z)
        {
            Name = n;
            SceneIndex = l;
            Type = ObjectType.Water;
            AssetType = ResourceType.Water;
            Icon = @"..\Image\WaterDoc.png";

            water = new CA3DCLR.CA3D_WATER();
            water.positi = new CA3DCLR.CA3D_VEC3(x, y, z);

            if (i == -1 || i == -3) //new/ undo del
            {
                Index = MainWindow.EVNEBEX.UpdateWater_CA3D(-1, SceneIndex, water);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else Index = i;
        }

        public void Update(CA3DCLR.CA3D_WATER w, string name)
        {
            Name = name;
            water = w;
            MainWindow.EVNEBEX.UpdateWater_CA3D(Index, SceneIndex, water);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetWater_CA3D(Index, SceneIndex, water);
            PreObject = Utils.Clone<CA3DCLR.CA3D_WATER>(water);
            return water;
        }

        public override object GetClassWithoutUpdate()
        {
            return water;
        }

        public override void SetClass(TagClass obj)
        {
            water = Utils.Clone<CA3DCLR.CA3D_WATER>(obj.Main as CA3DCLR.CA3D_WATER);
            MainWindow.EVNEBEX.UpdateWater_CA3D(Index, SceneIndex, water);
            AddToSaveList();
        }

        public void CheckReference()
        {
            // Registers three references, each named after its CA3D_WATER field and using scene
            // index -1.
            ReferenceChecker.AddProperty(this, new Property(0, "txidx1", "Texture 1", ""), ResourceType.Texture, water.txidx1, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "txidx2", "Texture 2", ""), ResourceType.Texture, water.txidx2, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "prgidx", "Shader", ""), ResourceType.Shader, water.prgidx, -1);
        }

        /// <summary>
        /// Sets the named field to 0. For example, deleting the texture referenced by txidx2 leaves
        /// txidx1 and prgidx unchanged.
        /// </summary>
        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetWater_CA3D(Index, SceneIndex, water);
            water.GetType().GetField(usage.Property.Name).SetValue(water, 0);
            MainWindow.EVNEBEX.UpdateWater_CA3D(Index, SceneIndex, water);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            water = obj as CA3DCLR.CA3D_WATER;
            MainWindow.EVNEBEX.UpdateWater_CA3D(Index, SceneIndex, obj as CA3DCLR.CA3D_WATER);
            AddToSaveList();
        }

        /// <summary>
        /// Rewrites each named field with the referenced object's Index, then pushes the record. It
        /// does not queue a save.
        /// </summary>
        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            water = obj as CA3DCLR.CA3D_WATER;
            if (References != null && References.Count > 0)
            {
                foreach (UsageReference r in References) water.GetType().GetField(r.Property.Name).SetValue(water, r.Object.Index);
            }
            MainWindow.EVNEBEX.UpdateWater_CA3D(Index, SceneIndex, water);
        }
    }

    #endregion WATER

    #region LINE

    [Serializable]
    public class LineGame : ObjectGame, IReferenceChecker, IOperation
    {
        /// <summary>
        /// Local line record, refreshed in place by GetClass.
        /// </summary>
        public CA3DCLR.CA3D_LINE line;

        /// <summary>
        /// Follows the same creation rule as the other object classes, using position (x, y, z) and
        /// scene l.
        /// </summary>
        public LineGame(int i, int l, string n, float x, float y, float z)
        {
            Name = n;
            SceneIndex = l;
            Type = ObjectType.Line;
            AssetType = ResourceType.Line;
            Icon = @"..\Image\LineDoc.png";

            line = new CA3DCLR.CA3D_LINE();
            line.positi = new CA3DCLR.CA3D_VEC3(x, y, z);

            if (i == -1 || i == -3) //new / undo del
            {
                Index = MainWindow.EVNEBEX.UpdateLine_CA3D(-1, SceneIndex, line);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else Index = i;
        }

        public void Update(CA3DCLR.CA3D_LINE l, string name)
        {
            Name = name;
            line = l;
            MainWindow.EVNEBEX.UpdateLine_CA3D(Index, SceneIndex, line);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetLine_CA3D(Index, SceneIndex, line);
            PreObject = Utils.Clone<CA3DCLR.CA3D_LINE>(line);
            return line;
        }

        public override object GetClassWithoutUpdate()
        {
            return line;
        }

        public override void SetClass(TagClass obj)
        {
            line = Utils.Clone<CA3DCLR.CA3D_LINE>(obj.Main as CA3DCLR.CA3D_LINE);
            MainWindow.EVNEBEX.UpdateLine_CA3D(Index, SceneIndex, line);
            AddToSaveList();
        }

        public void CheckReference()
        {
            // textur is the only tracked reference, so it is the only field RefrenceDeleting can
            // clear.
            ReferenceChecker.AddProperty(this, new Property(0, "textur", "Texture", ""), ResourceType.Texture, line.textur, -1);
        }

        /// <summary>
        /// Reads the engine record, zeroes the named field through reflection and writes the record
        /// back.
        /// </summary>
        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetLine_CA3D(Index, SceneIndex, line);
            line.GetType().GetField(usage.Property.Name).SetValue(line, 0);
            MainWindow.EVNEBEX.UpdateLine_CA3D(Index, SceneIndex, line);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            line = obj as CA3DCLR.CA3D_LINE;
            MainWindow.EVNEBEX.UpdateLine_CA3D(Index, SceneIndex, obj as CA3DCLR.CA3D_LINE);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            line = obj as CA3DCLR.CA3D_LINE;
            if (References != null && References.Count > 0)
            {
                // A texture with Index 2 referenced as textur sets line.textur to 2.
                foreach (UsageReference r in References) line.GetType().GetField(r.Property.Name).SetValue(line, r.Object.Index);
            }
            MainWindow.EVNEBEX.UpdateLine_CA3D(Index, SceneIndex, line);
        }
    }

    #endregion LINE

    #region SKYDOME

    [Serializable]
    public class SkyDome : ObjectGame, IReferenceChecker, IOperation
    {
        /// <summary>
        /// Local sky dome record, refreshed in place by GetClass.
        /// </summary>
        public CA3DCLR.CA3D_SKYDOME skydome;

        public SkyDome(int i, int l, string n, float x, float y, float z)
        {
            Name = n;
            SceneIndex = l;
            Type = ObjectType.SkyDome;
            AssetType = ResourceType.SkyDome;
            Icon = @"..\Image\SkyDomeDoc.png";

            skydome = new CA3DCLR.CA3D_SKYDOME();
            skydome.positi = new CA3DCLR.CA3D_VEC3(x, y, z);
            // Both -1 and -3 create a new engine record by passing -1, and the returned index
            // becomes Index.
            if (i == -1 || i == -3) //new // undo del
            {
                Index = MainWindow.EVNEBEX.UpdateSkyDome_CA3D(-1, SceneIndex, skydome);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else Index = i;
        }

        public void Update(CA3DCLR.CA3D_SKYDOME b, string name)
        {
            Name = name;
            skydome = b;
            MainWindow.EVNEBEX.UpdateSkyDome_CA3D(Index, SceneIndex, skydome);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetSkyDome_CA3D(Index, SceneIndex, skydome);
            PreObject = Utils.Clone<CA3DCLR.CA3D_SKYDOME>(skydome);
            return skydome;
        }

        public override object GetClassWithoutUpdate()
        {
            return skydome;
        }

        public override void SetClass(TagClass obj)
        {
            skydome = Utils.Clone<CA3DCLR.CA3D_SKYDOME>(obj.Main as CA3DCLR.CA3D_SKYDOME);
            MainWindow.EVNEBEX.UpdateSkyDome_CA3D(Index, SceneIndex, skydome);
            AddToSaveList();
        }

        public void CheckReference()
        {
            // The shader and texture references are named after the progra and textur fields, and
            // scene index -1 is passed for both.
            ReferenceChecker.AddProperty(this, new Property(0, "progra", "Shader", ""), ResourceType.Shader, skydome.progra, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "textur", "Texture", ""), ResourceType.Texture, skydome.textur, -1);
        }

        /// <summary>
        /// Clears only the field named by usage, setting it to 0, on a freshly read copy of the
        /// record.
        /// </summary>
        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetSkyDome_CA3D(Index, SceneIndex, skydome);
            skydome.GetType().GetField(usage.Property.Name).SetValue(skydome, 0);
            MainWindow.EVNEBEX.UpdateSkyDome_CA3D(Index, SceneIndex, skydome);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            skydome = obj as CA3DCLR.CA3D_SKYDOME;
            MainWindow.EVNEBEX.UpdateSkyDome_CA3D(Index, SceneIndex, obj as CA3DCLR.CA3D_SKYDOME);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            skydome = obj as CA3DCLR.CA3D_SKYDOME;
            if (References != null && References.Count > 0)
            {
                // Each reference writes its object's Index into the matching field, for example
                // progra or textur.
                foreach (UsageReference r in References) skydome.GetType().GetField(r.Property.Name).SetValue(skydome, r.Object.Index);
            }
            MainWindow.EVNEBEX.UpdateSkyDome_CA3D(Index, SceneIndex, skydome);
        }
    }

    #endregion SKYDOME

    #region SKYBOX

    [Serializable]
    public class SkyBox : ObjectGame, IReferenceChecker, IOperation
    {
        /// <summary>
        /// Local sky box record, refreshed in place by GetClass.
        /// </summary>
        public CA3DCLR.CA3D_SKYBOX skybox;

        public SkyBox(int i, int l, string n, float x, float y, float z)
        {
            Name = n;
            SceneIndex = l;
            Type = ObjectType.SkyBox;
            AssetType = ResourceType.SkyBox;
            Icon = @"..\Image\SkyBoxDoc.png";

            skybox = new CA3DCLR.CA3D_SKYBOX();
            skybox.positi = new CA3DCLR.CA3D_VEC3(x, y, z);

            // Both -1 and -3 create a new engine record by passing -1. After that, CheckReference
            // runs and GetClass supplies the first undo snapshot.
            if (i == -1 || i == -3) //new / undo del
            {
                Index = MainWindow.EVNEBEX.UpdateSkyBox_CA3D(-1, SceneIndex, skybox);
                CheckReference();
                UndoRedoManager.RegisterOperationImmediately(this, OperationType.Add, GetClass());
            }
            else Index = i;
        }

        public void Update(CA3DCLR.CA3D_SKYBOX b, string name)
        {
            Name = name;
            skybox = b;
            MainWindow.EVNEBEX.UpdateSkyBox_CA3D(Index, SceneIndex, skybox);
            CheckReference();
            UndoRedoManager.RegisterOperation(this);
            AddToSaveList();
        }

        public override object GetClass()
        {
            MainWindow.EVNEBEX.GetSkyBox_CA3D(Index, SceneIndex, skybox);
            PreObject = Utils.Clone<CA3DCLR.CA3D_SKYBOX>(skybox);
            return skybox;
        }

        public override object GetClassWithoutUpdate()
        {
            return skybox;
        }

        public override void SetClass(TagClass obj)
        {
            skybox = Utils.Clone<CA3DCLR.CA3D_SKYBOX>(obj.Main as CA3DCLR.CA3D_SKYBOX);
            MainWindow.EVNEBEX.UpdateSkyBox_CA3D(Index, SceneIndex, skybox);
            AddToSaveList();
        }

        public void CheckReference()
        {
            // Uses the same two field names as SkyDome, progra for the shader and textur for the
            // texture, with scene index -1.
            ReferenceChecker.AddProperty(this, new Property(0, "progra", "Shader", ""), ResourceType.Shader, skybox.progra, -1);
            ReferenceChecker.AddProperty(this, new Property(0, "textur", "Texture", ""), ResourceType.Texture, skybox.textur, -1);
        }

        /// <summary>
        /// Reads, zeroes the named field and pushes the record, then queues the object for saving.
        /// </summary>
        public void RefrenceDeleting(UsageReference usage)
        {
            MainWindow.EVNEBEX.GetSkyBox_CA3D(Index, SceneIndex, skybox);
            skybox.GetType().GetField(usage.Property.Name).SetValue(skybox, 0);
            MainWindow.EVNEBEX.UpdateSkyBox_CA3D(Index, SceneIndex, skybox);
            AddToSaveList();
        }

        public void UndoRedoOperation(object obj)
        {
            skybox = obj as CA3DCLR.CA3D_SKYBOX;
            MainWindow.EVNEBEX.UpdateSkyBox_CA3D(Index, SceneIndex, obj as CA3DCLR.CA3D_SKYBOX);
            AddToSaveList();
        }

        public override void UpdateReferences(object obj, List<UsageReference> reference)
        {
            References = reference;
            skybox = obj as CA3DCLR.CA3D_SKYBOX;
            if (References != null && References.Count > 0)
            {
                // For example, a shader with Index 6 referenced as progra sets skybox.progra to 6
                // before the push below.
                foreach (UsageReference r in References) skybox.GetType().GetField(r.Property.Name).SetValue(skybox, r.Object.Index);
            }
            MainWindow.EVNEBEX.UpdateSkyBox_CA3D(Index, SceneIndex, skybox);
        }
    }

    #endregion SKYBOX
}
