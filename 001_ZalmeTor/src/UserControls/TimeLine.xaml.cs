/*
 * Timeline bar with a draggable slider, a time readout, tick labels, and play, stop and speed
 * buttons. Time is in milliseconds across Duration and maps linearly onto the control's width.
 * Setting Time moves the slider and the readout, while resizing or setting a new Duration redraws
 * the ticks. Dragging is polled by a 100 ms timer started on left-button down, and playback by a
 * 10 ms timer that keeps advancing Time. Slider drags, play, stop and speed changes raise
 * TimeLineChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ZalmeTor.UserControls
{
    /// <summary>
    /// Interaction logic for Timeline.xaml
    /// </summary>
    public partial class TimeLine : UserControl
    {
        public delegate void TimeLineChangedEvent();
        public event TimeLineChangedEvent TimeLineChanged;

        public bool Play { get; set; } = false;
        public float Speed { get; set; } = 1f;
        /// <summary>
        /// Snaps to the nearest lower preset and checks only that preset's button: below 1 gives
        /// 0.5, [1,2) gives 1, [2,4) gives 2, and 4 or more gives 4, so 3 becomes 2. The setter
        /// doesn't raise TimeLineChanged.
        /// </summary>
        public float XSpeed
        {
            get => xspeed;
            set
            {
                if (value < 1) { xspeed = 0.5f; btn05X.IsChecked = true; btn1X.IsChecked = false; btn2X.IsChecked = false; btn4X.IsChecked = false; }
                else if (value < 2) { xspeed = 1.0f; btn05X.IsChecked = false; btn1X.IsChecked = true; btn2X.IsChecked = false; btn4X.IsChecked = false; }
                else if (value < 4) { xspeed = 2.0f; btn05X.IsChecked = false; btn1X.IsChecked = false; btn2X.IsChecked = true; btn4X.IsChecked = false; }
                else { xspeed = 4.0f; btn05X.IsChecked = false; btn1X.IsChecked = false; btn2X.IsChecked = false; btn4X.IsChecked = true; }
            }
        }
        private float xspeed = 1f;
        private float time;
        public float Time
        {
            get => time;
            set
            {
                time = value;
                UpdateSlider();
                UpdateTime();
            }
        }
        private float duration = 1000f;
        public float Duration
        {
            get => duration;
            set
            {
                duration = value;
                UpdateTimeLines();
            }
        }

        /// <summary>
        /// True from a left-button press until a drag tick sees the button released.
        /// </summary>
        bool StartMove = false;

        System.Windows.Threading.DispatcherTimer Timer = new System.Windows.Threading.DispatcherTimer();
        System.Windows.Threading.DispatcherTimer PlayTimer = new System.Windows.Threading.DispatcherTimer();
        public TimeLine()
        {
            InitializeComponent();
            Point mp = Mouse.GetPosition(App.MainWin);
            // A tick acts only when the pointer's window position differs from mp, and mp is then
            // replaced with the position relative to this control. The mouse is captured on the
            // main window for the tick and released at its end.
            Timer.Tick += (object sender, EventArgs e) =>
            {
                App.MainWin.CaptureMouse();

                if (mp != Mouse.GetPosition(App.MainWin))
                {
                    mp = Mouse.GetPosition(this);

                    if (Mouse.LeftButton == MouseButtonState.Pressed)
                    {
                        if (StartMove)
                        {
                            double half = borSlider.ActualWidth * 0.5;
                            // Outside the control's width the tick changes nothing, so the slider
                            // stays at the last position inside.
                            if (mp.X >= 0 && mp.X <= this.ActualWidth)
                            {
                                // Time is taken from the slider's centre: with width 400, duration
                                // 1000, slider width 10 and mouse at 100, time is 100/400*1000 =
                                // 250.
                                time = (float)(mp.X / this.ActualWidth * duration);
                                // Writes the field rather than Time, so UpdateSlider's range check
                                // is skipped and this margin centres the slider on the pointer.
                                borSlider.Margin = new Thickness(mp.X - half, 0, 0, 0);
                                UpdateTime();
                                TimeLineChanged?.Invoke();
                            }
                        }
                    }
                    else
                    {
                        // Releasing the button ends the drag, but only on a tick where the pointer
                        // has also moved.
                        StartMove = false;
                        Timer.Stop();
                    }
                }

                App.MainWin.ReleaseMouseCapture();
            };

            Timer.Interval = TimeSpan.FromMilliseconds(100);

            PlayTimer.Interval = TimeSpan.FromMilliseconds(10);
            PlayTimer.Tick += PlayTimer_Tick;
            PlayTimer.Stop();
        }

        private void PlayTimer_Tick(object sender, EventArgs e)
        {
            // Advances by Speed × XSpeed × 10 ms on each 10 ms tick, for example 20 ms per tick at
            // 2x. Going through Time lets UpdateSlider send a time past Duration back to 0, so
            // playback loops: with Duration 1000, 995 + 10 = 1005 wraps to 0.
            Time = time + Speed * xspeed * 10;
        }

        /// <summary>
        /// Converts a pixel offset into an mm:ss label: with width 400 and duration 60000, offset
        /// 200 gives 30000 ms, shown as 00:30.
        /// </summary>
        private string CalculateTime(double pos)
        {
            int milliseconds = (int)(float)((pos / this.ActualWidth) * duration);
            TimeSpan result = TimeSpan.FromMilliseconds(milliseconds);
            return result.ToString(@"mm\:ss");
        }

        private void UpdateTime()
        {
            // Fractional milliseconds are truncated, and 61250 shows as 01:01:250.
            int milliseconds = (int)time;
            TimeSpan result = TimeSpan.FromMilliseconds(milliseconds);
            tbkTime.Text = result.ToString(@"mm\:ss\:fff");
        }

        private void UpdateSlider()
        {
            double pos = time / duration * this.ActualWidth;

            // Any time that maps outside 0..ActualWidth, whether negative or past Duration, resets
            // time to 0 and moves the slider to the start.
            if (pos >= 0 && pos <= this.ActualWidth) borSlider.Margin = new Thickness(pos, 0, 0, 0);
            else
            {
                time = 0;
                borSlider.Margin = new Thickness(0, 0, 0, 0);
                UpdateTime();
            }
        }

        private void UpdateTimeLines()
        {
            griTimes.Children.Clear();

            double interval = 40;
            // Ticks are drawn every 40 px below the width: with width 100, count is 2.5 and ticks
            // land at 0, 40 and 80.
            double count = this.ActualWidth / interval;

            for (int i = 0; i < count; i++)
            {
                double pos = interval * i;

                // The 26 px label is shifted left by 13 and the 2 px tick by 1, so both are
                // centred on pos.
                TextBlock tbkTime = new TextBlock()
                {
                    Width = 26,
                    TextAlignment = TextAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top,
                    Text = CalculateTime(pos),
                    Margin = new Thickness(pos - 13, 9, 0, 0),
                    Foreground = Brushes.Gray,
                    FontSize = 10
                };
                griTimes.Children.Add(tbkTime);

                Border borderLine = new Border()
                {
                    Width = 2,
                    Height = 7,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top,
                    Margin = new Thickness(pos - 1, 2, 0, 0),
                    Background = Brushes.Gray,
                    BorderThickness = new Thickness(0)
                };
                griTimes.Children.Add(borderLine);
            }
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            StartMove = true;
            Timer.Start();
        }

        /// <summary>
        /// Both depend on ActualWidth, so they are redone on each resize.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateTimeLines();
            UpdateSlider();
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            Stop();
        }

        public void PlayTimeLine(bool p)
        {
            Play = p;

            if (Play)
            {
                imgPlay.Source = new BitmapImage(new Uri("../Image/Pause16.png", UriKind.Relative));
                PlayTimer.Start();
            }
            else
            {
                imgPlay.Source = new BitmapImage(new Uri("../Image/Play16.png", UriKind.Relative));
                PlayTimer.Stop();
            }

            TimeLineChanged?.Invoke();
        }

        /// <summary>
        /// Pass false to reset to 0 without raising TimeLineChanged. Setting Time to 0 runs the
        /// slider and readout updates.
        /// </summary>
        public void Stop(bool invoke = true)
        {
            PlayTimer.Stop();
            Time = 0;
            Play = false;
            imgPlay.Source = new BitmapImage(new Uri("../Image/Play16.png", UriKind.Relative));
            if (invoke) TimeLineChanged?.Invoke();
        }

        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            PlayTimeLine(!Play);
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btn05X_Click(object sender, RoutedEventArgs e)
        {
            XSpeed = 0.5f;
            // The XSpeed setter raises nothing, so each speed button raises TimeLineChanged
            // itself.
            TimeLineChanged?.Invoke();
        }

        private void btn1X_Click(object sender, RoutedEventArgs e)
        {
            XSpeed = 1;
            TimeLineChanged?.Invoke();
        }

        private void btn2X_Click(object sender, RoutedEventArgs e)
        {
            XSpeed = 2f;
            TimeLineChanged?.Invoke();
        }

        private void btn4X_Click(object sender, RoutedEventArgs e)
        {
            XSpeed = 4;
            TimeLineChanged?.Invoke();
        }
    }
}
