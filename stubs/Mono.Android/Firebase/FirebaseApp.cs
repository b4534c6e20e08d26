// Stand-in for Firebase.FirebaseApp (Mono.Android): the app only names it in a using alias; the class so it resolves.
namespace Firebase
{
    public sealed class FirebaseApp : Java.Lang.Object
    {
        FirebaseApp()
        {
        }
    }
}
