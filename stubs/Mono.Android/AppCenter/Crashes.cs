// Stand-in for Microsoft.AppCenter.Crashes.Crashes (Mono.Android): records the errors the app reports; sends nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            string props = properties == null ? "" : " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
            AppCenter.Record("TrackError " + exception.GetType().Name + ": " + exception.Message + props);
        }
    }
}
