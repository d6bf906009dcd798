/*
 * Reports whether an MFA step succeeded, along with the device key and device group key, each
 * under a camel-case JSON name.
 */
using Newtonsoft.Json;

namespace GodsEye.Models
{
    public class MfaResult
    {
        [JsonProperty("deviceKey")]
        public string DeviceKey { get; set; }

        [JsonProperty("deviceGroupKey")]
        public string DeviceGroupKey { get; set; }

        [JsonProperty("success")]
        public bool Success { get; set; }
    }
}
