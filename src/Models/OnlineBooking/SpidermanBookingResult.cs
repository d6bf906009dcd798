/*
 * Outcome of one booking attempt as returned in JSON. It carries a success flag, the appointment
 * and patient ids when present, how the patient was matched or why the attempt failed, and the
 * details of the location it was booked at.
 */
using Newtonsoft.Json;

namespace GodsEye.Models.OnlineBooking
{
    /// <summary>
    /// A class used to handle the result of a spiderman booking attempt
    /// </summary>
    public class SpidermanBookingResult
    {
        [JsonProperty("success")]
        public bool Success { get; set; }

        [JsonProperty("appointmentId")]
        public int? AppointmentId { get; set; }

        [JsonProperty("patientId")]
        public int? PatientId { get; set; }

        [JsonProperty("patientMatch")]
        public string PatientMatch { get; set; }

        [JsonProperty("failureReason")]
        public string FailureReason { get; set; }

        [JsonProperty("v6LocationId")]
        public string V6LocationId { get; set; }

        /// <summary>
        /// Nullable here, unlike the int offset on OnlineBookingV6Location, so a missing value
        /// stays null instead of becoming 0.
        /// </summary>
        [JsonProperty("utcOffset")]
        public int? UTCOffset { get; set; }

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
