using System;
using Newtonsoft.Json;

namespace GodsEye.Models.API_Communication.TelriLin
{
        /// <summary>
        /// Filter for API
        /// </summary>
        public class TelrilinUserFilter
        {
                /// <summary>
                /// Guid of practice from practice table
                /// </summary>
                [JsonProperty("practiceId")]
                public Guid? PracticeId { get; set; }

                /// <summary>
                /// V5/V6 username
                /// </summary>
                [JsonProperty("username")]
                public string? Username { get; set; }

                /// <summary>
                /// V5/V6 email
                /// </summary>
                [JsonProperty("email")]
                public string? Email { get; set; }

                /// <summary>
                /// Include deleted from AWS Cognito users
                /// </summary>
                [JsonProperty("includeDeleted")]
                public bool IncludeDeleted { get; set; }
        }
}
