// Stand-in for Android.App.Service (Mono.Android): base of the app's services (created by the phone or the stand-in packages).
using System;
using Android.Runtime;

namespace Android.App
{
    public abstract class Service : Android.Content.Context
    {
        protected Service()
        {
        }

        protected Service(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public virtual void OnCreate()
        {
        }
    }
}
