using System;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;

namespace GodsEye.Models.TelriLin
{
    /// <summary>
    /// Send reminder filter
    /// </summary>
    public class SendReminderFilter
    {
        /// <summary>
        /// Reminders made since this date
        /// </summary>
        [JsonProperty("dateFrom")]
        public DateTime? DateFrom { get; set; }

        /// <summary>
        /// Reminders made till this date
        /// </summary>
        [JsonProperty("dateTo")]
        public DateTime? DateTo { get; set; }

        /// <summary>
        /// Id of the practice
        /// </summary>
        [JsonProperty("practiceId")]
        public Guid? PracticeId { get; set; }

        /// <summary>
        /// TelriLinatchId
        /// </summary>
        [JsonProperty("batchId")]
        public Guid? BatchId { get; set; }

        /// <summary>
        /// Service batch number
        /// </summary>
        [JsonProperty("serviceBatchNumber")]
        public string? ServiceBatchNumber { get; set; }

        /// <summary>
        /// Id of the sent patient in V5
        /// </summary>
        [JsonProperty("v6PatientId")]
        public string? V6PatientId { get; set; }

        /// <summary>
        /// Id of the sent patient in V5
        /// </summary>
        [JsonProperty("v6PatientUdid")]
        public string? V6PatientUdid { get; set; }

        /// <summary>
        /// Id of the entityID in DB (campaign, Recall, ...)
        /// </summary>
        [JsonProperty("v6EntityId")]
        public string? V6EntityId { get; set; }

        /// <summary>
        /// Phone number of the patient whose communication is being searched for
        /// </summary>
        [JsonProperty("patientPhone")]
        public string? PatientPhone { get; set; }

        /// <summary>
        /// Email of the patient whose communication is being searched for
        /// </summary>
        [JsonProperty("patientEmail")]
        public string? PatientEmail { get; set; }

        /// <summary>
        /// Entity type of the sent reminders (campaign, recall, etc.)
        /// </summary>
        [JsonProperty("entityType")]
        public CommunicationEntityType? EntityType { get; set; }

        /// <summary>
        /// Method that reminders were sent through (Email, SMS, etc.)
        /// </summary>
        [JsonProperty("sendMethod")]
        public CommunicationMethod? SendMethod { get; set; }

        /// <summary>
        /// Status of the reminders (sent, confirmed, etc.)
        /// </summary>
        [JsonProperty("reminderStatus")]
        public ReminderStatus? ReminderStatus { get; set; }

        /// <summary>
        /// Language of the reminders
        /// </summary>
        [JsonProperty("language")]
        public Language? Language { get; set; }
    }
}
