// Stand-in for Android.Webkit.MimeTypeMap (Mono.Android): file extension <-> MIME type for the kinds of documents the app handles.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Android.Webkit
{
    public class MimeTypeMap : Java.Lang.Object
    {
        static readonly MimeTypeMap singleton = new MimeTypeMap();

        /// <summary>
        /// Only these extensions are known in this stub, so any other extension gives null here.
        /// Android's map holds many more types.
        /// </summary>
        static readonly Dictionary<string, string> types = new Dictionary<string, string>
        {
            { "pdf", "application/pdf" },
            { "png", "image/png" },
            { "jpg", "image/jpeg" },
            { "jpeg", "image/jpeg" },
            { "gif", "image/gif" },
            { "txt", "text/plain" },
            { "html", "text/html" },
            { "htm", "text/html" },
            { "doc", "application/msword" },
            { "docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { "xls", "application/vnd.ms-excel" },
            { "xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { "csv", "text/csv" },
            { "zip", "application/zip" }
        };

        public static MimeTypeMap Singleton
        {
            get { return singleton; }
        }

        // The extension of a URL's last path part ("" when there is none), as Android finds it.
        public static string GetFileExtensionFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return "";
            }
            string path = url;
            int cut = path.IndexOfAny(new[] { '#', '?' });
            if (cut >= 0)
            {
                path = path.Substring(0, cut);
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            int dot = name.LastIndexOf('.');
            if (dot < 0 || !Regex.IsMatch(name, @"^[A-Za-z0-9_()!.~'*+\-=&;,@$ ]+$"))
            {
                return "";
            }
            return name.Substring(dot + 1);
        }

        public string GetMimeTypeFromExtension(string extension)
        {
            return extension != null && types.TryGetValue(extension.ToLowerInvariant(), out string type) ? type : null;
        }

        public string GetExtensionFromMimeType(string mimeType)
        {
            return types.Where(t => t.Value == mimeType).Select(t => t.Key).FirstOrDefault();
        }
    }
}
