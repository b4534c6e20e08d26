// Stand-in for Android.Graphics.Pdf (Mono.Android): the app only names this namespace in a using; one type of it so the using resolves.
namespace Android.Graphics.Pdf
{
    public class PdfDocument : Java.Lang.Object
    {
    }
}
