/*
 * A WPF user control whose constructor builds its XAML-defined layout and whose two button
 * handlers send properties paging requests to the main window through the static App.MainWin
 * reference. Its fields hold editing state for one game object.
 */
using ZalmeTor.Model;
using ZalmeTor.Source;
using CA3DCLR;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Interaction logic for ObjectCtrl.xaml
    /// </summary>
    public partial class ObjectCtrl : UserControl
    {
        ObjectGame    obj;
        MainWindow    wnd;
        /// <summary>
        /// Flags start with multiple off, Editing on and Changing off; CollisionID starts at -1.
        /// </summary>
        bool           multiple = false;
        bool            Editing = true;
        bool           Changing = false;
        int        CollisionID = -1;

        /// <summary>
        /// One typed slot for each CA3D object kind; each is null until assigned.
        /// </summary>
        CA3D_ELF          elf;
        CA3D_LINE        line;
        CA3D_AURA        aura;
        CA3D_MESH        mesh;
        CA3D_AREA        area;
        CA3D_WATER      water;
        CA3D_HUMAN      human;
        CA3D_GROUP      group;
        CA3D_TIMER      timer;
        CA3D_LIGHT      light;
        CA3D_CAMERA    camera;
        CA3D_SKYBOX    skybox;
        CA3D_SPLINE    spline;
        CA3D_SKYDOME  skydome;
        CA3D_ANIMATE  animate;
        CA3D_SOUNDBOX soundbox;
        CA3D_ANIMATEMESH amesh;
        CA3D_BILLBOARD billboard;
        CA3D_CONTROLLER controller;
        CA3D_POSTPROCESS postprocess;
        CA3D_PARTICLESYSTEM particlesys;

        /// <summary>
        /// No animator type is selected at first.
        /// </summary>
        Animate3DType    SelectedAnimatorType = Animate3DType.None;
        ObjectType        type;
        /// <summary>
        /// These lists are created empty, so items can be added without a null check.
        /// </summary>
        List<Asset>       GroupList = new List<Asset>();
        List<Asset>AdditionalList = new List<Asset>();
        List<Asset>CtrlObjectList = new List<Asset>();

        //--------------------------------------------------------//MATERIAL
        CA3D_MATERIAL_MESH     SelectedMaterial;  //选中的材质
        List<CA3D_MATERIAL_MESH> Materials = new List<CA3D_MATERIAL_MESH>();

        //----------------------------------------------------------TIMER
        DispatcherTimer UpdateTimer = new DispatcherTimer();
        /// <summary>
        /// Objects has no initializer and stays null until assigned; the timer above is created but
        /// not started.
        /// </summary>
        List<CA3D_COBJECT> Objects;

        #region 初始化控件

        //Initialize Controller
        public ObjectCtrl()
        {
            // Loads the XAML, which wires the paging buttons to the click handlers below.
            InitializeComponent();
        }

        #endregion

        private void BtnPagingPrev_Click(object sender, RoutedEventArgs e)
        {
            // Goes through App.MainWin, not the wnd field.
            App.MainWin.PreviousPropertiesPaging();
        }

        private void BtnPagingNext_Click(object sender, RoutedEventArgs e)
        {
            App.MainWin.NextPropertiesPaging();
        }
    }
}
