/*
 * Declares the data-access contract for saving, loading, editing and deleting users, medicines,
 * categories, orders and suggestions. It also covers a login lookup by name and password and a
 * name search for medicines.
 */
using System.Collections.Generic;
using System.Web;

namespace OnlinePharmacy.Models
{
    public interface IPharmacyRepository
    {
        void SaveUser(User o);
        /// <summary>
        /// Takes the name, then the password; the implementation in PharmacyRepository returns null
        /// when nothing matches.
        /// </summary>
        User GetUserForLogin(string n, string p);
        List<User> GetAllUsers();
        List<Medicine> GetMedicine();
        List<Medicine> GetAuto(string s);
        void ModifyCategory(Category c);
        void ModifyUser(User s);
        List<Category> GetAllCategories();
        Medicine GetMedicineById(int id);
        void SaveCategory(Category c);
        void SaveOrder(Order o);
        List<Medicine> ViewAllMedicine();
        List<User> ViewAllUsers();
        void DeleteMedicine(Medicine u);
        User GetUserById(int id);

        void SaveMedicine(Medicine m);
        void EditMedicine(Medicine m);
        List<Order> ViewAllOrders();
        Order GetOrderById(int id);
        void EditOrder(Order o);
        void DeleteOrder(Order o);
        List<Order> GetOrdersForUser(int id);
        void SaveSuggestion(Suggestion s);
        List<Suggestion> GetSuggestions();

    }
}
