// Stand-in for Java.Util.Concurrent.Atomic.AtomicInteger (Mono.Android): an int shared between threads.
namespace Java.Util.Concurrent.Atomic
{
    public class AtomicInteger : Java.Lang.Object
    {
        int value;

        public AtomicInteger()
        {
        }

        public int IncrementAndGet()
        {
            return System.Threading.Interlocked.Increment(ref value);
        }
    }
}
