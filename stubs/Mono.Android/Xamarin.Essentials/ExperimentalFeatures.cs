// Stand-in for Xamarin.Essentials.ExperimentalFeatures (Mono.Android): the features the app switches on.
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static class ExperimentalFeatures
    {
        static readonly HashSet<string> enabled = new HashSet<string>();

        public static void Enable(params string[] featureNames)
        {
            lock (enabled)
            {
                enabled.UnionWith(featureNames);
            }
        }
    }
}
