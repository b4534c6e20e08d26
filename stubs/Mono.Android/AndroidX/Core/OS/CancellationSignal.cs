// Stand-in for AndroidX.Core.OS.CancellationSignal (Mono.Android): lets the caller cancel a running operation.
namespace AndroidX.Core.OS
{
    public class CancellationSignal : Java.Lang.Object
    {
        public bool IsCanceled { get; private set; }

        public void Cancel()
        {
            IsCanceled = true;
        }
    }
}
