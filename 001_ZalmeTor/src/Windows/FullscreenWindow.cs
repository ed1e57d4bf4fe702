/*
 * Moves a WPF control into a full-screen view of its host window and back. SetControl must run
 * first, because it stores the window, the control and the control's current parent.
 * EnterFullscreen saves the window bounds, removes the border and resizes the window to fill its
 * monitor. It then detaches the control and wraps it in a new black Grid, which is added to the
 * window's root content when that content is a Panel. ExitFullscreen undoes these steps and
 * reattaches the control to the stored parent, and the _isFullscreen flag makes repeated calls to
 * either method do nothing.
 */
using System.Windows;

namespace ZalmeTor.Windows
{
    public class FullscreenWindow
    {
        private bool _isFullscreen = false;
        private Window _mainWindow;
        private FrameworkElement _control;
        private Rect _originalBounds;
        private DependencyObject _originalParent;
        private object _originalContent;

        public FullscreenWindow() { }

        public void SetControl(Window mainWindow, FrameworkElement control)
        {
            _mainWindow = mainWindow;
            _control = control;
            // The parent is recorded once, here, so ExitFullscreen returns the control to this
            // parent even if SetControl ran long before EnterFullscreen.
            _originalParent = _control.Parent;
            _originalContent = GetContentFromParent(_originalParent);
        }

        public void EnterFullscreen()
        {
            if (_isFullscreen) return;

            // Bounds are captured before the style and size change so that ExitFullscreen can put
            // the window back where it was.
            _originalBounds = new Rect(_mainWindow.Left, _mainWindow.Top, _mainWindow.Width, _mainWindow.Height);
            // Screen.FromHandle picks the monitor that holds most of the window, so with several
            // monitors the full-screen view covers that one.
            var screen = System.Windows.Forms.Screen.FromHandle(
                new System.Windows.Interop.WindowInteropHelper(_mainWindow).Handle);

            _mainWindow.WindowStyle = WindowStyle.None;
            _mainWindow.ResizeMode = ResizeMode.NoResize;
            _mainWindow.Left = screen.Bounds.Left;
            _mainWindow.Top = screen.Bounds.Top;
            _mainWindow.Width = screen.Bounds.Width;
            _mainWindow.Height = screen.Bounds.Height;

            // A WPF element may have only one logical parent, so the control must be detached
            // before the Grid initializer adds it.
            RemoveFromParent(_control);
            var grid = new System.Windows.Controls.Grid
            {
                Background = System.Windows.Media.Brushes.Black,
                Children = { _control }
            };
            (_mainWindow.Content as System.Windows.Controls.Panel)?.Children.Add(grid);
            _isFullscreen = true;
        }

        public void ExitFullscreen()
        {
            if (!_isFullscreen) return;

            _mainWindow.WindowStyle = WindowStyle.SingleBorderWindow;
            _mainWindow.ResizeMode = ResizeMode.CanResize;
            _mainWindow.Left = _originalBounds.Left;
            _mainWindow.Top = _originalBounds.Top;
            _mainWindow.Width = _originalBounds.Width;
            _mainWindow.Height = _originalBounds.Height;

            if (_mainWindow.Content is System.Windows.Controls.Panel panel)
            {
                foreach (UIElement child in panel.Children)
                {
                    // The Grid made by EnterFullscreen is identified by holding the control.
                    // Clearing it frees the control for RestoreToParent, and the break ends the
                    // loop before the changed collection is enumerated again.
                    if (child is System.Windows.Controls.Grid grid && grid.Children.Contains(_control))
                    {
                        grid.Children.Clear();
                        panel.Children.Remove(grid);
                        break;
                    }
                }
            }

            _isFullscreen = false;
            RestoreToParent(_control, _originalParent, _originalContent);
        }

        /// <summary>
        /// Returns Content for a ContentControl or Child for a Border, and null for a Panel or any
        /// other parent.
        /// </summary>
        private object GetContentFromParent(DependencyObject parent)
        {
            if (parent is System.Windows.Controls.ContentControl cc) return cc.Content;
            if (parent is System.Windows.Controls.Border b) return b.Child;
            return null;
        }

        /// <summary>
        /// Parents of any other type are left untouched, so the control stays attached to them.
        /// </summary>
        private void RemoveFromParent(FrameworkElement control)
        {
            var parent = control.Parent;
            switch (parent)
            {
                case System.Windows.Controls.ContentControl cc:
                    cc.Content = null;
                    break;
                case System.Windows.Controls.Border b:
                    b.Child = null;
                    break;
                case System.Windows.Controls.Panel p:
                    p.Children.Remove(control);
                    break;
            }
        }

        private void RestoreToParent(FrameworkElement control, DependencyObject parent, object originalContent)
        {
            switch (parent)
            {
                case System.Windows.Controls.ContentControl cc:
                    cc.Content = control;
                    break;
                case System.Windows.Controls.Border b:
                    b.Child = control;
                    break;
                case System.Windows.Controls.Panel p:
                    // The control always goes back at index 0, so a control that was at index 2
                    // returns first in the panel and is drawn beneath its siblings.
                    p.Children.Insert(0, control);
                    break;
            }
        }
    }
}
