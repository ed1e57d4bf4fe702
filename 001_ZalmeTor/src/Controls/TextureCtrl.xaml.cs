/*
 * Edits a Texture asset that is either an image loaded from a file (type 0) or a two-color
 * gradient (type 1). When the control loads, it copies the model's values into the controls while
 * the shared IsEditing flag is set, then draws a preview. After that, each control change runs
 * Update, which writes the controls back into texture.texture, notifies the asset and the main
 * window, and redraws the preview and its size, dimension and format details. Picking or reloading
 * a file goes through Load, which checks the image size before storing the path and renaming the
 * asset. Clicking the preview opens the image in a floating viewer window.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using ZalmeTor.Source;
using ZalmeTor.Model;
using ZalmeTor.UserControls;

namespace ZalmeTor.Controls {
    /// <summary>
    /// Lógica de interacción para TextureCtrl.xaml
    /// </summary>
    public partial class TextureCtrl : UserControl {
        private MainWindow wnd;
        Texture texture;
        ImageBox ImageBoxViewer;
        Windows.FloatingWin ImageWindow;

        /// <summary>
        /// Static, so one flag is shared by every TextureCtrl. While it is true, Update and the
        /// type handler do nothing, which keeps control events raised during UserControl_Loaded
        /// from writing half-filled values back into the texture.
        /// </summary>
        static bool IsEditing = false;

        private void BtnPagingPrev_Click(object sender, RoutedEventArgs e) {
            App.MainWin.PreviousPropertiesPaging();
        }

        private void BtnPagingNext_Click(object sender, RoutedEventArgs e) {
            App.MainWin.NextPropertiesPaging();
        }

        public TextureCtrl(MainWindow mw, Texture obj) {
            wnd = mw;
            texture = obj;
            InitializeComponent();

            //Floating Window
            if (ImageWindow == null) {
                // Each control builds its own viewer window, owned by the main window, kept off
                // the taskbar and centered on screen; Border_MouseLeftButtonUp later fills it and
                // shows it.
                ImageWindow = new Windows.FloatingWin();
                ImageBoxViewer = new ImageBox();
                ImageWindow.Content = ImageBoxViewer;
                ImageWindow.PanelIndex = -1;
                ImageWindow.Title = "Image Viewer";
                ImageWindow.Owner = App.MainWin;
                ImageWindow.ShowInTaskbar = false;
                ImageWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

        }

        /// <summary>
        /// Index 0 shows the image settings and index 1 the gradient settings; any other index
        /// leaves both panels as they are.
        /// </summary>
        void ChangeType(int selectedtype) {
            if (selectedtype == 0) {
                expImage.Visibility = Visibility.Visible;
                expGradient.Visibility = Visibility.Collapsed;
            } else if (selectedtype == 1) {
                expImage.Visibility = Visibility.Collapsed;
                expGradient.Visibility = Visibility.Visible;
            }

        }

        private void cbxType_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Skipped before load and while fields are being filled. Otherwise it switches panels,
            // stores the new type, rebuilds the image from texture data and redraws the preview.
            if (this.IsLoaded && !IsEditing) {
                ChangeType(cbxType.SelectedIndex);
                Update();
                texture.LoadImageFromTexture();
                UpdateImage();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            if (texture != null) {
                IsEditing = true;
                tbxName.Text = texture.Name;
                chxALoad.IsChecked = texture.texture.autoload;
                cbxType.SelectedIndex = texture.Type;
                ChangeType(texture.Type);
                if (texture.Type == 0) {
                    tbxAddress.Text = texture.FullPath;
                    cbxFilter.SelectedIndex = texture.texture.filter;
                    // The flag combo boxes map to stored codes: flag1 is the index plus one, and
                    // flag2 is four times the index plus four. A stored flag2 of 8 therefore
                    // selects index 1 (8 / 4 - 1).
                    cbxFlag1.SelectedIndex = texture.texture.flag1 - 1;
                    cbxFlag2.SelectedIndex = texture.texture.flag2 / 4 - 1;
                } else {
                    nudEnd.Number = texture.texture.end;
                    nudStart.Number = texture.texture.start;
                    cpkLast.SelectedColor = Utils.GetColorByUInt(texture.texture.color2);
                    cpkFirst.SelectedColor = Utils.GetColorByUInt(texture.texture.color1);
                }

                if (texture.Lock) {
                    tbxName.IsEnabled = false;
                    chxALoad.IsEnabled = false;
                    expType.IsEnabled = false;
                    expImage.IsEnabled = false;
                    expGradient.IsEnabled = false;
                }

                // An image texture with no address and no bitmap in memory has nothing to show, so
                // the file picker opens at once. IsEditing is cleared first so that the Update
                // reached through Load can run.
                if (string.IsNullOrEmpty(texture.Address) && texture.Type == 0 && !(texture.Image is WriteableBitmap)) {
                    IsEditing = false;
                    SelectImage();
                }

                UpdateImage();
                IsEditing = false;

            }
        }


        void RefreshDetails() {
            // Refreshes the managed copy from the wrapped object before width, height, size and
            // format are read.
            texture.UpdateClassFromWRP();
            tbkWidth.Text = "Width : " + texture.texture.width;
            tbkHeight.Text = "Height : " + texture.texture.height;
            // Size is shown in kilobytes, with no decimals when the value is whole and two
            // otherwise: 2048 bytes gives 2 KB, and 1536 bytes gives 1.50 KB.
            var kb = texture.texture.size / 1024f;
            tbkSize.Text = string.Format("Size : {0} KB", kb % 1 == 0 ? kb.ToString("N0") : kb.ToString("N2"));

            // Only three format codes have a label; any other code leaves the previous format text
            // in place.
            switch (texture.texture.format) {
                case 6407:
                    tbkFormat.Text = "Format : R8G8B8";
                    break;
                case 6408:
                    tbkFormat.Text = "Format : R8G8B8A8";
                    break;
                case 6409:
                    tbkFormat.Text = "Format : Gray8";
                    break;
            }

        }

        void UpdateImage() {
            RefreshDetails();
            if (texture.Type == 0) {
                imgTexture.Stretch = System.Windows.Media.Stretch.Uniform;

                // Without a file path, a texture that has data is shown as a WriteableBitmap built
                // from that data, reusing one already held. An empty texture shows the placeholder
                // document image.
                if (string.IsNullOrEmpty(texture.FullPath)) {
                    if (texture.texture.size > 0) {
                        if (!(texture.Image is WriteableBitmap))
                            texture.LoadImageFromTexture();
                        imgTexture.Source = texture.Image;
                    } else
                        imgTexture.Source = new BitmapImage(new Uri(@"..\Image\TextureDoc.png", UriKind.Relative));
                } else
                    imgTexture.Source = texture.Image;
            } else {
                // Fill stretches the gradient across the whole preview area instead of keeping the
                // aspect ratio.
                imgTexture.Stretch = System.Windows.Media.Stretch.Fill;

                if (texture.Image == null)
                    imgTexture.Source = new BitmapImage(new Uri(@"..\Image\GradientDoc.png", UriKind.Relative));
                else
                    imgTexture.Source = texture.Image;
            }

        }

        void Update() {
            if (!IsEditing && this.IsLoaded) {
                // Type and autoload are always written, but only the fields of the chosen type are
                // updated; the other type's values stay as they were in the texture.
                texture.Type = cbxType.SelectedIndex;
                texture.texture.autoload = chxALoad.IsChecked == true;

                if (cbxType.SelectedIndex == 0) {

                    texture.texture.gradient = false;

                    texture.texture.filter = cbxFilter.SelectedIndex;
                    texture.texture.flag1 = cbxFlag1.SelectedIndex + 1;
                    // The inverse of the mapping in UserControl_Loaded: combo index 1 stores flag1
                    // as 2 and flag2 as 8.
                    texture.texture.flag2 = cbxFlag2.SelectedIndex * 4 + 4;

                    texture.FullPath = tbxAddress.Text;

                } else {
                    texture.texture.gradient = true;
                    texture.texture.end = (int)nudEnd.Number;
                    texture.texture.start = (int)nudStart.Number;
                    texture.texture.color2 = Utils.GetUIntByColor(cpkLast.SelectedColor);
                    texture.texture.color1 = Utils.GetUIntByColor(cpkFirst.SelectedColor);
                }
                // The asset is refreshed and the main window notified before the preview is
                // redrawn from the new values.
                texture.Update();
                wnd.Update(texture, true);

                UpdateImage();
            }


        }

        private void btnBrows_Click(object sender, RoutedEventArgs e) {
            SelectImage();

        }

        void SelectImage() {
            try {
                // A locked or missing texture opens no dialog. Errors from the dialog or the load
                // are passed to ErrorHandler.
                if (texture != null && !texture.Lock) {
                    var ofd = new System.Windows.Forms.OpenFileDialog();
                    ofd.CheckFileExists = true;
                    ofd.InitialDirectory = Settings.OpenTextureDirectory;
                    ofd.Filter = "All Image Files|*.BMP;*.bmp;*.JPG;*.JPEG*.jpg;*.jpeg;*.PNG;*.png;*.TGA;*.tga;" +
                            "|PNG|*.PNG;*.png" +
                            "|JPEG|*.JPG;*.JPEG*.jpg;*.jpeg" +
                            "|Bitmap(.BMP,.bmp)|*.BMP;*.bmp" +
                            "|TGA|*.TGA;*.tga";
                    if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                        Load(ofd.FileName);
                    }
                }
            } catch (Exception ex) {
                ErrorHandler.Handle(ex, true);
            }
        }

        void Load(string FileName) {
            if (!File.Exists(FileName))
                NotifyCenter.ShowMainMessage("Msg_FileNotFound", ZalmeTor.Source.MessageType.Error, Source.DisplayTime.Long);
            int w = 0, h = 0;
            // GetImageSize reports success and fills w and h. Images up to 8192 wide and 4096 high
            // are accepted, so 8192 x 4096 passes, while a height of 4097 shows the size-limit
            // message.
            if (Utils.GetImageSize(FileName, ref w, ref h)) {
                if (w <= 8192 && h <= 4096) {
                    tbxAddress.Text = FileName;
                    // Names the texture after the file plus its one-based index: wood.png at index
                    // 2 becomes wood_TX3.
                    tbxName.Text = System.IO.Path.GetFileNameWithoutExtension(tbxAddress.Text) + "_TX" + (texture.Index + 1);
                    // Remembers the folder so the next file dialog opens there.
                    Settings.OpenTextureDirectory = Path.GetDirectoryName(FileName);
                    ReferenceChecker.RenameAsset(texture, tbxName.Text);
                    Update();
                } else
                    NotifyCenter.ShowMainMessage("Msg_ImageSizeLimit", ZalmeTor.Source.MessageType.Error, Source.DisplayTime.Long);

            } else
                NotifyCenter.ShowMainMessage("Msg_ProblemToLoadImage", ZalmeTor.Source.MessageType.Error, Source.DisplayTime.Long);

        }

        private void TbxName_NameChanged(object sender, TextChangedEventArgs e) {
            ReferenceChecker.RenameAsset(texture, tbxName.Text);
        }

        private void CbxFilter_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            Update();
        }

        private void CpkFirst_SelectedColorChanged(object sender, RoutedEventArgs e) {
            Update();
        }

        private void NudStart_SelectedNumberChanged(object sender, RoutedEventArgs e) {
            Update();
        }

        private void ChxALoad_Click(object sender, RoutedEventArgs e) {
            Update();
        }

        #region FloatingWindow Handle
        //Floating Window

        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            // An image in memory is shown in the viewer window; otherwise, a set file path is
            // handed to Process.Start to open it outside the editor.
            if (texture != null)
                if (texture.Image != null) {
                    try {
                        ImageBoxViewer.Image = texture.Image;
                        ImageWindow.Show();
                    }
                    catch (Exception ex) { ZalmeTor.Source.ErrorHandler.Handle(ex, true); }
                }
                else {
                    try {
                        if (!string.IsNullOrEmpty(texture.FullPath))
                            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(texture.FullPath));
                    }
                    catch (Exception ex) { ZalmeTor.Source.ErrorHandler.Handle(ex, true); }
                }
        }

        #endregion

        private void BtnReload_Click(object sender, RoutedEventArgs e) {

            // Image textures re-read the file named in the address box through Load, with its
            // checks. Gradients rebuild their image from the stored texture data.
            if (texture.Type == 0)
                Load(tbxAddress.Text);
            else
                texture.LoadImageFromTexture();
            UpdateImage();
        }

        private void BtnResetAllProps_Click(object sender, RoutedEventArgs e) {

        }
    }
}
