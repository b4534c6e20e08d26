// Stand-in for Android.Views.GravityFlags (Mono.Android).
using System;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        Center = 17,
        CenterVertical = 16,
        Top = 48
    }
}
