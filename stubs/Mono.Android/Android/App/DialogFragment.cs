// Stand-in for Android.App.DialogFragment (Mono.Android): Show attaches it to the activity and shows the dialog it makes (OnCreateDialog, with OnCreateView's view as content).
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class DialogFragment : Fragment
    {
        FragmentManager manager;

        public Dialog Dialog { get; private set; }

        /// <summary>
        /// Setting this after Show does not reach the dialog in this stub; Android also passes it
        /// on to a dialog already showing.
        /// </summary>
        public bool Cancelable { get; set; } = true;

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new Dialog(Activity);
        }

        public void Show(FragmentManager manager, string tag)
        {
            this.manager = manager;
            Android.StandIn.Phone.Post(() =>
            {
                Activity = manager.Activity;
                Tag = tag;
                manager.Added.Add(this);
                OnCreate(null);
                Dialog = OnCreateDialog(null);
                View view = OnCreateView(LayoutInflater.From(Activity), null, null);
                View = view;
                if (view != null)
                {
                    Dialog.SetContentView(view);
                }
                Dialog.SetCancelable(Cancelable);
                // as on Android, the fragment goes in a later turn of the UI loop (the dismissing click handler still has it)
                Dialog.DismissEvent += (sender, e) => Android.StandIn.Phone.Post(Remove, 0);
                OnActivityCreated(null);
                OnStart();
                Dialog.Show();
                OnResume();
            }, 0);
        }

        public void Dismiss()
        {
            Android.StandIn.Phone.RunOnUi(() =>
            {
                if (Dialog != null)
                {
                    Dialog.Dismiss();
                }
                Remove();
            });
        }

        void Remove()
        {
            if (manager == null || !manager.Added.Remove(this))
            {
                return;
            }
            OnPause();
            OnDestroyView();
            OnDestroy();
            OnDetach();
            Activity = null;
        }
    }
}
