// Stand-in for Android.Text.IInputFilter and ISpanned (Mono.Android): a filter a text field runs on typed text.
namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    public interface IInputFilter
    {
        Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }
}
