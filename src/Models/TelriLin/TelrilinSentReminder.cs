using System;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;

namespace GodsEye.Models.TelriLin
{
    /// <summary>
    /// A single reminder that is part of an telrilinBatch (Campaign, ASAP list, ...)
    /// </summary>
    public class TelrilinSentReminder
    {
        /// <summary>
        /// Surrogate and unique key for reminder
        /// SentReminderId
        /// </summary>
        [JsonProperty("sentReminderId")]
        public Guid? SentReminderId { get; set; }

        /// <summary>
        /// Link to engagbBatch
        /// </summary>
        [JsonProperty("reminderBatchId")]
        public Guid? ReminderBatchId { get; set; }

        /// <summary>
        /// Service communication batch number
        /// (SID for Twilio)
        /// </summary>
        [JsonProperty("serviceBatchNumber")]
        public string? ServiceBatchNumber { get; set; }

        /// <summary>
        /// Method that was used for communication (email, SMS, ...)
        /// </summary>
        [JsonProperty("sendMethod")]
        public SendMethod SendMethod { get; set; }

        /// <summary>
        /// Status of this reminder
        /// </summary>
        [JsonProperty("reminderStatus")]
        public ReminderStatus ReminderStatus { get; set; }

        /// <summary>
        /// Entity type of the connected entity that trigered  the reminder (campaign, ASAP,...
        /// </summary>
        [JsonProperty("entityType")]
        public CommunicationEntityType EntityType { get; set; }

        /// <summary>
        /// Link to entity
        /// </summary>
        [JsonProperty("entityId")]
        public string? EntityId { get; set; }

        /// <summary>
        /// Event date of the entity
        /// </summary>
        [JsonProperty("entityEventDate")]
        public DateTime? EntityEventDate { get; set; }

        /// <summary>
        /// Start time for entity
        /// </summary>
        [JsonProperty("entityStartTime")]
        public DateTime? EntityStartTime { get; set; }

        /// <summary>
        /// End time for entity
        /// </summary>
        [JsonProperty("entityEndTime")]
        public DateTime? EntityEndTime { get; set; }

        /// <summary>
        /// Datetime when the reminder was sent
        /// </summary>
        [JsonProperty("datetimeSent")]
        public DateTime? DatetimeSent { get; set; }

        /// <summary>
        /// Datetime when the reminder status includes "confirm"
        /// </summary>
        [JsonProperty("dateTimeConfirmed")]
        public DateTime? DateTimeConfirmed { get; set; }

        /// <summary>
        /// Communication recipient id (patienIid)
        /// </summary>
        [JsonProperty("recipientId")]
        public string? RecipientId { get; set; }

        /// <summary>
        ///  Communication recipient UDID (PatientUDID)
        /// </summary>
        [JsonProperty("recipientUdid")]
        public string? RecipientUdid { get; set; }

        /// <summary>
        /// Communication recipient email address
        /// </summary>
        [JsonProperty("recipientEmail")]
        public string? RecipientEmail { get; set; }

        /// <summary>
        /// Communication recipient phone number
        /// </summary>
        [JsonProperty("recipientPhone")]
        public string? RecipientPhone { get; set; }

        /// <summary>
        /// Language of reminder
        /// </summary>
        [JsonProperty("recipientLanguage")]
        public Language RecipientLanguage { get; set; }

        /// <summary>
        /// Did user clicked on reminder?
        /// </summary>
        [JsonProperty("clicked")]
        public bool Clicked { get; set; }

        /// <summary>
        /// Did user opened reminder?
        /// </summary>
        [JsonProperty("opened")]
        public bool Opened { get; set; }

        /// <summary>
        /// Did user opt out of automated reminders?
        /// </summary>
        [JsonProperty("unsubscribed")]
        public bool Unsubscribed { get; set; }

        /// <summary>
        /// Service failure reason description
        /// </summary>
        [JsonProperty("failureReason")]
        public string? FailureReason { get; set; }

        /// <summary>
        /// Template id in telrilinTemplate usef for send
        /// </summary>
        [JsonProperty("templateId")]
        public Guid? TemplateId { get; set; }

        /// <summary>
        /// Name of TelrilinTemplate that was used for content of sent reminder
        /// </summary>
        [JsonProperty("templateName")]
        public string? TemplateName { get; set; }

        /// <summary>
        /// Communication content
        /// </summary>
        [JsonProperty("message")]
        public string? Message { get; set; }

        /// <summary>
        /// Email subject
        /// </summary>
        [JsonProperty("emailSubject")]
        public string? EmailSubject { get; set; }

        /// <summary>
        /// Id of the patient location in V4/V5
        /// </summary>
        [JsonProperty("thirdPartyLocationId")]
        public string? ThirdPartyLocationId { get; set; }
    }
}
