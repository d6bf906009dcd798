/*
 * Records one device seen for a legal entity. It has the same device, app, browser and OS fields
 * and first and last seen times as TelrilinUserDeviceInfo, but is keyed by LegalEntityId instead
 * of a practice id. Every field may be absent in JSON.
 */
using Newtonsoft.Json;
using System;

namespace GodsEye.Models.UserDeviceInfo
{
    public class BrisanixUserDeviceInfo
    {
        [JsonProperty("legalEntityId")]
        public Guid? LegalEntityId { get; set; }

        [JsonProperty("deviceId")]
        public string DeviceId { get; set; }
        [JsonProperty("deviceName")]
        public string DeviceName { get; set; }
        [JsonProperty("os")]
        public string OS { get; set; }
        [JsonProperty("osVersion")]
        public string OSVersion { get; set; }
        [JsonProperty("browser")]
        public string Browser { get; set; }
        [JsonProperty("browserVersion")]
        public string BrowserVersion { get; set; }
        [JsonProperty("appVersion")]
        public string AppVersion { get; set; }
        [JsonProperty("firstSeen")]
        public DateTime? FirstSeen { get; set; }
        [JsonProperty("lastSeen")]
        public DateTime? LastSeen { get; set; }
    }
}
