/*
 * An account entity stored through AccountEntities.Users; the MetadataType attribute takes its
 * validation annotations from the separate UserMetaData class.
 */
using System.ComponentModel.DataAnnotations;

namespace OnlinePharmacy.Models
{
    [MetadataType(typeof(UserMetaData))]
    public partial class User
    {
        public int Id { get; set; }
        public string name { get; set; }
        public string password { get; set; }
        public string email { get; set; }
        public string num { get; set; }
        public string address { get; set; }
        public string type { get; set; }
    }
}
