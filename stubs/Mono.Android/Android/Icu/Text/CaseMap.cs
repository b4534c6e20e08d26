// Stand-in for Android.Icu.Text.CaseMap (Mono.Android): the app only names it in a "using static"; the class so it resolves.
namespace Android.Icu.Text
{
    public abstract class CaseMap : Java.Lang.Object
    {
    }
}
