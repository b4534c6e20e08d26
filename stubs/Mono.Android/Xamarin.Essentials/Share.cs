// Stand-in for Xamarin.Essentials.Share, ShareFileRequest and ShareFile (Mono.Android): sharing a file sends the "share" chooser intent, which the phone records.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class ShareFile
    {
        public ShareFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareFileRequest request)
        {
            string type = Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(Android.Webkit.MimeTypeMap.GetFileExtensionFromUrl(request.File.FullPath)) ?? "*/*";
            var send = new Android.Content.Intent(Android.Content.Intent.ActionSend);
            send.SetType(type);
            // The stream is a plain file URI with no read permission granted, whereas
            // Xamarin.Essentials shares a content URI from its FileProvider.
            send.PutExtra(Android.Content.Intent.ExtraStream, Android.Net.Uri.FromFile(new Java.IO.File(request.File.FullPath)));
            Android.Content.Intent chooser = Android.Content.Intent.CreateChooser(send, request.Title);
            chooser.SetFlags(Android.Content.ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(chooser);
            return Task.CompletedTask;
        }
    }
}
