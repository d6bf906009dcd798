using System;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using Amazon.CognitoIdentityProvider.Model;

namespace GodsEye.Classes.AWS_Cognito_System
{
    /// <summary>
    /// The client side of Cognito's SRP sign-in: the ephemeral pair (a, A), the password claim
    /// signatures for a user and for a remembered device, and the verifier that registers a device.
    /// </summary>
    static class CognitoHelper
    {
        private const string DERIVED_KEY_INFO = "Caldera Derived Key";
        private const int DERIVED_KEY_SIZE = 16;

        /// <summary>
        /// A random secret a and its public value A = g^a mod N, as (A, a).
        /// </summary>
        internal static Tuple<BigInteger, BigInteger> CreateAaTuple()
        {
            BigInteger a;
            BigInteger A;
            do
            {
                a = new BigInteger(RandomNumberGenerator.GetBytes(128), isUnsigned: true, isBigEndian: true) % CognitoAuthHelper.N;
                A = BigInteger.ModPow(CognitoAuthHelper.g, a, CognitoAuthHelper.N);
            }
            while (A.IsZero || a.IsZero);

            return Tuple.Create(A, a);
        }

        /// <summary>
        /// PASSWORD_CLAIM_SIGNATURE for a user: HMAC of pool name, user id, secret block and
        /// timestamp, keyed with the key derived from the shared SRP secret.
        /// </summary>
        internal static byte[] AuthenticateUser(string username, string password, string poolName, Tuple<BigInteger, BigInteger> tupleAa,
            string saltString, string srpbString, string secretBlockBase64, string formattedTimestamp)
        {
            BigInteger x = CognitoAuthHelper.PasswordHash(CognitoAuthHelper.FromHex(saltString), poolName + username, password);
            byte[] key = GetPasswordAuthenticationKey(x, tupleAa, CognitoAuthHelper.FromHex(srpbString));

            return ClaimSignature(key, poolName, username, secretBlockBase64, formattedTimestamp);
        }

        /// <summary>
        /// PASSWORD_CLAIM_SIGNATURE for a remembered device. The device's secret is derived as
        /// GenerateDeviceVerifier derived it; the signed text names the device group and key.
        /// </summary>
        internal static byte[] AuthenticateDevice(string username, string deviceKey, string devicePassword, string deviceGroupKey, string saltString,
            string srpbString, string secretBlockBase64, string formattedTimestamp, Tuple<BigInteger, BigInteger> tupleAa)
        {
            BigInteger x = CognitoAuthHelper.PasswordHash(CognitoAuthHelper.FromHex(saltString), deviceGroupKey + username, devicePassword);
            byte[] key = GetPasswordAuthenticationKey(x, tupleAa, CognitoAuthHelper.FromHex(srpbString));

            return ClaimSignature(key, deviceGroupKey, deviceKey, secretBlockBase64, formattedTimestamp);
        }

        /// <summary>
        /// A random salt and the verifier g^x for a device, both Base64, for ConfirmDevice.
        /// </summary>
        internal static DeviceSecretVerifierConfigType GenerateDeviceVerifier(string deviceGroupKey, string devicePass, string username)
        {
            BigInteger salt = new BigInteger(RandomNumberGenerator.GetBytes(16), isUnsigned: true, isBigEndian: true);
            BigInteger x = CognitoAuthHelper.PasswordHash(salt, deviceGroupKey + username, devicePass);
            BigInteger verifier = BigInteger.ModPow(CognitoAuthHelper.g, x, CognitoAuthHelper.N);

            return new DeviceSecretVerifierConfigType
            {
                PasswordVerifier = Convert.ToBase64String(CognitoAuthHelper.Pad(verifier)),
                Salt = Convert.ToBase64String(CognitoAuthHelper.Pad(salt))
            };
        }

        /// <summary>
        /// S = (B - k g^x)^(a + u x) mod N, and the key HKDF(S, u).
        /// </summary>
        private static byte[] GetPasswordAuthenticationKey(BigInteger x, Tuple<BigInteger, BigInteger> tupleAa, BigInteger B)
        {
            BigInteger N = CognitoAuthHelper.N;
            if (B % N == 0)
            {
                throw new ArgumentException("SRP_B cannot be zero modulo N.");
            }

            BigInteger u = CognitoAuthHelper.Hash(CognitoAuthHelper.Pad(tupleAa.Item1), CognitoAuthHelper.Pad(B));
            BigInteger gx = BigInteger.ModPow(CognitoAuthHelper.g, x, N);
            BigInteger baseValue = ((B - CognitoAuthHelper.k * gx) % N + N) % N;
            BigInteger S = BigInteger.ModPow(baseValue, tupleAa.Item2 + u * x, N);

            HkdfSha256 hkdf = new HkdfSha256(CognitoAuthHelper.Pad(u), CognitoAuthHelper.Pad(S));
            return hkdf.Expand(Encoding.UTF8.GetBytes(DERIVED_KEY_INFO), DERIVED_KEY_SIZE);
        }

        private static byte[] ClaimSignature(byte[] key, string first, string second, string secretBlockBase64, string formattedTimestamp)
        {
            byte[] message = CognitoAuthHelper.CombineBytes(Encoding.UTF8.GetBytes(first + second), Convert.FromBase64String(secretBlockBase64),
                Encoding.UTF8.GetBytes(formattedTimestamp));

            using (HMACSHA256 hmac = new HMACSHA256(key))
            {
                return hmac.ComputeHash(message);
            }
        }
    }
}
