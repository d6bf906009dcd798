using System.Globalization;
using Amazon.CognitoIdentityProvider;
using GodsEye.Classes;
using GodsEye.Classes.Enumerations;
using GodsEye.Models;
using Xunit;
using static GodsEye.Classes.AWSCognito;

namespace GodsEye.Tests;

/// <summary>Jobs 7 to 10: sign-in, MFA, passwords and users, through AWSCognito and the Cognito stand-in.</summary>
public class CognitoTests
{
	private readonly AWSCognito _cognito = new(TestHost.Logger());
	/// <summary>
	/// The pool id is the region prefix plus the first nine hex digits of a new Guid, unique per
	/// test instance.
	/// </summary>
	private readonly string _pool = "ca-central-1_" + Guid.NewGuid().ToString("N")[..9];
	private readonly CognitoCredentials _credentials;

	public CognitoTests()
	{
		// The same pool and its "-client" app client fill every pool slot but the third pair,
		// which stays null; the Brisanix test fills that slot with a separate admin pool. Because
		// the TelriLin and Qualalin slots share one pool, GetUsers2 later sees users of both
		// types.
		_credentials = new CognitoCredentials("key", "secret", "identity", _pool, _pool + "-client", _pool, _pool + "-client",
			null, null, _pool, _pool + "-client", _pool, _pool + "-client");
	}

	/// <summary>
	/// Makes this test's pool with MFA required and hands back the shared credentials.
	/// </summary>
	private CognitoCredentials RequiredMfaPool()
	{
		CognitoStandIn.CreateUserPool(_pool, _pool + "-client", mfaRequired: true);
		return _credentials;
	}

	/// <summary>Adds a TelriLin user and gives it its own password, as a new user does on first sign-in.</summary>
	private async Task<string> NewUser(string username, string password = "Passw0rd!first", bool mfaRequired = false)
	{
		// mfaRequired decides whether the pool forces MFA, which changes what a first real sign-in
		// returns: an MFAConfig challenge with or without an access token.
		CognitoStandIn.CreateUserPool(_pool, _pool + "-client", mfaRequired);
		Assert.True(await _cognito.AddCognitoUser(new TelrilinLogin { Username = username, Email = username, PracticeIdentifier = Guid.NewGuid() }, _credentials, AWSCognitoLoginType.TelriLin));
		LoginResponse first = await _cognito.AuthenticateCognito(username, CognitoStandIn.LastDeliveredCode(_pool, username), null, null, AWSCognitoLoginType.TelriLin, _credentials);
		Assert.Equal(AWSChallengeType.PasswordReset, first.AuthChallenge);
		Assert.True(await _cognito.ResetPasswordCognito(username, null, password, null, first.Session, AWSCognitoLoginType.TelriLin, _credentials));
		return password;
	}

	/// <summary>
	/// The device key pair is passed only when a test signs in from a remembered device to skip the
	/// MFA step.
	/// </summary>
	private Task<LoginResponse> SignIn(string username, string password, string deviceKey = null, string deviceGroupKey = null) =>
		_cognito.AuthenticateCognito(username, password, deviceKey, deviceGroupKey, AWSCognitoLoginType.TelriLin, _credentials);

	[Fact]
	public async Task SignInWithSrpThenRefreshAndSignOut()
	{
		string password = await NewUser("ann@example.com");

		// MFA has not been set up yet, so the sign-in succeeds with tokens but still reports
		// MFAConfig and an otpauth URI built from DesktopMfaSecretCode.
		LoginResponse login = await SignIn("ann@example.com", password);

		Assert.True(login.WasSuccessful);
		Assert.Equal(AWSChallengeType.MFAConfig, login.AuthChallenge);
		Assert.NotEmpty(login.AccessToken);
		Assert.StartsWith("otpauth://totp/ann@example.com?secret=" + login.DesktopMfaSecretCode + "&issuer=Telrilin.com", login.MfaSecretCode);
		AuthResponse refreshed = await _cognito.RefreshAuthCognito("ann@example.com", null, login.RefreshToken, AWSCognitoLoginType.TelriLin, _credentials);
		Assert.NotEqual(login.AccessToken, refreshed.AccessToken);

		// Sign-out revokes the tokens: the same refresh token then yields null, and a second
		// sign-out with the old access token fails.
		Assert.True(await _cognito.SignOutCognito(login.AccessToken, _credentials));
		Assert.Null(await _cognito.RefreshAuthCognito("ann@example.com", null, login.RefreshToken, AWSCognitoLoginType.TelriLin, _credentials));
		Assert.False(await _cognito.SignOutCognito(login.AccessToken, _credentials));
	}

	/// <summary>
	/// A known user with a wrong password gets an empty message, while an unknown or empty username
	/// gets the generic one. In every case AccessToken is empty, not null.
	/// </summary>
	[Theory]
	[InlineData("ann@example.com", "wrong-password", "")]
	[InlineData("nobody@example.com", "Passw0rd!first", "Invalid username or password")]
	[InlineData("", "Passw0rd!first", "Invalid username or password")]
	public async Task SignInMistakesAreRefused(string username, string password, string message)
	{
		await NewUser("ann@example.com");

		LoginResponse login = await SignIn(username, password);

		Assert.False(login.WasSuccessful);
		Assert.Equal(AWSChallengeType.Failed, login.AuthChallenge);
		Assert.Equal(message, login.ErrorMessage);
		Assert.Empty(login.AccessToken);
	}

	[Fact]
	public async Task TooManyWrongPasswordsDisableTheUser()
	{
		string password = await NewUser("ann@example.com");
		// Five wrong passwords in a row. The sixth sign-in, though its password is right, reports
		// the limit and disables the user, and the seventh is refused as disabled.
		for (int i = 0; i < 5; i++) { await SignIn("ann@example.com", "wrong-password"); }

		LoginResponse locked = await SignIn("ann@example.com", password);
		LoginResponse after = await SignIn("ann@example.com", password);

		Assert.Equal((MAX_LOGIN_ATTEMPT_ERROR, true), (locked.ErrorMessage, locked.WasDisabled));
		Assert.Equal(("Your user account is disabled.  Please contact support", AWSChallengeType.Failed), (after.ErrorMessage, after.AuthChallenge));
	}

	[Fact]
	public async Task MfaIsSetUpThenAskedForThenSkippedOnARememberedDevice()
	{
		string password = await NewUser("ann@example.com");
		LoginResponse setup = await SignIn("ann@example.com", password);
		Assert.False(await _cognito.ConfigureMfaCognito("ann@example.com", null, null, setup.AccessToken, null, "000000x", _credentials, AWSCognitoLoginType.TelriLin));
		Assert.True(await _cognito.ConfigureMfaCognito("ann@example.com", null, null, setup.AccessToken, null, CognitoStandIn.SoftwareTokenCode(_pool, "ann@example.com"), _credentials, AWSCognitoLoginType.TelriLin));

		LoginResponse challenged = await SignIn("ann@example.com", password);
		Assert.Equal(AWSChallengeType.MFA, challenged.AuthChallenge);
		// A bad code returns null. The test then signs in again for a fresh session before it
		// sends the right code.
		Assert.Null(await _cognito.AuthMfaCognito("ann@example.com", challenged.Session, "bad", AWSCognitoLoginType.TelriLin, _credentials));
		challenged = await SignIn("ann@example.com", password);
		AuthResponse mfa = await _cognito.AuthMfaCognito("ann@example.com", challenged.Session, CognitoStandIn.SoftwareTokenCode(_pool, "ann@example.com"), AWSCognitoLoginType.TelriLin, _credentials);
		Assert.NotEmpty(mfa.AccessToken);
		// A successful MFA answer registers a device. Its key and group key let the next sign-in
		// pass as ValidDevice with tokens, while a wrong group key fails the sign-in.
		Assert.NotEmpty(mfa.DeviceKey);

		LoginResponse device = await SignIn("ann@example.com", password, mfa.DeviceKey, mfa.DeviceGroupKey);
		Assert.Equal(AWSChallengeType.ValidDevice, device.AuthChallenge);
		Assert.NotEmpty(device.AccessToken);
		Assert.Equal(AWSChallengeType.Failed, (await SignIn("ann@example.com", password, mfa.DeviceKey, "-otherGroup")).AuthChallenge);

		// ResetMfaCognito needs the user's password. Once MFA is reset, sign-in goes back to the
		// MFAConfig challenge.
		Assert.False(await _cognito.ResetMfaCognito("ann@example.com", "wrong-password", AWSCognitoLoginType.TelriLin, _credentials));
		Assert.True(await _cognito.ResetMfaCognito("ann@example.com", password, AWSCognitoLoginType.TelriLin, _credentials));
		Assert.Equal(AWSChallengeType.MFAConfig, (await SignIn("ann@example.com", password)).AuthChallenge);
	}

	[Fact]
	public async Task RequiredMfaIsSetUpThroughTheSessionAndCanBeForcedOff()
	{
		string password = await NewUser("bo@example.com", mfaRequired: true);

		// With MFA required, setup gives no access token, so ConfigureMfaCognito gets the
		// challenge Session in place of the token.
		LoginResponse setup = await SignIn("bo@example.com", password);
		Assert.Equal(AWSChallengeType.MFAConfig, setup.AuthChallenge);
		Assert.Empty(setup.AccessToken);
		Assert.True(await _cognito.ConfigureMfaCognito("bo@example.com", null, null, null, setup.Session, CognitoStandIn.SoftwareTokenCode(_pool, "bo@example.com"), _credentials, AWSCognitoLoginType.TelriLin));
		Assert.Equal(AWSChallengeType.MFA, (await SignIn("bo@example.com", password)).AuthChallenge);

		// The forced MFA reset needs no password but fails for an unknown user.
		Assert.True(await _cognito.ForcedResetMfaCognito("bo@example.com", AWSCognitoLoginType.TelriLin, _credentials));
		Assert.False(await _cognito.ForcedResetMfaCognito("nobody", AWSCognitoLoginType.TelriLin, _credentials));
		Assert.Equal(AWSChallengeType.MFAConfig, (await SignIn("bo@example.com", password)).AuthChallenge);
	}

	[Fact]
	public async Task PasswordsAreChangedForgottenAndForcedToReset()
	{
		string password = await NewUser("cy@example.com");
		LoginResponse login = await SignIn("cy@example.com", password);
		// Changing a password needs the current one and an access token. Repeating the change with
		// the now stale password and no token fails.
		Assert.False(await _cognito.ResetPasswordCognito("cy@example.com", "wrong-password", "Passw0rd!second", login.AccessToken, null, AWSCognitoLoginType.TelriLin, _credentials));
		Assert.True(await _cognito.ResetPasswordCognito("cy@example.com", password, "Passw0rd!second", login.AccessToken, null, AWSCognitoLoginType.TelriLin, _credentials));
		Assert.False(await _cognito.ResetPasswordCognito("cy@example.com", password, "Passw0rd!second", null, null, AWSCognitoLoginType.TelriLin, _credentials));

		// The forgot-password flow delivers a code. A wrong code is refused, and the delivered one
		// sets the third password, which then signs in.
		Assert.True(await _cognito.ForgotPasswordCognito("cy@example.com", AWSCognitoLoginType.TelriLin, _credentials));
		Assert.False(await _cognito.ForgotPasswordValidationCognito("cy@example.com", "Passw0rd!third", "bad", AWSCognitoLoginType.TelriLin, _credentials));
		Assert.True(await _cognito.ForgotPasswordValidationCognito("cy@example.com", "Passw0rd!third", CognitoStandIn.LastDeliveredCode(_pool, "cy@example.com"), AWSCognitoLoginType.TelriLin, _credentials));
		Assert.True((await SignIn("cy@example.com", "Passw0rd!third")).WasSuccessful);
		Assert.False(await _cognito.ForgotPasswordCognito("nobody@example.com", AWSCognitoLoginType.TelriLin, _credentials));

		// After an admin forced reset, the current password still signs in but comes back with the
		// ForcedPasswordReset challenge and flag.
		Assert.True(await _cognito.ForceResetPasswordCognito("cy@example.com", AWSCognitoLoginType.TelriLin, _credentials));
		LoginResponse forced = await SignIn("cy@example.com", "Passw0rd!third");
		Assert.Equal((AWSChallengeType.ForcedPasswordReset, true), (forced.AuthChallenge, forced.RequiresForcedPasswordReset));
	}

	[Fact]
	public async Task TemporaryPasswordIsResentOnlyBeforeFirstSignIn()
	{
		// This user never completes a first sign-in, so it stays in the temporary-password state
		// that the resend needs.
		CognitoStandIn.CreateUserPool(_pool, _pool + "-client");
		Assert.True(await _cognito.AddCognitoUser(new TelrilinLogin { Username = "dee@example.com", Email = "dee@example.com", PracticeIdentifier = Guid.NewGuid() }, _credentials, AWSCognitoLoginType.TelriLin));
		string first = CognitoStandIn.LastDeliveredCode(_pool, "dee@example.com");

		// A resend delivers a new code and the first one stops working. After the password has
		// been set, a resend is refused.
		Assert.True(await _cognito.ResendTemporaryPassword("dee@example.com", _credentials, AWSCognitoLoginType.TelriLin));
		string second = CognitoStandIn.LastDeliveredCode(_pool, "dee@example.com");
		Assert.NotEqual(first, second);
		Assert.Equal(AWSChallengeType.Failed, (await SignIn("dee@example.com", first)).AuthChallenge);
		LoginResponse reset = await SignIn("dee@example.com", second);
		Assert.True(await _cognito.ResetPasswordCognito("dee@example.com", null, "Passw0rd!first", null, reset.Session, AWSCognitoLoginType.TelriLin, _credentials));
		Assert.False(await _cognito.ResendTemporaryPassword("dee@example.com", _credentials, AWSCognitoLoginType.TelriLin));
	}

	[Fact]
	public async Task UsersAreAddedListedUpdatedAndDeleted()
	{
		CognitoStandIn.CreateUserPool(_pool, _pool + "-client");
		Guid practice = Guid.NewGuid();
		// A TelriLin user without a practice identifier is refused. The Qualalin user goes into
		// the same pool, and a second "ops" is refused.
		Assert.False(await _cognito.AddCognitoUser(new TelrilinLogin { Username = "nopractice@example.com" }, _credentials, AWSCognitoLoginType.TelriLin));
		Assert.True(await _cognito.AddCognitoUser(new TelrilinLogin { Username = "eve@example.com", Email = "eve@example.com", Phone = "+15550100", PracticeIdentifier = practice }, _credentials, AWSCognitoLoginType.TelriLin));
		Assert.True(await _cognito.AddCognitoUser(new JalteNor { Username = "ops", Email = "ops@example.com", UserRole = UserRole.Support }, _credentials, AWSCognitoLoginType.Qualalin));
		Assert.False(await _cognito.AddCognitoUser(new JalteNor { Username = "ops" }, _credentials, AWSCognitoLoginType.Qualalin));

		// The user has never signed in, so it is still FORCE_CHANGE_PASSWORD, and the practice id
		// and phone come back from its attributes.
		var byEmail = Assert.IsType<TelrilinLogin>(Assert.Single(await _cognito.GetUsers(_credentials, new LoginFilter { Username = "eve@example.com" }, AWSCognitoLoginType.TelriLin)));
		Assert.Equal((practice, "+15550100", "FORCE_CHANGE_PASSWORD", true), (byEmail.PracticeIdentifier, byEmail.Phone, byEmail.Status, byEmail.IsEnabled));
		var byName = Assert.IsType<JalteNor>(Assert.Single(await _cognito.GetUsers(_credentials, new LoginFilter { Username = "ops" }, AWSCognitoLoginType.Qualalin)));
		Assert.Equal((UserRole.Support, "ops@example.com"), (byName.UserRole, byName.Email));
		// An empty filter lists both users because both login types point at this test's pool.
		Assert.Equal(2, (await _cognito.GetUsers2(_credentials, new LoginFilter(), AWSCognitoLoginType.TelriLin)).Count);

		byEmail.Phone = "+15550101";
		Assert.True(await _cognito.UpdateCognitoUser(byEmail, _credentials, AWSCognitoLoginType.TelriLin));
		Assert.Equal("+15550101", ((TelrilinLogin)Assert.Single(await _cognito.GetUsers(_credentials, new LoginFilter { UsernameLike = "eve" }, AWSCognitoLoginType.TelriLin))).Phone);

		byEmail.Email = "eve.new@example.com";
		byEmail.IsEnabled = false;
		byEmail.SpoofedPracticeIdentifier = Guid.NewGuid();
		byEmail.SpoofedPracticeIdentifierOn = new DateTime(2026, 3, 4, 5, 6, 7);
		// Fixes the culture to en-US for the update and read-back of the spoofing date.
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		Assert.True(await _cognito.UpdateCognitoUser(byEmail, _credentials, AWSCognitoLoginType.TelriLin));
		var updated = (TelrilinLogin)Assert.Single(await _cognito.GetUsers(_credentials, new LoginFilter { UsernameLike = "eve" }, AWSCognitoLoginType.TelriLin));
		Assert.Equal(("eve.new@example.com", false, byEmail.SpoofedPracticeIdentifier, byEmail.SpoofedPracticeIdentifierOn), (updated.Email, updated.IsEnabled, updated.SpoofedPracticeIdentifier, updated.SpoofedPracticeIdentifierOn));

		// A second delete of the same user fails, leaving only "ops" in the pool.
		Assert.True(await _cognito.DeleteCognitoUser("eve@example.com", _credentials, AWSCognitoLoginType.TelriLin));
		Assert.False(await _cognito.DeleteCognitoUser("eve@example.com", _credentials, AWSCognitoLoginType.TelriLin));
		Assert.Equal("ops", Assert.Single(await _cognito.GetUsers2(_credentials, new LoginFilter(), AWSCognitoLoginType.TelriLin)).Username);
	}

	[Fact]
	public async Task BrisanixUsersAreDisabledByUsernameAndAdminUsersDeletedFromTheAdminPool()
	{
		string admin = _pool + "admin";
		// Only the admin slot and the last two pairs are set. The admin slot gets its own pool,
		// the last two share this test's pool, and the first two pairs stay null.
		var credentials = new CognitoCredentials("key", "secret", "identity", null, null, null, null, admin, admin + "-client", _pool, _pool + "-client", _pool, _pool + "-client");
		CognitoStandIn.CreateUserPool(_pool, _pool + "-client");
		CognitoStandIn.CreateUserPool(admin, admin + "-client");
		var phoneOnly = new BrisanixLogin { Username = "+15550199", Phone = "+15550199", IsEnabled = false };
		Assert.True(await _cognito.AddCognitoUser(phoneOnly, credentials, AWSCognitoLoginType.BrisanixStandard));

		// The user was added disabled. The update and the read-back show that a phone-only
		// Brisanix user keeps that state, found by its username.
		Assert.True(await _cognito.UpdateCognitoUser(phoneOnly, credentials, AWSCognitoLoginType.BrisanixStandard));
		Assert.False(Assert.Single(await _cognito.GetUsers(credentials, new LoginFilter { Username = "+15550199" }, AWSCognitoLoginType.BrisanixStandard)).IsEnabled);

		// The same username is added to the admin pool and deleted there; a second delete fails.
		// The standard pool still holds its user, so the admin delete touched only the admin pool.
		Assert.True(await _cognito.AddCognitoUser(new BrisanixLogin { Username = "+15550199", LegalEntityId = Guid.NewGuid() }, credentials, AWSCognitoLoginType.BrisanixAdmin));
		Assert.True(await _cognito.DeleteCognitoUser("+15550199", credentials, AWSCognitoLoginType.BrisanixAdmin));
		Assert.False(await _cognito.DeleteCognitoUser("+15550199", credentials, AWSCognitoLoginType.BrisanixAdmin));
		Assert.Equal("+15550199", Assert.Single(await _cognito.GetUsers2(credentials, new LoginFilter(), AWSCognitoLoginType.BrisanixStandard)).Username);
	}
}
