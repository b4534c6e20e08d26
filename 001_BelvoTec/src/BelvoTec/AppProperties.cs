/*
 * App-wide settings kept as mutable public static fields: preference store name, feed fetch count,
 * photo subfolder, currency text and footer links.
 */
namespace BelvoTec
{
    public static class AppProperties
    {
        public static string PreferencesName = "BelvoTecPreferences";
        public static int FeedFetchCount = 10;
        public static int DocumentPeriod = -30;
        public static string PhotosSubDirectory = "BelvoTec";
        public static string Currency = "R ";
        public static string footerFacebookLink = "https://www.facebook.com/Ixrera";
        public static string footerTwitterLink = "https://twitter.com/Ixrera";
    }
}
