/*
 * JSON shape of a practice location attached to a booking: its id, UTC offset, name and address
 * parts.
 */
using GodsEye.Classes.Communication;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GodsEye.Models.OnlineBooking
{
    public class OnlineBookingV6Location
    {
        [JsonProperty("v6LocationId")]
        public string V6LocationId { get; set; }

        /// <summary>
        /// The JSON name here is 'utcOffsett', while SpidermanBookingResult uses 'utcOffset', so
        /// payloads for the two models do not share this key.
        /// </summary>
        [JsonProperty("utcOffsett")]
        public int UTCOffset { get; set; }

        [JsonProperty("locationName")]
        public string LocationName { get; set; }

        [JsonProperty("postalCode")]
        public string PostalCode { get; set; }

        [JsonProperty("locationAddress")]
        public string LocationAddress { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }
    }
}
