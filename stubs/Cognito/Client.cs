// Stand-in for the unserved package AWSSDK.CognitoIdentityProvider: an in-process user pool service.
// Per user pool id it keeps users with attributes, enabled flag, status, password, MFA settings and
// devices in memory, and answers the calls src/Classes/AWSCognito.cs makes as the service does for
// the fields that code reads. Sign-in runs the SRP server side against the stored password.
using System.Globalization;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Amazon.CognitoIdentityProvider.Model;

namespace Amazon.CognitoIdentityProvider
{
	public class AmazonCognitoIdentityProviderConfig
	{
		public RegionEndpoint RegionEndpoint { get; set; }
		public int MaxErrorRetry { get; set; } = 4;
	}

	/// <summary>
	/// What a person or an administrator does outside the API: create a pool with its app client, and
	/// read the codes and temporary passwords the service delivers by email or SMS.
	/// </summary>
	public static class CognitoStandIn
	{
		public static void CreateUserPool(string userPoolId, string appClientId, bool mfaRequired = false)
		{
			lock (Service.Gate) { Service.Pools[userPoolId] = new Service.Pool { Id = userPoolId, ClientId = appClientId, MfaRequired = mfaRequired }; }
		}

		/// <summary>The last temporary password or confirmation code delivered to the user.</summary>
		public static string LastDeliveredCode(string userPoolId, string username)
		{
			lock (Service.Gate) { return Service.FindUser(Service.PoolById(userPoolId), username).DeliveredCode; }
		}

		/// <summary>The code an authenticator holding the user's software token secret shows now.</summary>
		public static string SoftwareTokenCode(string userPoolId, string username)
		{
			lock (Service.Gate) { return Service.FindUser(Service.PoolById(userPoolId), username).MfaCode; }
		}
	}

	public class AmazonCognitoIdentityProviderClient
	{
		public AmazonCognitoIdentityProviderConfig Config { get; }

		/// <summary>
		/// Both keys are ignored and nothing is signed or sent in this stub, whereas the AWS SDK
		/// client uses the credentials to sign each HTTPS request to the service.
		/// </summary>
		public AmazonCognitoIdentityProviderClient(string awsAccessKeyId, string awsSecretAccessKey, AmazonCognitoIdentityProviderConfig config)
		{
			// The config is only stored, so its region and MaxErrorRetry change nothing here,
			// whereas the SDK sends calls to the region's endpoint and retries failed ones.
			Config = config;
		}

		public Task<InitiateAuthResponse> InitiateAuthAsync(InitiateAuthRequest request) => Run(() => Service.InitiateAuth(request));
		public Task<RespondToAuthChallengeResponse> RespondToAuthChallengeAsync(RespondToAuthChallengeRequest request) => Run(() => Service.RespondToAuthChallenge(request));
		public Task<GlobalSignOutResponse> GlobalSignOutAsync(GlobalSignOutRequest request) => Run(() => Service.GlobalSignOut(request));
		public Task<AssociateSoftwareTokenResponse> AssociateSoftwareTokenAsync(AssociateSoftwareTokenRequest request) => Run(() => Service.AssociateSoftwareToken(request));
		public Task<VerifySoftwareTokenResponse> VerifySoftwareTokenAsync(VerifySoftwareTokenRequest request) => Run(() => Service.VerifySoftwareToken(request));
		public Task<SetUserMFAPreferenceResponse> SetUserMFAPreferenceAsync(SetUserMFAPreferenceRequest request) => Run(() => Service.SetUserMFAPreference(request));
		public Task<AdminSetUserMFAPreferenceResponse> AdminSetUserMFAPreferenceAsync(AdminSetUserMFAPreferenceRequest request) => Run(() => Service.AdminSetUserMFAPreference(request));
		public Task<AdminResetUserPasswordResponse> AdminResetUserPasswordAsync(AdminResetUserPasswordRequest request) => Run(() => Service.AdminResetUserPassword(request));
		public Task<ChangePasswordResponse> ChangePasswordAsync(ChangePasswordRequest request) => Run(() => Service.ChangePassword(request));
		public Task<ForgotPasswordResponse> ForgotPasswordAsync(ForgotPasswordRequest request) => Run(() => Service.ForgotPassword(request));
		public Task<ConfirmForgotPasswordResponse> ConfirmForgotPasswordAsync(ConfirmForgotPasswordRequest request) => Run(() => Service.ConfirmForgotPassword(request));
		public Task<AdminDeleteUserResponse> AdminDeleteUserAsync(AdminDeleteUserRequest request) => Run(() => Service.AdminDeleteUser(request));
		public Task<AdminCreateUserResponse> AdminCreateUserAsync(AdminCreateUserRequest request) => Run(() => Service.AdminCreateUser(request));
		public Task<ListUsersResponse> ListUsersAsync(ListUsersRequest request) => Run(() => Service.ListUsers(request));
		public Task<AdminUpdateUserAttributesResponse> AdminUpdateUserAttributesAsync(AdminUpdateUserAttributesRequest request) => Run(() => Service.AdminUpdateUserAttributes(request));
		public Task<AdminDisableUserResponse> AdminDisableUserAsync(AdminDisableUserRequest request) => Run(() => Service.SetEnabled<AdminDisableUserResponse>(request.UserPoolId, request.Username, false));
		public Task<AdminEnableUserResponse> AdminEnableUserAsync(AdminEnableUserRequest request) => Run(() => Service.SetEnabled<AdminEnableUserResponse>(request.UserPoolId, request.Username, true));

		private static Task<T> Run<T>(Func<T> call) where T : Amazon.Runtime.AmazonWebServiceResponse
		{
			try
			{
				T response;
				lock (Service.Gate) { response = call(); }
				response.HttpStatusCode = System.Net.HttpStatusCode.OK;
				return Task.FromResult(response);
			}
			catch (Exception ex)
			{
				return Task.FromException<T>(ex);
			}
		}
	}

	/// <summary>The service's state and rules. Callers hold Gate.</summary>
	internal static class Service
	{
		internal const int MaxFailedAttempts = 5;
		internal static readonly object Gate = new();
		internal static readonly Dictionary<string, Pool> Pools = new();
		private static readonly Dictionary<string, (Pool Pool, User User)> Tokens = new();
		private static readonly Dictionary<string, Challenge> Sessions = new();

		internal class Pool
		{
			public string Id, ClientId;
			public bool MfaRequired;
			public string Name => Id.Split('_')[1];
			public Dictionary<string, User> Users = new(StringComparer.OrdinalIgnoreCase);
		}

		internal class User
		{
			public string Username, Password, DeliveredCode, ForgotCode, MfaSecret, MfaCode;
			public byte[] Salt = RandomNumberGenerator.GetBytes(16);
			public UserStatusType Status = UserStatusType.CONFIRMED;
			public bool Enabled = true, MfaEnabled;
			public int FailedAttempts;
			public DateTime Created = DateTime.UtcNow, Modified = DateTime.UtcNow;
			public Dictionary<string, string> Attributes = new();
			public Dictionary<string, Device> Devices = new();
		}

		internal class Device
		{
			public string GroupKey;
			public BigInteger Verifier;
			public byte[] Salt;
			public bool Confirmed, Remembered;
		}

		private class Challenge
		{
			public Pool Pool;
			public User User;
			public ChallengeNameType Name;
			public BigInteger A, B, b, Verifier;
			public string SecretBlock, DeviceKey;
		}

		internal static Pool PoolById(string id) =>
			id != null && Pools.TryGetValue(id, out var pool) ? pool : throw new ResourceNotFoundException("User pool " + id + " does not exist.");

		private static Pool PoolByClient(string clientId) =>
			Pools.Values.FirstOrDefault(p => p.ClientId == clientId) ?? throw new ResourceNotFoundException("User pool client " + clientId + " does not exist.");

		internal static User FindUser(Pool pool, string username)
		{
			if (string.IsNullOrEmpty(username)) throw new InvalidParameterException("Missing required parameter USERNAME");
			return pool.Users.TryGetValue(username, out var user) ? user : throw new UserNotFoundException("User does not exist.");
		}

		private static (Pool Pool, User User) ByToken(string accessToken) =>
			accessToken != null && Tokens.TryGetValue(accessToken, out var owner) ? owner : throw new NotAuthorizedException("Access Token has been revoked");

		private static Challenge BySession(string session, ChallengeNameType name)
		{
			if (session == null || !Sessions.Remove(session, out var challenge) || challenge.Name != name) throw new NotAuthorizedException("Invalid session for the user.");
			return challenge;
		}

		private static string Code() => RandomNumberGenerator.GetInt32(0, 1_000_000).ToString("D6");
		private static string Opaque() => Convert.ToBase64String(RandomNumberGenerator.GetBytes(48));

		private static T Respond<T>(Pool pool, User user, ChallengeNameType name, Action<Challenge> fill = null) where T : InitiateAuthResponse, new()
		{
			var challenge = new Challenge { Pool = pool, User = user, Name = name };
			fill?.Invoke(challenge);
			string session = Opaque();
			Sessions[session] = challenge;
			return new T { ChallengeName = name, Session = session, ChallengeParameters = { ["USER_ID_FOR_SRP"] = user.Username } };
		}

		/// <summary>Starts the server side of SRP and answers its SALT, SRP_B and SECRET_BLOCK.</summary>
		private static T SrpChallenge<T>(Pool pool, User user, ChallengeNameType name, string srpA, BigInteger verifier, byte[] salt, string deviceKey = null)
			where T : InitiateAuthResponse, new()
		{
			Challenge started = null;
			T response = Respond<T>(pool, user, name, c =>
			{
				c.DeviceKey = deviceKey;
				Srp.Begin(c, Srp.FromHex(srpA), verifier);
				started = c;
			});
			response.ChallengeParameters["SALT"] = Convert.ToHexString(salt);
			response.ChallengeParameters["SRP_B"] = started.B.ToString("X");
			response.ChallengeParameters["SECRET_BLOCK"] = started.SecretBlock;
			return response;
		}

		private static T IssueTokens<T>(Pool pool, User user, bool newDevice = false) where T : InitiateAuthResponse, new()
		{
			// These tokens are random Base64 strings, not the signed JWTs Cognito returns, so no
			// claims can be decoded or verified from them.
			var result = new AuthenticationResultType { AccessToken = Opaque(), IdToken = Opaque(), RefreshToken = Opaque(), TokenType = "Bearer", ExpiresIn = 3600 };
			Tokens[result.AccessToken] = Tokens[result.RefreshToken] = (pool, user);
			if (newDevice)
			{
				string key = pool.Id.Split('_')[0] + "_" + Guid.NewGuid();
				user.Devices[key] = new Device { GroupKey = "-" + Guid.NewGuid().ToString("N")[..9] };
				result.NewDeviceMetadata = new NewDeviceMetadataType { DeviceKey = key, DeviceGroupKey = user.Devices[key].GroupKey };
			}
			return new T { AuthenticationResult = result };
		}

		/// <summary>What follows a proven password: a new password, MFA, MFA set-up, or tokens.</summary>
		private static T AfterPassword<T>(Pool pool, User user) where T : InitiateAuthResponse, new()
		{
			if (user.Status == UserStatusType.FORCE_CHANGE_PASSWORD) return Respond<T>(pool, user, ChallengeNameType.NEW_PASSWORD_REQUIRED);
			if (user.MfaEnabled) return Respond<T>(pool, user, ChallengeNameType.SOFTWARE_TOKEN_MFA);
			if (pool.MfaRequired) return Respond<T>(pool, user, ChallengeNameType.MFA_SETUP);
			return IssueTokens<T>(pool, user);
		}

		private static User SignInUser(Pool pool, string username)
		{
			User user = FindUser(pool, username);
			if (!user.Enabled) throw new NotAuthorizedException("User is disabled.");
			if (user.Status == UserStatusType.RESET_REQUIRED) throw new PasswordResetRequiredException("Password reset required for the user");
			// Five wrong passwords block sign-in in this stub until AdminEnableUser or a confirmed
			// forgotten-password reset clears the count, whereas Cognito locks a user out only for
			// a growing period of time.
			if (user.FailedAttempts >= MaxFailedAttempts) throw new NotAuthorizedException("Password attempts exceeded");
			return user;
		}

		private static void WrongPassword(User user)
		{
			user.FailedAttempts++;
			throw new NotAuthorizedException("Incorrect username or password.");
		}

		internal static InitiateAuthResponse InitiateAuth(InitiateAuthRequest request)
		{
			Pool pool = PoolByClient(request.ClientId);
			request.AuthParameters.TryGetValue("USERNAME", out string username);
			if (request.AuthFlow == AuthFlowType.REFRESH_TOKEN_AUTH)
			{
				var owner = ByToken(request.AuthParameters.GetValueOrDefault("REFRESH_TOKEN"));
				var refreshed = IssueTokens<InitiateAuthResponse>(owner.Pool, owner.User);
				Tokens.Remove(refreshed.AuthenticationResult.RefreshToken);
				refreshed.AuthenticationResult.RefreshToken = null;
				return refreshed;
			}
			User user = SignInUser(pool, username);
			if (request.AuthFlow == AuthFlowType.USER_PASSWORD_AUTH)
			{
				if (user.Password != request.AuthParameters.GetValueOrDefault("PASSWORD")) WrongPassword(user);
				user.FailedAttempts = 0;
				return AfterPassword<InitiateAuthResponse>(pool, user);
			}
			if (request.AuthFlow != AuthFlowType.USER_SRP_AUTH) throw new InvalidParameterException("Unsupported auth flow.");

			BigInteger verifier = Srp.Verifier(user.Salt, pool.Name + user.Username, user.Password);
			return SrpChallenge<InitiateAuthResponse>(pool, user, ChallengeNameType.PASSWORD_VERIFIER, request.AuthParameters.GetValueOrDefault("SRP_A"), verifier, user.Salt);
		}

		internal static RespondToAuthChallengeResponse RespondToAuthChallenge(RespondToAuthChallengeRequest request)
		{
			Pool pool = PoolByClient(request.ClientId);
			var answers = request.ChallengeResponses;
			if (request.ChallengeName == ChallengeNameType.PASSWORD_VERIFIER)
			{
				Challenge c = BySession(request.Session, ChallengeNameType.PASSWORD_VERIFIER);
				if (!Srp.SignatureMatches(c, pool.Name, c.User.Username, answers)) WrongPassword(c.User);
				c.User.FailedAttempts = 0;
				if (answers.TryGetValue("DEVICE_KEY", out string deviceKey) && c.User.Devices.TryGetValue(deviceKey, out var device) && device.Confirmed && device.Remembered)
					return Respond<RespondToAuthChallengeResponse>(pool, c.User, ChallengeNameType.DEVICE_SRP_AUTH);
				return AfterPassword<RespondToAuthChallengeResponse>(pool, c.User);
			}
			if (request.ChallengeName == ChallengeNameType.NEW_PASSWORD_REQUIRED)
			{
				Challenge c = BySession(request.Session, ChallengeNameType.NEW_PASSWORD_REQUIRED);
				SetPassword(c.User, answers.GetValueOrDefault("NEW_PASSWORD"));
				return AfterPassword<RespondToAuthChallengeResponse>(pool, c.User);
			}
			if (request.ChallengeName == ChallengeNameType.SOFTWARE_TOKEN_MFA)
			{
				Challenge c = BySession(request.Session, ChallengeNameType.SOFTWARE_TOKEN_MFA);
				if (answers.GetValueOrDefault("SOFTWARE_TOKEN_MFA_CODE") != c.User.MfaCode) throw new CodeMismatchException("Invalid code received for user");
				return IssueTokens<RespondToAuthChallengeResponse>(pool, c.User, newDevice: true);
			}
			if (request.ChallengeName == ChallengeNameType.DEVICE_SRP_AUTH)
			{
				User user = BySession(request.Session, ChallengeNameType.DEVICE_SRP_AUTH).User;
				string deviceKey = answers.GetValueOrDefault("DEVICE_KEY");
				if (deviceKey == null || !user.Devices.TryGetValue(deviceKey, out var device) || !device.Confirmed) throw new ResourceNotFoundException("Device does not exist.");
				return SrpChallenge<RespondToAuthChallengeResponse>(pool, user, ChallengeNameType.DEVICE_PASSWORD_VERIFIER,
					answers.GetValueOrDefault("SRP_A"), device.Verifier, device.Salt, deviceKey);
			}
			if (request.ChallengeName == ChallengeNameType.DEVICE_PASSWORD_VERIFIER)
			{
				Challenge c = BySession(request.Session, ChallengeNameType.DEVICE_PASSWORD_VERIFIER);
				if (c.DeviceKey != answers.GetValueOrDefault("DEVICE_KEY") || !Srp.SignatureMatches(c, c.User.Devices[c.DeviceKey].GroupKey, c.DeviceKey, answers))
					throw new NotAuthorizedException("Incorrect username or password.");
				return IssueTokens<RespondToAuthChallengeResponse>(pool, c.User);
			}
			throw new InvalidParameterException("Unsupported challenge " + request.ChallengeName?.Value);
		}

		private static void SetPassword(User user, string password)
		{
			// Only a minimum length of eight is checked, whereas Cognito applies the pool's
			// configured password policy, which can also require upper and lower case, digits and
			// symbols.
			if (string.IsNullOrEmpty(password) || password.Length < 8) throw new InvalidParameterException("Password does not conform to policy: Password not long enough");
			user.Password = password;
			user.Status = UserStatusType.CONFIRMED;
			user.Modified = DateTime.UtcNow;
		}

		internal static GlobalSignOutResponse GlobalSignOut(GlobalSignOutRequest request)
		{
			User user = ByToken(request.AccessToken).User;
			foreach (var token in Tokens.Where(t => t.Value.User == user).Select(t => t.Key).ToList()) Tokens.Remove(token);
			return new GlobalSignOutResponse();
		}

		internal static AssociateSoftwareTokenResponse AssociateSoftwareToken(AssociateSoftwareTokenRequest request)
		{
			Pool pool;
			User user;
			string session = null;
			if (request.AccessToken != null) (pool, user) = ByToken(request.AccessToken);
			else
			{
				Challenge c = BySession(request.Session, ChallengeNameType.MFA_SETUP);
				(pool, user) = (c.Pool, c.User);
				session = Respond<InitiateAuthResponse>(pool, user, ChallengeNameType.MFA_SETUP).Session;
			}
			user.MfaSecret = Base32(RandomNumberGenerator.GetBytes(20));
			// The code is six random digits unrelated to the secret and stays valid until the next
			// association. Cognito instead checks time-based codes computed from the secret, so an
			// authenticator app holding this secret cannot produce the code this stub expects.
			user.MfaCode = Code();
			return new AssociateSoftwareTokenResponse { SecretCode = user.MfaSecret, Session = session };
		}

		internal static VerifySoftwareTokenResponse VerifySoftwareToken(VerifySoftwareTokenRequest request)
		{
			User user = request.AccessToken != null ? ByToken(request.AccessToken).User : BySession(request.Session, ChallengeNameType.MFA_SETUP).User;
			if (user.MfaSecret == null) throw new InvalidParameterException("User has not associated a software token.");
			if (request.UserCode != user.MfaCode) throw new CodeMismatchException("Code mismatch");
			user.MfaEnabled = true;
			return new VerifySoftwareTokenResponse { Status = VerifySoftwareTokenResponseType.SUCCESS };
		}

		internal static SetUserMFAPreferenceResponse SetUserMFAPreference(SetUserMFAPreferenceRequest request)
		{
			SetMfa(ByToken(request.AccessToken).User, request.SoftwareTokenMfaSettings);
			return new SetUserMFAPreferenceResponse();
		}

		internal static AdminSetUserMFAPreferenceResponse AdminSetUserMFAPreference(AdminSetUserMFAPreferenceRequest request)
		{
			SetMfa(FindUser(PoolById(request.UserPoolId), request.Username), request.SoftwareTokenMfaSettings);
			return new AdminSetUserMFAPreferenceResponse();
		}

		private static void SetMfa(User user, SoftwareTokenMfaSettingsType settings)
		{
			if (settings.Enabled && user.MfaSecret == null) throw new InvalidParameterException("User has not verified software token mfa");
			user.MfaEnabled = settings.Enabled;
			if (!settings.Enabled) user.MfaSecret = user.MfaCode = null;
		}

		internal static AdminResetUserPasswordResponse AdminResetUserPassword(AdminResetUserPasswordRequest request)
		{
			User user = FindUser(PoolById(request.UserPoolId), request.Username);
			user.Status = UserStatusType.RESET_REQUIRED;
			user.DeliveredCode = user.ForgotCode = Code();
			return new AdminResetUserPasswordResponse();
		}

		internal static ChangePasswordResponse ChangePassword(ChangePasswordRequest request)
		{
			User user = ByToken(request.AccessToken).User;
			if (user.Password != request.PreviousPassword) WrongPassword(user);
			SetPassword(user, request.ProposedPassword);
			return new ChangePasswordResponse();
		}

		internal static ForgotPasswordResponse ForgotPassword(ForgotPasswordRequest request)
		{
			User user = FindUser(PoolByClient(request.ClientId), request.Username);
			user.DeliveredCode = user.ForgotCode = Code();
			return new ForgotPasswordResponse();
		}

		internal static ConfirmForgotPasswordResponse ConfirmForgotPassword(ConfirmForgotPasswordRequest request)
		{
			User user = FindUser(PoolByClient(request.ClientId), request.Username);
			if (user.ForgotCode == null || request.ConfirmationCode != user.ForgotCode) throw new CodeMismatchException("Invalid verification code provided, please try again.");
			SetPassword(user, request.Password);
			user.ForgotCode = null;
			user.FailedAttempts = 0;
			return new ConfirmForgotPasswordResponse();
		}

		internal static AdminDeleteUserResponse AdminDeleteUser(AdminDeleteUserRequest request)
		{
			Pool pool = PoolById(request.UserPoolId);
			User user = FindUser(pool, request.Username);
			pool.Users.Remove(user.Username);
			foreach (var token in Tokens.Where(t => t.Value.User == user).Select(t => t.Key).ToList()) Tokens.Remove(token);
			return new AdminDeleteUserResponse();
		}

		/// <summary>Creates a user with a delivered temporary password, or delivers a new one (RESEND).</summary>
		internal static AdminCreateUserResponse AdminCreateUser(AdminCreateUserRequest request)
		{
			Pool pool = PoolById(request.UserPoolId);
			if (string.IsNullOrEmpty(request.Username)) throw new InvalidParameterException("Missing required parameter USERNAME");
			User user;
			if (request.MessageAction == MessageActionType.RESEND)
			{
				user = FindUser(pool, request.Username);
				if (user.Status != UserStatusType.FORCE_CHANGE_PASSWORD) throw new UnsupportedUserStateException("Resend not possible. " + user.Username + " status is not FORCE_CHANGE_PASSWORD");
			}
			else
			{
				if (pool.Users.ContainsKey(request.Username)) throw new UsernameExistsException("User account already exists");
				user = new User { Username = request.Username, Status = UserStatusType.FORCE_CHANGE_PASSWORD };
				user.Attributes["sub"] = Guid.NewGuid().ToString();
				foreach (var attribute in request.UserAttributes) user.Attributes[attribute.Name] = attribute.Value;
				pool.Users[user.Username] = user;
			}
			// Any TemporaryPassword in the request is ignored in this stub, whereas Cognito uses a
			// temporary password that is given instead of generating one.
			user.Password = user.DeliveredCode = "Tmp" + Code() + "!aA";
			return new AdminCreateUserResponse { User = ToUserType(user) };
		}

		/// <summary>Lists a pool's users 60 a page, filtered by an exact 'attribute = "value"' filter.</summary>
		internal static ListUsersResponse ListUsers(ListUsersRequest request)
		{
			Pool pool = PoolById(request.UserPoolId);
			IEnumerable<User> users = pool.Users.Values.OrderBy(u => u.Created).ThenBy(u => u.Username);
			if (!string.IsNullOrEmpty(request.Filter))
			{
				// Only the exact-match form is read, so the starts-with operator ^=, which
				// Cognito's ListUsers filter accepts, fails here with a parse error.
				Match filter = Regex.Match(request.Filter, "^\\s*([\\w:]+)\\s*=\\s*\"(.*)\"\\s*$");
				if (!filter.Success) throw new InvalidParameterException("Error while parsing filter.");
				string name = filter.Groups[1].Value, value = filter.Groups[2].Value;
				users = users.Where(u => name == "username" ? u.Username == value : u.Attributes.GetValueOrDefault(name) == value);
			}
			int skip = int.TryParse(request.PaginationToken, out int start) ? start : 0;
			// The request's Limit is never read, so pages are always 60 users, whereas Cognito
			// returns no more than a smaller Limit when one is given.
			var page = users.Skip(skip).Take(61).ToList();
			return new ListUsersResponse
			{
				Users = page.Take(60).Select(ToUserType).ToList(),
				PaginationToken = page.Count > 60 ? (skip + 60).ToString(CultureInfo.InvariantCulture) : null,
			};
		}

		private static UserType ToUserType(User user) => new()
		{
			Username = user.Username,
			UserStatus = user.Status,
			Enabled = user.Enabled,
			UserCreateDate = user.Created,
			UserLastModifiedDate = user.Modified,
			Attributes = user.Attributes.Select(a => new AttributeType { Name = a.Key, Value = a.Value }).ToList(),
		};

		internal static AdminUpdateUserAttributesResponse AdminUpdateUserAttributes(AdminUpdateUserAttributesRequest request)
		{
			User user = FindUser(PoolById(request.UserPoolId), request.Username);
			foreach (var attribute in request.UserAttributes)
			{
				if (attribute.Name == "sub") throw new InvalidParameterException("Cannot modify the non-mutable attribute sub");
				if (string.IsNullOrEmpty(attribute.Value)) user.Attributes.Remove(attribute.Name);
				else user.Attributes[attribute.Name] = attribute.Value;
			}
			user.Modified = DateTime.UtcNow;
			return new AdminUpdateUserAttributesResponse();
		}

		internal static T SetEnabled<T>(string userPoolId, string username, bool enabled) where T : Amazon.Runtime.AmazonWebServiceResponse, new()
		{
			User user = FindUser(PoolById(userPoolId), username);
			user.Enabled = enabled;
			if (enabled) user.FailedAttempts = 0;
			user.Modified = DateTime.UtcNow;
			return new T();
		}

		internal static void ConfirmDevice(string accessToken, string deviceKey, string passwordVerifier, string salt)
		{
			User user = ByToken(accessToken).User;
			if (deviceKey == null || !user.Devices.TryGetValue(deviceKey, out var device)) throw new ResourceNotFoundException("Device does not exist.");
			device.Verifier = new BigInteger(Convert.FromBase64String(passwordVerifier), isUnsigned: true, isBigEndian: true);
			device.Salt = Convert.FromBase64String(salt);
			device.Confirmed = true;
		}

		internal static UpdateDeviceStatusResponse UpdateDeviceStatus(string accessToken, string deviceKey, string status)
		{
			User user = ByToken(accessToken).User;
			if (deviceKey == null || !user.Devices.TryGetValue(deviceKey, out var device)) throw new ResourceNotFoundException("Device does not exist.");
			device.Remembered = status == "remembered";
			return new UpdateDeviceStatusResponse();
		}

		private static string Base32(byte[] data)
		{
			const string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";
			var text = new StringBuilder();
			for (int bit = 0; bit < data.Length * 8; bit += 5)
			{
				int value = 0;
				for (int i = 0; i < 5; i++)
					value = (value << 1) | (bit + i < data.Length * 8 ? (data[(bit + i) / 8] >> (7 - (bit + i) % 8)) & 1 : 0);
				text.Append(alphabet[value]);
			}
			return text.ToString();
		}

		/// <summary>The server side of SRP-6a over the 3072-bit group with g = 2 (RFC 5054), as the service runs it.</summary>
		private static class Srp
		{
			internal static readonly BigInteger N = FromHex(
				"FFFFFFFFFFFFFFFFC90FDAA22168C234C4C6628B80DC1CD129024E088A67CC74020BBEA63B139B22514A08798E3404DDEF9519B3CD3A431B302B0A6DF25F14374FE1356D6D51C245E485B5766"
				+ "25E7EC6F44C42E9A637ED6B0BFF5CB6F406B7EDEE386BFB5A899FA5AE9F24117C4B1FE649286651ECE45B3DC2007CB8A163BF0598DA48361C55D39A69163FA8FD24CF5F83655D23DCA3AD961C"
				+ "62F356208552BB9ED529077096966D670C354E4ABC9804F1746C08CA18217C32905E462E36CE3BE39E772C180E86039B2783A2EC07A28FB5C55DF06F4C52C9DE2BCBF6955817183995497CEA"
				+ "956AE515D2261898FA051015728E5A8AAAC42DAD33170D04507A33A85521ABDF1CBA64ECFB850458DBEF0A8AEA71575D060C7DB3970F85A6E1E4C7ABF5AE8CDB0933D71E8C94E04A25619DCEE"
				+ "3D2261AD2EE6BF12FFA06D98A0864D87602733EC86A64521F2B18177B200CBBE117577A615D6C770988C0BAD946E208E24FA074E5AB3143DB5BFCE0FD108E4B82D120A93AD2CAFFFFFFFFFFFFFFFF");
			private static readonly BigInteger G = 2;
			private static readonly BigInteger K = Hash(Pad(N), Pad(G));

			internal static BigInteger FromHex(string hex) => BigInteger.Parse("0" + hex, NumberStyles.HexNumber);

			private static byte[] Pad(BigInteger value) => value.ToByteArray(isUnsigned: false, isBigEndian: true);

			private static BigInteger Hash(params byte[][] parts) =>
				new(SHA256.HashData(parts.SelectMany(p => p).ToArray()), isUnsigned: true, isBigEndian: true);

			/// <summary>v = g^x, x = H(salt | H(identity ":" password)).</summary>
			internal static BigInteger Verifier(byte[] salt, string identity, string password)
			{
				byte[] inner = SHA256.HashData(Encoding.UTF8.GetBytes(identity + ":" + password));
				return BigInteger.ModPow(G, Hash(Pad(new BigInteger(salt, isUnsigned: true, isBigEndian: true)), inner), N);
			}

			internal static void Begin(Challenge c, BigInteger A, BigInteger verifier)
			{
				if (A % N == 0) throw new InvalidParameterException("Invalid SRP_A.");
				c.A = A;
				c.Verifier = verifier;
				c.b = new BigInteger(RandomNumberGenerator.GetBytes(32), isUnsigned: true, isBigEndian: true);
				c.B = (K * verifier + BigInteger.ModPow(G, c.b, N)) % N;
				c.SecretBlock = Convert.ToBase64String(RandomNumberGenerator.GetBytes(64));
			}

			/// <summary>Checks PASSWORD_CLAIM_SIGNATURE = HMAC(key, first | second | secret block | timestamp).</summary>
			internal static bool SignatureMatches(Challenge c, string first, string second, Dictionary<string, string> answers)
			{
				if (answers.GetValueOrDefault("PASSWORD_CLAIM_SECRET_BLOCK") != c.SecretBlock || !answers.TryGetValue("TIMESTAMP", out string timestamp)) return false;
				BigInteger u = Hash(Pad(c.A), Pad(c.B));
				BigInteger S = BigInteger.ModPow(c.A * BigInteger.ModPow(c.Verifier, u, N) % N, c.b, N);
				byte[] key = HKDF.DeriveKey(HashAlgorithmName.SHA256, Pad(S), 16, Pad(u), Encoding.UTF8.GetBytes("Caldera Derived Key"));
				byte[] message = Encoding.UTF8.GetBytes(first + second).Concat(Convert.FromBase64String(c.SecretBlock)).Concat(Encoding.UTF8.GetBytes(timestamp)).ToArray();
				byte[] expected = HMACSHA256.HashData(key, message);
				try { return CryptographicOperations.FixedTimeEquals(expected, Convert.FromBase64String(answers.GetValueOrDefault("PASSWORD_CLAIM_SIGNATURE") ?? "")); }
				catch (FormatException) { return false; }
			}
		}
	}
}
