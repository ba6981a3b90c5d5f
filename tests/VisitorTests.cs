/*
 * Covers a visitor without a session: the sign-up messages, the remote check wired into the
 * sign-up form, and where logging in leads each kind of user.
 */
using Xunit;

namespace OnlinePharmacy.Tests
{
    public class VisitorTests
    {
        [Fact]
        public void SignUpShowsItsMessageOnTheHomePage()
        {
            var browser = new Browser();
            Assert.Contains("Account created", browser.SignUp(Browser.Unique("new")));
            // An empty name is refused with a message, and both answers come back on the home page
            // at /.
            Assert.Contains("Account not created", browser.SignUp(""));
            Assert.Equal("/", browser.Path);
        }

        [Fact]
        public void SignUpFormAsksCheckuserAboutTheName()
        {
            // The form's name field carries unobtrusive remote validation pointed at Checkuser.
            Assert.Contains("data-val-remote-url=\"/Home/Checkuser\"", new Browser().Get("/Home/SignUp"));
        }

        [Fact]
        public void LogInSendsEachKindOfUserToItsOwnPages()
        {
            var browser = new Browser();
            string name = Browser.Unique("cust");
            browser.SignUp(name);
            browser.LogIn(name, "abc");
            // Path records the final URL after redirects: a customer lands on /LoggedIn, a visitor
            // without a session on /, and the admin on /Admin.
            Assert.Equal("/LoggedIn", browser.Path);
            var visitor = new Browser();
            visitor.Get("/LoggedIn");
            Assert.Equal("/", visitor.Path);
            browser.LogIn("admin", "admin");
            Assert.Equal("/Admin", browser.Path);
            Assert.Contains("User not found", browser.LogIn(name, "wrong"));
            // Redirects are not followed here, so the Index answer is judged as sent. After a
            // customer requests DataAssign, the admin home must still show no welcome.
            var customer = new Browser(false);
            customer.LogIn(name, "abc");
            customer.Get("/Admin/DataAssign");
            Assert.DoesNotContain("Welcome", customer.Get("/Admin/Index"));
        }
    }
}
