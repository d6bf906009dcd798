/*
 * Reports which channels a booking notification reached; both flags are public fields that start
 * false until set.
 */
using Newtonsoft.Json;

namespace GodsEye.Models.OnlineBooking
{
    public class OnlineBookingNotificationResult
    {
        [JsonProperty("notifiedByEmail")]
        public bool NotifiedByEmail = false;

        [JsonProperty("notifiedByPhone")]
        public bool NotifiedByPhone = false;
    }
}
