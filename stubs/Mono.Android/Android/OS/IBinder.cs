// Stand-in for Android.OS.IBinder (Mono.Android): a window token, only passed around.
namespace Android.OS
{
    public interface IBinder
    {
    }
}
