/*
 * Models a messaging conversation and its messages, with each property bound to a camel-case JSON
 * name through Newtonsoft attributes. Properties marked [Key] become the Entity Framework primary
 * key. Properties marked [NotMapped] are serialized to JSON but left out of the database mapping,
 * so the counts and the pinned-message list must be filled in by whatever loads the conversation.
 * A ConversationMessage points back to its conversation through ConversationId.
 */
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GodsEye.Models
{
    public class Conversation
    {
        /// <summary>
        /// Nullable, so the id may be absent until one is assigned.
        /// </summary>
        [Key]
        [JsonProperty("conversationId")]
        public Guid? ConversationId { get; set; }
        [JsonProperty("conversationSid")]
        public string ConversationSid { get; set; }
        /// <summary>
        /// [Required] marks the value as mandatory for validation and maps it to a non-null column.
        /// </summary>
        [JsonProperty("practiceId")]
        [Required]
        public Guid PracticeId { get; set; }
        [Required]
        [JsonProperty("locationId")]
        public Guid LocationId { get; set; }
        [JsonProperty("recipientSmsNumber")]
        public string RecipientSmsNumber { get; set; }
        [JsonProperty("conversationName")]
        public string ConversationName { get; set; }
        [JsonProperty("messages")]
        public List<ConversationMessage> Messages { get; set; }
        [JsonProperty("latestMessageDateTime")]
        public DateTime? LatestMessageDateTime { get; set; }
        [JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Stored as a string here, while Contact uses an integer patient id.
        /// </summary>
        [JsonProperty("patientId")]
        public string PatientId { get; set; }

        [JsonProperty("unreadMessages")]
        [NotMapped]
        public int UnreadMessages { get; set; }

        [JsonProperty("totalMessageCount")]
        [NotMapped]
        public int TotalMessageCount { get; set; }

        /// <summary>
        /// Not stored as its own relation; the stored pin state is each message's IsPinned flag.
        /// </summary>
        [JsonProperty("pinnedMessages")]
        [NotMapped]
        public List<ConversationMessage> PinnedMessages { get; set; }
    }

    public class ConversationMessage
    {
        [Key]
        [JsonProperty("conversationMessageId")]
        public Guid? ConversationMessageId { get; set; }
        [JsonProperty("conversationId")]
        public Guid? ConversationId { get; set; }
        [JsonProperty("messageSid")]
        public string MessageSid { get; set; }
        [JsonProperty("author")]
        public string Author { get; set; }
        [JsonProperty("dateTimeSent")]
        public DateTime? DateTimeSent { get; set; }
        [JsonProperty("messageBody")]
        public string MessageBody { get; set; }
        [JsonProperty("status")]
        public CommunicationMessageStatus Status { get; set; }
        [JsonProperty("messageRead")]
        public bool MessageRead { get; set; }

        [JsonProperty("isPinned")]
        public bool IsPinned { get; set; }

        [JsonProperty("conversationSid")]
        [NotMapped]
        public string ConversationSid { get; set; }
    }
}
