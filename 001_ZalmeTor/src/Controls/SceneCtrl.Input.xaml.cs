/*
 * Routes mouse, keyboard, toolbar and drag-and-drop input for the scene editor to the engine
 * through EVNEBEX, branching on Scene: Screen works on 2D controls, Level works on 3D objects, and
 * Game ignores editor input. Mouse-down, mouse-move and mouse-up share state fields: downp is the
 * press point, premp the previous move point, curp the current point, and lbpress, select_rect and
 * canclone are flags. Hover detection sets SelectionCorner and Corner, and a later press and drag
 * then use them to resize. The tool buttons exclude each other and store the chosen tool per scene
 * in stool. The color-picker and object-selector callbacks take over the left click in the preview
 * handler before normal selection runs.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using CA3DCLR;
using ZalmeTor.Source;
using FlowChart.Controls;
using Application = System.Windows.Application;
using ZalmeTor.Model;
using CCodeEditorLib;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Interaction logic for SceneCtrl.xaml
    /// </summary>
    public partial class SceneCtrl : UserControl
    {
        /// <summary>
        /// Handles a left press on the outer border. In Screen it either clones the selection
        /// (Shift held with the move tool), selects at the press point, or starts a rectangle. In
        /// Level it starts a rectangle or passes the press to the engine, then clones moving
        /// objects, reports a picked point, or unselects.
        /// </summary>
        void BorOut_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The Game scene skips editor input; the same guard opens each handler below.
            if (Scene == SceneState.Game) return;

            Focus();
            // Stays false from the press until BorOut_MouseLeftButtonUp sets it true after its
            // release handling.
            MouseLButtonUpCheck = false;

            if (Scene == SceneState.Screen)
            {
                // A locked screen allows no selection, move, clone or rectangle.
                if (CurrentScreen.Lock)
                    return;

                // BorOut_MouseMove moves controls only while lbpress is true, so a drag must begin
                // with a press on this border.
                lbpress = true;
                downp = Mouse.GetPosition(borRen);

                // SelectionCorner is 0 when the pointer is not on a corner handle. When it is
                // nonzero the press starts a resize, which the move handler carries out instead.
                if ((btnSelectArrow.IsChecked == true || btnMove.IsChecked == true || btnRotate.IsChecked == true)
                    && SelectionCorner == 0)
                {
                    // Selection type sent to the engine: 1 for Ctrl alone, -1 for Ctrl+Alt, 2 for
                    // the move tool without those modifiers, otherwise 0. Modifiers are compared
                    // exactly, so Ctrl+Shift with the move tool gives 2, not 1.
                    int type = 0;
                    if (Keyboard.Modifiers == ModifierKeys.Control)
                        type = 1;
                    else if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Alt))
                        type = -1;
                    else if (btnMove.IsChecked == true)
                        type = 2;

                    // Cloning happens once per Shift hold: canclone is cleared here and set back
                    // only when Wnd_KeyUp sees LeftShift released.
                    if (canclone && Keyboard.IsKeyDown(Key.LeftShift)
                        && btnMove.IsChecked == true)
                    {
                        canclone = false;
                        // Read from the selection as it was before cloning. It is passed to
                        // DropObject only for the generic control case below.
                        var ptypecontrol = SelectedControls.Any(p => p.AssetType == ResourceType.ViewBox);

                        // SelectedCtrls is refilled from the engine after the clone, and each
                        // entry is then registered through DropObject at the press point.
                        EVNEBEX.CloneSelectedControl_CA3D();
                        EVNEBEX.GetSelectedControls_CA3D(SelectedCtrls);

                        if (SelectedCtrls.Count > 0)
                        {
                            foreach (CA3D_CTRLINDEX t in SelectedCtrls)
                            {
                                // Keyboard and MouseTouch entries are wrapped as InputGame,
                                // Animate2D and Timer2D as HelperScreen, and all others as
                                // ControlGame. Each uses Index -3 and passes the engine index
                                // t.index separately.
                                if (t.type == (int)ControlType.Keyboard || t.type == (int)ControlType.MouseTouch)
                                    DropObject(new DragObject()
                                    {
                                        Data = new InputGame()
                                        {
                                            AssetType = (ResourceType)t.type,
                                            Type = (Input)t.type,
                                            Index = -3,
                                            SceneIndex = CurScreen
                                        }
                                    }, downp, t.index, false, true);
                                else if (t.type == (int)ControlType.Animate2D || t.type == (int)ControlType.Timer2D)
                                    DropObject(new DragObject()
                                    {
                                        Data = new HelperScreen()
                                        {
                                            AssetType = (ResourceType)t.type,
                                            Index = -3,
                                            SceneIndex = CurScreen
                                        }
                                    }, downp, t.index, false, true);
                                else
                                    DropObject(new DragObject()
                                    {
                                        Data = new ControlGame()
                                        {
                                            AssetType = (ResourceType)t.type,
                                            Type = (ControlType)t.type,
                                            Index = -3,
                                            SceneIndex = CurScreen
                                        }
                                    }, downp, t.index, ptypecontrol, true);
                            }
                        }

                        // Refreshes the selection state and the list after all clones have been
                        // registered.
                        CheckSelectedControls(false);
                        UpdateSelectedControlList();
                    }
                    else
                    {
                        // Picks at the press point using the modifier-derived type computed above.
                        MainWindow.EVNEBEX.SelectedControls_CA3D((float)downp.X, (float)downp.Y, type);
                        CheckSelectedControls(true);

                        if (e.ClickCount == 2)
                        {
                            var screenitem = SelectedControls.FirstOrDefault();

                            // A double-click acts only when exactly one control is selected and
                            // the first selected item is a ButtonGame.
                            if (SelectedCtrls.Count == 1 && screenitem is ButtonGame button)
                            {
                                CA3D_BUTTON cls = button.GetClass() as CA3D_BUTTON;

                                // A fstact of zero or less counts as no action. A new Action asset
                                // is created for cls.sidx, its index is stored, and Update pushes
                                // the change back, so the next double-click reuses that action.
                                if (cls.fstact <= 0)
                                {
                                    Asset item = App.MainWin.AddNewItem(ResourceType.Action, cls.sidx);
                                    cls.fstact = item.Index;
                                    button.Update(cls, button.Name);
                                }

                                // Opens the button's action whether it existed or was just
                                // created.
                                App.MainWin.resources.DisplayObject(ResourceType.Action, cls.fstact);
                            }
                        }
                    }
                }
                else if (btnSelectRect.IsChecked == true)
                {
                    // The rectangle itself is drawn by BorOut_MouseMove, from downp to the cursor.
                    select_rect = true;
                }
            }
            else if (Scene == SceneState.Level)
            {
                if (btnSelectRect.IsChecked == true)
                {
                    select_rect = true;
                    // The Screen branch sets downp earlier; Level sets it only when a rectangle
                    // starts.
                    downp = Mouse.GetPosition(borRen);
                }
                else
                {
                    select_rect = false;
                    // Passes curp, the position stored by the last mouse move, rather than reading
                    // the pointer again.
                    EVNEBEX.MouseLButtonDown_CA3D((float)curp.X, (float)curp.Y);
                    // Queried right after the press, so it reflects whether this press grabbed an
                    // object.
                    ObjectMoving = EVNEBEX.IsObjectMoving_CA3D();

                    if (ObjectMoving && canclone && Keyboard.IsKeyDown(Key.LeftShift))
                    {
                        canclone = false;
                        // The LeftCtrl state is passed to the engine's clone call as a flag.
                        EVNEBEX.CloneSelectedObject_CA3D(Keyboard.IsKeyDown(Key.LeftCtrl));
                        EVNEBEX.GetSelectedObjects_CA3D(SelectedObjs);

                        if (SelectedObjs.Count > 0)
                        {
                            foreach (CA3D_COBJECT t in SelectedObjs)
                            {
                                // Light and SoundBox entries have their type changed to Plane in
                                // the list entry itself before being wrapped.
                                if (t.type == (int)ObjectType.Light || t.type == (int)ObjectType.SoundBox)
                                    t.type = (int)ResourceType.Plane;

                                // Objects are registered with their own index and level and a
                                // default Point, unlike controls, which use -3 and the press
                                // point.
                                DropObject(new DragObject()
                                {
                                    Data = new ObjectGame()
                                    {
                                        AssetType = (ResourceType)t.type,
                                        Type = (ObjectType)t.type,
                                        Index = t.index,
                                        SceneIndex = t.level
                                    }
                                }, new Point(), t.index, false, false);
                            }

                            CheckSelectedObjects(true);
                        }
                        else
                        {
                            // When the clone leaves no selected objects, the local selection list
                            // is emptied to match.
                            SelectedObjects.Clear();
                        }
                    }
                    else
                    {
                        // Point-selection mode applies when the press did not grab an object. The
                        // cursor is projected onto the Z plane and the ray goes to spcallback. The
                        // callback stays set, so each later click reports again. A null callback
                        // ends the mode.
                        if (IsSelectionPointMode && !ObjectMoving)
                        {
                            if (spcallback != null)
                            {
                                var ray = new CA3D_VEC3();
                                EVNEBEX.GetRayPositionOnZPlane_CA3D((float)curp.X, (float)curp.Y, ray);
                                spcallback(ray);
                            }
                            else
                                IsSelectionPointMode = false;
                        }
                        else
                        {
                            Point p = Mouse.GetPosition(borRen);

                            // Unselects only when the press lies outside the render area. For
                            // example, p.X = -3 or p.Y greater than ActualHeight clears the
                            // selection; presses inside are left to the engine.
                            if (!(p.X >= 0 && p.X <= borRen.ActualWidth) || p.Y < 0 || p.Y > borRen.ActualHeight)
                                Unselect();
                        }
                    }
                } // !select_rect
            }
        }

        /// <summary>
        /// Handles mouse moves. curp is relative to borRen, while p is relative to the sender. Drag
        /// deltas are p minus premp, and premp is updated at the end, so each call sees the
        /// movement since the previous event. For example, premp (100,50) and p (104,47) give a
        /// delta of (4,-3).
        /// </summary>
        void BorOut_MouseMove(object sender, MouseEventArgs e)
        {
            if (Scene == SceneState.Game) return;

            curp = Mouse.GetPosition(borRen);
            Point p = Mouse.GetPosition((IInputElement)sender);

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                switch (Scene)
                {
                    case SceneState.Object: break;
                    case SceneState.Screen:
                        if (SelectedCtrls.Count != 0)
                        {
                            // Resizes from the hovered corner; LeftShift is passed to the engine.
                            // Corner is re-read so hover detection follows the new rectangle.
                            if (SelectionCorner != 0)
                            {
                                MainWindow.EVNEBEX.ResizeSelectedControl(SelectionCorner, (float)(p.X - premp.X), (float)(p.Y - premp.Y), Keyboard.IsKeyDown(Key.LeftShift));
                                MainWindow.EVNEBEX.GetSelectedControlRect_CA3D(Corner[0], Corner[1], Corner[2], Corner[3]);
                            }
                            else if (btnMove.IsChecked == true && lbpress)
                            {
                                // Requires lbpress, so a drag that started elsewhere and entered
                                // with the button down does not move controls.
                                MoveSelectedControls((float)(p.X - premp.X), (float)(p.Y - premp.Y));
                            }
                            else if (btnRotate.IsChecked == true)
                            {
                                // Rotation uses the absolute cursor position, not the delta.
                                MainWindow.EVNEBEX.ChangeControlRot((float)curp.X, (float)curp.Y);
                            }
                        }

                        if (select_rect)
                            EVNEBEX.SetSelectRect_CA3D((float)downp.X, (float)downp.Y, (float)curp.X, (float)curp.Y, true);
                        break;

                    case SceneState.Level:
                        if (select_rect)
                            EVNEBEX.SetSelectRect_CA3D((float)downp.X, (float)downp.Y, (float)curp.X, (float)curp.Y, true);
                        else
                        {
                            // In a Level drag without a rectangle, the first move resets
                            // LeftUpCount, stores the cursor circle and starts mousetimer. lbpress
                            // keeps later moves from restarting it.
                            if (!lbpress)
                            {
                                lbpress = true;
                                LeftUpCount = 0;
                                prempc = Utils.CursorCircle();
                                mousetimer.Start();
                            }
                        }
                        break;
                }
            }
            else if (e.MiddleButton == MouseButtonState.Pressed)
            {
                // Middle drag pans the Level at 0.1 per pixel, with X reversed. For example,
                // moving 10 px right and 10 px down sends (-1.0, 1.0).
                if (Scene == SceneState.Level)
                    EVNEBEX.GoRightLeftUpDown_CA3D((float)(premp.X - p.X) * 0.1f, (float)(p.Y - premp.Y) * 0.1f);
                else if (Scene == SceneState.Screen)
                    EVNEBEX.SetScreenZoom_CA3D(CurScreen, Zoom, (float)curp.X, (float)curp.Y, Zoom == 1f);
            }
            else
            {
                // With no button pressed, this tests for hovering on a corner handle of the
                // selected controls.
                if (Scene == SceneState.Screen && SelectedCtrls.Count != 0)
                {
                    if (!CurrentScreen.Lock)
                    {
                        Point tmp = Mouse.GetPosition(borRen);
                        var mcpos = new CA3D_VEC2((float)tmp.X, (float)tmp.Y);
                        // Distances from the pointer to the four stored corners. The first one
                        // under 8 px wins, so the test order matters when corners are close.
                        float d1 = MathEx.Vector2Length(Corner[0], mcpos);
                        float d2 = MathEx.Vector2Length(Corner[1], mcpos);
                        float d3 = MathEx.Vector2Length(Corner[2], mcpos);
                        float d4 = MathEx.Vector2Length(Corner[3], mcpos);

                        // Corner[0] to Corner[3] map to SelectionCorner codes 1, 3, 2 and 4.
                        // Corner[0] and Corner[2] show the NWSE cursor; Corner[1] and Corner[3]
                        // show NESW.
                        if (d1 < 8)
                        {
                            SelectionCorner = 1;
                            // OverrideCursor applies to the whole application, which is why it is
                            // reset to null when no corner is hit.
                            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeNWSE;
                        }
                        else if (d2 < 8)
                        {
                            SelectionCorner = 3;
                            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeNESW;
                        }
                        else if (d3 < 8)
                        {
                            SelectionCorner = 2;
                            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeNWSE;
                        }
                        else if (d4 < 8)
                        {
                            SelectionCorner = 4;
                            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.SizeNESW;
                        }
                        else
                        {
                            SelectionCorner = 0;
                            System.Windows.Input.Mouse.OverrideCursor = null;
                        }
                    }
                }
                else if (Scene == SceneState.Level)
                {
                    // Right drag in a non-2D view starts mousetimer once, guarded by rbpress. In
                    // the 2D view it pans with the same scaling as the middle button.
                    if (e.RightButton == MouseButtonState.Pressed)
                    {
                        if (VMode != ViewMode.V2D)
                        {
                            if (!rbpress)
                            {
                                rbpress = true;
                                LeftUpCount = 0;
                                prempc = Utils.CursorCircle();
                                mousetimer.Start();
                            }
                        }
                        else
                            EVNEBEX.GoRightLeftUpDown_CA3D((float)(premp.X - p.X) * 0.1f, (float)(p.Y - premp.Y) * 0.1f);
                    }
                }
            }

            // Sent on every move, whatever buttons are down.
            EVNEBEX.MouseMove_CA3D((float)curp.X, (float)curp.Y); // for selection color
            // Stored last so the next move computes its delta from this point.
            premp = p;
        }

        /// <summary>
        /// Moves the selection by a delta and re-reads Corner so the resize handles stay in place.
        /// Mouse drags pass pixel deltas; arrow keys pass 1 per press.
        /// </summary>
        private void MoveSelectedControls(float x, float y)
        {
            MainWindow.EVNEBEX.ChangeControlPos(x, y);
            MainWindow.EVNEBEX.GetSelectedControlRect_CA3D(Corner[0], Corner[1], Corner[2], Corner[3]);
        }

        void BorOut_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Scene == SceneState.Game) return;

            // Release handling runs first; the flag is set only afterwards.
            CheckMouseLeftButtonUp();
            MouseLButtonUpCheck = true;
        }

        /// <summary>
        /// Color Picker Callback
        /// </summary>
        public delegate void ColorPickerCallBack(bool res);
        /// <summary>
        /// A null callback restores the default cursor and rechecks the tool remembered for this
        /// scene. A non-null callback clears the tool buttons and shows the picker cursor. Clicks
        /// are then routed to it by BorOut_PreviewMouseLeftButtonDown.
        /// </summary>
        public void SetColorPickerCallBack(SceneCtrl.ColorPickerCallBack cpcb)
        {
            cpcallback = cpcb;

            if (cpcallback == null)
            {
                borOut.Cursor = null;
                SelectTool();
            }
            else
            {
                UncheckToolbar();
                borOut.Cursor = App.CPickerCursor;
            }
        }

        /// <summary>
        /// Selection Point Callback
        /// </summary>
        public delegate void SelectionPointCallBack(CA3DCLR.CA3D_VEC3 point);
        public void SetSelectionPointCallBack(SelectionPointCallBack spcb)
        {
            // The mode flag follows whether a callback is present. BorOut_MouseLeftButtonDown also
            // clears the flag if it finds no callback.
            IsSelectionPointMode = spcb != null;
            spcallback = spcb;
        }

        /// <summary>
        /// Object Selector Callback
        /// </summary>
        public delegate void ObjectSelectorCallBack(bool res, int index, int level, ZalmeTor.Source.ObjectType type);
        /// <summary>
        /// Works only in Level. Any earlier callback is first told it failed with (false, -1, -1,
        /// None), so a pending requester is not left waiting. A null callback just restores the
        /// cursor. Other scenes show a warning instead.
        /// </summary>
        public void SetObjectSelectorCallBack(ObjectSelectorCallBack oscb)
        {
            if (Scene == SceneState.Level)
            {
                if (oscallback != null) oscallback?.Invoke(false, -1, -1, ObjectType.None);

                oscallback = oscb;

                if (oscallback == null)
                    borOut.Cursor = null;
                else
                {
                    UncheckToolbar();
                    borOut.Cursor = App.SelectArrowCursor;
                }
            }
            else
            {
                NotifyCenter.ShowMainMessage("Msg_CanUseOnLevelTab", MessageType.Warnning, 8000);
            }
        }

        /// <summary>
        /// Runs before BorOut_MouseLeftButtonDown. Setting e.Handled stops that handler, so a
        /// picker or object-selector click never selects or moves anything.
        /// </summary>
        void BorOut_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Scene == SceneState.Game) return;

            if (cpcallback != null)
            {
                picking = true;
                e.Handled = true;
                cpcallback(true);
            }
            else if (oscallback != null)
            {
                // Hit-tests at the cursor. On a hit it reports the index, CurLevel and type, then
                // clears the callback and cursor. On a miss the callback stays set for the next
                // click, but the click is still consumed.
                int index = -1;
                picking = true;
                e.Handled = true;

                Point p = Mouse.GetPosition(borRen);
                ObjectType objtype = (ObjectType)EVNEBEX.SelectObject_CA3D((float)p.X, (float)p.Y, ref index, false, -2);

                if (objtype != ObjectType.None)
                {
                    oscallback(true, index, CurLevel, objtype);
                    oscallback = null;
                    borOut.Cursor = null;
                }
            }
        }



        /// <summary>
        /// Tells the color picker it was cancelled; each tool's Checked handler calls this.
        /// </summary>
        private void CancelSelectColor()
        {
            cpcallback?.Invoke(false);
        }

        // select default tool on the toolbar for the current scene when window is loaded
        private void SelectTool()
        {
            // stool holds the remembered tool for each scene, indexed by (int)Scene;
            // SceneTools.None checks no button.
            if (Scene == SceneState.Game) return;

            switch (stool[(int)Scene])
            {
                case SceneTools.Select: btnSelectArrow.IsChecked = true; break;
                case SceneTools.MoveSelect: btnMove.IsChecked = true; break;
                case SceneTools.RotateSelect: btnRotate.IsChecked = true; break;
                case SceneTools.ScaleSelect: btnScale.IsChecked = true; break;
            }
        }

        private void BtnSelectArrow_Unchecked(object sender, RoutedEventArgs e)
        {
            borOut.Cursor = null;
        }

        private void BtnSelectArrow_Click(object sender, RoutedEventArgs e)
        {
            // A click that leaves the button unchecked clears the remembered tool, so SelectTool
            // will check nothing for this scene.
            var t = sender as ToggleButton;

            if (t != null && Scene != SceneState.Game)
                if (t.IsChecked == false)
                    stool[(int)Scene] = SceneTools.None;
        }

        private void BtnSelectArrow_Checked(object sender, RoutedEventArgs e)
        {
            // The Loaded field is cleared by SetResolution while it changes the combo boxes, so
            // this handler does nothing during that window. Translation type 0 is selection.
            if (Loaded && Scene != SceneState.Game)
            {
                btnMove.IsChecked = false;
                btnRotate.IsChecked = false;
                btnScale.IsChecked = false;
                CancelSelectColor(); // cancel the color selection
                borOut.Cursor = null;
                stool[(int)Scene] = SceneTools.Select;
                EVNEBEX.SetTranslationType_CA3D(0); // selection mode
            }
        }

        private void BtnSelectRect_Checked(object sender, RoutedEventArgs e)
        {
            if (Scene == SceneState.Game) return;

            // Uses the framework's IsLoaded, not the Loaded field. Only the arrow is unchecked, so
            // the rectangle tool can stay on alongside move, rotate or scale.
            if (IsLoaded)
            {
                borOut.Cursor = null;
                btnSelectArrow.IsChecked = false;
                CancelSelectColor();  // cancel the color selection
            }
        }

        private void BtnMove_Checked(object sender, RoutedEventArgs e)
        {
            if (Scene == SceneState.Game) return;

            // Move, rotate and scale each uncheck the other tools when checked, so only one of
            // them is active at a time. The engine codes sent are 0 select, 1 move, 2 scale and 3
            // rotate.
            btnSelectArrow.IsChecked = false;
            btnRotate.IsChecked = false;
            btnScale.IsChecked = false;
            CancelSelectColor();  // cancel the color selection
            stool[(int)Scene] = SceneTools.MoveSelect;
            EVNEBEX.SetTranslationType_CA3D(1); // move mode

            // A custom cursor is used only in Screen; Level keeps its current cursor.
            if (Scene == SceneState.Screen)
                borOut.Cursor = App.SelectMoveCursor;
        }

        private void BtnRotate_Checked(object sender, RoutedEventArgs e)
        {
            if (Scene == SceneState.Game) return;

            btnMove.IsChecked = false;
            btnScale.IsChecked = false;
            btnSelectArrow.IsChecked = false;
            CancelSelectColor();  // cancel the color selection
            stool[(int)Scene] = SceneTools.RotateSelect;
            EVNEBEX.SetTranslationType_CA3D(3); // rotate mode

            if (Scene == SceneState.Screen)
                borOut.Cursor = App.RotationCursor;
        }

        private void BtnScale_Checked(object sender, RoutedEventArgs e)
        {
            if (Scene == SceneState.Game) return;

            // Scale has no custom cursor, so any previous one is cleared.
            borOut.Cursor = null;
            btnMove.IsChecked = false;
            btnRotate.IsChecked = false;
            btnSelectArrow.IsChecked = false;
            CancelSelectColor();  // cancel the color selection
            stool[(int)Scene] = SceneTools.ScaleSelect;
            EVNEBEX.SetTranslationType_CA3D(2); // scale mode
        }

        /// <summary>
        /// Restores the cursor for move or rotate; any other tool leaves the cursor unchanged.
        /// </summary>
        private void CheckCursor()
        {
            if (btnMove.IsChecked == true)
                borOut.Cursor = App.SelectMoveCursor;
            else if (btnRotate.IsChecked == true)
                borOut.Cursor = App.RotationCursor;
        }

        // uncheck all tool buttons or this scene
        private void UncheckToolbar()
        {
            // btnSelectRect is not touched, so the rectangle tool keeps its state.
            btnSelectArrow.IsChecked = false;
            btnMove.IsChecked = false;
            btnRotate.IsChecked = false;
            btnScale.IsChecked = false;
        }

        private void BtnSetRenderSettings_Click(object sender, RoutedEventArgs e)
        {
            UpdateRenderSettings();
        }

        /// <summary>
        /// Keyboard shortcuts apply only while IsActive, and modifiers are compared exactly. Alt
        /// combinations read e.SystemKey because WPF reports them as Key.System. Any other Alt key
        /// turns on rotate-around-object, which Wnd_KeyUp turns off when LeftAlt is released.
        /// </summary>
        void Wnd_KeyDown(object sender, KeyEventArgs e)
        {
            if (IsActive)
            {
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    if (e.Key == Key.W) btnMove.IsChecked = true;
                    else if (e.Key == Key.E) btnRotate.IsChecked = true;
                    else if (e.Key == Key.R) btnScale.IsChecked = true;
                    else if (e.Key == Key.A) SelectAll();
                }
                else if (Keyboard.Modifiers == ModifierKeys.Alt)
                {
                    if (e.SystemKey == Key.P) SetSelectedViews(ViewMode.Perspective);
                    else if (e.SystemKey == Key.F) SetSelectedViews(ViewMode.Front);
                    else if (e.SystemKey == Key.T) SetSelectedViews(ViewMode.Top);
                    else if (e.SystemKey == Key.L) SetSelectedViews(ViewMode.Left);
                    else if (e.SystemKey == Key.R) SetSelectedViews(ViewMode.Right);
                    else if (e.SystemKey == Key.C) SetSelectedViews(ViewMode.Back);
                    else if (e.SystemKey == Key.B) SetSelectedViews(ViewMode.Bottom);
                    else if (e.SystemKey == Key.D2) SetSelectedViews(ViewMode.V2D);
                    else if (e.SystemKey == Key.S) SetSelectedRenderMode(RenderMode.Solid);
                    else if (e.SystemKey == Key.W) SetSelectedRenderMode(RenderMode.Wireframe);
                    else 
                        EVNEBEX.SetRotateAroundObject_CA3D(true);
                }
                else
                {
                    if (e.Key == Key.Delete)
                        RemoveSelectedObject();
                    else if (e.Key == Key.X) EVNEBEX.SetObjectCameraInScene_CA3D();
                    else if (e.Key == Key.V) btnSelectArrow.IsChecked = true;
                    else if (e.Key == Key.M) btnSelectRect.IsChecked = !btnSelectRect.IsChecked;
                    else if (e.Key == Key.G) DisplayGrid();
                }

                // Arrow nudges apply whenever the move tool is checked, whatever the modifiers.
                // Up/Down and Left/Right are separate chains, so each press moves one unit on one
                // axis.
                if (btnMove.IsChecked == true)
                {
                    if (e.Key == Key.Up) MoveSelectedControls(0, -1);
                    else if (e.Key == Key.Down) MoveSelectedControls(0, 1);
                    if (e.Key == Key.Left) MoveSelectedControls(-1, 0);
                    else if (e.Key == Key.Right) MoveSelectedControls(1, 0);
                }
            }
        }

        void Wnd_KeyUp(object sender, KeyEventArgs e)
        {
            if (IsActive)
            {
                // Releasing Shift re-enables cloning for the next Shift press.
                if (e.Key == Key.LeftShift)
                    canclone = true;
                else if (e.SystemKey == Key.LeftAlt)
                    EVNEBEX.SetRotateAroundObject_CA3D(false);
            }
        }

        /// <summary>
        /// Handles when drag and drop is release over the editor canvas.
        /// </summary>
        private void BorRen_Drop(object sender, System.Windows.DragEventArgs e)
        {
            // Only DragObject payloads are accepted; other data is ignored and the event is left
            // unhandled.
            DragObject obj = e.Data.GetData(typeof(DragObject)) as DragObject;

            if (obj != null)
            {
                // Dropped items use index -3, the same value the clone path uses in its data
                // objects.
                DropObject(obj, e.GetPosition(borRen), -3, false, false);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Deletes the selection. In Screen it removes the selected controls and their data; in
        /// Level it deletes objects, or hands off to deletecallback when one is set.
        /// </summary>
        private void RemoveSelectedObject()
        {
            if (Scene == SceneState.Screen)
            {
                if (!CurrentScreen.Lock && SelectedCtrls.Count != 0)
                {
                    // Show the Properties window, because they probably editing some code at the property.
                    wnd.ShowPanel(EditorPanel.Properties, null, ResourceType.None);

                    // Controls that cannot be deleted are first removed from both SelectedCtrls
                    // (matched on index and type) and SelectedControls, so the steps below see
                    // only deletable items.
                    var temp = SelectedControls.Where(p => !p.CanDelete).ToList();

                    foreach(Asset item in temp)
                    {
                     SelectedCtrls.RemoveAll(p => p.index == item.Index && p.type == (int)item.AssetType);
                    }
                    SelectedControls.RemoveAll(p => !p.CanDelete);

                    foreach (CA3D_CTRLINDEX t in SelectedCtrls)
                    {
                        // A pindex of -1 marks a top-level control, which is deleted from the
                        // screen by its type. Otherwise the control is a child and is removed from
                        // its parent.
                        if (t.pindex == -1)
                        {
                            if (t.type == (int)ControlType.Keyboard)
                                CurrentScreen.DeleteKeyboardProperty(t.index);
                            else if (t.type == (int)ControlType.MouseTouch)
                                CurrentScreen.DeleteMouseProperty(t.index);
                            else if (t.type == (int)ControlType.Timer2D)
                                CurrentScreen.DeleteTimer2DProperty(t.index);
                            else if (t.type == (int)ControlType.Animate2D)
                                CurrentScreen.DeleteAnimate2DProperty(t.index);
                            else
                                CurrentScreen.DeleteChildProperty(new ControlGame() { Index = t.index,Type = (ControlType)t.type ,SceneIndex = t.sindex});
                        }
                        else
                        {
                            ControlGame screenitem = wnd.resources.GetControlObject(t.pindex,t.sindex,(ControlType)t.ptype);

                            // Only ViewBox parents have their child removed; other parent types
                            // get no change here.
                            if (screenitem.Type == ControlType.ViewBox)
                                ((ViewBoxGame)screenitem).RemoveChildByTypeAndIndex(t.index, (ControlType)t.type);
                        }
                     }

                    MainWindow.EVNEBEX.UnselectControls_CA3D();
                    // Engine selection is cleared before ReferenceChecker removes the remaining
                    // deletable controls.
                    ReferenceChecker.Delete(SelectedControls, false, true);
                }
            }
            else if (Scene == SceneState.Level)
            {
                if (SelectedObjects.Count > 0)
                {
                    // When deletecallback is set it replaces the default deletion entirely, and
                    // SelectedObjects is left as it is.
                    if (deletecallback == null)
                    {
                        MainWindow.EVNEBEX.UnselectObjects_CA3D();

                        // Show the Properties window, because they probably editing some code at the property.
                        wnd.ShowPanel(EditorPanel.Properties, null, ResourceType.None);
                        ReferenceChecker.Delete(SelectedObjects, false, true);
                        SelectedObjects.Clear();
                    }
                    else
                        deletecallback();
                }
            }
        }


        public ResolutionSize FindResolution(float width, float height)
        {
            // Exact float comparison on both sides, for example (1280, 720) matches only an entry
            // with exactly those sizes. If nothing matches, the result is default.
            return Resolutions.Where(p => p.Width == width && p.Height == height).FirstOrDefault();
        }

        public void SetResolution(ResolutionSize resolution, bool custom = true)
        {
            // With custom true, the given resolution is stored and both combo boxes are set to it,
            // with ID 0 mapped to the first entry. With custom false, the ID is taken from
            // cbxResolution's current selection. Then the scene is rebuilt with rendering
            // disabled.
            if (Scene == SceneState.Game) return;

            if (custom == true)
            {
                if (resolution.ID == 0)
                {
                    wnd.resources.GetGameSettings().ResolutionID = Resolutions[0].ID;
                    // Loaded is cleared and ResolutionChanging is set while the combo boxes
                    // change, which keeps the tool Checked handler gated; both flags are restored
                    // right after.
                    Loaded = false;
                    ResolutionChanging = true;
                    cbxResolution.SelectedItem = cbxResolution.Items[0];
                    cbxSimulation.SelectedItem = cbxResolution.Items[0];
                    ResolutionChanging = false;
                    Loaded = true;
                }
                else
                {
                    wnd.resources.GetGameSettings().ResolutionID = resolution.ID;
                    Loaded = false;
                    ResolutionChanging = true;
                    cbxResolution.SelectedItem = resolution;
                    cbxSimulation.SelectedItem = resolution;
                    ResolutionChanging = false;
                    Loaded = true;
                }
            }
            else
                wnd.resources.GetGameSettings().ResolutionID = (cbxResolution.SelectedItem as ResolutionSize).ID;

            // A running game is paused during the update and started again afterwards; rendering
            // is off for the whole update.
            bool isgame = false;
            SetRenderEnable(false);
            borOut.BorderThickness = new Thickness(0);

            if (State == GameState.Start)
            {
                isgame = true;
                SetGameState(GameState.Pause);
            }

            // The game settings receive the width and height of the resolution argument.
            App.MainWin.resources.GetGameSettings().Update(resolution.Width, resolution.Height);
            
            UpdateScene(false);
           
            if (isgame)
                SetGameState(GameState.Start);
            SetRenderEnable(true);

            // Moves the XML panel only for an enabled, deletable screen whose side the user has
            // not changed: bottom for Desktop resolutions, side otherwise.
            if (!CurrentScreen.Disable && CurrentScreen.CanDelete && !XMLSideChanged)
            {
                if (resolution.Type == ResolutionType.Desktop)
                    XmlPanelBottom = true;
                else
                    XmlPanelBottom = false;

                ChangeXmlCodeSide();
            }
        }

        public void SetDefaultMobileResolution()
        {
            // Selects by item here, while the desktop default below selects by value.
            cbxResolution.SelectedItem = DefaultMobileResolution;
        }

        public void SetDefaultDesktopResolution()
        {
            cbxResolution.SelectedValue = DefaultResolutionValue;
        }
    }
}
