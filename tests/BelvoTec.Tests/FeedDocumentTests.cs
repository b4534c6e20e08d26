using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.StandIn;
using Android.Widget;
using HipServer;
using Xunit;

namespace BelvoTec.Tests
{
    // Feed, its item actions, live refresh on push, document library, document by photo, tax certificate.
    [Collection("phone")]
    public class FeedDocumentTests : AppTest
    {
        /// <summary>
        /// The member whose feed items tests add on the server.
        /// </summary>
        const string Member = "1000001";

        public FeedDocumentTests(PhoneFixture fixture) : base(fixture) { }

        // The row of the list on screen whose text has that text.
        static int Row(string text)
        {
            // The first line of the form "[n] text" whose text contains the given text gives n; "
            // [3] Feed | 2" searched for "Feed" gives 3.
            foreach (string line in Screen.Split('\n'))
            {
                Match m = Regex.Match(line, @"^\s*\[(\d+)\] (.*)$");
                if (m.Success && m.Groups[2].Value.Contains(text))
                {
                    return int.Parse(m.Groups[1].Value);
                }
            }
            // Failing with the whole screen shows which rows were there.
            throw new Xunit.Sdk.XunitException("No row with " + text + " in\n" + Screen);
        }

        void OpenFeed()
        {
            SignIn();
            Do("item grid " + Row("Feed"));
            Assert.NotNull(Phone.Find("feedListView"));
        }

        FeedItemData AddFeedItem(string type, string name, string description)
        {
            // The add happens while this test holds the lock on the server's State object, so it
            // does not interleave with other code that locks the same object.
            lock (Fixture.Server.State)
            {
                return Fixture.Server.State.AddFeedItem(Member, type, name, description);
            }
        }

        /// <summary>
        /// The server keeps each document as a file under DocsFolder; this gives its full path for
        /// byte comparisons.
        /// </summary>
        string ServerFile(long documentNumber) =>
            Path.Combine(Fixture.Server.State.DocsFolder, Fixture.Server.State.FindDocument(documentNumber).File);

        static Intent LastOutside() => Phone.OutsideIntents.Last();


        [Fact]
        public void FeedTileOpensTheFeedAndScrollingToTheEndPagesBackToTheOldestItem()
        {
            OpenFeed();
            Assert.Equal("Feed", Phone.Current.Title);
            Assert.Contains("How was your last visit to your doctor?", Screen);

            // Scrolling the feed asks the server for older pages.
            Do("scroll feedListView 5");

            int serverItems = Fixture.Server.State.FeedItems.Count(f => f.MemberNumber == Member);
            // Waits until every server item of this member is in the list, so the oldest page has
            // arrived.
            Until(() => ((ListView)Phone.Find("feedListView")).Adapter.Count == serverItems);
            var list = (ListView)Phone.Find("feedListView");
            Assert.Equal(serverItems, list.Adapter.Count);
            Assert.Contains("2025/03/20 | Your claim from Dr A Naidoo on 12/03/2025", Screen);
            // Paging must not have ended in a failed call.
            Assert.DoesNotContain("Error calling web.", Phone.Toasts);
        }

        [Fact]
        public void PullToRefreshShowsAnItemAddedOnTheServerAndTheTileCountsItUnread()
        {
            OpenFeed();
            // The random suffix makes the description unique, so Row finds this very item.
            FeedItemData item = AddFeedItem("claim", "Claim paid", "Refresh test: claim " + Guid.NewGuid().ToString("N").Substring(0, 8) + " was paid.");

            Do("pull refresher");

            // Position 0: the refreshed item is the newest.
            Assert.Equal(0, Row(item.ItemDescription));
            Do("back");
            Assert.IsType<MetroTileActivity>(Phone.Current);
            // The Feed tile shows an unread count of at least 1; the pattern [1-9]\d* rules out 0.
            Assert.Matches(@"\[\d+\] Feed \| [1-9]\d*", Screen);
        }

        [Fact]
        public void StartedForTheFeedTheAppOpensItAfterSignIn()
        {
            // Two ways to start for the feed: a push notification type, or automatic login with
            // the feed as its target.
            foreach (var extras in new[]
            {
                new Dictionary<string, string> { { "PushNotificationType", "Feed" } },
                new Dictionary<string, string> { { "AutoLogin:bool", "true" }, { "AutoLoginType", "Feed" } }
            })
            {
                // Each run starts from a reset phone, so the second run does not inherit the first
                // one's screens.
                Phone.Reset();
                Phone.Start("LoginActivity", extras);
                SignIn();
                Assert.Equal("Feed", Phone.Current.Title);
                Assert.NotNull(Phone.Find("feedListView"));
            }
        }

        [Fact]
        public void ViewingAFeedDocumentDownloadsItAndHandsItToAViewer()
        {
            OpenFeed();
            Do("item feedListView " + Row("Your 2024 tax certificate is available."));
            // Carriage returns are removed so the dialog's line breaks compare the same on any
            // platform.
            Assert.Contains("item 0 \"View Document\"\n  item 1 \"Log Query\"\n  item 2 \"Share Document\"", Screen.Replace("\r", ""));

            // Dialog item 0 is View Document; "wait" lets the download finish.
            Do("dialog 0", "wait");

            Intent view = LastOutside();
            Assert.Equal(Intent.ActionView, view.Action);
            Assert.Equal("application/pdf", view.Type);
            // Feed documents are saved under HiPDocuments, and Single fails if there is not
            // exactly one such copy.
            string file = Directory.GetFiles(Phone.DataDir, "9201.pdf", SearchOption.AllDirectories).Single(f => f.Contains("HiPDocuments"));
            Assert.Equal(File.ReadAllBytes(ServerFile(9201)), File.ReadAllBytes(file));
        }

        [Fact]
        public void FeedItemActionsOpenTheBrowserShareLogAQueryAndDismiss()
        {
            OpenFeed();

            // an html document opens in the browser at the server's URL
            Do("item feedListView " + Row("Statement for claim 500104"), "dialog 0", "wait");
            Assert.Equal(Intent.ActionView, LastOutside().Action);
            Assert.EndsWith("/docs/9102/claim-statement-500104.html", LastOutside().Data.ToString());

            // share: Xamarin.Essentials' share sheet with the downloaded file
            Do("item feedListView " + Row("Your 2024 tax certificate is available."), "dialog 2", "wait");
            // The share goes through a chooser carrying the downloaded PDF.
            Assert.Equal(Intent.ActionChooser, LastOutside().Action);
            Assert.Contains("send type=application/pdf", Phone.Describe(LastOutside()));
            Assert.Contains("9201.pdf", Phone.Describe(LastOutside()));

            // a warning that may be dismissed on click offers only Dismiss (DismissAction comes from the feed)
            Do("item feedListView " + Row("birth certificate"));
            Assert.Contains("item 0 \"Dismiss\"", Screen);
            // No second item: Dismiss is the only choice for this warning.
            Assert.DoesNotContain("item 1", Screen);
            Do("dialog 0");
            Assert.Null(Phone.OpenDialog);

            // log a query about a statement
            Do("item feedListView " + Row("Your claim statement for April 2025"), "dialog 1");
            Assert.IsType<LogQueryActivity>(Phone.Current);
            // The query screen is told, through the Fragment extra, that it was opened from the
            // feed.
            Assert.Equal("Feed", Phone.Current.Intent.GetStringExtra("Fragment"));
        }

        [Fact]
        public void ADocumentTheServerRefusesShowsItsMessage()
        {
            // Document 99999 has no file on the server; the pull brings the new item into the
            // list.
            FeedItemData item = AddFeedItem("statement", "Old statement", "Refusal test: statement " + Guid.NewGuid().ToString("N").Substring(0, 8));
            item.DocumentNumber = 99999;
            item.DocumentMimeType = "application/pdf";
            OpenFeed();
            Do("pull refresher");

            // Counting intents before the tap lets the test show that the refusal started no
            // viewer.
            int before = Phone.OutsideIntents.Count;
            Do("item feedListView " + Row(item.ItemDescription), "dialog 0", "wait");

            Assert.Equal("Document 99999 was not found.", Phone.Toasts.Last());
            Assert.Equal(before, Phone.OutsideIntents.Count);
        }

        [Fact]
        public void APushReloadsTheFeedInFrontElseItNotifiesAndOpeningTheFeedClearsTheNotice()
        {
            OpenFeed();
            FeedItemData first = AddFeedItem("payment", "Payment made", "Push test: payment " + Guid.NewGuid().ToString("N").Substring(0, 8));

            // With the feed in front, a push for the member reloads it instead of raising a
            // notification.
            Do("push memberNumber=" + Member);
            Until(() => Screen.Contains(first.ItemDescription));

            Assert.Equal(0, Row(first.ItemDescription));
            Assert.Empty(Phone.Notifications);

            // From the tiles, the same push raises one notification instead.
            Do("back", "push memberNumber=" + Member);
            Assert.Single(Phone.Notifications);

            Do("item grid " + Row("Feed"));
            // Opening the feed clears that notification.
            Assert.Empty(Phone.Notifications);
        }

        [Fact]
        public void TheDocumentLibraryShowsEachItemWithItsOwnCoverAtEveryVisitAndOpensTheDocument()
        {
            SignIn();
            // The second visit checks that the covers are right again when the library is opened
            // another time.
            for (int visit = 0; visit < 2; visit++)
            {
                Do("item grid " + Row("Document Library"), "wait");
                Assert.IsType<DocumentLibraryActivity>(Phone.Current);
                var grid = (GridView)Phone.Find("documentlibrary");
                // One grid cell per library item on the server.
                Assert.Equal(Fixture.Server.State.Library.Count, grid.ChildCount);
                for (int i = 0; i < grid.ChildCount; i++)
                {
                    var row = (LinearLayout)grid.GetChildAt(i);
                    string title = ((TextView)row.FindViewById(Phone.ResourceId("id", "Title"))).Text;
                    // Single matches by title, so each title must be unique in the server's
                    // library.
                    LibraryItemData item = Fixture.Server.State.Library.Single(l => l.Title == title);
                    var cover = (Android.Net.Uri)((ImageView)row.FindViewById(Phone.ResourceId("id", "Image"))).Image;
                    // The cover shown must be the item's own cover document, compared byte for
                    // byte with the server's file.
                    Assert.Equal(File.ReadAllBytes(ServerFile(item.CoverDocumentNumber)), File.ReadAllBytes(cover.Path));
                }
                if (visit == 0)
                {
                    Do("back");
                }
            }

            // Tapping the download image opens a library document in a PDF viewer.
            Do("tap downloadimage", "wait");
            Intent view = LastOutside();
            Assert.Equal(Intent.ActionView, view.Action);
            Assert.Equal("application/pdf", view.Type);
        }

        [Fact]
        public void APhotoTakenAndSentIsKeptByTheServer()
        {
            // a JPEG the stand-in camera hands back: its header is all the phone reads
            byte[] jpeg = { 0xFF, 0xD8, 0xFF, 0xE0, 0x00, 0x10, (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0x00, 0x01, 0x01, 0x00, 0x00, 0x01, 0x00, 0x01, 0x00, 0x00,
                0xFF, 0xC0, 0x00, 0x11, 0x08, 0x03, 0x20, 0x02, 0x58, 0x03, 0x01, 0x22, 0x00, 0x02, 0x11, 0x01, 0x03, 0x11, 0x01, 0xFF, 0xD9 };
            // A random file name keeps runs from clashing in the temporary folder.
            string photo = Path.Combine(Path.GetTempPath(), "feed-test-" + Guid.NewGuid().ToString("N") + ".jpg");
            File.WriteAllBytes(photo, jpeg);
            // Counting uploads first lets Skip pick out only this test's upload.
            int uploads = Fixture.Server.State.Uploads.Count;
            SignIn();

            Do("item grid " + Row("Submit Claim"));
            Assert.IsType<TakePhotoActivity>(Phone.Current);
            // Send stays disabled until a photo has been taken.
            Assert.False(Phone.Find("sendButton").Enabled);
            Do("tap takePhotoGoButton", "pick " + photo);
            // After a photo the capture button reads RETAKE.
            Assert.Equal("RETAKE", ((Button)Phone.Find("takePhotoGoButton")).Text);
            Do("tap sendButton", "wait");

            Assert.Contains("Document successfully uploaded", Screen);
            // Single fails unless exactly one upload arrived during this test.
            Upload upload = Fixture.Server.State.Uploads.Skip(uploads).Single();
            // The server must receive the photo's bytes unchanged.
            Assert.Equal(jpeg, upload.Bytes);
            Assert.Equal("image/jpeg", upload.ContentType);
            Assert.Contains("<DocumentType>MOBILEDOC</DocumentType>", upload.MetaData);
            File.Delete(photo);
        }

        [Fact]
        public void TheTaxCertificateRequestIsNotedAndTheScreenCloses()
        {
            // The screen is started directly, without signing in.
            Phone.Start("TaxCertificateActivity", null);
            Assert.IsType<TaxCertificateActivity>(Phone.Current);

            Do("tap btnTaxCertificate");

            Assert.Equal("Request for 2013/2014 tax statement sent.", Phone.Toasts.Last());
            // After the request the tax certificate screen closes.
            Assert.IsNotType<TaxCertificateActivity>(Phone.Current);
        }
    }
}
