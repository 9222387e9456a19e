// Stands in for the phone platform types System.Windows.Media.Imaging.BitmapSource and BitmapImage: the size comes from the PNG/JPEG header, the bytes are kept.
using System.IO;

namespace System.Windows.Media.Imaging
{
    /// <summary>
    /// Keeps the raw bytes without decoding them and reads only the pixel size from a PNG or JPEG
    /// header. Any other format leaves both sizes at 0.
    /// </summary>
    public abstract class BitmapSource : ImageSource
    {
        public int PixelWidth { get; internal set; }
        public int PixelHeight { get; internal set; }
        internal byte[] Bytes { get; set; }

        public void SetSource(Stream streamSource)
        {
            var copy = new MemoryStream();
            streamSource.CopyTo(copy);
            Bytes = copy.ToArray();
            int w, h;
            ReadSize(Bytes, out w, out h);
            PixelWidth = w;
            PixelHeight = h;
        }

        /// <summary>Width and height from a PNG IHDR or a JPEG SOFn segment; 0 when neither.</summary>
        internal static void ReadSize(byte[] b, out int width, out int height)
        {
            width = height = 0;
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                return;
            }
            if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8) return;
            int i = 2;
            while (i + 9 < b.Length && b[i] == 0xFF)
            {
                byte marker = b[i + 1];
                int length = (b[i + 2] << 8) | b[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = (b[i + 5] << 8) | b[i + 6];
                    width = (b[i + 7] << 8) | b[i + 8];
                    return;
                }
                i += 2 + length;
            }
        }
    }

    public sealed class BitmapImage : BitmapSource
    {
        public BitmapImage() { }
        /// <summary>
        /// Only stores the URI and loads nothing from it, so PixelWidth and PixelHeight stay 0
        /// unless SetSource is called.
        /// </summary>
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; set; }
    }
}
