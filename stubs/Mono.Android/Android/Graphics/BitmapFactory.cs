// Stand-in for Android.Graphics.BitmapFactory (Mono.Android): reads a PNG/JPEG/GIF header for the size and keeps the bytes.
using System;
using System.IO;

namespace Android.Graphics
{
    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
            public string OutMimeType { get; set; }
        }

        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (!System.IO.File.Exists(pathName))
            {
                return null;
            }
            byte[] bytes = System.IO.File.ReadAllBytes(pathName);
            // Only PNG, GIF and JPEG are read; WebP or BMP, which Android decodes, give null here.
            if (!ReadSize(bytes, out int width, out int height, out string mime))
            {
                if (opts != null)
                {
                    opts.OutWidth = -1;
                    opts.OutHeight = -1;
                    opts.OutMimeType = null;
                }
                return null;
            }
            if (opts != null)
            {
                opts.OutWidth = width;
                opts.OutHeight = height;
                opts.OutMimeType = mime;
                if (opts.InJustDecodeBounds)
                {
                    return null;
                }
                // OutWidth and OutHeight keep the unsampled size, where Android reports the
                // sampled one when decoding pixels: 1000 px with sample 4 gives a 250 px bitmap
                // but OutWidth 1000.
                if (opts.InSampleSize > 1)
                {
                    width /= opts.InSampleSize;
                    height /= opts.InSampleSize;
                }
            }
            return new Bitmap(width, height, bytes);
        }

        // A drawable resource: the placeholder file in Resources/drawable if there is one, else a blank 1x1 bitmap.
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
        {
            string name = Android.StandIn.Phone.ResourceName(id);
            if (name != null)
            {
                string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "drawable");
                string stem = name.Substring(name.IndexOf('/') + 1);
                foreach (string ext in new[] { ".png", ".jpg" })
                {
                    Bitmap b = DecodeFile(System.IO.Path.Combine(dir, stem + ext), null);
                    if (b != null)
                    {
                        return b;
                    }
                }
            }
            // An unknown id or missing file gives a blank 1x1 bitmap, where Android gives null for
            // a resource it cannot decode.
            return new Bitmap(1, 1, null);
        }

        static bool ReadSize(byte[] b, out int width, out int height, out string mime)
        {
            width = height = 0;
            mime = null;
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                mime = "image/png";
                return true;
            }
            if (b.Length >= 10 && b[0] == 'G' && b[1] == 'I' && b[2] == 'F')
            {
                width = b[6] | (b[7] << 8);
                height = b[8] | (b[9] << 8);
                mime = "image/gif";
                return true;
            }
            if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < b.Length)
                {
                    if (b[i] != 0xFF)
                    {
                        i++;
                        continue;
                    }
                    byte marker = b[i + 1];
                    if (marker == 0xFF)
                    {
                        i++;
                        continue;
                    }
                    int len = (b[i + 2] << 8) | b[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = (b[i + 5] << 8) | b[i + 6];
                        width = (b[i + 7] << 8) | b[i + 8];
                        mime = "image/jpeg";
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }
    }
}
