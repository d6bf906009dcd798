/*
 * Checks, by exact string comparison, the SQL that the query filter classes and the
 * literal-formatting extension methods build. It covers where clauses, UPDATE fragments typed by
 * data type, and MSSQL-only quoting.
 */
using System.Globalization;
using GodsEye.Classes.Enumerations;
using GodsEye.Classes.MiscFunctions;
using GodsEye.Models.SpidermanQuerySystem;
using Xunit;

namespace GodsEye.Tests;

/// <summary>Job 13: SQL for query filters.</summary>
public class QueryFilterTests
{
	[Fact]
	public void AppointmentWhereStringCombinesEveryFilledFilter()
	{
		// Quotes in the ids come back doubled. Of the four appointment ids, the one with a
		// semicolon is dropped and the repeated "11" stays twice.
		var filter = new AppointmentWhereQueryFilter
		{
			LocationId = "L'1",
			ProviderId = "P'5",
			AppointmentDateRangeStart = new DateTime(2026, 1, 5),
			AppointmentDateRangeEnd = new DateTime(2026, 1, 6, 17, 30, 0),
			AppointmentStartTime = new DateTime(2026, 1, 5, 8, 0, 0),
			AppointmentEndTime = new DateTime(2026, 1, 6, 12, 0, 0),
			AppointmentIds = new List<string> { "11", "1;DROP TABLE x", "6f1c2a9e-4b3d", "11" },
		};
		// The culture is saved so the finally block restores it even if building throws. Later
		// tests on the thread would otherwise run under fi-FI.
		CultureInfo culture = CultureInfo.CurrentCulture;
		string where;
		try
		{
			// fi-FI orders dates differently, so matching the fixed yyyy-MM-dd literals shows the
			// formatting ignores the current culture.
			CultureInfo.CurrentCulture = new CultureInfo("fi-FI");
			where = filter.BuildWhereString(DatabaseType.MSSQL, "Appointment", "Appt_ID", "IsDeleted", "Date", "StartTime", "Appt_ID",
				"IsBooked", "ProviderId", "Location", "Location_ID", "Patient", "WantsSMS", "WantsEmail", TestHost.Logger(), isUpdate: true);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}

		// Because isUpdate is true, clauses appear that no property asked for: the email-or-SMS
		// opt-in, not-cancelled and on-or-after-today checks. The location clause appears twice.
		Assert.Equal(" WHERE [Appointment].[IsDeleted] = 0 AND [Location].[Location_ID] = 'L''1'"
			+ " AND  ( [Patient].[WantsEmail] = 1 OR [Patient].[WantsSMS] = 1 ) "
			+ " AND [Appointment].[Date] >= '2026-01-05 00:00:00.000' AND [Appointment].[Date] <= '2026-01-06 17:30:00.000'"
			+ " AND [Appointment].[StartTime] >= '2026-01-05 08:00:00.000' AND [Appointment].[StartTime] <= '2026-01-06 12:00:00.000'"
			+ " AND  AppointmentStatus.[IsCancelled] != 1  AND Appointment.[Date] >= '" + DateTime.Today.ToString("yyyy-MM-dd") + " 00:00:00.000'"
			+ " AND [Appointment].[Appt_ID] IN  ( '11' , '6f1c2a9e-4b3d' , '11' ) "
			+ " AND [Appointment].[ProviderId] = 'P''5'"
			+ " AND [Location].[Location_ID] = 'L''1'", where);
	}

	[Fact]
	public void WhereStringStartsBareAndHonoursIncludeDeleted()
	{
		var logger = TestHost.Logger();
		// With no id and a null deleted column, nothing follows the keyword.
		Assert.Equal(" WHERE ", new WhereQueryFilter().BuildWhereString(DatabaseType.MSSQL, "Patient", "Patient_ID", null, logger));
		// IncludeDeleted drops the IsDeleted = 0 clause even though a deleted column is named.
		Assert.Equal(" WHERE [Patient].[Patient_ID] = '7'",
			new WhereQueryFilter { EntityId = "7", IncludeDeleted = true }.BuildWhereString(DatabaseType.MSSQL, "Patient", "Patient_ID", "IsDeleted", logger));
	}

	[Fact]
	public void RecallWhereStringWritesBadIdsAsNullAndKeepsUnbookedOnly()
	{
		// "7" and "12" go in unquoted, "x" becomes NULL and the repeated 7 is kept.
		var filter = new RecallWhereQueryFilter { RecallIds = new List<string> { "7", "x", "12", "7" }, RecallDatetimeModifier = 14 };

		string where = filter.BuildWhereString(DatabaseType.MSSQL, "Recall", "Recall_ID", null, "RecallDate", "IsBooked", null, null, null, null, null, TestHost.Logger());

		// A modifier of 14 puts both ends of the window at today plus 14 days, so only recalls due
		// on that one day match.
		Assert.Equal(" WHERE [Recall].[Recall_ID] IN  ( 7 , NULL , 12 , 7 ) "
			+ " AND  CAST([Recall].[RecallDate] AS DATE) >=  DATEADD(DAY, 14, CAST(GETDATE() AS DATE)) AND CAST([Recall].[RecallDate] AS DATE) <= DATEADD(DAY, 14, CAST(GETDATE() AS DATE))"
			+ " AND [Recall].[IsBooked] = 0", where);
	}

	/// <summary>
	/// A null expected means no statement is built, as for an UNKNOWN type or an empty value.
	/// </summary>
	[Theory]
	[InlineData(DataType.STRING, "O'Neil", " UPDATE [Patient] SET [Patient].[Field] = 'O''Neil'")]
	[InlineData(DataType.INT, "42", " UPDATE [Patient] SET [Patient].[Field] = 42")]
	[InlineData(DataType.BOOLEAN, "true", " UPDATE [Patient] SET [Patient].[Field] = 1")]
	[InlineData(DataType.DATE, "2026-02-03T04:05:06", " UPDATE [Patient] SET [Patient].[Field] = '2026-02-03 04:05:06.000'")]
	[InlineData(DataType.UNKNOWN, "x", null)]
	[InlineData(DataType.STRING, "", null)]
	public void UpdateStringFormatsTheValueByItsType(DataType type, string value, string expected)
	{
		var filter = new UpdateQueryFilter { UpdatedValue = value, ValueDataType = type };
		Assert.Equal(expected, filter.BuildUpdateString(DatabaseType.MSSQL, "Patient", "Field", TestHost.Logger()));
	}

	[Fact]
	public void UpdateValueThatDoesNotParseGivesNoValue()
	{
		Assert.Null(new UpdateQueryFilter { UpdatedValue = "abc", ValueDataType = DataType.INT }.FormatUpdateValue(DatabaseType.MSSQL));
	}

	/// <summary>
	/// For Postgres and Access, Dlmt gives null, text and booleans pass unchanged, and dates fall
	/// back to DateTime.ToString.
	/// </summary>
	[Theory]
	[InlineData(DatabaseType.MSSQL, "[a]]b]", "[t].[c]", "'O''Neil'", "1", "'2026-02-03 04:05:06.000'")]
	[InlineData(DatabaseType.Postgres, null, null, "O'Neil", "true", null)]
	[InlineData(DatabaseType.Access, null, null, "O'Neil", "true", null)]
	public void LiteralsAndIdentifiersFollowTheDatabaseType(DatabaseType db, string table, string column, string text, string flag, string date)
	{
		var when = new DateTime(2026, 2, 3, 4, 5, 6);
		// The inner closing bracket is doubled: a]b becomes [a]]b].
		Assert.Equal(table, "a]b".Dlmt(db));
		Assert.Equal(column, "t".Dlmt("c", db));
		Assert.Equal(text, "O'Neil".FormatStringForQuery(db));
		Assert.Equal(flag, true.FormatBoolForQuery(db));
		Assert.Equal(date ?? when.ToString(), when.FormatDateForQuery(db));
	}
}
