// Stand-in for Android.App.Application (Mono.Android): the phone creates the app's [Application] class once; Application.Context returns it.
using System;
using Android.Runtime;

namespace Android.App
{
    /// <summary>
    /// Context gives the application last passed to SetCurrent, and null before any call.
    /// </summary>
    public class Application : Android.Content.Context
    {
        static Application current;

        public Application()
        {
        }

        public Application(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public static Android.Content.Context Context
        {
            get { return current; }
        }

        internal static void SetCurrent(Application application)
        {
            current = application;
        }

        public override Android.Content.Context ApplicationContext
        {
            get { return this; }
        }

        public virtual void OnCreate()
        {
        }
    }
}
