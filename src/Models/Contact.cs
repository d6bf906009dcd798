/*
 * Holds a patient contact for JSON exchange: names, phone number, the UDID value, an integer
 * patient id and a location id that may be null.
 */
using Newtonsoft.Json;

namespace GodsEye.Models
{
    public class Contact
    {
        [JsonProperty("patientId")]
        public int PatientId { get; set; }
        [JsonProperty("UDID")]
        public string UDID { get; set; }
        [JsonProperty("firstName")]
        public string FirstName { get; set; }
        [JsonProperty("lastName")]
        public string LastName { get; set; }
        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }
        [JsonProperty("locationId")]
        public int? LocationId { get; set; }
    }
}
