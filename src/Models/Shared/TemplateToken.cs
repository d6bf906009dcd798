using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;

namespace GodsEye.Models.Shared
{
    /// <summary>
    /// Describes a placeholder usable in message templates. Token holds the literal text replaced
    /// in the template body. The enum fields classify which value fills it.
    /// </summary>
    public class TemplateToken
    {
        #region Tag functions/properties

        /// <summary>
        /// The display name of the token, i.e: First Name
        /// </summary>
        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        /// <summary>
        /// The description of the token, i.e: The first name of the patient
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// The token that is being replaced, i.e: [token_First_Name]
        /// </summary>
        [JsonProperty("token")]
        public string Token { get; set; }

        /// <summary>
        /// The communication token type the template token is associated with
        /// </summary>
        [JsonProperty("communicationTokenType")]
        public CommunicationTokenType CommTokenType { get; set; }

        /// <summary>
        /// The communication enum value this token represents
        /// </summary>
        [JsonProperty("communicationTokenEnum")]
        public CommunicationTokenEnum CommunicationTokenEnum { get; set; }

        /// <summary>
        /// A special case communication token enum value this token represents
        /// </summary>
        [JsonProperty("communicationTokenTypeSpecialCase")]
        public CommunicationTokenTypeSpecialCase CommunicationTokenTypeSpecialCase { get; set; }

        #endregion Tag functions/properties
    }
}
