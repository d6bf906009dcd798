/*
 * Defines message templates per product key. A parent entity holds a list of per-language details,
 * each with an email subject and body, SMS text and a canvas layout. TemplateDetails and Template
 * are the two ends of a one-to-many relationship joined by TemplateId.
 */
using GodsEye.Classes.Enumerations;
using Godseye.Models.OnlineBooking;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GodsEye.Models.OnlineBooking
{
    public class OnlineBookingTemplate
    {
        [Key]
        [JsonProperty("templateId")]
        public Guid? TemplateId { get; set; }

        [JsonProperty("productKey")]
        public Guid? ProductKey { get; set; }

        [JsonProperty("templateDetails")]
        public List<OnlineBookingTemplateDetails> TemplateDetails { get; set; }
    }

    public class OnlineBookingTemplateDetails
    {
        [JsonProperty("templateDetailsId")]
        [Key]
        public Guid? TemplateDetailsId { get; set; }

        [JsonProperty("templateId")]
        public Guid? TemplateId { get; set; }
        /// <summary>
        /// This navigation back to the parent has no JsonProperty attribute, so in JSON it appears
        /// under its own name, 'Template'.
        /// </summary>
        public OnlineBookingTemplate Template { get; set; }

        [JsonProperty("emailSubjectContent")]
        public string EmailSubjectContent { get; set; }

        [JsonProperty("emailTemplateContent")]
        public string EmailTemplateContent { get; set; }

        [JsonProperty("smsTemplateContent")]
        public string SMSTemplateContent { get; set; }

        [JsonProperty("language")]
        public Language Language { get; set; }

        [JsonProperty("canvasLayout")]
        [Column(TypeName = "jsonb")]
        public string CanvasLayout { get; set; }
    }
}
