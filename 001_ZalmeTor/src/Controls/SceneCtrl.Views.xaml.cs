/*
 * Keeps the view-mode and render-mode toggle buttons in step with the 3D window, clears selections
 * and the current screen or level when assets are removed, and forwards mouse and arrow-key input
 * over the launch area to CLauncher. SetSelectedViews and SetSelectedRenderMode each pick one
 * button to check, clear the others, shorten the mode name for the dropdown caption and pass the
 * choice on. The Checked handlers route every button of a group through these two methods and then
 * close the popup. RemoveFromSelectedAssets uses one flag per asset kind so that each kind is
 * cleared at most once per call. Input forwarding and focus keeping apply only while a launcher
 * exists or the scene is in the Game state.
 */
using ZalmeTor.Model;
using ZalmeTor.Source;
using ZalmeTor.UserControls;
using CA3DCLR;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalmeTor.Controls
{
    /// <summary>
    /// Interaction logic for SceneCtrl.xaml
    /// </summary>
    public partial class SceneCtrl : UserControl
    {
        /// <summary>
        /// Loaded is false while the buttons and the window are being updated and is set true only
        /// after SetViewMode returns, so an exception in between leaves it false.
        /// </summary>
        public void SetSelectedViews(ViewMode view)
        {
            Loaded = false;
            // The caption is the first two letters of the enum name in capitals: Perspective gives
            // "PE", Bottom gives "BO" and V2D gives "V2"; a name shorter than two characters would
            // make Substring throw.
            btnViews.Text = view.ToString().Substring(0, 2).ToUpper();
            // These defaults are the Perspective angles and also apply to any view value that
            // matches no branch below.
            float x = 45.0f;
            float y = 45.0f;
            float z = 0.0f;
            if (view == ViewMode.Perspective)
            {
                btnPerspective.IsChecked = true;
                btnFront.IsChecked = false;
                btnTop.IsChecked = false;
                btnLeft.IsChecked = false;
                btnRight.IsChecked = false;
                btnBack.IsChecked = false;
                btnBottom.IsChecked = false;
                btn2DView.IsChecked = false;
            }
            else if (view == ViewMode.Front)
            {
                // Front uses x=270 and y=0; Left, Right and Back use x=0, 180 and 90 with the same
                // y of 0.
                x = 270.0f;
                y = 0.0f;
                btnPerspective.IsChecked = false;
                btnFront.IsChecked = true;
                btnTop.IsChecked = false;
                btnLeft.IsChecked = false;
                btnRight.IsChecked = false;
                btnBack.IsChecked = false;
                btnBottom.IsChecked = false;
                btn2DView.IsChecked = false;
            }
            else if (view == ViewMode.Top)
            {
                x = 0.0f;
                // Top and Bottom set y to just under 90 degrees, negative for Top and positive for
                // Bottom, and they are the only views that set z, to +100 and -100.
                y = -89.999f;
                z = 100.0f;
                btnPerspective.IsChecked = false;
                btnFront.IsChecked = false;
                btnTop.IsChecked = true;
                btnLeft.IsChecked = false;
                btnRight.IsChecked = false;
                btnBack.IsChecked = false;
                btnBottom.IsChecked = false;
                btn2DView.IsChecked = false;
            }
            else if (view == ViewMode.Left)
            {
                x = 0.0f;
                y = 0.0f;
                btnPerspective.IsChecked = false;
                btnFront.IsChecked = false;
                btnTop.IsChecked = false;
                btnLeft.IsChecked = true;
                btnRight.IsChecked = false;
                btnBack.IsChecked = false;
                btnBottom.IsChecked = false;
                btn2DView.IsChecked = false;
            }
            else if (view == ViewMode.Right)
            {
                x = 180.0f;
                y = 0.0f;
                btnPerspective.IsChecked = false;
                btnFront.IsChecked = false;
                btnTop.IsChecked = false;
                btnLeft.IsChecked = false;
                btnRight.IsChecked = true;
                btnBack.IsChecked = false;
                btnBottom.IsChecked = false;
                btn2DView.IsChecked = false;
            }
            else if (view == ViewMode.Back)
            {
                x = 90.0f;
                y = 0.0f;
                btnPerspective.IsChecked = false;
                btnFront.IsChecked = false;
                btnTop.IsChecked = false;
                btnLeft.IsChecked = false;
                btnRight.IsChecked = false;
                btnBack.IsChecked = true;
                btnBottom.IsChecked = false;
                btn2DView.IsChecked = false;
            }
            else if (view == ViewMode.Bottom)
            {
                x = 0.0f;
                y = 89.999f;
                z = -100.0f;
                btnPerspective.IsChecked = false;
                btnFront.IsChecked = false;
                btnTop.IsChecked = false;
                btnLeft.IsChecked = false;
                btnRight.IsChecked = false;
                btnBack.IsChecked = false;
                btnBottom.IsChecked = true;
                btn2DView.IsChecked = false;
            }
            else if (view == ViewMode.V2D)
            {
                // V2D sends the same angles as Back; only the button and the mode value differ.
                x = 90.0f;
                y = 0.0f;
                btnPerspective.IsChecked = false;
                btnFront.IsChecked = false;
                btnTop.IsChecked = false;
                btnLeft.IsChecked = false;
                btnRight.IsChecked = false;
                btnBack.IsChecked = false;
                btnBottom.IsChecked = false;
                btn2DView.IsChecked = true;
            }
            // The angles picked above go to the window together with the mode, and the second
            // argument is always false here.
            wnd.SetViewMode(view, false, x, y, z);
            Loaded = true;
        }
        /// <summary>
        /// Same pattern as SetSelectedViews: the caption becomes "SO" or "WI", one toggle is
        /// checked and the mode goes to the native layer.
        /// </summary>
        public void SetSelectedRenderMode(RenderMode mode)
        {
            Loaded = false;
            btnRenderMode.Text = mode.ToString().Substring(0, 2).ToUpper();
            if (mode == RenderMode.Solid)
            {
                btnSolid.IsChecked = true;
                btnWireframe.IsChecked = false;
            }
            else if (mode == RenderMode.Wireframe)
            {
                btnSolid.IsChecked = false;
                btnWireframe.IsChecked = true;
            }
            // The integer value of the enum goes to the native call even when mode matched neither
            // branch and no button was changed.
            EVNEBEX.ChangeSelectedRenderMode_CA3D((int)mode);
            Loaded = true;
        }

        /// <summary>
        /// Shared Checked handler for all eight view buttons; the sender decides the mode. Nothing
        /// happens until the control has loaded. An unknown sender changes nothing but still closes
        /// the popup.
        /// </summary>
        private void BtnPerspective_Checked(object sender, RoutedEventArgs e)
        {
            if (IsLoaded)
            {
                if (sender == btnPerspective) SetSelectedViews(ViewMode.Perspective);
                else if (sender == btnFront) SetSelectedViews(ViewMode.Front);
                else if (sender == btnTop) SetSelectedViews(ViewMode.Top);
                else if (sender == btnLeft) SetSelectedViews(ViewMode.Left);
                else if (sender == btnRight) SetSelectedViews(ViewMode.Right);
                else if (sender == btnBack) SetSelectedViews(ViewMode.Back);
                else if (sender == btnBottom) SetSelectedViews(ViewMode.Bottom);
                else if (sender == btn2DView) SetSelectedViews(ViewMode.V2D);
                btnViews.ClosePopup();
            }
        }
        /// <summary>
        /// Shared Checked handler for the two render-mode buttons, dispatched on the sender in the
        /// same way as the view handler.
        /// </summary>
        private void BtnSolid_Checked(object sender, RoutedEventArgs e)
        {
            if (IsLoaded)
            {
                if (sender == btnSolid) SetSelectedRenderMode(RenderMode.Solid);
                else if (sender == btnWireframe) SetSelectedRenderMode(RenderMode.Wireframe);
                btnRenderMode.ClosePopup();
            }
        }

        public CA3D_COBJECT GetSelectedChildObject()
        {
            // The field is returned as it is, so the result is null whenever nothing has been
            // stored in ChildObject.
            return ChildObject;
        }

        public delegate void DeleteCallBack();
        /// <summary>
        /// Each call replaces the callback stored before it; null is stored like any other value.
        /// </summary>
        public void SetDeleteCallBack(DeleteCallBack delclbk)
        {
            deletecallback = delclbk;
        }

        /// <summary>
        /// Each branch acts on an asset only when it affects the screen or level now shown, and the
        /// flags stop the same clearing from running twice when the list holds several assets of
        /// one kind; note that the flag named screen guards the Level branch.
        /// </summary>
        public void RemoveFromSelectedAssets(List<Asset> assets)
        {
            bool cblevel = false;
            bool scrobj = false;
            bool control = false;
            bool screen = false;
            foreach (Asset obj in assets)
            {
                if (obj is ControlGame)
                {
                    if (!control)
                    {
                        // Controls on another screen are ignored, because only the current
                        // screen's control selection is cleared.
                        if (obj.SceneIndex == CurScreen)
                        {
                            control = true;
                            UnselectScreenControls(true);
                        }
                    }
                }
                else if (obj is ObjectGame)
                {
                    if (!cblevel)
                    {
                        if (obj.SceneIndex == CurLevel)
                        {
                            cblevel = true;
                            UnselectLevelObjects(true);
                        }
                    }
                }
                else if (obj is ScreenGame)
                {
                    Loaded = false;
                    // The combo selection is cleared for every removed screen; if the current
                    // screen is removed, the view switches to screen 0, otherwise the list is only
                    // refreshed.
                    cbxScreens.SelectedObject = null;
                    if (!scrobj && obj == CurrentScreen)
                    {
                        scrobj = true;
                        UnselectScreenControls(false);
                        SetCurrentScreen(wnd.resources.GetScreen(0),false);
                    }
                    else cbxScreens.RefreshList();
                    Loaded = true;
                }
                else if (obj is Level)
                {
                    // Unlike screens, the level list is refreshed on every removal, whether or not
                    // the removed level was current.
                    Loaded = false;
                    cbxLevels.SelectedObject = null;
                    cbxLevels.RefreshList();
                    if (!screen && obj == CurrentLevel)
                    {
                        screen = true;
                        UnselectLevelObjects(false);
                        // The deleted level is no longer current; the view falls back to screen 0.
                        CurrentLevel = null;
                        SetCurrentScreen(wnd.resources.GetScreen(0),false);
                    }
                    Loaded = true;
                }
            }
        }
        public List<Asset> GetSelectedObjects()
        {
            // The field itself is returned, so changes a caller makes to the list change this
            // control's selection.
            return SelectedObjects;
        }
        public List<Asset> GetSelectedControls()
        {
            // Returns the same list instance, like GetSelectedObjects.
            return SelectedControls;
        }


        private void BorLaunch_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (CLauncher != null)
            {
                // Clicks reach the launcher only in the Start state; in any other state the click
                // shows the "Msg_GamePaused" warning, with 8000 as the third argument.
                if (State == GameState.Start)
                {
                    // Coordinates are relative to borLaunch and are narrowed from double to float
                    // for the launcher.
                    var mousepos = Mouse.GetPosition(borLaunch);
                    CLauncher.MouseLButtonDown((float)mousepos.X, (float)mousepos.Y);
                }
                else NotifyCenter.ShowMainMessage("Msg_GamePaused", MessageType.Warnning, 8000);
            }
        }
        /// <summary>
        /// Unlike a left click, movement is forwarded whatever the game state is.
        /// </summary>
        private void BorLaunch_MouseMove(object sender, MouseEventArgs e)
        {
            if (CLauncher != null)
            {
                var mousepos = Mouse.GetPosition(borLaunch);
                CLauncher.MouseMove((float)mousepos.X, (float)mousepos.Y);
            }
            
        }
        private void BorLaunch_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Button releases carry no position and, like right-button events, are not checked
            // against the game state.
            if (CLauncher != null) CLauncher.MouseLButtonUp();
        }
        private void BorLaunch_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (CLauncher != null)
            {
                    var mousepos = Mouse.GetPosition(borLaunch);
                    CLauncher.MouseRButtonDown();
            }
            
        }
        private void BorLaunch_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (CLauncher != null) CLauncher.MouseRButtonUp();
        }
        private void BorLaunch_MouseWheel(object sender, MouseWheelEventArgs e)
        {

        }

        private void BorLaunch_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // During the Game scene, handling this preview event cancels the focus change, so the
            // launch area keeps keyboard focus and arrow keys keep arriving.
            if (Scene == SceneState.Game) e.Handled = true;
        }

        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Scene == SceneState.Game)
            {
                switch (e.Key)
                {
                    case Key.Left:
                    case Key.Up:
                    case Key.Right:
                    case Key.Down:
                        // The launcher gets the WPF key value plus 14: Key.Left (23) is sent as 37
                        // and Key.Down (26) as 40, with true for press.
                        if(CLauncher != null) CLauncher.KeyInput((int)e.Key + 14, true);
                        break;
                    // Keys other than arrows return before Handled is set, so they continue to
                    // route normally.
                    default: return;
                }
                // Arrow keys are marked handled even when there is no launcher, so in Game mode
                // they never reach other elements.
                e.Handled = true;

            }
           

        }

        private void UserControl_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (Scene == SceneState.Game)
            {
                switch (e.Key)
                {
                    case Key.Left:
                    case Key.Up:
                    case Key.Right:
                    case Key.Down:
                        // Mirror of the key-down handler: the same code is sent, with false
                        // marking the release.
                        if (CLauncher != null) CLauncher.KeyInput((int)e.Key + 14, false);
                        break;
                    default: return;
                }
                e.Handled = true;

            }
        }
    }
}
