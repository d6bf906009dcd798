/*
 * Wraps the Amazon Cognito user-pool API for several login types: SRP sign-in with MFA setup and
 * device remembering, token refresh and sign-out, password and MFA resets, and admin create,
 * update, list and delete of users. Operations build a fresh identity-provider client per call
 * from the passed CognitoCredentials in the CACentral1 region, and they pick the pool and app
 * client ids from the AWSCognitoLoginType, so nothing about a user is kept between calls. Sign-in
 * starts in AuthenticateCognito, which hands the password verifier to PerformPasswordChallenge.
 * That step may branch to AssociateMfaToken or PerformDevicePasswordChallenge, and the caller then
 * finishes with ConfigureMfaCognito, AuthMfaCognito or ResetPasswordCognito, passing back the
 * session, tokens and device keys carried in LoginResponse. Most methods catch exceptions, log
 * them through ErrorLogger and return false, null or a response marked Failed rather than
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Amazon;
using Amazon.Extensions.CognitoAuthentication;
using Amazon.CognitoIdentityProvider;
using Amazon.CognitoIdentityProvider.Model;
using Amazon.Runtime;
using GodsEye.Classes.AWS_Cognito_System;
using System.Globalization;
using System.Security.Cryptography;
using System.Net.Mail;
using GodsEye.Models;

namespace GodsEye.Classes
{
    /// <summary>
    /// Stateless apart from the logger and a fixed culture. Every Cognito call receives the
    /// credentials and login type as arguments, so one instance can serve all pools and all users
    /// at once.
    /// </summary>
    public class AWSCognito
    {
        /// <summary>
        /// Immutable bundle of the AWS access key pair, the identity pool id and one user-pool id
        /// plus app-client id per AWSCognitoLoginType. GetAWSUserPoolDetails, DetermineUserPoolId
        /// and DetermineAppClientId read from it to route each request to the right pool.
        /// </summary>
        public class CognitoCredentials
        {
            public readonly string accessKey;
            public readonly string secretKey;
            public readonly string identityPoolId;
            public readonly string telrilinUserPoolId;
            public readonly string telrilinAppClientId;
            public readonly string qualalinUserPoolId;
            public readonly string qualalinAppClientId;
            public readonly string brisanixAdminUserPoolId;
            public readonly string brisanixAdminAppClientId;
            public readonly string brisanixStandardUserPoolId;
            public readonly string brisanixStandardAppClientId;
            public readonly string devUserPoolId;
            public readonly string devAppClientId;

            /// <summary>
            /// Stores every argument as given. Nothing is checked for null or empty here, so a
            /// missing id only shows up later, when Cognito rejects the request that uses it.
            /// </summary>
            public CognitoCredentials(string accessKey, string secretKey, string identityPoolId, string telrilinUserPoolId, string telrilinAppClientId, string qualalinUserPoolId, string qualalinAppClientId,
                string brisanixAdminUserPoolId, string brisanixAdminAppClientId, string brisanixStandardUserPoolId, string brisanixStandardAppClientId, string devUserPoolId, string devAppClientId)
            {
                this.accessKey = accessKey;
                this.secretKey = secretKey;
                this.identityPoolId = identityPoolId;
                this.telrilinUserPoolId = telrilinUserPoolId;
                this.telrilinAppClientId = telrilinAppClientId;
                this.qualalinUserPoolId = qualalinUserPoolId;
                this.qualalinAppClientId = qualalinAppClientId;
                this.brisanixAdminUserPoolId = brisanixAdminUserPoolId;
                this.brisanixAdminAppClientId = brisanixAdminAppClientId;
                this.brisanixStandardUserPoolId = brisanixStandardUserPoolId;
                this.brisanixStandardAppClientId = brisanixStandardAppClientId;
                this.devUserPoolId = devUserPoolId;
                this.devAppClientId = devAppClientId;
            }
        }

        /// <summary>
        /// Result of the sign-in flow, serialized to the client under camelCase JSON names.
        /// AuthChallenge tells the caller which follow-up call is needed. Session, the MFA secret
        /// fields and the device keys are the inputs that those follow-up calls expect back.
        /// </summary>
        public class LoginResponse
        {
            /// <summary>
            /// A fresh LoginResponse starts at NotApplicable, the enum's zero value. Paths that set
            /// nothing, such as an unreachable service or a non-OK reply, therefore come back as
            /// NotApplicable with WasSuccessful false.
            /// </summary>
            [JsonProperty("authChallenge")]
            public AWSChallengeType AuthChallenge { get; set; }
            [JsonProperty("wasDisabled")]
            public bool WasDisabled { get; set; }
            [JsonProperty("requiresForcedPasswordReset")]
            public bool RequiresForcedPasswordReset { get; set; }
            [JsonProperty("wasSuccessful")]
            public bool WasSuccessful { get; set; }
            [JsonProperty("accessToken")]
            public string AccessToken { get; set; } = string.Empty;
            [JsonProperty("refreshToken")]
            public string RefreshToken { get; set; } = string.Empty;
            [JsonProperty("session")]
            public string Session { get; set; } = string.Empty;
            [JsonProperty("errorMessage")]
            public string ErrorMessage { get; set; } = string.Empty;
            [JsonProperty("mfaSecretCode")]
            public string MfaSecretCode { get; set; } = string.Empty;
            [JsonProperty("desktopMfaSecretCode")]
            public string DesktopMfaSecretCode { get; set; } = string.Empty;
            [JsonProperty("deviceKey")]
            public string DeviceKey { get; set; } = string.Empty;
            [JsonProperty("deviceGroupKey")]
            public string DeviceGroupKey { get; set; } = string.Empty;
        }

        /// <summary>
        /// Token set returned by AuthMfaCognito and RefreshAuthCognito. DeviceKey and
        /// DeviceGroupKey are filled only when Cognito issued new device metadata, and the client
        /// stores them to pass into later AuthenticateCognito calls.
        /// </summary>
        public class AuthResponse
        {
            [JsonProperty("expiresIn")]
            public int ExpiresIn { get; set; }
            [JsonProperty("accessToken")]
            public string AccessToken { get; set; } = string.Empty;
            [JsonProperty("idToken")]
            public string IdToken { get; set; } = string.Empty;
            [JsonProperty("refreshToken")]
            public string RefreshToken { get; set; } = string.Empty;
            [JsonProperty("deviceKey")]
            public string DeviceKey { get; set; } = string.Empty;
            [JsonProperty("deviceGroupKey")]
            public string DeviceGroupKey { get; set; } = string.Empty;
            [JsonProperty("tokenType")]
            public string TokenType { get; set; } = string.Empty;
        }

        /// <summary>
        /// Pairs a user-pool id with its app-client id and the shared identity-pool id.
        /// GetAWSUserPoolDetails builds one for the sign-in and MFA paths.
        /// </summary>
        public class CognitoUserPoolDetails
        {
            public string UserPoolID { get; set; } = string.Empty;
            public string AppClientID { get; set; } = string.Empty;
            public string IdentityPoolID { get; set; } = string.Empty;

            /// <summary>
            /// The parameter order is user pool, identity pool, app client, which differs from the
            /// property order. GetAWSUserPoolDetails passes the identity pool id second to match.
            /// </summary>
            public CognitoUserPoolDetails(string userPoolID, string identityPoolID, string appClientID)
            {
                this.UserPoolID = userPoolID;
                this.AppClientID = appClientID;
                this.IdentityPoolID = identityPoolID;
            }
        }

        /// <summary>
        /// Next step reported to the caller after a sign-in attempt. MFAConfig means a secret was
        /// associated and must be confirmed through ConfigureMfaCognito. MFA means AuthMfaCognito
        /// must be called with the session. PasswordReset and ForcedPasswordReset lead to
        /// ResetPasswordCognito and the forgot-password pair. ValidDevice means a remembered device
        /// skipped MFA.
        /// </summary>
        public enum AWSChallengeType
        {
            NotApplicable,
            Unhandled,
            PasswordReset,
            MFAConfig,
            MFA,
            ForcedPasswordReset,
            ValidDevice,
            Failed
        }

        public enum AWSCognitoLoginType
        {
            /// <summary>
            /// Explicit numbers keep casts from stored integers stable. Dev is -1, so it is not the
            /// default value of the enum. DetermineUserPoolId and DetermineAppClientId send any
            /// value that matches no other member to the Dev ids.
            /// </summary>
            Dev = -1,
            TelriLin = 0,
            Qualalin = 1,
            BrisanixAdmin = 2,
            BrisanixStandard = 3
        }

        /// <summary>
        /// Cognito attribute names. The custom: prefix marks pool-defined attributes. When users
        /// are listed, names are compared lower-cased on both sides, so case differences between
        /// what is written and what is read still match.
        /// </summary>
        public const string COGNITO_ATTRIBUTE_PracticeID = "custom:BrimedorPracticeID";
        public const string COGNITO_ATTRIBUTE_SpoofedPracticeId = "custom:SpoofedPracticeId";
        public const string COGNITO_ATTRIBUTE_SpoofedPracticeDate = "custom:SpoofedPracticeDate";
        public const string COGNITO_ATTRIBUTE_SpoofedPracticeName = "custom:SpoofedPracticeName";
        public const string COGNITO_ATTRIBUTE_SpoofedTenantId = "custom:SpoofedTenantId";
        public const string COGNITO_ATTRIBUTE_SpoofedClinicName = "custom:SpoofedClinicName";
        public const string COGNITO_ATTRIBUTE_UserRole = "custom:user_role";
        public const string COGNITO_ATTRIBUTE_BRISANIX_PracticeID = "custom:practiceID";
        public const string COGNITO_ATTRIBUTE_BRISANIX_UserType = "custom:userType";
        public const string COGNITO_ATTRIBUTE_BRISANIX_AppEnvironment = "custom:appEnvironment";
        public const string COGNITO_ATTRIBUTE_BRISANIX_SourceApp = "custom:sourceApp";
        /// <summary>
        /// The casing serves two uses. ToUpper gives EMAIL for DesiredDeliveryMediums, and ToLower
        /// gives the standard email attribute name, so callers always transform it rather than
        /// using it as is.
        /// </summary>
        public const string COGNITO_ATTRIBUTE_Email = "Email";
        public const string COGNITO_ATTRIBUTE_Email_Verified = "email_verified";
        public const string COGNITO_ATTRIBUTE_Phone = "phone_number";
        public const string COGNITO_ATTRIBUTE_Phone_Verified = "phone_number_verified";
        /// <summary>
        /// Delivery medium value used alongside EMAIL when choosing how Cognito sends a temporary
        /// password.
        /// </summary>
        public const string COGNITO_VERIFICATION_PHONE = "SMS";
        public const string COGNITO_ATTRIBUTE_SUB = "sub";
        /// <summary>
        /// Fragments matched with Contains against the messages of exceptions thrown by the SDK.
        /// Sign-in errors are classified by text, so a change in the service's wording would drop a
        /// case into the generic branch.
        /// </summary>
        public const string MAX_LOGIN_ATTEMPT_ERROR = "Password attempts exceeded";
        public const string DISABLED_USER_ERROR = "User is disabled";
        public const string INVALID_USER_ERROR = "User does not exist";
        public const string MISSING_USERNAME_ERROR = "Missing required parameter USERNAME";
        public const string PASSWORD_RESET_REQUIRED_ERROR = "Password reset required for the user";
        public const string RESET_DEVICE_REQUIRED_ERROR = "Device does not exist.";
        public const string ERROR_ADDUSER_MissingPracticeId = "ERROR -- AWSCognito.AddCognitoUser() - Attempting to add a new Brimedor Practice without a Practice ID.";
        public const string ERROR_MFA_FailedRememberingDevice = "ERROR -- AWSCognito.AuthMfaCognito() - Failed generating DeviceSecretVerifierConfigType.";

        /// <summary>
        /// Timestamp layout for the SRP password and device claims. Example: the 5th of a month at
        /// 14:07:09 prints the day as 5, not 05, with "UTC" as a literal, English day and month
        /// abbreviations, and the year last. The exact same string is signed and sent as TIMESTAMP.
        /// </summary>
        public const string SIGNATURE_DATE_FORMATE = "ddd MMM d HH:mm:ss \"UTC\" yyyy";

        /// <summary>
        /// Shared device secret. RememberDevice uses it to build the verifier registered with
        /// Cognito, and PerformDevicePasswordChallenge uses it to prove the device later. Both
        /// sides must use the same value, or devices remembered earlier will fail the device
        /// challenge.
        /// </summary>
        private const string RANDOM_DEVICE_PASSWORD = "<DEVICE_PASSWORD_PLACEHOLDER>";

        private readonly ErrorLogger _logger;

        /// <summary>
        /// The SRP timestamp must use English day and month names whatever the server's culture, so
        /// formatting always goes through this en-US instance.
        /// </summary>
        private readonly CultureInfo _usCulture = new CultureInfo("en-US");

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logger"></param>
        public AWSCognito(ErrorLogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Attempted to login a user within the AWS Cognito User Pool.  After successful validation, the user's 
        /// AccessToken will be returned along with their RefreshToken if applicable.  Determines if the login attempt requires 
        /// an MFA Configuration Step (First Login attempt).  If it does require MFA configuration, the user's
        /// SessionToken will be returned.
        /// </summary>
        /// <param name="username">The login username</param>
        /// <param name="password">The login password</param>
        /// <param name="loginType">The login type (specifies which app and user pool we are dealing with)</param>
        /// <returns></returns>
        public async Task<LoginResponse> AuthenticateCognito(string username, string password, string deviceKey, string deviceGroupKey, AWSCognitoLoginType loginType, CognitoCredentials credentials, bool isGrayscaleStandalone = false)
        {
            // Stays null if InitiateAuth throws or the provider is missing. The later status check
            // then skips the password step and falls through to the failure log, keeping whatever
            // loginResult the catch filled in.
            InitiateAuthResponse response = null;
            LoginResponse loginResult = new LoginResponse();

            try
            {
                // MaxErrorRetry = 0 means the SDK sends a rejected sign-in once instead of
                // replaying it under its retry policy, so one user action counts as one attempt
                // against Cognito's lockout limits.
                AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1, MaxErrorRetry = 0 });

                // Null for an unhandled login type, since the helper logs and swallows its own
                // error. The if below then just logs, and the caller gets a default LoginResponse.
                CognitoUserPoolDetails userPoolDetails = this.GetAWSUserPoolDetails(loginType, credentials);
                // Client-side SRP key pair. Item1 is sent as the public value SRP_A, and the whole
                // tuple is reused by PerformPasswordChallenge and, for remembered devices,
                // PerformDevicePasswordChallenge, so it must survive for the whole sign-in.
                Tuple<System.Numerics.BigInteger, System.Numerics.BigInteger> TupleAa = CognitoHelper.CreateAaTuple();

                if (userPoolDetails != null)
                {
                    this._logger.Log(null, "AWS Cognito: Successfully validated the User Pool.", LogSeverity.Debug);
                    InitiateAuthRequest authRequest = new InitiateAuthRequest
                    {
                        ClientId = userPoolDetails.AppClientID,
                        AuthFlow = AuthFlowType.USER_SRP_AUTH
                    };

                    // USER_SRP_AUTH needs only USERNAME and SRP_A at this stage. The password is
                    // never sent, and is used only later to compute the claim signature.
                    authRequest.AuthParameters.Add("USERNAME", username);
                    authRequest.AuthParameters.Add("SRP_A", TupleAa.Item1.ToString("X"));

                    try
                    {
                        if(provider != null)
                        {
                            // On success Cognito answers with a PASSWORD_VERIFIER challenge
                            // carrying SALT, SRP_B, SECRET_BLOCK and USER_ID_FOR_SRP, which
                            // PerformPasswordChallenge consumes.
                            response = await provider.InitiateAuthAsync(authRequest);
                        }
                        else
                        {
                            this._logger.Log(null, "ERROR - AWS Cognito: Provider is invalid.", LogSeverity.Debug);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Order matters: the lockout message is tested first. Hitting the attempt
                        // limit also disables the account in the pool, so later tries fail with
                        // the disabled-user branch until an admin re-enables it through
                        // UpdateCognitoUser.
                        if (ex.Message.Contains(MAX_LOGIN_ATTEMPT_ERROR))
                        {
                            // Uses the same retry-free provider. DisableCognitoUser logs its own
                            // failure and returns false, and that result is ignored, so the
                            // response still reports WasDisabled.
                            await DisableCognitoUser(provider, username, userPoolDetails.UserPoolID);

                            loginResult.ErrorMessage = MAX_LOGIN_ATTEMPT_ERROR;
                            loginResult.WasSuccessful = false;
                            loginResult.WasDisabled = true;
                            loginResult.AuthChallenge = AWSChallengeType.Failed;

                            _logger.Log(ex, null, LogSeverity.Warning);
                        }
                        else if (ex.Message.Contains(DISABLED_USER_ERROR))
                        {
                            // Shown to the end user, unlike the raw service text, which stays in
                            // the log.
                            loginResult.ErrorMessage = "Your user account is disabled.  Please contact support";
                            loginResult.WasSuccessful = false;
                            loginResult.WasDisabled = true;
                            loginResult.AuthChallenge = AWSChallengeType.Failed;
                        }
                        else if (ex.Message.Contains(INVALID_USER_ERROR) || ex.Message.Contains(MISSING_USERNAME_ERROR))
                        {
                            // Unknown users and a missing username get the same generic text, so
                            // the reply does not reveal whether the account exists.
                            loginResult.ErrorMessage = "Invalid username or password";
                            loginResult.WasSuccessful = false;
                            loginResult.WasDisabled = false;
                            loginResult.AuthChallenge = AWSChallengeType.Failed;
                        }
                        else if (ex.GetType() == typeof(Amazon.CognitoIdentityProvider.Model.PasswordResetRequiredException))
                        {
                            // Cognito raises PasswordResetRequiredException after an admin reset
                            // (see ForceResetPasswordCognito). The caller is expected to run the
                            // forgot-password flow with the emailed code. Matching is by exact
                            // type, so subclasses fall to the generic branch.
                            loginResult.AuthChallenge = AWSChallengeType.ForcedPasswordReset;
                            loginResult.RequiresForcedPasswordReset = true;
                        }
                        else
                        {
                            // Anything else, including a wrong password, ends here as Failed and
                            // is logged, with no user-facing message set.
                            loginResult.AuthChallenge = AWSChallengeType.Failed;
                            _logger.Log(ex, null, LogSeverity.Warning);
                        }
                    }

                    // A 200 status without an exception is what counts as the username being
                    // accepted. A null response, from a caught error or a missing provider, skips
                    // straight to the debug log.
                    if (response != null && response.HttpStatusCode == System.Net.HttpStatusCode.OK)
                    {
                        this._logger.Log(null, "AWS Cognito: Successfully validated the User", LogSeverity.Debug);

                        // Only the SRP password verifier is handled. Any other first challenge is
                        // reported as Unhandled without further calls.
                        if (response.ChallengeName == ChallengeNameType.PASSWORD_VERIFIER && provider != null)
                        {
                            // Replaces loginResult entirely, so the object returned carries only
                            // what the challenge path filled in.
                            loginResult = await this.PerformPasswordChallenge(provider, userPoolDetails, TupleAa, response, username, password, deviceKey, deviceGroupKey, loginType, isGrayscaleStandalone);

                            // WasSuccessful here means the password step did not end as Failed. It
                            // is also true for PasswordReset, MFA, MFAConfig, ValidDevice and
                            // Unhandled, so callers must read AuthChallenge to decide what to do
                            // next. A reset-required error caught in the challenge comes back as
                            // PasswordReset and passes this test as well.
                            if (loginResult.AuthChallenge != AWSChallengeType.Failed)
                            {
                                loginResult.WasSuccessful = true;
                            }
                        }
                        else
                        {
                            loginResult.AuthChallenge = AWSChallengeType.Unhandled;
                        }
                    }
                    else
                    {
                        this._logger.Log(null, "ERROR - AWS Cognito: Unable to validated the User.", LogSeverity.Debug);
                    }
                }
                else
                {
                    this._logger.Log(null, "ERROR - AWS Cognito: Unable to validated the User Pool.", LogSeverity.Warning);
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return loginResult;
        }

        /// <summary>
        /// Validates the MFA code entered by the user and returns the AuthenticationResult (AccessToken)
        /// </summary>
        /// <param name="username">The login username</param>
        /// <param name="session">The session header obtained from the Authentication phase</param>
        /// <param name="validationCode">The validation code provided by the login user</param>
        /// <param name="loginType">The login type (specifies which app and user pool we are dealing with)</param>
        /// <returns></returns>
        public async Task<AuthResponse> AuthMfaCognito(string username, string session, string validationCode, AWSCognitoLoginType loginType, CognitoCredentials credentials)
        {
            // Stays null on every failure path, including a null AuthenticationResult, so callers
            // treat null as "code rejected or call failed".
            AuthResponse retval = null;

            try
            {
                AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1 });

                CognitoUserPoolDetails userPoolDetails = this.GetAWSUserPoolDetails(loginType, credentials);

                if (userPoolDetails != null)
                {
                    // Uses the Amazon.Extensions.CognitoAuthentication wrapper rather than raw
                    // requests, because RespondToMfaAuthAsync and the device calls in
                    // RememberDevice work on a CognitoUser.
                    CognitoUserPool userPool = new CognitoUserPool(userPoolDetails.UserPoolID, userPoolDetails.AppClientID, provider);
                    // Looks up the user by username in this pool. If the user does not exist the
                    // call throws and the method returns null.
                    CognitoUser user = await userPool.FindByIdAsync(username);

                    // The session is the one PerformPasswordChallenge stored when Cognito asked
                    // for SOFTWARE_TOKEN_MFA. It ties this code to that pending sign-in, and an
                    // expired session makes the call fail.
                    RespondToMfaRequest mfaRequest = new RespondToMfaRequest
                    {
                        ChallengeNameType = ChallengeNameType.SOFTWARE_TOKEN_MFA,
                        MfaCode = validationCode,
                        SessionID = session
                    };

                    AuthFlowResponse response = await user.RespondToMfaAuthAsync(mfaRequest);

                    // Cognito can answer with a further challenge instead of tokens. In that case
                    // AuthenticationResult is null and the method returns null.
                    if (response != null && response.AuthenticationResult != null)
                    {
                        retval = new AuthResponse
                        {
                            AccessToken = response.AuthenticationResult.AccessToken,
                            IdToken = response.AuthenticationResult.IdToken,
                            RefreshToken = response.AuthenticationResult.RefreshToken,
                            TokenType = response.AuthenticationResult.TokenType,
                            ExpiresIn = response.AuthenticationResult.ExpiresIn
                        };

                        // NewDeviceMetadata is present only when the pool tracks devices and this
                        // device has not been confirmed yet. Its keys are both returned and
                        // registered, so the client can send them into later AuthenticateCognito
                        // calls.
                        if (response.AuthenticationResult.NewDeviceMetadata != null)
                        {
                            retval.DeviceGroupKey = response.AuthenticationResult.NewDeviceMetadata.DeviceGroupKey;
                            retval.DeviceKey = response.AuthenticationResult.NewDeviceMetadata.DeviceKey;

                            // The boolean result is ignored. If remembering fails the tokens are
                            // still returned, and the next sign-in simply asks for MFA again.
                            await this.RememberDevice(user, response.AuthenticationResult.NewDeviceMetadata.DeviceGroupKey, response.AuthenticationResult.NewDeviceMetadata.DeviceKey, response.AuthenticationResult.AccessToken);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Validates the AWS REFRESH TOKEN stored by the App Client.
        /// Will return the authentication results with a new ACCESS TOKEN.
        /// </summary>
        /// <param name="refreshToken"></param>
        /// <param name="loginType"></param>
        /// <returns></returns>
        public async Task<AuthResponse> RefreshAuthCognito(string username, string deviceKey, string refreshToken, AWSCognitoLoginType loginType, CognitoCredentials credentials)
        {
            AuthResponse retval = null;

            try
            {
                AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1 });

                CognitoUserPoolDetails userPoolDetails = this.GetAWSUserPoolDetails(loginType, credentials);

                if (userPoolDetails != null)
                {
                    // REFRESH_TOKEN_AUTH trades a stored refresh token for new access and id
                    // tokens without the password or MFA.
                    InitiateAuthRequest authRequest = new InitiateAuthRequest
                    {
                        ClientId = userPoolDetails.AppClientID,
                        AuthFlow = AuthFlowType.REFRESH_TOKEN_AUTH
                    };

                    // DEVICE_KEY goes along with the refresh token, and so does USERNAME. It is
                    // the device key obtained from the MFA step and stored by the client.
                    authRequest.AuthParameters.Add("REFRESH_TOKEN", refreshToken);
                    authRequest.AuthParameters.Add("USERNAME", username);
                    authRequest.AuthParameters.Add("DEVICE_KEY", deviceKey);

                    InitiateAuthResponse response = await provider.InitiateAuthAsync(authRequest);

                    // Requires tokens in the reply as well as a 200 status. Otherwise the method
                    // returns null and the caller has to sign in again.
                    if (response != null && response.HttpStatusCode == System.Net.HttpStatusCode.OK && response.AuthenticationResult != null)
                    {
                        retval = new AuthResponse
                        {
                            AccessToken = response.AuthenticationResult.AccessToken,
                            IdToken = response.AuthenticationResult.IdToken,
                            RefreshToken = response.AuthenticationResult.RefreshToken,
                            TokenType = response.AuthenticationResult.TokenType,
                            ExpiresIn = response.AuthenticationResult.ExpiresIn
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Invaldate's a login user's AccessToken.  The AccessToken will no longer be valid by the AWS Cognito User Pools.
        /// Note: The user will not be logged out from the App Client.  To do so, application state must be destroyed.
        /// </summary>
        /// <param name="accessToken">The login user's access token</param>
        /// <returns></returns>
        public async Task<bool> SignOutCognito(string accessToken, CognitoCredentials credentials)
        {
            bool retval = false;

            try
            {
                AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1 });

                // GlobalSignOut revokes the tokens Cognito issued for this user on all devices,
                // not just the access token passed in.
                GlobalSignOutRequest logoutRequest = new GlobalSignOutRequest
                {
                    AccessToken = accessToken
                };

                GlobalSignOutResponse logoutResult = await provider.GlobalSignOutAsync(logoutRequest);

                // True only on a 200 reply. An expired or revoked token throws, is logged, and
                // yields false.
                if (logoutResult != null && logoutResult.HttpStatusCode == System.Net.HttpStatusCode.OK)
                {
                    retval = true;
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Configures a user account for MFA (Multi-Factor Authentication).  When a user account is created, they are not enabled for MFA.  
        /// Upon their initial, successful, login they will be required to configure MFA.  An MFA authenticator app (like Authy or Google Authentication) 
        /// will need to generate a valid MFA code that will be sent into this method.  Upon successful validation, MFA will be enabled for the login user.
        /// </summary>
        /// <param name="username">The login username</param>
        /// <param name="accessToken">The user's generated access token</param>
        /// <param name="validationCode">The MFA validation code</param>
        /// <param name="loginType">The login type (specifies which user pool we are dealing with)</param>
        /// <returns></returns>
        public async Task<bool> ConfigureMfaCognito(string username, string deviceGroupKey, string deviceKey, string accessToken, string sessionToken, string validationCode, CognitoCredentials credentials, AWSCognitoLoginType loginType)
        {
            bool retval = false;

            try
            {
                AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1 });
                // The code comes from the authenticator app the user set up with the secret that
                // AssociateMfaToken returned.
                VerifySoftwareTokenRequest verifyTokenRequest = new VerifySoftwareTokenRequest();

                verifyTokenRequest.UserCode = validationCode;
                
                // The access token wins when both are given. The session path serves users who are
                // still inside a sign-in challenge and have no tokens yet. With neither, the
                // request carries only the code.
                if(!string.IsNullOrEmpty(accessToken))
                {
                    verifyTokenRequest.AccessToken = accessToken;
                }
                else if (!string.IsNullOrEmpty(sessionToken))
                {
                    verifyTokenRequest.Session = sessionToken;
                }

                // The result is used directly, without a null check. A rejected request throws and
                // lands in the catch, returning false.
                VerifySoftwareTokenResponse verifyTokenResult = await provider.VerifySoftwareTokenAsync(verifyTokenRequest);

                if (verifyTokenResult.HttpStatusCode == System.Net.HttpStatusCode.OK)
                {
                    // retval is set before the preference and device calls, so a later failure
                    // there is logged but does not change the reported verification result.
                    retval = verifyTokenResult.Status == VerifySoftwareTokenResponseType.SUCCESS;

                    // Makes the software token the preferred MFA method, so later sign-ins get a
                    // SOFTWARE_TOKEN_MFA challenge that AuthMfaCognito answers. The preference is
                    // set from the access token, not from the session.
                    await provider.SetUserMFAPreferenceAsync(new SetUserMFAPreferenceRequest
                    {
                        AccessToken = accessToken,
                        SoftwareTokenMfaSettings = new SoftwareTokenMfaSettingsType
                        {
                            Enabled = true,
                            PreferredMfa = true
                        }
                    });

                    // A device is remembered only when both keys are present, that is, when the
                    // caller received NewDeviceMetadata earlier in this sign-in.
                    if(!string.IsNullOrEmpty(deviceKey) && !string.IsNullOrEmpty(deviceGroupKey))
                    {
                        CognitoUserPoolDetails userPoolDetails = this.GetAWSUserPoolDetails(loginType, credentials);

                        if (userPoolDetails != null)
                        {
                            CognitoUserPool userPool = new CognitoUserPool(userPoolDetails.UserPoolID, userPoolDetails.AppClientID, provider);
                            CognitoUser user = await userPool.FindByIdAsync(username);

                            // Best effort: the result is ignored, and the returned value still
                            // reflects only the code verification.
                            await RememberDevice(user, deviceGroupKey, deviceKey, accessToken);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Will turn the MFA functionality off for the provided login.
        /// </summary>
        /// <param name="username">The login username</param>
        /// <param name="loginType">The login type (specifies which user pool we are dealing with)</param>
        /// <returns></returns>
        public async Task<bool> ResetMfaCognito(string username, string password, AWSCognitoLoginType loginType, CognitoCredentials credentials)
        {
            bool retval = false;

            try
            {
                AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1 });

                CognitoUserPoolDetails userPoolDetails = this.GetAWSUserPoolDetails(loginType, credentials);

                // Setting the retry count after construction has the same effect as setting it in
                // the config, so a wrong password is tried once.
                provider.Config.MaxErrorRetry = 0;
                if(userPoolDetails != null)
                {
                    // USER_PASSWORD_AUTH is used here only to prove the user knows the password
                    // before MFA is turned off.
                    InitiateAuthRequest authRequest = new InitiateAuthRequest
                    {
                        ClientId = userPoolDetails.AppClientID,
                        AuthFlow = AuthFlowType.USER_PASSWORD_AUTH
                    };

                    authRequest.AuthParameters.Add("USERNAME", username);
                    authRequest.AuthParameters.Add("PASSWORD", password);

                    // A wrong password throws, and the method returns false.
                    InitiateAuthResponse response = await provider.InitiateAuthAsync(authRequest);

                    // A 200 status comes back whether Cognito answers with tokens or with an MFA
                    // challenge, so a correct password alone is enough to go on to the admin call.
                    if(response != null && response.HttpStatusCode == System.Net.HttpStatusCode.OK)
                    {
                        // Admin call by username and pool id. Turning off the software token also
                        // clears it as the preferred method, so the next sign-in reaches the MFA
                        // setup path again.
                        AdminSetUserMFAPreferenceResponse mfaConfigResult = await provider.AdminSetUserMFAPreferenceAsync(new AdminSetUserMFAPreferenceRequest
                        {
                            Username = username,
                            UserPoolId = userPoolDetails.UserPoolID,
                            SoftwareTokenMfaSettings = new SoftwareTokenMfaSettingsType
                            {
                                Enabled = false,
                                PreferredMfa = false
                            }
                        });

                        if(mfaConfigResult != null && mfaConfigResult.HttpStatusCode == System.Net.HttpStatusCode.OK)
                        {
                            retval = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Force resets the MFA for a user.
        /// </summary>
        /// <param name="username">The login username</param>
        /// <param name="loginType">The login type (specifies which user pool we are dealing with)</param>
        /// <returns></returns>
        public async Task<bool> ForcedResetMfaCognito(string username, AWSCognitoLoginType loginType, CognitoCredentials credentials)
        {
            bool retval = false;

            try
            {
                AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1 });

                CognitoUserPoolDetails userPoolDetails = this.GetAWSUserPoolDetails(loginType, credentials);
                provider.Config.MaxErrorRetry = 0;
                if (userPoolDetails != null)
                {
                    // Same admin change as ResetMfaCognito, but without checking the password. It
                    // is meant for administrative resets.
                    AdminSetUserMFAPreferenceResponse mfaConfigResult = await provider.AdminSetUserMFAPreferenceAsync(new AdminSetUserMFAPreferenceRequest
                    {
                        Username = username,
                        UserPoolId = userPoolDetails.UserPoolID,
                        SoftwareTokenMfaSettings = new SoftwareTokenMfaSettingsType
                        {
                            Enabled = false,
                            PreferredMfa = false
                        }
                    });

                    if (mfaConfigResult != null && mfaConfigResult.HttpStatusCode == System.Net.HttpStatusCode.OK)
                    {
                        retval = true;
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Sets a user password as a temporary password.  The next login attempt will force the user to input a temporary password, causing
        /// a password reset challenge
        /// </summary>
        /// <param name="username">The login username</param>
        /// <param name="loginType">The login type (specifies which user pool we are dealing with)</param>
        /// <returns></returns>
        public async Task<bool> ForceResetPasswordCognito(string username, AWSCognitoLoginType loginType, CognitoCredentials credentials)
        {
            bool retval = false;

            try
            {
                AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1 });

                CognitoUserPoolDetails userPoolDetails = this.GetAWSUserPoolDetails(loginType, credentials);

                if (userPoolDetails != null)
                {
                    // Admin password reset. Cognito marks the user as needing a reset, and the
                    // next AuthenticateCognito throws PasswordResetRequiredException, which is
                    // reported as ForcedPasswordReset.
                    AdminResetUserPasswordRequest request = new AdminResetUserPasswordRequest
                    {
                        Username = username,
                        UserPoolId = userPoolDetails.UserPoolID
                    };

                    AdminResetUserPasswordResponse response = await provider.AdminResetUserPasswordAsync(request);

                    // A non-OK reply is turned into an exception only so that it is logged by the
                    // catch below. The method still returns false.
                    if (response.HttpStatusCode == System.Net.HttpStatusCode.OK)
                    {
                        retval = true;
                    }
                    else
                        throw new Exception(string.Format("ERROR: Failed to Force Reset Password for Cognito User {0}.", username));
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Resets the password of a user.  This can be either a temporary password generated upon a password reset request/force/or a users login password
        /// </summary>
        /// <param name="username">The login username</param>
        /// <param name="password">The login password</param>
        /// <param name="newPassword">The new password the user will use upon success</param>
        /// <param name="accessToken">The AccessToken that is generated when a user has a valid password.  Used to change users password</param>
        /// <param name="session">The session that is generated only when in the case the user is forced to reset their password for any reason.</param>
        /// <param name="loginType">The login type (specifies which user pool we are dealing with)</param>
        /// <returns></returns>
        public async Task<bool> ResetPasswordCognito(string username, string password, string newPassword, string accessToken, string session, AWSCognitoLoginType loginType, CognitoCredentials credentials)
        {
            bool retval = false;
            // Set only on the session path for BrisanixStandard, where it is combined with the
            // phone result.
            bool emailVerified = false;
            
            try
            {
                AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1 });
                CognitoUserPoolDetails userPoolDetails = this.GetAWSUserPoolDetails(loginType, credentials);

                if (userPoolDetails != null)
                {
                    // Path for a signed-in user: ChangePassword needs the current password along
                    // with the new one.
                    if (!string.IsNullOrEmpty(accessToken))
                    {
                        ChangePasswordRequest request = new ChangePasswordRequest
                        {
                            AccessToken = accessToken,
                            PreviousPassword = password,
                            ProposedPassword = newPassword
                        };

                        ChangePasswordResponse response = await provider.ChangePasswordAsync(request);

                        if (response != null && response.HttpStatusCode == System.Net.HttpStatusCode.OK)
                        {
                            retval = true;
                        }
                    }
                    else if (!string.IsNullOrEmpty(session))
                    {
                        // Path for a first sign-in or a temporary password: this answers the
                        // NEW_PASSWORD_REQUIRED challenge that PerformPasswordChallenge reported
                        // as PasswordReset.
                        RespondToAuthChallengeRequest request = new RespondToAuthChallengeRequest
                        {
                            ChallengeName = ChallengeNameType.NEW_PASSWORD_REQUIRED,
                            ClientId = userPoolDetails.AppClientID,
                        };

                        // Cognito expects USERNAME and NEW_PASSWORD as the challenge responses for
                        // this challenge name.
                        request.ChallengeResponses["USERNAME"] = username;
                        request.ChallengeResponses["NEW_PASSWORD"] = newPassword;
                        // The session is the one saved in LoginResponse.Session by
                        // PerformPasswordChallenge. It must belong to the same pending sign-in, or
                        // the call fails.
                        request.Session = session;

                        RespondToAuthChallengeResponse response = await provider.RespondToAuthChallengeAsync(request);

                        // The result does not depend on tokens in the reply, only on the status
                        // and the attribute updates that follow.
                        if (response != null && response.HttpStatusCode == System.Net.HttpStatusCode.OK)
                        {
                            // Resolved by DetermineUserPoolId rather than from userPoolDetails.
                            // The two agree for the named login types.
                            string userPoolId = this.DetermineUserPoolId(loginType, credentials);
                            
                            // Email and phone are sign-in aliases on this pool. Marking them
                            // verified lets the user sign in with either. The key constants are
                            // already lower case, and ToLower keeps the names in their expected
                            // form.
                            if (loginType == AWSCognitoLoginType.BrisanixStandard)
                            {
                                //Email Address is set as Alias on UserPool -- need to verify we have access
                                emailVerified = await SetCognitoAttribute(provider, userPoolId, username, true.ToString(), COGNITO_ATTRIBUTE_Email_Verified.ToLower());
                                
                                //Phone number is an Alias on UserPool -- need to verify we have access
                                bool phoneVerified = await SetCognitoAttribute(provider, userPoolId, username, true.ToString(), COGNITO_ATTRIBUTE_Phone_Verified.ToLower());
                                // Succeeds if either flag was set. For example, a user with only a
                                // phone number may fail the email update and still gets true.
                                retval = emailVerified || phoneVerified;  
                            }
                            else
                            {
                                //Email Address is set as Alias on UserPool -- need to verify we have access
                                retval = await SetCognitoAttribute(provider, userPoolId, username, true.ToString(), COGNITO_ATTRIBUTE_Email_Verified.ToLower());
                            }                      
                        }
                    }
                    else
                    {
                        // Neither a token nor a session means the caller skipped sign-in. The
                        // exception is logged, and the method returns false.
                        throw new Exception("ERROR: No AccessToken returned on Cognito login attempt.  Unknown Auth Challenge encountered.");
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);

            }

            return retval;
        }

        /// <summary>
        /// Initiates the AWS Cognito functionality for Forgot Password functionality.
        /// Will send a confirmation code to the user for them to enter.
        /// Will invoke AWS Cognito's ForgotPasswordValidationCognito() method to complete the request
        /// </summary>
        /// <param name="username">The login username</param>
        /// <param name="loginType">The login type (specifies which user pool we are dealing with)</param>
        /// <returns></returns>
        public async Task<bool> ForgotPasswordCognito(string username, AWSCognitoLoginType loginType, CognitoCredentials credentials)
        {
            bool retval = false;

            try
            {
                if (username != null || !string.IsNullOrEmpty(username))
                {

                    AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1 });

                    if (provider != null)
                    {
                        // Unlike GetAWSUserPoolDetails, this lookup never fails: an unknown type
                        // uses the Dev app client.
                        string appClientId = this.DetermineAppClientId(loginType, credentials);
                        ForgotPasswordRequest request = new ForgotPasswordRequest
                        {
                            Username = username,
                            ClientId = appClientId
                        };

                        // Cognito sends a confirmation code to the user's verified email or phone.
                        // ForgotPasswordValidationCognito later sends that code together with the
                        // new password.
                        ForgotPasswordResponse response = await provider.ForgotPasswordAsync(request);

                        if (response != null && response.HttpStatusCode == System.Net.HttpStatusCode.OK)
                        {
                            retval = true;
                        }
                        else
                            throw new Exception("ERROR: Failed to initiate Forgot Password functionality for a User login via AWS Cognito.");
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Confirms the AWS Cognito functionality for Forgot Password functionality.
        /// Will send a confirmation code to the user for them to enter.
        /// </summary>
        /// <param name="username">The login username</param>
        /// <param name="password">The new password the user wishes to use</param>
        /// <param name="confirmationCode">The user provided confirmation code</param>
        /// <param name="loginType">The login type (specifies which user pool we are dealing with)</param>
        /// <returns></returns>
        public async Task<bool> ForgotPasswordValidationCognito(string username, string password, string confirmationCode, AWSCognitoLoginType loginType, CognitoCredentials credentials)
        {
            bool retval = false;

            try
            {
                if (!string.IsNullOrEmpty(username) || !string.IsNullOrEmpty(password) || !string.IsNullOrEmpty(confirmationCode))
                {
                    AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1 });

                    if (provider != null)
                    {
                        string appClientId = this.DetermineAppClientId(loginType, credentials);
                        // Must use the same app client as the ForgotPasswordCognito call that
                        // issued the code, which holds as long as the same login type is passed.
                        ConfirmForgotPasswordRequest request = new ConfirmForgotPasswordRequest
                        {
                            ClientId = appClientId,
                            Username = username,
                            Password = password,
                            ConfirmationCode = confirmationCode
                        };

                        ConfirmForgotPasswordResponse response = await provider.ConfirmForgotPasswordAsync(request);

                        if (response != null && response.HttpStatusCode == System.Net.HttpStatusCode.OK)
                        {
                            retval = true;
                        }
                        else
                            throw new Exception("ERROR: Failed to confirm Forgot Password functionality for a User login via AWS Cognito.");
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Updates a Cognito User's attributes
        /// </summary>
        /// <param name="login"></param>
        /// <param name="loginType"></param>
        /// <returns></returns>
        public async Task<bool> UpdateCognitoUser(Login login, CognitoCredentials credentials, AWSCognitoLoginType loginType)
        {
            bool retval = false;

            // Each branch casts with as, so a Login of the wrong subtype becomes null and the
            // private updater returns false without calling Cognito.
            if (loginType == AWSCognitoLoginType.TelriLin)
            {
                TelrilinLogin user = login as TelrilinLogin;
                retval = await this.UpdateCognitoUser_TelriLin(user, credentials);
            }
            else if (loginType == AWSCognitoLoginType.Qualalin)
            {
                JalteNor user = login as JalteNor;
                retval = await this.UpdateCognitoUser_Qualalin(user, credentials);
            }
            else if (loginType == AWSCognitoLoginType.BrisanixStandard)
            {
                BrisanixLogin user = login as BrisanixLogin;
                retval = await this.UpdateCognitoUser_BrisanixStandard(user, credentials);
            }
            else
            {
                // Dev and BrisanixAdmin are not handled. This is thrown to the caller, because
                // this method has no catch, unlike the rest of the class.
                throw new Exception("ERROR -- GodsEye.AWSCognito.UpdateCognitoUser() - Unhandled login type.");
            }

            return retval;            
        }

        /// <summary>
        /// Deletes a user from the Cognito User Pool
        /// </summary>
        /// <param name="username"></param>
        /// <param name="loginType"></param>
        /// <returns></returns>
        public async Task<bool> DeleteCognitoUser(string username, CognitoCredentials credentials, AWSCognitoLoginType loginType)
        {
            bool retval = false;

            try
            {
                AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1 });

                AdminDeleteUserRequest request = new AdminDeleteUserRequest
                {
                    Username = username
                };

                // Any value that is not a named type resolves to the Dev pool.
                request.UserPoolId = this.DetermineUserPoolId(loginType, credentials);

                AdminDeleteUserResponse response = await provider.AdminDeleteUserAsync(request);

                if(response.HttpStatusCode == HttpStatusCode.OK)
                {
                    retval = true;
                }
                else
                    throw new Exception(string.Format("ERROR: Failed to DELETE Cognito User {0}.", username));
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Adds a new user to the Cognito User Pool
        /// </summary>
        /// <param name="login"></param>
        /// <param name="loginType"></param>
        /// <returns></returns>
        public async Task<bool> AddCognitoUser(Login login, CognitoCredentials credentials, AWSCognitoLoginType loginType, bool isStaging = false, string sourceApp = null)
        {
            bool retval = false;

            try
            {
                AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1 });

                if (login != null)
                {
                    string username = login.Username;
                    // Passed by ref to AddAttribute, which skips empty values, so optional fields
                    // add nothing rather than an empty attribute.
                    List<AttributeType> attributes = new List<AttributeType>();

                    //Determine UserPool
                    string userPoolId = string.Empty;
                    // Tells Cognito how to send the temporary password invitation. Only one medium
                    // is added per type.
                    List<string> desiredMediums = new List<string>();

                    if (loginType == AWSCognitoLoginType.TelriLin)
                    {
                        TelrilinLogin telrilinUser = login as TelrilinLogin;

                        if (telrilinUser != null)
                        {
                            // This guard stops creation before any call when the practice id is
                            // missing.
                            if (telrilinUser.PracticeIdentifier == null || string.IsNullOrEmpty(telrilinUser.PracticeIdentifier.ToString()))
                            {
                                throw new Exception(ERROR_ADDUSER_MissingPracticeId);
                            }

                            userPoolId = credentials.telrilinUserPoolId;
                            // The Guid is stored as its string form. BuildTelriLinUsers parses it
                            // back with new Guid.
                            this.AddAttribute(ref attributes, telrilinUser.PracticeIdentifier.Value.ToString(), COGNITO_ATTRIBUTE_PracticeID);

                            //Only email is possible for telriLin
                            desiredMediums.Add(COGNITO_ATTRIBUTE_Email.ToUpper());
                        }
                    }
                    else if (loginType == AWSCognitoLoginType.Qualalin)
                    {
                        // The role is optional: a Login of another subtype still creates a user,
                        // just without the role attribute.
                        JalteNor telrilinUser = login as JalteNor;
                        userPoolId = credentials.qualalinUserPoolId;

                        if (telrilinUser != null)
                        {
                            // The role is stored as its integer value, for example a role whose
                            // numeric value is 2 is stored as "2". BuildQualalinUsers parses that
                            // back with Enum.Parse, which accepts numeric strings.
                            this.AddAttribute(ref attributes, ((int)telrilinUser.UserRole).ToString(), COGNITO_ATTRIBUTE_UserRole);
                        }

                        desiredMediums.Add(COGNITO_ATTRIBUTE_Email.ToUpper());
                    }
                    else if (loginType == AWSCognitoLoginType.BrisanixAdmin)
                    {
                        BrisanixLogin evberexUser = login as BrisanixLogin;
                        userPoolId = credentials.brisanixAdminUserPoolId;

                        if (evberexUser != null)
                        {
                            // The admin pool stores the legal entity under the practice id key.
                            // The creation fails here when the id is missing.
                            if (evberexUser.LegalEntityId == null || string.IsNullOrEmpty(evberexUser.LegalEntityId.ToString()))
                            {
                                throw new Exception(ERROR_ADDUSER_MissingPracticeId);
                            }

                            this.AddAttribute(ref attributes, evberexUser.LegalEntityId.Value.ToString(), COGNITO_ATTRIBUTE_BRISANIX_PracticeID);

                            desiredMediums.Add(COGNITO_ATTRIBUTE_Email.ToUpper());
                        }
                    }
                    else if (loginType == AWSCognitoLoginType.BrisanixStandard)
                    {
                        BrisanixLogin evberexUser = login as BrisanixLogin;
                        userPoolId = credentials.brisanixStandardUserPoolId;

                        if (evberexUser != null)
                        {
                            // Phone takes priority. A user with both a phone and an email is
                            // invited by SMS only.
                            if (!string.IsNullOrEmpty(login.Phone))
                            {
                                desiredMediums.Add(COGNITO_VERIFICATION_PHONE);
                            }
                            else if (!string.IsNullOrEmpty(login.Email))
                            {
                                desiredMediums.Add(COGNITO_ATTRIBUTE_Email.ToUpper());
                            }

                            // Records which environment created the account as a custom attribute.
                            // The non-staging case is labelled Production.
                            if(isStaging)
                            {
                                AddAttribute(ref attributes, "Staging", COGNITO_ATTRIBUTE_BRISANIX_AppEnvironment);
                            }
                            else
                            {
                                AddAttribute(ref attributes, "Production", COGNITO_ATTRIBUTE_BRISANIX_AppEnvironment);
                            }

                            // The source app is optional and is omitted when empty.
                            if (!string.IsNullOrEmpty(sourceApp))
                            {
                                AddAttribute(ref attributes, sourceApp, COGNITO_ATTRIBUTE_BRISANIX_SourceApp);
                            }
                        }
                    }
                    else
                    {
                        // Dev users cannot be created through this method. The exception is
                        // logged, and the method returns false.
                        throw new Exception("ERROR -- GodsEye.AWSCognito.AddCognitoUser() - Unhandled user pool case encountered.");
                    }

                    // Email and phone are added for every login type. The lower-cased names give
                    // the standard email and phone_number attributes.
                    if (!string.IsNullOrEmpty(login.Email))
                    {
                        this.AddAttribute(ref attributes, login.Email, COGNITO_ATTRIBUTE_Email.ToLower());
                    }

                    if (!string.IsNullOrEmpty(login.Phone))
                    {
                        this.AddAttribute(ref attributes, login.Phone, COGNITO_ATTRIBUTE_Phone.ToLower());
                    }

                    //Build Add User Request
                    AdminCreateUserRequest request = new AdminCreateUserRequest
                    {
                        Username = username,
                        UserPoolId = userPoolId,
                        DesiredDeliveryMediums = desiredMediums,
                        UserAttributes = attributes
                    };

                    // Cognito generates a temporary password and sends it through the chosen
                    // medium. The user's first sign-in then meets NEW_PASSWORD_REQUIRED, which
                    // ResetPasswordCognito handles.
                    AdminCreateUserResponse response = await provider.AdminCreateUserAsync(request);

                    if (response.HttpStatusCode == HttpStatusCode.OK)
                    {
                        retval = true;

                    }
                    else
                        throw new Exception(string.Format("ERROR: Failed to ADD Cognito User {0}.", username));
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Re-sends the invitation with a new temporary password to an existing user who has not
        /// finished first sign-in. It returns false, after logging, when the user is not eligible
        /// or the call fails.
        /// </summary>
        public async Task<bool> ResendTemporaryPassword(string username, CognitoCredentials credentials, AWSCognitoLoginType loginType)
        {
            bool retval = false;

            try
            {
                if (!string.IsNullOrEmpty(username))
                {
                    AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1 });

                    List<String> desiredMediums = new List<string>();

                    // The medium is guessed from the username: one containing @ gets EMAIL,
                    // anything else gets SMS, matching how AddCognitoUser picks between email and
                    // phone.
                    if (username.Contains("@"))
                    {
                        desiredMediums.Add(COGNITO_ATTRIBUTE_Email.ToUpper());
                    }
                    else
                    {
                        desiredMediums.Add(COGNITO_VERIFICATION_PHONE);
                    }

                    // RESEND reuses AdminCreateUser for an existing user instead of creating one,
                    // so no attributes are passed.
                    AdminCreateUserRequest request = new AdminCreateUserRequest
                    {
                        Username = username,
                        UserPoolId = DetermineUserPoolId(loginType, credentials),
                        MessageAction = MessageActionType.RESEND,
                        DesiredDeliveryMediums = desiredMediums
                    };

                    AdminCreateUserResponse response = await provider.AdminCreateUserAsync(request);

                    if (response.HttpStatusCode == HttpStatusCode.OK)
                    {
                        retval = true;
                    }
                    else
                        throw new Exception(string.Format("ERROR: Failed to RESEND the temporary password to Cognito User {0}.", username));
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Returns a list of users in the Cognito pool.  Filters on email containing usernameLike.  If filter is blank it will return ALL users.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="loginType"></param>
        /// <returns></returns>
        public async Task<List<Login>> GetUsers(CognitoCredentials credentials, LoginFilter filter, AWSCognitoLoginType loginType)
        {
            // Null on any error, including an unhandled login type. An empty list means the query
            // succeeded but nothing matched.
            List<Login> retval = null;
            List<UserType> users = new List<UserType>();

            try
            {
                AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1 });

                string userPoolId = this.DetermineUserPoolId(loginType, credentials);

                ListUsersRequest request = new ListUsersRequest
                {
                    UserPoolId = userPoolId
                };

                // A username containing @ becomes an exact email filter, for example email =
                // "value". Anything else becomes an exact username filter. ListUsers applies the
                // filter on the server, before paging.
                if (!string.IsNullOrEmpty(filter.Username))
                {
                    if (filter.Username.Contains("@"))
                    {
                        request.Filter = "email = \"" + filter.Username + "\"";
                    }
                    else
                    {
                        request.Filter = "username = \"" + filter.Username + "\"";
                    }
                }

                // Cognito returns users a page at a time and sets PaginationToken while more
                // remain.
                ListUsersResponse response = await provider.ListUsersAsync(request);
                users.AddRange(response.Users);

                // Loops until no token is returned. Each page builds a new request, so the filter
                // has to be set again to keep the paged results consistent with the first page.
                while (!string.IsNullOrEmpty(response.PaginationToken))
                {
                    request = new ListUsersRequest
                    {
                        UserPoolId = userPoolId,
                        PaginationToken = response.PaginationToken
                    };

                    if (!string.IsNullOrEmpty(filter.Username))
                    {
                        if (filter.Username.Contains("@"))
                        {
                            request.Filter = "email = \"" + filter.Username + "\"";
                        }
                        else
                        {
                            request.Filter = "username = \"" + filter.Username + "\"";
                        }
                    }

                    response = await provider.ListUsersAsync(request);
                    users.AddRange(response.Users);
                }

                // Only the status of the last page is checked. A failure on an earlier page would
                // have thrown already.
                if (response.HttpStatusCode == HttpStatusCode.OK)
                {
                    if (loginType == AWSCognitoLoginType.Qualalin)
                    {
                        // usernameLike is a second, client-side and case-sensitive substring
                        // filter applied by the builders. For Brisanix it is matched against
                        // email, for the others against username.
                        retval = this.BuildQualalinUsers(users, filter.UsernameLike);
                    }
                    else if (loginType == AWSCognitoLoginType.TelriLin)
                    {
                        retval = this.BuildTelriLinUsers(users, filter.UsernameLike);
                    }
                    else if(loginType == AWSCognitoLoginType.BrisanixStandard)
                    {
                        retval = this.BuildBrisanixUsers(users, filter.UsernameLike);
                    }
                    else
                        throw new Exception("ERROR -- AWSCognito.GetUsers() - Unhandled case for user list retrieval.");
                }
                else
                    throw new Exception("ERROR: Failed to retrieve users from AWS Cognito User Pool.");
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        //eliminates the BuildTelriLinUsers(), BuildBrisanixUsers(), BuildQualalinUsers()
        public async Task<List<UserType>> GetUsers2(CognitoCredentials credentials, LoginFilter filter, AWSCognitoLoginType loginType)
        {
            // Returns the raw SDK user objects. It is null both on error and when no user matched,
            // so there is never an empty list.
            List<UserType> retval = null;
            List<UserType> users = new List<UserType>();

            try
            {
                AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1 });

                string userPoolId = this.DetermineUserPoolId(loginType, credentials);

                ListUsersRequest request = new ListUsersRequest
                {
                    UserPoolId = userPoolId
                };

                if (!string.IsNullOrEmpty(filter.Username))
                {
                    if (filter.Username.Contains("@"))
                    {
                        request.Filter = "email = \"" + filter.Username + "\"";
                    }
                    else
                    {
                        request.Filter = "username = \"" + filter.Username + "\"";
                    }
                }

                ListUsersResponse response = await provider.ListUsersAsync(request);
                users.AddRange(response.Users);

                while (!string.IsNullOrEmpty(response.PaginationToken))
                {
                    request = new ListUsersRequest
                    {
                        UserPoolId = userPoolId,
                        PaginationToken = response.PaginationToken
                    };

                    if (!string.IsNullOrEmpty(filter.Username))
                    {
                        if (filter.Username.Contains("@"))
                        {
                            request.Filter = "email = \"" + filter.Username + "\"";
                        }
                        else
                        {
                            request.Filter = "username = \"" + filter.Username + "\"";
                        }
                    }

                    response = await provider.ListUsersAsync(request);
                    users.AddRange(response.Users);
                }

                // The null check is always true here, because the list is created above. The Count
                // test is what turns no results into null.
                if (users != null && users.Count > 0)
                {
                    retval = users;
                }

            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Updates the user attribute for a TelriLin Cognito user.
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private async Task<bool> UpdateCognitoUser_TelriLin(TelrilinLogin user, CognitoCredentials credentials)
        {
            bool retval = false;

            try
            {
                // Continues when the user exists and has either a practice id or a username. Later
                // calls read both members.
                if (user != null && (user.PracticeIdentifier != null || !string.IsNullOrEmpty(user.Username)))
                {
                    AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1 });
                    string userPoolId = credentials.telrilinUserPoolId;

                    // The first result sets retval. Every later step uses &=, which always
                    // evaluates its right side, so every attribute is still attempted after an
                    // earlier failure, and the result is true only if all succeeded.
                    retval = await this.SetCognitoAttribute(provider, userPoolId, user.Username, user.PracticeIdentifier.ToString(), COGNITO_ATTRIBUTE_PracticeID);

                    // A null name is written as an empty string, so the attribute is cleared
                    // rather than passed as null.
                    string spoofedPracticename = user.SpoofedPracticeName != null ? user.SpoofedPracticeName : "";
                    retval &= await this.SetCognitoAttribute(provider, userPoolId, user.Username, user.SpoofedPracticeIdentifier.ToString(), COGNITO_ATTRIBUTE_SpoofedPracticeId);
                    // The date is written as MM/dd/yyyy HH:mm:ss in the invariant culture.
                    // BuildTelriLinUsers parses it with the same exact format, so the two must
                    // change together. A null date passes a null value.
                    retval &= await this.SetCognitoAttribute(provider, userPoolId, user.Username, user.SpoofedPracticeIdentifierOn?.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture), COGNITO_ATTRIBUTE_SpoofedPracticeDate);
                    retval &= await this.SetCognitoAttribute(provider, userPoolId, user.Username, spoofedPracticename, COGNITO_ATTRIBUTE_SpoofedPracticeName);
                    // Setting email or phone also makes SetCognitoAttribute mark the matching
                    // verified flag as true.
                    retval &= await this.SetCognitoAttribute(provider, userPoolId, user.Username, user.Email, COGNITO_ATTRIBUTE_Email.ToLower());
                    retval &= await this.SetCognitoAttribute(provider, userPoolId, user.Username, user.Phone, COGNITO_ATTRIBUTE_Phone.ToLower());

                    // The pool's enabled state is made to mirror IsEnabled on every update, even
                    // if it has not changed.
                    if (user.IsEnabled)
                    {
                        retval &= await this.EnableCognitoUser(provider, user.Username, userPoolId);
                    }
                    else
                    {
                        retval &= await this.DisableCognitoUser(provider, user.Username, userPoolId);
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Updates the user attribute for a Qualalin Cognito user.
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private async Task<bool> UpdateCognitoUser_Qualalin(JalteNor user, CognitoCredentials credentials)
        {
            bool retval = false;

            try
            {
                if (user != null && !string.IsNullOrEmpty(user.Username))
                {
                    AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1 });
                    string userPoolId = credentials.qualalinUserPoolId;

                    // Same integer encoding of the role as in AddCognitoUser, so listings can
                    // parse it back.
                    retval = await this.SetCognitoAttribute(provider, userPoolId, user.Username, ((int)user.UserRole).ToString(), COGNITO_ATTRIBUTE_UserRole);
                    retval &= await this.SetCognitoAttribute(provider, userPoolId, user.Username, user.Email, COGNITO_ATTRIBUTE_Email.ToLower());
                    retval &= await this.SetCognitoAttribute(provider, userPoolId, user.Username, user.Phone, COGNITO_ATTRIBUTE_Phone.ToLower());

                    // Enabling or disabling follows IsEnabled, as for the other login types. A
                    // disabled user gets the disabled-user message at sign-in.
                    if (user.IsEnabled)
                    {
                        retval &= await this.EnableCognitoUser(provider, user.Username, userPoolId);
                    }
                    else
                    {
                        retval &= await this.DisableCognitoUser(provider, user.Username, userPoolId);
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Updates the user attribute for a Brisanix Cognito user.
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private async Task<bool> UpdateCognitoUser_BrisanixStandard(BrisanixLogin user, CognitoCredentials credentials)
        {
            bool retval = false;

            try
            {
                // Only the spoofed tenant fields and the enabled flag are updated for this type.
                // Email, phone and practice id are left as they are in the pool.
                if (user != null && (user.LegalEntityId != null || !string.IsNullOrEmpty(user.Username)))
                {
                    AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(credentials.accessKey, credentials.secretKey, new AmazonCognitoIdentityProviderConfig { RegionEndpoint = RegionEndpoint.CACentral1 });
                    string userPoolId = credentials.brisanixStandardUserPoolId;
                    
                    string spoofedClinicName = user.SpoofedClinicName != null ? user.SpoofedClinicName : "";
                    // The attribute names are lower-cased when written. BuildBrisanixUsers
                    // compares names lower-cased, so it reads them back either way.
                    retval = await this.SetCognitoAttribute(provider, userPoolId, user.Username, user.SpoofedTenantId.ToString(), COGNITO_ATTRIBUTE_SpoofedTenantId.ToLower());
                    retval &= await this.SetCognitoAttribute(provider, userPoolId, user.Username, spoofedClinicName, COGNITO_ATTRIBUTE_SpoofedClinicName.ToLower());

                    if (user.IsEnabled)
                    {
                        retval &= await this.EnableCognitoUser(provider, user.Username, userPoolId);
                    }
                    else
                    {
                        retval &= await this.DisableCognitoUser(provider, user.Username, userPoolId);
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Updates a Cognito Attribute
        /// </summary>
        /// <param name="provider"></param>
        /// <param name="userPoolId"></param>
        /// <param name="username"></param>
        /// <param name="value"></param>
        /// <param name="attributeKey"></param>
        /// <returns></returns>
        private async Task<bool> SetCognitoAttribute(AmazonCognitoIdentityProviderClient provider, string userPoolId, string username, string value, string attributeKey)
        {
            bool retval = false;
            List<AttributeType> attributes = new List<AttributeType>();

            try
            {
                // Sends one attribute per call, so one update failing does not prevent the caller
                // from trying the next.
                AttributeType attribute = new AttributeType
                {
                    Name = attributeKey,
                    Value = value
                };
                attributes.Add(attribute);

                AdminUpdateUserAttributesRequest request = new AdminUpdateUserAttributesRequest
                {
                    UserAttributes = attributes,
                    Username = username,
                    UserPoolId = userPoolId
                };

                // AdminUpdateUserAttributes acts by username with the pool's admin rights, so no
                // user token is needed.
                AdminUpdateUserAttributesResponse response = await provider.AdminUpdateUserAttributesAsync(request);

                if (response.HttpStatusCode == HttpStatusCode.OK)
                {
                    // A plain attribute returns true here. For email or phone the result is then
                    // replaced by the outcome of the verified-flag update below.
                    retval = true;

                    //Need to verify dependent attributes
                    /**
                     * https://docs.aws.amazon.com/cognito/latest/developerguide/signing-up-users-in-your-app.html?icmpid=docs_cognito_console_help_panel#cognito-user-pools-attributes
                     */
                    if (attributeKey == COGNITO_ATTRIBUTE_Email.ToLower())
                    {
                        // Changing email or phone normally leaves it unverified. Setting
                        // email_verified to "True" right after keeps the value usable as a sign-in
                        // alias. The verified key matches neither branch, so the recursion stops
                        // after one level.
                        retval = await this.SetCognitoAttribute(provider, userPoolId, username, true.ToString(), COGNITO_ATTRIBUTE_Email_Verified.ToLower());
                    }
                    else if (attributeKey == COGNITO_ATTRIBUTE_Phone.ToLower())
                    {
                        retval = await this.SetCognitoAttribute(provider, userPoolId, username, true.ToString(), COGNITO_ATTRIBUTE_Phone_Verified.ToLower());
                    }
                }
                else
                    throw new Exception("ERROR: Failed to update AWS Cognito Custom Attribute: " + attributeKey);
            }
            catch (Exception e)
            {
                this._logger.Log(e, null, LogSeverity.Warning);
            }

            // False if the service rejected the update or the call threw. The error is logged, not
            // rethrown.
            return retval;
        }

        /// <summary>
        /// Revokes a users valid login timeframe.  
        /// </summary>
        /// <param name="provider"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        private async Task<bool> DisableCognitoUser(AmazonCognitoIdentityProviderClient provider, string username, string userPoolId)
        {
            bool retval = false;

            try
            {
                // An empty username returns false without calling Cognito.
                if (!string.IsNullOrEmpty(username))
                {
                    AdminDisableUserRequest request = new AdminDisableUserRequest
                    {
                        Username = username,
                        UserPoolId = userPoolId
                    };

                    AdminDisableUserResponse response = await provider.AdminDisableUserAsync(request);

                    if (response.HttpStatusCode == HttpStatusCode.OK)
                    {
                        retval = true;
                    }
                    else
                        throw new Exception(string.Format("ERROR: Failed to DISABLE Cognito User {0}.", username));
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

       
        /// <summary>
        /// Restores a users valid login timeframe.  
        /// </summary>
        /// <param name="provider"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        private async Task<bool> EnableCognitoUser(AmazonCognitoIdentityProviderClient provider, string username, string userPoolId)
        {
            bool retval = false;

            try
            {
                // Same guard as DisableCognitoUser: an empty username returns false.
                if (!string.IsNullOrEmpty(username))
                {
                    AdminEnableUserRequest request = new AdminEnableUserRequest
                    {
                        Username = username,
                        UserPoolId = userPoolId
                    };

                    AdminEnableUserResponse enableResult = await provider.AdminEnableUserAsync(request);

                    if (enableResult.HttpStatusCode == HttpStatusCode.OK)
                    {
                        retval = true;
                    }
                    else
                        throw new Exception(string.Format("ERROR: Failed to ENABLE Cognito User {0}.", username));
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Builds the list of Brisanix Users
        /// </summary>
        /// <param name="users"></param>
        /// <param name="usernameLike"></param>
        /// <returns></returns>
        private List<Login> BuildBrisanixUsers(List<UserType> users, string usernameLike)
        {
            List<Login> retval = new List<Login>();

            try
            {
                // Each user is built from the top-level SDK fields first, then filled from
                // attributes. An exception, for example a malformed Guid, ends the whole loop, and
                // the users built so far are returned.
                foreach (UserType user in users)
                {
                    BrisanixLogin b = new BrisanixLogin
                    {
                        Username = user.Username,
                        Status = user.UserStatus.Value,
                        IsEnabled = user.Enabled,
                        DateCreated = user.UserCreateDate,
                        DateLastModified = user.UserLastModifiedDate
                    };

                    // Attribute names are compared lower-cased, so the lower-cased names written
                    // by UpdateCognitoUser_BrisanixStandard still match the constants. Unknown
                    // attributes are ignored.
                    foreach (AttributeType attribute in user.Attributes)
                    {
                        if (attribute.Name.ToLower() == COGNITO_ATTRIBUTE_Email.ToLower())
                        {
                            b.Email = attribute.Value;
                        }
                        else if (attribute.Name.ToLower() == COGNITO_ATTRIBUTE_Phone.ToLower())
                        {
                            b.Phone = attribute.Value;
                        }
                        else if (attribute.Name.ToLower() == COGNITO_ATTRIBUTE_BRISANIX_PracticeID.ToLower())
                        {
                            // The practice id, sub, and spoofed tenant id must be valid Guid
                            // strings. new Guid throws FormatException otherwise.
                            b.LegalEntityId = new Guid(attribute.Value);
                        }
                        else if (attribute.Name.ToLower() == COGNITO_ATTRIBUTE_SUB.ToLower())
                        {
                            b.UserId = new Guid(attribute.Value);
                        }
                        else if (attribute.Name.ToLower() == COGNITO_ATTRIBUTE_SpoofedTenantId.ToLower())
                        {
                            b.SpoofedTenantId = new Guid(attribute.Value);
                        }
                        else if (attribute.Name.ToLower() == COGNITO_ATTRIBUTE_SpoofedClinicName.ToLower())
                        {
                            b.SpoofedClinicName = attribute.Value;
                        }

                    }

                    // Unlike the other builders, this one filters by email after building, so a
                    // user without an email is excluded whenever usernameLike is set.
                    if (string.IsNullOrEmpty(usernameLike) || (!string.IsNullOrEmpty(b.Email) && b.Email.Contains(usernameLike)))
                    {
                        retval.Add(b);
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Builds the list of Qualalin Users
        /// </summary>
        /// <param name="users"></param>
        /// <param name="usernameLike"></param>
        /// <returns></returns>
        private List<Login> BuildQualalinUsers(List<UserType> users, string usernameLike)
        {
            List<Login> retval = new List<Login>();

            try
            {
                foreach (UserType user in users)
                {
                    // Filters on username before building, so filtered-out users are never parsed.
                    if (string.IsNullOrEmpty(usernameLike) || user.Username.Contains(usernameLike))
                    {
                        JalteNor u = new JalteNor
                        {
                            Username = user.Username,
                            Status = user.UserStatus.Value,
                            IsEnabled = user.Enabled,
                            DateCreated = user.UserCreateDate,
                            DateLastModified = user.UserLastModifiedDate
                        };

                        foreach (AttributeType attribute in user.Attributes)
                        {
                            if (attribute.Name.ToLower() == COGNITO_ATTRIBUTE_Email.ToLower())
                            {
                                u.Email = attribute.Value;
                            }
                            else if (attribute.Name.ToLower() == COGNITO_ATTRIBUTE_Phone.ToLower())
                            {
                                u.Phone = attribute.Value;
                            }
                            else if (attribute.Name.ToLower() == COGNITO_ATTRIBUTE_UserRole.ToLower())
                            {
                                // Case-insensitive parse. It accepts the numeric string written by
                                // AddCognitoUser and UpdateCognitoUser_Qualalin as well as member
                                // names.
                                u.UserRole = (Enumerations.UserRole)Enum.Parse(typeof(Enumerations.UserRole), attribute.Value, true);
                            }
                        }

                        retval.Add(u);
                    }

                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Builds the list of TelriLin Users
        /// </summary>
        /// <param name="users"></param>
        /// <param name="usernameLike"></param>
        /// <returns></returns>
        private List<Login> BuildTelriLinUsers(List<UserType> users, string usernameLike)
        {
            List<Login> retval = new List<Login>();

            try
            {
                foreach (UserType user in users)
                {
                    // Same username pre-filter as the Qualalin builder.
                    if (string.IsNullOrEmpty(usernameLike) || user.Username.Contains(usernameLike))
                    {
                        TelrilinLogin u = new TelrilinLogin
                        {
                            Username = user.Username,
                            Status = user.UserStatus.Value,
                            IsEnabled = user.Enabled,
                            DateCreated = user.UserCreateDate,
                            DateLastModified = user.UserLastModifiedDate
                        };

                        foreach (AttributeType attribute in user.Attributes)
                        {
                            if (attribute.Name.ToLower() == COGNITO_ATTRIBUTE_Email.ToLower())
                            {
                                u.Email = attribute.Value;
                            }
                            else if (attribute.Name.ToLower() == COGNITO_ATTRIBUTE_Phone.ToLower())
                            {
                                u.Phone = attribute.Value;
                            }
                            else if (attribute.Name.ToLower() == COGNITO_ATTRIBUTE_PracticeID.ToLower())
                            {                                
                                u.PracticeIdentifier = new Guid(attribute.Value);
                            }
                            else if (attribute.Name.ToLower() == COGNITO_ATTRIBUTE_SpoofedPracticeId.ToLower())
                            {
                                u.SpoofedPracticeIdentifier = new Guid(attribute.Value);
                            }
                            else if (attribute.Name.ToLower() == COGNITO_ATTRIBUTE_SpoofedPracticeDate.ToLower())
                            {
                                // Must match the format written in UpdateCognitoUser_TelriLin. A
                                // value in any other layout throws and stops the loop.
                                u.SpoofedPracticeIdentifierOn = System.DateTime.ParseExact(attribute.Value, "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                            }
                            else if (attribute.Name.ToLower() == COGNITO_ATTRIBUTE_SpoofedPracticeName.ToLower())
                            {
                                u.SpoofedPracticeName = attribute.Value;
                            }
                        }

                        retval.Add(u);
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Adds an attribute to a list of attributes.  Changes the ref list directly
        /// </summary>
        /// <param name="attributes"></param>
        /// <param name="value"></param>
        /// <param name="key"></param>
        private void AddAttribute(ref List<AttributeType> attributes, string value, string key)
        {
            try
            {
                // Empty or null values are skipped, so optional fields never create an attribute
                // with an empty value.
                if (!string.IsNullOrEmpty(value))
                {
                    AttributeType attribute = new AttributeType
                    {
                        Name = key,
                        Value = value
                    };

                    attributes.Add(attribute);
                }
            }
            catch (Exception e)
            {
                this._logger.Log(e, null, LogSeverity.Warning);
            }
        }

        /// <summary>
        /// Get's the correct User Pool Details and settings for the provided login
        /// App Client ID and User Pool ID
        /// </summary>
        /// <param name="loginType"></param>
        /// <returns></returns>
        private CognitoUserPoolDetails GetAWSUserPoolDetails(AWSCognitoLoginType loginType, CognitoCredentials credentials)
        {
            CognitoUserPoolDetails retval = null;
            
            try
            {
                // Unlike DetermineUserPoolId and DetermineAppClientId, this lookup handles Dev
                // explicitly and treats any other unnamed value as an error.
                if (loginType == AWSCognitoLoginType.Dev)
                {
                    retval = new CognitoUserPoolDetails(credentials.devUserPoolId, credentials.identityPoolId, credentials.devAppClientId);
                }
                else if (loginType == AWSCognitoLoginType.Qualalin)
                {
                    retval = new CognitoUserPoolDetails(credentials.qualalinUserPoolId, credentials.identityPoolId, credentials.qualalinAppClientId);
                }
                else if (loginType == AWSCognitoLoginType.TelriLin)
                {
                    retval = new CognitoUserPoolDetails(credentials.telrilinUserPoolId, credentials.identityPoolId, credentials.telrilinAppClientId);
                }
                else if (loginType == AWSCognitoLoginType.BrisanixAdmin)
                {
                    retval = new CognitoUserPoolDetails(credentials.brisanixAdminUserPoolId, credentials.identityPoolId, credentials.brisanixAdminAppClientId);
                }
                else if (loginType == AWSCognitoLoginType.BrisanixStandard)
                {
                    retval = new CognitoUserPoolDetails(credentials.brisanixStandardUserPoolId, credentials.identityPoolId, credentials.brisanixStandardAppClientId);
                }
                else
                {
                    // Thrown only to reach the catch, so the caller gets null and must check it.
                    throw new Exception("ERROR: Unhandled AWS Cognito Login Type encountered.  Could not determine the correct User Pool ID / App Client ID.");
                }
            }
            catch (Exception e)
            {
                this._logger.Log(e, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Get's the correct AppClientId for the users login type to AWS Cognito User Pools
        /// </summary>
        /// <param name="loginType"></param>
        /// <returns></returns>
        private string DetermineAppClientId(AWSCognitoLoginType loginType, CognitoCredentials credentials)
        {
            string retval;

            // Any value that is not a named type falls back to the Dev client, so this method
            // never returns null for a missing case.
            if (loginType == AWSCognitoLoginType.Qualalin)
            {
                retval = credentials.qualalinAppClientId;
            }
            else if (loginType == AWSCognitoLoginType.TelriLin)
            {
                retval = credentials.telrilinAppClientId;
            }
            else if (loginType == AWSCognitoLoginType.BrisanixAdmin)
            {
                retval = credentials.brisanixAdminAppClientId;
            }
            else if (loginType == AWSCognitoLoginType.BrisanixStandard)
            {
                retval = credentials.brisanixStandardAppClientId;
            }
            else
            {
                // Reached for Dev and for any other value outside the named members.
                retval = credentials.devAppClientId;
            }

            return retval;
        }


        /// <summary>
        /// Get's the correct User Pool ID for the users login type to AWS Cognito User Pools
        /// </summary>
        /// <param name="loginType"></param>
        /// <returns></returns>
        private string DetermineUserPoolId(AWSCognitoLoginType loginType, CognitoCredentials credentials)
        {
            string retval;

            // Mirrors DetermineAppClientId. Unknown types fall back to the Dev pool.
            if (loginType == AWSCognitoLoginType.Qualalin)
            {
                retval = credentials.qualalinUserPoolId;
            }
            else if (loginType == AWSCognitoLoginType.TelriLin)
            {
                retval = credentials.telrilinUserPoolId;
            }
            else if (loginType == AWSCognitoLoginType.BrisanixAdmin)
            {
                retval = credentials.brisanixAdminUserPoolId;
            }
            else if (loginType == AWSCognitoLoginType.BrisanixStandard)
            {
                retval = credentials.brisanixStandardUserPoolId;
            }
            else
            {
                retval = credentials.devUserPoolId;
            }

            return retval;
        }


        /// <summary>
        /// Completes a password verification challenge with AWS
        /// </summary>
        /// <param name="provider"></param>
        /// <param name="userPoolDetails"></param>
        /// <param name="TupleAa"></param>
        /// <param name="initialAuthResponse"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="deviceKey"></param>
        /// <param name="deviceGroupKey"></param>
        /// <param name="loginType"></param>
        /// <param name="isGrayscaleStandalone"></param>
        /// <returns></returns>
        private async Task<LoginResponse> PerformPasswordChallenge(AmazonCognitoIdentityProviderClient provider, CognitoUserPoolDetails userPoolDetails, Tuple<System.Numerics.BigInteger, System.Numerics.BigInteger> TupleAa, InitiateAuthResponse initialAuthResponse, string username, string password, string deviceKey, string deviceGroupKey, AWSCognitoLoginType loginType, bool isGrayscaleStandalone = false)
        {
            // Built fresh here. AuthenticateCognito replaces its own response with this one, and
            // later steps may replace it again.
            LoginResponse retval = new LoginResponse();

            try
            {
                RespondToAuthChallengeRequest authChallageRequest = new RespondToAuthChallengeRequest
                {
                    ChallengeName = ChallengeNameType.PASSWORD_VERIFIER,
                    ClientId = userPoolDetails.AppClientID,
                    Session = initialAuthResponse.Session
                };

                // The internal SRP user id can differ from the name typed at sign-in, for example
                // when signing in by an email alias. The signature must be computed with this id.
                var srpUsername = initialAuthResponse.ChallengeParameters["USER_ID_FOR_SRP"];

                // DateTime.Now is local time. ConvertTimeToUtc gives the UTC time that the "UTC"
                // literal in the format claims.
                var dateNow = TimeZoneInfo.ConvertTimeToUtc(System.DateTime.Now);
                
                // This string is both fed into the signature and sent as TIMESTAMP, so it is
                // computed once and reused.
                String dateNowString = dateNow.ToString(SIGNATURE_DATE_FORMATE, _usCulture);
                // Computes the password claim signature from the SRP exchange. The pool name
                // passed is the part after the underscore, for example "AbC123" from
                // "ca-central-1_AbC123". The same TupleAa whose public value was sent in
                // InitiateAuth must be used, or the proof will not match.
                byte[] hkdf = CognitoHelper.AuthenticateUser(
                                            srpUsername,
                                            password,
                                            userPoolDetails.UserPoolID.Split("_")[1],
                                            TupleAa,
                                            initialAuthResponse.ChallengeParameters["SALT"],
                                            initialAuthResponse.ChallengeParameters["SRP_B"],
                                            initialAuthResponse.ChallengeParameters["SECRET_BLOCK"],
                                            dateNowString);

                // USERNAME is the name the user typed. The signature above was made with the SRP
                // id.
                authChallageRequest.ChallengeResponses.Add("USERNAME", username);
                authChallageRequest.ChallengeResponses.Add("TIMESTAMP", dateNowString);
                authChallageRequest.ChallengeResponses.Add("PASSWORD_CLAIM_SECRET_BLOCK", initialAuthResponse.ChallengeParameters["SECRET_BLOCK"]);
                authChallageRequest.ChallengeResponses.Add("PASSWORD_CLAIM_SIGNATURE", Convert.ToBase64String(hkdf));

                //If we have a device key we pass it in as part of the initial auth request
                if (!string.IsNullOrEmpty(deviceKey))
                {
                    // Sending a device key lets Cognito answer with DEVICE_SRP_AUTH instead of an
                    // MFA challenge when the device was remembered earlier.
                    authChallageRequest.ChallengeResponses.Add("DEVICE_KEY", deviceKey);
                }

                // A wrong password throws NotAuthorizedException here and is handled in the catch
                // as Failed.
                RespondToAuthChallengeResponse authChallengeResult = await provider.RespondToAuthChallengeAsync(authChallageRequest);

                if (authChallengeResult != null && authChallengeResult.HttpStatusCode == HttpStatusCode.OK)
                {
                    // Stored before the challenge is checked, so the PasswordReset and MFA
                    // branches hand the caller the session that ResetPasswordCognito or
                    // AuthMfaCognito needs.
                    retval.Session = authChallengeResult.Session;

                    // Tokens mean Cognito needed no MFA. The code still goes through
                    // AssociateMfaToken, so a user without MFA is given a secret and told to
                    // configure it.
                    if (authChallengeResult.AuthenticationResult != null)
                    {
                        retval.AccessToken = authChallengeResult.AuthenticationResult.AccessToken;
                        retval.RefreshToken = authChallengeResult.AuthenticationResult.RefreshToken;
                        
                        if (authChallengeResult.AuthenticationResult.NewDeviceMetadata != null)
                        {
                            retval.DeviceKey = authChallengeResult.AuthenticationResult.NewDeviceMetadata.DeviceKey;
                            retval.DeviceGroupKey = authChallengeResult.AuthenticationResult.NewDeviceMetadata.DeviceGroupKey;
                        }

                        // AssociateMfaToken mutates and returns the same object, so the tokens and
                        // device keys set above are kept.
                        retval = await this.AssociateMfaToken(retval, provider, username, loginType, isGrayscaleStandalone);
                    }
                    else if (authChallengeResult.ChallengeName == ChallengeNameType.NEW_PASSWORD_REQUIRED)
                    {
                        // Answered by ResetPasswordCognito with this session.
                        retval.AuthChallenge = AWSChallengeType.PasswordReset;
                    }
                    else if (authChallengeResult.ChallengeName == ChallengeNameType.SOFTWARE_TOKEN_MFA)
                    {
                        retval.AuthChallenge = AWSChallengeType.MFA;
                    }
                    else if (authChallengeResult.ChallengeName == ChallengeNameType.MFA_SETUP)
                    {
                        // MFA is required by the pool but not yet configured. There are no tokens,
                        // so the association uses the session.
                        retval = await this.AssociateMfaToken(retval, provider, username, loginType, isGrayscaleStandalone);
                    }
                    else if (authChallengeResult.ChallengeName == ChallengeNameType.DEVICE_SRP_AUTH)
                    {
                        // Replaces retval with a new response, so the session saved above is not
                        // kept. The same SRP key pair is reused for the device proof.
                        retval = await this.PerformDevicePasswordChallenge(provider, userPoolDetails, TupleAa, srpUsername, deviceKey, deviceGroupKey, authChallengeResult.Session);
                    }
                    else
                        retval.AuthChallenge = AWSChallengeType.Unhandled;
                }
            }
            catch (Exception ex)
            {
                // Every error first marks the attempt Failed. The branches below only add a
                // user-facing message or, for a required reset, change the challenge to
                // PasswordReset.
                retval.AuthChallenge = AWSChallengeType.Failed;

                if (ex.Message.Contains(DISABLED_USER_ERROR))
                {
                    retval.ErrorMessage = "Your user account is disabled.  Please contact support";
                    retval.WasSuccessful = false;
                    retval.WasDisabled = true;
                }
                else if (ex.Message.Contains(PASSWORD_RESET_REQUIRED_ERROR))
                {
                    // The user is sent to the emailed-code reset, the same as after
                    // ForceResetPasswordCognito.
                    retval.ErrorMessage = "A password reset is required.  Please check your email.";
                    retval.WasSuccessful = false;
                    retval.AuthChallenge = AWSChallengeType.PasswordReset;
                }

                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// If MFA is not configured for a login user, the user will receive the unique auth token, a unique MFA secret code and the session
        /// token when they initially login. Associates and returns the MFA secret code provided by AWS.  
        /// </summary>
        /// <param name="response"></param>
        /// <param name="username"></param>
        /// <param name="loginType"></param>
        /// <returns></returns>
        private async Task<LoginResponse> AssociateMfaToken(LoginResponse response, AmazonCognitoIdentityProviderClient provider, string username, AWSCognitoLoginType loginType, bool isGrayscaleStandalone = false)
        {
            LoginResponse retval = new LoginResponse();

            try
            {
                // Returns the same object it was given, so fields set by the caller survive. If
                // association is rejected without an exception, the input comes back unchanged.
                retval = response;
                string appName;

                AssociateSoftwareTokenRequest associateRequest = new AssociateSoftwareTokenRequest();

                // With tokens, the secret is tied to the signed-in user. Otherwise it is tied to
                // the pending MFA_SETUP session.
                if (!string.IsNullOrEmpty(retval.AccessToken))
                {
                    associateRequest.AccessToken = retval.AccessToken;
                }
                else if (!string.IsNullOrEmpty(retval.Session))
                {
                    associateRequest.Session = retval.Session;
                }

                // Cognito generates a new TOTP secret for the user. It becomes active only after
                // ConfigureMfaCognito verifies a code made from it.
                AssociateSoftwareTokenResponse associateResult = await provider.AssociateSoftwareTokenAsync(associateRequest);

                // The issuer label shown in authenticator apps depends on the login type, and for
                // BrisanixStandard also on isGrayscaleStandalone. Dev and any unnamed type use
                // "Dev".
                if (associateResult.HttpStatusCode == HttpStatusCode.OK)
                {
                    if (loginType == AWSCognitoLoginType.TelriLin)
                    {
                        appName = "Telrilin.com";
                    }
                    else if (loginType == AWSCognitoLoginType.Qualalin)
                    {
                        appName = "Qualalin";
                    }
                    else if (loginType == AWSCognitoLoginType.BrisanixAdmin)
                    {
                        appName = "Evberex_Admin";
                    }
                    else if (loginType == AWSCognitoLoginType.BrisanixStandard)
                    {
                        if(isGrayscaleStandalone)
                        {
                            appName = "Grayscale";
                        }
                        else
                        {
                            appName = "Evberex_User";
                        }
                    }
                    else
                    {
                        appName = "Dev";
                    }

                    retval.MfaSecretCode = $"otpauth://totp/{username}?secret={associateResult.SecretCode}&issuer={appName}";
                    // The bare secret, for typing into desktop authenticators that cannot scan a
                    // QR code.
                    retval.DesktopMfaSecretCode = associateResult.SecretCode;
                    retval.AuthChallenge = AWSChallengeType.MFAConfig;
                    // Overwrites any earlier session. ConfigureMfaCognito must use this newer
                    // session when there is no access token.
                    retval.Session = associateResult.Session;
                }
            }
            catch (Exception ex)
            {
                // The same object is returned, so fields set earlier remain while the attempt is
                // marked Failed.
                retval.AuthChallenge = AWSChallengeType.Failed;
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Attempts to receive and confirm a verified device status.  After successfully doing so the DeviceKey will be returned
        /// which can be used by the login username to ignore the MFA portion of the authentication flow for future login attempts.
        /// This allows a user to not have to enter and MFA code for future attempts.
        /// </summary>
        /// <param name="provider"></param>
        /// <param name="userPoolDetails"></param>
        /// <param name="username"></param>
        /// <param name="deviceKey"></param>
        /// <param name="session">The session of the password challenge's answer</param>
        /// <returns></returns>
        private async Task<LoginResponse> PerformDevicePasswordChallenge(AmazonCognitoIdentityProviderClient provider, CognitoUserPoolDetails userPoolDetails, Tuple<System.Numerics.BigInteger, System.Numerics.BigInteger> TupleAa, string username, string deviceKey, string deviceGroupKey, string session)
        {
            // Fresh response. If the first device step does not yield DEVICE_PASSWORD_VERIFIER,
            // this comes back untouched as NotApplicable with no tokens.
            LoginResponse retval = new LoginResponse();

            try
            {
                // The first of two rounds: the device announces itself with its key and SRP public
                // value, and Cognito replies with the salt and server value for the second round.
                RespondToAuthChallengeRequest authChallageRequest = new RespondToAuthChallengeRequest
                {
                    ChallengeName = ChallengeNameType.DEVICE_SRP_AUTH,
                    ClientId = userPoolDetails.AppClientID,
                    Session = session
                };

                authChallageRequest.ChallengeResponses.Add("USERNAME", username);
                authChallageRequest.ChallengeResponses.Add("DEVICE_KEY", deviceKey);
                // The same public value as in the user SRP step, because AuthenticateDevice is
                // given the same TupleAa.
                authChallageRequest.ChallengeResponses.Add("SRP_A", TupleAa.Item1.ToString("X"));

                RespondToAuthChallengeResponse authChallengeResult = await provider.RespondToAuthChallengeAsync(authChallageRequest);

                // Only a DEVICE_PASSWORD_VERIFIER reply leads to the second round.
                if (authChallengeResult != null &&
                    authChallengeResult.HttpStatusCode == HttpStatusCode.OK &&
                    authChallengeResult.ChallengeName == ChallengeNameType.DEVICE_PASSWORD_VERIFIER)
                {
                    var dateNow = TimeZoneInfo.ConvertTimeToUtc(System.DateTime.Now);
                
                    String dateNowString = dateNow.ToString(SIGNATURE_DATE_FORMATE, _usCulture);
                    // Proves the device with the shared device password, the device group key and
                    // the new SALT, SRP_B and SECRET_BLOCK. It only succeeds if RememberDevice
                    // registered a verifier built from the same password and group.
                    byte[] hkdf = CognitoHelper.AuthenticateDevice(
                                                username,
                                                deviceKey,
                                                RANDOM_DEVICE_PASSWORD,
                                                deviceGroupKey,
                                                authChallengeResult.ChallengeParameters["SALT"],
                                                authChallengeResult.ChallengeParameters["SRP_B"],
                                                authChallengeResult.ChallengeParameters["SECRET_BLOCK"],
                                                dateNowString,
                                                TupleAa);

                    // The second round must use the session from the first round's reply, not the
                    // one passed in.
                    authChallageRequest = new RespondToAuthChallengeRequest
                    {
                        ChallengeName = ChallengeNameType.DEVICE_PASSWORD_VERIFIER,
                        ClientId = userPoolDetails.AppClientID,
                        Session = authChallengeResult.Session
                    };

                    authChallageRequest.ChallengeResponses.Add("USERNAME", username);
                    authChallageRequest.ChallengeResponses.Add("PASSWORD_CLAIM_SECRET_BLOCK", authChallengeResult.ChallengeParameters["SECRET_BLOCK"]);
                    authChallageRequest.ChallengeResponses.Add("TIMESTAMP", dateNowString);
                    authChallageRequest.ChallengeResponses.Add("PASSWORD_CLAIM_SIGNATURE", Convert.ToBase64String(hkdf));
                    // DEVICE_KEY is repeated so Cognito can match the proof to the registered
                    // device.
                    authChallageRequest.ChallengeResponses.Add("DEVICE_KEY", deviceKey);

                    authChallengeResult = await provider.RespondToAuthChallengeAsync(authChallageRequest);
                    if (authChallengeResult != null &&
                        authChallengeResult.HttpStatusCode == HttpStatusCode.OK && 
                        authChallengeResult.AuthenticationResult != null)
                    {
                        retval.AccessToken = authChallengeResult.AuthenticationResult.AccessToken;
                        retval.RefreshToken = authChallengeResult.AuthenticationResult.RefreshToken;
                        // ValidDevice tells the caller that MFA was skipped and the tokens are
                        // final.
                        retval.AuthChallenge = AWSChallengeType.ValidDevice;
                    }
                }
            }
            catch (Exception ex)
            {
                retval.AuthChallenge = AWSChallengeType.Failed;
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }

        /// <summary>
        /// Registers a device with Cognito and marks it remembered, so later sign-ins from that
        /// device can pass the device SRP challenge instead of MFA. It returns true only when the
        /// status update returns 200, and failures are logged.
        /// </summary>
        private async Task<bool> RememberDevice(CognitoUser user, string deviceGroupKey, string deviceKey, string accessToken)
        {
            bool retval = false;

            try
            {
                // Builds the password verifier and salt for the device group from the shared
                // device password and username. The same password must later be used by
                // PerformDevicePasswordChallenge.
                DeviceSecretVerifierConfigType veri = CognitoHelper.GenerateDeviceVerifier(deviceGroupKey, RANDOM_DEVICE_PASSWORD, user.Username);

                if (veri != null)
                {
                    // ConfirmDevice uploads the verifier. Without this call the device key cannot
                    // be used in DEVICE_SRP_AUTH. The fixed string is the device name shown in the
                    // user's device list.
                    await user.ConfirmDeviceAsync(accessToken, deviceKey, "Fabrikam Software User Device", veri.PasswordVerifier, veri.Salt);

                    //Set the MFA trust to remembered
                    UpdateDeviceStatusResponse deviceUpdateResponse = await user.UpdateDeviceStatusAsync(accessToken, deviceKey, "remembered");

                    // Only this second call decides the result. A confirmed but not remembered
                    // device counts as failure.
                    if (deviceUpdateResponse != null && deviceUpdateResponse.HttpStatusCode == HttpStatusCode.OK)
                    {
                        retval = true;
                    }
                }
                else
                    throw new Exception(ERROR_MFA_FailedRememberingDevice);
            }
            catch (Exception ex)
            {
                this._logger.Log(ex, null, LogSeverity.Warning);
            }

            return retval;
        }
    }
}
