/*
 * Carries a query for campaign executions: a required date range, optionally narrowed by practice
 * and campaign type, bound from the JSON names given.
 */
using System;
using System.ComponentModel.DataAnnotations;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;

namespace GodsEye.Models.API_Communication.TelriLin
{
    public class CampaignExecutionFilter
    {
        /// <summary>
        /// An omitted dateFrom still deserializes to DateTime.MinValue, since the type is not
        /// nullable.
        /// </summary>
        [JsonProperty("dateFrom")]
        [Required]
        public DateTime DateFrom { get; set; }

        [JsonProperty("dateTo")]
        [Required]
        public DateTime DateTo { get; set; }


        [JsonProperty("practiceId")]
        public Guid? PracticeId { get; set; }


        [JsonProperty("campaignType")]
        public CommunicationEntityType? campaignType { get; set; }
    }
}
