/*
 * Tests at-rest string encryption, JWT creation and the HMAC helper through round trips, and
 * through the fallback values each returns on bad input.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using GodsEye.Classes;
using Microsoft.IdentityModel.Tokens;
using Xunit;

namespace GodsEye.Tests;

/// <summary>Jobs 15 (encryption at rest) and 16 (JWT).</summary>
public class SecurityTests
{
	[Fact]
	public void EncryptThenDecryptGivesTheInputBack()
	{
		var key = new KeyInfo();
		// A KeyInfo rebuilt from another's key and IV strings must decrypt its ciphertext.
		var service = new EncryptionAtRestService(new KeyInfo(key.KeyString, key.IVString));

		string cipher = service.Encrypt("patient note: é");

		Assert.NotEqual("patient note: é", cipher);
		Assert.Equal("patient note: é", new EncryptionAtRestService(key).Decrypt(cipher));
		// A new KeyInfo holds a different key here, so its decryption must not give the text back.
		Assert.NotEqual("patient note: é", new EncryptionAtRestService(new KeyInfo()).Decrypt(cipher));
	}

	[Fact]
	public void EmptyInputNoKeyOrBadKeyGivesEmptyAndBadCipherComesBack()
	{
		// None of these throws. Empty or null input, no key and a 5-byte key give an empty string,
		// while non-Base64 cipher text comes back unchanged.
		var service = new EncryptionAtRestService(new KeyInfo());
		Assert.Equal(string.Empty, service.Encrypt(""));
		Assert.Equal(string.Empty, service.Decrypt(null));
		Assert.Equal(string.Empty, new EncryptionAtRestService().Encrypt("text"));
		Assert.Equal(string.Empty, new EncryptionAtRestService(new KeyInfo(new byte[5], new byte[16])).Encrypt("text"));
		Assert.Equal("not base64!", service.Decrypt("not base64!"));
	}

	[Fact]
	public void JwtValidatesWithTheSameKeyAndCarriesTheSubject()
	{
		const string secret = "a-secret-of-at-least-thirty-two-bytes!";
		string jwt = JwtTokenizer.CreateJWT(secret, "user-42", 2);

		// Issuer and audience checks are off, leaving signature and lifetime.
		var parameters = new TokenValidationParameters
		{
			ValidateIssuer = false,
			ValidateAudience = false,
			IssuerSigningKey = new SymmetricSecurityKey(Encoding.ASCII.GetBytes(secret)),
		};
		ClaimsPrincipal principal = new JwtSecurityTokenHandler().ValidateToken(jwt, parameters, out SecurityToken token);

		Assert.Equal("user-42", principal.Identity.Name);
		// The last CreateJWT argument is days: expiry must fall within a minute of now plus 2
		// days.
		Assert.InRange(token.ValidTo, DateTime.UtcNow.AddDays(2).AddMinutes(-1), DateTime.UtcNow.AddDays(2).AddMinutes(1));
		parameters.IssuerSigningKey = new SymmetricSecurityKey(Encoding.ASCII.GetBytes("another-secret-of-thirty-two-bytes!!"));
		Assert.ThrowsAny<SecurityTokenException>(() => new JwtSecurityTokenHandler().ValidateToken(jwt, parameters, out _));
	}

	[Fact]
	public void JwtWithBadInputIsEmpty()
	{
		// A null secret, a null subject or a too-short secret give an empty string.
		Assert.Equal(string.Empty, JwtTokenizer.CreateJWT(null, "user", 1));
		Assert.Equal(string.Empty, JwtTokenizer.CreateJWT("a-secret-of-at-least-thirty-two-bytes!", null, 1));
		Assert.Equal(string.Empty, JwtTokenizer.CreateJWT("short", "user", 1));
	}

	/// <summary>
	/// 64 hex characters, that is 32 bytes, with data first and key second.
	/// </summary>
	[Fact]
	public void HmacIsLowercaseHexOfTheKeyedData()
	{
		// RFC 4231 test case 2.
		Assert.Equal("5bdcc146bf60754e6a042426089575c75a003f089d2739839dec58b964ec3843",
			Encryption.HMACSerialization("what do ya want for nothing?", "Jefe"));
	}
}
