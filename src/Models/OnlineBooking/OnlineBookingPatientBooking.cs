/*
 * Records one online booking request as a keyed entity. It holds the product key it came through,
 * its status and code, the patient details submitted, the requested provider, time and language,
 * and the outcome fields PatientMatch, FailureReason, PatientId and AppointmentId. V6Location is
 * [NotMapped], so it travels in JSON but is not stored with the row.
 */
using GodsEye.Classes.Enumerations;
using Godseye.Models.OnlineBooking;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GodsEye.Models.OnlineBooking
{
    public class OnlineBookingPatientBooking
    {
        [Key]
        [JsonProperty("onlineBookingPatientBookingId")]
        public Guid? OnlineBookingPatientBookingId { get; set; }

        [JsonProperty("onlineBookingProductKey")]
        public Guid? OnlineBookingProductKey { get; set; }

        [JsonProperty("bookingStatus")]
        public BookingStatus BookingStatus { get; set; }

        [JsonProperty("bookingCode")]
        public string BookingCode { get; set; }

        [JsonProperty("patientMatch")]
        public string PatientMatch { get; set; }

        [JsonProperty("failureReason")]
        public string FailureReason { get; set; }

        /// <summary>
        /// PatientId and AppointmentId are strings here, whereas SpidermanBookingResult carries
        /// them as nullable ints, so copying values between the two needs a conversion.
        /// </summary>
        [JsonProperty("patientId")]
        public string PatientId { get; set; }

        [JsonProperty("appointmentId")]
        public string AppointmentId { get; set; }

        [JsonProperty("patientFirstName")]
        public string PatientFirstName { get; set; }

        [JsonProperty("patientLastName")]
        public string PatientLastName { get; set; }

        [JsonProperty("patientBirthdate")]
        public DateTime? PatientBirthdate { get; set; }

        [JsonProperty("patientEmail")]
        public string PatientEmail { get; set; }

        [JsonProperty("patientPhone")]
        public string PatientPhone { get; set; }

        [JsonProperty("bookingDate")]
        public DateTime? BookingDate { get; set; }

        /// <summary>
        /// The provider id is a string here, unlike the integer ProviderId on the provider and
        /// appointment models.
        /// </summary>
        [JsonProperty("v6ProviderId")]
        public string V6ProviderId { get; set; }

        [JsonProperty("appointmentStartTime")]
        public DateTime? AppointmentStartTime { get; set; }

        [JsonProperty("appointmentEndTime")]
        public DateTime? AppointmentEndTime { get; set; }

        [JsonProperty("language")]
        public Language Language { get; set; }

        [NotMapped]
        [JsonProperty("v6Location")]
        public OnlineBookingV6Location V6Location { get; set; }
    }
}
