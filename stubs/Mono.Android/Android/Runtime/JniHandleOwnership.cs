// Stand-in for Android.Runtime.JniHandleOwnership (Mono.Android): the ownership flag of the (IntPtr, JniHandleOwnership) ctors.
namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2
    }
}
