/*
 * Entity holding category1, stock and a medicine collection.
 */
using System.Collections.Generic;

namespace OnlinePharmacy.Models
{
    public partial class Category
    {
        public Category()
        {
            // Starts empty, so new instances never hold a null collection.
            this.Medicines = new HashSet<Medicine>();
        }
    
        public string category1 { get; set; }
        public int stock { get; set; }
    
        public virtual ICollection<Medicine> Medicines { get; set; }
    }
}
