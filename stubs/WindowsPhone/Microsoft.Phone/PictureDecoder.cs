// Stands in for the phone platform type Microsoft.Phone.PictureDecoder: the size from the header, scaled to fit the given maximum.
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace Microsoft.Phone
{
    public static class PictureDecoder
    {
        public static WriteableBitmap DecodeJpeg(Stream source, int maxPixelWidth, int maxPixelHeight)
        {
            var image = new BitmapImage();
            image.SetSource(source);
            double scale = Math.Min(1.0, Math.Min((double)maxPixelWidth / Math.Max(1, image.PixelWidth), (double)maxPixelHeight / Math.Max(1, image.PixelHeight)));
            return new WriteableBitmap((int)(image.PixelWidth * scale), (int)(image.PixelHeight * scale), image.Bytes);
        }
    }
}
