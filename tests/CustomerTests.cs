/*
 * Exercises what a logged-in customer sees: category browsing, the three searches, orders, the
 * cart, suggestions, the profile and signing out. Each test starts a fresh customer through
 * Browser.Customer and adds medicines as the admin through AddMedicine. It then asserts on the
 * HTML or JSON the site sends back. Names from Browser.Unique keep each test's rows apart in the
 * shared database.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace OnlinePharmacy.Tests
{
    public class CustomerTests
    {
        [Fact]
        public void HomeListsTheCategoriesAndTheChosenCategorysMedicines()
        {
            var customer = Browser.Customer();
            string category = Browser.Unique("cat"), name = Browser.Unique("med");
            customer.AddMedicine(name, category, 10);
            // The s parameter chooses the category. The medicine appears only when its category is
            // chosen, not on the plain /LoggedIn page.
            string page = customer.Get("/LoggedIn?s=" + category);
            Assert.Contains(">" + category + "</a>", page);
            Assert.Contains(name, page);
            Assert.DoesNotContain(name, customer.Get("/LoggedIn"));
        }

        [Fact]
        public void SearchFindsByNameOrShowsNoResult()
        {
            var customer = Browser.Customer();
            string name = Browser.Unique("med");
            customer.AddMedicine(name, "Tablet", 10);
            Assert.Contains(name, customer.Get("/LoggedIn/Search?search=" + name));
            Assert.Contains("No medicine matches", customer.Get("/LoggedIn/Search?search=" + Browser.Unique("none")));
        }

        [Fact]
        public void PriceRangeFindsOnlyTheMedicinesWithin()
        {
            var customer = Browser.Customer();
            string inside = Browser.Unique("med"), outside = Browser.Unique("med");
            // Prices 70010 and 70100 against the range 70000 to 70050: 70000 ≤ 70010 ≤ 70050, so
            // inside is found, while 70100 lies past the upper end.
            customer.AddMedicine(inside, "Tablet", 70010);
            customer.AddMedicine(outside, "Tablet", 70100);
            string page = customer.Get("/LoggedIn/Search2?search2=70000&search3=70050");
            Assert.Contains(inside, page);
            Assert.DoesNotContain(outside, page);
            // A blank lower bound gives no results rather than an open-ended range.
            Assert.Contains("No medicine matches", customer.Get("/LoggedIn/Search2?search2=&search3=70050"));
        }

        [Fact]
        public void QuickSearchAnswersMatchingNamesToPost()
        {
            var customer = Browser.Customer();
            string name = Browser.Unique("quick");
            customer.AddMedicine(name, "Tablet", 10);
            // QuickSearch must answer a POST with a JSON array of label objects, here exactly one,
            // because the unique name matches nothing else.
            Assert.Equal("[{\"label\":\"" + name + "\"}]", customer.Post("/LoggedIn/QuickSearch", ("term", name)));
        }

        [Fact]
        public void OrderIsSavedNotReceivedAtQuantityTimesPriceAndCanBeCancelled()
        {
            var customer = Browser.Customer();
            int id = customer.AddMedicine(Browser.Unique("med"), "Tablet", 7);
            string statuses = customer.PlaceOrder(id, 3);
            // The total is quantity times the medicine's price, 3 × 7 = 21, even though PlaceOrder
            // posts count 0 and no price. The order starts as Not Received with the posted date.
            Assert.Contains("<td>21</td><td>2026-12-13</td><td>Not Received</td>", statuses);
            string order = Regex.Match(statuses, "CancelOrder/(\\d+)").Groups[1].Value;
            // A different customer's cancel request must leave the order untouched, as the next
            // assertion checks.
            Browser.Customer().Get("/LoggedIn/CancelOrder/" + order);
            Assert.Contains("<td>Not Received</td>", customer.Get("/LoggedIn/Statuses"));
            // CancelOrder from the owner answers with the status list, where the order now shows
            // as Cancelled.
            Assert.Contains("<td>Cancelled</td>", customer.Get("/LoggedIn/CancelOrder/" + order));
        }

        [Fact]
        public void CartKeepsItsLinesAndRemovesOnlyTheOneAsked()
        {
            var customer = Browser.Customer();
            int first = customer.AddMedicine(Browser.Unique("med"), "Tablet", 5), second = customer.AddMedicine(Browser.Unique("med"), "Tablet", 6);
            customer.Post("/LoggedIn/AddToCart", ("medid", first.ToString()), ("price", "5"), ("quantity", "1"));
            string cart = customer.Post("/LoggedIn/AddToCart", ("medid", second.ToString()), ("price", "6"), ("quantity", "2"));
            // The cart keeps both lines across requests. Removing the first must leave the second,
            // and no line with medid 0 may appear.
            Assert.Contains("Cart/" + first + "\"", cart);
            Assert.Contains("Cart/" + second + "\"", cart);
            cart = customer.Post("/LoggedIn/RemoveFromCart", ("medid", first.ToString()));
            Assert.DoesNotContain("Cart/" + first + "\"", cart);
            Assert.Contains("Cart/" + second + "\"", cart);
            Assert.DoesNotContain("Cart/0\"", cart);
            // The cart belongs to the session: a fresh customer's cart lacks the first customer's
            // lines.
            Assert.DoesNotContain("Cart/" + second + "\"", Browser.Customer().Get("/LoggedIn/AddToCart"));
        }

        [Fact]
        public void SuggestionIsStoredAndShownToTheAdmin()
        {
            var customer = Browser.Customer();
            string text = Browser.Unique("suggestion");
            customer.Post("/LoggedIn/SaveSuggestion", ("sugg", text));
            // The suggestion is read back on the suggestions page in a separate admin session.
            Assert.Contains(text, Browser.Admin().Get("/Admin/ViewSuggestion"));
        }

        [Fact]
        public void ProfileUpdateKeepsBlankFieldsAndSaveProfileStoresAnAccount()
        {
            var customer = Browser.Customer();
            // Blank fields leave the stored values alone: only the number changes, to 777, and the
            // sign-up email ending in @example.com stays.
            customer.Post("/LoggedIn/UpdateProfile", ("name", ""), ("password", ""), ("email", ""), ("num", "777"), ("address", ""));
            string profile = customer.Get("/LoggedIn/ProfileInfo");
            Assert.Contains("Number: 777", profile);
            Assert.Contains("@example.com", profile);
            string name = Browser.Unique("saved");
            // LoggedIn's SaveUser stores a new account, which Checkuser then reports as taken.
            customer.Post("/LoggedIn/SaveUser", ("name", name), ("password", "abc"), ("email", "e"), ("num", "1"), ("address", "a"));
            Assert.Equal("\"User already Exists\"", customer.Get("/Home/Checkuser?name=" + name));
        }

        [Fact]
        public void AboutAndContactShowTheMenuUntilSignOut()
        {
            var customer = Browser.Customer();
            // Both info pages carry the signed-in menu with its SignOut link. After SignOut,
            // LoggedIn/Index redirects to the root.
            Assert.Contains("/LoggedIn/SignOut", customer.Get("/LoggedIn/AboutUs"));
            Assert.Contains("/LoggedIn/SignOut", customer.Get("/LoggedIn/ContactUs"));
            customer.Get("/LoggedIn/SignOut");
            customer.Get("/LoggedIn/Index");
            Assert.Equal("/", customer.Path);
        }
    }
}
