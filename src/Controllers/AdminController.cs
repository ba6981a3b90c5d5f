/*
 * Serves the admin pages: listing, adding, editing and deleting medicines, users and orders,
 * adding admin accounts, changing order status and reading suggestions. Login state lives in the
 * static ut property, which keeps the admin User in the current session. DataAssign fills it from
 * the User that HomeController.Verify puts in TempData, and SignOut clears it. Every other action
 * checks ut first and redirects to Home/Index when it is null. Most data goes through the injected
 * repository, while the delete actions open their own AccountEntities context.
 */
using OnlinePharmacy.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace OnlinePharmacy.Controllers
{
    public class AdminController : Controller
    {
        IPharmacyRepository repository;
        /// <summary>
        /// Session slot keyed by this controller's full type name; the getter returns null when
        /// there is no HttpContext or session, and the setter then does nothing.
        /// </summary>
        static public User ut
        {
            get
            {
                HttpContext context = System.Web.HttpContext.Current;
                if (context == null || context.Session == null)
                {
                    return null;
                }
                return context.Session[typeof(AdminController).FullName] as User;
            }
            set
            {
                HttpContext context = System.Web.HttpContext.Current;
                if (context != null && context.Session != null)
                {
                    context.Session[typeof(AdminController).FullName] = value;
                }
            }
        }
        /// <summary>
        /// The repository arrives from the Ninject binding of IPharmacyRepository.
        /// </summary>
        public AdminController(IPharmacyRepository o)
        {
            repository = o;
        }

        public ActionResult DataAssign()
        {
            // TempData["message"] can also hold a string from HomeController, in which case the as
            // cast yields null and ut is cleared.
            User u = TempData["message"] as User;
            // Only a User whose type is exactly "Admin" is kept; anything else leaves no admin in
            // the session.
            ut = u != null && u.type.Equals("Admin") ? u : null;
            return RedirectToAction("Index");
        }

        public ActionResult Index()
        {
            if (ut != null)
            {
                return View(ut);
            }
            return RedirectToAction("Index", "Home");
        }

        public ActionResult Addmed()
        {
            if(ut!=null)
            {
                return View(ut);
            }
            return RedirectToAction("Index", "Home");
        }

        public ActionResult Viewmed()
        {
            if(ut!=null)
            {
                List<Medicine> medicine = repository.ViewAllMedicine();

                ViewBag.Admin = ut;
                return View(medicine);
            }
            return RedirectToAction("Index", "Home");
        }

        public ActionResult Viewuser()
        {

            if(ut!=null)
            {
                List<User> users = repository.ViewAllUsers();

                ViewBag.Admin = ut;
                return View(users);
            }
            return RedirectToAction("Index", "Home");
        }

        public ActionResult Delmed(int id)
        {
            if(ut!=null)
            {
                AccountEntities ent = new AccountEntities();
                // First throws InvalidOperationException when no medicine has this id, so the
                // request ends with an error instead of the redirect.
                Medicine me = ent.Medicines.First(x => x.Id == id);
                ent.Medicines.Remove(me);
                ent.SaveChanges();
                return RedirectToAction("Viewmed");
            }
            return RedirectToAction("Index", "Home");
        }
        
        public ActionResult Deluser(int id)
        {
            AccountEntities ent = new AccountEntities();
            if(ut!=null)
            {
                User us = ent.Users.First(x => x.Id == id);
                ent.Users.Remove(us);
                ent.SaveChanges();
                return RedirectToAction("Viewuser");
            }
            return RedirectToAction("Index", "Home");
            
        }

        public ActionResult ViewOrders()
        {
            if(ut!=null)
            {
                List<Order> order = repository.ViewAllOrders();
                ViewBag.Admin = ut;
                return View(order);
            }
            return RedirectToAction("Index", "Home");
        }

        public ActionResult Editmed(int id)
        {
            if(ut!=null)
            {
                ViewBag.Admin = ut;
                Medicine medi = repository.GetMedicineById(id);
                return View(medi);
            } 
            return RedirectToAction("Index", "Home");
            
        }

        public ActionResult ProfileInfo()
        {
            if (ut != null)
            {
                return View(ut);
            }
            return RedirectToAction("Index", "Home");
        }
        /// <summary>
        /// Creates a medicine from the posted form: it raises the stock count of the medicine's
        /// category, saves uploaded images under Content/themes/base/Medicines, and stores the
        /// medicine only if every uploaded file is an image.
        /// </summary>
        public ActionResult Add(Medicine med)
        {
            if(ut!=null)
            {
                int stock = 0;
                bool flag = false;
                List<Category> lc = repository.GetAllCategories();

                // Finds the existing category by exact name match to read its current stock.
                foreach (Category c in lc)
                {
                    if (c.category1 == med.category)
                    {
                        stock = c.stock;
                        flag = true;
                        break;
                    }
                }

                // A category not seen before starts at stock 1.
                if (!flag)
                {
                    Category c = new Category();
                    c.category1 = med.category;
                    c.stock = 1;
                    repository.SaveCategory(c);
                }
                else
                {
                    // Writes a new Category object with the same name and stock plus one; a
                    // category at stock 3 is written back with 4.
                    Category c = new Category();
                    c.category1 = med.category;
                    stock = stock + 1;
                    c.stock = stock;
                    repository.ModifyCategory(c);
                }


                // The category step above has already run, so the count changes whether or not the
                // files below pass.
                int counter = 0;
                for (int count = 0; count < Request.Files.Count; count++)
                {
                    HttpPostedFileBase file = Request.Files[count];

                    string name = System.IO.Path.GetFileName(file.FileName);
                    // The extension test is case-sensitive, so photo.JPG counts as a non-image and
                    // blocks the save; with several images, med.image ends up pointing at the last
                    // one.
                    if (name.EndsWith(".jpg") || name.EndsWith(".jpeg") || name.EndsWith(".png"))
                    {
                        // A file with the same name replaces the one already in the folder.
                        file.SaveAs(Server.MapPath("~/Content/themes/base/Medicines/" + name));
                        med.image = "~/Content/themes/base/Medicines/" + name;
                    }
                    else
                    {
                        counter = counter + 1;
                    }
                }
                // With no uploads at all counter stays 0, so the medicine is saved with whatever
                // image value the form posted.
                if (counter == 0)
                {
                    repository.SaveMedicine(med);
                    return RedirectToAction("Index");
                }
                else
                {
                    return RedirectToAction("Addmed");
                }
            }
            return RedirectToAction("Index", "Home");
        }

        public ActionResult Edit(Medicine m)
        {
            if (ut != null)
            {
                repository.EditMedicine(m);
                return RedirectToAction("Viewmed");
            }
            return RedirectToAction("Index", "Home");
        }

        public ActionResult Addad()
        {
            if (ut != null)
            {
               
                ViewBag.Admin = ut;
               return View();
            }
            return RedirectToAction("Index", "Home");
        }

        public ActionResult Savead(User s)
        {
            if (ut != null)
            {
                try
                {
                    repository.SaveUser(s); //it saves the account as a "User",
                    s.type = "Admin"; //so the type is set after
                    repository.ModifyUser(s);
                    return RedirectToAction("Index");
                }
                catch (Exception)
                {
                    return null;
                }
            }
            return RedirectToAction("Index", "Home");
        }

        /// <summary>
        /// Copies every field of the stored order into a new Order with only status replaced by m,
        /// then passes it to EditOrder.
        /// </summary>
        public ActionResult EditStatus(int id, string m)
        {
            if(ut!=null)
            {
                Order p = repository.GetOrderById(id);
                Order q = new Order();
                q.status = m;
                q.Id = p.Id;
                q.quantity = p.quantity;
                q.price = p.price;
                q.medid = p.medid;
                q.cid = p.cid;
                q.count = p.count;
                q.orddate = p.orddate;
                repository.EditOrder(q);
                return RedirectToAction("ViewOrders");
            }
            return RedirectToAction("Index", "Home");
        }

        public ActionResult DeleteOrder(int id)
        {
            AccountEntities ent = new AccountEntities();
            if (ut != null)
            {
                Order od = ent.Orders.First(x => x.Id == id);
                ent.Orders.Remove(od);
                ent.SaveChanges();
                // Renders the DeleteOrder view rather than redirecting back to the order list.
                return View();
            }
            return RedirectToAction("Index", "Home");
        }
        public ActionResult SignOut()
        {
            if (ut != null)
            {
                // Clearing ut removes the admin User from the session, so later admin actions
                // redirect to Home.
                ut = null;
                return RedirectToAction("Index", "Home");
            }
            return RedirectToAction("Index", "Home");
        }

        public ActionResult ViewSuggestion()
        {
            if (ut != null)
            {
                List<Suggestion> suggestion = repository.GetSuggestions();
                ViewBag.Admin = ut;
                return View(suggestion);
            }
            return RedirectToAction("Index", "Home");
        }
    }
}
