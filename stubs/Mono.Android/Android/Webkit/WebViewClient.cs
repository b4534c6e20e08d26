// Stand-in for Android.Webkit.WebViewClient, WebChromeClient and IWebResourceRequest (Mono.Android): the hooks a web view calls.
namespace Android.Webkit
{
    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            return false;
        }
    }

    public class WebChromeClient : Java.Lang.Object
    {
    }
}
