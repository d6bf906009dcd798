using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GodsEye.Models.FendaZa
{
    /// <summary>
    /// One row per self-serve signup attempt. FKs to the provisioned LegalEntity only once approved.
    /// </summary>
    public class SignupRequest
    {
        /// <summary>
        /// Primary key
        /// </summary>
        [Key]
        [JsonProperty("signupRequestId")]
        public Guid? SignupRequestId { get; set; } = null!;
        /// <summary>
        /// Status of the signup request
        /// </summary>
        [JsonProperty("status")]
        public SignupRequestStatus Status { get; set; }
        /// <summary>
        /// Requested subscription level
        /// </summary>
        [JsonProperty("subscriptionType")]
        public ClinicSubscription SubscriptionType { get; set; }
        /// <summary>
        /// The requester's dental specialization
        /// </summary>
        [JsonProperty("specialization")]
        public DentalSpecialization Specialization { get; set; }
        /// <summary>
        /// The requestor's chosen login method at sign-up time
        /// </summary>
        [JsonProperty("loginMethod")]
        public LoginMethod LoginMethod { get; set; }
        /// <summary>
        /// Language the requester chose; used for anything sent back to them during signup.
        /// </summary>
        [JsonProperty("language")]
        public Language Language { get; set; }
        /// <summary>
        /// Owner and company fields are non-nullable strings initialised to null!, so a request
        /// deserialized without them still yields null at runtime and must be checked before
        /// provisioning.
        /// </summary>
        [JsonProperty("ownerFirstName")]
        public string OwnerFirstName { get; set; } = null!;
        [JsonProperty("ownerLastName")]
        public string OwnerLastName { get; set; } = null!;
        [JsonProperty("ownerEmail")]
        public string OwnerEmail { get; set; } = null!;
        [JsonProperty("ownerPhone")]
        public string OwnerPhone { get; set; } = null!;
        [JsonProperty("legalEntityName")]
        public string LegalEntityName { get; set; } = null!;
        [JsonProperty("clinicName")]
        public string ClinicName { get; set; } = null!;
        /// <summary>
        /// Province, AddressLine, City and PostalCode describe the company; the Clinic-prefixed
        /// fields below describe the clinic and may differ from them.
        /// </summary>
        [JsonProperty("province")]
        public Province? Province { get; set; } = null!;
        [JsonProperty("addressLine")]
        public string? AddressLine { get; set; } = null!;
        [JsonProperty("city")]
        public string? City { get; set; } = null!;
        [JsonProperty("postalCode")]
        public string? PostalCode { get; set; } = null!;
        [JsonProperty("clinicPhone")]
        public string? ClinicPhone { get; set; } = null!;
        [JsonProperty("clinicAddressLine")]
        public string? ClinicAddressLine { get; set; } = null!;
        [JsonProperty("clinicCity")]
        public string? ClinicCity { get; set; } = null!;
        [JsonProperty("clinicPostalCode")]
        public string? ClinicPostalCode { get; set; } = null!;
        [JsonProperty("clinicProvince")]
        public Province? ClinicProvince { get; set; } = null!;
        /// <summary>
        /// Lead-qualification data point
        /// </summary>
        [JsonProperty("patientCountEstimate")]
        public int? PatientCountEstimate { get; set; } = null!;
        /// <summary>
        /// Self-reported "how did you hear about us"
        /// </summary>
        [JsonProperty("discoveryMethod")]
        public DiscoveryMethod? DiscoveryMethod { get; set; } = null!;
        /// <summary>
        /// School legal entity the signup came through, if any
        /// </summary>
        [JsonProperty("schoolLegalEntityId")]
        public Guid? SchoolLegalEntityId { get; set; } = null!;
        /// <summary>
        /// Free-text school name
        /// </summary>
        [JsonProperty("schoolFreeText")]
        public string? SchoolFreeText { get; set; } = null!;
        /// <summary>
        /// Care invite link slug
        /// </summary>
        [JsonProperty("careInviteSlug")]
        public string? CareInviteSlug { get; set; } = null!;
        /// <summary>
        /// Hashed — the raw code is never stored in plaintext anywhere
        /// </summary>
        [JsonProperty("verificationCodeHash")]
        public string VerificationCodeHash { get; set; } = null!;
        /// <summary>
        /// After this time a code is rejected even if it matches VerificationCodeHash; null means
        /// no code has been issued yet.
        /// </summary>
        [JsonProperty("verificationCodeExpiresAt")]
        public DateTime? VerificationCodeExpiresAt { get; set; } = null!;
        /// <summary>
        /// Wrong-code attempts against this specific request
        /// </summary>
        [JsonProperty("verificationAttempts")]
        public int VerificationAttempts { get; set; } = 0;
        /// <summary>
        /// How many verification codes have been sent for this request total, across the initial send and any resends
        /// </summary>
        [JsonProperty("verificationSendCount")]
        public int VerificationSendCount { get; set; } = 0;
        /// <summary>
        /// Timestamp of the most recent code send (initial or resend). Null only before the first code is ever sent.
        /// </summary>
        [JsonProperty("verificationLastSentAt")]
        public DateTime? VerificationLastSentAt { get; set; } = null!;
        /// <summary>
        /// Set once the emailed or texted code matches; stays null while VerificationAttempts keeps
        /// counting wrong codes.
        /// </summary>
        [JsonProperty("verifiedAt")]
        public DateTime? VerifiedAt { get; set; } = null!;
        /// <summary>
        /// GreenRope ID of the requester
        /// </summary>
        [JsonProperty("greenRopeId")]
        public string? GreenRopeId { get; set; } = null!;
        /// <summary>
        /// RequesterIp, UserAgent and RequesterLocation are captured from the signup call for
        /// review and are stored as plain strings.
        /// </summary>
        [JsonProperty("requesterIp")]
        public string? RequesterIp { get; set; } = null!;
        [JsonProperty("userAgent")]
        public string? UserAgent { get; set; } = null!;
        [JsonProperty("requesterLocation")]
        public string? RequesterLocation { get; set; } = null!;
        /// <summary>
        /// SelfServe, SchoolExtension, or CareInviteLink
        /// </summary>
        [JsonProperty("source")]
        public SignupRequestSource Source { get; set; }
        /// <summary>
        /// Who approved it
        /// </summary>
        [JsonProperty("approvedByUsername")]
        public string? ApprovedByUsername { get; set; } = null!;
        /// <summary>
        /// Who requested. Useful for internal users creating on behalf of someone
        /// </summary>
        [JsonProperty("createdByUsername")]
        public string? CreatedByUsername { get; set; } = null!;
        /// <summary>
        /// ApprovedAt and RejectedReason record the reviewer's decision; ApprovedByUsername holds
        /// who made it.
        /// </summary>
        [JsonProperty("approvedAt")]
        public DateTime? ApprovedAt { get; set; } = null!;
        [JsonProperty("rejectedReason")]
        public string? RejectedReason { get; set; } = null!;
        /// <summary>
        /// FK to the provisioned LegalEntity
        /// </summary>
        [JsonProperty("provisionedLegalEntityId")]
        public Guid? ProvisionedLegalEntityId { get; set; } = null!;
        /// <summary>
        /// Set together with ProvisionedLegalEntityId when the provision step succeeds; both stay
        /// null until then.
        /// </summary>
        [JsonProperty("provisionedAt")]
        public DateTime? ProvisionedAt { get; set; } = null!;
        /// <summary>
        /// Marks a throwaway demo/test signup
        /// </summary>
        [JsonProperty("isStaging")]
        public bool IsStaging { get; set; } = false;
        /// <summary>
        /// In-house flag, same role as LegalEntity.IsInHouse
        /// </summary>
        [JsonProperty("isInHouse")]
        public bool IsInHouse { get; set; } = false;
        /// <summary>
        /// DateCreated and DateLastModified are non-nullable, so an unset value saves as
        /// DateTime.MinValue rather than null.
        /// </summary>
        [JsonProperty("dateCreated")]
        public DateTime DateCreated { get; set; }
        [JsonProperty("dateLastModified")]
        public DateTime DateLastModified { get; set; }
    }
}
