/*
 * Drives the login screen's account flows by sending text commands to the phone. It checks each
 * result three ways: the current activity, the last toast or the rendered screen text, and the
 * state of the fake server the fixture holds. One-time pins are read straight from that server
 * state, so no SMS or email has to arrive. Expiry is tested by moving a stored pin's Issued time
 * an hour back before the pin is typed. The class is in the "phone" collection, so xUnit does not
 * run it in parallel with other classes of that collection.
 */
using System;
using System.Linq;
using Android.StandIn;
using Android.Widget;
using Xunit;

namespace BelvoTec.Tests
{
    // The login screen's "change account" jobs (register, forgot password, change password), fingerprint sign-in and push.
    // Password changes use users of their own (account1, account2 in data.json) so member1 keeps signing in.
    [Collection("phone")]
    public class AccountTests : AppTest
    {
        /// <summary>
        /// xUnit passes the fixture in, and the base class exposes it as Fixture, through which the
        /// tests reach the fake server's State.
        /// </summary>
        public AccountTests(PhoneFixture fixture) : base(fixture) { }

        /// <summary>
        /// LastOrDefault yields null when no toast has been shown, so an Assert.Equal against a
        /// message fails with a mismatch instead of throwing.
        /// </summary>
        static string LastToast => Phone.Toasts.LastOrDefault();

        // Sign-in loads the member on a worker thread with no progress dialog: wait for the screen it ends on.
        static void WaitFor<T>() => Until(() => Phone.Current is T, 30000);

        /// <summary>
        /// Opens the change-account dialog, takes its first choice (register), fills the form and
        /// submits. Both password fields get Secret123, so the match check passes. channelItem is
        /// the spinner row for how the pin is sent: with "1" and an email address the verify screen
        /// says the pin was emailed, and with "0" and a cellphone number it says SMS.
        /// </summary>
        static void Register(string member, string dependant, string user, string channelItem, string destination)
        {
            Do("tap change_account_button", "dialog 0",
                "type memberNumberEditText " + member, "type dependantNumberEditText " + dependant,
                "type userNameEditText " + user, "type passwordEditText Secret123", "type reTypePasswordEditText Secret123",
                "item sendOptionSpinner " + channelItem, "type otpDestinationEditText " + destination, "tap createAccountButton");
        }

        [Fact]
        public void RegisterWithTheOneTimePinThenSignIn()
        {
            Register("1000001", "1", "lerato", "1", "lerato.mokoena@example.com");
            Assert.IsType<VerifyAccountActivity>(Phone.Current);
            Assert.Contains("One-time password was emailed to lerato.mokoena@example.com.", Screen);

            // The right pin is read from the server state. After verifying, the app returns to
            // login with the new user name filled in, as the next asserts check.
            Do("type otpEditText " + Fixture.Server.State.OneTimePassword, "tap verifyButton");
            Assert.IsType<LoginActivity>(Phone.Current);
            Assert.Equal("Your account has been verified. You can now log in.", LastToast);
            Assert.Equal("lerato", ((EditText)Phone.Find("username")).Text);

            // Signing in as soon as the account is verified shows that it is now active on the
            // server.
            Do("tap login_button");
            WaitFor<MetroTileActivity>();
            Assert.IsType<MetroTileActivity>(Phone.Current);
        }

        [Fact]
        public void RegisterChecksItsFieldsAndShowsTheServersRefusal()
        {
            // The user count is taken first so the test can show later that the refused form
            // created no user.
            int users = Fixture.Server.State.Users.Count;
            // With nothing typed, the first check to fail is the member number.
            Do("tap change_account_button", "dialog 0", "tap createAccountButton");
            Assert.Equal("Please capture your member number.", LastToast);

            // The spinner is left on its first row, which is SMS, so the missing destination is
            // asked for as a cellphone number.
            Do("type memberNumberEditText 1000001", "type dependantNumberEditText 0", "type userNameEditText someone",
                "type passwordEditText Secret123", "type reTypePasswordEditText Secret123", "tap createAccountButton");
            Assert.Equal("Please capture your cellphone number.", LastToast);
            Assert.Equal(users, Fixture.Server.State.Users.Count);

            // The other fields keep what was typed, so the form now passes the screen's checks.
            // The server then refuses the unknown member, and the screen stays open for a
            // correction.
            Do("type memberNumberEditText 9999999", "type otpDestinationEditText 0825550999", "tap createAccountButton");
            Assert.IsType<CreateAccountActivity>(Phone.Current);
            Assert.Equal("Membership number 9999999 was not found.", LastToast);
        }

        [Fact]
        public void VerifyDeniesAWrongPinAndAnOldPinHasExpired()
        {
            // Channel row 0 sends the pin by SMS.
            Register("1000001", "2", "kabelo", "0", "0825550103");
            Assert.Contains("One-time password was send via SMS to 0825550103.", Screen);

            // A wrong pin is refused by a toast and the verify screen stays.
            Do("type otpEditText 000000", "tap verifyButton");
            Assert.IsType<VerifyAccountActivity>(Phone.Current);
            Assert.Equal("The verification key is not valid.", LastToast);

            // Pins are kept per user name. Moving this one's Issued time an hour back makes even
            // the right pin count as expired.
            Fixture.Server.State.Pins["kabelo"].Issued = DateTime.Now.AddHours(-1);
            Do("type otpEditText " + Fixture.Server.State.OneTimePassword, "tap verifyButton");
            // Expiry is reported in a dialog rather than a toast. Closing it leads back to login,
            // and the server still marks the user unverified.
            Assert.Contains("The verification key has expired.", Screen);
            Do("dialog OK");
            Assert.IsType<LoginActivity>(Phone.Current);
            Assert.Equal("unverified", Fixture.Server.State.FindUser("kabelo").Status);
        }

        [Fact]
        public void ForgotPasswordSetsANewPasswordThatSignsIn()
        {
            // Dialog row 1 is forgot password. With the spinner on SMS, the destination must be
            // the cellphone number on record for account2.
            Do("tap change_account_button", "dialog 1", "type userNameEditText account2", "type otpDestinationEditText 0825550122", "tap submitButton");
            Assert.IsType<ForgotPasswordChangeActivity>(Phone.Current);
            Assert.Contains("One-time password was send via SMS to 0825550122.", Screen);

            // The pin typed below is read after the resend, so it is whatever pin the server holds
            // at that point.
            Do("tap resendOtpButton");
            Assert.Equal("OTP successfully resent.", LastToast);

            Do("type otpEditText " + Fixture.Server.State.OneTimePassword, "type passwordEditText Forgot123", "type reTypePasswordEditText Forgot123",
                "tap changePasswordButton");
            // On success the login screen comes back with both the user name and the new password
            // filled in, so tapping login needs no typing.
            Assert.IsType<LoginActivity>(Phone.Current);
            Assert.Equal("account2", ((EditText)Phone.Find("username")).Text);
            Assert.Equal("Forgot123", ((EditText)Phone.Find("password")).Text);

            Do("tap login_button");
            WaitFor<MetroTileActivity>();
            Assert.IsType<MetroTileActivity>(Phone.Current);
        }

        [Fact]
        public void ForgotPasswordRefusesAStrangerAndAnOldPinHasExpired()
        {
            // Spinner row 1 chooses email. An address that does not match the user's record is
            // refused, and the screen stays.
            Do("tap change_account_button", "dialog 1", "type userNameEditText account2", "item sendOptionSpinner 1",
                "type otpDestinationEditText someone@example.com", "tap submitButton");
            Assert.IsType<ForgotPasswordActivity>(Phone.Current);
            Assert.Equal("The email address or cellphone number does not match our records.", LastToast);

            // The spinner keeps the email row, so only the address is retyped.
            Do("type otpDestinationEditText account2@example.com", "tap submitButton");
            Assert.Contains("One-time password was emailed to account2@example.com.", Screen);

            // The pin is backdated as in the verify test; here the expiry shows up on the
            // change-password step.
            Fixture.Server.State.Pins["account2"].Issued = DateTime.Now.AddHours(-1);
            Do("type otpEditText " + Fixture.Server.State.OneTimePassword, "type passwordEditText Forgot456", "type reTypePasswordEditText Forgot456",
                "tap changePasswordButton");
            Assert.Contains("The one time password has expired.", Screen);
            Do("dialog OK");
            Assert.IsType<LoginActivity>(Phone.Current);
        }

        [Fact]
        public void ChangePasswordThenSignInWithTheNewOne()
        {
            // Dialog row 2 is change password, and Passw0rd! is account1's password as seeded.
            // This test leaves that password changed.
            Do("tap change_account_button", "dialog 2", "type editTextCPassUserName account1", "type editTextCPassOldPassword Passw0rd!",
                "type editTextCPassNewPassword Changed123", "type editTextCPassReTypePassword Changed123", "tap buttonChangePassword");
            Assert.IsType<LoginActivity>(Phone.Current);
            Assert.Equal("Your password has been changed.", LastToast);

            // Signing in with the new password shows that the server stored it.
            SignIn("account1", "Changed123");
            WaitFor<MetroTileActivity>();
            Assert.IsType<MetroTileActivity>(Phone.Current);
        }

        [Fact]
        public void ChangePasswordKeepsItsRulesAndRefusesAWrongOldPassword()
        {
            // The screen's rules fail one at a time in this order: spaces, then length, then the
            // match; each step retypes only the fields it changes. The old password is wrong
            // whether or not the previous test has already changed account1's password, so the
            // test holds in any run order.
            Do("tap change_account_button", "dialog 2", "type editTextCPassUserName account1", "type editTextCPassOldPassword wrongpass",
                "type editTextCPassNewPassword has spaces1", "type editTextCPassReTypePassword has spaces1", "tap buttonChangePassword");
            Assert.Equal("Please remove spaces from new password.", LastToast);

            Do("type editTextCPassNewPassword short", "type editTextCPassReTypePassword short", "tap buttonChangePassword");
            Assert.Equal("New password must be at least 8 characters long.", LastToast);

            Do("type editTextCPassNewPassword Another123", "type editTextCPassReTypePassword Another124", "tap buttonChangePassword");
            Assert.Equal("Passwords do not match.", LastToast);

            // With all local rules met, the request reaches the server, which refuses the old
            // password and leaves the screen open.
            Do("type editTextCPassReTypePassword Another123", "tap buttonChangePassword");
            Assert.IsType<PasswordChangeActivity>(Phone.Current);
            Assert.Equal("Username or old password invalid", LastToast);
        }

        [Fact]
        public void WithoutFingerprintHardwareTheFingerprintButtonIsHidden()
        {
            // Without fingerprint hardware the button is not on the screen at all, and no
            // fingerprint dialog opens by itself.
            Assert.Null(Phone.Find("fingerprint_button"));
            Assert.Null(Phone.OpenDialog);
        }

        [Fact]
        public void PushTokenGoesWithTheLoginAndATappedNotificationOpensTheFeed()
        {
            SignIn();
            WaitFor<MetroTileActivity>();
            // The last login request the server recorded must carry the stub's push token in
            // NotificationKey.
            var login = Fixture.Server.State.Submissions.Last(s => s.Request == "MobileLoginRequest");
            Assert.Equal(Firebase.Iid.FirebaseInstanceId.Instance.Token, login.Fields["NotificationKey"]);

            // A data message with these pairs goes to the app's messaging service, which posts a
            // notification with the title and text checked next.
            Do("push memberNumber=1000001 appMessageType=Feed");
            Assert.Contains("[notification] Notification received.: Click here to open app.", Screen);

            // Tapping the notification opens the login screen and clears the notification from the
            // phone.
            Do("notification 0");
            Assert.IsType<LoginActivity>(Phone.Current);
            Assert.Empty(Phone.Notifications);

            // After signing in again, the app goes to the feed named in the pushed message instead
            // of to the tiles.
            SignIn();
            WaitFor<FragmentContainerActivity>();
            Assert.Equal("Feed", Phone.Current.Title);
        }
    }
}
