// Stand-in for Android.Text.InputTypes (Mono.Android): the keyboard kinds a text field asks for.
using System;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        TextVariationVisiblePassword = 0x90
    }
}
