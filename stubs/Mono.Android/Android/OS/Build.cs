// Stand-in for Android.OS.Build and BuildVersionCodes (Mono.Android): the stand-in phone reports Android 13 (API 33).
namespace Android.OS
{
    /// <summary>
    /// Manufacturer, Model and SdkInt return fixed values instead of reading the device.
    /// </summary>
    public static class Build
    {
        public static string Manufacturer
        {
            get { return "StandIn"; }
        }

        public static string Model
        {
            get { return "StandIn Phone"; }
        }

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt
            {
                get { return BuildVersionCodes.Tiramisu; }
            }
        }
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33
    }
}
