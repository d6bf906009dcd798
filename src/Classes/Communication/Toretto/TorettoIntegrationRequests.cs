using GodsEye.Classes.Enumerations;
using GodsEye.Models.API_Communication.OnPremClient;
using GodsEye.Models.FendaZa;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace GodsEye.Classes.Communication.Toretto
{
    /// <summary>
    /// Used to log data into the central log DB from components of GodsEye system (or from Java GodsEyeWrapper)
    /// </summary>
    public class TorettoCodeLogPostRequest : TorettoRequest
    {
        public LogSeverity Severity { get; set; }
        public LogSource Source { get; set; }
        public string? Message { get; set; }
        public string? RawError { get; set; }
        public bool ShouldNotify { get; set; }
        public bool IsProd { get; set; }
        public Guid? PracticeId { get; set; }
        public DateTime DateCreated { get; set; }

        /// <summary>
        /// Optional; null when the log does not come from an online booking product.
        /// </summary>
        public Guid? OnlineBookingProductKey { get; set; }
    }

    /// <summary>
    /// Wraps a tenant creation payload with the shared signature and hash.
    /// </summary>
    public class TorettoCreateTenantRequest : TorettoRequest
    {
        public CreateTenantRequest CreateTenantReq { get; set; }
    }

    /// <summary>
    /// Represents a request to retrieve the online booking configuration from the server for a specific practice.
    /// </summary>
    public class TorettoOnlineBookingConfigurationRequest : TorettoRequest
    {
        /// <summary>
        /// The key of the online booking product, which is used to retrieve the online booking configuration.
        /// </summary>
        [JsonProperty("onlineBookingProductKey")]
        public Guid? OnlineBookingProductKey { get; set; }

        /// <summary>
        /// Indicates whether the request is for staging or prod environment.
        /// </summary>
        [JsonProperty("isStaging")]
        public bool IsStaging { get; set; }
    }

    /// <summary>
    /// Carries on-prem client details with the shared signature and hash.
    /// </summary>
    public class TorettoOnPremClientInfoRequest : TorettoRequest
    {
        public OnPremClientInfo OnPremClientInfo { get; set; }
    }

    /// <summary>
    /// Base for signed requests; Signature and Hash default to non-null so serialisation never
    /// emits null for them.
    /// </summary>
    public class TorettoRequest : ApiRequest
    {
        public Signature Signature { get; set; } = new Signature();
        public string Hash { get; set; } = string.Empty;
    }

    /// <summary>
    /// Represents a request sent to start, verify, or manage the signup process.
    /// This request encapsulates all relevant information for a signup operation.
    /// </summary>
    public class TorettoSignupRelayRequest : TorettoRequest
    {
        /// <summary>
        /// The type of signup operation (e.g., start, verify, add on).
        /// </summary>
        public SignupRelayOperation Operation { get; set; }

        /// <summary>
        /// Contains the main signup request details from the user.
        /// </summary>
        public SignupRequest? Request { get; set; }

        /// <summary>
        /// The IP address of the client making the request.
        /// </summary>
        public string RequesterIp { get; set; }

        /// <summary>
        /// The user agent string of the client making the request.
        /// </summary>
        public string? UserAgent { get; set; }

        /// <summary>
        /// The geographical location (e.g., city, country) where the request originated.
        /// </summary>
        public string RequesterLocation { get; set; }

        /// <summary>
        /// Indicates whether the request is from a staging environment.
        /// </summary>
        public bool IsStaging { get; set; }

        /// <summary>
        /// The unique identifier for the signup request, used for subsequent operations.
        /// </summary>
        public Guid? SignupRequestId { get; set; }


        /// <summary>
        /// The verification code required for certain signup operations.
        /// </summary>
        public string? Code { get; set; }
    }

    /// <summary>
    ///     Represents a request to retrieve the database connection details for a specific tenant based on its PracticeId.
    /// </summary>
    public class TorettoTenantDbConnRequest : TorettoRequest
    {
        /// <summary>
        /// Non-nullable, so an omitted value deserialises to Guid.Empty rather than null.
        /// </summary>
        public Guid PracticeId { get; set; }
    }
}
