/*
 * Booking payload naming a patient, the earliest date to book from, candidate providers, an
 * appointment, optional appointment and recall ids, and a blast filter type. The provider and
 * appointment types come from the Godseye.Models.OnlineBooking namespace.
 */
using Godseye.Models.OnlineBooking;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;

namespace GodsEye.Models.Online_Booking
{
    public class AppointmentBooking
    {
        [JsonProperty("patientId")]
        public string? PatientId { get; set; }

        [JsonProperty("firstName")]
        public string? FirstName { get; set; }

        [JsonProperty("lastName")]
        public string? LastName { get; set; }

        [JsonProperty("earliestBookingDate")]
        public DateTime? EarliestBookingDate { get; set; }

        [JsonProperty("applicableProviders")]
        public List<OnlineBookingProvider>? ApplicableProviders { get; set; }

        [JsonProperty("appointment")]
        public OnlineBookingAppointment? Appointment { get; set; }

        [JsonProperty("appointmentId")]
        public int? AppointmentId { get; set; }

        [JsonProperty("recallId")]
        public int? RecallId { get; set; }

        /// <summary>
        /// Nullable enum, so no filter type is present unless it is set.
        /// </summary>
        [JsonProperty("blastFilterType")]
        public BlastFilterType? BlastFilterType { get; set; }
    }
}
