// Stand-in for Android.Widget.CompoundButton, CheckBox, RadioButton and Switch (Mono.Android): keeps Checked, raises CheckedChange; a tap toggles.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Widget
{
    public class CompoundButton : Button
    {
        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }

        bool isChecked;

        public CompoundButton(Context context) : base(context)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                {
                    return;
                }
                isChecked = value;
                // A handler that sets Checked again gets a nested CheckedChange here, whereas
                // Android stores the value but calls no listener while one is already running.
                if (CheckedChange != null)
                {
                    CheckedChange(this, new CheckedChangeEventArgs(value));
                }
            }
        }

        public virtual void Toggle()
        {
            Checked = !Checked;
        }

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        protected override void DescribeState(List<string> state)
        {
            if (isChecked)
            {
                state.Add("checked");
            }
            base.DescribeState(state);
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }

        // A radio button is checked by a tap, not unchecked.
        public override void Toggle()
        {
            if (!Checked)
            {
                Checked = true;
            }
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }
    }
}
