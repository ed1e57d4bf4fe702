/*
 * Shows a captioned animated image that replays when the mouse moves over it after it has
 * finished, and highlights itself when clicked. The MediaElement's Tag holds "Play" or "Stop":
 * MediaEnded sets "Stop", and MouseMove restarts playback only when it sees "Stop". Clicks raise
 * Click or DoubleClick after Select has painted the highlight.
 */
using ZalmeTor.Source;
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalmeTor.UserControls
{
    public partial class GifCtrl : UserControl
    {
        public int Index { get; set; }
        public event MouseEventHandler Click;
        public event MouseEventHandler DoubleClick;

        public string Caption
        {
            set { tbkCaption.Text = value; }
            get { return tbkCaption.Text; }
        }
        public Uri Image
        {
            set { mdiImage.Source = value; }
            get { return mdiImage.Source; }
        }
        public Animate3DType AnimatorType { get; set; }
        /// <summary>
        /// When false, the image stays paused after loading until the mouse passes over it.
        /// </summary>
        public bool PlayAtFirst { get; set; } = false;

        public GifCtrl()
        {
            InitializeComponent();
        }

        private void MediaElement_MouseMove(object sender, MouseEventArgs e)
        {
            // Only a stopped element restarts. Tag switches to "Play" so that mouse moves during
            // playback are ignored, and Position is set to 1 ms before Play.
            if (sender is MediaElement)
                if ((sender as MediaElement).Tag?.ToString() == "Stop")
                {
                    (sender as MediaElement).Tag = "Play";
                    (sender as MediaElement).Position = new TimeSpan(0, 0, 0, 0, 1);
                    (sender as MediaElement).Play();
                }
        }

        private void MediaElement_MediaEnded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is MediaElement) (sender as MediaElement).Tag = "Stop";
        }

        private void MdiImage_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (PlayAtFirst)
            {
                mdiImage.Tag = "Play";
                mdiImage.Play();
            }
            else
            {
                mdiImage.Tag = "Stop";
                // Play followed by Pause opens the media without running it, and Tag "Stop" lets
                // the first mouse move start it.
                mdiImage.Play();
                mdiImage.Pause();
            }
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Select();
            // A ClickCount above 1 raises only DoubleClick for that press; the first press of a
            // double click has already raised Click.
            if (e.ClickCount > 1)
                DoubleClick?.Invoke(this, e);
            else
                Click?.Invoke(this, e);
        }

        public void Select()
        {
            borMain.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(104,104,104));
            borMain.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(150, 150, 150));
        }

        public void UnSelect()
        {
            borMain.Background = System.Windows.Media.Brushes.Transparent;
            borMain.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(45, 45, 48));
        }
    }
}
