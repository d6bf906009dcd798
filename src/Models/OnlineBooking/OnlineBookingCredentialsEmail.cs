/*
 * Entity holding one clinic's email sending settings, keyed by OnlineBookingCredentialsEmailId and
 * linked to clinic data by OnlineBookingClinicDataId. Method is the only required field. The
 * remaining fields cover sender identity (prefix, display name, reply-to, abuse link), a domain
 * with a key pair, SMTP server details, and Telrilin practice and location ids.
 */
using GodsEye.Classes.Communication;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GodsEye.Models.OnlineBooking
{
    public class OnlineBookingCredentialsEmail
    {
        [Key]
        [JsonProperty("onlineBookingCredentialsEmailId")]
        public Guid? OnlineBookingCredentialsEmailId { get; set; }

        [JsonProperty("onlineBookingClinicDataId")]
        public Guid? OnlineBookingClinicDataId { get; set; }

        /// <summary>
        /// [Required] only affects validation. Because EmailMethod is an enum value type, a payload
        /// without a method still deserializes, taking the enum's default member.
        /// </summary>
        [Required]
        [JsonProperty("method")]
        public EmailMethod Method { get; set; }

        [JsonProperty("fromPrefix")]
        public string FromPrefix { get; set; }

        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        [JsonProperty("replyTo")]
        public string ReplyTo { get; set; }

        [JsonProperty("abuseLink")]
        public string AbuseLink { get; set; }

        [JsonProperty("telrilinPracticeId")]
        public Guid? TelrilinPracticeId { get; set; }

        [JsonProperty("telrilinLocationId")]
        public Guid? TelrilinLocationId { get; set; }

        [JsonProperty("domain")]
        public string Domain { get; set; }

        [JsonProperty("privateKey")]
        public string PrivateKey { get; set; }

        [JsonProperty("publicKey")]
        public string PublicKey { get; set; }

        [JsonProperty("smtpServer")]
        public string SmtpServer { get; set; }
        
        /// <summary>
        /// The port is held as a string, so it must be parsed before use as a number and can carry
        /// non-numeric text.
        /// </summary>
        [JsonProperty("smtpPort")]
        public string SmtpPort { get; set; }

        [JsonProperty("smtpUsername")]
        public string SmtpUsername { get; set; }

        [JsonProperty("smtpPassword")]
        public string SmtpPassword { get; set; }
    }
}
