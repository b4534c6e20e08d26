// Stand-in for Android.Graphics.Typeface, TypefaceStyle and PaintFlags (Mono.Android): text style values views keep.
using System;

namespace Android.Graphics
{
    public class Typeface : Java.Lang.Object
    {
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1
    }

    [Flags]
    public enum PaintFlags
    {
        UnderlineText = 8
    }
}
