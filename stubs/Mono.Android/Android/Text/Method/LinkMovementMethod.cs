// Stand-in for Android.Text.Method.IMovementMethod and LinkMovementMethod (Mono.Android): how a text view moves over links.
namespace Android.Text.Method
{
    public interface IMovementMethod
    {
    }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        static readonly LinkMovementMethod instance = new LinkMovementMethod();

        public static IMovementMethod Instance
        {
            get { return instance; }
        }
    }
}
