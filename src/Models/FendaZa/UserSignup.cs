using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GodsEye.Models.FendaZa
{
    /// <summary>
    /// New user to add to Nexus
    /// </summary>
    public class UserSignup
    {

        /// <summary>
        /// The owner's dental specialization
        /// </summary>
        [JsonProperty("specialization")]
        public DentalSpecialization Specialization { get; set; }

        /// <summary>
        /// The authenticator to use to login. authenticator app, SMS, email, etc
        /// </summary>
        [JsonProperty("loginMethod")]
        public LoginMethod LoginMethod { get; set; }

        /// <summary>
        /// Username to login with
        /// </summary>
        [JsonProperty("ownerUsername")]
        public string OwnerUsername { get; set; } = null!;

        /// <summary>
        /// User's phone number in E164 format
        /// </summary>
        [JsonProperty("ownerPhone")]
        public string OwnerPhone { get; set; } = null!;

        /// <summary>
        /// User's email address
        /// </summary>
        [JsonProperty("ownerEmail")]
        public string OwnerEmail { get; set; } = null!;

        /// <summary>
        /// Owner's first name
        /// </summary>
        [JsonProperty("ownerFirstName")]
        public string OwnerFirstName { get; set; } = null!;

        /// <summary>
        /// Owner's last name
        /// </summary>
        [JsonProperty("ownerLastName")]
        public string OwnerLastName { get; set; } = null!;

        /// <summary>
        /// Legal entity name
        /// </summary>
        [JsonProperty("legalEntityName")]
        public string LegalEntityName { get; set; } = null!;

        /// <summary>
        /// Clinic name
        /// </summary>
        [JsonProperty("clinicName")]
        public string ClinicName { get; set; } = null!;

    }
}
