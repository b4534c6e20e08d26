// Stand-in for Android.Content.Res.AssetManager (Mono.Android): the app's Assets/ folder beside its assembly.
using System;
using System.IO;

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        AssetManager()
        {
        }

        public Stream Open(string fileName)
        {
            // A missing asset throws System.IO.FileNotFoundException here, where Android throws
            // Java.IO.FileNotFoundException.
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
        }
    }
}
