// Stand-in for Android.Widget.Filter, Filter.FilterResults and IFilterable (Mono.Android): PerformFiltering runs on a worker thread, then PublishResults on the UI thread.
using System.Threading;

namespace Android.Widget
{
    public interface IFilterable
    {
        Filter Filter { get; }
    }

    public abstract class Filter : Java.Lang.Object
    {
        public class FilterResults : Java.Lang.Object
        {
            public Java.Lang.Object Values { get; set; }
            public int Count { get; set; }
        }

        static int running;
        int requests;

        // Filterings started and not yet published (the phone counts them as work in hand).
        internal static int Running
        {
            get { return Volatile.Read(ref running); }
        }

        protected abstract FilterResults PerformFiltering(Java.Lang.ICharSequence constraint);

        protected abstract void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results);

        public void InvokeFilter(Java.Lang.ICharSequence constraint)
        {
            int request = Interlocked.Increment(ref requests);
            Interlocked.Increment(ref running);
            var thread = new Thread(() =>
            {
                FilterResults results = null;
                try
                {
                    results = PerformFiltering(constraint);
                }
                catch (System.Exception e)
                {
                    Android.Util.Log.Warn("Filter", "An exception occured during performFiltering()! " + e);
                }
                Android.StandIn.Phone.Post(() =>
                {
                    try
                    {
                        // Only the latest request publishes, as a newer one replaces it.
                        if (request == Volatile.Read(ref requests))
                        {
                            PublishResults(constraint, results);
                        }
                    }
                    finally
                    {
                        Interlocked.Decrement(ref running);
                    }
                }, 0);
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void InvokeFilter(string constraint)
        {
            InvokeFilter(constraint == null ? null : new Java.Lang.String(constraint));
        }
    }
}
