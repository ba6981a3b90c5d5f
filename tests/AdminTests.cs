/*
 * Drives the admin pages of the running site over HTTP, with each test logging its own Browser in
 * as the account named admin. Each test builds what it needs (medicines, customers, orders) with
 * names from Browser.Unique, so rows left in the shared database cannot clash with it. Results are
 * read back from the rendered HTML with regexes, or straight from SQLite through Browser.Query.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace OnlinePharmacy.Tests
{
    public class AdminTests
    {
        /// <summary>
        /// Finds the Editmed id in the Viewmed row whose cell ends with the given name: the lazy
        /// [\s\S]*? stops at the first Editmed link after that cell, so
        /// "med7&lt;/td&gt;…Editmed/42" gives "42". No match gives an empty string.
        /// </summary>
        static string EditLink(string viewmed, string name)
        {
            return Regex.Match(viewmed, name + "</td>[\\s\\S]*?Editmed/(\\d+)").Groups[1].Value;
        }

        [Fact]
        public void HomeAndProfileShowTheAdmin()
        {
            var admin = Browser.Admin();
            Assert.Contains("Welcome, admin", admin.Get("/Admin/Index"));
            Assert.Contains("Name: admin", admin.Get("/Admin/ProfileInfo"));
        }

        [Fact]
        public void AddedMedicineIsListedWithItsImageAndRaisesItsCategorysStock()
        {
            var admin = Browser.Admin();
            string category = Browser.Unique("cat"), name = Browser.Unique("med");
            admin.Post("/Admin/Add", Browser.MedicineForm(name, category, 12, name + ".png"));
            // A new category's stock is 1 after its first medicine and 2 after the second Add
            // below, so stock counts the medicines added to the category.
            Assert.Equal("1", Browser.Query("SELECT stock FROM Categories WHERE category1 = '" + category + "'"));
            string image = "/Content/themes/base/Medicines/" + name + ".png";
            // Viewmed must point at the uploaded file under Content/themes/base/Medicines, and
            // fetching that path must return the image bytes. IHDR is the header chunk name that
            // every PNG carries.
            Assert.Contains("src=\"" + image + "\"", admin.Get("/Admin/Viewmed"));
            Assert.Contains("IHDR", admin.Get(image));
            admin.Post("/Admin/Add", Browser.MedicineForm(Browser.Unique("med"), category, 12, "second.jpg"));
            Assert.Equal("2", Browser.Query("SELECT stock FROM Categories WHERE category1 = '" + category + "'"));
        }

        [Fact]
        public void MedicineWithAnotherFileIsNotSavedAndAddmedIsShownAgain()
        {
            var admin = Browser.Admin();
            string name = Browser.Unique("med");
            // A file named .png.txt is refused: the site goes back to the Addmed form and stores
            // no medicine, so a name that merely contains .png is not enough.
            admin.Post("/Admin/Add", Browser.MedicineForm(name, "Tablet", 12, name + ".png.txt", new byte[] { 65 }));
            Assert.Equal("/Admin/Addmed", admin.Path);
            Assert.DoesNotContain(name, admin.Get("/Admin/Viewmed"));
        }

        [Fact]
        public void EditedPriceIsShownAndDelmedRemovesTheMedicine()
        {
            var admin = Browser.Admin();
            string name = Browser.Unique("med");
            admin.Post("/Admin/Add", Browser.MedicineForm(name, "Tablet", 12, name + ".png"));
            string id = EditLink(admin.Get("/Admin/Viewmed"), name);
            string form = admin.Get("/Admin/Editmed/" + id);
            // Editmed's form carries the current image path in a hidden field. Posting it back
            // unchanged keeps the image, as the src check after the edit confirms.
            string image = Regex.Match(form, "name=\"image\" type=\"hidden\" value=\"([^\"]*)\"").Groups[1].Value;
            // Only the price changes, from 12 to 99.
            admin.Post("/Admin/Edit", ("Id", id), ("image", image), ("name", name), ("category", "Tablet"), ("price", "99"), ("potency", "5mg"), ("company", "Acme"), ("description", "d"));
            string viewmed = admin.Get("/Admin/Viewmed");
            Assert.Contains(name + "</td><td>Tablet</td><td>99</td>", viewmed);
            Assert.Contains("src=\"/Content/themes/base/Medicines/" + name + ".png\"", viewmed);
            // Delmed answers with the refreshed list, which must no longer hold the name.
            Assert.DoesNotContain(name, admin.Get("/Admin/Delmed/" + id));
        }

        [Fact]
        public void DeluserRemovesTheCustomer()
        {
            var admin = Browser.Admin();
            string name = Browser.Unique("gone");
            admin.SignUp(name);
            // The new customer's Deluser id is read from Viewuser in the same way EditLink reads
            // Editmed ids.
            string id = Regex.Match(admin.Get("/Admin/Viewuser"), name + "</td>[\\s\\S]*?Deluser/(\\d+)").Groups[1].Value;
            Assert.DoesNotContain(name, admin.Get("/Admin/Deluser/" + id));
        }

        [Fact]
        public void AdminAddedWithSaveadCanLogIn()
        {
            string name = Browser.Unique("adm");
            // Savead is posted from an admin session, and the account it stores must then log in
            // with the posted password.
            Browser.Admin().Post("/Admin/Savead", ("name", name), ("password", "abc"), ("email", "e"), ("num", "1"), ("address", "a"));
            var added = new Browser();
            Assert.Contains("Welcome, " + name, added.LogIn(name, "abc"));
        }

        [Fact]
        public void StatusSetByTheAdminIsSeenByTheCustomerAndDeleteOrderRemovesIt()
        {
            var customer = Browser.Customer();
            int medid = customer.AddMedicine(Browser.Unique("med"), "Tablet", 4);
            // The order's id is taken from its CancelOrder link on the customer's Statuses page.
            string order = Regex.Match(customer.PlaceOrder(medid, 1), "CancelOrder/(\\d+)").Groups[1].Value;
            var admin = Browser.Admin();
            Assert.Contains("<td>" + order + "</td>", admin.Get("/Admin/ViewOrders"));
            // The status the admin sets here is exactly what the customer's Statuses page must
            // show.
            admin.Post("/Admin/EditStatus", ("id", order), ("m", "Shipped"));
            Assert.Contains("<td>Shipped</td>", customer.Get("/LoggedIn/Statuses"));
            Assert.Contains("The order was deleted", admin.Get("/Admin/DeleteOrder/" + order));
            // The closing quote in the pattern keeps, for example, order 12 from matching a link
            // to order 123.
            Assert.DoesNotContain("CancelOrder/" + order + "\"", customer.Get("/LoggedIn/Statuses"));
        }

        [Fact]
        public void SignOutEndsTheAdminsSession()
        {
            var admin = Browser.Admin();
            // Path holds the final URL after redirects, so after SignOut a request for an admin
            // page ends at the site root.
            admin.Get("/Admin/SignOut");
            admin.Get("/Admin/Index");
            Assert.Equal("/", admin.Path);
        }
    }
}
