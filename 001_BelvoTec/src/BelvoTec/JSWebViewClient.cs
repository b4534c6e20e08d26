/*
 * Keeps navigation inside the app by loading each link the page follows into the same WebView.
 */
using Android.Graphics;
using Android.Webkit;

namespace BelvoTec
{
	public class JSWebViewClient : WebViewClient
	{
		public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
		{
			view.LoadUrl(request.Url.ToString());
			return false;
		}
	}
}
