// Stand-in for Android.App.FragmentManager and FragmentTransaction (Mono.Android): transactions add, replace, remove, detach and attach fragments in container views and bring them to the activity's state.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public class FragmentManager : Java.Lang.Object
    {
        readonly Activity activity;
        readonly List<Fragment> added = new List<Fragment>();
        readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();

        internal FragmentManager(Activity activity)
        {
            this.activity = activity;
        }

        internal Activity Activity
        {
            get { return activity; }
        }

        internal IList<Fragment> Added
        {
            get { return added; }
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        /// <summary>
        /// Before searching, this stub runs the pending transactions when called on the UI thread
        /// of a started activity. Android's lookup does not run pending transactions, so a fragment
        /// whose commit has not yet run is not found there.
        /// </summary>
        public Fragment FindFragmentByTag(string tag)
        {
            ExecutePendingIfReady();
            for (int i = added.Count - 1; i >= 0; i--)
            {
                if (tag != null && added[i].Tag == tag)
                {
                    return added[i];
                }
            }
            return null;
        }

        public Fragment FindFragmentById(int id)
        {
            ExecutePendingIfReady();
            for (int i = added.Count - 1; i >= 0; i--)
            {
                if (added[i].ContainerId == id)
                {
                    return added[i];
                }
            }
            return null;
        }

        public T FindFragmentById<T>(int id) where T : Fragment
        {
            return (T)FindFragmentById(id);
        }

        void ExecutePendingIfReady()
        {
            if (Android.StandIn.Phone.IsUiThread && activity.LifeState >= Activity.State.Started)
            {
                ExecutePending();
            }
        }

        internal void Enqueue(FragmentTransaction transaction)
        {
            lock (pending)
            {
                pending.Add(transaction);
            }
            Android.StandIn.Phone.Post(() =>
            {
                if (activity.LifeState >= Activity.State.Started && activity.LifeState < Activity.State.Destroyed)
                {
                    ExecutePending();
                }
            }, 0);
        }

        internal void ExecutePending()
        {
            while (true)
            {
                FragmentTransaction next;
                lock (pending)
                {
                    if (pending.Count == 0)
                    {
                        return;
                    }
                    next = pending[0];
                    pending.RemoveAt(0);
                }
                next.Run();
            }
        }

        // The state a fragment of this activity should reach.
        Fragment.State Target
        {
            get
            {
                switch (activity.LifeState)
                {
                    case Activity.State.Resumed:
                        return Fragment.State.Resumed;
                    case Activity.State.Started:
                    case Activity.State.Paused:
                        return Fragment.State.Started;
                    case Activity.State.Created:
                        return Fragment.State.ViewCreated;
                    default:
                        return Fragment.State.Created;
                }
            }
        }

        internal void AddFragment(Fragment fragment, int containerId, string tag)
        {
            fragment.Activity = activity;
            fragment.ContainerId = containerId;
            if (tag != null)
            {
                fragment.Tag = tag;
            }
            fragment.Detached = false;
            added.Add(fragment);
            // Unlike Android, which calls OnAttach before OnCreate, this stub makes no OnAttach
            // call, though RemoveFragment does call OnDetach.
            fragment.LifeState = Fragment.State.Created;
            fragment.OnCreate(null);
            MoveTo(fragment, Target);
        }

        internal void RemoveFragment(Fragment fragment)
        {
            if (!added.Remove(fragment))
            {
                return;
            }
            TearDownView(fragment);
            fragment.OnDestroy();
            fragment.OnDetach();
            fragment.LifeState = Fragment.State.New;
            fragment.Activity = null;
        }

        internal void DetachFragment(Fragment fragment)
        {
            if (added.Contains(fragment) && !fragment.Detached)
            {
                fragment.Detached = true;
                TearDownView(fragment);
            }
        }

        internal void AttachFragment(Fragment fragment)
        {
            if (added.Contains(fragment) && fragment.Detached)
            {
                fragment.Detached = false;
                MoveTo(fragment, Target);
            }
        }

        // Brings a created fragment up to the given state.
        internal void MoveTo(Fragment fragment, Fragment.State target)
        {
            if (fragment.Detached || fragment is DialogFragment)
            {
                return;
            }
            if (fragment.LifeState < Fragment.State.ViewCreated && target >= Fragment.State.ViewCreated)
            {
                ViewGroup container = fragment.ContainerId == 0 ? null : activity.FindViewById(fragment.ContainerId) as ViewGroup;
                if (fragment.ContainerId != 0 && container == null)
                {
                    throw new ArgumentException("No view found for id 0x" + fragment.ContainerId.ToString("x") + " (" + Android.StandIn.Phone.ResourceName(fragment.ContainerId) + ") for fragment " + fragment.GetType().Name);
                }
                View view = fragment.OnCreateView(LayoutInflater.From(activity), container, null);
                fragment.View = view;
                if (view != null && container != null)
                {
                    container.AddView(view);
                }
                fragment.LifeState = Fragment.State.ViewCreated;
                fragment.OnActivityCreated(null);
            }
            if (fragment.LifeState < Fragment.State.Started && target >= Fragment.State.Started)
            {
                fragment.LifeState = Fragment.State.Started;
                fragment.OnStart();
            }
            if (fragment.LifeState < Fragment.State.Resumed && target >= Fragment.State.Resumed)
            {
                fragment.LifeState = Fragment.State.Resumed;
                fragment.OnResume();
            }
        }

        void TearDownView(Fragment fragment)
        {
            if (fragment.LifeState == Fragment.State.Resumed)
            {
                fragment.OnPause();
                fragment.LifeState = Fragment.State.Started;
            }
            if (fragment.LifeState == Fragment.State.Started)
            {
                // No OnStop call is made here, unlike Android, which stops a started fragment
                // before destroying its view.
                fragment.LifeState = Fragment.State.ViewCreated;
            }
            if (fragment.LifeState == Fragment.State.ViewCreated)
            {
                fragment.OnDestroyView();
                if (fragment.View != null && fragment.View.Parent is ViewGroup parent)
                {
                    parent.RemoveView(fragment.View);
                }
                fragment.View = null;
                fragment.LifeState = Fragment.State.Created;
            }
        }

        List<Fragment> Snapshot()
        {
            return new List<Fragment>(added);
        }

        internal void DispatchStart()
        {
            foreach (Fragment fragment in Snapshot())
            {
                MoveTo(fragment, Fragment.State.Started);
            }
        }

        internal void DispatchResume()
        {
            foreach (Fragment fragment in Snapshot())
            {
                MoveTo(fragment, Fragment.State.Resumed);
            }
        }

        internal void DispatchPause()
        {
            foreach (Fragment fragment in Snapshot())
            {
                if (fragment.LifeState == Fragment.State.Resumed)
                {
                    fragment.OnPause();
                    fragment.LifeState = Fragment.State.Started;
                }
            }
        }

        /// <summary>
        /// The state only drops from Started to ViewCreated; unlike Android, no fragment gets an
        /// OnStop call.
        /// </summary>
        internal void DispatchStop()
        {
            foreach (Fragment fragment in Snapshot())
            {
                if (fragment.LifeState == Fragment.State.Started)
                {
                    fragment.LifeState = Fragment.State.ViewCreated;
                }
            }
        }

        internal void DispatchDestroy()
        {
            foreach (Fragment fragment in Snapshot())
            {
                RemoveFragment(fragment);
            }
        }
    }

    public enum FragmentTransit
    {
        None = 0,
        FragmentOpen = 4097,
        FragmentClose = 8194,
        FragmentFade = 4099
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<Action> ops = new List<Action>();

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment)
        {
            return Add(containerViewId, fragment, null);
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            ops.Add(() => manager.AddFragment(fragment, containerViewId, tag));
            return this;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            return Replace(containerViewId, fragment, null);
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            ops.Add(() =>
            {
                foreach (Fragment old in new List<Fragment>(manager.Added))
                {
                    if (old.ContainerId == containerViewId && old != fragment)
                    {
                        manager.RemoveFragment(old);
                    }
                }
                if (!manager.Added.Contains(fragment))
                {
                    manager.AddFragment(fragment, containerViewId, tag);
                }
            });
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            ops.Add(() =>
            {
                if (fragment != null)
                {
                    manager.RemoveFragment(fragment);
                }
            });
            return this;
        }

        public FragmentTransaction Detach(Fragment fragment)
        {
            ops.Add(() => manager.DetachFragment(fragment));
            return this;
        }

        public FragmentTransaction Attach(Fragment fragment)
        {
            ops.Add(() => manager.AttachFragment(fragment));
            return this;
        }

        /// <summary>
        /// The transition is ignored and nothing animates, unlike Android, which plays it when the
        /// transaction runs.
        /// </summary>
        public FragmentTransaction SetTransition(FragmentTransit transit)
        {
            return this;
        }

        /// <summary>
        /// All four animation ids are ignored, unlike Android, which plays them on enter, exit and
        /// back-stack pops.
        /// </summary>
        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit)
        {
            return this;
        }

        /// <summary>
        /// Always returns 0 in this stub; Android returns the back-stack entry id, or a negative
        /// number when AddToBackStack was not called.
        /// </summary>
        public int Commit()
        {
            manager.Enqueue(this);
            return 0;
        }

        internal void Run()
        {
            foreach (Action op in ops)
            {
                op();
            }
        }
    }
}
