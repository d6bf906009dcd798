/*
 * Runs the query service client, the on-prem location lookup, the short.io shortener, the code log
 * post and the link token builder against endpoints named in StandIn.Settings. Results are read
 * back through StandIn.Get and StandIn.RedirectOf. TestHost builds the config, environment and
 * logger from the same settings, so every service reads the same URLs and keys. Failures are
 * expected as empty lists or null or empty strings, not exceptions.
 */
using GodsEye.Classes;
using GodsEye.Classes.API_Communication.Spiderman;
using GodsEye.Classes.API_Communication.UrlServices;
using GodsEye.Classes.Communication;
using GodsEye.Classes.Communication.Spiderman;
using GodsEye.Classes.Enumerations;
using GodsEye.Models;
using GodsEye.Services.ApiCommunication;
using GodsEye.Services.OnPremServices;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GodsEye.Tests;

/// <summary>Jobs 12, 14, 17 and the link tokens of 6, through the stand-in for the query service, the central service and short.io.</summary>
public class OutsideServiceTests
{
	/// <summary>
	/// Both services share one config and logger. OnPremLocationService reaches the query service
	/// only through this SpidermanService, so a wrong key breaks location lookups too.
	/// </summary>
	private static (SpidermanService Spiderman, OnPremLocationService Locations) QueryServices(string key = "query-service-test-key")
	{
		var config = TestHost.Config(StandIn.Settings(key));
		var env = TestHost.Env();
		var logger = TestHost.Logger(config: config, env: env);
		var spiderman = new SpidermanService(config, env, logger);
		return (spiderman, new OnPremLocationService(logger, spiderman));
	}

	[Fact]
	public async Task PracticeLocationsComeFromTheQueryService()
	{
		var locations = await QueryServices().Locations.GetOnPremLocations(new LocationFilter { PracticeId = StandIn.PracticeId }, false);

		Assert.Equal(new[] { "Main St Dental", "Lakeside Dental" }, locations.Select(l => l.LocationName));
		Assert.Equal(("2", "Kanata"), (locations[1].LocationId, locations[1].City));
	}

	[Fact]
	public async Task LocationsAreEmptyForABadPracticeIdAWrongKeyOrAnOnlineOnlyUser()
	{
		var services = QueryServices();
		// Each of these routes must give an empty list: a practice id that isn't a GUID, an
		// unknown practice GUID, the online-only flag set to true, and a service built with the
		// wrong key.
		Assert.Empty(await services.Locations.GetOnPremLocations(new LocationFilter { PracticeId = "not-a-guid" }, false));
		Assert.Empty(await services.Locations.GetOnPremLocations(new LocationFilter { PracticeId = Guid.NewGuid().ToString() }, false));
		Assert.Empty(await services.Locations.GetOnPremLocations(new LocationFilter { PracticeId = StandIn.PracticeId }, true));
		Assert.Empty(await QueryServices("wrong-key").Locations.GetOnPremLocations(new LocationFilter { PracticeId = StandIn.PracticeId }, false));
	}

	[Fact]
	public async Task QueriedAppointmentsAndRecallsBecomeEntities()
	{
		var spiderman = QueryServices().Spiderman;
		string appts = await spiderman.SendRequestSpiderman(new SpidermanQueryRequest { ClientId = Guid.Parse(StandIn.PracticeId), QueryID = QueryRequestQueryMethod.GetAppts });
		// The recall query goes through the Production pipeline variant. Both raw answers are then
		// turned into entities by QueryResultToModelConverter.
		string recalls = await spiderman.SendRequestSpidermanTorettoSpecial(new SpidermanQueryRequest { ClientId = Guid.Parse(StandIn.PracticeId), QueryID = QueryRequestQueryMethod.GetRecalls }, SpidermanPipeline.Production);

		var appointment = Assert.Single(QueryResultToModelConverter.GetAppointmentEntity(appts, null));
		Assert.Equal(("301", "Cleaning"), (appointment.EntityId, appointment.TreatmentFormatted(Language.English, SendMethod.SMS)));
		Assert.Equal("Hygiene", Assert.Single(QueryResultToModelConverter.GetRecallEntity(recalls, null)).RecallType);
	}

	[Fact]
	public async Task QueryAnswersThatAreNotAJsonStringGiveNull()
	{
		var settings = StandIn.Settings();
		// Both query URIs point at the code log endpoint, so whichever one TestHost.Env selects
		// answers with something that isn't a JSON string.
		settings["Spiderman:URI_Dev"] = settings["Spiderman:URI_PROD"] = StandIn.Url + "/_standin/codelog";
		var config = TestHost.Config(settings);
		var spiderman = new SpidermanService(config, TestHost.Env(), TestHost.Logger(config: config));
		var request = new SpidermanQueryRequest { ClientId = Guid.Parse(StandIn.PracticeId), QueryID = QueryRequestQueryMethod.GetAppts };

		Assert.Null(await spiderman.SendRequestSpiderman(request));
		Assert.Null(await spiderman.SendRequestSpidermanTorettoSpecial(request, SpidermanPipeline.Production));
	}

	[Fact]
	public async Task ShortLinksMapToTheGivenUrlAndSurviveThrottling()
	{
		var sink = new CapturingLogger();
		string key = "short-io-" + Guid.NewGuid();
		// Eight shortening calls fire together to trip the rate limit, and a fresh key keeps the
		// count apart from other tests. Every link must still come back, and a Too Many Requests
		// entry must be logged.
		string[] links = StandIn.EightLinksAtOnce(i =>
			ShortUrlService.GenerateShortUrl(key, "links.reminders.example", "https://clinic.example/page/" + i, null, TestHost.Logger(sink)));

		Assert.All(links, l => Assert.StartsWith("https://links.reminders.example/", l));
		Assert.Equal("https://clinic.example/page/7", await StandIn.RedirectOf(links[7]));
		Assert.Contains(sink.Entries, e => e.Text.Contains("Too Many Requests"));
		// When the fourth argument is given, the short link redirects there rather than to the
		// long URL.
		Assert.Equal("https://clinic.example/mobile", await StandIn.RedirectOf(ShortUrlService.GenerateShortUrl(key + "b", "links.reminders.example", "https://clinic.example/mobile?x", "https://clinic.example/mobile", null)));
		// An empty API key returns an empty string rather than throwing.
		Assert.Equal(string.Empty, ShortUrlService.GenerateShortUrl("", "links.reminders.example", "https://clinic.example/", null, TestHost.Logger()));
	}

	[Theory]
	[InlineData("Production", true)]
	[InlineData("Staging", true)]
	[InlineData("Development", false)]
	public async Task CriticalEntriesReachTheCodeLogOnlyInProductionOrStaging(string environment, bool posted)
	{
		string message = "code log check " + Guid.NewGuid();
		Guid practice = Guid.NewGuid();
		var logger = TestHost.Logger(config: TestHost.Config(StandIn.Settings()), env: TestHost.Env(environment));

		logger.Log(new InvalidOperationException("boom"), message, LogSeverity.Critical, practice);
		logger.Log(null, message + " warning", LogSeverity.Warning, practice);

		JToken entry = null;
		// The code log entry may land after Log returns, so the endpoint is polled every 100 ms.
		// It is polled up to 50 times when a post is expected and 10 times when proving that none
		// arrives.
		for (int i = 0; i < (posted ? 50 : 10) && entry == null; i++)
		{
			await Task.Delay(100);
			entry = JArray.Parse(await StandIn.Get("/_standin/codelog")).FirstOrDefault(e => ((string)e["Message"])?.StartsWith(message) == true);
		}
		Assert.Equal(posted, entry != null);
		if (posted)
		{
			// IsProd is true only in Production, though Staging posts too. The entry carries the
			// Critical severity, the practice id and a notify flag.
			Assert.Equal((message, (int)LogSeverity.Critical, environment == "Production", practice.ToString(), true), ((string)entry["Message"], (int)entry["Severity"], (bool)entry["IsProd"], (string)entry["PracticeId"], (bool)entry["ShouldNotify"]));
			Assert.Contains("InvalidOperationException: boom", (string)entry["RawError"]);
		}
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public async Task LinkTokensAreSignedShortenedAndFilledFromTheCentralService(bool sms)
	{
		var config = TestHost.Config(StandIn.Settings());
		var service = new CommunicationTokenService(TestHost.Logger(config: config), config, TestHost.Env());
		Guid formToken = Guid.NewGuid(), recipientForm = Guid.NewGuid(), batch = Guid.NewGuid();
		var special = new CommunicationTokenService.SpecialTokenData
		{
			IsForSMS = sms,
			ReminderBatchId = batch,
			EntityId = "42",
			RecipientId = "7",
			SecureFormTokens = { new CommunicationToken(formToken, "IntakeForm", "Intake form", null, CommunicationTokenTypeSpecialCase.SecureForm, CommunicationTokenEnum.SecureForm) },
			RecipientSecureForms = { [formToken] = recipientForm },
		};
		string booking = sms ? "OnlineBookingLink7" : "btn_OnlineBookingLink7";
		var blast = new CommunicationEntity { RecipientId = "88" };

		string text = await service.Toke("Confirm: $$ConfirmationLink$$ Form: $$IntakeForm$$ Book: $$" + booking + "$$", blast, special, practiceId: Guid.Parse(StandIn.PracticeId), blastFilterType: BlastFilterType.WaitingList);

		// Splitting on spaces works because each replaced token is one word. The email form anchor
		// is the exception: it spans parts 3 and 4.
		string[] parts = text.Split(' ');
		// The confirmation link signs the batch id, entity id and recipient id joined by --. It
		// then appends _ and the HMAC of that string under the confirmation key.
		string signed = batch + "--42--7";
		string hash = Encryption.HMACSerialization(signed, "confirmation-test-key");
		string webhook = "https://confirm.reminders.example/" + (sms ? "smswebhook?webHookParams=desktopLink--" : "emailwebhook?webHookParams=") + signed + "_" + hash;
		Assert.Equal(webhook, await StandIn.RedirectOf(parts[1]));
		string form = "https://forms.reminders.example/form/" + recipientForm;
		if (sms) { Assert.Equal(form, await StandIn.RedirectOf(parts[3])); }
		else { Assert.Equal("<a href=\"" + form + "\">IntakeForm</a>", parts[3] + " " + parts[4]); }
		// The booking link takes patientId from the blast entity's RecipientId 88, not the special
		// data's 7. WaitingList appears as blastFilterType=1.
		Assert.Equal("https://book.reminders.example/?product=&appointmentOptionId=0b8d7c6e-5f4a-4b3c-9d2e-1f0a9b8c7d61&patientId=88&blastFilterType=1", parts[^1]);
		// In email mode, the plain OnlineBookingLink name with no practice id or filter type
		// passed yields only the bare product query.
		if (!sms) { Assert.Equal("https://book.reminders.example/?product=", await service.Toke("$$OnlineBookingLink7$$", blast, special)); }
	}
}
