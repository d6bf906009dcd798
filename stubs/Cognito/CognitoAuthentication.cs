// Stand-in for the unserved package Amazon.Extensions.CognitoAuthentication: the user pool and user
// objects that src/Classes/AWSCognito.cs uses for MFA answers and device confirmation, running on the
// in-process service of Client.cs.
using Amazon.CognitoIdentityProvider;
using Amazon.CognitoIdentityProvider.Model;

namespace Amazon.Extensions.CognitoAuthentication
{
	public class CognitoUserPool
	{
		private readonly string _poolId;
		private readonly string _clientId;
		private readonly AmazonCognitoIdentityProviderClient _provider;

		public CognitoUserPool(string poolID, string clientID, AmazonCognitoIdentityProviderClient provider)
		{
			_poolId = poolID;
			_clientId = clientID;
			_provider = provider;
		}

		public Task<CognitoUser> FindByIdAsync(string userID)
		{
			string username;
			lock (Service.Gate) { username = Service.FindUser(Service.PoolById(_poolId), userID).Username; }
			return Task.FromResult(new CognitoUser(username, _clientId, _provider));
		}
	}

	public class RespondToMfaRequest
	{
		public ChallengeNameType ChallengeNameType { get; set; }
		public string MfaCode { get; set; }
		public string SessionID { get; set; }
	}

	public class AuthFlowResponse
	{
		public string SessionID { get; set; }
		public ChallengeNameType ChallengeName { get; set; }
		public AuthenticationResultType AuthenticationResult { get; set; }
	}

	public class CognitoUser
	{
		private readonly string _clientId;
		private readonly AmazonCognitoIdentityProviderClient _provider;

		public string Username { get; }

		internal CognitoUser(string username, string clientId, AmazonCognitoIdentityProviderClient provider)
		{
			Username = username;
			_clientId = clientId;
			_provider = provider;
		}

		/// <summary>
		/// Unlike the library, this stub keeps no session tokens on the user after a successful
		/// answer.
		/// </summary>
		public async Task<AuthFlowResponse> RespondToMfaAuthAsync(RespondToMfaRequest mfaRequest)
		{
			var request = new RespondToAuthChallengeRequest { ChallengeName = mfaRequest.ChallengeNameType, ClientId = _clientId, Session = mfaRequest.SessionID };
			request.ChallengeResponses["USERNAME"] = Username;
			request.ChallengeResponses[mfaRequest.ChallengeNameType.Value + "_CODE"] = mfaRequest.MfaCode;
			RespondToAuthChallengeResponse response = await _provider.RespondToAuthChallengeAsync(request);
			return new AuthFlowResponse { SessionID = response.Session, ChallengeName = response.ChallengeName, AuthenticationResult = response.AuthenticationResult };
		}

		/// <summary>
		/// deviceName is ignored in this stub, while the library's method sends it to the service
		/// along with the key, verifier and salt.
		/// </summary>
		public Task ConfirmDeviceAsync(string accessToken, string deviceKey, string deviceName, string passwordVerifier, string salt)
		{
			lock (Service.Gate) { Service.ConfirmDevice(accessToken, deviceKey, passwordVerifier, salt); }
			return Task.CompletedTask;
		}

		public Task<UpdateDeviceStatusResponse> UpdateDeviceStatusAsync(string accessToken, string deviceKey, string deviceRememberedStatus)
		{
			UpdateDeviceStatusResponse response;
			lock (Service.Gate) { response = Service.UpdateDeviceStatus(accessToken, deviceKey, deviceRememberedStatus); }
			response.HttpStatusCode = System.Net.HttpStatusCode.OK;
			return Task.FromResult(response);
		}
	}
}
