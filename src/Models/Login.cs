/*
 * Carries one user's sign-in exchange and account state between JSON and code: credentials and a
 * new password, the pending challenge and session, access and refresh tokens, MFA codes, device
 * keys, and account flags and dates. The StringLength limits apply only when DataAnnotations
 * validation runs, not during Json.NET deserialization.
 */
using static GodsEye.Classes.AWSCognito;
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace GodsEye.Models
{
    public class Login
    {
        [JsonProperty("username")]
        [StringLength(50)]
        public string Username { get; set; }

        [JsonProperty("password")]
        [StringLength(50)]
        public string Password { get; set; }

        [JsonProperty("newPassword")]
        [StringLength(50)]
        public string NewPassword { get; set; }

        /// <summary>
        /// AWSChallengeType resolves through the static import of AWSCognito, so it is a type
        /// nested in that class.
        /// </summary>
        [JsonProperty("authChallenge")]
        public AWSChallengeType AuthChallenge { get; set; }

        [JsonProperty("session")]
        public string Session { get; set; }

        [JsonProperty("accessToken")]
        public string AccessToken { get; set; }

        [JsonProperty("refreshToken")]
        public string RefreshToken { get; set; }

        [JsonProperty("mfaSecretCode")]
        public string MfaSecretCode { get; set; }

        [JsonProperty("desktopMfaSecretCode")]
        public string DesktopMfaSecretCode { get; set; }

        /// <summary>
        /// Caps the code at six characters but sets no minimum length, so shorter codes pass this
        /// check.
        /// </summary>
        [JsonProperty("mfaValidationCode")]
        [StringLength(6)]
        public string MfaValidationCode { get; set; }

        /// <summary>
        /// Boolean flags missing from the JSON are read as false.
        /// </summary>
        [JsonProperty("tooManyFailedAttempts")]
        public bool TooManyFailedAttempts { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("isEnabled")]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Non-nullable, so a payload without this field leaves the value at DateTime.MinValue.
        /// </summary>
        [JsonProperty("dateCreated")]
        public DateTime DateCreated { get; set; }

        [JsonProperty("dateLastModified")]
        public DateTime DateLastModified { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("deviceKey")]
        public string DeviceKey { get; set; }

        [JsonProperty("deviceGroupKey")]
        public string DeviceGroupKey { get; set; }

        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty("wasDisabled")]
        public bool WasDisabled { get; set; }
    }
}
