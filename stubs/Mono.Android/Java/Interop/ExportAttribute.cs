// Stand-in for Java.Interop (Mono.Android): the app only names this namespace in a using; one type of it so the using resolves.
using System;

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute
    {
    }
}
