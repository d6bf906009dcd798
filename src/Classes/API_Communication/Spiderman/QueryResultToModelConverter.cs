/*
 * Turns JSON text from a query into typed model lists with Newtonsoft, one method per model type.
 * Each method returns null for null or empty input or when parsing throws; the exception is logged
 * as a warning when a logger is given and is not rethrown. Appointment text is reshaped before
 * parsing, and recall and blast results have their entity type set after it.
 */
using GodsEye.Models;
using GodsEye.Models.OnPremModels;
using Newtonsoft.Json;

namespace GodsEye.Classes.API_Communication.Spiderman;

public static class QueryResultToModelConverter
{
	/// <summary>
	/// The start and end pairs move each row's appointment fields into a nested appointmentInfo
	/// array; GetAppointmentEntity applies both and then appends closing text.
	/// </summary>
	private const string APPOINTMENT_INFO_START_JSON_BEFORE = ",\"appointmentStartTime\"";
	private const string APPOINTMENT_INFO_START_JSON_AFTER = ",\"appointmentInfo\":[{\"appointmentStartTime\"";
	private const string APPOINTMENT_INFO_END_JSON_BEFORE = ",{\"EntityId\"";
	private const string APPOINTMENT_INFO_END_JSON_AFTER = "]},{\"EntityId\"";
	private const string ERROR_CONVERTING_JSON_TO_APPOINTMENT = "QueryResultToModelConverter - ERROR - Unable to convert json data set to Appointment";
	private const string ERROR_CONVERTING_JSON_TO_RECALL = "QueryResultToModelConverter - ERROR - Unable to convert json data set to Recall";
	private const string ERROR_CONVERTING_JSON_TO_BLAST = "QueryResultToModelConverter - ERROR - Unable to convert json data set to Blast";
	private const string ERROR_CONVERTING_JSON_TO_LOCATION = "QueryResultToModelConverter - ERROR - Unable to convert json data set to Location";
	private const string ERROR_CONVERTING_JSON_TO_RECALL_TYPES = "QueryResultToModelConverter - ERROR - Unable to convert json data set to Recall Types";
	private const string ERROR_CONVERTING_JSON_TO_PROVIDERS = "QueryResultToModelConverter - ERROR - Unable to convert json data set to Providers";

	public static List<Appointment>? GetAppointmentEntity(string jsonDataSet, ErrorLogger logger)
	{
		List<Appointment> results = null;
		try
		{
			if (!string.IsNullOrEmpty(jsonDataSet))
			{
				// The rewrite assumes each row lists appointmentStartTime after its own fields
				// with the appointment fields last, that rows are joined by exactly ,{"EntityId"
				// with no space, and that the text ends with the outer ].
				if (jsonDataSet.Contains(APPOINTMENT_INFO_START_JSON_BEFORE))
				{
					// For example
					// [{"EntityId":1,"appointmentStartTime":"a"},{"EntityId":2,"appointmentStartTime":"b"}]
					// becomes
					// [{"EntityId":1,"appointmentInfo":[{"appointmentStartTime":"a"}]},{"EntityId":2,"appointmentInfo":[{"appointmentStartTime":"b"}]
					// after both replacements.
					jsonDataSet = jsonDataSet.Replace(APPOINTMENT_INFO_START_JSON_BEFORE, APPOINTMENT_INFO_START_JSON_AFTER);
					jsonDataSet = jsonDataSet.Replace(APPOINTMENT_INFO_END_JSON_BEFORE, APPOINTMENT_INFO_END_JSON_AFTER);
					// The original final ] now closes the last row's appointmentInfo array, so
					// appending }] closes that row and then the outer list.
					jsonDataSet += "}]";
				}

				results = JsonConvert.DeserializeObject<List<Appointment>>(jsonDataSet);
			}
		}
		catch (Exception ex)
		{
			// The logger is optional; without one the exception is dropped and the caller only
			// sees null.
			if (logger != null)
			{ logger.Log(ex, QueryResultToModelConverter.ERROR_CONVERTING_JSON_TO_APPOINTMENT, LogSeverity.Warning); }
		}

		return results;
	}

	/// <summary>
	/// Every parsed recall is tagged with the Recall entity type, overwriting whatever EntityType
	/// the JSON held.
	/// </summary>
	public static List<Recall>? GetRecallEntity(string jsonDataSet, ErrorLogger logger)
	{
		List<Recall> results = null;

		try
		{
			if (!string.IsNullOrEmpty(jsonDataSet))
			{
				results = JsonConvert.DeserializeObject<List<Recall>>(jsonDataSet);
				// The JSON literal null deserializes to a null list, so this check keeps ForEach
				// from throwing and being logged as a conversion failure.
				if (results != null)
				{ results.ForEach(new Action<Recall>(r => { r.EntityType = Enumerations.CommunicationEntityType.Recall; })); }
			}
		}
		catch (Exception ex)
		{
			if (logger != null)
			{ logger.Log(ex, QueryResultToModelConverter.ERROR_CONVERTING_JSON_TO_RECALL, LogSeverity.Warning); }
		}

		return results;
	}

	/// <summary>
	/// Parses generic communication entities and tags each one as Blast; failures are logged with
	/// the blast message.
	/// </summary>
	public static List<CommunicationEntity>? GetCommunicationEntities(string jsonDataSet, ErrorLogger logger)
	{
		List<CommunicationEntity> results = null;

		try
		{
			if (!string.IsNullOrEmpty(jsonDataSet))
			{
				results = JsonConvert.DeserializeObject<List<CommunicationEntity>>(jsonDataSet);
				if (results != null)
				{ results.ForEach(r => r.EntityType = Enumerations.CommunicationEntityType.Blast); }
			}
		}
		catch (Exception ex)
		{
			if (logger != null)
			{ logger.Log(ex, QueryResultToModelConverter.ERROR_CONVERTING_JSON_TO_BLAST, LogSeverity.Warning); }
		}

		return results;
	}

	/// <summary>
	/// Plain parse with no reshaping or tagging; the two methods below follow the same pattern.
	/// </summary>
	public static List<OnPremLocation>? GetOnPremLocationsEntity(string jsonDataSet, ErrorLogger logger)
	{
		List<OnPremLocation> results = null;

		try
		{
			if (!string.IsNullOrEmpty(jsonDataSet))
			{ results = JsonConvert.DeserializeObject<List<OnPremLocation>>(jsonDataSet); }
		}
		catch (Exception ex)
		{
			if (logger != null)
			{ logger.Log(ex, QueryResultToModelConverter.ERROR_CONVERTING_JSON_TO_LOCATION, LogSeverity.Warning); }
		}

		return results;
	}

	public static List<OnPremRecallType>? GetOnPremRecallTypesEntity(string jsonDataSet, ErrorLogger logger)
	{
		List<OnPremRecallType> results = null;

		try
		{
			if (!string.IsNullOrEmpty(jsonDataSet))
			{ results = JsonConvert.DeserializeObject<List<OnPremRecallType>>(jsonDataSet); }
		}
		catch (Exception ex)
		{
			if (logger != null)
			{ logger.Log(ex, QueryResultToModelConverter.ERROR_CONVERTING_JSON_TO_RECALL_TYPES, LogSeverity.Warning); }
		}

		return results;
	}

	public static List<OnPremProvider>? GetOnPremProviderEntities(string jsonDataSet, ErrorLogger logger)
	{
		List<OnPremProvider> results = null;

		try
		{
			if (!string.IsNullOrEmpty(jsonDataSet))
			{ results = JsonConvert.DeserializeObject<List<OnPremProvider>>(jsonDataSet); }
		}
		catch (Exception ex)
		{
			if (logger != null)
			{ logger.Log(ex, QueryResultToModelConverter.ERROR_CONVERTING_JSON_TO_PROVIDERS, LogSeverity.Warning); }
		}

		return results;
	}
}
