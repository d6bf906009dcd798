/*
 * Defines a keyed communication template whose language-specific content lives in a list of
 * TelrilinTemplateDetails, each of which points back to its owning template.
 * GetTemplateDetailByLanguage is the lookup that picks one detail entry for a given Language.
 */
using System.ComponentModel.DataAnnotations;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;

namespace GodsEye.Models.TelriLin
{
    public class TelrilinTemplate
    {
        [Key]
        [JsonProperty("templateId")]
        public System.Nullable<Guid> TemplateId { get; set; }
        /// <summary>
        /// LocationId has no JsonProperty, so Newtonsoft writes it under its C# name unless
        /// serializer settings rename it.
        /// </summary>
        public string? LocationId { get; set; }
        [JsonProperty("practiceId")]
        [Required]
        public string? PracticeId { get; set; }
        [JsonProperty("communicationEntityType")]
        public CommunicationEntityType CommunicationEntityType { get; set; }
        [JsonProperty("name")]
        public string? Name { get; set; }
        [JsonProperty("templateDetails")]
        public List<TelrilinTemplateDetails>? TemplateDetails { get; set; }
        [JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; }
        /// <summary>
        /// The status IDs are plain ints and default to 0 when not set.
        /// </summary>
        [JsonProperty("emailSentStatusId")]
        public int EmailSentStatusId { get; set; }
        [JsonProperty("smsSentStatusId")]
        public int SMSSentStatusId { get; set; }
        [JsonProperty("emailAndSMSSentStatusId")]
        public int EmailAndSMSSentStatusId { get; set; }
        [JsonProperty("confirmedEmailStatusId")]
        public int ConfirmedEmailStatusId { get; set; }
        [JsonProperty("confirmedSMSStatusId")]
        public int ConfirmedSMSStatusId { get; set; }
        [JsonProperty("groupSameDayAppointments")]
        public bool GroupSameDayAppointments { get; set; }

        /// <summary>
        /// Scans TemplateDetails in list order and returns the first entry whose Language equals
        /// lang. It returns null if the list is null or holds no match. With two entries for the
        /// same language, say at index 1 and index 3, the one at index 1 is returned and the later
        /// one is never reached.
        /// </summary>
        public TelrilinTemplateDetails? GetTemplateDetailByLanguage(Language lang)
        {
            TelrilinTemplateDetails? details = null;

            if (TemplateDetails != null)
            {
                foreach(TelrilinTemplateDetails d in TemplateDetails)
                {
                    if(d.Language == lang)
                    {
                        details = d;
                        break;
                    }
                }
            }

            return details;
        }
    }

    /// <summary>
    /// Language-specific content for a template. Template and TemplateId point back to the owning
    /// TelrilinTemplate, so serializing a template together with its details can loop back to the
    /// parent.
    /// </summary>
    public class TelrilinTemplateDetails
    {
        [Key]
        [JsonProperty("templateDetailsId")]
        public System.Nullable<Guid> TemplateDetailsId { get; set; }
        [JsonProperty("templateId")]
        public System.Nullable<Guid> TemplateId { get; set; }
        [JsonProperty("template")]
        public TelrilinTemplate? Template { get; set; }
        [JsonProperty("emailSubjectContent")]
        public string? EmailSubjectContent { get; set; }
        [JsonProperty("emailTemplateContent")]
        public string? EmailTemplateContent { get; set; }
        [JsonProperty("smsTemplateContent")]
        public string? SMSTemplateContent { get; set; }
        [JsonProperty("language")]
        public Language Language { get; set; }
        /// <summary>
        /// CanvasLayout is mapped to a jsonb column but held here as raw JSON text.
        /// </summary>
        [JsonProperty("canvasLayout")]
        [System.ComponentModel.DataAnnotations.Schema.Column(TypeName="jsonb")]
        public string? CanvasLayout { get; set; }
    }
}
