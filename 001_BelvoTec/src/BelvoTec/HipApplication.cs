/*
 * Process-wide object holding the signed-in user's details and the session state that activities
 * reach through the application context; HipActivity updates LastUserInteraction and sets
 * AppTimedOut here.
 */
using System;
using Android.App;
using Android.Runtime;

namespace BelvoTec
{
    [Application]
    public class HipApplication : Application
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string MemberNumber { get; set; }
        public string DependantId { get; set; }
        public int DependantNo { get; set; } = -1;
        public bool AppTimedOut { get; set; }
        /// <summary>
        /// Starts at creation time, so the first idle check measures from app start.
        /// </summary>
        public DateTime LastUserInteraction { get; set; } = DateTime.Now;
        public bool IsActivityVisible { get; set; }
        public Fragment currentFragment { get; set; }

        public HipApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }
}
