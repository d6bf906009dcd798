using Newtonsoft.Json;

namespace GodsEye.Models.FendaZa
{
    /// <summary>
    /// 1:1 with a Clinic — per-clinic credentials for the two channels (SMS and Email) that are
    /// billed to the facility. This type only carries SMS (Twilio) and Email (Mailgun)
    /// </summary>
    public class ClinicSendingCredentials
    {
        /// <summary>
        /// Primary key
        /// </summary>
        [JsonProperty("clinicSendingCredentialsId")]
        public Guid? ClinicSendingCredentialsId { get; set; }
        /// <summary>
        /// Parent clinic
        /// </summary>
        [JsonProperty("clinicId")]
        public Guid? ClinicId { get; set; }
        /// <summary>
        /// Whether this clinic has opted into SMS delivery at all
        /// </summary>
        [JsonProperty("smsEnabled")]
        public bool SmsEnabled { get; set; } = false;
        /// <summary>
        /// Twilio account SID — not a secret (it's a public identifier on the Twilio account itself)
        /// </summary>
        [JsonProperty("twilioAccountSid")]
        public string? TwilioAccountSid { get; set; } = null!;
        /// <summary>
        /// Twilio auth token — SECRET
        /// </summary>
        [JsonProperty("twilioAuthToken")]
        public string? TwilioAuthToken { get; set; } = null!;
        /// <summary>
        /// Twilio sender number (E.164) for this clinic
        /// </summary>
        [JsonProperty("twilioFromNumber")]
        public string? TwilioFromNumber { get; set; } = null!;
        /// <summary>
        /// Whether this clinic has opted into email delivery at all
        /// </summary>
        [JsonProperty("emailEnabled")]
        public bool EmailEnabled { get; set; } = false;
        /// <summary>
        /// Mailgun sending domain — not a secret
        /// </summary>
        [JsonProperty("mailgunDomain")]
        public string? MailgunDomain { get; set; } = null!;
        /// <summary>
        /// Mailgun API key — SECRET
        /// </summary>
        [JsonProperty("mailgunApiKey")]
        public string? MailgunApiKey { get; set; } = null!;
        /// <summary>
        /// Sender address
        /// </summary>
        [JsonProperty("fromEmailAddress")]
        public string? FromEmailAddress { get; set; } = null!;
        /// <summary>
        /// Sender display name — e.g. "&lt;clinicName&gt; Scheduling"
        /// </summary>
        [JsonProperty("fromDisplayName")]
        public string? FromDisplayName { get; set; } = null!;
        /// <summary>
        /// Reply-to address
        /// </summary>
        [JsonProperty("replyToAddress")]
        public string? ReplyToAddress { get; set; } = null!;
        /// <summary>
        /// Username of the person who last changed any credential
        /// </summary>
        [JsonProperty("lastModifiedByUser")]
        public string? LastModifiedByUser { get; set; } = null!;
        /// <summary>
        /// When the SMS channel's credentials last changed
        /// </summary>
        [JsonProperty("smsDateLastModified")]
        public DateTime? SmsDateLastModified { get; set; } = null!;
        /// <summary>
        /// Who last changed the SMS channel's credentials
        /// </summary>
        [JsonProperty("smsLastModifiedByUser")]
        public string? SmsLastModifiedByUser { get; set; } = null!;
        /// <summary>
        /// When the Email channel's credentials last changed
        /// </summary>
        [JsonProperty("emailDateLastModified")]
        public DateTime? EmailDateLastModified { get; set; } = null!;
        /// <summary>
        /// Who last changed the Email channel's credentials
        /// </summary>
        [JsonProperty("emailLastModifiedByUser")]
        public string? EmailLastModifiedByUser { get; set; } = null!;
        /// <summary>
        /// When this row was first created — always saved as UTC for consistency
        /// </summary>
        [JsonProperty("dateCreated")]
        public DateTime? DateCreated { get; set; } = null!;
        /// <summary>
        /// Last modified timestamp — always saved as UTC for consistency
        /// </summary>
        [JsonProperty("dateLastModified")]
        public DateTime? DateLastModified { get; set; } = null!;
        /// <summary>
        /// Soft-delete timestamp — always saved as UTC for consistency
        /// </summary>
        [JsonProperty("dateDeleted")]
        public DateTime? DateDeleted { get; set; } = null!;
    }
}
