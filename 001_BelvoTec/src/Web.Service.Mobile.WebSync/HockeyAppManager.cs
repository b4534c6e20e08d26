using System;

namespace Web.Service.Mobile.WebSync
{
    // HockeyApp event tracking of the web calls. Every caller asks WebProperties.hockeyAppEventTracking first,
    // and that is false in this app, so no event is recorded.
    public static class HockeyAppManager
    {
        /// <summary>
        /// The body is empty, so none of the arguments, including username and password, are sent
        /// or kept anywhere.
        /// </summary>
        public static void EventTracking(DateTime eventTime, string source, string username, string password, Exception ex, string message)
        {
        }
    }
}
