using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using OnlinePharmacy.Models;

namespace OnlinePharmacy.Controllers
{
    public class LoggedInController : Controller
    {
        /// <summary>
        /// Although static, this is backed by the current request's session, so each visitor has a
        /// separate cart. It only works while an HTTP request is running, because
        /// HttpContext.Current is null outside one.
        /// </summary>
        public static List<Order> cart //kept in each user's session
        {
            get { return System.Web.HttpContext.Current.Session["cart"] as List<Order>; }
            set { System.Web.HttpContext.Current.Session["cart"] = value; }
        }
        public ActionResult DataAssign()
        {

            // TempData holds a value only for the next read. If "message" is absent or not a User,
            // ut becomes null and Index sends the visitor to Home.
            ut = TempData["message"] as User;//After retrieving all valid records succesfully
            //user table tempdata["message"] is assigned to ut
            return RedirectToAction("Index"); //Redirects to the homepage of the system

        }

        private IPharmacyRepository repository; //This is the variable of the interface IPharmacyRepository. It is used to call the methods defined in this interface.

        public LoggedInController(IPharmacyRepository r)
        {
            // This runs each time the controller is created, so every action can call cart.Add or
            // cart.RemoveAll without a null check.
            cart = cart ?? new List<Order>();
            repository = r;
        }

        /// <summary>
        /// The session key is this type's full name, so a session holds at most one logged-in user,
        /// and setting null logs that session out.
        /// </summary>
        public static User ut //the logged-in user, kept in each user's session
        {
            get { return System.Web.HttpContext.Current.Session[typeof(LoggedInController).FullName] as User; }
            set { System.Web.HttpContext.Current.Session[typeof(LoggedInController).FullName] = value; }
        }

        // Whenever user saves his profile, ActionResult "SaveUser" is called
        //and parameter "User s" is the information which user enters which is to be replaced by the past records in the database using repository.

        public ActionResult SaveUser(User s)
        {
            //If the user has logged into his account -otherwise shows login page

            if (ut != null)
            {
                //Writes "User available in the view. So, in the _Layout.cshtml it can only be accessed by ViewBag.User and not Model.User"
                ViewBag.User = ut;//Logged in user put into ViewBag.User
                // The posted user is saved as sent, and the session user is not reloaded, so
                // ViewBag.User still shows the values from before the save.
                repository.SaveUser(s); //The user's details are saved in the database using the SaveUser method of the repository
                return View("Index");//After saving, the homepage is shown.
            }
            else
                return RedirectToAction("Index", "Home");//If "Save Profile" button is pressed when no user was logged in, it redirects to login page.
        }

        //The Method called when "Search" button is clicked on the website
        public ActionResult Search()
        {
            AccountEntities ee = new AccountEntities();
            int count;
            List<Medicine> k;
            //If user is logged into his account
            if (ut != null)
            {
                //User info is put into the view using ViewBag.User so that it can be accessed from _Layout.cshtml
                ViewBag.User = ut;
                try
                {
                    //The string that user has entered in the search box is saved into variable
                    string search = Request["search"];
                    // Search text in the name or in the category is enough for a match. Any
                    // exception while reading or querying is shown as NoResult rather than an
                    // error page.
                    count = 0;
                    //Whichever record contains the part of the string in the search box or the string matches with category name in the database, it is saved in the list k
                    k = (from a in ee.Medicines
                         where a.name.Contains(search) || a.category.Contains(search)
                         select a).ToList<Medicine>();
                    // After this loop count equals k.Count, so only an empty list leads to
                    // NoResult.
                    foreach (Medicine z in k)
                    {
                        count++;//number of records stored in variable for checking
                    }
                    //If number of records are not 0, this means we have something in the list.
                    if (count != 0)
                    {
                        // Both searches share the "Search" view, which receives a list of
                        // Medicine.
                        return View("Search", k);
                    }
                    else
                        return View("NoResult"); //If the number of records is 0, nothing relates to the string that user has typed. So "No Results View" is displayed to the user.
                }
                //Again, if no results, "No results view" is shown
                catch (Exception e)
                {
                    return View("NoResult");
                }


            }
            else
                return RedirectToAction("Index", "Home"); //If the user is not logged in, redirect to login page.

        }
        //The method called when user searches medicines by a price range
        public ActionResult Search2()
        {
            AccountEntities ee = new AccountEntities();
            int count;
            List<Medicine> k;
            //Just like in method Search, if user is logged in
            if (ut != null)
            {
                ViewBag.User = ut;//user info is put in the view.
                count = 0;
                //Two integers p and t are initialized with values of the two textboxes that user has entered as range
                int p, t; //for lower part and upper part; if one isn't a number, nothing is found
                // If either box is missing or not an integer, the search stops here. If the lower
                // bound is above the upper one, the range matches nothing and NoResult is shown.
                if (!Int32.TryParse(Request["search2"], out p) || !Int32.TryParse(Request["search3"], out t)) { return View("NoResult"); }


                //Medicines are saved from database, whose price is between p and t i.e. in the specified range.
                k = (from a in ee.Medicines
                     where a.price >= p && a.price <= t
                     select a).ToList<Medicine>();
                foreach (Medicine z in k)
                {
                    count++;
                }
                //If number of records are not 0, we return the Search view in which these records are shown
                if (count != 0)
                {
                    return View("Search", k);
                }
                else
                    return View("NoResult");//else a No results view is sent to the user.

            }
            else
                return RedirectToAction("Index", "Home"); //If user isnt logged in, redirect to login page

        }
        //When the home of website is shown, Index Action Method is called.
        public ActionResult Index(string s = "Syrup")
        {
            //If user is logged in, write user info in view 
            if (ut != null)
            {
                //First we get medicines list from database accoring to the category string parameter using linq
                List<Category> f = repository.GetAllCategories();
                // All medicines are fetched and then filtered in memory on an exact category
                // match. With no argument the category "Syrup" is shown.
                List<Medicine> e = (from x in repository.GetMedicine()
                                    where x.category == s
                                    select x).ToList<Medicine>();
                ViewBag.User = ut;
                ViewBag.cat = f;
                return View(e); //then that list is sent to the Index.cshtml and that data is shown in the homepage of the site


            }
            else
                return RedirectToAction("Index", "Home"); //if no user logged in, then header part menu isnt shown and user is in the
                                                          //login page, since that page contains login parts only.

        }
        //When AboutUs button is clicked, About UsView should by reached.
        public ActionResult AboutUs()
        {
            //If user logged in, then write in view
            if (ut != null)
            {
                ViewBag.User = ut;
                //Return the About Us Vieww
                return View(ut);

            }
            else
                return RedirectToAction("Index", "Home");//else redirect to login page

        }



        //When Contact Us button is clicked, Contact Us View should be reached
        public ActionResult ContactUs()
        {

            //If user logged in, then write in view
            if (ut != null)
            {
                ViewBag.User = ut;

                return View(ut);
            }
            else
                return RedirectToAction("Index", "Home"); //Redirected to login page.
        }

        //When Submit order button is clicked, submit order view should be displayed
        public ActionResult Order(int id)
        {
            //If user logged in write in view.
            if (ut != null)
            {
                //retrieve medicine from db with the given medicine ID
                Medicine m = repository.GetMedicineById(id);
                ViewBag.User = ut;
                //Return the medicine to the Order view
                return View(m);
            }
            else
                return RedirectToAction("Index", "Home");
        }
        //The method when Profile button is clicked
        public ActionResult ProfileInfo()
        {
            if (ut != null)
            {
                ViewBag.User = ut;
                return View(ut);
            }
            else
                return RedirectToAction("Index", "Home");
        }
        //When user clicks Details on a Medicine, this method is called and is sent the medicine ID of that medicine.
        public ActionResult Meddet(int id)
        {
            //If user logged in, write in view
            if (ut != null)
            {
                //We retrieve Medicine records from db using the id given
                Medicine m = repository.GetMedicineById(id);
                ViewBag.User = ut;
                //Return this medicine data in Medicine Details View. 
                return View(m);
            }
            else
                return RedirectToAction("Index", "Home");//else redirect to login page
        }

        //When Place Order btn is clicked in Meddet View, this method is called and the order info is given as parameter
        public ActionResult SaveOrder(Order o)
        {
            //If user is logged in, then we save the order
            if (ut != null)
            {   //The order is marked as not received and the count of order, indicating when the order is placed relatively, is increased.
                //The medicine's price is multiplied by the ordered quantity, and the order is the logged-in user's.
                o.status = "Not Received";
                // This adds one to the posted count. If the form omits it, the binder leaves 0 and
                // the order is saved with 1.
                o.count = o.count + 1;
                // The posted cid is overwritten, so an order is always filed under the session
                // user whatever the form sends.
                o.cid = ut.Id;
                // The unit price comes from the stored medicine, not the form. For example, a
                // price of 25 with a quantity of 3 stores 75.
                int m = repository.GetMedicineById(o.medid).price;
                int x = o.quantity;
                o.price = m * x;
                //Call save order function of repository to save the order in the db
                repository.SaveOrder(o);
                //redirect to homepage.
                return RedirectToAction("Index");
            }
            else
                return RedirectToAction("Index", "Home");
        }

        //Method called when "Statuses" Btn is clicked on the Page.
        public ActionResult Statuses()
        {
            //If not logged in show Login part by redirecting to login part
            if (ut == null)
            {
                // This goes to this controller's Index, which redirects again to Home because no
                // user is logged in.
                return RedirectToAction("Index");
            }
            else //if logged in, write user info in view
            {
                ViewBag.User = ut;
                //We get all the oreders corresponding to the acc id and sent to View "Oders" for shownig in the Orders page 
                List<Order> l = repository.GetOrdersForUser(ut.Id);

                return View(l);

            }
        }

        public ActionResult CancelOrder(int id)
        {
            //If user is logged in
            if (ut != null)
            {
                //We fetch the order id according to the user info from db
                Order o = repository.GetOrderById(id);
                // Another user's order id leaves the order untouched and just shows the caller's
                // own list.
                if (o.cid != ut.Id) { return RedirectToAction("Statuses"); } //only the user's own orders are cancelled
                //We save the order in another object of same type
                Order o2 = new Order();
                //To change its status...We are doing this beacuse we want to keep the temporal relation of orders
                o2.status = "Cancelled";
                //and change the status as cancelled beacuse it isnt changing status from db
                o2.Id = o.Id;
                o2.quantity = o.quantity;
                o2.price = o.price;
                o2.medid = o.medid;
                o2.cid = o.cid;
                o2.count = o.count;

                o2.orddate = o.orddate;
                repository.EditOrder(o2);

                return RedirectToAction("Statuses");
            }
            else
                return RedirectToAction("Index", "Home");

        }


        //When Suggestions btn is clicked, Suggestions views is called.
        public ActionResult Suggestions()
        {
            //If user is logged in
            if (ut != null)
            {
                ViewBag.User = ut;
                return View();
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }
        //when SubmitSuggestions button is clicked, ActionMethod Save Suggestions is called
        public ActionResult SaveSuggestion(Suggestion s)
        {
            //If user is logged in
            if (ut != null)
            {
                //save suggestion in db, as the logged-in user's
                s.cid = ut.Id;
                repository.SaveSuggestion(s);
                return RedirectToAction("Index");
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }
        //Method is called when User Types in the quick search auto complete box. This method gives a string of given term to the plugin which then prints
        //suggestions when partial string words are matched with record names.
        public ActionResult QuickSearch(string term)
        {
            //If user is logged in
            if (ut != null)
            {
                //We get all medicine names from the medicine list whose starting chars match the given term input by the user.
                IEnumerable<object> collection = repository.GetAuto(term).Select(a => new { label = a.name });
                // With DenyGet, MVC refuses to return this JSON to a GET request, so the
                // autocomplete must POST.
                return Json(collection, JsonRequestBehavior.DenyGet);
            }
            else
            {
                return RedirectToAction("Index", "Home");//if user not logged in, redirect to login
            }
        }
        //When User clicks on "Add to cart" btn, this method is called.
        //We add the item in a list of orders and display on the cart page
        public ActionResult AddToCart(Order op)
        {
            //If user is logged in
            if (ut != null)
            {
                // A new Order is built instead of keeping the bound one. Status "Cancelled", Id 1
                // and count 1 are fixed values for cart lines, while price and cid are taken from
                // the form unchanged.
                Order o2 = new Order();
                o2.status = "Cancelled";
                o2.Id = 1;
                o2.quantity = op.quantity;
                o2.price = op.price;
                o2.medid = op.medid;
                o2.cid = op.cid;
                o2.count = 1;

                o2.orddate = op.orddate;
                ViewBag.User = ut;
                if (op.medid != 0) { LoggedInController.cart.Add(o2); } //RemoveFromCart comes back here with no line to add
                return View(cart);
            }
            else
                return RedirectToAction("Index", "Home");
        }

        //This method is called when a Medicine on cart page is clicked, so that it goes back to the Medicine details page.
        public ActionResult Cart(int id)
        {
            if (ut != null)
            {
                Medicine m = repository.GetMedicineById(id);
                ViewBag.User = ut;
                return View(m);
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }

        //Method called when a order is removed from the cart page. 
        public ActionResult RemoveFromCart(Order op)
        {
            if (ut != null)
            {
                // Every line with this medid is removed, including duplicates. An unknown medid
                // removes nothing.
                cart.RemoveAll(x => x.medid == op.medid); //We remove that medicine's line from the order list 
                // This redirect is a GET with no form values, so op.medid binds as 0 and AddToCart
                // shows the cart without adding a line.
                return RedirectToAction("AddToCart"); //and then the cart is displayed again to the user.
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }

        //This method is called when the user wants to edit his profile and profile edit button is clicked on.
        public ActionResult EditProfile()
        {
            if (ut != null)
            {
                ViewBag.User = ut;
                return View();
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }

        //This method is called when a user signs out of his account.
        public ActionResult SignOut()
        {
            if (ut != null)
            {
                // Only the user is cleared. The cart list stays in the session.
                ut = null;
                return RedirectToAction("Index", "Home");
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }

        //When user updates his profile
        public ActionResult UpdateProfile(User s)
        {
            //If user is logged in
            if (ut != null)
            {
                //We get all unmodified users details from db using linq
                User u = repository.GetUserById(ut.Id);
                // Id is taken from the stored user and type is forced to "User", so the form
                // cannot redirect the edit to another account or change the role.
                s.Id = u.Id;
                s.type = "User";
                //If the places that use didnt change are null(not touched or if clicked not entered anything) in the form then
                //We write the info of the unmodified fields from database to the s class object.
                if (s.name == null) { s.name = u.name; }
                if (s.password == null) { s.password = u.password; }
                if (s.email == null) { s.email = u.email; }
                if (s.num == null) { s.num = u.num; }
                if (s.address == null) { s.address = u.address; }
                //Save the changes in the database
                repository.ModifyUser(s);
                // The session user is reloaded after saving, so later pages show the updated
                // profile.
                ut = repository.GetUserById(ut.Id);
                return RedirectToAction("Index");

            }
            else
                return RedirectToAction("Index", "Home");

        }
    }
}
