/*
 * Serves the public pages and handles sign-up and login. Checkuser answers a username check as
 * JSON, and SaveUser stores a new account. Verify looks up the name and password, then passes the
 * found User through TempData to the DataAssign action of LoggedIn or Admin, depending on its
 * type. Failures land back on Index with a message in TempData.
 */
using OnlinePharmacy.Models;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace OnlinePharmacy.Controllers
{
    public class HomeController : Controller
    {
        IPharmacyRepository repository;
        public HomeController(IPharmacyRepository o)
        {
            repository = o;
        }
        // GET: Home
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Login()
        {
            return View();
        }
        public ActionResult SignUp()
        {
            return View();
        }
        public ActionResult AboutUs()
        {
            return View();
        }
        public ActionResult ContactUs()
        {
            return View();
        }

        /// <summary>
        /// Returns JSON true when no stored user has exactly this name, otherwise the message
        /// string; the comparison is case-sensitive.
        /// </summary>
        public JsonResult Checkuser(string name)
        {
           List<User> user= repository.GetAllUsers(); 

           foreach (User u in user)
            {
                if (u.name.Equals(name))
                {
                    return Json("User already Exists", JsonRequestBehavior.AllowGet);
                }
            }
            return Json(true, JsonRequestBehavior.AllowGet);
        }

        public ActionResult SaveUser(User s)
        {
            // Any exception from the repository becomes a "not created" message rather than an
            // error page.
            try
            {
                repository.SaveUser(s);
                TempData["message"] = "Account created";
                return RedirectToAction("Index");
            }
            catch (Exception)
            {
                TempData["message"] = "Account not created";
                return RedirectToAction("Index");
            }
            
        }

        public ActionResult Verify()
        {
            string name = Request["name"];
            string pass = Request["pass"];

            User u = repository.GetUserForLogin(name,pass);
            
            // A type other than "User" or "Admin" is handled the same as a failed lookup.
            if (u != null && u.type.Equals("User"))
            {
                TempData["message"] = u;
                return RedirectToAction("DataAssign", "LoggedIn");
            }
            else if(u != null && u.type.Equals("Admin"))
            {
                TempData["message"] = u;
                return RedirectToAction("DataAssign", "Admin");
            }
            TempData["message"] = "User not found";
            return RedirectToAction("Index");
            
        }
    }
}
