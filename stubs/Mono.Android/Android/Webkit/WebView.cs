// Stand-in for Android.Webkit.WebView (Mono.Android): records the URLs it loads (with back history) and shows the current one on the screen; fetches nothing.
using System.Collections.Generic;

namespace Android.Webkit
{
    public class WebView : Android.Views.View
    {
        public WebView(Android.Content.Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public WebViewClient WebViewClient { get; private set; }

        public WebChromeClient WebChromeClient { get; private set; }

        // The URL shown, and the URLs loaded in order (the back history).
        public string Url { get; private set; }

        public IList<string> LoadedUrls { get; } = new List<string>();

        public void SetWebViewClient(WebViewClient client)
        {
            WebViewClient = client;
        }

        public void SetWebChromeClient(WebChromeClient client)
        {
            WebChromeClient = client;
        }

        /// <summary>
        /// Neither client is ever called back in this stub. Android reports each page start and
        /// finish to the WebViewClient.
        /// </summary>
        public void LoadUrl(string url)
        {
            Url = url;
            LoadedUrls.Add(url);
        }

        public bool CanGoBack()
        {
            return LoadedUrls.Count > 1;
        }

        public void GoBack()
        {
            if (CanGoBack())
            {
                LoadedUrls.RemoveAt(LoadedUrls.Count - 1);
                Url = LoadedUrls[LoadedUrls.Count - 1];
            }
        }

        public override string DescribeText
        {
            get { return Url == null ? null : "web page " + Url; }
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public bool UseWideViewPort { get; set; }
        public bool SupportZoom { get; private set; } = true;

        public void SetSupportZoom(bool support)
        {
            SupportZoom = support;
        }
    }
}
