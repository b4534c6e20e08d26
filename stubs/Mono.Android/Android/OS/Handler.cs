// Stand-in for Android.OS.Handler and Looper (Mono.Android): posts run on the phone's UI thread queue.
using System;

namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
        public Handler()
        {
        }

        public Handler(Looper looper)
        {
        }

        public bool Post(Action action)
        {
            Android.StandIn.Phone.Post(action, 0);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Android.StandIn.Phone.Post(action, delayMillis);
            return true;
        }
    }

    public sealed class Looper : Java.Lang.Object
    {
        static readonly Looper main = new Looper();

        Looper()
        {
        }

        public static Looper MainLooper
        {
            get { return main; }
        }
    }
}
