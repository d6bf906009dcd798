/*
 * Entity holding a clinic's SMS sending settings, keyed by OnlineBookingCredentialsSmsId and tied
 * to clinic data and to Telrilin practice and location ids. Method is required; Sid, AuthToken and
 * SmsNumber hold the account credentials and sending number as strings.
 */
using Godseye.Models.OnlineBooking;
using GodsEye.Classes.Communication;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace GodsEye.Models.OnlineBooking
{
    public class OnlineBookingCredentialsSms
    {
        [Key]
        [JsonProperty("onlineBookingCredentialsSmsId")]
        public Guid? OnlineBookingCredentialsSmsId { get; set; }

        [JsonProperty("onlineBookingClinicDataId")]
        public Guid? OnlineBookingClinicDataId { get; set; }

        /// <summary>
        /// As a value-type enum, a missing JSON method falls back to the enum's default member.
        /// </summary>
        [Required]
        [JsonProperty("method")]
        public SmsMethod Method { get; set; }

        [JsonProperty("telrilinPracticeId")]
        public Guid? TelrilinPracticeId { get; set; }

        [JsonProperty("telrilinLocationId")]
        public Guid? TelrilinLocationId { get; set; }

        [JsonProperty("sid")]
        public string Sid { get; set; }

        [JsonProperty("authToken")]
        public string AuthToken { get; set; }

        [JsonProperty("smsNumber")]
        public string SmsNumber { get; set; }
    }
}
