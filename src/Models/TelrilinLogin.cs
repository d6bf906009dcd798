/*
 * Extends Login with a practice identifier and a spoofed practice identifier, time and name. The
 * Nullable<T> fields equal Guid? and DateTime?, so they are null when absent from the JSON.
 */
using static GodsEye.Classes.AWSCognito;
using GodsEye.Models;
using Newtonsoft.Json;
using System;

namespace GodsEye.Models
{
    public class TelrilinLogin: Login
    {
        [JsonProperty("practiceIdentifier")]
        public Nullable<Guid> PracticeIdentifier { get; set; }

        [JsonProperty("spoofedPracticeIdentifier")]
        public Nullable<Guid> SpoofedPracticeIdentifier { get; set; }

        [JsonProperty("spoofedPracticeIdentifierOn")]
        public Nullable<DateTime> SpoofedPracticeIdentifierOn { get; set; }

        [JsonProperty("spoofedPracticeName")]
        public string SpoofedPracticeName { get; set; }
    }
}
