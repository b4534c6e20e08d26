// Stand-in for Android.Util.DisplayMetrics, TypedValue and ComplexUnitType (Mono.Android): a fixed 1080x1920 screen at density 3; TypedValue holds a resolved attribute.
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 3f;
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1
    }

    public class TypedValue : Java.Lang.Object
    {
        // The resource an attribute resolved to (0: none).
        public int ResourceId { get; set; }

        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip:
                    return value * metrics.Density;
                default:
                    return value;
            }
        }
    }
}
