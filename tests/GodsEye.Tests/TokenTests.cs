/*
 * Tests the service that replaces $$Name$$ tokens in text with values from appointments or
 * recalls, and the converter that builds those entities from JSON rows. Each test takes a fresh
 * service, feeds it converted or hand-built entities, and compares exact output.
 */
using GodsEye.Classes.API_Communication.Spiderman;
using GodsEye.Classes.Communication;
using GodsEye.Classes.Enumerations;
using GodsEye.Models;
using Newtonsoft.Json;
using Xunit;

namespace GodsEye.Tests;

/// <summary>Job 6: filling a message template from entities read off a query result.</summary>
public class TokenTests
{
	/// <summary>
	/// The first row fills every field the first test uses; the second holds only a name and times.
	/// </summary>
	private const string AppointmentRows = "[{\"EntityId\":\"301\",\"recipientId\":\"88\",\"recipientUDID\":\"A88.1\",\"recipientTitle\":\"Ms\",\"recipientFirstName\":\"Ann\","
		+ "\"recipientLastName\":\"Lee\",\"locationName\":\"Main St Dental\",\"locationPhone\":\"555-0100\",\"providerBillingTitle\":\"Dr\",\"providerBillingFirstName\":\"Mia\","
		+ "\"providerBillingLastName\":\"Roy\",\"appointmentProviderFirstName\":\"Tom\",\"appointmentProviderLastName\":\"Fox\",\"appointmentDate\":\"2026-03-02T00:00:00\","
		+ "\"appointmentStartTime\":\"2026-03-02T09:00:00\",\"appointmentEndTime\":\"2026-03-02T09:45:00\",\"appointmentTreatment\":\"Cleaning\"},"
		+ "{\"EntityId\":\"302\",\"recipientFirstName\":\"Bo\",\"appointmentDate\":\"2026-03-03T00:00:00\",\"appointmentStartTime\":\"2026-03-03T14:30:00\"}]";

	private static CommunicationTokenService Service() => new(TestHost.Logger(), TestHost.Config(), TestHost.Env());

	[Fact]
	public async Task TokeFillsAppointmentRecipientLocationAndProviderTokens()
	{
		var appointments = QueryResultToModelConverter.GetAppointmentEntity(AppointmentRows, TestHost.Logger());
		Assert.Equal(2, appointments.Count);

		// RecipientNumber takes the UDID, and duration is end minus start (9:45 - 9:00 = 45). The
		// appointment provider lacks a title in the row while billing has one, and an unknown
		// token stays untouched.
		string text = await Service().Toke(
			"Hi $$RecipientFirstName$$ ($$RecipientNumber$$), $$AppointmentDate$$ at $$AppointmentStartTime$$-$$AppointmentEndTime$$ ($$AppointmentDuration$$ min, "
			+ "$$AppointmentTreatment$$) with $$AppointmentProviderFullName$$, billed by $$BillingProviderFullName$$, at $$LocationName$$ $$LocationPhone$$. $$RecipientFullName$$ $$NoSuchToken$$",
			appointments[0], new CommunicationTokenService.SpecialTokenData(), sendMethod: SendMethod.SMS);

		Assert.Equal("Hi Ann (A88.1), Monday, March 2, 2026 at 9:00 AM-9:45 AM (45 min, Cleaning) with Tom Fox, billed by Dr Mia Roy, at Main St Dental 555-0100. Ms Ann Lee $$NoSuchToken$$", text);
		// With default language and send method, 14:30 prints as 2:30 PM.
		Assert.Equal("Bo 2:30 PM", await Service().Toke("$$RecipientFirstName$$ $$AppointmentStartTime$$", appointments[1], new()));
	}

	[Fact]
	public async Task TokeFillsRecallTokensAndLeavesAppointmentTokensOfARecallEmpty()
	{
		var recalls = QueryResultToModelConverter.GetRecallEntity("[{\"entityId\":\"9\",\"recipientFirstName\":\"Cy\",\"recallType\":\"Hygiene\",\"recallDate\":\"2026-05-04T00:00:00\"}]", TestHost.Logger());
		Assert.Equal(CommunicationEntityType.Recall, recalls[0].EntityType);

		// French gives "lundi 4 mai 2026", and an appointment token in a recall message becomes
		// empty.
		string text = await Service().Toke("$$RecipientFirstName$$: $$RecallType$$ due $$RecallDate$$[$$AppointmentDate$$]", recalls[0], new(), language: Language.French);

		Assert.Equal("Cy: Hygiene due lundi 4 mai 2026[]", text);
	}

	[Fact]
	public async Task AllAppointmentTimesListTheDayInOrderAndSkipAppointmentsWithoutDetails()
	{
		var day = new Appointment
		{
			AppointmentInfo = { new(new DateTime(2026, 3, 2, 9, 0, 0), new DateTime(2026, 3, 2, 9, 45, 0), "Cleaning") },
			SameDayAppointments = new() { new Appointment { AppointmentInfo = { new(new DateTime(2026, 3, 2, 8, 0, 0), new DateTime(2026, 3, 2, 8, 30, 0), "Exam") } }, new Appointment() },
		};

		// Slots come sorted by start, joined by <br>, each with its minutes; the appointment
		// without details adds nothing.
		Assert.Equal("8:00 AM - 8:30 AM (30 minutes)<br>9:00 AM - 9:45 AM (45 minutes)", await Service().Toke("$$AllAppointmentTime$$", day, new()));
	}

	[Fact]
	public async Task DistinctTokensAreListedOnceAndFilteredBySearchOption()
	{
		var service = Service();
		const string message = "$$LocationName$$ $$locationname$$ $$ConfirmationLink$$ $$Unknown$$ $$OnlineBookingLink7$$";

		var all = await service.GetDistinctTokensInString(message, CommunicationTokenSearchOption.AllTokens, new() { IsForSMS = true });
		var plain = await service.GetDistinctTokensInString(message, CommunicationTokenSearchOption.OnlyNonSpecialCaseTokens, new());
		var special = await service.GetDistinctTokensInString(message, CommunicationTokenSearchOption.OnlySpecialCaseTokens, new());

		// Matching ignores case and keeps the first spelling, and it drops Unknown. It still
		// recognises the suffixed link as OnlineBooking.
		Assert.Equal(new[] { "LocationName", "ConfirmationLink", "OnlineBookingLink7" }, all.Select(t => t.Name));
		Assert.Equal(CommunicationTokenType.OnlineBooking, all[2].CommunicationTokenType);
		// A JSON round trip must keep both the token enum and its type.
		var read = JsonConvert.DeserializeObject<List<CommunicationToken>>(JsonConvert.SerializeObject(all));
		Assert.Equal((CommunicationTokenEnum.OnlineBookingLink, CommunicationTokenType.OnlineBooking), (read[2].CommunicationTokenEnum, read[2].CommunicationTokenType));
		// Non-special search keeps only the location token; special search keeps both link tokens.
		Assert.Equal(new[] { "LocationName" }, plain.Select(t => t.Name));
		Assert.Equal(new[] { "ConfirmationLink", "OnlineBookingLink7" }, special.Select(t => t.Name));
		// Location has five tokens, while OnlineBooking returns null rather than an empty list.
		Assert.Equal(5, service.Tokens(CommunicationTokenType.Location).Count);
		Assert.Null(service.Tokens(CommunicationTokenType.OnlineBooking));
	}
}
