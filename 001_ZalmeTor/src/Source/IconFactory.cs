using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ZalmeTor.Source
{
    public static class IconFactory
    {
        /// <summary>
        /// Writes an .ico file holding one 32-bit PNG image, the format Windows reads since Vista.
        /// An image larger than 256 pixels, the icon limit, is scaled down to fit first.
        /// </summary>
        public static void ConvertPNGToIcon(string pngPath, string iconPath)
        {
            BitmapSource image = BitmapFrame.Create(new Uri(Path.GetFullPath(pngPath)), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            double scale = Math.Min(1, 256.0 / Math.Max(image.PixelWidth, image.PixelHeight));
            if (scale < 1) image = new TransformedBitmap(image, new ScaleTransform(scale, scale));
            image = new FormatConvertedBitmap(image, PixelFormats.Bgra32, null, 0);

            byte[] png;
            using (MemoryStream stream = new MemoryStream())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(image));
                encoder.Save(stream);
                png = stream.ToArray();
            }

            using (BinaryWriter writer = new BinaryWriter(File.Create(iconPath)))
            {
                // ICONDIR: reserved, type 1 (icon), one image.
                writer.Write((short)0);
                writer.Write((short)1);
                writer.Write((short)1);
                // ICONDIRENTRY: a size of 256 is written as 0; no palette; 1 plane, 32 bits; the
                // image data follows the 6 + 16 header bytes.
                writer.Write((byte)(image.PixelWidth % 256));
                writer.Write((byte)(image.PixelHeight % 256));
                writer.Write((byte)0);
                writer.Write((byte)0);
                writer.Write((short)1);
                writer.Write((short)32);
                writer.Write(png.Length);
                writer.Write(22);
                writer.Write(png);
            }
        }
    }
}
