using System;
using System.Net.WebSockets;
using Newtonsoft.Json;

namespace GodsEye.Classes.API_Communication.Spiderman
{
    /// <summary>
    /// Wire model summarising the state of one on-prem client connection.
    /// </summary>
    public class OnPremSummary
    {
        /// <summary>
        /// Identifier of this on-prem client.
        /// </summary>
        [JsonProperty("onPremClientId")]
        public Guid? OnPremClientId { get; set; }

        /// <summary>
        /// Online booking product key registered for this connection, if any.
        /// </summary>
        [JsonProperty("onlineBookingProductKey")]
        public Guid? OnlineBookingProductKey { get; set; }

        /// <summary>
        /// This is declared non-null, but it stays null when never set or when a payload omits
        /// versionNumber.
        /// </summary>
        [JsonProperty("versionNumber")]
        public string VersionNumber { get; set; } = null!;

        /// <summary>
        /// Practice / company name.
        /// </summary>
        [JsonProperty("practiceName")]
        public string? PracticeName { get; set; }

        /// <summary>
        /// Online booking company name, when available.
        /// </summary>
        [JsonProperty("onlineBookingCompanyName")]
        public string? OnlineBookingCompanyName { get; set; }

        /// <summary>The current <see cref="System.Net.WebSockets.WebSocketState"/> for this on-prem client.</summary>
        [JsonProperty("webSocketState")]
        public WebSocketState WebSocketState { get; set; }

        /// <summary>
        /// These three timestamps hold DateTime.MinValue until assigned. Their DateTimeKind is
        /// whatever the setter supplies.
        /// </summary>
        [JsonProperty("connectionTime")]
        public DateTime ConnectionTime { get; set; }

        [JsonProperty("lastRequestTime")]
        public DateTime LastRequestTime { get; set; }

        [JsonProperty("lastReplyTime")]
        public DateTime LastReplyTime { get; set; }
    }
}
