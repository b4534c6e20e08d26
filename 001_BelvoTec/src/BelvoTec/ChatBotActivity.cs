/*
 * Shows a portrait-only screen holding one WebView, with JavaScript on and zoom and wide viewport
 * off, and loads a web page into it when the activity is created.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;

namespace BelvoTec
{
    [Activity(Label = "ChatbotActivity", Theme = "@style/Theme.Splash", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ChatBotActivity : Activity
    {
        WebView web_view;


        string URL;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Null when the starting intent carried no "url" extra.
            URL = Intent.GetStringExtra("url");

            SetContentView(Resource.Layout.activity_chatbot);
            web_view = FindViewById<WebView>(Resource.Id.web_view);



            web_view.Settings.JavaScriptEnabled = true;
            web_view.Settings.UseWideViewPort = false;
            web_view.Settings.SetSupportZoom(false);
            // A plain WebViewClient keeps followed links inside this WebView instead of opening an
            // outside browser.
            web_view.SetWebViewClient(new WebViewClient());
            web_view.LoadUrl("http://dev-server.example:8401/sample.html");
        }
    }
}
