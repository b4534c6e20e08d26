// Stand-in for Microsoft.AppCenter.AppCenter (Mono.Android): records that the app started AppCenter; sends nothing.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        // Each call as "Start SECRET Service1,Service2", "TrackError ...", "TrackEvent ...".
        public static readonly List<string> Calls = new List<string>();

        public static void Start(string appSecret, params Type[] services)
        {
            Record("Start " + appSecret + " " + string.Join(",", Array.ConvertAll(services, s => s.Name)));
        }

        internal static void Record(string call)
        {
            lock (Calls)
            {
                Calls.Add(call);
            }
        }
    }
}
