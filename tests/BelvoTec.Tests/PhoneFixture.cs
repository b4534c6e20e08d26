using System;
using System.Collections.Generic;
using Android.StandIn;
using Xunit;

namespace BelvoTec.Tests
{
    // One phone and one backend stand-in for the whole run: the app's statics (settings, database) live once a process.
    public sealed class PhoneFixture : IDisposable
    {
        public PhoneFixture()
        {
            Device.Session.Start();
        }

        public HipServer.Server Server => Device.Session.Server;

        /// <summary>
        /// With no server in the session, this does nothing.
        /// </summary>
        public void Dispose() => Device.Session.Server?.Dispose();
    }

    /// <summary>
    /// Every test class marked [Collection("phone")] shares this one fixture, and xUnit runs the
    /// tests of one collection one after another, never side by side.
    /// </summary>
    [CollectionDefinition("phone")]
    public class PhoneCollection : ICollectionFixture<PhoneFixture> { }

    // Drives the app as a person would, through the device's own commands.
    public abstract class AppTest
    {
        protected readonly PhoneFixture Fixture;

        protected AppTest(PhoneFixture fixture)
        {
            Fixture = fixture;
            Phone.Reset();
            // Sign-in keeps the stored feed and asks only for newer items; tests that take their items off the
            // server again would leave it ahead of the server, so each test starts with none stored.
            Database.SQLite.Mobile.DataAccess.MedaidRepository.DeleteFeedItems();
            Phone.StartMainLauncher();
            Phone.WaitIdle();
        }

        protected static void Do(params string[] commands)
        {
            foreach (string command in commands)
                Device.Session.Run(command);
        }

        protected static string Screen => Phone.Screen();

        protected HipServer.State State => Fixture.Server.State;

        // Work the app does on threads of its own is not the phone's to wait for: polls (bounded) until it has shown.
        protected static void Until(Func<bool> condition, int timeoutMs = 20000)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < timeoutMs)
                System.Threading.Thread.Sleep(50);
            // Running out of time does not fail here; the caller's next assertion is what fails.
            Phone.WaitIdle();
        }

        protected static void SignIn(string user = "member1", string password = "Passw0rd!")
        {
            Do("type username " + user, "type password " + password, "tap login_button");
            // The splash screen loads the member on a thread of its own, which the phone cannot see.
            var watch = System.Diagnostics.Stopwatch.StartNew();
            // WaitIdle(30000) can itself block for up to 30 s, so the whole wait may run one such
            // call past the 30 s bound. Timing out is silent, so callers check the screen they
            // expect afterwards.
            while ((!Phone.WaitIdle(30000) || Phone.Current is SplashScreenActivity) && watch.ElapsedMilliseconds < 30000)
                System.Threading.Thread.Sleep(100);
        }
    }
}
