/*
 * Turns a single new value and its declared data type into the start of a SQL UPDATE statement.
 * BuildUpdateString checks its inputs, writes the UPDATE and SET parts, then asks
 * FormatUpdateValue for the value text. If that returns null, the whole statement is discarded and
 * null is returned. Deserialization goes through UpdateQueryFilterJsonConverter rather than the
 * default Newtonsoft handling.
 */
using GodsEye.Classes.Enumerations;
using GodsEye.Classes.MiscFunctions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using GodsEye.Classes.Communication;
using GodsEye.Classes;

namespace GodsEye.Models.SpidermanQuerySystem
{
    [JsonConverter(typeof(UpdateQueryFilterJsonConverter))]
    public class UpdateQueryFilter
    {
        private const string ERROR_BULDING_UPDATE_STRING = "UpdateQueryFilter - ERROR - An error occured while trying to build the update query";

        [JsonProperty("updatedValue")]
        public string UpdatedValue { get; set; }
        [JsonProperty("confirmedByEmail")]
        public bool ConfirmedByEmail { get; set; }
        [JsonProperty("confirmedBySMS")]
        public bool ConfirmedBySMS { get; set; }
        /// <summary>
        /// Defaults to UNKNOWN, which BuildUpdateString treats as not set and refuses to build
        /// from.
        /// </summary>
        [JsonProperty("valueDataType")]
        public DataType ValueDataType { get; set; } = DataType.UNKNOWN;
        [JsonProperty("onPremLocationId")]
        public string OnPremLocationId { get; set; }
        [JsonProperty("isWholeUnreadCount")]
        public bool IsWholeUnreadCount { get; set; }
        [JsonProperty("PatientIds")]
        public List<string> PatientIds { get; set; }
        /// <summary>
        /// Returns null when any argument or the value is missing. The string stops after the
        /// value, so no WHERE clause is included.
        /// </summary>
        public string BuildUpdateString(DatabaseType dbType, string tableName, string fieldName, ErrorLogger logger)
        {
            string output = null;
            try
            {
                if (!string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(fieldName) && !string.IsNullOrEmpty(UpdatedValue) && ValueDataType != DataType.UNKNOWN)
                {
                    output = " UPDATE ";
                    output += tableName.Dlmt(dbType);
                    output += " SET ";
                    output += tableName.Dlmt(fieldName, dbType);
                    output += " = ";
                    // A null from FormatUpdateValue fails the pattern test and replaces the
                    // half-built statement with null.
                    output = FormatUpdateValue(dbType) is string value ? output + value : null;
                }
            }
            catch (Exception ex)
            {
                logger.Log(ex, ERROR_BULDING_UPDATE_STRING, LogSeverity.Warning, default, default);
            }

            return output;
        }
        /// <summary>
        /// Returns null for an empty value, for a type outside the four handled, or for a value
        /// that fails conversion; conversion errors are written to the console. Examples: INT "042"
        /// gives "42"; BOOLEAN "True" converts, but "1" throws and yields null.
        /// </summary>
        public string FormatUpdateValue(DatabaseType dbType)
        {
            string output = null;
            try
            {
                if (!string.IsNullOrEmpty(UpdatedValue))
                {
                    switch (ValueDataType)
                    {
                        case DataType.INT:
                            output = Convert.ToInt64(UpdatedValue).ToString();
                            break;
                        case DataType.STRING:
                            output = UpdatedValue.FormatStringForQuery(dbType);
                            break;
                        case DataType.BOOLEAN:
                            output = Convert.ToBoolean(UpdatedValue).FormatBoolForQuery(dbType);
                            break;
                        case DataType.DATE:
                            output = Convert.ToDateTime(UpdatedValue).FormatDateForQuery(dbType);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return output;
        }
    }
}
