// Stand-in for the image hosts (pictures, the resize/thumbnail proxies, section covers, avatars):
// every picture URL gets a blank grey PNG of the size the URL asks for, else a fixed small size.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;

namespace CherryServer
{
    static class Pictures
    {
        const int Fixed = 100, Largest = 2048;
        static readonly ConcurrentDictionary<long, byte[]> cache = new ConcurrentDictionary<long, byte[]>();
        static readonly Regex named = new Regex(@"_(\d+)x(\d+)\.", RegexOptions.Compiled);
        static readonly Regex picture = new Regex(@"\.(png|jpe?g|gif|bmp)(/|$)|(proxyImg|thumbImg|downloadPicture)\.php|_\d+x\d+\.", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>The URL of a picture whose size the server reads back from its name.</summary>
        public static string Url(string key, int width, int height) => "http://img.feedimages.example/" + key + "_" + width + "x" + height + ".jpg";

        public static bool IsPicture(string path) => picture.IsMatch(path);

        /// <summary>Size asked for: w/h in the query (the proxies), else a trailing "/N" width
        /// (the "/460" and "/50" suffixes), keeping the proportions a name "_WxH." gives.</summary>
        public static byte[] For(string path, Req q)
        {
            var m = named.Match(path + " " + q.Text("u"));
            int w = m.Success ? int.Parse(m.Groups[1].Value) : Fixed, h = m.Success ? int.Parse(m.Groups[2].Value) : Fixed;
            var tail = Regex.Match(path, @"\.[A-Za-z]+/(\d+)$");
            int.TryParse(q["w"], out int qw);
            int.TryParse(q["h"], out int qh);
            int nw = qw > 0 ? qw : tail.Success ? int.Parse(tail.Groups[1].Value) : w;
            int nh = qh > 0 ? qh : (int)((long)h * nw / Math.Max(w, 1));
            return Png(Math.Clamp(nw, 1, Largest), Math.Clamp(nh, 1, Largest));
        }

        static byte[] Png(int w, int h) => cache.GetOrAdd((long)w << 32 | (uint)h, _ =>
        {
            var raw = new byte[(w + 1) * h];
            for (int y = 0; y < h; y++)
                raw.AsSpan(y * (w + 1) + 1, w).Fill(0xE0);
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true))
                zs.Write(raw, 0, raw.Length);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)w);
            BigEndian(ihdr, 4, (uint)h);
            ihdr[8] = 8; // 8-bit greyscale, no interlace
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        });

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            BigEndian(b, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++)
                b[4 + i] = (byte)type[i];
            data.CopyTo(b, 8);
            BigEndian(b, 8 + data.Length, Crc(b, 4, 4 + data.Length));
            s.Write(b, 0, b.Length);
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static uint Crc(byte[] b, int at, int length)
        {
            uint c = 0xFFFFFFFF;
            for (int i = at; i < at + length; i++)
            {
                c ^= b[i];
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }
    }
}
