using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using ZalmeTor.Model;

namespace ZalmeTor.UserControls
{
    /// <summary>
    /// One tile of the asset list: the icon or preview with a caption below. The asset is kept in
    /// Tag. The list sets Background and IsSelected itself when the selection changes.
    /// </summary>
    public class AssetButton : UserControl
    {
        private readonly Image imgIcon = new Image { Width = 48, Height = 48, Margin = new Thickness(4) };
        private readonly SolidColorBrush scoBlendColor = new SolidColorBrush(Colors.Transparent);
        private readonly TextBlock tbkCaption = new TextBlock
        {
            Foreground = Brushes.White,
            TextAlignment = TextAlignment.Center,
            TextTrimming = TextTrimming.CharacterEllipsis,
            Margin = new Thickness(2, 0, 2, 2)
        };
        private bool locked = false;

        public bool IsSelected { get; set; }

        public ImageSource Image
        {
            get { return imgIcon.Source; }
            set { imgIcon.Source = value; }
        }

        public Stretch StretchImage
        {
            get { return imgIcon.Stretch; }
            set { imgIcon.Stretch = value; }
        }

        /// <summary>
        /// Tints the icon with the colour at 35% opacity (material colours); Transparent leaves it
        /// untinted.
        /// </summary>
        public Color Blend
        {
            get { return scoBlendColor.Color; }
            set { scoBlendColor.Color = value; }
        }

        public string Caption
        {
            get { return tbkCaption.Text; }
            set
            {
                tbkCaption.Text = value;
                ToolTip = value;
            }
        }

        /// <summary>
        /// A locked asset shows its caption in gray.
        /// </summary>
        public bool Lock
        {
            get { return locked; }
            set
            {
                locked = value;
                tbkCaption.Foreground = locked ? Brushes.Gray : Brushes.White;
            }
        }

        public AssetButton()
        {
            Grid icon = new Grid();
            icon.Children.Add(imgIcon);
            icon.Children.Add(new Rectangle { Fill = scoBlendColor, Opacity = 0.35, Margin = imgIcon.Margin, IsHitTestVisible = false });
            StackPanel panel = new StackPanel { Width = 76 };
            panel.Children.Add(icon);
            panel.Children.Add(tbkCaption);
            Content = panel;
            Margin = new Thickness(2);
        }

        /// <summary>
        /// Shows the current name and lock state of the asset in Tag.
        /// </summary>
        public void Refresh()
        {
            if (Tag is Asset asset)
            {
                Caption = asset.DisplayName;
                Lock = asset.Lock;
            }
        }
    }
}
