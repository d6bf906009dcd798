/*
 * Derives key material with HKDF over HMAC-SHA256: the constructor's extract step keys HMAC with
 * the salt to produce Prk, then Expand stretches Prk and info into the requested byte count.
 */
using System;
using System.Linq;
using System.Security.Cryptography;

namespace GodsEye.Classes.AWS_Cognito_System
{
    class HkdfSha256
    {
        internal const int HLen = 32;
        internal byte[] Prk { get; private set; }
        private HMACSHA256 HmacSha256 { get; set; }

        internal HkdfSha256(byte[] salt, byte[] ikm)
        {
            this.HmacSha256 = new HMACSHA256(salt);
            this.Prk = this.HmacSha256.ComputeHash(ikm);
        }

        internal byte[] Expand(byte[] info, int length)
        {
            // One counter byte allows at most 255 blocks of 32 bytes, 8160 in all.
            if (length > 255 * HLen)
            {
                throw new ArgumentException("Length must be <= " + (255 * HLen).ToString());
            }
            //   hmac with sha256
            byte[] buffer = new byte[length];
            this.HmacSha256 = new HMACSHA256(this.Prk);
            byte counter = (byte)1;
            byte[] prev = new byte[0];
            byte[] cat;
            int stillNeed = length;
            while (stillNeed > 0)
            {
                // Each block is HMAC(Prk, previous block, info, counter); for length 40, the
                // second block supplies only 8 bytes.
                cat = CognitoAuthHelper.CombineBytes(prev, info, new byte[1] { counter });
                prev = this.HmacSha256.ComputeHash(cat);
                Buffer.BlockCopy(prev, 0, buffer, length - stillNeed, Math.Min(prev.Length, stillNeed));
                stillNeed -= prev.Length;
                counter++;
            }

            return buffer;
        }
    }
}
