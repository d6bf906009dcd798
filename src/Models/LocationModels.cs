/*
 * Location records and the two per-location preference sets, with Entity Framework annotations
 * (Key, Required, StringLength, NotMapped, ForeignKey) for storage and JsonProperty names for
 * Newtonsoft.Json. A Location refers to its CommunicationPreference and AutomaticPreference
 * through nullable ID properties named in ForeignKey attributes, while the nested objects
 * themselves are marked NotMapped. Both preference types identify their owner by string LocationId
 * and PracticeId, whereas the Location key is a Guid?, so matching them needs a conversion.
 * LocationFilter gathers the options for querying locations.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Newtonsoft.Json;
using GodsEye.Classes.Enumerations;

namespace GodsEye.Models
{
    public class AutomaticPreference
    {
        /// <summary>
        /// Key marks the primary key; being nullable, an instance may exist without an ID.
        /// </summary>
        [Key]
        [JsonProperty("automaticPreferenceId")]
        public Guid? AutomaticPreferenceId { get; set; }
        
        /// <summary>
        /// Required makes validation reject a null or empty value here and for PracticeId below.
        /// </summary>
        [JsonProperty("locationId")]
        [Required]
        public string LocationId { get; set; }
        
        [JsonProperty("practiceId")]
        [Required]
        public string PracticeId { get; set; }
        
        [JsonProperty("useAutomaticMode")]
        public bool UseAutomaticMode { get; set; }
        
        [JsonProperty("timeZone")]
        public string TimeZone { get; set; }
        
        [JsonProperty("sendBirthdayBlasts")]
        public bool SendBirthdayBlasts { get; set; }

        /// <summary>
        /// Template and send time are both nullable, so SendBirthdayBlasts can be true while either
        /// is still unset.
        /// </summary>
        [JsonProperty("birthdayBlastTemplateId")]
        public Guid? BirthdayBlastTemplateId { get; set; }

        [JsonProperty("birthdayBlastSendTime")]
        public DateTimeOffset? BirthdayBlastSendTime { get; set; }

        [JsonProperty("sendFailedCampaignNotifications")]
        public bool SendFailedCampaignNotifications { get; set; }
    }
    
    public class CommunicationPreference
    {
        [Key]
        [JsonProperty("communicationPreferenceId")]
        public Guid? CommunicationPreferenceId { get; set; }
        
        [JsonProperty("locationId")]
        [Required]
        public string LocationId { get; set; }
        
        [JsonProperty("practiceId")]
        [Required]
        public string PracticeId { get; set; }
        
        // Email Settings
        [JsonProperty("fromEmailAddress")]
        [StringLength(100)]
        public string FromEmailAddress { get; set; }
        
        /// <summary>
        /// Like FromEmailAddress, limited to 100 characters by StringLength; longer values fail
        /// validation.
        /// </summary>
        [JsonProperty("replyToEmailAddress")]
        [StringLength(100)]
        public string ReplyToEmailAddress { get; set; }
        
        [JsonProperty("fromDisplayName")]
        [StringLength(100)]
        public string FromDisplayName { get; set; }
        
        // SMS Settings
        [JsonProperty("smsPhoneNumber")]
        [NotMapped]
        public string SmsPhoneNumber { get; set; }
        
        /// <summary>
        /// Capped at 250 characters, the longest limit in this class.
        /// </summary>
        [JsonProperty("abuseLinkText")]
        [StringLength(250)]
        public string AbuseLinkText { get; set; }
        
        [JsonProperty("includeICSFileWithEmail")]
        public bool IncludeICSFileWithEmail { get; set; }
        
        [JsonProperty("receiveSendSummaryEmails")]
        public bool ReceiveSendSummaryEmails { get; set; }
        
        [JsonProperty("confirmationUrl")]
        public string ConfirmationUrl { get; set; }
        
        /// <summary>
        /// A single string; any separator for several recipients is up to the code that reads it.
        /// </summary>
        [JsonProperty("formNotificationRecipients")]
        public string FormNotificationRecipients { get; set; }
        
        // Chat SMS Auto Response
        [JsonProperty("includeChatAutoResponse")]
        public bool? IncludeChatAutoResponse { get; set; } = false;
        
        /// <summary>
        /// The auto-response text exists in English and French; the nullable flag above starts as
        /// false rather than null.
        /// </summary>
        [JsonProperty("chatAutoResponseEnglish")]
        public string ChatAutoResponseEnglish { get; set; }
        
        [JsonProperty("chatAutoResponseFrench")]
        public string ChatAutoResponseFrench { get; set; }

        //office hours
        [JsonProperty("officeHours")]
        [NotMapped]
        public List<OfficeHours> OfficeHours { get; set; }
    }
    
    public class Location
    {
        [Key]
        [JsonProperty("locationId")]
        public Guid? LocationId { get; set; }
        
        [JsonProperty("practiceId")]
        [Required]
        public string PracticeId { get; set; }
        
        [JsonProperty("name")]
        [Required]
        [StringLength(100)]
        public string Name { get; set; }
        
        [JsonProperty("address")]
        [StringLength(100)]
        public string Address { get; set; }
        
        [JsonProperty("phone")]
        [StringLength(20)]
        public string Phone { get; set; }
        
        [JsonProperty("email")]
        [StringLength(75)]
        public string Email { get; set; }
        
        [JsonProperty("fax")]
        [StringLength(20)]
        public string Fax { get; set; }
        
        [JsonProperty("isActive")]
        public bool IsActive { get; set; }
        
        [JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; }
        
        [JsonProperty("onPremLocationId")]
        public string OnPremLocationId { get; set; }
        
        // Navigation properties
        public Guid? CommunicationPreferenceId { get; set; }
        public Guid? AutomaticPreferenceId { get; set; }
        
        /// <summary>
        /// Excluded from the database mapping, so the mapping does not fill these nested objects;
        /// the ForeignKey attributes name the ID properties above.
        /// </summary>
        [JsonProperty("communicationPreference")]
        [NotMapped]
        [ForeignKey("CommunicationPreferenceId")]
        public CommunicationPreference CommunicationPreference { get; set; }
        
        [JsonProperty("automaticPreference")]
        [NotMapped]
        [ForeignKey("AutomaticPreferenceId")]
        public AutomaticPreference AutomaticPreference { get; set; }
        
        /// <summary>
        /// Excluded from mapping and, unlike HasSMSInfo and HasEmailInfo, given no JsonProperty
        /// name, so the serializer's default naming applies.
        /// </summary>
        [NotMapped]
        public bool HasSMSandEmailInfo { get; set; }
        
        [JsonProperty("hasSMSInfo")]
        [NotMapped]
        public bool HasSMSInfo { get; set; }

        [JsonProperty("hasEmailInfo")]
        [NotMapped]
        public bool HasEmailInfo { get; set; } 
    }
    
    public class LocationFilter
    {
        public Guid? LocationId { get; set; }
        public string PracticeId { get; set; }
        public bool IncludeLinkedData { get; set; }
        public bool IncludeActiveLocationsOnly { get; set; }
        public bool IncludeEmailSMSCredentialsCheck { get; set; }
        public bool AutomaticModeEnabled { get; set; }
        /// <summary>
        /// The only public field here rather than a property, and the only member with a
        /// non-default starting value: true.
        /// </summary>
        public bool hasQueuedReminders = true;
        /// <summary>
        /// Non-nullable DateTime bounds, so an unset filter carries DateTime.MinValue for both.
        /// </summary>
        public DateTime TimeToSendStartInterval { get; set; }
        public DateTime TimeToSendEndInterval { get; set; }
        public SpidermanPipeline PipelineToUse { get; set; }
        public string OnPremLocationId { get; set; }
    }
}
