// Stand-in for the unserved package AWSSDK.CognitoIdentityProvider: the request, response, model,
// constant and exception types that src/Classes/AWSCognito.cs names, with only the members it uses.
using System.Net;
using Amazon.Runtime;

namespace Amazon.CognitoIdentityProvider
{
	public class AuthFlowType : ConstantClass
	{
		public static readonly AuthFlowType USER_SRP_AUTH = new("USER_SRP_AUTH");
		public static readonly AuthFlowType USER_PASSWORD_AUTH = new("USER_PASSWORD_AUTH");
		public static readonly AuthFlowType REFRESH_TOKEN_AUTH = new("REFRESH_TOKEN_AUTH");
		public AuthFlowType(string value) : base(value) { }
	}

	/// <summary>
	/// Only six of the SDK's challenge names are defined, so SMS_MFA, CUSTOM_CHALLENGE and the
	/// others have no static value here.
	/// </summary>
	public class ChallengeNameType : ConstantClass
	{
		public static readonly ChallengeNameType PASSWORD_VERIFIER = new("PASSWORD_VERIFIER");
		public static readonly ChallengeNameType NEW_PASSWORD_REQUIRED = new("NEW_PASSWORD_REQUIRED");
		public static readonly ChallengeNameType SOFTWARE_TOKEN_MFA = new("SOFTWARE_TOKEN_MFA");
		public static readonly ChallengeNameType MFA_SETUP = new("MFA_SETUP");
		public static readonly ChallengeNameType DEVICE_SRP_AUTH = new("DEVICE_SRP_AUTH");
		public static readonly ChallengeNameType DEVICE_PASSWORD_VERIFIER = new("DEVICE_PASSWORD_VERIFIER");
		public ChallengeNameType(string value) : base(value) { }
	}

	public class UserStatusType : ConstantClass
	{
		public static readonly UserStatusType CONFIRMED = new("CONFIRMED");
		public static readonly UserStatusType FORCE_CHANGE_PASSWORD = new("FORCE_CHANGE_PASSWORD");
		public static readonly UserStatusType RESET_REQUIRED = new("RESET_REQUIRED");
		public UserStatusType(string value) : base(value) { }
	}

	public class VerifySoftwareTokenResponseType : ConstantClass
	{
		public static readonly VerifySoftwareTokenResponseType SUCCESS = new("SUCCESS");
		public static readonly VerifySoftwareTokenResponseType ERROR = new("ERROR");
		public VerifySoftwareTokenResponseType(string value) : base(value) { }
	}

	public class MessageActionType : ConstantClass
	{
		public static readonly MessageActionType RESEND = new("RESEND");
		public static readonly MessageActionType SUPPRESS = new("SUPPRESS");
		public MessageActionType(string value) : base(value) { }
	}

	public class AmazonCognitoIdentityProviderException : AmazonServiceException
	{
		/// <summary>
		/// Every exception built here reports ErrorType.Sender, a new random request ID and status
		/// 400 unless told otherwise, where the SDK takes these from the service's reply.
		/// </summary>
		public AmazonCognitoIdentityProviderException(string message, string code = null, HttpStatusCode status = HttpStatusCode.BadRequest)
			: base(message, ErrorType.Sender, code ?? "", Guid.NewGuid().ToString(), status) { }
	}
}

namespace Amazon.CognitoIdentityProvider.Model
{
	/// <summary>
	/// Each subclass below sets ErrorCode to its own class name; the SDK's constructors that take
	/// only a message leave it unset.
	/// </summary>
	public class NotAuthorizedException(string message) : AmazonCognitoIdentityProviderException(message, nameof(NotAuthorizedException));
	public class UserNotFoundException(string message) : AmazonCognitoIdentityProviderException(message, nameof(UserNotFoundException));
	public class PasswordResetRequiredException(string message) : AmazonCognitoIdentityProviderException(message, nameof(PasswordResetRequiredException));
	public class InvalidParameterException(string message) : AmazonCognitoIdentityProviderException(message, nameof(InvalidParameterException));
	public class CodeMismatchException(string message) : AmazonCognitoIdentityProviderException(message, nameof(CodeMismatchException));
	public class UsernameExistsException(string message) : AmazonCognitoIdentityProviderException(message, nameof(UsernameExistsException));
	public class ResourceNotFoundException(string message) : AmazonCognitoIdentityProviderException(message, nameof(ResourceNotFoundException));
	public class UnsupportedUserStateException(string message) : AmazonCognitoIdentityProviderException(message, nameof(UnsupportedUserStateException));

	public class AttributeType { public string Name { get; set; } public string Value { get; set; } }

	public class SoftwareTokenMfaSettingsType { public bool Enabled { get; set; } public bool PreferredMfa { get; set; } }

	public class NewDeviceMetadataType { public string DeviceKey { get; set; } public string DeviceGroupKey { get; set; } }

	public class DeviceSecretVerifierConfigType { public string PasswordVerifier { get; set; } public string Salt { get; set; } }

	public class AuthenticationResultType
	{
		public string AccessToken { get; set; }
		public string IdToken { get; set; }
		public string RefreshToken { get; set; }
		public string TokenType { get; set; }
		public int ExpiresIn { get; set; }
		public NewDeviceMetadataType NewDeviceMetadata { get; set; }
	}

	public class UserType
	{
		public string Username { get; set; }
		public UserStatusType UserStatus { get; set; }
		public bool Enabled { get; set; }
		public DateTime UserCreateDate { get; set; }
		public DateTime UserLastModifiedDate { get; set; }
		public List<AttributeType> Attributes { get; set; } = new();
	}

	public class InitiateAuthRequest : AmazonWebServiceRequest
	{
		public string ClientId { get; set; }
		public AuthFlowType AuthFlow { get; set; }
		public Dictionary<string, string> AuthParameters { get; set; } = new();
	}

	public class InitiateAuthResponse : AmazonWebServiceResponse
	{
		public ChallengeNameType ChallengeName { get; set; }
		public Dictionary<string, string> ChallengeParameters { get; set; } = new();
		public string Session { get; set; }
		public AuthenticationResultType AuthenticationResult { get; set; }
	}

	public class RespondToAuthChallengeRequest : AmazonWebServiceRequest
	{
		public ChallengeNameType ChallengeName { get; set; }
		public string ClientId { get; set; }
		public string Session { get; set; }
		public Dictionary<string, string> ChallengeResponses { get; set; } = new();
	}

	/// <summary>
	/// Derived from InitiateAuthResponse in this stub, so either can stand for the other; in the
	/// SDK both derive directly from AmazonWebServiceResponse.
	/// </summary>
	public class RespondToAuthChallengeResponse : InitiateAuthResponse { }

	public class GlobalSignOutRequest : AmazonWebServiceRequest { public string AccessToken { get; set; } }
	public class GlobalSignOutResponse : AmazonWebServiceResponse { }

	public class AssociateSoftwareTokenRequest : AmazonWebServiceRequest { public string AccessToken { get; set; } public string Session { get; set; } }
	public class AssociateSoftwareTokenResponse : AmazonWebServiceResponse { public string SecretCode { get; set; } public string Session { get; set; } }

	public class VerifySoftwareTokenRequest : AmazonWebServiceRequest
	{
		public string UserCode { get; set; }
		public string AccessToken { get; set; }
		public string Session { get; set; }
	}
	public class VerifySoftwareTokenResponse : AmazonWebServiceResponse { public VerifySoftwareTokenResponseType Status { get; set; } public string Session { get; set; } }

	public class SetUserMFAPreferenceRequest : AmazonWebServiceRequest
	{
		public string AccessToken { get; set; }
		public SoftwareTokenMfaSettingsType SoftwareTokenMfaSettings { get; set; }
	}
	public class SetUserMFAPreferenceResponse : AmazonWebServiceResponse { }

	public class AdminSetUserMFAPreferenceRequest : AmazonWebServiceRequest
	{
		public string Username { get; set; }
		public string UserPoolId { get; set; }
		public SoftwareTokenMfaSettingsType SoftwareTokenMfaSettings { get; set; }
	}
	public class AdminSetUserMFAPreferenceResponse : AmazonWebServiceResponse { }

	public class AdminResetUserPasswordRequest : AmazonWebServiceRequest { public string Username { get; set; } public string UserPoolId { get; set; } }
	public class AdminResetUserPasswordResponse : AmazonWebServiceResponse { }

	public class ChangePasswordRequest : AmazonWebServiceRequest
	{
		public string AccessToken { get; set; }
		public string PreviousPassword { get; set; }
		public string ProposedPassword { get; set; }
	}
	public class ChangePasswordResponse : AmazonWebServiceResponse { }

	public class ForgotPasswordRequest : AmazonWebServiceRequest { public string Username { get; set; } public string ClientId { get; set; } }
	public class ForgotPasswordResponse : AmazonWebServiceResponse { }

	public class ConfirmForgotPasswordRequest : AmazonWebServiceRequest
	{
		public string ClientId { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }
		public string ConfirmationCode { get; set; }
	}
	public class ConfirmForgotPasswordResponse : AmazonWebServiceResponse { }

	public class AdminDeleteUserRequest : AmazonWebServiceRequest { public string Username { get; set; } public string UserPoolId { get; set; } }
	public class AdminDeleteUserResponse : AmazonWebServiceResponse { }

	public class AdminCreateUserRequest : AmazonWebServiceRequest
	{
		public string Username { get; set; }
		public string UserPoolId { get; set; }
		public List<string> DesiredDeliveryMediums { get; set; } = new();
		public List<AttributeType> UserAttributes { get; set; } = new();
		public MessageActionType MessageAction { get; set; }
	}
	public class AdminCreateUserResponse : AmazonWebServiceResponse { public UserType User { get; set; } }

	public class ListUsersRequest : AmazonWebServiceRequest
	{
		public string UserPoolId { get; set; }
		public string Filter { get; set; }
		public string PaginationToken { get; set; }
	}
	public class ListUsersResponse : AmazonWebServiceResponse { public List<UserType> Users { get; set; } = new(); public string PaginationToken { get; set; } }

	public class AdminUpdateUserAttributesRequest : AmazonWebServiceRequest
	{
		public string Username { get; set; }
		public string UserPoolId { get; set; }
		public List<AttributeType> UserAttributes { get; set; } = new();
	}
	public class AdminUpdateUserAttributesResponse : AmazonWebServiceResponse { }

	public class AdminDisableUserRequest : AmazonWebServiceRequest { public string Username { get; set; } public string UserPoolId { get; set; } }
	public class AdminDisableUserResponse : AmazonWebServiceResponse { }

	public class AdminEnableUserRequest : AmazonWebServiceRequest { public string Username { get; set; } public string UserPoolId { get; set; } }
	public class AdminEnableUserResponse : AmazonWebServiceResponse { }

	public class UpdateDeviceStatusResponse : AmazonWebServiceResponse { }
}
