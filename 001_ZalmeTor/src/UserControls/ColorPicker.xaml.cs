/*
 * A WPF color picker: a popup edits a working color (newColor) through a hue/brightness palette, a
 * white-to-black shade bar, an alpha bar, numeric RGBA and HSV fields, a hex text box, or a pixel
 * sampled from the screen. Every edit path writes newColor, whose setter refreshes all the other
 * views. SelectedColor holds the committed value, which is copied from newColor on Ok, Apply or
 * Enter and then announced through SelectedColorChanged. The flags loaded, changing, changehsv and
 * the two gradient flags stop the views from feeding updates back into each other.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalmeTor.Source;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace ZalmeTor.UserControls
{
    public partial class ColorPicker
    {
        #region Variables

        /// <summary>
        /// Stays false until UserControl_Loaded, so the numeric, text and HSV handlers ignore
        /// change events raised while the XAML initializes.
        /// </summary>
        private bool loaded = false;
        /// <summary>
        /// True while the newColor setter pushes its value into the RGBA fields and hex box, so
        /// their change handlers treat the update as coming from code and do not re-enter.
        /// </summary>
        private bool changing = false;
        /// <summary>
        /// Set by ConvertHSVToRGB around its write to newColor, so ConvertRGBToHSV does not
        /// overwrite the user's HSV entries with values recomputed from rounded RGB bytes.
        /// </summary>
        private bool changehsv = false;
        /// <summary>
        /// When false, the newColor setter leaves the white-color-black bar as it is. Both bar drag
        /// handlers clear it so the bar keeps its current hue while the user drags.
        /// </summary>
        private bool changedgrad = true;
        /// <summary>
        /// Does the same for the transparency bar and is cleared during both bar drags.
        /// </summary>
        private bool changedgradtr = true;
        private Color selcol = Brushes.HotPink.Color;
        private Point point;
        private Color nc;
        /// <summary>
        /// Working color captured when the popup is opened from the swatch. BtnReset_Click restores
        /// it.
        /// </summary>
        private Color FirstColor;
        private Color GradColor;

        #endregion
        #region Events

        /// <summary>
        /// Raised with null event args after a commit from Ok, Apply, Enter, Reset or the menu
        /// items. Handlers read SelectedColor.
        /// </summary>
        public event RoutedEventHandler SelectedColorChanged;

        #endregion
        #region Get and Set

        public Color newColor
        {
            get { return nc; }
            // Every edit path funnels through here. The setter updates the preview, the RGBA
            // fields, the gradient bars (if their flags allow), the HSV fields and the hex text,
            // all while changing is set.
            set
            {
                nc = value;
                changing = true;
                borNColor.Background = new SolidColorBrush(value);
                nudR.Number = value.R;
                nudG.Number = value.G;
                nudB.Number = value.B;
                nudA.Number = value.A;
                if(changedgrad)
                {
                    var colgrad = new LinearGradientBrush();
                    // White at the top, the color at the middle and black at the bottom, which
                    // matches the saturation/value mapping in ChangeGradientColor.
                    colgrad.GradientStops.Add(new GradientStop(Colors.White, 0.0));
                    colgrad.GradientStops.Add(new GradientStop(value, 0.5));
                    colgrad.GradientStops.Add(new GradientStop(Colors.Black, 1.0));
                    borGrad.Background = colgrad;
                    GradColor = value;
                }
                if (changedgradtr)
                {
                    var colgrad = new LinearGradientBrush();
                    // Fades from a fully transparent copy of the color at the top to the color
                    // itself at the bottom, so alpha grows with Y as in
                    // ChangeTransparentGradientColor.
                    colgrad.GradientStops.Add(new GradientStop(new Color() { A = 0, R = value.R, G = value.G, B = value.B }, 0.0));
                    colgrad.GradientStops.Add(new GradientStop(value, 1));
                    borGradTra.Background = colgrad;
                }
                // Runs after the RGBA fields are set, because ConvertRGBToHSV reads those fields
                // and not nc.
                ConvertRGBToHSV();
                UpdateText();
                changing = false;
            }
        }
        /// <summary>
        /// The getter adds a leading '#' to the hex box text. The setter accepts any string that
        /// ColorConverter parses and throws if it cannot parse it.
        /// </summary>
        public string Text
        {
            get { return "#" + tbxSh.Text; }
            set
            {
                newColor = (Color)ColorConverter.ConvertFromString(value);
            }
        }
        /// <summary>
        /// Setting this also resets the working color and all three preview borders, but it does
        /// not raise SelectedColorChanged. Committing callers raise that event themselves.
        /// </summary>
        public Color SelectedColor
        {
            get { return selcol; }
            set
            {
                selcol = value;
                newColor = value;
                borNColor.Background = new SolidColorBrush(value);
                borCColor.Background = new SolidColorBrush(value);
                borDColor.Background = new SolidColorBrush(value);

            }
        }

        #endregion
        #region Methods
        public ColorPicker()
        {
            InitializeComponent();
            // All four RGBA boxes share these handlers, which keep the popup open while a value is
            // being changed and let it close again afterwards.
            nudA.StopChanging += NudA_StopChanging;
            nudR.StopChanging += NudA_StopChanging;
            nudG.StopChanging += NudA_StopChanging;
            nudB.StopChanging += NudA_StopChanging;
            nudA.StartChanging += NudA_StartChanging;
            nudR.StartChanging += NudA_StartChanging;
            nudG.StartChanging += NudA_StartChanging;
            nudB.StartChanging += NudA_StartChanging;
            // Starts as opaque black. At this point loaded is still false, so no change handler
            // reacts.
            SelectedColor = Color.FromArgb(255, 0, 0, 0);
        }
        private void NudA_StopChanging(object sender, RoutedEventArgs e)
        {
            popCPallete.StaysOpen = false;
        }
        private void NudA_StartChanging(object sender, RoutedEventArgs e)
        {
            popCPallete.StaysOpen = true;
        }

        /// <summary>
        /// Rebuilds the working color from the four boxes and moves the palette marker to match. It
        /// is skipped during updates made by code or before load.
        /// </summary>
        private void nudR_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            if (!changing && loaded)
            {
                newColor = Color.FromArgb((byte)nudA.Number,
                    (byte)nudR.Number, (byte)nudG.Number, (byte)nudB.Number);
                borNColor.Background = new SolidColorBrush(newColor);
                GetPositionByColor(newColor, (int)imgPalette.ActualWidth, (int)imgPalette.ActualHeight);
            }
        }
        private void UpdateText()
        {
            // The bytes go in A, R, G, B order, so the same text with a '#' prefix is read back by
            // ColorConverter as #AARRGGBB.
            byte[] byteArray = { newColor.A, newColor.R, newColor.G, newColor.B };
            tbxSh.Text = Utils.ByteArrayToHexadecimal(byteArray);
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            popCPallete.IsOpen = false;
        }
        /// <summary>
        /// Commits the working color and raises the event but leaves the popup open. Apply relies
        /// on this, while Ok and Enter close the popup afterwards.
        /// </summary>
        public void SelectColor()
        {
            SelectedColor = newColor;
            borCColor.Background = new SolidColorBrush(SelectedColor);
            borDColor.Background = new SolidColorBrush(SelectedColor);
            SelectedColorChanged?.Invoke(this, null);
        }
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            SelectColor();
            popCPallete.IsOpen = false;
        }
        private void BtnApply_Click(object sender, RoutedEventArgs e)
        {
            SelectColor();
        }
        /// <summary>
        /// p is relative to imgPalette. The crosshair's vertical and horizontal lines move to p,
        /// and griTargetColor is centred on it.
        /// </summary>
        private void SelectColorByMouse(Point p)
        {
            newColor = CalculateColor((int)p.X, (int)p.Y, (int)imgPalette.ActualWidth, (int)imgPalette.ActualHeight);
            griTargetColor.Margin = new Thickness(p.X - griTargetColor.ActualWidth * 0.5, p.Y - griTargetColor.ActualHeight * 0.5, 0, 0);
            borTargetVer.Margin = new Thickness(0, p.Y, 0, 0);
            borTargetHor.Margin = new Thickness(p.X, 0, 0, 0);
        }
        private void tbxSh_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!changing && loaded)
            {
                
                // Only even lengths above two are parsed, for example "FF0000" or "80FF0000".
                // Input still being typed, such as "FF00F", is left alone until it has an even
                // length.
                if(tbxSh.Text.Length % 2 ==0 && tbxSh.Text.Length > 2)
                {
                    try
                    {
                        newColor = (Color)ColorConverter.ConvertFromString("#" + tbxSh.Text);
                        borNColor.Background = new SolidColorBrush(newColor);
                        nudR.Number = newColor.R;
                        nudG.Number = newColor.G;
                        nudB.Number = newColor.B;
                        nudA.Number = newColor.A;
                    }
                    catch
                    {
                        newColor = newColor;
                    }

                    // Runs even when parsing failed, so the marker follows whatever working color
                    // is kept.
                    GetPositionByColor(newColor, (int)imgPalette.ActualWidth, (int)imgPalette.ActualHeight);
                }
            }
        }
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Editing starts from the committed color, which is also saved for Reset.
            newColor = SelectedColor;
            FirstColor = newColor;
            popCPallete.IsOpen = true;
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            loaded = true;
            newColor = SelectedColor;
            borNColor.Background = new SolidColorBrush(SelectedColor);
            borCColor.Background = new SolidColorBrush(SelectedColor);
            borDColor.Background = new SolidColorBrush(SelectedColor);

            // Hooks the main window's keys so Enter and Escape work while the popup has focus
            // inside that window.
            if (App.MainWin != null) App.MainWin.KeyDown += MainWindow_KeyDown;
        }
        private void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits and closes. Escape closes without committing. Both act only while the
            // popup is open.
            if (popCPallete.IsOpen)
            {
                if (e.Key == Key.Return)
                {
                    SelectColor();
                    popCPallete.IsOpen = false;
                }
                else if (e.Key == Key.Escape)
                {
                    popCPallete.IsOpen = false;
                }
            }
        }
        private void imgPalette_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                SelectColorByMouse(e.GetPosition(imgPalette));
        }
        private void imgPalette_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectColorByMouse(e.GetPosition(imgPalette));
        }
        private void popCPallete_Closed(object sender, EventArgs e)
        {
            btnColorSelect.IsChecked = false;
        }
        
        private void btnColorSelect_Checked(object sender, RoutedEventArgs e)
        {
            // While the eyedropper toggle is on, the popup is kept open and the main window
            // receives the callback. Unchecking the toggle removes both.
            popCPallete.StaysOpen = true;
            App.MainWin.ColorPickerCallBack = SelectColorFromScene;
        }
        private void SelectColorByMouse()
        {
            // Samples the screen pixel under the cursor through Utils and moves the palette marker
            // to that color.
            var mousePos = Utils.GetMousePos();
            newColor = Utils.GetPixelColor(new System.Drawing.Point((int)mousePos.X, (int)mousePos.Y));
            GetPositionByColor(newColor, (int)imgPalette.ActualWidth, (int)imgPalette.ActualHeight);
        }
        public void SelectColorFromScene(bool res)
        {
            // true means a pick was made. false closes the popup.
            if (res)
                SelectColorByMouse();
            else
                popCPallete.IsOpen = false;
        }
        private void btnColorSelect_Unchecked(object sender, RoutedEventArgs e)
        {
            popCPallete.StaysOpen = false;
            App.MainWin.ColorPickerCallBack = null;
        }
        private void MitCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Copies the committed selcol, not the working color.
                byte[] byteArray = { selcol.A, selcol.R, selcol.G, selcol.B };
                Clipboard.SetText("#" + Utils.ByteArrayToHexadecimal(byteArray));
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, true);
            }            
        }
        private void MitPaste_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any text ColorConverter understands, such as "#FF00FF00" or a color name, is
                // committed and announced. An empty clipboard or unparsable text is ignored.
                var text = Clipboard.GetText();
                SelectedColor = (Color)ColorConverter.ConvertFromString(text);
                SelectedColorChanged?.Invoke(this, null);
            }
            catch { }
        }
        private void MitClear_Click(object sender, RoutedEventArgs e)
        {
            SelectedColor = Colors.White;
            SelectedColorChanged?.Invoke(this, null);
        }

        private void MitBlack_Click(object sender, RoutedEventArgs e)
        {
            SelectedColor = Colors.Black;
            SelectedColorChanged?.Invoke(this, null);
        }

        private void MitTransparent_Click(object sender, RoutedEventArgs e)
        {
            SelectedColor = Colors.Transparent;
            SelectedColorChanged?.Invoke(this, null);
        }
        /// <summary>
        /// With the bar height at 200 and p.Y at 50, valueKoef is 0.25. If saturation is nonzero, S
        /// becomes 0.5 and V becomes 1. At p.Y 150, valueKoef is 0.75, so S becomes 1 and V becomes
        /// 0.5. This mirrors the white-color-black bar.
        /// </summary>
        private void ChangeGradientColor(Point p)
        {
            linGrad.Y1 = p.Y;
            linGrad.Y2 = p.Y;

            var valueKoef = (float)(p.Y / borGrad.ActualHeight);
            // Keeps both bars fixed while ConvertHSVToRGB writes newColor during the drag.
            changedgrad = false;
            changedgradtr = false;
            if(nudS.Number != 0)
            {
                var saturation = valueKoef > 0.5f ? 1 : valueKoef * 2;
                // Keeps S above zero so later moves stay in this branch. With S at 0 the next drag
                // would take the grey-only branch.
                if (saturation == 0) saturation = 0.01f;
                nudS.Number = saturation;
                nudV.Number = valueKoef < 0.5f? 1: 1-(valueKoef - 0.5f) * 2;
            }
            else
            {                
                // A grey color has no hue, so the bar only changes its value, from 1 at the top to
                // 0 at the bottom.
                nudV.Number = 1 - valueKoef;                
            }           
            ConvertHSVToRGB();
            changedgradtr = true;
            changedgrad = true;
        }
        private void ChangeTransparentGradientColor(Point p)
        {
            linGradTra.Y1 = p.Y;
            linGradTra.Y2 = p.Y;

            var valueKoef = p.Y / borGradTra.ActualHeight;
            // A point halfway down gives 0.5 * 255 = 127.5, which the cast truncates to 127.
            var alpha = (byte)(valueKoef * 255);
            var newcol = new Color() { A = alpha, R = newColor.R, G = newColor.G, B = newColor.B };
            changedgrad = false;
            changedgradtr = false;
            newColor = newcol;
            GetPositionByColor(newColor, (int)imgPalette.ActualWidth, (int)imgPalette.ActualHeight);
            changedgradtr = true;
            changedgrad = true;
        }
        private void BorGrad_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                ChangeGradientColor(e.GetPosition(borGrad));
        }
        private void BorGradTra_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                ChangeTransparentGradientColor(e.GetPosition(borGradTra));
        }
        private void BorGradTra_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ChangeTransparentGradientColor(e.GetPosition(borGradTra));
        }

        private void BorGrad_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ChangeGradientColor(e.GetPosition(borGrad));
        }
        private void UserControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Opacity = IsEnabled ? 1 : 0.5;
        }
        /// <summary>
        /// x is scaled to 0..1536, which is six hue sectors of 256 each: red to yellow, to green,
        /// to cyan, to blue, to magenta, and back to red. y is scaled to 0..256 and turned into a
        /// darkening factor p from 1 at the top toward 0 at the bottom. For example, with a 300x200
        /// palette, the point (75, 100) gives x 384 (sector two, offset 128) and y 128, so p is
        /// about 0.498. That yields r = 63, g = 127 and b = 0.
        /// </summary>
        private Color CalculateColor(int x, int y, int width, int height)
        {
            int r = 0;
            int g = 0;
            int b = 0;

            x = x * 1536 / width;
            y = y * 256 / height;
            var p = (255f - y) / 255;

            // Boundary values such as 256 match the first range whose test passes, so the earlier
            // sector wins.
            if (x >= 0 && x <= 256)
            {
                r = (int)(255f * p);
                g = (int)(x * p);
                b = 0;
            }
            else if (x >= 256 && x <= 512)
            {
                x -= 256;
                r = (int)((255f - x) * p);
                g = (int)(255f * p);
                b = 0;
            }
            else if (x >= 512 && x <= 768)
            {
                x -= 512;
                r = 0;
                g = (int)(255f * p);
                b = (int)(x * p);
            }
            else if (x >= 768 && x <= 1024)
            {
                x -= 768;
                r = 0;
                g = (int)((255f - x) * p);
                b = (int)(255f * p);
            }
            else if (x >= 1024 && x <= 1280)
            {
                x -= 1024;
                r = (int)(x * p);
                g = 0;
                b = (int)(255f * p);
            }
            else if (x >= 1280 && x <= 1536)
            {
                x -= 1280;
                r = (int)(255f * p);
                g = 0;
                b = (int)((255f - x) * p);
            }

            return Color.FromArgb(255, (byte)r, (byte)g, (byte)b);
        }

        /// <summary>
        /// Inverts CalculateColor for colors that have at least one zero channel. The zero channel
        /// and the larger of the other two pick the sector. Y comes from the larger channel, and X
        /// is the smaller channel divided by p. If no channel is zero, no branch runs and res stays
        /// at (0,0). The marker is moved here as well as returned.
        /// </summary>
        private Point GetPositionByColor(Color c, double width, double height)
        {
            var res = new Point(0, 0);
            if (c.B == 0)
            {
                if (c.R > c.G)
                {
                    res.Y = 255 - c.R;
                    var p = (float)((255.0 - res.Y) / 255);
                    res.X = c.G / p;
                }
                else
                {
                    res.Y = 255 - c.G;
                    var p = (float)((255.0 - res.Y) / 255);
                    res.X = 256 + (255 - c.R / p);
                }
            }
            else if (c.R == 0)
            {
                if (c.G > c.B)
                {
                    res.Y = 255 - c.G;
                    var p = (float)((255.0 - res.Y) / 255);
                    res.X = 512 + (c.B / p);
                }
                else
                {
                    res.Y = 255 - c.B;
                    var p = (float)((255.0 - res.Y) / 255);
                    res.X = 768 + (255 - c.G / p);
                }
            }
            else if (c.G == 0)
            {
                if (c.B > c.R)
                {
                    res.Y = 255 - c.B;
                    var p = (float)((255.0 - res.Y) / 255);
                    res.X = 1024 + (c.R / p);
                }
                else
                {
                    res.Y = 255 - c.R;
                    var p = (float)((255.0 - res.Y) / 255);
                    res.X = 1280 + (255 - c.B / p);
                }
            }
            // Converts from the 1536x256 palette space to the image's actual pixel size.
            res.X *= width / 1536;
            res.Y *= height / 256;

            // Black, for example: B is 0 and R is not greater than G, so Y is 255 and p is 0. Then
            // 0/0 makes X NaN, and this resets it to 0.
            if (double.IsNaN(res.X))
                res.X = 0;

            if (double.IsNaN(res.Y))
                res.Y = 0;


            griTargetColor.Margin = new Thickness(res.X - griTargetColor.ActualWidth * 0.5,
                res.Y - griTargetColor.ActualHeight * 0.5, 0, 0);
            borTargetVer.Margin = new Thickness(0, res.Y, 0, 0);
            borTargetHor.Margin = new Thickness(res.X, 0, 0, 0);

            return res;
        }
        private void PopCPallete_Opened(object sender, EventArgs e)
        {
            // Places the marker on the committed color each time the popup opens.
            GetPositionByColor(SelectedColor, (int)imgPalette.ActualWidth, (int)imgPalette.ActualHeight);
        }
        private void BtnReset_Click(object sender, RoutedEventArgs e)
        {
            // Restores the color saved when the popup opened, commits it and announces it.
            newColor = FirstColor;
            SelectedColor = newColor;
            borCColor.Background = new SolidColorBrush(SelectedColor);
            borDColor.Background = new SolidColorBrush(SelectedColor);
            SelectedColorChanged?.Invoke(this, null);
        }

        #endregion

        private void NudH_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            ConvertHSVToRGB();
        }

        private void NudS_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            ConvertHSVToRGB();
        }

        private void NudV_SelectedNumberChanged(object sender, RoutedEventArgs e)
        {
            ConvertHSVToRGB();
        }

        /// <summary>
        /// This is the standard six-sector HSV conversion. For example, h=120, s=1, v=1 gives i=2
        /// and f=0, so p=0 and t=0, which produces pure green. Alpha is taken from nudA. It returns
        /// early during updates made by code or before load.
        /// </summary>
        private void ConvertHSVToRGB()
        {
            if (changing || !loaded) return;
            var h = (float)nudH.Number;
            var s = (float)nudS.Number;
            var vv = (float)nudV.Number;
            
            // Hue wraps at 360, and saturation and value are clamped to 0..1 before the
            // conversion.
            h %= 360f;
            s = Math.Max(0, Math.Min(1, s));
            vv = Math.Max(0, Math.Min(1, vv));

            var i = (int)(h / 60f) % 6;
            var f = h / 60f - i;
            var p = vv * (1 - s);
            var q = vv * (1 - f * s);
            var t = vv * (1 - (1 - f) * s);

            float r = 0,g = 0,b = 0;

            if (i == 0)
            {
                r = vv;
                g = t;
                b = p;
            }
            else if (i == 1)
            {
                r = q;
                g = vv;
                b = p;
            }
            else if (i == 2)
            {
                r = p;
                g = vv;
                b = t;
            }
            else if (i == 3)
            {
                r = p;
                g = q;
                b = vv;
            }
            else if (i == 4)
            {
                r = t;
                g = p;
                b = vv;
            }
            else if (i == 5)
            {
                r = vv;
                g = p;
                b = q;
            }
            // Stops the newColor setter's ConvertRGBToHSV call from overwriting the HSV fields
            // that are being read here.
            changehsv = true;
            newColor = Color.FromArgb((byte)nudA.Number, (byte)(r * 255), (byte)(g * 255), (byte)(b * 255));
            borNColor.Background = new SolidColorBrush(newColor);
            UpdateText();
            GetPositionByColor(newColor, (int)imgPalette.ActualWidth, (int)imgPalette.ActualHeight);
            changehsv = false;
        }

        private void ConvertRGBToHSV()
        {
            if (changehsv) return;
            // Reads the RGB fields and not nc. For r=1, g=0.5 and b=0, max is 1 and delta is 1,
            // which gives hue 30, saturation 1 and value 1.
            float r = (float)(nudR.Number / 255);
            float g = (float)(nudG.Number / 255);
            float b = (float)(nudB.Number / 255);

            float max = Math.Max(Math.Max(r, g), b);
            float min = Math.Min(Math.Min(r, g), b);
            float delta = max - min;

            float hue = 0;
            float saturation = max == 0 ? 0 : delta / max;
            float value = max;

            if (delta == 0)
                hue = 0;
            else if (max == r)
                hue = (60 * ((g - b) / delta) + 360) % 360;
            else if (max == g)
                hue = (60 * ((b - r) / delta) + 120) % 360;
            else if (max == b)
                hue = (60 * ((r - g) / delta) + 240) % 360;
            // Writing the HSV fields raises their change events, and this flag makes
            // ConvertHSVToRGB ignore them.
            changing = true;
            nudH.Number = hue;
            nudS.Number = saturation;
            nudV.Number = value;
            changing = false;
        }
    }
}
