/*
 * Builds the SQL WHERE clause for appointment queries. The filter extends WhereQueryFilter and
 * tags itself as an appointment filter. It first lets the base class's BuildWhereString produce
 * the shared conditions, then appends date, time, id, provider and location conditions. Each
 * condition is added only when its filter value is set and the needed table and column names are
 * non-empty, and it is joined with AND unless the string is still the bare " WHERE " prefix.
 * Values pass through FormatDateForQuery and FormatStringForQuery, and names pass through Dlmt,
 * all chosen by the database type.
 */
using GodsEye.Classes;
using GodsEye.Classes.Enumerations;
using GodsEye.Classes.MiscFunctions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GodsEye.Models.SpidermanQuerySystem
{
    public class AppointmentWhereQueryFilter : WhereQueryFilter
    {
        private const string ERROR_BUILD_APPOINTMENT_WHERE_STRING = "AppointmentWhereQueryFilter - Error - An error occured while trying to build the where string for an appointment query";
        [JsonProperty("appointmentDateStart")]
        public DateTime AppointmentDateRangeStart { get; set; }
        [JsonProperty("appointmentDateEnd")]
        public DateTime AppointmentDateRangeEnd { get; set; }
        [JsonProperty("appointmentStartTime")]
        public DateTime AppointmentStartTime { get; set; }
        [JsonProperty("appointmentEndTime")]
        public DateTime AppointmentEndTime { get; set; }
        [JsonProperty("appointmentIds")]
        public List<string> AppointmentIds { get; set; }
        [JsonProperty("providerId")]
        public string ProviderId { get; set; }
        [JsonProperty("patientIds")]
        public List<string> PatientIds { get; set; }
        [JsonProperty("appointmentStatuses")]
        public List<int> AppointmentStatuses { get; set; }
        [JsonProperty("days")]
        public string Days { get; set; }
        [JsonProperty("chairId")]
        public string ChairId { get; set; }
        [JsonProperty("appointmentCategories")]
        public string AppointmentCategories { get; set; }
        /// <summary>
        /// When set, this replaces the date-range properties with a single day counted from today's
        /// date.
        /// </summary>
        public int? AppointmentDatetimeModifier { get; set; } = null;
        public string PatientIcons { get; set; }

        /// <summary>
        /// Lets callers tell which kind of filter this is.
        /// </summary>
        public override QueryFilterType GetQueryFilterType()
        {
            return QueryFilterType.AppointmentFilter;
        }
        /// <summary>
        /// The caller must pass every table and column name, because an empty name skips its
        /// condition without notice. If any step throws, the error is logged as a warning and the
        /// partly built string is returned.
        /// </summary>
        public string BuildWhereString(DatabaseType dbType, string tableName, string primaryKey, string isDeleted, string appointmentDateColumn, string appointmentStartTimeColumn, string appointmentId,
            string isBookedColumn, string providerIdColumn, string locationTableName, string locationIdColumn, string patientTableName, string wantsSMSColumn, string wantsEmailColumn,
            ErrorLogger logger, bool isUpdate = false)
        {
            string whereString = "";
            try
            {
                // The base overload handles the shared columns, and its result decides whether the
                // first appended condition needs a leading AND.
                whereString = BuildWhereString(dbType, tableName, primaryKey, isDeleted, locationTableName, locationIdColumn, patientTableName, wantsSMSColumn, wantsEmailColumn, logger);
                if (AppointmentDatetimeModifier == null)
                {
                    // A DateTime equal to default (year 1, January 1) means the value is not set,
                    // so each bound is optional and one-sided ranges work.
                    if (AppointmentDateRangeStart != default && !string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(appointmentDateColumn))
                    {
                        if (whereString != " WHERE ")
                        {
                            whereString += " AND ";
                        }
                        whereString += tableName.Dlmt(appointmentDateColumn, dbType) + " >= " + AppointmentDateRangeStart.FormatDateForQuery(dbType);
                    }
                    if (AppointmentDateRangeEnd != default && !string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(appointmentDateColumn))
                    {
                        if (whereString != " WHERE ")
                        {
                            whereString += " AND ";
                        }
                        whereString += tableName.Dlmt(appointmentDateColumn, dbType) + " <= " + AppointmentDateRangeEnd.FormatDateForQuery(dbType);
                    }
                }
                else
                {
                    if (whereString != " WHERE ")
                    {
                        whereString += " AND ";
                    }
                    // Uses SQL Server syntax and the literal Appointment table regardless of
                    // dbType or tableName. Example: a modifier of 3 gives both bounds as today
                    // plus three days, so only appointments on that one date match; a modifier of
                    // -1 selects yesterday.
                    whereString += "[Appointment].[Date] >=  DATEADD(DAY, " + AppointmentDatetimeModifier.ToString() + ", CAST(GETDATE() AS DATE)) AND [Appointment].[Date] <= DATEADD(DAY, " + AppointmentDatetimeModifier.ToString() + ", CAST(GETDATE() AS DATE))";
                }

                if (AppointmentStartTime != default && !string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(appointmentStartTimeColumn))
                {
                    if (whereString != " WHERE ")
                    {
                        whereString += " AND ";
                    }
                    whereString += tableName.Dlmt(appointmentStartTimeColumn, dbType) + " >= " + AppointmentStartTime.FormatDateForQuery(dbType);
                }

                // The upper bound is compared against the same start-time column as the lower
                // bound, so both limit when an appointment starts.
                if (AppointmentEndTime != default && !string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(appointmentStartTimeColumn))
                {
                    if (whereString != " WHERE ")
                    {
                        whereString += " AND ";
                    }
                    whereString += tableName.Dlmt(appointmentStartTimeColumn, dbType) + " <= " + AppointmentEndTime.FormatDateForQuery(dbType);
                }

                // For updates, cancelled appointments and those dated before today are excluded,
                // using the AppointmentStatus and Appointment tables by their literal names.
                if (isUpdate)
                {
                    if (whereString != " WHERE ")
                    {
                        whereString += " AND ";
                    }
                    whereString += " AppointmentStatus.[IsCancelled] != 1  AND Appointment.[Date] >= " + DateTime.Today.FormatDateForQuery(dbType);
                }

                if (AppointmentIds != null && AppointmentIds.Count > 0 && !string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(appointmentId))
                {
                    if (whereString != " WHERE ")
                    {
                        whereString += " AND ";
                    }
                    whereString += tableName.Dlmt(appointmentId, dbType) + " IN  ( ";
                    // Only ids made of letters, digits and hyphens are kept. Example: ["12",
                    // "a-b", "x;y"] keeps "12" and "a-b", which are formatted and joined by " , ".
                    List<string> safeIds = AppointmentIds.Where(id => !string.IsNullOrEmpty(id) && id.All(c => char.IsLetterOrDigit(c) || c == '-')).ToList();
                    whereString += string.Join(" , ", safeIds.Select(id => id.FormatStringForQuery(dbType)));
                    whereString += " ) ";
                }

                if (!string.IsNullOrEmpty(ProviderId) && !string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(providerIdColumn))
                {
                    if (whereString != " WHERE ")
                    {
                        whereString += " AND ";
                    }
                    whereString += tableName.Dlmt(providerIdColumn, dbType) + " = " + ProviderId.FormatStringForQuery(dbType);
                }

                // LocationId comes from the base filter and is matched on the location table, not
                // on tableName.
                if (!string.IsNullOrEmpty(LocationId) && !string.IsNullOrEmpty(locationTableName) && !string.IsNullOrEmpty(locationIdColumn))
                {
                    if (whereString != " WHERE ")
                    {
                        whereString += " AND ";
                    }
                    whereString += locationTableName.Dlmt(locationIdColumn, dbType) + " = " + LocationId.FormatStringForQuery(dbType);
                }
            }
            catch (Exception ex)
            {
                logger.Log(ex, ERROR_BUILD_APPOINTMENT_WHERE_STRING, LogSeverity.Warning, default, default);
            }

            return whereString;
        }
    }
}
