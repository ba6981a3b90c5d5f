/*
 * Suggestion entity: sugg text, a cid and a User navigation.
 */
namespace OnlinePharmacy.Models
{
    public partial class Suggestion
    {
        public int Id { get; set; }
        public int cid { get; set; }
        public string sugg { get; set; }
    
        public virtual User User { get; set; }
    }
}
