using System;
using System.IdentityModel.Tokens.Jwt;
using System.Text;
using Microsoft.IdentityModel.Tokens;
using System.Security.Claims;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.DataProtection;
using GodsEye.Classes;
using GodsEye.Models.TelriLin;
using System.Security.Cryptography.X509Certificates;
using Microsoft.IdentityModel.Logging;

namespace GodsEye.Classes
{
    public static class JwtTokenizer
    {
        /// <summary>
        /// Method to create JSON Web Tokens to verify its holder;
        /// </summary>
        /// <param name="secretKey">Secret used to sign the token</param>
        /// <param name="objID">A unique string to identify the subject of the token</param>
        /// <param name="tokenExpiryInDays">Number of whole days the token remains valid for.</param>
        public static string CreateJWT(string secretKey, string objID, int tokenExpiryInDays)
        {
            string jwt = string.Empty;
            try
            {
                JwtSecurityTokenHandler tokenHandler = new JwtSecurityTokenHandler();
                // A null secretKey or objID throws here or below, and the method then returns the
                // empty string. Encoding.ASCII turns any non-ASCII character of the secret into
                // '?'.
                byte[] key = Encoding.ASCII.GetBytes(secretKey);
                // The token carries only the Name claim. A zero or negative day count produces a
                // token that has already expired.
                SecurityTokenDescriptor tokenDescriptor = new SecurityTokenDescriptor
                {
                    Subject = new ClaimsIdentity(new Claim[]
                    {
                        new Claim(ClaimTypes.Name,objID.ToString())
                    }),
                    Expires = DateTime.UtcNow.AddDays(tokenExpiryInDays),
                    SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(key), SecurityAlgorithms.HmacSha256Signature),

                };
                SecurityToken token = tokenHandler.CreateToken(tokenDescriptor);
                jwt = tokenHandler.WriteToken(token);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            // Empty on any failure, so callers must check for it before using the token.
            return jwt;
        }
    }
}
