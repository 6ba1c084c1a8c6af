using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Lansato.Launcher.UI.Services
{
    /// <summary>
    /// Reads the pixels of a bitmap, converted to 32-bit BGRA.
    /// </summary>
    public class BitmapAdapter
    {
        private readonly byte[] _pixels;
        private readonly int _width;

        public BitmapAdapter(BitmapSource source)
        {
            var bitmap = new FormatConvertedBitmap(source, PixelFormats.Bgra32, null, 0);
            _width = bitmap.PixelWidth;
            Height = bitmap.PixelHeight;
            _pixels = new byte[_width * Height * 4];
            bitmap.CopyPixels(_pixels, _width * 4, 0);
        }

        public int Height { get; }

        /// <summary>
        /// The pixels of rows fromRow (inclusive) to toRow (exclusive), both clamped to the bitmap.
        /// </summary>
        public IEnumerable<Pixel> Rect(int fromRow, int toRow)
        {
            for (var i = Math.Max(0, fromRow) * _width * 4; i < Math.Min(Height, toRow) * _width * 4; i += 4)
            {
                yield return new Pixel(Color.FromArgb(_pixels[i + 3], _pixels[i + 2], _pixels[i + 1], _pixels[i]));
            }
        }
    }

    public class Pixel
    {
        public Pixel(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public static class ColorExtensions
    {
        /// <summary>
        /// Perceived brightness, 0 (black) to 255 (white).
        /// </summary>
        public static double GetLuminance(this Color color)
        {
            return 0.299 * color.R + 0.587 * color.G + 0.114 * color.B;
        }
    }
}
