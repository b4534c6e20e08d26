// Stand-in for Android.Graphics.Color (Mono.Android): an ARGB colour value.
using System.Globalization;

namespace Android.Graphics
{
    /// <summary>
    /// Keeps one ARGB value; ToString writes it as #AARRGGBB.
    /// </summary>
    public struct Color
    {
        readonly uint argb;

        public Color(int argb)
        {
            this.argb = (uint)argb;
        }

        public int ToArgb()
        {
            return (int)argb;
        }

        public static Color White { get { return new Color(unchecked((int)0xFFFFFFFF)); } }
        public static Color Black { get { return new Color(unchecked((int)0xFF000000)); } }
        public static Color DarkBlue { get { return new Color(unchecked((int)0xFF00008B)); } }
        public static Color DarkGray { get { return new Color(unchecked((int)0xFFA9A9A9)); } }
        public static Color LightGray { get { return new Color(unchecked((int)0xFFD3D3D3)); } }

        // "#RRGGBB" or "#AARRGGBB", as Android parses it; anything else is refused.
        public static Color ParseColor(string colorString)
        {
            // Android also parses names such as "red", but this stub throws on them.
            if (colorString != null && colorString.StartsWith("#") && (colorString.Length == 7 || colorString.Length == 9)
                && uint.TryParse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value))
            {
                if (colorString.Length == 7)
                {
                    value |= 0xFF000000;
                }
                return new Color(unchecked((int)value));
            }
            throw new Java.Lang.RuntimeException("Unknown color");
        }

        public override string ToString()
        {
            return "#" + argb.ToString("X8");
        }
    }
}
