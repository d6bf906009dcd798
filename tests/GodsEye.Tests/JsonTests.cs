/*
 * Tests JsonValidator.IsValidJSON against the small annotated Sample type, and the Newtonsoft
 * converters that pick a concrete subclass from the properties a JSON object carries. Valid input
 * must log nothing. Each rejected input must leave a Warning entry in the CapturingLogger. The
 * converter test reads lists typed as the base class and checks each element's runtime type in
 * order.
 */
using GodsEye.Classes.ValidationClasses;
using GodsEye.Models;
using GodsEye.Models.SpidermanQuerySystem;
using GodsEye.Models.TelriLin;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Xunit;

namespace GodsEye.Tests;

/// <summary>Jobs 18 (JSON validation) and 19 (polymorphic JSON).</summary>
public class JsonTests
{
	/// <summary>
	/// Name is Required.Always, so an object without it fails validation. Count is an int, so a
	/// string value there fails too, as does text that isn't JSON at all.
	/// </summary>
	public class Sample
	{
		[JsonProperty("name", Required = Required.Always)]
		public string Name { get; set; }
		[JsonProperty("count")]
		public int Count { get; set; }
	}

	[Fact]
	public void JsonThatFitsTheTypeIsValid()
	{
		var sink = new CapturingLogger();
		Assert.True(JsonValidator.IsValidJSON("{\"name\":\"a\",\"count\":3}", typeof(Sample), TestHost.Logger(sink)));
		Assert.Empty(sink.Entries);
	}

	[Theory]
	[InlineData("{\"count\":3}")]
	[InlineData("{\"name\":\"a\",\"count\":\"three\"}")]
	[InlineData("{not json")]
	public void JsonThatDoesNotFitIsInvalidAndLogged(string json)
	{
		var sink = new CapturingLogger();
		Assert.False(JsonValidator.IsValidJSON(json, typeof(Sample), TestHost.Logger(sink)));
		Assert.Contains(sink.Entries, e => e.Level == LogLevel.Warning);
	}

	[Fact]
	public void EachConverterReadsTheRightConcreteType()
	{
		// The keys decide the type: appointmentDate gives Appointment, recallDate gives Recall,
		// and an object with neither stays the base CommunicationEntity.
		var entities = JsonConvert.DeserializeObject<List<CommunicationEntity>>(
			"[{\"appointmentDate\":\"2026-03-01\",\"entityId\":\"1\"},{\"recallDate\":\"2026-04-01\",\"recallType\":\"Hygiene\"},{\"recipientFirstName\":\"Ann\"}]");
		Assert.Equal(new[] { typeof(Appointment), typeof(Recall), typeof(CommunicationEntity) }, entities.Select(e => e.GetType()));
		Assert.Equal("Hygiene", ((Recall)entities[1]).RecallType);

		// The same rule holds for filters: appointmentStartTime and recallDateStart pick the
		// subclasses, while a bare entityId falls back to WhereQueryFilter and still fills
		// EntityId.
		var filters = JsonConvert.DeserializeObject<List<WhereQueryFilter>>(
			"[{\"appointmentStartTime\":\"2026-03-01T09:00:00\"},{\"recallDateStart\":\"2026-03-01\"},{\"entityId\":\"5\"}]");
		Assert.Equal(new[] { typeof(AppointmentWhereQueryFilter), typeof(RecallWhereQueryFilter), typeof(WhereQueryFilter) }, filters.Select(f => f.GetType()));
		Assert.Equal("5", filters[2].EntityId);

		var update = JsonConvert.DeserializeObject<UpdateQueryFilter>("{\"updatedValue\":\"x\",\"valueDataType\":1}");
		Assert.Equal(GodsEye.Classes.Enumerations.DataType.STRING, update.ValueDataType);
		// A JSON null literal must come back as a null filter, not an empty object.
		Assert.Null(JsonConvert.DeserializeObject<UpdateQueryFilter>("null"));

		// The credentials converter picks EmailInfo or SMSInfo from which id key is present, and
		// falls back to ServiceCredentials otherwise.
		var credentials = JsonConvert.DeserializeObject<List<ServiceCredentials>>("[{\"emailInfoId\":\"" + Guid.NewGuid() + "\"},{\"smsInfoId\":\"" + Guid.NewGuid() + "\"},{\"practiceId\":\"" + Guid.Empty + "\"}]");
		Assert.Equal(new[] { typeof(EmailInfo), typeof(SMSInfo), typeof(ServiceCredentials) }, credentials.Select(c => c.GetType()));
	}
}
