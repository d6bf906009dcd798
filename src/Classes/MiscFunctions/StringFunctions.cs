/*
 * Static string helpers for building patient display names, splitting PascalCase enum names into
 * words, and quoting identifiers, strings, dates and booleans into SQL text by database type. Each
 * public method catches its own exceptions, writes them with one of the error constants to the
 * console, and returns an empty string instead of throwing. Only MSSQL has dedicated query
 * formatting. For other database types, the delimiter methods return null and the value formatters
 * fall back to unquoted text. FormatName assembles its result through the private InsertNameValue
 * overloads, which decide the spacing, commas and initials for each part.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace GodsEye.Classes.MiscFunctions
{
    public static class StringFunctions
    {
        #region Constants

        private const string PERIOD = ".";
        private const string COMMA = ",";
        private const string ERROR_FAILED_FORMATTING_NAME = "StringFunctions.FormatName() - CRITICAL ERROR - Failed formatting Patient name.";
        private const string ERROR_FAILED_FORMATTING_ENUM = "StringFunctions.FormatEnumeration() - CRITICAL ERROR - Failed formatting Enumeration.";
        /// <summary>
        /// Also reused by the string, date and bool query formatters below.
        /// </summary>
        private const string ERROR_FAILED_DELIMITING = "StringFunctions.Dlmt() - CRITICAL ERROR - Failed Delimiting Query Field.";
        private const string ERROR_FAILED_FILTERING = "StringFunctions.RemoveNonAlphaNumericCharacters() - CRITICAL ERROR - Failed filtering input string.";

        /// <summary>
        /// Numbering starts at 1, so the parameter's default value 0 matches neither member, and
        /// FormatName then omits the middle name.
        /// </summary>
        public enum MiddleNameFormat
        {
            Full = 1,
            Initial,
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds a VARCHAR containing the patients full details formatted as the API defines.
        /// Usually this is just the UDID or the title,firstname, middlename, lastname.
        /// </summary>
        public static string FormatName(string UDID, string title, string firstName, string middleName, string lastName, bool includeTitle = true, bool firstNameLast = false, bool includeUDID = false, MiddleNameFormat includeMiddleName = default)
        {
            string retVal;
            string fullStringAppender = string.Empty;
            StringBuilder sb = new StringBuilder();

            try
            {
                // UDID goes first with no separator; a null or empty UDID adds nothing, so a
                // following title gets no leading space.
                if (includeUDID)
                {
                    sb.Append(UDID);
                }

                if (includeTitle ==  true)
                {
                    if (!string.IsNullOrEmpty(title))
                    {
                        // Passing sb.Length > 0 as requiresSpace makes each part add a leading
                        // space only when something already precedes it.
                        sb.Append(InsertNameValue(title, (sb.Length > 0)));
                    }
                }

                //If we are to include the middle name type the insert variable and the requires space variable dependent upon how this
                //parameter is to be formatted
                switch (includeMiddleName)
                {
                    // The middle name is formatted here without a space. The space is decided when it
                    // is written after the first name.
                    case MiddleNameFormat.Full:
                        // The middle name is built into a separate string first, so it can follow
                        // the first name in either ordering. Both cases pass requiresSpace false
                        // because spacing is added when this string is appended.
                        fullStringAppender += InsertNameValue(middleName, false);
                        break;
                    case MiddleNameFormat.Initial:
                        // Keeps only the first character plus a period, so "Marie" becomes "M.".
                        fullStringAppender += InsertNameValue(middleName, false, false, true);
                        break;
                }


                // Example with title "Ms", first "Ann", middle "Marie", last "Lee" and Initial.
                // Last-name-first gives "Ms", then " Lee", then ", Ann" (inserted with
                // includeComma), then " M.", for "Ms Lee, Ann M.". The default order gives "Ms Ann
                // M. Lee".
                if (firstNameLast == true)
                {
                    sb.Append(InsertNameValue(lastName, (sb.Length > 0)));
                    sb.Append(InsertNameValue(firstName, (sb.Length > 0), true, false));
                    sb.Append(InsertNameValue(fullStringAppender, (sb.Length > 0)));
                }
                else
                {
                    sb.Append(InsertNameValue(firstName, (sb.Length > 0)));
                    sb.Append(InsertNameValue(fullStringAppender, (sb.Length > 0)));
                    sb.Append(InsertNameValue(lastName, (sb.Length > 0)));
                }

                retVal = sb.ToString();
            }
            catch (Exception e)
            {
                retVal = string.Empty;
                Console.WriteLine(e.ToString() + Environment.NewLine + ERROR_FAILED_FORMATTING_NAME);
            }

            return retVal;
        }

        /// <summary>
        /// Only a lowercase letter directly followed by an uppercase one gets a space, so
        /// "HTTPServer" comes back unchanged. A null name makes Regex.Replace throw, which is
        /// caught and returns an empty string.
        /// </summary>
        public static string FormatEnumeration(string enumName)
        {
            string retVal;

            try
            {
                /**
                 * Searches the enumeration "key" value for capital (upper) letters that have small (lower) letters prefacing them and inserts a space inbetween.
                 * Example: LaserHairRemoval => Laser Hair Removal (as output)
                 */
                retVal = Regex.Replace(enumName, "([a-z])([A-Z])", "$1 $2");
            }
            catch (Exception e)
            {
                retVal = string.Empty;
                Console.WriteLine(e.ToString() + Environment.NewLine + ERROR_FAILED_FORMATTING_ENUM);
            }

            return retVal;
        }

        public static string Dlmt(this string tableName, Enumerations.DatabaseType dbType)
        {
            string retVal;

            try
            {
                switch (dbType)
                {
                    case Enumerations.DatabaseType.MSSQL:
                        // Closing brackets inside the name are doubled so the name cannot end the
                        // quoted identifier early: "a]b" becomes "[a]]b]". A null name gives "[]".
                        retVal = "[" + tableName?.Replace("]", "]]") + "]";
                        break;
                    default:
                        // Non-MSSQL types return null rather than the input, so callers must
                        // handle null for them.
                        retVal = null;
                        break;
                }
            }
            catch (Exception e)
            {
                retVal = string.Empty;
                Console.WriteLine(e.ToString() + Environment.NewLine + ERROR_FAILED_DELIMITING);
            }

            return retVal;
        }


        public static string Dlmt(this string tableName, string columnName, Enumerations.DatabaseType dbType)
        {
            string retVal;

            try
            {
                switch (dbType)
                {
                    case Enumerations.DatabaseType.MSSQL:
                        // Two-part form: "dbo" and "Name" give "[dbo].[Name]", each part escaped
                        // the same way.
                        retVal = "[" + tableName?.Replace("]", "]]") + "].[" + columnName?.Replace("]", "]]") + "]";
                        break;
                    default:
                        retVal = null;
                        break;
                }
            }
            catch (Exception e)
            {
                retVal = string.Empty;
                Console.WriteLine(e.ToString() + Environment.NewLine + ERROR_FAILED_DELIMITING);
            }

            return retVal;
        }

        public static string FormatStringForQuery(this string parameter, Enumerations.DatabaseType dbType)
        {
            string retVal;
            try
            {
                switch (dbType)
                {
                    case Enumerations.DatabaseType.MSSQL:
                        // Single quotes are doubled inside the literal, so O'Neil becomes
                        // 'O''Neil'; a null parameter gives ''.
                        retVal = "'" + parameter?.Replace("'", "''") + "'";
                        break;
                    default:
                        // For other types the value is returned with no quoting or escaping.
                        retVal = parameter;
                        break;
                }
            }
            catch (Exception e)
            {
                retVal = string.Empty;
                Console.WriteLine(e.ToString() + Environment.NewLine + ERROR_FAILED_DELIMITING);
            }

            return retVal;
        }

        public static string FormatDateForQuery(this DateTime parameter, Enumerations.DatabaseType dbType)
        {
            string retVal;
            try
            {
                switch (dbType)
                {
                    case Enumerations.DatabaseType.MSSQL:
                        // The fixed pattern with invariant culture, including milliseconds, yields
                        // the same text on any server culture. The default branch uses
                        // current-culture ToString, so its text varies by machine.
                        retVal = "'" + parameter.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + "'";
                        break;
                    default:
                        retVal = parameter.ToString();
                        break;
                }
            }
            catch (Exception e)
            {
                retVal = string.Empty;
                Console.WriteLine(e.ToString() + Environment.NewLine + ERROR_FAILED_DELIMITING);
            }

            return retVal;
        }

        public static string FormatBoolForQuery(this bool parameter, Enumerations.DatabaseType dbType)
        {
            string retVal;
            try
            {
                switch (dbType)
                {
                    case Enumerations.DatabaseType.MSSQL:
                        // true gives "1" and false gives "0"; other types give "true" or "false".
                        retVal = Convert.ToInt32(parameter).ToString();
                        break;
                    default:
                        retVal = parameter.ToString().ToLower();
                        break;
                }
            }
            catch (Exception e)
            {
                retVal = string.Empty;
                Console.WriteLine(e.ToString() + Environment.NewLine + ERROR_FAILED_DELIMITING);
            }

            return retVal;
        }
        #endregion

        public static string RemoveNonAlphaNumericCharacters(string input)
        {
            string clean = string.Empty;
            try
            {
                // Null or empty input returns an empty string without running the regex.
                if (input != null && input != string.Empty)
                {
                    // Only ASCII letters and digits survive; accented letters, spaces and
                    // punctuation are removed, so "a-b_1 é" becomes "ab1".
                    clean = Regex.Replace(input, "[^0-9a-zA-Z]", "");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString() + Environment.NewLine + ERROR_FAILED_FILTERING);
            }
            

            return clean;
        }

        #region Private Methods

        /// <summary>
        /// Shorthand for a part with no comma and no abbreviation.
        /// </summary>
        private static string InsertNameValue(string value, bool requiresSpace)
        {
            return InsertNameValue(value, requiresSpace, false, false);
        }

        private static string InsertNameValue(string value, bool requiresSpace, bool includeComma, bool isAbbreviated)
        {
            string retVal = string.Empty;

            // A null or empty value returns an empty string with no separator, so missing name
            // parts never leave double spaces or stray commas.
            if (!string.IsNullOrEmpty(value))
            {
                //first check if we are going to have to add the SPACE delimiter
                if (requiresSpace == true)
                {
                    // The comma is written only together with the space, so a part that starts the
                    // name never begins with ", ".
                    if (includeComma == true)
                    {
                        retVal += COMMA;
                    }
                    retVal += " ";
                }

                //are we abbrieviating this string value?
                if (isAbbreviated == true)
                {
                    // value[0] is a char; adding the string PERIOD concatenates them, giving for
                    // example "M.".
                    retVal += (value[0] + PERIOD);
                }
                else
                {
                    retVal += value;
                }
            }

            return retVal;
        }

        #endregion
    }
}
