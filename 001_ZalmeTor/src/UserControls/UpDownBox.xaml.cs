/*
 * A numeric spin box whose value changes through the up and down buttons, the arrow keys, typing,
 * or a vertical mouse drag that starts with a press on the control. Single and Precision together
 * pick the step (Increment) and the display format. Every change to num goes through DisplayValue,
 * which rewrites the text box with IsEditing raised so that its own write skips validation. Typed
 * or dragged text is handed, together with num by ref, to Utils.CheckNumericTextBox from
 * tbxNum_TextChanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ZalmeTor.Source;

namespace ZalmeTor.UserControls
{
    public partial class UpDownBox : UserControl
    {
        /// <summary>
        /// Bubbling routed event behind SelectedNumberChanged, raised after button or key steps, on
        /// Enter, and at the end of each mouse press that started the drag timer.
        /// </summary>
        public static readonly RoutedEvent NumberChangedEvent = EventManager.RegisterRoutedEvent(
        "SelectedNumberChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UpDownBox));

        /// <summary>
        /// StartChanging is raised once, when a drag first writes the text; StopChanging is raised
        /// each time StopMouseTimer runs, even after a press that never became a drag.
        /// </summary>
        public event RoutedEventHandler StopChanging;
        public event RoutedEventHandler StartChanging;

        private bool single = true;
        private Intensity precision = Intensity.Low;
        private double num = 0;

        public double Min
        {
            get;
            set;
        }
        public double Max
        {
            get;
            set;
        }
        public bool Cycle
        {
            get;
            set;
        }
        public double Increment
        {
            get;
            set;
        }
        public bool Single
        {
            get
            {
                return single;
            }
            set
            {
                single = value;
                SetIncrement();
                DisplayValue();
            }
        }
        public Intensity Precision
        {
            get
            {
                return precision;
            }
            set
            {
                precision = value;
                SetIncrement();
                DisplayValue();
            }
        }
        public double Number
        {
            get
            {
                return num;
            }
            set
            {
                num = value;
                DisplayValue();
            }
        }

        DispatcherTimer mousetimer;
        private double preY = 0;

        /// <summary>
        /// Single forces a step of 1 and leaves convert unchanged. Otherwise High gives 0.00001
        /// with "F5", Normal gives 0.001 with "F3", and any other precision gives 0.1 with "N". A
        /// value set directly on Increment is replaced the next time Single or Precision is
        /// assigned.
        /// </summary>
        private void SetIncrement()
        {
            if (single)
                Increment = 1d;
            else
            {
                if (precision == Intensity.High)
                {
                    convert = "F5";
                    Increment = 0.00001d;
                }
                else if (precision == Intensity.Normal)
                {
                    convert = "F3";
                    Increment = 0.001d;
                }
                else
                {
                    convert = "N";
                    Increment = 0.1d;
                }
            }
        }

        /// <summary>
        /// Does nothing until InitializeComponent has created tbxNum. In Single mode the int cast
        /// truncates toward zero, so 2.7 shows "2" and -2.7 shows "-2".
        /// </summary>
        private void DisplayValue()
        {
            if (tbxNum != null)
            {
                IsEditing = true;
                if (this.single)
                    tbxNum.Text = ((int)num) + "";
                else tbxNum.Text = num.ToString(convert);
                IsEditing = false;
            }
        }

        public event RoutedEventHandler SelectedNumberChanged
        {
            add { AddHandler(NumberChangedEvent, value); }
            remove { RemoveHandler(NumberChangedEvent, value); }
        }
        private void OnSelectedNumberChanged()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(NumberChangedEvent);
            RaiseEvent(newEventArgs);
        }
        public void CallSelectionChanged()
        {
            OnSelectedNumberChanged();
        }
        /// <summary>
        /// Starts true so that text written during construction is not validated;
        /// UserControl_Loaded clears it.
        /// </summary>
        private bool IsEditing = true;
        private bool thisCtrl = false;
        private bool changing = false;
        private string prenum = "0.0";
        private string convert = "N";
        /// <summary>
        /// True while waiting for the cursor to move past the 15-pixel drag threshold after a
        /// press.
        /// </summary>
        private bool cmupdown = true;

        public UpDownBox()
        {
            InitializeComponent();
            this.Number = 0;
            Max = 99999999;
            Min = -99999999;
            Increment = 1;
            mousetimer = new DispatcherTimer();
            mousetimer.Interval = System.TimeSpan.FromMilliseconds(1);
            mousetimer.Tick += Mousetimer_Tick;
            mousetimer.Stop();
            Unloaded += UserControl_Unloaded;
        }
        /// <summary>
        /// Subscribes to the main window on every load, holding a single handler that is removed
        /// again on unload.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            IsEditing = false;
            if (App.MainWin != null)
            {
                App.MainWin.MouseMove -= Window_MouseMove;
                App.MainWin.MouseMove += Window_MouseMove;
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (App.MainWin != null)
                App.MainWin.MouseMove -= Window_MouseMove;
        }

        private void Mousetimer_Tick(object sender, System.EventArgs e)
        {

            double cy = Utils.CursorCircleInY();
            // Positive when the cursor has moved up, so dragging up raises the value.
            double change = preY - cy;
            double dif = System.Math.Abs(change);

            if (cmupdown)
            {
                // The first move of more than 15 pixels from the press point turns the press into
                // a drag. From then until StopMouseTimer undoes it, the buttons and the main
                // window stop taking hits and the cursor becomes a vertical resize arrow.
                if (dif > 15)
                {
                    thisCtrl = true;
                    cmupdown = false;
                    btnUp.IsHitTestVisible = false;
                    btnDown.IsHitTestVisible = false;
                    Mouse.OverrideCursor = Cursors.SizeNS;
                    if (App.MainWin != null)
                        App.MainWin.IsHitTestVisible = false;
                }
            }
            else
            {
                // A move of 100 pixels or more in one tick is ignored, but preY still takes it as
                // the new baseline. With Increment 0.001, a 20-pixel upward move shows Number +
                // 0.02.
                if (dif < 100)
                {
                    if (Single)
                        tbxNum.Text = ((int)(Number + change * Increment)) + "";
                    else tbxNum.Text = (Number + change * Increment).ToString(convert);
                    if (!changing)
                    {
                        changing = true;
                        if (StartChanging != null)
                            StartChanging(this, null);
                    }
                }
                preY = cy;
            }

            // Checked on every tick, so a release before the threshold is reached also ends
            // through StopMouseTimer.
            if (!Utils.CheckMouseLeftButtonPress())
                StopMouseTimer();
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            // Steps only while below Max. An overshoot wraps to Min with Cycle or clamps to Max
            // otherwise: with Max 10 and Increment 1, 9.5 becomes 10, or Min. At exactly Max
            // nothing happens, even with Cycle.
            if (Number < Max)
            {
                Number += Increment;
                if (Number > Max)
                {
                    if (Cycle)
                        Number = Min;
                    else Number = Max;
                }
                OnSelectedNumberChanged();
            }
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors btnUp_Click: at exactly Min nothing happens, and an undershoot wraps to Max
            // or clamps to Min.
            if (Number > Min)
            {
                Number -= Increment;
                if (Number < Min)
                {
                    if (Cycle)
                        Number = Max;
                    else Number = Min;
                }
                OnSelectedNumberChanged();
            }
        }

        private void tbxNum_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Skipped while DisplayValue is writing, so text set in code is not parsed back into
            // num.
            if (!IsEditing)
                Utils.CheckNumericTextBox(Single, ref num, (TextBox)sender, ref prenum, Min, Max, Cycle);
        }
        private void tbxNum_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Up)
                btnUp_Click(null, null);
            else if (e.Key == Key.Down)
                btnDown_Click(null, null);
            else if (e.Key == Key.Return)
            {
                OnSelectedNumberChanged();
                tbxNum.SelectAll();
                // Marking Return as handled keeps the text box from processing the key any
                // further.
                e.Handled = true;
            }
        }

        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Acts only during an active drag, ending it if the main window sees a move with the
            // left button up.
            if (thisCtrl)
                if (e.LeftButton != MouseButtonState.Pressed)
                    StopMouseTimer();
        }
        /// <summary>
        /// Restores every state the drag changed, then raises SelectedNumberChanged and
        /// StopChanging.
        /// </summary>
        private void StopMouseTimer()
        {
            mousetimer.Stop();
            cmupdown = true;
            thisCtrl = false;
            changing = false;
            Mouse.OverrideCursor = null;
            btnUp.IsHitTestVisible = true;
            btnDown.IsHitTestVisible = true;
            OnSelectedNumberChanged();
            if (App.MainWin != null)
                App.MainWin.IsHitTestVisible = true;
            if (StopChanging != null)
                StopChanging(this, null);
        }

        private void UserControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            preY = Utils.GetMousePos().Y;
            mousetimer.Start();
        }
    }
}
