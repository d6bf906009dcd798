using System;
using System.Security.Cryptography;
using System.Text;

namespace GodsEye.Classes
{
    /// <summary>
    /// Signs request data for the services that check a Hash.
    /// </summary>
    public static class Encryption
    {
        /// <summary>
        /// HMAC-SHA256 of the UTF-8 data keyed with the UTF-8 key, as lowercase hex so that it can
        /// travel in a URL query.
        /// </summary>
        public static string HMACSerialization(string data, string key)
        {
            return Convert.ToHexString(HMACSHA256.HashData(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(data))).ToLowerInvariant();
        }
    }
}
