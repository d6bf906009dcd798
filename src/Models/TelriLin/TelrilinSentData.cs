using System.Collections.Generic;
using Newtonsoft.Json;

namespace GodsEye.Models.TelriLin
{
        /// <summary>
        /// Model to serialize sent data
        /// </summary>
        public class TelrilinSentData
        {
                /// <summary>
                /// List of batches
                /// </summary>
                [JsonProperty("batches")]
                public List<TelrilinSentBatch>? Batches { get; set; }
        }
}
