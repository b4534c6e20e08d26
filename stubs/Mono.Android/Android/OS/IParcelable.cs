// Stand-in for Android.OS.IParcelable (Mono.Android): what an intent extra of object type is (e.g. a Uri).
namespace Android.OS
{
    public interface IParcelable
    {
    }
}
