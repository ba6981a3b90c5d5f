/*
 * Implements the repository on Entity Framework, with each method opening its own AccountEntities
 * context for one query or one change. Reads run at once through ToList or First, so callers get
 * plain lists and objects. Writes either Add a new object or attach the caller's object with an
 * EntityState, then call SaveChanges. No state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace OnlinePharmacy.Models
{
    public class PharmacyRepository : IPharmacyRepository
    {
        public void SaveUser(User o)
        {
            AccountEntities db=new AccountEntities();
            // Every registration is stamped "User"; ViewAllUsers keeps only that type, while
            // GetAllUsers returns all users.
            o.type = "User";
            db.Users.Add(o);
            db.SaveChanges();
        }

        public User GetUserForLogin(string n, string p)
        {
            AccountEntities db = new AccountEntities();
            // Both name and password must match; FirstOrDefault yields null when nothing matches,
            // so callers must check for null.
            var res = db.Users.FirstOrDefault(x => x.name == n && x.password == p);
            return res;

        }

        public List<Medicine> GetAuto(string s)
        {
            AccountEntities s1 = new AccountEntities();
            // Substring search: s = "pa" returns every medicine with "pa" anywhere in its name.
            var res = s1.Medicines.Where(x => x.name.Contains(s)).ToList();
            return res;
        }

        public List<Medicine> GetMedicine()
        {
            AccountEntities db = new AccountEntities();
            // Loads every medicine, the same result as ViewAllMedicine.
            var q1 = db.Medicines.Select(x => x).ToList();
            return q1;

        }

        public Medicine GetMedicineById(int id)
        {
            AccountEntities p = new AccountEntities();
            // First throws InvalidOperationException when no medicine has this Id.
            var res = p.Medicines.Where(s => s.Id == id).First();
            return res;
        }

        public void SaveOrder(Order o)
        {
            AccountEntities p = new AccountEntities();
            p.Orders.Add(o);
            p.SaveChanges();
        }

        public void ModifyUser(User s)
        {
            AccountEntities ac = new AccountEntities();
            // Marking Modified attaches s and makes SaveChanges overwrite every mapped column from
            // it. So s must be fully populated, and its key must match an existing row, or EF
            // raises a concurrency error.
            ac.Entry(s).State = System.Data.Entity.EntityState.Modified;
            ac.SaveChanges();
        }

        public List<Category> GetAllCategories()
        {
            AccountEntities db = new AccountEntities();
            var res = db.Categories.Select(x => x).ToList();
            return res;
        }

        public List<User> GetAllUsers()
        {
            AccountEntities ac = new AccountEntities();
            var v = ac.Users.Select(x => x).ToList();
            return v;
        }

        public void SaveCategory(Category c)
        {
            AccountEntities ac=new AccountEntities();
            ac.Categories.Add(c);
            ac.SaveChanges();
        }

        public void ModifyCategory(Category c)
        {
            AccountEntities acc=new AccountEntities();
            // Same full overwrite as ModifyUser, keyed by c.
            acc.Entry(c).State = System.Data.Entity.EntityState.Modified;
            acc.SaveChanges();
        }
        public List<Medicine> ViewAllMedicine()
        {
            AccountEntities acc = new AccountEntities();
            var query = acc.Medicines.Select(x => x).ToList();
            return query;
        }
        public List<User> ViewAllUsers()
        {
            AccountEntities acc = new AccountEntities();
            // Keeps only rows stamped "User" by SaveUser.
            var res = acc.Users.Where(x => x.type == "User").Select(x => x).ToList();
            return res;

        }

        public void DeleteMedicine(Medicine u)
        {
            AccountEntities acc = new AccountEntities();
            // Deleted attaches u and deletes by key alone; if the row is absent, SaveChanges
            // throws.
            acc.Entry(u).State = System.Data.Entity.EntityState.Deleted;
            acc.SaveChanges();

        }

        public User GetUserById(int id)
        {
            AccountEntities ac = new AccountEntities();
            // Throws when the Id is absent.
            var res = ac.Users.Where(s => s.Id == id).First();
            return res;
        }

        public void SaveMedicine(Medicine m)
        {
            AccountEntities ac = new AccountEntities();
            ac.Medicines.Add(m);
            ac.SaveChanges();
        }

        public List<Order> GetOrdersForUser(int id)
        {
            AccountEntities acc = new AccountEntities();
            // When no order has a matching cid, the result is an empty list, not null.
            var res = acc.Orders.Where(x => x.cid == id).Select(x => x).ToList();
            return res;
        }

        public void EditMedicine(Medicine m)
        {
            AccountEntities ac = new AccountEntities();
            // Full overwrite keyed by m, as in ModifyUser.
            ac.Entry(m).State = System.Data.Entity.EntityState.Modified;
            ac.SaveChanges();
        }

        public List<Order> ViewAllOrders()
        {
            AccountEntities ac = new AccountEntities();
            var res = ac.Orders.Select(x => x).ToList();
            return res;
        }

        public Order GetOrderById(int id)
        {
            AccountEntities ac = new AccountEntities();
            // Throws on an absent Id, like GetMedicineById.
            var res = ac.Orders.Where(s => s.Id == id).First();
            return res;
        }

        public void EditOrder(Order o)
        {
            AccountEntities ac = new AccountEntities();
            // Full overwrite from o; any unset fields are written as their default values.
            ac.Entry(o).State = System.Data.Entity.EntityState.Modified;
            ac.SaveChanges();
        }

        public void DeleteOrder(Order o)
        {
            AccountEntities ac = new AccountEntities();
            // Deletes by o's key, as DeleteMedicine does.
            ac.Entry(o).State = System.Data.Entity.EntityState.Deleted;
            ac.SaveChanges();

        }

        public void SaveSuggestion(Suggestion s)
        {
            AccountEntities acc = new AccountEntities();
            acc.Suggestions.Add(s);
            acc.SaveChanges();
        }

        public List<Suggestion> GetSuggestions()
        {
            AccountEntities acc = new AccountEntities();
            var res=acc.Suggestions.Select(x => x).ToList();
            return res;
        }
    }
}
