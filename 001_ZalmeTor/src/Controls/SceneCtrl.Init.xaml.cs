/*
 * Sets up the scene editor control: the constructor builds its timers, drag templates for every
 * toolbox entry, the list of target resolutions and the parent window's input handlers. It then
 * picks the resolution closest to the current monitor and initialises the XML helpers. Four timers
 * drive separate work: the Windows Forms timer runs RenderScreen, the 300 ms resize timer runs a
 * follow-up after UpdateScene, the 1 ms dispatcher timer samples cursor movement and button
 * release, and the XML timers fire at 200 ms and 2 s. RenderStart, RenderStop, StopAll and the
 * RenderLow/RenderHigh pair switch the render loop on and off or change its rate. Window
 * activation and mouse-up events are handled at window level, so releases outside the control are
 * still seen.
 */
using CA3DCLR;
using CCodeEditorLib;
using ZalmeTor.Model;
using ZalmeTor.Source;
using ZalmeTor.Xml;
using FlowChart;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Compression;
using System.Linq;
using System.Media;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis;
using System.Runtime.ConstrainedExecution;
using ZalmeTor.UserControls;
using System.Xml.Linq;

namespace ZalmeTor.Controls
{
    public partial class SceneCtrl : System.Windows.Controls.UserControl
    {
        private bool canclone = true;
        private bool Loaded = false;
        private bool select_rect = false;
        private bool Focusing = false;
        private bool picking = false;
        private bool ObjectMoving = false;
        private bool lbpress = false;
        private bool rbpress = false;
        private bool RenderScene = true;
        private bool IsActive = false;
        private bool IsMiddle = false;
        private bool MouseLButtonUpCheck = false;
        private bool ResolutionChanging = false;
        private bool XmlPanelBottom = true;
        private bool XMLSideChanged = false;
        private bool CloseXMLPanel = false;
        private bool XMLIniting = false;
        private bool XMLEditing = false;
        private bool RenderGrid2D = true;
        private bool RenderGrid3D = true;
        private bool IsSelectionPointMode = false;

        /// <summary>
        /// Holds three tool slots, all starting on Select.
        /// </summary>
        private Source.SceneTools[] stool = { Source.SceneTools.Select, Source.SceneTools.Select, Source.SceneTools.Select };
        private Source.ViewMode VMode = Source.ViewMode.Perspective;

        private int LeftUpCount = 0;
        private int CurLevel = 0;
        private int CurScreen = 0;
        /// <summary>
        /// Corner index used with the four entries of Corner.
        /// </summary>
        private int SelectionCorner = 0;
        /// <summary>
        /// Starting value only; FindBestResolution replaces it in the constructor before either
        /// resolution box shows a selection.
        /// </summary>
        private int DefaultResolutionValue = 4;
        /// <summary>
        /// -1 means no camera view is chosen yet.
        /// </summary>
        private int CurCamView = -1;

        private float Zoom = 1.0f;

        private string XMLCode = null;
        public string Title { get; set; } = "Scene";

        /// <summary>
        /// Holds four corner points; the constructor creates each entry, so none is null once
        /// construction finishes.
        /// </summary>
        private CA3D_VEC2[] Corner = new CA3D_VEC2[4];
        /// <summary>
        /// subp holds the per-tick cursor delta, and prempc holds the previous cursor sample it is
        /// measured from; Mousetimer_Tick updates both.
        /// </summary>
        private Point subp = new Point(0, 0);
        private Point premp = new Point(0, 0);
        private Point prempc = new Point(0, 0);
        private Point curp = new Point(0, 0);
        private Point downp = new Point(0, 0);

        private CA3D_COBJECT ChildObject = null;

        private List<Asset> SelectedObjects = new List<Asset>();
        private List<Asset> SelectedControls = new List<Asset>();
        private List<CA3D_COBJECT> SelectedObjs = new List<CA3D_COBJECT>();
        private List<Source.ResolutionSize> Resolutions = new List<Source.ResolutionSize>();
        private List<CA3D_CTRLINDEX> SelectedCtrls = new List<CA3D_CTRLINDEX>();

        /// <summary>
        /// Windows Forms timer whose Tick runs RenderScreen; it is set up in the constructor but
        /// only started by RenderStart outside Game mode.
        /// </summary>
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        System.Windows.Forms.Timer resizeTimer = new System.Windows.Forms.Timer();

        private DeleteCallBack deletecallback = null;
        private ColorPickerCallBack cpcallback = null;
        private SelectionPointCallBack spcallback = null;
        private ObjectSelectorCallBack oscallback = null;

        public SceneCtrl(MainWindow mw)
        {
            InitializeComponent();
            // TimeLineCtrl points at the timeline element from the XAML, so this must come after
            // InitializeComponent.
            TimeLineCtrl = timeLine;

            // Each of the four Corner slots starts as a null reference until assigned here.
            Corner[0] = new CA3D_VEC2();
            Corner[1] = new CA3D_VEC2();
            Corner[2] = new CA3D_VEC2();
            Corner[3] = new CA3D_VEC2();

            wnd = mw;
            State = Source.GameState.Stop;
            Scene = Source.SceneState.Screen;

            Source.Utils.Init();

            // Setting Enabled to true starts a Forms timer, so the Stop call below leaves it
            // configured but idle until UpdateScene starts it.
            resizeTimer.Enabled = true;
            resizeTimer.Interval = 300;
            resizeTimer.Tick += ResizeTimer_Tick;
            resizeTimer.Stop();

            // A 1 ms interval makes this timer sample the cursor and buttons as often as the
            // dispatcher allows while it runs.
            mousetimer = new DispatcherTimer(DispatcherPriority.Normal) { Interval = TimeSpan.FromMilliseconds(1) };
            mousetimer.Tick += Mousetimer_Tick;
            mousetimer.Stop();

            XMLTimer = new DispatcherTimer(DispatcherPriority.Normal) { Interval = TimeSpan.FromMilliseconds(200) };
            XMLTimer.Tick += XMLTimer_Tick;
            XMLTimer.Stop();

            XMLGeneratorTimer = new DispatcherTimer(DispatcherPriority.Normal) { Interval = TimeSpan.FromSeconds(2) };
            XMLGeneratorTimer.Tick += XMLGeneratorTimer_Tick;
            XMLGeneratorTimer.Stop();

            // The render timer is wired but not started here; RenderStart decides whether it runs.
            timer.Tick += RenderScreen;
            timer.Interval = 1;
            

            // Input, helper and control templates use Index -3, while scene object templates below
            // use Index -1 with SceneIndex -1.
            tlxMous.DataObject = new InputGame() { AssetType = Source.ResourceType.Mouse, Type = Source.Input.Mouse, Index = -3 };
            tlxKeyb.DataObject = new InputGame() { AssetType = Source.ResourceType.Keyboard, Type = Source.Input.Keyboard, Index = -3 };

            tlxAnim.DataObject = new HelperScreen() { AssetType = Source.ResourceType.Animate2D, Index = -3 };
            tlxTimr.DataObject = new HelperScreen() { AssetType = Source.ResourceType.Timer2D, Index = -3 };

            tlxText.DataObject = new ControlGame() { AssetType = Source.ResourceType.Text, Type = Source.ControlType.Text, Index = -3 };
            tlxTBox.DataObject = new ControlGame() { AssetType = Source.ResourceType.TextBox, Type = Source.ControlType.TextBox, Index = -3 };
            tlxImag.DataObject = new ControlGame() { AssetType = Source.ResourceType.Image, Type = Source.ControlType.Image, Index = -3 };
            tlxLink.DataObject = new ControlGame() { AssetType = Source.ResourceType.Link, Type = Source.ControlType.Link, Index = -3 };
            tlxChbx.DataObject = new ControlGame() { AssetType = Source.ResourceType.CheckBox, Type = Source.ControlType.CheckBox, Index = -3 };
            tlxOnOf.DataObject = new ControlGame() { AssetType = Source.ResourceType.OnOff, Type = Source.ControlType.OnOff, Index = -3 };
            tlxButt.DataObject = new ControlGame() { AssetType = Source.ResourceType.Button, Type = Source.ControlType.Button, Index = -3 };
            tlxProg.DataObject = new ControlGame() { AssetType = Source.ResourceType.ProgressBar, Type = Source.ControlType.ProgressBar, Index = -3 };
            tlxJoys.DataObject = new ControlGame() { AssetType = Source.ResourceType.JoystickButton, Type = Source.ControlType.JoystickButton, Index = -3 };
            tlxSoun.DataObject = new ControlGame() { AssetType = Source.ResourceType.SoundCtrl, Type = Source.ControlType.SoundCtrl, Index = -3 };
            tlxView.DataObject = new ControlGame() { AssetType = Source.ResourceType.ViewBox, Type = Source.ControlType.ViewBox, Index = -3 };
            tlxSlid.DataObject = new ControlGame() { AssetType = Source.ResourceType.Slider, Type = Source.ControlType.Slider, Index = -3 };
            tlxVide.DataObject = new ControlGame() { AssetType = Source.ResourceType.VideoCtrl, Type = Source.ControlType.VideoCtrl, Index = -3 };
            tlxLstB.DataObject = new ControlGame() { AssetType = Source.ResourceType.ListBox, Type = Source.ControlType.ListBox, Index = -3 };
            tlxComB.DataObject = new ControlGame() { AssetType = Source.ResourceType.ComboBox, Type = Source.ControlType.ComboBox, Index = -3 };

            tlxAreaOb.DataObject = new ObjectGame() { AssetType = Source.ResourceType.Area, Type = Source.ObjectType.Area, Index = -1, SceneIndex = -1 };
            tlxLightO.DataObject = new ObjectGame() { AssetType = Source.ResourceType.Light, Type = Source.ObjectType.Light, Index = -1, SceneIndex = -1 };
            tlxSoundB.DataObject = new ObjectGame() { AssetType = Source.ResourceType.SoundBox, Type = Source.ObjectType.SoundBox, Index = -1, SceneIndex = -1 };
            tlxPartic.DataObject = new ObjectGame() { AssetType = Source.ResourceType.ParticleSystem, Type = Source.ObjectType.ParticleSystem, Index = -1, SceneIndex = -1 };
            tlxMeshOb.DataObject = new ObjectGame() { AssetType = Source.ResourceType.StaticMesh, Type = Source.ObjectType.StaticMesh, Index = -1, SceneIndex = -1 };
            tlxBillbo.DataObject = new ObjectGame() { AssetType = Source.ResourceType.Billboard, Type = Source.ObjectType.Billboard, Index = -1, SceneIndex = -1 };
            tlxElfObj.DataObject = new ObjectGame() { AssetType = Source.ResourceType.Elf, Type = Source.ObjectType.Elf, Index = -1, SceneIndex = -1 };
            tlxCamera.DataObject = new ObjectGame() { AssetType = Source.ResourceType.Camera, Type = Source.ObjectType.Camera, Index = -1, SceneIndex = -1 };
            tlxAuraOb.DataObject = new ObjectGame() { AssetType = Source.ResourceType.Aura, Type = Source.ObjectType.Aura, Index = -1, SceneIndex = -1 };
            tlxSkyBox.DataObject = new ObjectGame() { AssetType = Source.ResourceType.SkyBox, Type = Source.ObjectType.SkyBox, Index = -1, SceneIndex = -1 };
            tlxSkyDom.DataObject = new ObjectGame() { AssetType = Source.ResourceType.SkyDome, Type = Source.ObjectType.SkyDome, Index = -1, SceneIndex = -1 };
            tlxAnimat.DataObject = new ObjectGame() { AssetType = Source.ResourceType.Animator, Type = Source.ObjectType.Animator, Index = -1, SceneIndex = -1 };
            tlxContro.DataObject = new ObjectGame() { AssetType = Source.ResourceType.Controller, Type = Source.ObjectType.Controller, Index = -1, SceneIndex = -1 };
            tlxTimerO.DataObject = new ObjectGame() { AssetType = Source.ResourceType.Timer, Type = Source.ObjectType.Timer, Index = -1, SceneIndex = -1 };
            tlxVehicl.DataObject = new ObjectGame() { AssetType = Source.ResourceType.WheeledVehicle, Type = Source.ObjectType.WheeledVehicle, Index = -1, SceneIndex = -1 };
            tlxGroupO.DataObject = new ObjectGame() { AssetType = Source.ResourceType.Group, Type = Source.ObjectType.Group, Index = -1, SceneIndex = -1 };
            tlxLineOb.DataObject = new ObjectGame() { AssetType = Source.ResourceType.Line, Type = Source.ObjectType.Line, Index = -1, SceneIndex = -1 };
            tlxSpliOb.DataObject = new ObjectGame() { AssetType = Source.ResourceType.Spline, Type = Source.ObjectType.Spline, Index = -1, SceneIndex = -1 };
            // The six primitive shapes share the StaticMesh type and differ only in Index, 0 to 5:
            // plane, box, sphere, cylinder, pyramid, cone.
            tlxPlaneO.DataObject = new ObjectGame() { AssetType = Source.ResourceType.StaticMesh, Type = Source.ObjectType.StaticMesh, Index = 0, SceneIndex = -1 };
            tlxBoxObj.DataObject = new ObjectGame() { AssetType = Source.ResourceType.StaticMesh, Type = Source.ObjectType.StaticMesh, Index = 1, SceneIndex = -1 };
            tlxSpherO.DataObject = new ObjectGame() { AssetType = Source.ResourceType.StaticMesh, Type = Source.ObjectType.StaticMesh, Index = 2, SceneIndex = -1 };
            tlxCylinO.DataObject = new ObjectGame() { AssetType = Source.ResourceType.StaticMesh, Type = Source.ObjectType.StaticMesh, Index = 3, SceneIndex = -1 };
            tlxPyramO.DataObject = new ObjectGame() { AssetType = Source.ResourceType.StaticMesh, Type = Source.ObjectType.StaticMesh, Index = 4, SceneIndex = -1 };
            tlxConeOb.DataObject = new ObjectGame() { AssetType = Source.ResourceType.StaticMesh, Type = Source.ObjectType.StaticMesh, Index = 5, SceneIndex = -1 };
            tlxWater.DataObject = new ObjectGame() { AssetType = Source.ResourceType.Water, Type = Source.ObjectType.Water, Index = -1, SceneIndex = -1 };
            tlxHumanO.DataObject = new ObjectGame() { AssetType = Source.ResourceType.Human, Type = Source.ObjectType.Human, Index = -1, SceneIndex = -1 };
            tlxPProce.DataObject = new ObjectGame() { AssetType = Source.ResourceType.PostProcess, Type = Source.ObjectType.PostProcess, Index = -1, SceneIndex = -1 };

            // Handlers go on the parent window, not on this control, so button releases and focus
            // changes are caught anywhere in the window.
            wnd.Activated += Wnd_Activated;
            wnd.Deactivated += Wnd_Deactivated;
            wnd.KeyUp += Wnd_KeyUp;
            wnd.KeyDown += Wnd_KeyDown;
            wnd.MouseLeftButtonUp += Wnd_MouseLeftButtonUp;
            wnd.MouseRightButtonUp += Wnd_MouseRightButtonUp;
            wnd.MouseUp += Wnd_MouseUp;

            // Custom has zero width and height and is the only entry whose last flag is false.
            Resolutions.Add(new Source.ResolutionSize(1, "Custom", "", 0, 0, "..\\Image\\LaptopResolution.png", false));
            Resolutions.Add(new Source.ResolutionSize(2, "4K UHD", "3840 x 2160", 3840, 2160, "..\\Image\\LaptopResolution.png", true));
            Resolutions.Add(new Source.ResolutionSize(3, "FHD", "1920 x 1080", 1920, 1080, "..\\Image\\LaptopResolution.png", true));
            Resolutions.Add(new Source.ResolutionSize(4, "HD", "1366 x 768", 1366, 768, "..\\Image\\LaptopResolution.png", true));
            Resolutions.Add(new Source.ResolutionSize(5, "XGA", "1024 x 768", 1024, 768, "..\\Image\\LaptopResolution.png", true));
            Resolutions.Add(new Source.ResolutionSize(6, "SVGA", "800 x 600", 800, 600, "..\\Image\\LaptopResolution.png", true));

            Resolutions.Add(new Source.ResolutionSize(7, "Pro Max", "1284 x 2778", 1284, 2778, "..\\Image\\iPadResolution.png", true));
            Resolutions.Add(new Source.ResolutionSize(8, "iPhone 11", "828 x 1792", 828, 1792, "..\\Image\\iPadResolution.png", true));
            Resolutions.Add(new Source.ResolutionSize(9, "iPhone 8", "750 x 1334", 750, 1334, "..\\Image\\iPadResolution.png", true));

            Resolutions.Add(new Source.ResolutionSize(10, "Note 10", "1600 x 2560", 1600, 2560, "..\\Image\\AndroidResolution.png", true));
            Resolutions.Add(new Source.ResolutionSize(11, "Note 8", "1080 x 2340", 1080, 2340, "..\\Image\\AndroidResolution.png", true));
            Resolutions.Add(new Source.ResolutionSize(12, "ASUS", "1200 x 1920", 1200, 1920, "..\\Image\\AndroidResolution.png", true));
            Resolutions.Add(new Source.ResolutionSize(13, "Tab 2", "800 x 1280", 800, 1280, "..\\Image\\AndroidResolution.png", true));
            Resolutions.Add(new Source.ResolutionSize(14, "Galaxy", "600 x 1024", 600, 1024, "..\\Image\\AndroidResolution.png", true));

            // The mobile default is kept in its own field and also listed, as ID 15, so it can be
            // selected like any other entry.
            DefaultMobileResolution = new Source.ResolutionSize(15, "Mini", "450 x 700", 450, 700, "..\\Image\\AndroidResolution.png", true);
            Resolutions.Add(DefaultMobileResolution);

            // Both combo boxes share one list instance, so a selected value means the same entry
            // in each.
            cbxResolution.ItemsSource = Resolutions;
            cbxSimulation.ItemsSource = Resolutions;

            // FindBestResolution reads cbxResolution.ItemsSource, so it must run after the
            // assignment above.
            FindBestResolution();

            // The fog and terrain toolbox entries start disabled.
            tlxFog.IsEnabled = false;
            tlxTerrai.IsEnabled = false;

            XMLMap.Init();
            XMLParser.Init(cceXml);
        }

        private void Mousetimer_Tick(object sender, EventArgs e)
        {
            if (!ObjectMoving)
            {
                // Computes the cursor delta since the last tick; while an object is moving,
                // neither subp nor prempc is updated.
                Point p = Source.Utils.CursorCircle();

                subp.X = p.X - prempc.X;
                subp.Y = p.Y - prempc.Y;

                // A jump larger than 50 on one axis is dropped for that axis only. For example, X
                // going from 100 to 180 gives 80, stored as 0, while Y keeps its delta.
                if (Math.Abs(subp.X) > 50) subp.X = 0;
                if (Math.Abs(subp.Y) > 50) subp.Y = 0;

                prempc = p;
            }

            // Release is confirmed on the second counted tick with both buttons up, not the first.
            // Only then are the press flags cleared, the right-button release sent to EVNEBEX, and
            // the timer stopped.
            if (!Source.Utils.CheckMouseLeftButtonPress() && !Source.Utils.CheckMouseRightButtonPress())
            {
                if (++LeftUpCount > 1)
                {
                    LeftUpCount = 0;
                    lbpress = false;
                    rbpress = false;

                    EVNEBEX.MouseRButtonUp_CA3D();

                    mousetimer.Stop();
                }
            }
        }

        /// <summary>
        /// Chooses the entry whose width and height are both no farther from the monitor's than the
        /// best so far. The 999999 start means the first entry, Custom at 0 x 0, is always
        /// accepted. Because the test uses &lt;=, a later tie replaces an earlier match. For a 1920
        /// x 1080 monitor, Custom gives (1920, 1080), 4K ties and is taken, FHD gives (0, 0) and is
        /// taken, and nothing later can win. That sets the value to FHD's ID 3 plus 1, which is 4.
        /// </summary>
        private void FindBestResolution()
        {
            double w = 999999;
            double h = 999999;

            int Width = Source.EngineInfo.CurrentMonitor.Width;
            int Height = Source.EngineInfo.CurrentMonitor.Height;

            foreach(Source.ResolutionSize rs in cbxResolution.ItemsSource)
            {
                double wdiff = Math.Abs(rs.Width - Width);
                double hdiff = Math.Abs(rs.Height - Height);

                // An entry that is closer on one axis but farther on the other is skipped, so the
                // result is not the smallest total difference.
                if(wdiff <= w && hdiff <= h)
                {
                    w = wdiff;
                    h = hdiff;
                    // The value given to SelectedValue is the entry's ID plus one, not the ID
                    // itself.
                    DefaultResolutionValue = rs.ID + 1;
                }
            }

            // Both boxes get the same value, so the editing and simulation resolutions start out
            // matching.
            cbxResolution.SelectedValue = DefaultResolutionValue;
            cbxSimulation.SelectedValue = DefaultResolutionValue;

        }
        public Source.SceneState GetCurrentScene()
        {
            return Scene;
        }

        public int GetCurrentScreen()
        {
            return CurScreen;
        }

        public ScreenGame GetCurrentScreenObject()
        {
            return CurrentScreen;
        }

        public int GetCurrentLevel()
        {
            return CurLevel;
        }

        public Level GetCurrentLevelObject()
        {
            return CurrentLevel;
        }

        /// <summary>
        /// Ends a middle-button drag on any mouse release in the window; a null Cursor lets borOut
        /// inherit its parent's cursor again.
        /// </summary>
        private void Wnd_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (IsMiddle)
            {
                IsMiddle = false;
                borOut.Cursor = null;
            }
        }

        private void Wnd_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Right-button release leaves the object selector only while the scene is in Level
            // state.
            if (Scene == Source.SceneState.Level)
                GoOutFromObjectSelector();
        }

        private void Wnd_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // While MouseLButtonUpCheck is set, the window-level release is ignored and left to
            // the handler that set the flag.
            if (!MouseLButtonUpCheck)
                CheckMouseLeftButtonUp();
        }

        private void Wnd_Activated(object sender, EventArgs e)
        {
            // IsFocused is this control's own keyboard-focus state, so returning to the window
            // reactivates the scene only if the control held focus.
            if (IsFocused)
            {
                ActiveScene();
            }
        }

        private void Wnd_Deactivated(object sender, EventArgs e)
        {
            // While Focusing is set, losing window activation does not deactivate the scene.
            if (!Focusing)
            {
                DeactiveScene();
            }
        }

        public Source.GameState GetGameState()
        {
            return State;
        }

        /// <summary>
        /// Halts all five timers and clears RenderScene; nothing restarts until RenderStart or
        /// UpdateScene is called.
        /// </summary>
        public void StopAll()
        {
            RenderScene = false;
            timer.Stop();
            XMLTimer.Stop();
            XMLGeneratorTimer.Stop();
            mousetimer.Stop();
            resizeTimer.Stop();
        }


        public void RenderStart()
        {
            // In Game state the editor timer is stopped and RenderScene enabled; RenderGame runs
            // only once CLauncher exists. Other states clear RenderScene and run the timer-driven
            // RenderScreen loop.
            if (Scene == Source.SceneState.Game)
            {
                timer.Stop();
                RenderScene = true;
                if (CLauncher != null)
                    RenderGame();
            }
            else
            {
                RenderScene = false;
                timer.Start();
            }
        }

        public void RenderStop()
        {
            RenderScene = false;
            timer.Stop();
        }

        /// <summary>
        /// Slows the render timer to one tick per second; RenderHigh restores the 1 ms interval set
        /// in the constructor.
        /// </summary>
        public void RenderLow()
        {
            timer.Interval = 1000;
        }

        public void RenderHigh()
        {
            timer.Interval = 1;
        }

        /// <summary>
        /// Does nothing until EVNEBEX exists. Rendering is stopped and the render host detached
        /// before resizing. The resize timer then fires 300 ms later for the follow-up step.
        /// </summary>
        public void UpdateScene(bool update)
        {
            if (EVNEBEX != null)
            {
                RenderStop();
                // The render host is removed from borRen before Resize runs.
                borRen.Child = null;
                Resize(update);
                resizeTimer.Start();
            }
        }
    }
}
