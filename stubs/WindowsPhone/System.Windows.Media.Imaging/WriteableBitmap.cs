// Stands in for the phone platform types System.Windows.Media.Imaging.WriteableBitmap and Extensions: nothing is drawn; SaveJpeg writes the kept picture bytes, else a plain grey JPEG of the asked size, with the texts Render saw as its JPEG comment.
using System.Collections.Generic;
using System.IO;
using System.Linq;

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

        /// <summary>The texts shown in the rendered elements, in tree order.</summary>
        internal readonly List<string> Texts = new List<string>();

        public void Render(UIElement element, Transform transform)
        {
            var text = element as System.Windows.Controls.TextBlock;
            if (text != null && !string.IsNullOrEmpty(text.Text)) Texts.Add(text.Text);
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
                Render(VisualTreeHelper.GetChild(element, i) as UIElement, transform);
        }

        public void Invalidate()
        {
        }
    }

    public static class Extensions
    {
        /// <summary>
        /// This stub ignores quality and writes kept bytes at their own size whatever targetWidth
        /// and targetHeight say, whereas on the phone the pixels are encoded at the target size and
        /// the given quality.
        /// </summary>
        public static void SaveJpeg(this WriteableBitmap bitmap, Stream targetStream, int targetWidth, int targetHeight, int orientation, int quality)
        {
            byte[] bytes = bitmap.Bytes ?? GreyJpeg(targetWidth, targetHeight);
            if (bitmap.Texts.Count > 0 && bytes.Length > 2 && bytes[0] == 0xFF && bytes[1] == 0xD8)
            {
                byte[] text = System.Text.Encoding.UTF8.GetBytes(string.Join("\n", bitmap.Texts));
                int n = Math.Min(text.Length, 65533);
                var withComment = new List<byte> { 0xFF, 0xD8, 0xFF, 0xFE, (byte)((n + 2) >> 8), (byte)(n + 2) };
                withComment.AddRange(text.Take(n));
                withComment.AddRange(bytes.Skip(2));
                bytes = withComment.ToArray();
            }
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
