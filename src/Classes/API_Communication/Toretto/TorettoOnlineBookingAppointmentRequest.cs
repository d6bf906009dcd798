using GodsEye.Classes.Communication.Toretto;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace GodsEye.Classes.API_Communication.Toretto
{
    /// <summary>
    /// TelrilinLinkIds starts as null despite its non-nullable type, so senders must always assign
    /// it before this is serialised.
    /// </summary>
    public class TorettoOnlineBookingAppointmentRequest : TorettoRequest
    {
        /// <summary>
        /// Optional. Online booking product key used to scope the lookup.
        /// </summary>
        [JsonProperty("onlineBookingProductKey")]
        public Guid? OnlineBookingProductKey { get; set; }

        /// <summary>
        /// Primary keys to look up. Required.
        /// </summary>
        [JsonProperty("telrilinLinkIds")]
        public List<int> TelrilinLinkIds { get; set; } = null!;

        [JsonProperty("isStaging")]
        public bool IsStaging { get; set; }
    }
}
