/*
 * Checks Checkuser's JSON answers for the sign-up form (a quoted message for a taken name, true
 * for a free one) and that paths under /api reach Web API.
 */
using Xunit;

namespace OnlinePharmacy.Tests
{
    public class StartTests
    {
        [Fact]
        public void SignedUpNameIsTakenAndAnUnusedOneIsFree()
        {
            var browser = new Browser();
            string name = Browser.Unique("taken");
            browser.SignUp(name);
            Assert.Equal("\"User already Exists\"", browser.Get("/Home/Checkuser?name=" + name));
            Assert.Equal("true", browser.Get("/Home/Checkuser?name=" + Browser.Unique("free")));
        }

        [Fact]
        public void WebApiRouteIsRegistered()
        {
            // The text is Web API's own not-found message, so it appears only when the request
            // reaches Web API.
            Assert.Contains("No HTTP resource was found", new Browser().Get("/api/anything"));
        }
    }
}
