/*
 * Order entity with quantity, price, medid, cid, count and status, plus Medicine and User
 * navigations.
 */
namespace OnlinePharmacy.Models
{
    public partial class Order
    {
        public int Id { get; set; }
        public int quantity { get; set; }
        public int price { get; set; }
        public int medid { get; set; }
        public int cid { get; set; }
        public int count { get; set; }
        /// <summary>
        /// Stored as text, so any ordering by it compares strings, not dates.
        /// </summary>
        public string orddate { get; set; }
        public string status { get; set; }
    
        public virtual Medicine Medicine { get; set; }
        public virtual User User { get; set; }
    }
}
