// Stand-in for Mono.Android's JavaObjectExtensions: reads a Java array made from .NET values back as elements.
using System;
using System.Linq;

namespace Android.Runtime
{
    public static class JavaObjectExtensions
    {
        public static T[] ToArray<T>(this Java.Lang.Object value)
        {
            return ((Array)value.Value).Cast<T>().ToArray();
        }
    }
}
