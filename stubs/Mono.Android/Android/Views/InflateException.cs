// Stand-in for Android.Views.InflateException (Mono.Android): thrown when a layout cannot be read.
namespace Android.Views
{
    public class InflateException : System.Exception
    {
        public InflateException(string message) : base(message)
        {
        }
    }
}
