/*
 * An editor for up to four numeric components (x, y, z and w), each in its own text box, that
 * share one Min, Max, Increment and Single setting. Values change through the properties, the
 * arrow keys, typing, or a vertical mouse drag on a box. Each property setter calls DisplayValue,
 * which rewrites all four boxes. Any text change runs that box's TextChanged handler, which marks
 * the box as SelectedAxis and hands its field by ref to Utils.CheckNumericTextBox. The Vector
 * setting only hides grid columns, so hidden components keep their values and still appear in
 * Vector4, GetVectorArray and Text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ZalmeTor.Source;
using CA3DCLR;

namespace ZalmeTor.UserControls
{
    public partial class VectorBox : UserControl
    {
        /// <summary>
        /// Bubbling routed event behind SelectedNumberChanged, raised on arrow steps, on Enter, and
        /// at the end of each press that started the drag timer.
        /// </summary>
        public static readonly RoutedEvent NumberChangedEvent = EventManager.RegisterRoutedEvent(
        "SelectedNumberChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VectorBox));

        private double x = 0, y = 0, z = 0, w = 0;
        private bool snum = true;
        private bool cmupdown = true;
        /// <summary>
        /// Per-box strings handed by ref to Utils.CheckNumericTextBox along with the matching
        /// component.
        /// </summary>
        private string prex = "0.0", prey = "0.0", prez = "0.0", prew = "0.0";
        private ZalmeTor.Source.VecType vectype = Source.VecType.Vec4;

        DispatcherTimer mousetimer;
        private double preY = 0;

        public double Min { get; set; }
        public double Max { get; set; }
        /// <summary>
        /// The constructor does not set this, so it stays 0 until it is assigned or Single is set;
        /// while it is 0, arrow keys and drags leave the values unchanged.
        /// </summary>
        public double Increment { get; set; }

        public CA3D_VEC2 Vector2
        {
            // Components are stored as double and narrowed to float here; the setters widen them
            // back.
            get => new CA3D_VEC2((float)X, (float)Y);
            set
            {
                // Each assignment goes through a property setter, so all four boxes are
                // redisplayed once per component assigned.
                X = value.x;
                Y = value.y;
            }
        }

        public CA3D_VEC3 Vector3
        {
            get => new CA3D_VEC3((float)X, (float)Y, (float)Z);
            set
            {
                X = value.x;
                Y = value.y;
                Z = value.z;
            }
        }

        public CA3D_VEC4 Vector4
        {
            get => new CA3D_VEC4((float)X, (float)Y, (float)Z, (float)W);
            set
            {
                X = value.x;
                Y = value.y;
                Z = value.z;
                W = value.w;
            }
        }

        /// <summary>
        /// Needs at least four elements; only the first four are read.
        /// </summary>
        public void SetVectorArray(double[] arr)
        {
            X = arr[0];
            Y = arr[1];
            Z = arr[2];
            W = arr[3];
        }
        public double[] GetVectorArray()
        {
            double[] arr = new double[4];
            arr[0] = X;
            arr[1] = Y;
            arr[2] = Z;
            arr[3] = W;
            return arr;
        }


        public string Text
        {
            // Joins all four components, so a Vec2 box holding 1 and 2 gives "1,2,0,0".
            get => X + "," + Y + "," + Z + "," + W;
        }

        public double X
        {
            get { return x; }
            set { x = value; DisplayValue(); }
        }
        public double Y
        {
            get { return y; }
            set { y = value; DisplayValue(); }
        }
        public double Z
        {
            get { return z; }
            set { z = value; DisplayValue(); }
        }
        public double W
        {
            get { return w; }
            set { w = value; DisplayValue(); }
        }

        public bool Single
        {
            get { return snum; }
            set
            {
                snum = value; DisplayValue();
                // Chooses a default step of 1 for whole numbers or 0.1 otherwise, but only while
                // Increment is still 0, so an explicit Increment survives later changes.
                if (Increment == 0)
                    if (value) Increment = 1d; else Increment = 0.1;
            }
        }

        public ZalmeTor.Source.VecType Vector
        {
            get { return vectype; }
            set
            {
                vectype = value;
                // Vec2 collapses col3 to col6. Vec3 opens col3 as a 7-pixel column and col4 as a
                // star column. Vec4 opens col5 and col6 the same way as well.
                switch (vectype)
                {
                    case Source.VecType.Vec2:
                        col3.Width = new GridLength(0, GridUnitType.Pixel);
                        col4.Width = new GridLength(0, GridUnitType.Pixel);
                        col5.Width = new GridLength(0, GridUnitType.Pixel);
                        col6.Width = new GridLength(0, GridUnitType.Pixel);
                        break;
                    case Source.VecType.Vec3:
                        col3.Width = new GridLength(7, GridUnitType.Pixel);
                        col4.Width = new GridLength(1, GridUnitType.Star);
                        col5.Width = new GridLength(0, GridUnitType.Pixel);
                        col6.Width = new GridLength(0, GridUnitType.Pixel);
                        break;
                    case Source.VecType.Vec4:
                        col3.Width = new GridLength(7, GridUnitType.Pixel);
                        col4.Width = new GridLength(1, GridUnitType.Star);
                        col5.Width = new GridLength(7, GridUnitType.Pixel);
                        col6.Width = new GridLength(1, GridUnitType.Star);
                        break;
                }
            }
        }

        /// <summary>
        /// Each box is written only if it exists, that is, after InitializeComponent. "N" adds
        /// group separators and the culture's default decimals, so 1234.5 can show as "1,234.50".
        /// The caret is then moved to the end.
        /// </summary>
        private void DisplayValue()
        {
            if (tbxX != null)
            {
                if (snum)
                    tbxX.Text = ((int)x) + "";
                else tbxX.Text = x.ToString("N");
                tbxX.Select(tbxX.Text.Length, 0);
            }
            if (tbxY != null)
            {
                if (snum)
                    tbxY.Text = ((int)y) + "";
                else tbxY.Text = y.ToString("N");
                tbxY.Select(tbxY.Text.Length, 0);
            }
            if (tbxZ != null)
            {
                if (snum)
                    tbxZ.Text = ((int)z) + "";
                else tbxZ.Text = z.ToString("N");
                tbxZ.Select(tbxZ.Text.Length, 0);
            }
            if (tbxW != null)
            {
                if (snum)
                    tbxW.Text = ((int)w) + "";
                else tbxW.Text = w.ToString("N");
                tbxW.Select(tbxW.Text.Length, 0);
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
        public VectorBox()
        {
            InitializeComponent();
            X = 0;
            Y = 0;
            Z = 0;
            W = 0;
            Max = 99999999;
            Min = -99999999;

            mousetimer = new DispatcherTimer();
            mousetimer.Interval = System.TimeSpan.FromMilliseconds(1);
            mousetimer.Tick += Mousetimer_Tick;
            mousetimer.Stop();
        }

        /// <summary>
        /// Works on the backing field by ref, so it bypasses the setters and calls DisplayValue
        /// itself. Only the starting value is compared with Max or Min: with Max 10 and Increment
        /// 1, 9.5 steps up to 10.5.
        /// </summary>
        private void UpDown(ref double value, KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                if (value < Max)
                {
                    value += Increment;
                    DisplayValue();
                    OnSelectedNumberChanged();
                }
            }
            else if (e.Key == Key.Down)
            {
                if (value > Min)
                {
                    value -= Increment;
                    DisplayValue();
                    OnSelectedNumberChanged();
                }
            }
        }

        /// <summary>
        /// Return raises the event, selects all the text and is marked handled; other keys go to
        /// UpDown, which ignores everything but Up and Down.
        /// </summary>
        private void TbxX_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                OnSelectedNumberChanged();
                tbxX.SelectAll();
                e.Handled = true;
            }
            else UpDown(ref x, e);
        }
        private void TbxY_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                OnSelectedNumberChanged();
                tbxY.SelectAll();
                e.Handled = true;
            }
            else UpDown(ref y, e);
        }
        private void TbxZ_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                OnSelectedNumberChanged();
                tbxZ.SelectAll();
                e.Handled = true;
            }
            else UpDown(ref z, e);
        }
        private void TbxW_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                OnSelectedNumberChanged();
                tbxW.SelectAll();
                e.Handled = true;
            }
            else UpDown(ref w, e);
        }

        private void TbxX_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Makes this box the drag target, including when the text was written by code rather
            // than typed.
            SelectedAxis = AxisBox.X;
            Utils.CheckNumericTextBox(Single,ref x, tbxX, ref prex, Min, Max, false);
        }

        private void TbxY_TextChanged(object sender, TextChangedEventArgs e)
        {
            SelectedAxis = AxisBox.Y;
            Utils.CheckNumericTextBox(Single,ref y, tbxY, ref prey, Min, Max, false);
        }

        private void TbxZ_TextChanged(object sender, TextChangedEventArgs e)
        {
            SelectedAxis = AxisBox.Z;
            Utils.CheckNumericTextBox(Single,ref z, tbxZ, ref prez, Min, Max, false);
        }

        private void TbxW_TextChanged(object sender, TextChangedEventArgs e)
        {
            SelectedAxis = AxisBox.W;
            Utils.CheckNumericTextBox(Single,ref w, tbxW, ref prew, Min, Max, false);
        }

        public enum AxisBox { None, X, Y, Z, W }
        /// <summary>
        /// While this is None, a drag tick writes nothing; the release branch of Mousetimer_Tick
        /// resets it to None.
        /// </summary>
        public AxisBox SelectedAxis = AxisBox.None;

        private void Mousetimer_Tick(object sender, System.EventArgs e)
        {
            double cy = Utils.CursorCircleInY();
            // Positive when the cursor has moved up; once the drag is under way, preY holds the
            // previous tick's height.
            double change = preY - cy;
            double dif = System.Math.Abs(change);

            if (cmupdown)
            {
                // A move of more than 15 pixels from the press point starts the drag, switching to
                // a vertical resize cursor and disabling hits on the main window until release.
                if (dif > 15)
                {
                    cmupdown = false;
                    Mouse.OverrideCursor = Cursors.SizeNS;
                    App.MainWin.IsHitTestVisible = false;
                }
            }
            else
            {
                // Jumps of 100 pixels or more in one tick are dropped but still reset the
                // baseline. Only the text is written: with Increment 0.1, a 5-pixel upward move
                // shows the axis value plus 0.5, and the TextChanged handler passes it on.
                if (dif < 100)
                {
                    switch (SelectedAxis)
                    {
                        case AxisBox.X:
                            if (snum)
                                tbxX.Text = ((int)(X + change * Increment)) + "";
                            else tbxX.Text = (X + change * Increment).ToString("N");
                            break;
                        case AxisBox.Y:
                            if (snum)
                                tbxY.Text = ((int)(Y + change * Increment)) + "";
                            else tbxY.Text = (Y + change * Increment).ToString("N");
                            break;
                        case AxisBox.Z:
                            if (snum)
                                tbxZ.Text = ((int)(Z + change * Increment)) + "";
                            else tbxZ.Text = (Z + change * Increment).ToString("N");
                            break;
                        case AxisBox.W:
                            if (snum)
                                tbxW.Text = ((int)(W + change * Increment)) + "";
                            else tbxW.Text = (W + change * Increment).ToString("N");
                            break;
                    }
                }
                preY = cy;
            }

            // Checked on every tick, so even a press released before the threshold ends here and
            // raises SelectedNumberChanged.
            if (!Utils.CheckMouseLeftButtonPress())
            {
                cmupdown = true;
                mousetimer.Stop();
                SelectedAxis = AxisBox.None;
                Mouse.OverrideCursor = null;
                OnSelectedNumberChanged();
                if(App.MainWin != null)
                    App.MainWin.IsHitTestVisible = true;
            }
        }

        /// <summary>
        /// The pressed box becomes the drag target, and the press height becomes the baseline for
        /// the 15-pixel threshold.
        /// </summary>
        private void TbxX_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectedAxis = AxisBox.X;
            preY = Utils.GetMousePos().Y;
            mousetimer.Start();
        }

        private void TbxY_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectedAxis = AxisBox.Y;
            preY = Utils.GetMousePos().Y;
            mousetimer.Start();
        }

        private void TbxZ_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectedAxis = AxisBox.Z;
            preY = Utils.GetMousePos().Y;
            mousetimer.Start();
        }

        private void TbxW_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectedAxis = AxisBox.W;
            preY = Utils.GetMousePos().Y;
            mousetimer.Start();
        }
    }
}
