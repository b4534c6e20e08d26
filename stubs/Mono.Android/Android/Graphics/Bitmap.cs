// Stand-in for Android.Graphics.Bitmap (Mono.Android): keeps its size and the encoded bytes it was decoded from.
using System;
using System.IO;
using System.IO.Compression;

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        public enum CompressFormat
        {
            Jpeg,
            Png
        }

        // The encoded picture this bitmap came from (null when it was made blank).
        internal readonly byte[] Bytes;

        internal Bitmap(int width, int height, byte[] bytes)
        {
            Width = width;
            Height = height;
            Bytes = bytes;
        }

        public int Width { get; }
        public int Height { get; }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            // No pixels are cut or turned: the source bytes are kept and only a quarter turn in m
            // swaps width and height, where Android crops and transforms the pixels.
            bool turned = m != null && Math.Abs(m.Degrees % 180) == 90;
            return new Bitmap(turned ? height : width, turned ? width : height, source.Bytes);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            return new Bitmap(dstWidth, dstHeight, src.Bytes);
        }

        // Writes the kept picture; a blank bitmap is written as a white PNG of its size.
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Writes the kept bytes whatever the format and quality, so a scaled or cropped bitmap
            // still writes its source picture, where Android re-encodes the pixels.
            byte[] data = Bytes ?? BlankPng(Math.Max(1, Width), Math.Max(1, Height));
            stream.Write(data, 0, data.Length);
            return true;
        }

        static byte[] BlankPng(int width, int height)
        {
            var raw = new MemoryStream();
            var row = new byte[1 + width * 3];
            for (int i = 1; i < row.Length; i++)
            {
                row[i] = 0xFF;
            }
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                for (int y = 0; y < height; y++)
                {
                    z.Write(row, 0, row.Length);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4];
            BigEndian(len, 0, data.Length);
            s.Write(len, 0, 4);
            var body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
            {
                body[i] = (byte)type[i];
            }
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            var crc = new byte[4];
            BigEndian(crc, 0, (int)Crc32(body));
            s.Write(crc, 0, 4);
        }

        static uint Crc32(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
            }
            return c ^ 0xFFFFFFFF;
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }
    }
}
