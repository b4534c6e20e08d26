// Stand-in for Java.IO.File (Mono.Android): a path on the phone's disk.
using System.IO;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        readonly string path;

        public File(string pathname)
        {
            path = pathname;
        }

        public File(File parent, string child)
        {
            path = System.IO.Path.Combine(parent.path, child);
        }

        public string Path
        {
            get { return path; }
        }

        public string AbsolutePath
        {
            get { return System.IO.Path.GetFullPath(path); }
        }

        public bool Exists()
        {
            return System.IO.File.Exists(path) || Directory.Exists(path);
        }

        public bool Mkdirs()
        {
            if (Directory.Exists(path))
            {
                return false;
            }
            // A failure, such as a file at this path, throws here; Java's mkdirs returns false.
            Directory.CreateDirectory(path);
            return true;
        }

        public override string ToString()
        {
            return path;
        }
    }
}
