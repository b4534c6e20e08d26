/*
 * Drives the app through sign-in and the tile screen on a simulated phone, and checks both what is
 * shown and what the app writes to its local database. Each test signs in through the base class
 * helpers. Results are read from the screen dump, the current activity and the activity stack,
 * toasts, recorded crashes and intents sent outside the app. The collection attribute makes xUnit
 * run these classes one after another on one shared fixture, so tests that change the fake
 * backend's state or the application object undo it in a finally block.
 */
using System;
using System.Linq;
using Android.StandIn;
using Android.Webkit;
using Android.Widget;
using Database.SQLite.Mobile.DataAccess;
using Web.Service.Mobile.WebSync;
using Xunit;

namespace BelvoTec.Tests
{
    [Collection("phone")]
    public class SignInTests : AppTest
    {
        public SignInTests(PhoneFixture fixture) : base(fixture) { }

        /// <summary>
        /// Resets the phone and launches the app again as a fresh start; the remember-me test
        /// relies on the stored sign-in settings surviving this.
        /// </summary>
        static void Restart()
        {
            Phone.Reset();
            Phone.StartMainLauncher();
            Phone.WaitIdle();
        }

        static string Text(string id) => ((TextView)Phone.Find(id)).Text;

        [Fact]
        public void SignInStoresTheMemberAndShowsTheMembersTiles()
        {
            SignIn();

            Assert.IsType<MetroTileActivity>(Phone.Current);
            // After a successful sign-in the member, the dependants and the feed items are
            // expected in the local repository, not only on screen.
            Assert.Equal("1000001", MedaidRepository.GetMember("1000001").MemberNumber);
            Assert.Equal(3, MedaidRepository.GetDependants("1000001").Count);
            Assert.True(MedaidRepository.IsFeedItems("1000001", "D"));
            string[] tiles = { "Feed", "Member Card", "Benefits", "Claims", "Provider Search", "Profile", "Self Service",
                "Document Library", "HealthSaver", "Wellness", "Contact Us", "Submit Claim" };
            // Each tile appears in the dump as "[position] title", so this checks both the order
            // and the title of every tile, e.g. "[3] Claims".
            for (int i = 0; i < tiles.Length; i++)
                Assert.Contains("[" + i + "] " + tiles[i], Screen);
            // No position 12 means the grid holds exactly the twelve tiles listed.
            Assert.DoesNotContain("[12]", Screen);
        }

        // Items that reach the app after its last sign-in are unread: the Feed tile counts them until they are read.
        [Fact]
        public void FeedTileCountsTheItemsNewSinceTheLastSignIn()
        {
            SignIn();
            // Carriage returns are stripped so the newline right after "Feed" can be matched,
            // which proves no " | count" suffix follows it.
            Assert.Contains("[0] Feed\n", Screen.Replace("\r", ""));

            HipServer.FeedItemData item;
            // The lock keeps this change from interleaving with other code that locks the same
            // State object.
            lock (Fixture.Server.State)
                item = Fixture.Server.State.AddFeedItem("1000001", "app", "Assessment due", "Your yearly assessment is due.");
            try
            {
                Restart();
                SignIn();
                // The restart and second sign-in make the added item newer than the last sign-in,
                // so the tile shows a count of 1.
                Assert.Contains("[0] Feed | 1", Screen);

                Do("item grid 0", "wait");
                Assert.IsType<FragmentContainerActivity>(Phone.Current);
                Assert.Contains("[0] Assessment due", Screen);
                // Opening the item reads it, and after going back the count suffix is gone again.
                Do("item feedListView 0", "back", "wait");
                Assert.Contains("[0] Feed\n", Screen.Replace("\r", ""));
            }
            finally
            {
                // The item is removed even if an assertion failed, so later tests see the
                // backend's feed as before.
                lock (Fixture.Server.State)
                    Fixture.Server.State.FeedItems.Remove(item);
            }
        }

        [Fact]
        public void WrongPasswordAndInactiveUserAreRefused()
        {
            SignIn("member1", "wrong");
            Assert.IsType<LoginActivity>(Phone.Current);
            Assert.Equal("Invalid username/password.", Phone.Toasts.Last());

            SignIn("member2", "Passw0rd!");
            Assert.IsType<LoginActivity>(Phone.Current);
            Assert.Equal("User is not active.", Phone.Toasts.Last());
            // Both refusals must leave the app on the login screen without recording a crash.
            Assert.Empty(Phone.Crashes);
        }

        [Fact]
        public void AnOldVersionIsRefusedAndUpdateOpensTheMarket()
        {
            HipServer.AppVersion least = Fixture.Server.State.MinimumVersion;
            // Only Major is set, so the new minimum is one major version above the stored one with
            // its other parts left at their defaults; the test expects the installed build to fall
            // below it.
            Fixture.Server.State.MinimumVersion = new HipServer.AppVersion { Major = least.Major + 1 };
            try
            {
                // The update button is absent before the refusal, so tapping it below shows that
                // the refusal is what brings it up.
                Assert.Null(Phone.Find("btnUpdate"));
                SignIn();
                Assert.IsType<LoginActivity>(Phone.Current);
                Assert.Equal("This version of the app is no longer supported. Please update.", Phone.Toasts.Last());

                Do("tap btnUpdate");
                Assert.Equal("view market://details?id=" + Phone.PackageName, Phone.Describe(Phone.OutsideIntents.Last()));
            }
            finally
            {
                Fixture.Server.State.MinimumVersion = least;
            }
        }

        [Fact]
        public void RememberMeFillsTheFieldsOnTheNextStartUntilItIsUnticked()
        {
            Do("tap check_remember_me");
            SignIn();
            Assert.IsType<MetroTileActivity>(Phone.Current);

            Restart();
            Assert.Equal("member1", Text("username"));
            Assert.Equal("Passw0rd!", Text("password"));
            // The tick is itself remembered across the restart, together with both fields.
            Assert.True(((CheckBox)Phone.Find("check_remember_me")).Checked);

            Do("tap check_remember_me");
            Restart();
            Assert.Equal("", Text("username"));
            Assert.Equal("", Text("password"));
            Assert.False(((CheckBox)Phone.Find("check_remember_me")).Checked);
        }

        [Fact]
        public void ATileIsNewUntilItIsFirstOpened()
        {
            // Clearing the usage records makes every tile count as never opened, so each starts
            // marked "New".
            MedaidRepository.DeleteUsageTracks();
            SignIn();
            Assert.Contains("[10] Contact Us | New", Screen);

            Do("item grid 10", "wait");
            Assert.IsType<ContactUsActivity>(Phone.Current);
            Do("back", "wait");

            Assert.IsType<MetroTileActivity>(Phone.Current);
            Assert.DoesNotContain("Contact Us | New", Screen);
            // Another tile keeps its mark, showing that opening one tile clears only that tile's
            // mark.
            Assert.Contains("[9] Wellness | New", Screen);
        }

        // Each fragment tile, and the destinations other screens ask for, open in the router with their title.
        [Fact]
        public void TheRouterOpensEveryFragmentDestination()
        {
            SignIn();
            // These positions pair up with titles by index, e.g. position 4 must open the router
            // titled "Provider Search"; positions 1, 7, 10 and 11 are not in this list.
            int[] fragmentTiles = { 0, 2, 3, 4, 5, 6, 8, 9 };
            string[] titles = { "Feed", "Benefits", "Claims", "Provider Search", "Profile", "Self Service", "HealthSaver", "Wellness" };
            for (int i = 0; i < fragmentTiles.Length; i++)
            {
                Do("item grid " + fragmentTiles[i], "wait");
                Assert.IsType<FragmentContainerActivity>(Phone.Current);
                Assert.Equal(titles[i], Phone.Current.Title);
                Do("back", "wait");
                Assert.IsType<MetroTileActivity>(Phone.Current);
            }

            foreach (string destination in new[] { "TariffCalculator", "AssessmentHistory", "Assessment" })
            {
                Do("start FragmentContainerActivity Destination=" + destination + " Title=" + destination
                    + " MemberNumber=1000001 Entity=1000001 EntityType=D ReqEntity=1000001 ReqEntityType=D", "wait");
                // The check looks through the whole stack, and back is pressed only when the
                // router is on top, so a destination that leaves another screen above the router
                // still passes and that screen is not popped.
                Assert.Contains(Phone.Stack, a => a is FragmentContainerActivity && a.Title == destination);
                if (Phone.Current is FragmentContainerActivity)
                    Do("back", "wait");
            }
            Assert.Empty(Phone.Crashes);
        }

        [Fact]
        public void BackAsksBeforeLeavingAndYesClosesTheApp()
        {
            SignIn();
            Do("back");
            Assert.Equal("Exit?", Phone.OpenDialog.Title);

            Do("dialog No");
            Assert.IsType<MetroTileActivity>(Phone.Current);

            Do("back", "dialog Yes", "wait");
            // No current activity means the app has closed.
            Assert.Null(Phone.Current);
        }

        [Fact]
        public void TheChatbotButtonOpensTheChatbotPage()
        {
            SignIn();
            Do("tap chatBotFab", "wait");

            Assert.IsType<ChatBotActivity>(Phone.Current);
            // The web view must be loaded with the chatbot page address that the app is configured
            // with.
            Assert.Equal("http://dev-server.example:8401/sample.html", ((WebView)Phone.Find("web_view")).Url);
        }

        [Fact]
        public void AfterTheSessionTimeoutTheNextScreenSendsTheUserToLogin()
        {
            SignIn();
            Do("item grid 10", "wait");
            var app = (HipApplication)Phone.App;
            // Moving the last interaction one second past the timeout, e.g. 301 seconds ago for a
            // 300-second timeout, makes the next screen see the session as expired without the
            // test having to wait.
            app.LastUserInteraction = DateTime.Now.AddSeconds(-WebProperties.SessionTimeout - 1);
            try
            {
                Do("back", "wait");

                Assert.IsType<LoginActivity>(Phone.Current);
                // Login must be the only activity left, so nothing from the signed-in session
                // stays on the stack.
                Assert.Single(Phone.Stack);
            }
            finally
            {
                // The application object outlives this test, so its AppTimedOut flag is reset even
                // when an assertion fails.
                app.AppTimedOut = false;
            }
        }
    }
}
