/*
 * These handlers tie the scene editor's toolbar, zoom, camera, axis and XML-panel controls to the
 * EVNEBEX engine calls and to this control's own state: current screen and level, camera view,
 * zoom and selected axis. A shared Loaded flag is cleared while code changes controls itself, so
 * the selection and checked handlers those changes raise return early instead of re-entering. XML
 * editing runs on two timers. An edit stops rendering and arms XMLTimer, which parses the text
 * into the current screen; XMLGeneratorTimer rebuilds the text from the screen, and XMLIniting
 * stops that rebuilt text from being parsed back. Undo and redo go to the code editor when it is
 * visible on a screen, and otherwise to UndoRedoManager for the screen or level.
 */
using CA3DCLR;
using CCodeEditorLib;
using ZalmeTor.Model;
using ZalmeTor.Source;
using ZalmeTor.UserControls;
using ZalmeTor.Xml;
using ZalmeTor.XmlConvertor;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Button = System.Windows.Controls.Button;
using Keyboard = System.Windows.Input.Keyboard;


namespace ZalmeTor.Controls
{
    /// <summary>
    /// Logique d'interaction pour SceneCtrl.xaml
    /// </summary>
    public partial class SceneCtrl : UserControl
    {
        #region Attributes

        private void CbxResolution_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Loaded is false while this control sets the combo itself, such as in the revert
            // branch below, so only user selections are processed.
            if (Loaded)
            {
                // ResolutionChanging makes CbxSimulation_SelectionChanged, raised by the next
                // assignment, skip SetSimulation, because the real resolution is applied by
                // SetResolution instead.
                this.ResolutionChanging = true;

                ResolutionSize rs = cbxResolution.SelectedItem as ResolutionSize;
                // Keeps the simulated size equal to the chosen real resolution, so SetSimulation
                // later shows no border for this pair.
                cbxSimulation.SelectedItem =  rs;

                MainWindow.EVNEBEX.UnselectControls_CA3D();
                
                // A null item or a width of 1 or less is refused; the combo is put back to the
                // stored ResolutionID, with Loaded cleared so that this assignment does not call
                // this handler again.
                if (rs != null && rs.Width > 1.0f)
                    SetResolution(rs, false);
                else
                { 
                    Loaded = false;
                    cbxResolution.SelectedValue = wnd.resources.GetGameSettings().ResolutionID;
                    Loaded = true;
                }
                this.Focus();
                this.ResolutionChanging = false;
            }
        }

        private void CbxScreens_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An index of -1 is skipped, so only a real screen from the list causes a switch.
            if (Loaded && cbxScreens.SelectedObject != null && cbxScreens.SelectedObject.Index > -1)
                SetCurrentScreen(cbxScreens.SelectedObject, true);
        }

        /// <summary>
        /// Switches the editor to another screen. CurScreen is set first because EngineInfo, the
        /// engine and the screen lookup all read that index. Loaded stays false until the end, so
        /// RefreshList and the SelectedObject assignment do not re-enter
        /// CbxScreens_SelectionChanged. combo is true only on the combo path, which also shows the
        /// screen through resources. DisplayCodeEditor at the end rebuilds the XML for the new
        /// screen. A null asset changes nothing.
        /// </summary>
        public void SetCurrentScreen(Asset scr, bool combo = false)
        {
            if (scr != null)
            {
                Loaded = false;
                CurScreen = scr.Index;
                EngineInfo.CurrentScreen = CurScreen;
                EVNEBEX.ChangeScreenIndex(CurScreen);
                CurrentScreen = wnd.resources.GetScreen(CurScreen);
                tbkSceneName.Text = CurrentScreen.Name;
                cbxScreens.RefreshList();
                cbxScreens.SelectedObject = scr;
                SetSceneState(SceneState.Screen, false, false);
                if(combo)
                    wnd.resources.DisplayObject(ResourceType.Screen, scr.Index, scr.SceneIndex);
                DisplayCodeEditor(true);
                Loaded = true;
            }
        }
        
        private void CbxLevels_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LevelChange();
        }
        
        private void BtnFitToObject_Click(object sender, RoutedEventArgs e)
        {
            EVNEBEX.SetObjectCameraInScene_CA3D();
        }

        private void BtnEnablePhysix_Click(object sender, RoutedEventArgs e)
        {
            // Ignored while Loaded is false, so setting the toggle from code does not send the
            // physics state back to the engine.
            if (Loaded) 
                EVNEBEX.EnablePhysix_CA3D(btnEnablePhysix.IsChecked == true);
        }

        private void BtnResetLevel_Click(object sender, RoutedEventArgs e)
        {
            this.EVNEBEX.ResetCurrentLevel_CA3D();
        }

        /// <summary>
        /// Exactly one of the seven toggle buttons ends up checked, matching the axis. Loaded is
        /// cleared so the Checked and Unchecked events raised by these assignments do not call back
        /// into this method. For an axis outside the seven cases no button changes, but the label
        /// and the engine are still updated. The engine receives the axis as its integer enum
        /// value.
        /// </summary>
        public void SetSelectedAxis(Axis axis)
        { 
            Loaded = false;
            btnGizmoAxis.Text = axis.ToString();
            if(axis == Axis.X)
            {
                btnAxisX.IsChecked = true;
                btnAxisY.IsChecked = false;
                btnAxisZ.IsChecked = false;
                btnAxisXY.IsChecked = false;
                btnAxisXZ.IsChecked = false;
                btnAxisYZ.IsChecked = false;
                btnAxisXYZ.IsChecked = false;
            }
            else
             if(axis == Axis.Y)
            {
                btnAxisX.IsChecked = false;
                btnAxisY.IsChecked = true;
                btnAxisZ.IsChecked = false;
                btnAxisXY.IsChecked = false;
                btnAxisXZ.IsChecked = false;
                btnAxisYZ.IsChecked = false;
                btnAxisXYZ.IsChecked = false;
            }
            else
             if (axis == Axis.Z)
            {
                btnAxisX.IsChecked = false;
                btnAxisY.IsChecked = false;
                btnAxisZ.IsChecked = true;
                btnAxisXY.IsChecked = false;
                btnAxisXZ.IsChecked = false;
                btnAxisYZ.IsChecked = false;
                btnAxisXYZ.IsChecked = false;
            }
            else
             if (axis == Axis.XY)
            {
                btnAxisX.IsChecked = false;
                btnAxisY.IsChecked = false;
                btnAxisZ.IsChecked = false;
                btnAxisXY.IsChecked = true;
                btnAxisXZ.IsChecked = false;
                btnAxisYZ.IsChecked = false;
                btnAxisXYZ.IsChecked = false;
            }
            else
             if (axis == Axis.XZ)
            {
                btnAxisX.IsChecked = false;
                btnAxisY.IsChecked = false;
                btnAxisZ.IsChecked = false;
                btnAxisXY.IsChecked = false;
                btnAxisXZ.IsChecked = true;
                btnAxisYZ.IsChecked = false;
                btnAxisXYZ.IsChecked = false;
            }
            else
             if (axis == Axis.YZ)
            {
                btnAxisX.IsChecked = false;
                btnAxisY.IsChecked = false;
                btnAxisZ.IsChecked = false;
                btnAxisXY.IsChecked = false;
                btnAxisXZ.IsChecked = false;
                btnAxisYZ.IsChecked = true;
                btnAxisXYZ.IsChecked = false;
            }
            else
             if (axis == Axis.XYZ)
            {
                btnAxisX.IsChecked = false;
                btnAxisY.IsChecked = false;
                btnAxisZ.IsChecked = false;
                btnAxisXY.IsChecked = false;
                btnAxisXZ.IsChecked = false;
                btnAxisYZ.IsChecked = false;
                btnAxisXYZ.IsChecked = true;
            }

            EVNEBEX.ChangeSelectedAxis_CA3D((int)axis);
            
            Loaded = true;
        }

        /// <summary>
        /// One Checked handler serves all seven axis buttons. The sender decides the axis, and the
        /// popup closes after a user pick.
        /// </summary>
        private void BtnAxisX_Checked(object sender, RoutedEventArgs e)
        {
            if(Loaded)
            { 
                if (sender == btnAxisX) SetSelectedAxis(Axis.X); else
                if (sender == btnAxisY) SetSelectedAxis(Axis.Y); else
                if (sender == btnAxisZ) SetSelectedAxis(Axis.Z); else
                if (sender == btnAxisXY) SetSelectedAxis(Axis.XY); else
                if (sender == btnAxisXZ) SetSelectedAxis(Axis.XZ); else
                if (sender == btnAxisYZ) SetSelectedAxis(Axis.YZ); else
                if (sender == btnAxisXYZ) SetSelectedAxis(Axis.XYZ);

                btnGizmoAxis.ClosePopup();
            }

        }

        private void BtnAxisX_Unchecked(object sender, RoutedEventArgs e)
        {
            // When the user unchecks the current axis, XY is checked instead. That raises the
            // Checked handler and selects XY, so one axis is always active; unchecking XY itself
            // checks it again.
            if (Loaded) this.btnAxisXY.IsChecked = true;
        }

        private void BtnMoveCamera_Click(object sender, RoutedEventArgs e)
        {
            // Opening the button refreshes its list from the current level's cameras, so cameras
            // added since the last use appear.
            if (btnMoveCamera.IsChecked)
            {
                // fill the list with the cameras of the current level
                btnMoveCamera.Items = wnd.resources.GetCameraList(CurLevel);
            }
            else
            { 
                // set camera position to EDITOR_CAMERA
                CurCamView = -1;
                EVNEBEX.SetCameraPositionToCurrentCameraLevel_CA3D(-1);
            }
        }

        private void BtnMoveCamera_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(sender != null)
            { 
                // The sender is read as the chosen camera Asset, and its Index becomes the active
                // view.
                CurCamView = (sender as Asset).Index;
                EVNEBEX.SetCameraPositionToCurrentCameraLevel_CA3D(CurCamView);
            }
        }

        /// <summary>
        /// Toggles a camera view. If the button is checked and the same camera is asked for again,
        /// the view returns to -1. For example, with CurCamView 3, a call with 3 goes back to -1,
        /// while a call with 4 switches to camera 4 and checks the button.
        /// </summary>
        public void SetViewAsSelectedCamera(int selectedidx)
        {
            // set camera position to selected camera position
            if (btnMoveCamera.IsChecked && selectedidx == CurCamView)
            {
                // set camera position to EDITOR_CAMERA
                CurCamView = -1;
                EVNEBEX.SetCameraPositionToCurrentCameraLevel_CA3D(-1);
            }
            else
            { 
                CurCamView = selectedidx;
                btnMoveCamera.IsChecked = true;
                EVNEBEX.SetCameraPositionToCurrentCameraLevel_CA3D(selectedidx);
            }
        }

        private void BtnObjectAlignment_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag holds an integer alignment code that is passed to the engine
            // unchanged; int.Parse throws if the Tag is not numeric. The change is then recorded
            // through RegisterObjectsOperation.
            int val = int.Parse((sender as Button).Tag.ToString());
            EVNEBEX.SetObjectsAlignment_CA3D(val);
            RegisterObjectsOperation();
        }

        private void BtnCtrlAlignment_Click(object sender, RoutedEventArgs e)
        {
            // Same scheme as object alignment, but for screen controls, recorded through
            // RegisterControlsOperation.
            int val = int.Parse((sender as Button).Tag.ToString());
            EVNEBEX.SetControlsAlignment_CA3D(val);
            RegisterControlsOperation();
        }

        private void CbxZoom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Uses IsLoaded, the WPF loaded state, not the Loaded flag, so zoom steps changed from
            // code by the mouse wheel still apply.
            if (this.IsLoaded && cbxZoom.SelectedIndex != -1)
            { 
                // Default for any index outside the 16-entry table below.
                this.Zoom = 1.0f;

                // Index 5 maps to 1.0; lower indices zoom out down to 0.1 and higher ones zoom in
                // up to 10.0. For example, index 9 gives 2.0.
                switch (cbxZoom.SelectedIndex)
                {
                    case 0:  this.Zoom = 0.1f; break;
                    case 1:  this.Zoom = 0.2f; break;
                    case 2:  this.Zoom = 0.4f; break;
                    case 3:  this.Zoom = 0.6f; break;
                    case 4:  this.Zoom = 0.8f; break;
                    case 5:  this.Zoom = 1.0f; break;
                    case 6:  this.Zoom = 1.2f; break;
                    case 7:  this.Zoom = 1.5f; break;
                    case 8:  this.Zoom = 1.8f; break;
                    case 9:  this.Zoom = 2.0f; break;
                    case 10: this.Zoom = 2.5f; break;
                    case 11: this.Zoom = 3.0f; break;
                    case 12: this.Zoom = 4.0f; break;
                    case 13: this.Zoom = 5.0f; break;
                    case 14: this.Zoom = 7.0f; break;
                    case 15: this.Zoom = 10.0f; break;
                }
                // curp gives the point to zoom about. The last argument is true only at index 5,
                // the 1.0 entry.
                this.EVNEBEX.SetScreenZoom_CA3D(CurScreen, this.Zoom, (float)curp.X, (float)curp.Y, cbxZoom.SelectedIndex == 5);
                // After a zoom the selected controls' corner rectangle is fetched again into
                // Corner, since it depends on the zoom.
                if(SelectedCtrls.Count != 0) 
                    MainWindow.EVNEBEX.GetSelectedControlRect_CA3D(Corner[0], Corner[1], Corner[2], Corner[3]);
            }
        }

        private void BorOut_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // On a screen, the wheel zooms only with Ctrl held, and only for screens that are not
            // Disable and can be deleted.
            if (Scene == SceneState.Screen)
            {
                if (!this.CurrentScreen.Disable && this.CurrentScreen.CanDelete)
                { 
                    if (Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        if (e.Delta > 0)
                        { 
                            // Steps one table entry per wheel event, clamped to the first and last
                            // items. Changing SelectedIndex raises CbxZoom_SelectionChanged, which
                            // applies the zoom.
                            if (cbxZoom.SelectedIndex < cbxZoom.Items.Count - 1)
                                cbxZoom.SelectedIndex++;
                        }
                        else
                        { 
                            if (cbxZoom.SelectedIndex > 0)
                                cbxZoom.SelectedIndex--;
                        }
                    }
                }
            }
            else
            if(Scene != SceneState.Game)
            {
                // In a level with the right button held, the wheel doubles or halves the camera
                // speed; without it, each wheel event moves the camera 5 units forward or back.
                // Nothing happens in Game.
                if (e.RightButton == MouseButtonState.Pressed) 
                     EVNEBEX.SetCameraSpeedMultiply_CA3D(e.Delta > 0 ? 2 : 0.5f);
                else this.EVNEBEX.GoForwardBackward_CA3D(e.Delta > 0 ? 5.0f : -5.0f);
            }
        }

        private void BorOut_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Panning starts with the middle button, or with the right button but only in a 2D
            // level view. IsMiddle records it and the hand cursor shows it. Nothing happens in
            // Game.
            if (Scene != SceneState.Game)
            {
                if (e.MiddleButton == MouseButtonState.Pressed)
                {
                    this.IsMiddle = true;
                    borOut.Cursor = App.HandPickCursor;
                }
                else
                if (e.RightButton == MouseButtonState.Pressed)
                {
                    if (VMode == ViewMode.V2D && Scene == SceneState.Level)
                    { 
                        this.IsMiddle = true;
                        borOut.Cursor = App.HandPickCursor;
                    }
                }
            }
        }

        private void UserControl_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // During play, typed text goes to CLauncher as the integer code of its first character
            // only. Marking the event handled keeps it from reaching other elements.
            if (Scene == SceneState.Game && !string.IsNullOrEmpty(e.Text))
            {
                CLauncher?.CharacterInput((int)e.Text[0]);
                e.Handled = true;
            }
        }

        private void BtnResolution_Click(object sender, RoutedEventArgs e)
        {
            popResolution.IsOpen = true;
        }
        #endregion

        #region simulation size
        /// <summary>
        /// Applies a simulated screen size without changing the chosen real resolution; it does
        /// nothing in Game or for a null item or a width of 1 or less.
        /// </summary>
        private void SetSimulation(ResolutionSize resolution)
        {
            if (Scene == SceneState.Game) return;
            
            if (resolution != null && resolution.Width > 1.0f)
            { 
                // A 1-pixel border marks that the simulated size differs from the real resolution;
                // it is removed when they match.
                if(cbxResolution.SelectedItem != resolution)
                    borOut.BorderThickness = new Thickness(1);
                else
                    borOut.BorderThickness = new Thickness(0);
                
                MainWindow.EVNEBEX.UnselectControls_CA3D();

                // Rendering is off while the size changes. A running game is paused first and
                // started again only if it was running, after UpdateScene has rebuilt the scene
                // for the new size.
                bool restart = false;
                SetRenderEnable(false);
                if (State == GameState.Start)
                {
                    restart = true;
                    this.SetGameState(GameState.Pause);
                }

                App.MainWin.resources.GetGameSettings().Simulation(resolution.Width, resolution.Height);
                UpdateScene(false);
                if(restart)
                    this.SetGameState(GameState.Start);

                SetRenderEnable(true);
                this.Focus();
            }
        }

        private void CbxSimulation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skipped while CbxResolution_SelectionChanged is copying its choice here, so
            // SetResolution alone applies it.
            if(!ResolutionChanging && this.IsLoaded)
                SetSimulation(cbxSimulation.SelectedItem as ResolutionSize);
        }

        private void BtnRestoreResolution_Click(object sender, RoutedEventArgs e)
        {
            // The assignment raises CbxSimulation_SelectionChanged, which calls SetSimulation with
            // the real resolution and removes the border.
            cbxSimulation.SelectedItem = cbxResolution.SelectedItem;
        }
        #endregion

        #region XML code editor
        // xml code changed
        private void CceXml_XmlChanged(object sender, string Xml)
        {
            // A user edit stops rendering, keeps the text and starts XMLTimer, so the parse waits
            // for the timer. XMLIniting is reset on every call, so only the one change event
            // caused by setting the text from code is ignored.
            if ( Loaded && !this.XMLIniting )
            { 
                XMLEditing = true;
                this.RenderStop();
                this.XMLCode = Xml;
                this.XMLTimer.Start();
            }
            XMLIniting = false;
        }

        private void XMLTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopped first so the parse runs once per armed edit.
                XMLTimer.Stop();

                // hide properties panel
                App.MainWin.HidePropertiesPanel();

                // unselect all controls
                EVNEBEX.UnselectControls_CA3D();
                
                // generate controls
                XMLParser.LoadFromXMLString(XMLCode, CurrentScreen, cceXml);
                // A successful parse clears any earlier error shown in the editor; a failure shows
                // the exception message there instead.
                cceXml.Error = null;
            }
            catch (Exception ex)
            {
                cceXml.Error = ex.Message;
            }
            
            // restart rendering
            this.RenderStart();
            // Rendering restarts whether or not the parse failed. XMLEditing is cleared only now,
            // so UpdateXML cannot overwrite the user's text while a parse is pending.
            XMLEditing = false;
        }

        private void XMLGeneratorTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Set before Text is assigned, so the XmlChanged event raised by the new text does
                // not start a parse.
                XMLIniting = true;
                this.XMLGeneratorTimer.Stop();
                this.cceXml.Text = XMLConvertor.Convert(CurrentScreen, this.cceXml);
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, true);
            }
        }

        public void UpdateXML()
        {
            // Runs only while the editor is visible and no user edit is pending. Stopping and
            // starting again restarts the interval, so several updates in a row lead to one
            // rebuild after the last one.
            if (cceXml.Visibility == Visibility.Visible && !this.XMLEditing)
            { 
                XMLGeneratorTimer.Stop();
                XMLGeneratorTimer.Start();
            }
        }

        /// <summary>
        /// Shows or hides the XML editor. A show request is ignored while the user has closed the
        /// panel, unless side is true, which is passed when the panel moves to the other side.
        /// Screens that are Disable or cannot be deleted get the editor collapsed even on a show
        /// request.
        /// </summary>
        private void DisplayCodeEditor(bool show, bool side = false)
        {
            if (show)
            {
                if (!CloseXMLPanel || side)
                {
                    if (!CurrentScreen.Disable && CurrentScreen.CanDelete)
                    { 
                        // The assignment below raises XmlChanged, which XMLIniting makes
                        // CceXml_XmlChanged ignore.
                        this.XMLIniting = true;
                        this.cceXml.Visibility = Visibility.Visible;
                        cceXml.Text = XMLConvertor.Convert(CurrentScreen, this.cceXml);

                        // At the bottom the editor row takes 1 of 4 star parts; at the side the
                        // editor column takes 1 of 3.
                        if (XmlPanelBottom)
                        {
                            rowXml.Height = new GridLength(1, GridUnitType.Star);
                            rowScreen.Height = new GridLength(3, GridUnitType.Star);
                        }
                        else
                        {
                            colXml.Width = new GridLength(1, GridUnitType.Star);
                            colScreen.Width = new GridLength(2, GridUnitType.Star);
                        }
                        this.btnXmlHide.IsChecked = true;
                    }
                    else
                    { 
                        this.cceXml.Visibility = Visibility.Collapsed;

                        if (XmlPanelBottom)
                        {
                            // An Auto row or column lets the collapsed editor take no space while
                            // the screen area keeps its share.
                            rowXml.Height = new GridLength(1, GridUnitType.Auto);
                            rowScreen.Height = new GridLength(3, GridUnitType.Star);
                        }
                        else
                        {
                            colXml.Width = new GridLength(1, GridUnitType.Auto);
                            colScreen.Width = new GridLength(2, GridUnitType.Star);
                        }
                        this.btnXmlHide.IsChecked = false;
                    }
                }
            }
            else
            {
                this.cceXml.Visibility = Visibility.Collapsed;

                if(XmlPanelBottom)
                    rowXml.Height = new GridLength(1, GridUnitType.Auto);
                else
                    colXml.Width = new GridLength(1, GridUnitType.Auto);
                this.btnXmlHide.IsChecked = false;
            }
        }

        /// <summary>
        /// Moves the XML panel, editor and toolbar between the bottom row and the right column by
        /// swapping their grid cells and spans. It also swaps the toolbar's fixed dimension and
        /// border edge, the side-button icon, and which button group is enabled and visible. It
        /// ends by forcing the editor to show, even if the user had closed it.
        /// </summary>
        private void ChangeXmlCodeSide()
        {
            if (XmlPanelBottom)
            {
                colXml.Width = new GridLength(1, GridUnitType.Auto);
                rowXml.Height = new GridLength(1, GridUnitType.Star);
                rowScreen.Height = new GridLength(3, GridUnitType.Star);
                colScreen.Width = new GridLength(2, GridUnitType.Star);

                Grid.SetRow(griXmlPanel, 1);
                Grid.SetColumn(griXmlPanel, 0);
                Grid.SetRowSpan(griXmlPanel, 1);
                Grid.SetColumnSpan(griXmlPanel, 2);
                
                Grid.SetRow(cceXml, 1);
                Grid.SetColumn(cceXml, 0);
                Grid.SetRowSpan(cceXml, 1);
                Grid.SetColumnSpan(cceXml, 2);

                Grid.SetRowSpan(borXmlToolbar, 1);
                Grid.SetColumnSpan(borXmlToolbar, 2);

                Grid.SetColumn(btnXmlHide, 1);
                Grid.SetRow(btnXmlHide, 0);
                Grid.SetColumn(btnXmlDownRightSide, 3);
                Grid.SetRow(btnXmlDownRightSide, 0);

                borXmlToolbar.Height = 20;
                borXmlToolbar.Width = double.NaN;
                borXmlToolbar.BorderThickness = new Thickness(0, 1, 0, 0);
                imgXmlSide.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Image/RightSide.png", UriKind.Relative));

                grpHor.IsEnabled = true;
                grpHor.Visibility = Visibility.Visible;
                grpVer.IsEnabled = false;
                grpVer.Visibility = Visibility.Collapsed;
            }
            else
            {
                colXml.Width = new GridLength(1, GridUnitType.Star);
                rowXml.Height = new GridLength(1, GridUnitType.Auto);
                rowScreen.Height = new GridLength(3, GridUnitType.Star);
                colScreen.Width = new GridLength(2, GridUnitType.Star);

                Grid.SetRow(griXmlPanel, 0);
                Grid.SetColumn(griXmlPanel, 1);
                Grid.SetRowSpan(griXmlPanel, 2);
                Grid.SetColumnSpan(griXmlPanel, 1);

                Grid.SetRow(cceXml, 0);
                Grid.SetColumn(cceXml, 1);
                Grid.SetRowSpan(cceXml, 2);
                Grid.SetColumnSpan(cceXml, 1);

                Grid.SetRowSpan(borXmlToolbar, 2);
                Grid.SetColumnSpan(borXmlToolbar, 1);

                Grid.SetColumn(btnXmlHide, 0);
                Grid.SetRow(btnXmlHide, 1);
                Grid.SetColumn(btnXmlDownRightSide, 0);
                Grid.SetRow(btnXmlDownRightSide, 3);

                borXmlToolbar.Height = double.NaN;
                borXmlToolbar.Width = 20;
                borXmlToolbar.BorderThickness = new Thickness(1, 0, 0, 0);
                imgXmlSide.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/Image/BottomSide.png", UriKind.Relative));

                grpHor.IsEnabled = false;
                grpHor.Visibility = Visibility.Collapsed;
                grpVer.IsEnabled = true;
                grpVer.Visibility = Visibility.Visible;
            }
            this.DisplayCodeEditor(true, true);
        }

        private void BtnXmlDownRightSide_Click(object sender, RoutedEventArgs e)
        {
            // Only screens that are not Disable and can be deleted can move the panel.
            // XMLSideChanged records that the side was changed.
            if (!CurrentScreen.Disable && CurrentScreen.CanDelete)
            {
                XMLSideChanged = true;
                XmlPanelBottom = !XmlPanelBottom;
                ChangeXmlCodeSide();
            }
        }

        private void BtnXmlHide_Click(object sender, RoutedEventArgs e)
        {
            // The toggle has already flipped when Click fires, so unchecked means hide.
            // CloseXMLPanel keeps the choice, so later calls such as SetCurrentScreen leave the
            // panel hidden.
            if (btnXmlHide.IsChecked == false)
            {
                CloseXMLPanel = true;
                DisplayCodeEditor(false, false);
            }
            else
            {
                CloseXMLPanel = false;
                DisplayCodeEditor(true, false);
            }

        }
        #endregion

        #region undo/redo
        /// <summary>
        /// Same effect as the user hiding the panel, including the remembered closed state.
        /// </summary>
        public void HideCodeEditor()
        {
            CloseXMLPanel = true;
            DisplayCodeEditor(false, false);
        }

        public void Undo()
        {
            // Does nothing while inactive or in any scene other than Screen or Level.
            if (IsActive)
            {
                switch (Scene)
                {
                    case SceneState.Screen: 
                        // While the XML editor is shown, undo acts on its text; otherwise
                        // UndoRedoManager undoes screen operations, with true meaning screen and
                        // false level.
                        if(cceXml.Visibility == Visibility.Visible)
                            this.cceXml.Undo();
                        else
                            UndoRedoManager.Undo(true, CurScreen);
                        break;
                    case SceneState.Level:
                            UndoRedoManager.Undo(false, CurLevel);
                        break;
                }
            }
        }

        public void Redo()
        {
            if (IsActive)
            {
                switch (Scene)
                {
                    case SceneState.Screen: 
                        // Mirrors Undo: the visible XML editor takes precedence on screens.
                        if (cceXml.Visibility == Visibility.Visible)
                            this.cceXml.Redo();
                        else
                            UndoRedoManager.Redo(true, CurScreen);
                        break;
                    case SceneState.Level:
                            UndoRedoManager.Redo(false, CurLevel);
                        break;
                }
            }
        }
        #endregion

        #region Rendering
        public void DisplayRenderArea(bool display)
        {
            // Only the render area's visibility changes; rendering itself is left running.
            borRen.Visibility = (display)?Visibility.Visible:Visibility.Collapsed;
        }
        #endregion

        public void SetViewMode(ViewMode vmode, bool displaylvl)
        {
            // view mode changed
            this.VMode = vmode;
            // Each view mode selects a default axis pair through SetSelectedAxis, which also sends
            // it to the engine. For example, Left and Right use YZ, and V2D uses XZ.
            switch (this.VMode)
            {
                case ViewMode.Perspective:  SetSelectedAxis(Axis.XY); break;
                case ViewMode.V2D:          SetSelectedAxis(Axis.XZ); break;
                case ViewMode.Front:        SetSelectedAxis(Axis.XZ); break;
                case ViewMode.Top:          SetSelectedAxis(Axis.XY); break;
                case ViewMode.Left:         SetSelectedAxis(Axis.YZ); break;
                case ViewMode.Right:        SetSelectedAxis(Axis.YZ); break;
                case ViewMode.Back:         SetSelectedAxis(Axis.XZ); break;
                case ViewMode.Bottom:       SetSelectedAxis(Axis.XY); break;
            }

            // Only when displaylvl is true does the scene switch to the level view.
            if (displaylvl)
                SetSceneState(SceneState.Level, false, false);
        }
    }
}
