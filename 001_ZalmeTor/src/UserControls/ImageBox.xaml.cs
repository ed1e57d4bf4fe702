/*
 * Exposes the source of the inner image element as the Image property, so callers set or read the
 * picture this control shows.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;


namespace ZalmeTor.UserControls
{
    public partial class ImageBox : UserControl
    {
        public ImageBox()
        {
            InitializeComponent();
        }

        public ImageSource Image
        {
            get { return imgImage.Source; }
            set { imgImage.Source = value; }
        }
    }
}
