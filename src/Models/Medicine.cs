/*
 * Medicine entity with price, potency, company, description, image and a category string, plus a
 * Category1 navigation and a collection of orders.
 */
using System.Collections.Generic;

namespace OnlinePharmacy.Models
{
    public partial class Medicine
    {
        public Medicine()
        {
            // Begins empty, so Orders is never null on a new object.
            this.Orders = new HashSet<Order>();
        }
    
        public int Id { get; set; }
        public string name { get; set; }
        public string category { get; set; }
        public int price { get; set; }
        public string potency { get; set; }
        public string company { get; set; }
        public string description { get; set; }
        public string image { get; set; }
    
        public virtual Category Category1 { get; set; }
        public virtual ICollection<Order> Orders { get; set; }
    }
}
