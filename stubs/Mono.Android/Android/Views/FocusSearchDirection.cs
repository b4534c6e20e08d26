// Stand-in for Android.Views.FocusSearchDirection (Mono.Android).
namespace Android.Views
{
    public enum FocusSearchDirection
    {
        Up = 33,
        Down = 130
    }
}
