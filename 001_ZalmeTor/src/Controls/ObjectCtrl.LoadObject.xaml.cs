/*
 * Loads one scene object, or a group of selected objects, into the property panel and keeps the
 * animation time line in step with an animated mesh. SetTypeAndObject hides every property
 * expander, stores the object and its type, and takes the object's CA3D data from GetClass into
 * the matching field. It then shows the expanders for that type and fills them through
 * SetObjectValues and a setter for that type. UpdateProperties refills from the stored object
 * without changing which panels are shown, and SetSelectedObjects fills only the shared panels for
 * several objects. Editing is held true while controls are filled, and the time line handler does
 * nothing while it is set.
 */
namespace ZalmeTor.Controls
{
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using ZalmeTor.Model;
    using System.Linq;
    using ZalmeTor.Source;
    using CA3DCLR;
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for ObjectCtrl.xaml
    /// </summary>
    public partial class ObjectCtrl : UserControl
    {
        /// <summary>
        /// Keeps the main window, subscribes to time line changes and wires the update timer before
        /// any object is loaded, so the handlers below can rely on wnd and the timer being ready.
        /// </summary>
        public ObjectCtrl(MainWindow mw)
        {
            // Must run first: every line after it uses named controls that exist only once the
            // XAML has been loaded.
            InitializeComponent();
            wnd = mw;
            SceneCtrl.TimeLineCtrl.TimeLineChanged += TimeLineCtrl_TimeLineChanged;
            // TimeSpan(long) counts 100-nanosecond ticks, so 500 gives 0.05 ms. The handler stops
            // the timer on its first Tick, so each Start produces one tick.
            UpdateTimer.Interval = new TimeSpan(500);
            UpdateTimer.Tick += UpdateTimer_Tick;

            // Each combo box gets its item list from an enum. Blend feeds both the object blend
            // box and the aura blend box.
            cbxObjBlendv.ItemsSource = Utils.EnumToList<Blend>();
            cbxPSYColRes.ItemsSource = Utils.EnumToList<CollisionResult>();
            cbxPhyColSha.ItemsSource = Utils.EnumToList<CollisionShape>();
            cbxAniAniTyp.ItemsSource = Utils.EnumToList<Animate3DType>();
            cbxConCheTyp.ItemsSource = Utils.EnumToList<ControllerType>();
            cbxConCompar.ItemsSource = Utils.EnumToList<Compare>();
            cbxConRotAxi.ItemsSource = Utils.EnumToList<RotationAxis>();
            cbxAreActTyp.ItemsSource = Utils.EnumToList<AreaActionType>();
            cbxLigTypeli.ItemsSource = Utils.EnumToList<LightType>();
            cbxAurPlaBle.ItemsSource = Utils.EnumToList<Blend>();
            cbxHumAnType.ItemsSource = Utils.EnumToList<HumanAnimateType>();
            cbxPhyAttTyp.ItemsSource = Utils.EnumToList<ConstraintType>();
        }
        /// <summary>
        /// Runs when the shared time line changes. For an animated mesh it copies the time line's
        /// play state, time and speed into the scene object.
        /// </summary>
        private void TimeLineCtrl_TimeLineChanged()
        {
            // The Editing test also blocks re-entry: Editing stays true while the play checkbox is
            // set below, so a time line change raised during this handler is ignored.
            if (obj is AnimateMesh && !Editing)
            {
                Editing = true;
                // This local amesh is the scene object. this.amesh is the CA3D_ANIMATEMESH data
                // taken by GetClass, and Update pushes that data back into the object once playan
                // has been changed.
                AnimateMesh amesh = obj as AnimateMesh;
                this.amesh.playan = SceneCtrl.TimeLineCtrl.Play;
                amesh.Update(this.amesh);
                amesh.SetCurrentAnimationTime(SceneCtrl.TimeLineCtrl.Time);
                // The speed box value is scaled by 1000 before it is passed; for example, 0.5
                // becomes 500. The time line's XSpeed is passed alongside it unchanged.
                amesh.SetCurrentAnimationSpeed((float)(nudAmeSpeeda.Number * 1000.0), SceneCtrl.TimeLineCtrl.XSpeed);
                // Mirrors the copied play state in the checkbox so the panel matches the time
                // line.
                chxAmePlayAn.IsChecked = this.amesh.playan;
                Editing = false;
            }
        }
        /// <summary>
        /// Pushes the selected animation's settings from the panel to the shared time line. This is
        /// the opposite direction to TimeLineCtrl_TimeLineChanged.
        /// </summary>
        private void UpdateTimeLine()
        {
            if (obj is AnimateMesh)
            {
                // With no animation selected, only the play state is sent to the time line.
                if (cbxAmeAnimat.SelectedItem != null)
                {
                    // The as cast yields null for any item that is not a CA3D_ANIMATION.
                    CA3D_ANIMATION proper = cbxAmeAnimat.SelectedItem as CA3D_ANIMATION;
                    SceneCtrl.TimeLineCtrl.Duration = proper.durati;
                    SceneCtrl.TimeLineCtrl.Time = ((AnimateMesh)obj).GetCurrentAnimationTime();
                    // ticsec is scaled by 0.001; for example, 30 becomes 0.03. XSpeed is reset to
                    // 1 each time an animation is applied.
                    SceneCtrl.TimeLineCtrl.Speed = proper.ticsec * 0.001f;
                    SceneCtrl.TimeLineCtrl.XSpeed = 1;
                }
                // Runs for every animated mesh, whether or not an animation is selected, and uses
                // the playan value of the field loaded by SetTypeAndObject or UpdateProperties.
                SceneCtrl.TimeLineCtrl.PlayTimeLine(amesh.playan);
            }
        }

        /// <summary>
        /// Stopping first keeps this a single deferred call to UpdateObject for each Start.
        /// SetTypeAndObject starts it for particle systems.
        /// </summary>
        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            UpdateTimer.Stop();
            UpdateObject();
        }

        /// <summary>
        /// Switches the panel to a single object and returns the control itself so the caller can
        /// place it directly. The object's type selects both the data field that gets filled and
        /// the expanders that become visible.
        /// </summary>
        public ObjectCtrl SetTypeAndObject(ObjectType ctype, ObjectGame o)
        {
            // Editing stays true until every control has been filled, and multiple is cleared so
            // the panel acts on one object again after SetSelectedObjects.
            Editing = true;
            multiple = false;
            tbxName.IsEnabled = true;
            // Every expander is collapsed first; the second switch then shows only those that
            // belong to the new type.
            expElf.Visibility = expLine.Visibility = expAura.Visibility = expArea.Visibility = expGroup.Visibility = expWater.Visibility = expHuman.Visibility =
                expLight.Visibility = expTimer.Visibility = expSpline.Visibility = expCamera.Visibility = expSkyBox.Visibility = expSkyDome.Visibility =
                expPhysix.Visibility = expAnimate.Visibility = expSoundBox.Visibility = expMaterial.Visibility = expBillboard.Visibility =
                expController.Visibility = expPostProcess.Visibility = expAnimateMesh.Visibility = expMotionTexture.Visibility =
                expParticleSystem.Visibility = Visibility.Collapsed;
            expPhysix.IsExpanded = false;
            // Called with false on every object change, before the new object is stored.
            MainWindow.EVNEBEX.DisplayBoundingBoxMesh_CA3D(false);
            obj = o;
            type = ctype;
            // Clears any selection left in this box by the previous object.
            cbxPhyFaType.SelectedIndex = -1;
            // The delete callback is set only when a spline is loaded and the selected child
            // object has type code 622 and an index of 0 or more. In every other case it is set to
            // null, so a callback from an earlier spline does not stay attached.
            CA3DCLR.CA3D_COBJECT colObj = App.MainWin.scene.GetSelectedChildObject();
            if (obj != null && obj.Type == ObjectType.Spline && colObj != null && colObj.type == 622 && colObj.index > -1)
                App.MainWin.scene.SetDeleteCallBack(DeleteSelectedSpilinePoint);
            else
                App.MainWin.scene.SetDeleteCallBack(null);

            // First pass: fills the name box and takes the object's data from GetClass into the
            // field for its type. The cast to the matching model class fixes which field can be
            // filled, so obj and ctype must agree.
            switch (type)
            {
                case ObjectType.StaticMesh:
                    mesh = new CA3D_MESH();
                    tbxName.Text = (o as Mesh).Name;
                    mesh = (CA3D_MESH)(o as Mesh).GetClass();
                    break;
                case ObjectType.AnimateMesh:
                    amesh = new CA3D_ANIMATEMESH();
                    tbxName.Text = (o as AnimateMesh).Name;
                    amesh = (CA3D_ANIMATEMESH)(o as AnimateMesh).GetClass();
                    break;
                case ObjectType.Aura:
                    aura = new CA3D_AURA();
                    tbxName.Text = (o as Aura).Name;
                    aura = (CA3D_AURA)(o as Aura).GetClass();
                    break;
                case ObjectType.Billboard:
                    billboard = new CA3D_BILLBOARD();
                    tbxName.Text = (o as Billboard).Name;
                    billboard = (CA3D_BILLBOARD)(o as Billboard).GetClass();
                    break;
                case ObjectType.Elf:
                    elf = new CA3D_ELF();
                    tbxName.Text = (o as Elf).Name;
                    elf = (CA3D_ELF)(o as Elf).GetClass();
                    break;
                case ObjectType.Area:
                    area = new CA3D_AREA();
                    tbxName.Text = (o as Area).Name;
                    area = (CA3D_AREA)(o as Area).GetClass();
                    break;
                case ObjectType.Spline:
                    spline = new CA3D_SPLINE();
                    tbxName.Text = (o as Spline).Name;
                    spline = (CA3D_SPLINE)(o as Spline).GetClass();
                    break;
                // Firefly and Fog load nothing and, in the second switch, show no type expander;
                // only the common object values stay collapsed with them.
                case ObjectType.Firefly:
                    break;
                // The sample selection is cleared and the collision plane list rebuilt before the
                // timer starts. The timer then calls UpdateObject once after this method has
                // returned and Editing is false again.
                case ObjectType.ParticleSystem:
                    particlesys = new CA3D_PARTICLESYSTEM();
                    tbxName.Text = (o as ParticleSystem).Name;
                    particlesys = (CA3D_PARTICLESYSTEM)(o as ParticleSystem).GetClass();
                    cbxPSYSample.SelectedItem = null;
                    UpdateCollisionPlaneList();
                    UpdateTimer.Start();
                    break;
                case ObjectType.Group:
                    group = new CA3D_GROUP();
                    tbxName.Text = (o as Group).Name;
                    group = (CA3D_GROUP)(o as Group).GetClass();
                    break;
                case ObjectType.Fog:
                    break;
                case ObjectType.SoundBox:
                    soundbox = new CA3D_SOUNDBOX();
                    tbxName.Text = (o as SoundBox).Name;
                    soundbox = (CA3D_SOUNDBOX)(o as SoundBox).GetClass();
                    break;
                case ObjectType.Camera:
                    camera = new CA3D_CAMERA();
                    tbxName.Text = (o as Camera).Name;
                    camera = (CA3D_CAMERA)(o as Camera).GetClass();
                    break;
                // Unlike the other cases, the animator's field is filled only from GetClass.
                case ObjectType.Animator:
                    tbxName.Text = (o as Animate).Name;
                    animate = (CA3D_ANIMATE)(o as Animate).GetClass();
                    break;
                case ObjectType.Controller:
                    controller = new CA3D_CONTROLLER();
                    tbxName.Text = (o as Controller).Name;
                    controller = (CA3D_CONTROLLER)(o as Controller).GetClass();
                    break;
                case ObjectType.Timer:
                    timer = new CA3D_TIMER();
                    tbxName.Text = (o as Timer).Name;
                    timer = (CA3D_TIMER)(o as Timer).GetClass();
                    break;
                case ObjectType.Light:
                    light = new CA3D_LIGHT();
                    tbxName.Text = (o as Light).Name;
                    light = (CA3D_LIGHT)(o as Light).GetClass();
                    break;
                case ObjectType.SkyBox:
                    skybox = new CA3D_SKYBOX();
                    tbxName.Text = (o as SkyBox).Name;
                    skybox = (CA3D_SKYBOX)(o as SkyBox).GetClass();
                    break;
                case ObjectType.SkyDome:
                    skydome = new CA3D_SKYDOME();
                    tbxName.Text = (o as SkyDome).Name;
                    skydome = (CA3D_SKYDOME)(o as SkyDome).GetClass();
                    break;
                case ObjectType.Line:
                    line = new CA3D_LINE();
                    tbxName.Text = (o as LineGame).Name;
                    line = (CA3D_LINE)(o as LineGame).GetClass();
                    break;
                case ObjectType.Water:
                    water = new CA3D_WATER();
                    tbxName.Text = (o as Water).Name;
                    water = (CA3D_WATER)(o as Water).GetClass();
                    break;
                case ObjectType.Human:
                    human = new CA3D_HUMAN();
                    tbxName.Text = (o as Human).Name;
                    human = (CA3D_HUMAN)(o as Human).GetClass();
                    break;
                case ObjectType.PostProcess:
                    postprocess = new CA3D_POSTPROCESS();
                    tbxName.Text = (o as PostProcess).Name;
                    postprocess = (CA3D_POSTPROCESS)(o as PostProcess).GetClass();
                    break;
            }


            // Second pass: shows the expanders for the type, then fills the shared object controls
            // before the controls for that type.
            switch (type)
            {
                case ObjectType.StaticMesh:
                    // Static meshes show the physics, material and motion texture panels. Animated
                    // meshes and billboards show only physics from that set, and all other types
                    // show none of them.
                    expPhysix.Visibility = expMaterial.Visibility = expMotionTexture.Visibility = Visibility.Visible;
                    SetObjectValues(mesh);
                    SetMeshValues();
                    break;
                case ObjectType.AnimateMesh:
                    expPhysix.Visibility = expAnimateMesh.Visibility = Visibility.Visible;
                    SetObjectValues(amesh);
                    SetAnimateMeshValues();
                    break;
                case ObjectType.Aura:
                    expAura.Visibility = Visibility.Visible;
                    SetObjectValues(aura);
                    SetAuraValues();
                    break;
                case ObjectType.Billboard:
                    expPhysix.Visibility = expBillboard.Visibility = Visibility.Visible;
                    SetObjectValues(billboard);
                    SetBillboardValues();
                    break;
                case ObjectType.Elf:
                    expElf.Visibility = Visibility.Visible;
                    SetObjectValues(elf);
                    SetElfValues();
                    break;
                case ObjectType.Area:
                    expArea.Visibility = Visibility.Visible;
                    SetObjectValues(area);
                    SetAreaValues();
                    break;
                case ObjectType.Spline:
                    expSpline.Visibility = Visibility.Visible;
                    SetObjectValues(spline);
                    SetSplineValues();
                    break;
                case ObjectType.Firefly:
                    break;
                case ObjectType.ParticleSystem:
                    expParticleSystem.Visibility = Visibility.Visible;
                    SetObjectValues(particlesys);
                    SetParticleSystemValues();
                    break;
                case ObjectType.Group:
                    expGroup.Visibility = Visibility.Visible;
                    SetObjectValues(group);
                    SetGroupValues();
                    break;
                case ObjectType.Fog:
                    break;
                case ObjectType.SoundBox:
                    expSoundBox.Visibility = Visibility.Visible;
                    SetObjectValues(soundbox);
                    SetSoundBoxValues();
                    break;
                case ObjectType.Camera:
                    expCamera.Visibility = Visibility.Visible;
                    SetObjectValues(camera);
                    SetCameraValues();
                    break;
                case ObjectType.Animator:
                    expAnimate.Visibility = Visibility.Visible;
                    SetObjectValues(animate);
                    SetAnimateValues();
                    break;
                case ObjectType.Controller:
                    expController.Visibility = Visibility.Visible;
                    SetObjectValues(controller);
                    SetControllerValues();
                    break;
                case ObjectType.Timer:
                    expTimer.Visibility = Visibility.Visible;
                    SetObjectValues(timer);
                    SetTimerValues();
                    break;
                case ObjectType.Light:
                    expLight.Visibility = Visibility.Visible;
                    SetObjectValues(light);
                    SetLightValues();
                    break;
                case ObjectType.SkyBox:
                    expSkyBox.Visibility = Visibility.Visible;
                    SetObjectValues(skybox);
                    SetSkyBoxValues();
                    break;
                case ObjectType.SkyDome:
                    expSkyDome.Visibility = Visibility.Visible;
                    SetObjectValues(skydome);
                    SetSkyDomeValues();
                    break;
                case ObjectType.Line:
                    expLine.Visibility = Visibility.Visible;
                    SetObjectValues(line);
                    SetLineValues();
                    break;
                case ObjectType.Water:
                    expWater.Visibility = Visibility.Visible;
                    SetObjectValues(water);
                    SetWaterValues();
                    break;
                case ObjectType.Human:
                    expHuman.Visibility = Visibility.Visible;
                    SetObjectValues(human);
                    SetHumanValues();
                    break;
                case ObjectType.PostProcess:
                    expPostProcess.Visibility = Visibility.Visible;
                    SetObjectValues(postprocess);
                    SetPostProcessValues();
                    break;
            }
            // Editing is lowered before the object pickers are filtered, so the filtering runs
            // with the panel already in its normal state.
            Editing = false;
            // Each object picker is limited to the scene index of the loaded object.
            astAniFolObj.FilterObjects(obj.SceneIndex);
            astAniObject.FilterObjects(obj.SceneIndex);
            astBilLookat.FilterObjects(obj.SceneIndex);
            astCamFollow.FilterObjects(obj.SceneIndex);
            astCamTarget.FilterObjects(obj.SceneIndex);
            astConAddFOj.FilterObjects(obj.SceneIndex);
            astConSObjec.FilterObjects(obj.SceneIndex);
            astElfShellO.FilterObjects(obj.SceneIndex);
            return this;
        }
        /// <summary>
        /// Switches the panel to a group of selected objects. Only the shared object values and, in
        /// most cases, the physics and motion texture panels are offered; the name box is locked
        /// and shows a fixed label.
        /// </summary>
        public ObjectCtrl SetSelectedObjects(List<CA3DCLR.CA3D_COBJECT> objs)
        {
            Editing = true;
            multiple = true;
            // The list is stored and multiple is set, so later edits can refer to the whole
            // selection and not to obj.
            Objects = objs;
            IsEnabled = true;
            tbxName.IsEnabled = false;
            // Type None matches no case in UpdateProperties, so a later refresh leaves the
            // multi-selection display as it is.
            type = ObjectType.None;
            tbxName.Text = "Selected Objects";
            // Collapses every type panel. Physics and motion texture are left out here and decided
            // just below.
            expAnimate.Visibility = expArea.Visibility = expSpline.Visibility = expAura.Visibility = expBillboard.Visibility = expSkyBox.Visibility = expSkyDome.Visibility =
            expCamera.Visibility = expController.Visibility = expElf.Visibility = expLight.Visibility = expParticleSystem.Visibility = expSoundBox.Visibility = expTimer.Visibility =
            expAnimateMesh.Visibility = expLine.Visibility = expWater.Visibility = expHuman.Visibility = expGroup.Visibility =
            expMaterial.Visibility = expPostProcess.Visibility = Visibility.Collapsed;

            // Each flag is true when at least one selected object has a type code other than the
            // one tested.
            bool useShaders = objs.Any(p => p.type != 607);
            bool controlLoc = objs.Any(p => p.type != 614);
            bool objPart = objs.Any(p => p.type != 604);

            // Panels collapse only when all three flags are false. Any returns false on an empty
            // list, so an empty selection collapses them. One object with code 607 still makes the
            // other two flags true, so the panels stay visible.
            if (!useShaders && !controlLoc && !objPart)
            {
                expPhysix.Visibility = expMotionTexture.Visibility = Visibility.Collapsed;
            }
            else
            {
                expPhysix.Visibility = expMotionTexture.Visibility = Visibility.Visible;
            }
            // A new CA3D_OBJECT fills the shared controls with its values, not with the values of
            // any selected object.
            SetObjectValues(new CA3D_OBJECT());
            Editing = false;
            return this;
        }
        /// <summary>
        /// Reads the stored object's current data from GetClass again and refills its controls. It
        /// needs obj and type from SetTypeAndObject and does not change which expanders are
        /// visible.
        /// </summary>
        public void UpdateProperties()
        {
            Editing = true;
            // Each case follows the same three steps as SetTypeAndObject: take the data, fill the
            // shared values, then fill the values for that type.
            switch (type)
            {
                case ObjectType.StaticMesh:
                    mesh = (CA3D_MESH)(obj as Mesh).GetClass();
                    SetObjectValues(mesh);
                    SetMeshValues();
                    break;
                case ObjectType.AnimateMesh:
                    amesh = (CA3D_ANIMATEMESH)(obj as AnimateMesh).GetClass();
                    SetObjectValues(amesh);
                    SetAnimateMeshValues();
                    break;
                case ObjectType.Aura:
                    aura = (CA3D_AURA)(obj as Aura).GetClass();
                    SetObjectValues(aura);
                    SetAuraValues();
                    break;
                case ObjectType.Billboard:
                    billboard = (CA3D_BILLBOARD)(obj as Billboard).GetClass();
                    SetObjectValues(billboard);
                    SetBillboardValues();
                    break;
                case ObjectType.Elf:
                    elf = (CA3D_ELF)(obj as Elf).GetClass();
                    SetObjectValues(elf);
                    SetElfValues();
                    break;
                case ObjectType.Area:
                    area = (CA3D_AREA)(obj as Area).GetClass();
                    SetObjectValues(area);
                    SetAreaValues();
                    break;
                case ObjectType.Spline:
                    spline = (CA3D_SPLINE)(obj as Spline).GetClass();
                    SetObjectValues(spline);
                    SetSplineValues();
                    break;
                case ObjectType.Firefly:
                    break;
                case ObjectType.ParticleSystem:
                    particlesys = (CA3D_PARTICLESYSTEM)(obj as ParticleSystem).GetClass();
                    SetObjectValues(particlesys);
                    SetParticleSystemValues();
                    break;
                case ObjectType.Group:
                    group = (CA3D_GROUP)(obj as Group).GetClass();
                    SetObjectValues(group);
                    SetGroupValues();
                    break;
                case ObjectType.Fog:
                    break;
                case ObjectType.SoundBox:
                    soundbox = (CA3D_SOUNDBOX)(obj as SoundBox).GetClass();
                    SetObjectValues(soundbox);
                    SetSoundBoxValues();
                    break;
                case ObjectType.Camera:
                    camera = (CA3D_CAMERA)(obj as Camera).GetClass();
                    SetObjectValues(camera);
                    SetCameraValues();
                    break;
                case ObjectType.Animator:
                    animate = (CA3D_ANIMATE)(obj as Animate).GetClass();
                    SetObjectValues(animate);
                    SetAnimateValues();
                    break;
                case ObjectType.Controller:
                    controller = (CA3D_CONTROLLER)(obj as Controller).GetClass();
                    SetObjectValues(controller);
                    SetControllerValues();
                    break;
                case ObjectType.Timer:
                    timer = (CA3D_TIMER)(obj as Timer).GetClass();
                    SetObjectValues(timer);
                    SetTimerValues();
                    break;
                case ObjectType.Light:
                    light = (CA3D_LIGHT)(obj as Light).GetClass();
                    SetObjectValues(light);
                    SetLightValues();
                    break;
                case ObjectType.SkyBox:
                    skybox = (CA3D_SKYBOX)(obj as SkyBox).GetClass();
                    SetObjectValues(skybox);
                    SetSkyBoxValues();
                    break;
                case ObjectType.SkyDome:
                    skydome = (CA3D_SKYDOME)(obj as SkyDome).GetClass();
                    SetObjectValues(skydome);
                    SetSkyDomeValues();
                    break;
                case ObjectType.Line:
                    line = (CA3D_LINE)(obj as LineGame).GetClass();
                    SetObjectValues(line);
                    SetLineValues();
                    break;
                case ObjectType.Water:
                    water = (CA3D_WATER)(obj as Water).GetClass();
                    SetObjectValues(water);
                    SetWaterValues();
                    break;
                case ObjectType.Human:
                    human = (CA3D_HUMAN)(obj as Human).GetClass();
                    SetObjectValues(human);
                    SetHumanValues();
                    break;
                case ObjectType.PostProcess:
                    postprocess = (CA3D_POSTPROCESS)(obj as PostProcess).GetClass();
                    SetObjectValues(postprocess);
                    SetPostProcessValues();
                    break;
            }
            Editing = false;
        }
        /// <summary>
        /// Copies the fields shared by every CA3D object into the common controls. Every type uses
        /// it, and so does the multi-selection view.
        /// </summary>
        private void SetObjectValues(CA3D_OBJECT cobject)
        {
            chxObjVisibl.IsChecked = cobject.visibl;
            chxObjVisiIA.IsChecked = cobject.rtoaar;
            chxObjDisTes.IsChecked = cobject.dftest;
            chxObjFogEff.IsChecked = cobject.fogeef;
            chxObjEnable.IsChecked = cobject.enable;
            chxObjShadow.IsChecked = cobject.shadow;
            // Uses SelectedValue, not SelectedItem, to pick the entry for the blend value from the
            // list built in the constructor.
            cbxObjBlendv.SelectedValue = cobject.blendv;
            vecObjScalev.Vector3 = cobject.scalev;
            vecObjRotati.Vector3 = cobject.rotati;
            vecObjPositi.Vector3 = cobject.positi;
            vecObjCenter.Vector3 = cobject.center;
            tbxObjGroTag.Text = cobject.tagval;
            // Clears the group tag selection, so the tag shown comes only from the text box above.
            cbxObjGroTag.SelectedItem = null;
            tbxObjGTagID.Text = cobject.tagidv.ToString();
            // CollisionID keeps the same tag id that the text box shows as a string.
            CollisionID = cobject.tagidv;
        }
    }
}
