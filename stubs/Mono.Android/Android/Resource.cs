// Stand-in for Android.Resource (Mono.Android): the framework resource ids the app names (0x01... as on a phone).
namespace Android
{
    public sealed class Resource
    {
        public sealed class Attribute
        {
            public const int SelectableItemBackground = 0x0101030e;
        }

        public sealed class Color
        {
            public const int HoloBlueLight = 0x01060012;
            public const int HoloGreenLight = 0x01060014;
            public const int HoloOrangeDark = 0x01060019;
            public const int HoloRedLight = 0x01060016;
        }

        public sealed class Layout
        {
            public const int SimpleListItem1 = 0x01090003;
            public const int SimpleSpinnerItem = 0x01090008;
            public const int SimpleSpinnerDropDownItem = 0x01090009;
        }
    }
}
