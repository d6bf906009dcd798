/*
 * Records one device seen for a practice: its id and name, the app, browser and operating system
 * versions, and when it was first and last seen. Versions are free-form strings and the timestamps
 * are nullable, so any of them may be absent.
 */
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace GodsEye.Models
{
    public class TelrilinUserDeviceInfo
    {
        [JsonProperty("practiceId")]
        public Guid? PracticeId { get; set; }
        [JsonProperty("deviceId")]
        public string DeviceId { get; set; }
        [JsonProperty("deviceName")]
        public string DeviceName { get; set; }
        [JsonProperty("appVersion")]
        public string AppVersion { get; set; }
        [JsonProperty("browser")]
        public string Browser { get; set; }
        [JsonProperty("browserVersion")]
        public string BrowserVersion { get; set; }
        [JsonProperty("os")]
        public string OS { get; set; }
        [JsonProperty("osVersion")]
        public string OSVersion { get; set; }
        [JsonProperty("firstSeen")]
        public DateTime? FirstSeen { get; set; }
        [JsonProperty("lastSeen")]
        public DateTime? LastSeen { get; set; }
    }
}
