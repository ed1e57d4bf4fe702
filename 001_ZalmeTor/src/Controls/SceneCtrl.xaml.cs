/*
 * Turns editor selections and left-button releases into Properties panel updates for a scene
 * hosting both 3D level objects and 2D screen controls. Selections are read from EVNEBEX into
 * SelectedCtrls or SelectedObjs, and each selected item's numeric type picks the matching resource
 * getter on wnd.resources and the ResourceType handed to wnd.ShowPanel. CheckMouseLeftButtonUp
 * branches on Scene: in Level mode it picks objects, ends drags and ends rectangle selection, and
 * in Screen mode it registers control edits and ends rectangle selection. All three cases then
 * rely on CheckSelectedObjects or CheckSelectedControls to refresh the panel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Media3D;
using System.Windows.Media.Effects;
using System.Windows.Input;
using Newtonsoft.Json;
using CCodeEditorLib;
using CA3DCLR;
using ZalmeTor.Source;
using ZalmeTor.Model;
using ZalmeTor.Controls;
using ZalmeTor.UserControls;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// User control to manage the scene: rendrig and editing functions
    /// </summary>
    public partial class SceneCtrl : UserControl
    {
        //States
        GameState State = GameState.None;
        /// <summary>
        /// Chooses which branch of CheckMouseLeftButtonUp runs: Level, Screen, Game, or any other
        /// value, which only forwards the release to EVNEBEX.
        /// </summary>
        SceneState Scene = SceneState.None;
        MainWindow wnd;
        Level CurrentLevel = null;
        /// <summary>
        /// Shown in the Properties panel when no control is selected; while it is null, a
        /// Screen-mode release returns before any work.
        /// </summary>
        ScreenGame CurrentScreen = null;
        ResolutionSize DefaultMobileResolution = ResolutionSize.MobileScrHorizontalResolution;
        //CA3Ds
        public CA3D EVNEBEX;
        public CA3DLauncher CLauncher;
        //Timers
        DispatcherTimer XMLTimer;
        DispatcherTimer XMLGeneratorTimer;
        DispatcherTimer mousetimer;
        //Others
        public static TimeLine TimeLineCtrl;

        //Check Selected Controls
        void CheckSelectedControls(bool get = true)
        {
            // With get true the selection is re-read from EVNEBEX and the list refreshed; with get
            // false SelectedCtrls is used as it stands.
            if (get)
            {
                EVNEBEX.GetSelectedControls_CA3D(SelectedCtrls);
                UpdateSelectedControlList();
            }
            // A single control's numeric type picks the getter, and its index together with
            // CurScreen locates the resource; an empty selection falls through to the screen's own
            // properties.
            if (SelectedCtrls.Count == 1)
            {
                // These four types are tested before the switch, and they are the same four that
                // block the shared panel for a multi-selection below.
                if (SelectedCtrls[0].type == (int)ControlType.Keyboard) wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetKeyboard(SelectedCtrls[0].index, CurScreen), ResourceType.Keyboard);
                else if (SelectedCtrls[0].type == (int)ControlType.MouseTouch) wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetMouse(SelectedCtrls[0].index, CurScreen), ResourceType.Mouse);
                else if (SelectedCtrls[0].type == (int)ControlType.Timer2D) wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetTimer2D(SelectedCtrls[0].index, CurScreen), ResourceType.Timer2D);
                else if (SelectedCtrls[0].type == (int)ControlType.Animate2D) wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetAnimate2D(SelectedCtrls[0].index, CurScreen), ResourceType.Animate2D);
                else switch ((ControlType)SelectedCtrls[0].type)
                {
                    case ControlType.Text: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetText(SelectedCtrls[0].index, CurScreen), ResourceType.Text); break;
                    case ControlType.Image: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetImage(SelectedCtrls[0].index, CurScreen), ResourceType.Image); break;
                    case ControlType.Button: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetButton(SelectedCtrls[0].index, CurScreen), ResourceType.Button); break;
                    case ControlType.ProgressBar: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetProgressBar(SelectedCtrls[0].index, CurScreen), ResourceType.ProgressBar); break;
                    case ControlType.JoystickButton: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetJoystickButton(SelectedCtrls[0].index, CurScreen), ResourceType.JoystickButton); break;
                    case ControlType.ViewBox: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetViewBox(SelectedCtrls[0].index, CurScreen), ResourceType.ViewBox); break;
                    case ControlType.SoundCtrl: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetSoundCtrl(SelectedCtrls[0].index, CurScreen), ResourceType.SoundCtrl); break;
                    case ControlType.TextBox: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetTextBox(SelectedCtrls[0].index, CurScreen), ResourceType.TextBox); break;
                    case ControlType.ListBox: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetListBox(SelectedCtrls[0].index, CurScreen), ResourceType.ListBox); break;
                    case ControlType.ComboBox: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetComboBox(SelectedCtrls[0].index, CurScreen), ResourceType.ComboBox); break;
                    case ControlType.VideoCtrl: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetVideoCtrl(SelectedCtrls[0].index, CurScreen), ResourceType.VideoCtrl); break;
                    case ControlType.Slider: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetSlider(SelectedCtrls[0].index, CurScreen), ResourceType.Slider); break;
                    // Any other type clears the panel by passing null with ResourceType.None.
                    default: wnd.ShowPanel(EditorPanel.Properties, null, ResourceType.None); break;
                }
            }
            else if (SelectedCtrls.Count > 1)
            {
                // allkeys stays true only if no selected control is Keyboard, MouseTouch, Timer2D
                // or Animate2D. For example, Text plus Button shows the shared Control panel,
                // while Text plus Timer2D makes no ShowPanel call and leaves the panel as it was.
                bool allkeys = true;
                foreach (var c in SelectedCtrls)
                    if (c.type == (int)ControlType.Keyboard || c.type == (int)ControlType.MouseTouch || c.type == (int)ControlType.Timer2D || c.type == (int)ControlType.Animate2D) { allkeys = false; break; }
                if (allkeys) wnd.ShowPanel(EditorPanel.Properties, SelectedCtrls, ResourceType.Control);
            }
            else wnd.ShowPanel(EditorPanel.Properties, CurrentScreen, ResourceType.Screen);
            // Get rectangle top-left(0), top-right(1), bottom-left(2), bottom-right(3) positions of the selected control or controls
            if (SelectedCtrls.Count != 0)
                MainWindow.EVNEBEX.GetSelectedControlRect_CA3D(Corner[0], Corner[1], Corner[2], Corner[3]);
        }

        //Show Object Properties
        void ShowObjectProperties(CA3D_COBJECT obj)
        {
            // Every handled case fetches the resource by obj.index and obj.level; Firefly, Fog,
            // Terrain and any unlisted type leave the panel unchanged.
            switch ((ObjectType)obj.type)
            {
                case ObjectType.Point:
                    if (obj.ptype != (int)PointType.None)
                    {
                        // A point that belongs to an owner is kept as ChildObject, and the method
                        // recurses on an object built from pindex, CurLevel and ptype, so the
                        // owner's properties are shown; a point whose ptype is None shows nothing.
                        ChildObject = obj;
                        ShowObjectProperties(new CA3D_COBJECT(obj.pindex, CurLevel, obj.ptype));
                    }
                    break;
                case ObjectType.StaticMesh: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetMesh(obj.index, obj.level), ResourceType.StaticMesh); break;
                case ObjectType.AnimateMesh: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetAnimateMesh(obj.index, obj.level), ResourceType.AnimateMesh); break;
                case ObjectType.Aura: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetAura(obj.index, obj.level), ResourceType.Aura); break;
                case ObjectType.Billboard: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetBillboard(obj.index, obj.level), ResourceType.Billboard); break;
                case ObjectType.Elf: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetElf(obj.index, obj.level), ResourceType.Elf); break;
                case ObjectType.Firefly: break;
                case ObjectType.ParticleSystem: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetParticleSystem(obj.index, obj.level), ResourceType.ParticleSystem); break;
                case ObjectType.Group: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetGroup(obj.index, obj.level), ResourceType.Group); break;
                case ObjectType.Fog: break;
                case ObjectType.SoundBox: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetSoundBox(obj.index, obj.level), ResourceType.SoundBox); break;
                case ObjectType.Camera: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetCamera(obj.index, obj.level), ResourceType.Camera); break;
                case ObjectType.Terrain: break;
                case ObjectType.Area: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetArea(obj.index, obj.level), ResourceType.Area); break;
                case ObjectType.Spline: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetSpline(obj.index, obj.level), ResourceType.Spline); break;
                case ObjectType.Animator: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetAnimate(obj.index, obj.level), ResourceType.Animator); break;
                case ObjectType.Controller: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetController(obj.index, obj.level), ResourceType.Controller); break;
                case ObjectType.Timer: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetTimer(obj.index, obj.level), ResourceType.Timer); break;
                case ObjectType.Light: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetLight(obj.index, obj.level), ResourceType.Light); break;
                case ObjectType.WheeledVehicle: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetWheeledVehicle(obj.index, obj.level), ResourceType.WheeledVehicle); break;
                case ObjectType.SkyBox: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetSkyBox(obj.index, obj.level), ResourceType.SkyBox); break;
                case ObjectType.SkyDome: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetSkyDome(obj.index, obj.level), ResourceType.SkyDome); break;
                case ObjectType.Line: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetLine(obj.index, obj.level), ResourceType.Line); break;
                case ObjectType.Water: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetWater(obj.index, obj.level), ResourceType.Water); break;
                case ObjectType.Human: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetHuman(obj.index, obj.level), ResourceType.Human); break;
                case ObjectType.PostProcess: wnd.ShowPanel(EditorPanel.Properties, wnd.resources.GetPostProcess(obj.index, obj.level), ResourceType.PostProcess); break;
            }
        }

        //Check Selected Objects
        void CheckSelectedObjects(bool dislvl = true)
        {
            // Each non-empty case also refreshes the selected-object list after the panel is
            // shown.
            if (SelectedObjs.Count == 1)
            {
                ShowObjectProperties(SelectedObjs[0]);
                UpdateSelectedObjectList();
            }
            else if (SelectedObjs.Count > 1)
            {
                wnd.ShowPanel(EditorPanel.Properties, SelectedObjs, ResourceType.Object);
                UpdateSelectedObjectList();
            }
            else
            {
                // The level panel appears only when dislvl is true; the mouse-up path passes
                // false, so a pick never switches to the level panel through here.
                if (dislvl) if (CurrentLevel != null) wnd.ShowPanel(EditorPanel.Properties, CurrentLevel, ResourceType.Level);
            }
        }

        //Check Mouse
        void CheckMouseLeftButtonUp()
        {
            // Level-mode releases are ignored until Loaded is true, and then EVNEBEX hears about
            // the release on every path.
            if (Scene == SceneState.Level)
            {
                if (Loaded)
                {
                    // A release without lbpress set is treated as a click that may pick; with
                    // lbpress set, a finished object drag is recorded instead.
                    if (!lbpress)
                    {
                        // When picking is set, this one release skips the pick, and the flag is
                        // cleared just below.
                        if (!picking)
                        {
                            //Try Pick Object
                            int mode = 0;
                            // The modifiers are compared for exact equality: Ctrl gives 1,
                            // Ctrl+Alt gives -1, and anything else, Ctrl+Shift included, gives 0.
                            if (Keyboard.Modifiers == ModifierKeys.Control) mode = 1;
                            else if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Alt)) mode = -1;
                            int keys = 0;
                            // A pick happens only inside borRen, with both bounds inclusive; with
                            // ActualWidth 800, X = 800 picks but X = 801 neither selects nor
                            // unselects.
                            Point pt = Mouse.GetPosition(borRen);
                            if (pt.X >= 0)
                                if (pt.X <= borRen.ActualWidth)
                    if (pt.Y >= 0)
                        if (pt.Y <= borRen.ActualHeight)
                        {
                            // A result above zero reads the new selection back; zero or below
                            // clears the selection through Unselect.
                            int res = EVNEBEX.SelectObject_CA3D((float)pt.X, (float)pt.Y, ref keys, true, mode);
                            if (res > 0)
                            {
                                EVNEBEX.GetSelectedObjects_CA3D(SelectedObjs);
                                CheckSelectedObjects(false);
                            }
                            else Unselect();
                        }
                        }
                        // Reset whether or not a pick took place.
                        picking = false;
                    }
                    else if (ObjectMoving)
                    {
                        // In Level mode the move is registered before the properties are
                        // refreshed.
                        RegisterObjectsOperation();
                        wnd.UpdateProperties();
                    }
                    EVNEBEX.MouseLButtonUp_CA3D();
                    // Ending a rectangle selection unchecks its button, sets a zero rectangle with
                    // false, and then reads back whatever the rectangle selected.
                    if (select_rect)
                    {
                        select_rect = false;
                        btnSelectRect.IsChecked = false;
                        EVNEBEX.SetSelectRect_CA3D(0, 0, 0, 0, false);
                        EVNEBEX.GetSelectedObjects_CA3D(SelectedObjs);
                        CheckSelectedObjects(false);
                    }
                }
            }
            else if (Scene == SceneState.Screen)
            {
                // This early return also skips the flag resets at the end of the method.
                if (CurrentScreen == null) return;
                if (!CurrentScreen.Lock)
                {
                    // A move or rotate tool, or a non-zero SelectionCorner, marks the release as
                    // the end of an edit; properties are refreshed first and the operation is
                    // registered second.
                    if (btnMove.IsChecked == true || btnRotate.IsChecked == true || SelectionCorner != 0)
                    {
                        wnd.UpdateProperties();
                        RegisterControlsOperation();
                    }
                    // A locked screen skips this call and the rectangle completion entirely.
                    EVNEBEX.MouseLButtonUp_CA3D();
                    if (select_rect)
                    {
                        select_rect = false;
                        btnSelectRect.IsChecked = false;
                        EVNEBEX.SetSelectRect_CA3D(0, 0, 0, 0, false);
                        // Uses the default get = true, so the selection is re-read from EVNEBEX
                        // before the panel updates.
                        CheckSelectedControls();
                    }
                }
            }
            else if (Scene == SceneState.Game)
            {
                // During a game the release is forwarded only while State is Start.
                if (State == GameState.Start)
                    EVNEBEX.MouseLButtonUp_CA3D();
            }
            else EVNEBEX.MouseLButtonUp_CA3D();
            // Cleared on every path except the early return when CurrentScreen is null, so the
            // next release starts fresh.
            lbpress = false;
            ObjectMoving = false;
        }
    }
}
