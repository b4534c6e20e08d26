// Stand-in for Android.OS.Handler (Mono.Android): posts run on the phone's UI thread queue.
using System;

namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
        public Handler()
        {
        }

        public bool Post(Action action)
        {
            Android.StandIn.Phone.Post(action, 0);
            return true;
        }
    }
}
