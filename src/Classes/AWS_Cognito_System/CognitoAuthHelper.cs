using System;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace GodsEye.Classes.AWS_Cognito_System
{
    /// <summary>
    /// The SRP-6a group Cognito signs in with (the 3072-bit prime of RFC 5054, g = 2) and the byte
    /// helpers CognitoHelper and HkdfSha256 share.
    /// </summary>
    static class CognitoAuthHelper
    {
        internal static readonly BigInteger N = FromHex(
            "FFFFFFFFFFFFFFFFC90FDAA22168C234C4C6628B80DC1CD129024E088A67CC74020BBEA63B139B22514A08798E3404DDEF9519B3CD3A431B302B0A6DF25F14374FE1356D6D51C245E485B5766"
            + "25E7EC6F44C42E9A637ED6B0BFF5CB6F406B7EDEE386BFB5A899FA5AE9F24117C4B1FE649286651ECE45B3DC2007CB8A163BF0598DA48361C55D39A69163FA8FD24CF5F83655D23DCA3AD961C"
            + "62F356208552BB9ED529077096966D670C354E4ABC9804F1746C08CA18217C32905E462E36CE3BE39E772C180E86039B2783A2EC07A28FB5C55DF06F4C52C9DE2BCBF6955817183995497CEA"
            + "956AE515D2261898FA051015728E5A8AAAC42DAD33170D04507A33A85521ABDF1CBA64ECFB850458DBEF0A8AEA71575D060C7DB3970F85A6E1E4C7ABF5AE8CDB0933D71E8C94E04A25619DCEE"
            + "3D2261AD2EE6BF12FFA06D98A0864D87602733EC86A64521F2B18177B200CBBE117577A615D6C770988C0BAD946E208E24FA074E5AB3143DB5BFCE0FD108E4B82D120A93AD2CAFFFFFFFFFFFFFFFF");
        internal static readonly BigInteger g = 2;
        // k = H(N | g), both padded.
        internal static readonly BigInteger k = Hash(Pad(N), Pad(g));

        internal static byte[] CombineBytes(params byte[][] values)
        {
            return values.SelectMany(v => v).ToArray();
        }

        /// <summary>
        /// Hex as the service writes it; a leading zero keeps the value positive.
        /// </summary>
        internal static BigInteger FromHex(string hex)
        {
            return BigInteger.Parse("0" + hex, NumberStyles.HexNumber);
        }

        /// <summary>
        /// Big-endian bytes with a leading zero byte when the top bit is set, so the value reads as
        /// positive (the protocol's padded hex).
        /// </summary>
        internal static byte[] Pad(BigInteger value)
        {
            return value.ToByteArray(isUnsigned: false, isBigEndian: true);
        }

        internal static BigInteger Hash(params byte[][] values)
        {
            return new BigInteger(SHA256.HashData(CombineBytes(values)), isUnsigned: true, isBigEndian: true);
        }

        /// <summary>
        /// x = H(salt | H(identity ":" password))
        /// </summary>
        internal static BigInteger PasswordHash(BigInteger salt, string identity, string password)
        {
            return Hash(Pad(salt), SHA256.HashData(Encoding.UTF8.GetBytes(identity + ":" + password)));
        }
    }
}
