// Stand-in for Android.Content.IDialogInterface and DialogClickEventArgs (Mono.Android): what a dialog button handler receives.
using System;

namespace Android.Content
{
    public interface IDialogInterface
    {
        void Dismiss();

        void Cancel();
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}
