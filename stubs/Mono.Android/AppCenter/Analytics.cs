// Stand-in for Microsoft.AppCenter.Analytics.Analytics (Mono.Android): a service type the app passes to AppCenter.Start.
namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
    }
}
