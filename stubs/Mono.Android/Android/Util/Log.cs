// Stand-in for Android.Util.Log (Mono.Android): writes "LEVEL/tag: message" to standard error.
using System;

namespace Android.Util
{
    public static class Log
    {
        static int Write(string level, string tag, string message)
        {
            // A null message prints as empty here, whereas Android's Log throws on a null message.
            string line = level + "/" + tag + ": " + message;
            Console.Error.WriteLine(line);
            return line.Length;
        }

        public static int Debug(string tag, string msg)
        {
            return Write("D", tag, msg);
        }

        public static int Debug(string tag, string format, params object[] args)
        {
            return Write("D", tag, string.Format(format, args));
        }

        public static int Info(string tag, string msg)
        {
            return Write("I", tag, msg);
        }

        public static int Info(string tag, string format, params object[] args)
        {
            return Write("I", tag, string.Format(format, args));
        }

        public static int Warn(string tag, string msg)
        {
            return Write("W", tag, msg);
        }

        public static int Error(string tag, string msg)
        {
            return Write("E", tag, msg);
        }

        public static int Error(string tag, string format, params object[] args)
        {
            return Write("E", tag, string.Format(format, args));
        }
    }
}
