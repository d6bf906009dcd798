/*
 * Carries the data for booking one appointment: patient identity and contact details, the provider
 * and chairs, the date and time window, notes, and flags for ASAP and wait-list handling. All
 * dates are nullable, so a request may leave them out. The three flags default to false when
 * absent.
 */
using GodsEye.Models.SpidermanQuerySystem;
using Godseye.Models.OnlineBooking;
using Newtonsoft.Json;
using System;

namespace GodsEye.Models.SpidermanQuerySystem
{
    public class BookAppointmentQueryFilter
    {
        [JsonProperty("patientId")]
        public string PatientId { get; set; }
        [JsonProperty("patientFirstName")]
        public string PatientFirstName { get; set; }
        [JsonProperty("patientLastName")]
        public string PatientLastName { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("phone")]
        public string Phone { get; set; }
        [JsonProperty("birthDate")]
        public DateTime? BirthDate { get; set; }
        [JsonProperty("providerId")]
        public string ProviderId { get; set; }
        /// <summary>
        /// A single string, not a list.
        /// </summary>
        [JsonProperty("chairIds")]
        public string ChairIds { get; set; }
        [JsonProperty("appointmentDate")]
        public DateTime? AppointmentDate { get; set; }
        [JsonProperty("appointmentStartTime")]
        public DateTime? AppointmentStartTime { get; set; }
        [JsonProperty("appointmentEndTime")]
        public DateTime? AppointmentEndTime { get; set; }
        [JsonProperty("specialInstructions")]
        public string SpecialInstructions { get; set; }
        /// <summary>
        /// Has no JsonProperty attribute, so Newtonsoft reads and writes it under its C# name,
        /// "OnlineBookingAppointment".
        /// </summary>
        public OnlineBookingAppointment OnlineBookingAppointment { get; set; }
        [JsonProperty("bookingCode")]
        public string BookingCode { get; set; }

        [JsonProperty("v6PreferredBillingProviderId")]
        public string V6PreferredBillingProviderId { get; set; }

        [JsonProperty("appointmentId")]
        public string AppointmentId { get; set; }

        [JsonProperty("recallId")]
        public string RecallId { get; set; }

        [JsonProperty("isAsap")]
        public bool IsAsap { get; set; }

        [JsonProperty("isWaitList")]
        public bool IsWaitList { get; set; }

        [JsonProperty("wantsAsapList")]
        public bool WantsAsapList { get; set; }
    }
}
