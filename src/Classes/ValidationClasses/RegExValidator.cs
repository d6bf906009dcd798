using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace GodsEye.Classes.ValidationClasses
{
    public static class RegExValidator
    {
        public static bool IsValidEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return false;
            }

            //first normalize the domain part after the "@" symbol
            try
            {
                // The domain is converted to its ASCII form so that Unicode domains can pass the
                // ASCII-oriented check below. A domain that IdnMapping rejects throws
                // ArgumentException, which gives false. The timeout bounds the time spent on long
                // input.
                email = Regex.Replace(email, @"(@)(.+)$", DomainMapper,
                                      RegexOptions.None, TimeSpan.FromMilliseconds(200));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
            try
            {
                //ensure that there is some text, an "@" symbol, some more text
                //then a period ".", and then some more text...
                return Regex.IsMatch(email,
                                     @"^[^@\s]+@[^@\s]+\.[^@\s]+$",
                                     RegexOptions.IgnoreCase,
                                     TimeSpan.FromMilliseconds(250));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }

        static string DomainMapper(Match match)
        {
            // Use IdnMapping class to convert Unicode domain names.
            IdnMapping idn = new IdnMapping();

            // Pull out and process top level domain (everything after the '@' symbol)
            string domainName = idn.GetAscii(match.Groups[2].Value);

            return match.Groups[1].Value + domainName;
        }
    }
}
