// Stands in for the phone platform types System.Windows.Media.Imaging.WriteableBitmap and Extensions: nothing is rendered; SaveJpeg writes the kept picture bytes, else a plain grey JPEG of the asked size.
using System.Collections.Generic;
using System.IO;

namespace System.Windows.Media.Imaging
{
    public sealed class WriteableBitmap : BitmapSource
    {
        public WriteableBitmap(BitmapSource source)
        {
            PixelWidth = source.PixelWidth;
            PixelHeight = source.PixelHeight;
            Bytes = source.Bytes;
        }

        public WriteableBitmap(int pixelWidth, int pixelHeight)
        {
            PixelWidth = pixelWidth;
            PixelHeight = pixelHeight;
        }

        internal WriteableBitmap(int pixelWidth, int pixelHeight, byte[] bytes) : this(pixelWidth, pixelHeight)
        {
            Bytes = bytes;
        }

        public void Render(UIElement element, Transform transform)
        {
        }

        public void Invalidate()
        {
        }
    }

    public static class Extensions
    {
        public static void SaveJpeg(this WriteableBitmap bitmap, Stream targetStream, int targetWidth, int targetHeight, int orientation, int quality)
        {
            byte[] bytes = bitmap.Bytes ?? GreyJpeg(targetWidth, targetHeight);
            targetStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>A baseline greyscale JPEG whose every 8x8 block is flat mid-grey (one-symbol Huffman tables: 2 bits a block).</summary>
        private static byte[] GreyJpeg(int width, int height)
        {
            var b = new List<byte> { 0xFF, 0xD8, 0xFF, 0xDB, 0x00, 0x43, 0x00 };
            for (int i = 0; i < 64; i++) b.Add(1);
            b.AddRange(new byte[] { 0xFF, 0xC0, 0x00, 0x0B, 0x08, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 0x01, 0x01, 0x11, 0x00 });
            foreach (byte tableClass in new byte[] { 0x00, 0x10 })
            {
                b.AddRange(new byte[] { 0xFF, 0xC4, 0x00, 0x14, tableClass, 0x01 });
                b.AddRange(new byte[15]);
                b.Add(0x00);
            }
            b.AddRange(new byte[] { 0xFF, 0xDA, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3F, 0x00 });
            long bits = 2L * ((width + 7) / 8) * ((height + 7) / 8);
            b.AddRange(new byte[bits / 8]);
            if (bits % 8 != 0) b.Add((byte)(0xFF >> (int)(bits % 8)));
            b.AddRange(new byte[] { 0xFF, 0xD9 });
            return b.ToArray();
        }
    }
}
