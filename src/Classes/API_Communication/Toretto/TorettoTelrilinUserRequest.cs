using GodsEye.Classes.Communication.Toretto;
using GodsEye.Models.API_Communication.TelriLin;
using Newtonsoft.Json;

namespace GodsEye.Classes.API_Communication.Toretto
{
    /// <summary>
    /// Request to query marketing webhook users, relayed through toretto to the
    /// active spiderman.
    /// </summary>
    public class TorettoTelrilinUserRequest : TorettoRequest
    {
        /// <summary>Filter for the user list query.</summary>
        [JsonProperty("filter")]
        public TelrilinUserFilter? Filter { get; set; }
    }
}
