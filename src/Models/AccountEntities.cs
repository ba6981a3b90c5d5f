/*
 * An Entity Framework context over the site's users, medicines, categories, orders and
 * suggestions. The static constructor turns database initialization off, so EF neither creates nor
 * checks the tables. OnModelCreating sets the keys and foreign keys that the property names would
 * not lead EF to find.
 */
using System.Data.Entity;

namespace OnlinePharmacy.Models
{
    public partial class AccountEntities : DbContext
    {
        static AccountEntities()
        {
            Database.SetInitializer<AccountEntities>(null); //the tables come from App_Data/schema.sql
        }

        public AccountEntities()
            : base("name=AccountEntities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // A category is keyed by its name string, category1. Medicine.category holds that
            // name, so medicines join to categories by name.
            modelBuilder.Entity<Category>().HasKey(c => c.category1);
            // HasOptional lets a medicine's category be null.
            modelBuilder.Entity<Medicine>().HasOptional(m => m.Category1).WithMany(c => c.Medicines).HasForeignKey(m => m.category);
            modelBuilder.Entity<Order>().HasRequired(o => o.Medicine).WithMany(m => m.Orders).HasForeignKey(o => o.medid);
            // WithMany() has no argument because User has no collection of orders or suggestions.
            modelBuilder.Entity<Order>().HasRequired(o => o.User).WithMany().HasForeignKey(o => o.cid);
            modelBuilder.Entity<Suggestion>().HasRequired(s => s.User).WithMany().HasForeignKey(s => s.cid);
        }

        public virtual DbSet<User> Users { get; set; }
        public virtual DbSet<Medicine> Medicines { get; set; }
        public virtual DbSet<Category> Categories { get; set; }
        public virtual DbSet<Order> Orders { get; set; }
        public virtual DbSet<Suggestion> Suggestions { get; set; }
    }
}
