/*
 * JSON shape of a single appointment slot: integer ids for the appointment, provider and chair,
 * plus its date and its start and end times.
 */
using Godseye.Models.OnlineBooking;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System;

namespace GodsEye.Models.OnlineBooking
{
    public class AppointmentData
    {
        [JsonProperty("appointmentId")]
        public int AppointmentId { get; set; }

        [JsonProperty("providerId")]
        public int ProviderId { get; set; }

        [JsonProperty("chairId")]
        public int ChairId { get; set; }

        /// <summary>
        /// The date and times are nullable, so a payload that omits them leaves null rather than
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("appointmentDate")]
        public DateTime? AppointmentDate { get; set; }

        [JsonProperty("appointmentStartTime")]
        public DateTime? AppointmentStartTime { get; set; }

        [JsonProperty("appointmentEndTime")]
        public DateTime? AppointmentEndTime { get; set; }
    }
}
