/*
 * Checks the first screen after launch: the login activity with its sign-in controls, the backend
 * environment label and the displayed app version.
 */
using Android.StandIn;
using Android.Widget;
using Xunit;

namespace BelvoTec.Tests
{
    [Collection("phone")]
    public class StartTests : AppTest
    {
        public StartTests(PhoneFixture fixture) : base(fixture) { }

        [Fact]
        public void AppStartsAtTheLoginScreenOnTheQaBackend()
        {
            Assert.IsType<LoginActivity>(Phone.Current);
            Assert.NotNull(Phone.Find("username"));
            Assert.NotNull(Phone.Find("password"));
            Assert.NotNull(Phone.Find("login_button"));
            Assert.NotNull(Phone.Find("change_account_button"));
            Assert.Equal("QA", ((TextView)Phone.Find("environment_type")).Text);
            Assert.EndsWith("5.1", ((TextView)Phone.Find("app_version_number")).Text);
        }
    }
}
