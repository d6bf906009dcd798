/*
 * Turns filter objects received as JSON into SQL WHERE clauses. WhereQueryFilter builds a base
 * clause from an entity id and a deleted flag, and an overload extends it with location and
 * email-or-SMS opt-in conditions. RecallWhereQueryFilter chains onto that overload and adds recall
 * ids, a recall date window, an unbooked check and location. Every builder starts from ' WHERE ',
 * joins conditions with ' AND ', and skips any condition whose value or column names are null or
 * empty; on an exception it logs a warning and returns the partly built string.
 */
namespace GodsEye.Models.SpidermanQuerySystem
{
    using GodsEye.Classes;
    using GodsEye.Classes.Communication;
    using GodsEye.Classes.Enumerations;
    using GodsEye.Classes.MiscFunctions;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    #region Where Query Filters - version 2.1.3.52

    /// <summary>
    /// Extends the base filter with recall criteria. Its builder combines the inherited EntityId,
    /// LocationId and IncludeDeleted with RecallIds, the two date bounds and
    /// RecallDatetimeModifier.
    /// </summary>
    public class RecallWhereQueryFilter : WhereQueryFilter
    {
        #region Logging help

        private const string ERROR_BUILD_RECALL_WHERE_STRING = "RecallWhereQueryFilter - Error - An error occured while trying to build the where string for an recall query";

        #endregion Logging help

        /// <summary>
        /// A DateTime, so when the JSON omits it the value stays DateTime.MinValue, which the
        /// builder treats as no lower bound; the end date works the same way.
        /// </summary>
        [JsonProperty("recallDateStart")]
        public DateTime RecallDateRangeStart { get; set; }

        [JsonProperty("recallDateEnd")]
        public DateTime RecallDateRangeEnd { get; set; }

        /// <summary>
        /// Record ids for an IN list. Entries that do not parse as a whole number are written as
        /// NULL in the SQL.
        /// </summary>
        [JsonProperty("recallIds")]
        public List<string> RecallIds { get; set; }

        [JsonProperty("recallTypeIds")]
        public List<string> RecallTypeIds { get; set; }

        [JsonProperty("providerId")]
        public string ProviderId { get; set; }

        /// <summary>
        /// Has no JsonProperty, so JSON uses the name 'RecallDatetimeModifier'. When set, it
        /// replaces the two date bounds with a single day offset from the database's current date;
        /// null means the date range is used.
        /// </summary>
        public int? RecallDatetimeModifier { get; set; }

        /// <summary>
        /// Gets the query filter type associated with this where query filter
        /// </summary>
        public override QueryFilterType GetQueryFilterType()
        {
            return QueryFilterType.RecallFilter;
        }

        /// <summary>
        /// Builds a SQL where string based on the contents of this object to use in a query
        /// </summary>
        public string BuildWhereString(DatabaseType dbType, string tableName, string primaryKey, string isDeleted, string recallDateColumn,
                                        string isBookedColumn, string locationTableName, string locationIdColumn,
                                        string patientTableName, string wantsSMSColumn, string wantsEmailColumn, ErrorLogger logger)
        {
            string returnValue = "";

            try
            {
                // Passes everything except recallDateColumn and isBookedColumn to the inherited
                // overload. The clause therefore already holds the entity, deleted, location and
                // opt-in conditions before any recall terms are appended.
                returnValue = BuildWhereString(dbType, tableName, primaryKey, isDeleted, locationTableName, locationIdColumn,
                                                patientTableName, wantsSMSColumn, wantsEmailColumn, logger);

                if (returnValue == "")
                {
                    returnValue = " WHERE ";
                }

                // Needs both the table and primary key names to qualify the column. An empty or
                // null list adds no condition rather than an empty IN.
                if (RecallIds != null && RecallIds.Count > 0 && !string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(primaryKey))
                {
                    // Each condition checks whether anything follows ' WHERE ' yet, so ' AND '
                    // appears only between conditions and never right after the keyword.
                    if (returnValue != " WHERE ")
                    {
                        returnValue += " AND ";
                    }
                    returnValue += $"{StringFunctions.Dlmt(tableName, primaryKey, dbType)} IN  ( ";

                    // Ids that parse as a long under the invariant culture are copied verbatim,
                    // and any other entry becomes NULL, which matches no row. For example, ["12",
                    // "7a", "30"] yields IN ( 12 , NULL , 30 ). NumberStyles.Integer accepts only
                    // an optional sign, digits and surrounding whitespace.
                    returnValue += string.Join(" , ", RecallIds.Select(tempId => long.TryParse(tempId, NumberStyles.Integer, CultureInfo.InvariantCulture, out _) ? tempId : "NULL"));

                    returnValue += " ) ";
                }
                
                // Without a modifier, the explicit start and end dates apply; with one, both
                // bounds collapse onto the same day.
                if(RecallDatetimeModifier == null)
                {
                    // Added only when the start date was set and both tableName and
                    // recallDateColumn are non-empty. The recall date is cast to DATE, so the time
                    // of day is ignored and the bound is inclusive of the whole start day.
                    if (RecallDateRangeStart != DateTime.MinValue && !string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(recallDateColumn))
                    {
                        if (returnValue != " WHERE ")
                        {
                            returnValue += " AND ";
                        }
                        returnValue += $" CAST([Recall].[RecallDate] AS DATE)  >= {StringFunctions.FormatDateForQuery(RecallDateRangeStart, dbType)}";
                    }

                    // The upper bound is likewise inclusive of the whole end day. Either bound can
                    // be set without the other.
                    if (RecallDateRangeEnd != DateTime.MinValue && !string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(recallDateColumn))
                    {
                        if (returnValue != " WHERE ")
                        {
                            returnValue += " AND ";
                        }
                        returnValue += $" CAST([Recall].[RecallDate] AS DATE)  <= {StringFunctions.FormatDateForQuery(RecallDateRangeEnd, dbType)}";
                    }
                }
                else
                {
                    if (returnValue != " WHERE ")
                    {
                        returnValue += " AND ";
                    }
                    // Both bounds are the same date, so only recalls falling exactly on today plus
                    // the modifier match. A modifier of 7 selects recalls seven days after the
                    // database's current date, and -3 selects those three days before it.
                    returnValue += $" CAST([Recall].[RecallDate] AS DATE) >=  DATEADD(DAY, {RecallDatetimeModifier.ToString()}, CAST(GETDATE() AS DATE)) " +
                        $"AND CAST([Recall].[RecallDate] AS DATE) <= DATEADD(DAY, {RecallDatetimeModifier.ToString()}, CAST(GETDATE() AS DATE))";
                }

                // When an isBooked column is named, only recalls whose booked flag equals false
                // are kept.
                if (!string.IsNullOrEmpty(isBookedColumn) && !string.IsNullOrEmpty(tableName))
                {
                    if (returnValue != " WHERE ")
                    {
                        returnValue += " AND ";
                    }
                    returnValue += $"{StringFunctions.Dlmt(tableName, isBookedColumn, dbType)} = {StringFunctions.FormatBoolForQuery(false, dbType)}";
                }

                if (!string.IsNullOrEmpty(LocationId) && !string.IsNullOrEmpty(locationTableName) && !string.IsNullOrEmpty(locationIdColumn))
                {
                    if (returnValue != " WHERE ")
                    {
                        returnValue += " AND ";
                    }
                    returnValue += $"{StringFunctions.Dlmt(locationTableName, locationIdColumn, dbType)} = {StringFunctions.FormatStringForQuery(LocationId, dbType)}";
                }
            }
            catch(Exception ex)
            {
                // On failure the warning is logged and the string built so far is returned, so
                // callers may receive a clause that lacks the later conditions.
                logger.Log(ex, ERROR_BUILD_RECALL_WHERE_STRING, LogSeverity.Warning);
            }

            return returnValue;
        }
    }

    /// <summary>
    /// A class used to filter a where string going into a query to or from the cloud
    /// </summary>
    [JsonConverter(typeof(WhereQueryFilterJsonConverter))]
    public class WhereQueryFilter
    {
        #region Logging Help

        private const string ERROR_BUILD_WHERE_STRING = "WhereQueryFilter - ERROR - Something went wrong when building a basic where query";
        private const string ERROR_BUILD_REMINDER_WHERE_STRING = "WhereQueryFilter - ERROR - Something went wrong when building a where query for a reminder entity(appointment, recall, blast, etc.)";

        #endregion Logging Help

        #region Properties

        /// <summary>
        /// Id of the entity you are trying to filter by
        /// </summary>
        [JsonProperty("entityId")]
        public string EntityId { get; set; }

        /// <summary>
        /// Id of the location you are trying to filter by
        /// </summary>
        [JsonProperty("locationId")]
        public string LocationId { get; set; }

        /// <summary>
        /// When false, the basic builder keeps only rows whose deleted column is false. When true,
        /// that condition is left out.
        /// </summary>
        [JsonProperty("includeDeleted")]
        public bool IncludeDeleted { get; set; }

        /// <summary>
        /// Used for filtering by a patients phone numbers
        /// </summary>
        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("patientId")]
        public string PatientId { get; set; }

        [JsonProperty("patientName")]
        public string PatientName { get; set; }

        [JsonProperty("familyId")]
        public string FamilyId { get; set; }

        /// <summary>
        /// NOT NULL/EMPTY ONLY.
        /// True = Show only Treating Providers
        /// False = Show only Non-Treating Providers
        /// In the case when this variable is null, "All Providers" are shown.
        /// </summary>
        [JsonProperty("billingProvidersOnly")]
        public bool? BillingProvidersOnly { get; set; }

        [JsonProperty("patientFirstName")]
        public string PatientFirstName { get; set; }

        [JsonProperty("patientLastName")]
        public string PatientLastName { get; set; }

        /// <summary>
        /// A flag value that is used to determine what type of entity is being queried
        /// </summary>
        [JsonProperty("entityType")]
        public CommunicationEntityType EntityType { get; set; }

        #endregion Properties

        /// <summary>
        /// Gets the query filter type of this query filter
        /// </summary>
        public virtual QueryFilterType GetQueryFilterType()
        {
            return QueryFilterType.QueryFilter;
        }

        /// <summary>
        /// Builds a SQL where string based on the contents of this object to use in a query
        /// </summary>
        public string BuildWhereString(DatabaseType dbType, string tableName, string primaryKey, string isDeleted, ErrorLogger logger)
        {
            // Starting with the keyword lets later steps detect an empty clause by comparing
            // against ' WHERE '. If no condition applies, the method returns ' WHERE ' on its own.
            string whereString = " WHERE ";

            try
            {
                // Only a null EntityId skips this condition; an empty string is still compared. As
                // the first possible condition, it needs no AND.
                if (EntityId != null && !string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(primaryKey))
                {
                    whereString += $"{StringFunctions.Dlmt(tableName, primaryKey, dbType)} = {StringFunctions.FormatStringForQuery(EntityId, dbType)}";
                }

                // Needs both the deleted column name and the table name; if either is empty,
                // deleted rows are not filtered out.
                if (!IncludeDeleted && !string.IsNullOrEmpty(isDeleted) && !string.IsNullOrEmpty(tableName))
                {
                    if (whereString != " WHERE ")
                    {
                        whereString += " AND ";
                    }
                    whereString += $"{StringFunctions.Dlmt(tableName, isDeleted, dbType)} = {StringFunctions.FormatBoolForQuery(false, dbType)}";
                }
            }
            catch (Exception ex)
            {
                // Logged as a warning only; the partly built clause is still returned.
                logger.Log(ex, ERROR_BUILD_WHERE_STRING, LogSeverity.Warning);
            }

            return whereString;
        }

        /// <summary>
        /// Builds a SQL where string based on the contents of this object to use in a query
        /// </summary>
        public string BuildWhereString(DatabaseType dbType, string tableName, string primaryKey, string isDeleted,
                                        string locationTableName, string locationIdColumn, string patientTableName,
                                        string wantsSMSColumn, string wantsEmailColumn, ErrorLogger logger)
        {
            string whereString = "";

            try
            {
                // Starts from the basic clause, so the entity and deleted conditions come first
                // and the location and opt-in conditions are appended after them.
                whereString = BuildWhereString(dbType, tableName, primaryKey, isDeleted, logger);

                if (whereString == "")
                {
                    whereString = " WHERE ";
                }

                // Compares the location column, qualified by locationTableName, against LocationId
                // formatted as a string value for the database type.
                if (!string.IsNullOrEmpty(LocationId) && !string.IsNullOrEmpty(locationTableName) && !string.IsNullOrEmpty(locationIdColumn))
                {
                    if (whereString != " WHERE ")
                    {
                        whereString += " AND ";
                    }
                    whereString += $"{StringFunctions.Dlmt(locationTableName, locationIdColumn, dbType)} = {StringFunctions.FormatStringForQuery(LocationId, dbType)}";
                }

                // Requires tableName as well as the patient table and both opt-in column names. If
                // any one of them is empty, the opt-in condition is skipped entirely.
                if (!string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(wantsEmailColumn) && !string.IsNullOrEmpty(wantsSMSColumn) && !string.IsNullOrEmpty(patientTableName))
                {
                    if (whereString != " WHERE ")
                    {
                        whereString += " AND ";
                    }

                    // Parenthesised so the OR stays grouped under the surrounding ANDs. A patient
                    // who wants email but not SMS still matches, while a patient with both flags
                    // false is excluded.
                    whereString += $" ( {StringFunctions.Dlmt(patientTableName, wantsEmailColumn, dbType)} = {StringFunctions.FormatBoolForQuery(true, dbType)} OR {StringFunctions.Dlmt(patientTableName, wantsSMSColumn, dbType)} = {StringFunctions.FormatBoolForQuery(true, dbType)} ) ";
                }
            }
            catch (Exception ex)
            {
                logger.Log(ex, ERROR_BUILD_REMINDER_WHERE_STRING, LogSeverity.Warning);
            }

            return whereString;
        }
    }

    #endregion Where Query Filters - version 2.1.3.52
}
