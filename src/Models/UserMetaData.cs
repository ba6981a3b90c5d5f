/*
 * Validation annotations: all five string fields are required, with a remote name check and a
 * password length rule.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace OnlinePharmacy.Models
{
    public class UserMetaData
    {
        public int Id { get; set; }
        /// <summary>
        /// Remote makes client validation call Checkuser on Home with the typed name.
        /// </summary>
        [Required]
        [System.Web.Mvc.Remote("Checkuser","Home")]
        public string name { get; set; }
        /// <summary>
        /// Length must be 3 to 6: "abc" passes, while "ab" and "abcdefg" fail.
        /// </summary>
        [Required]
        [StringLength(6, MinimumLength = 3, ErrorMessage = "Password should be maximum 6 characters long and minimum 3 characters long")]
        public string password { get; set; }
        [Required]
        [DataType(DataType.EmailAddress)]
        public string email { get; set; }
        [Required]
        [DataType(DataType.PhoneNumber)]
        public string num { get; set; }
        [Required]
        public string address { get; set; }

    }
}
