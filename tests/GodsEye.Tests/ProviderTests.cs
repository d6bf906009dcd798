/*
 * Drives EmailService, SMSService, S3Service and TinyURLService against the Mailgun, Twilio, S3
 * and Firebase Dynamic Links endpoints that StandIn records, then reads back what was sent through
 * StandIn.Get or StandIn.RedirectOf. Email sending and validation need their Mailgun clients
 * initialized first. Most SMS calls take the account SID and token per call, but status reads need
 * InitializeTwilioClient. Failures show up as result statuses, error codes, false, null or empty
 * strings, often with a logged entry.
 */
using System.Net;
using Amazon.S3;
using GodsEye.Classes.Communication;
using GodsEye.Classes.Communication.FirebaseIntegrations;
using GodsEye.Classes.Enumerations;
using GodsEye.Classes.ValidationClasses;
using GodsEye.Services.AWS;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Xunit;
using static GodsEye.Classes.Communication.EmailService;

namespace GodsEye.Tests;

/// <summary>Jobs 1 to 5, 11 and 14 (Firebase), through the stand-ins for Mailgun, Twilio, S3 and Firebase Dynamic Links.</summary>
public class ProviderTests
{
	private const string MailgunKey = "mailgun-test-key", MailgunDomain = "mg.clinic.example";
	private const string TwilioSid = "AC0123456789abcdef0123456789abcdef", TwilioToken = "twilio-test-token", ClinicNumber = "+16135550100";

	/// <summary>
	/// Initializes both the sending client and the validation client. Tests that need one of them
	/// missing build the service by hand instead.
	/// </summary>
	private static EmailService Mailgun(CapturingLogger sink = null, string key = MailgunKey, string domain = MailgunDomain)
	{
		var email = new EmailService(TestHost.Logger(sink));
		email.InitializeMailgunClient(key, domain);
		email.InitializeMailgunValidationClient(key);
		return email;
	}

	/// <summary>
	/// The empty middle entity id is expected to be dropped, so the sent v:entityids reads 301,302.
	/// The inline image name matches the cid reference in the body.
	/// </summary>
	private static EmailDetails Details(string subject) => new()
	{
		EmailFrom = "Main St Dental <reminders@mg.clinic.example>",
		EmailTo = "ann@patients.example",
		Subject = subject,
		BodyHTML = "<p>See you soon</p><img src=\"cid:logo.gif\">",
		ReminderBatchId = Guid.NewGuid(),
		EntityIds = new List<string> { "301", "", "302" },
		EntityType = "Appointment",
		PracticeId = StandIn.PracticeId,
		HtmlImages = { new InlineHtmlImage { ImageBytes = new byte[] { 71, 73, 70, 56 }, ImageName = "logo.gif" } },
	};

	private static string PatientNumber() => "+1613555" + Random.Shared.Next(1000, 9999);

	[Fact]
	public async Task EmailIsSentWithItsBatchVariablesAndInlineImage()
	{
		var email = Mailgun();
		string subject = "Reminder " + Guid.NewGuid();

		SendEmailResult result = email.SendEmail(email.CreateMailgunEmailRequest(Details(subject)));

		Assert.Equal((CommunicationMessageStatus.Sent, email.MailgunBatchId.ToString()), (result.MessageStatus, result.BatchId));
		JToken sent = JArray.Parse(await StandIn.Get("/_standin/mailgun/messages")).Single(m => (string)m["subject"] == subject);
		// The endpoint records the single attachment as disposition, name and byte length, here
		// the 4 image bytes.
		Assert.Equal(("Main St Dental <reminders@mg.clinic.example>", "ann@patients.example", "301,302", "1"), ((string)sent["from"], (string)sent["to"], (string)sent["v:entityids"], (string)sent["v:confirmedstatusid"]));
		Assert.Equal(email.MailgunBatchId.ToString(), (string)sent["o:tag"]);
		Assert.Equal("inline:logo.gif:4", (string)Assert.Single(sent["files"]));
	}

	[Fact]
	public void EmailMistakesAndRefusedSendsAreReported()
	{
		var sink = new CapturingLogger();
		// Without InitializeMailgunClient no request can be built, so null comes back. Sending a
		// null request gives Unknown rather than Failed.
		Assert.Null(new EmailService(TestHost.Logger(sink)).CreateMailgunEmailRequest(Details("x")));
		Assert.Equal(CommunicationMessageStatus.Unknown, Mailgun(sink).SendEmail(null).MessageStatus);

		// An empty subject is refused with HTTP 400. The exception's Code holds the status name
		// and its Message the full status text.
		SendEmailResult noSubject = Mailgun(sink).SendEmail(Mailgun(sink).CreateMailgunEmailRequest(Details("")));
		Assert.Equal((CommunicationMessageStatus.Failed, "BadRequest"), (noSubject.MessageStatus, noSubject.OperationException.Code));
		Assert.Contains("HTTP Status Code: 400 (BadRequest)", noSubject.OperationException.Message);
		var otherDomain = Mailgun(sink, domain: "unknown.example");
		Assert.Equal("NotFound", otherDomain.SendEmail(otherDomain.CreateMailgunEmailRequest(Details("x"))).OperationException.Code);
		var badKey = Mailgun(sink, key: "wrong");
		Assert.Equal("Unauthorized", badKey.SendEmail(badKey.CreateMailgunEmailRequest(Details("x"))).OperationException.Code);
		// The failed calls above must leave four entries with the Mailgun failure text.
		Assert.Equal(4, sink.Entries.Count(e => e.Text.Contains("Failed sending Email message via Mailgun")));
	}

	[Fact]
	public void AddressesAreValidatedByMailgunAndLocally()
	{
		var sink = new CapturingLogger();
		var email = Mailgun(sink);
		// ValidateEmail asks Mailgun's validation endpoint. An undeliverable domain, an empty
		// address or a wrong key each give false.
		Assert.True(email.ValidateEmail("ann@patients.example"));
		Assert.False(email.ValidateEmail("ann@nowhere.invalid"));
		Assert.False(email.ValidateEmail(""));
		Assert.False(Mailgun(key: "wrong").ValidateEmail("ann@patients.example"));
		// A service with only the validation client and no sending domain also returns false and
		// logs at Critical level.
		var noDomain = new EmailService(TestHost.Logger(sink));
		noDomain.InitializeMailgunValidationClient(MailgunKey);
		Assert.False(noDomain.ValidateEmail("ann@patients.example"));
		Assert.Contains(sink.Entries, e => e.Level == LogLevel.Critical);

		// RegExValidator and the EmailDetails checks need no client. An address without a dotted
		// domain fails, a display name before an angle-bracketed from address passes, and bo
		// x@example is rejected as a recipient.
		Assert.True(RegExValidator.IsValidEmail("ann@patients.example"));
		Assert.False(RegExValidator.IsValidEmail("ann@patients"));
		Assert.True(new EmailDetails { EmailFrom = "Clinic <noreply@clinic.example>", EmailTo = "bo@x.example" }.HasValidFromEmail());
		Assert.False(new EmailDetails { EmailFrom = "Clinic <noreply>", EmailTo = "bo x@example" }.HasValidToEmail());
	}

	[Fact]
	public void ProviderStatusIsUpOnlyWithGoodCredentials()
	{
		// Status is true only with a valid key. An uninitialized service reports false rather than
		// throwing.
		Assert.True(Mailgun().TestMailgunStatus());
		Assert.False(Mailgun(key: "wrong").TestMailgunStatus());
		Assert.False(new EmailService(TestHost.Logger()).TestMailgunStatus());

		var sms = new SMSService(TestHost.Logger());
		// Before InitializeTwilioClient the check is false even for the right SID. Afterwards, a
		// SID other than the client's account is false.
		Assert.False(sms.TestTwilioStatus(TwilioSid));
		sms.InitializeTwilioClient(TwilioSid, TwilioToken);
		Assert.True(sms.TestTwilioStatus(TwilioSid));
		Assert.False(sms.TestTwilioStatus("AC00000000000000000000000000000000"));
	}

	[Fact]
	public async Task SmsIsSentAndItsStatusRead()
	{
		var sms = new SMSService(TestHost.Logger());
		// A local number in parentheses is accepted. Twilio answers Queued with a message SID
		// starting with SM, which is returned as BatchId.
		var sent = sms.SendSMS("(613) 555-0188", ClinicNumber, "See you Monday", TwilioSid, TwilioToken, "https://confirm.reminders.example/status");

		Assert.Equal(CommunicationMessageStatus.Queued, sent.MessageStatus);
		Assert.StartsWith("SM", sent.BatchId);
		// Reading status needs the initialized client. Without it, or for an unknown SID, the
		// answer is Unknown.
		Assert.Equal(CommunicationMessageStatus.Unknown, await sms.GetTwilioMessageStatus(sent.BatchId));
		sms.InitializeTwilioClient(TwilioSid, TwilioToken);
		Assert.Equal(CommunicationMessageStatus.Sent, await sms.GetTwilioMessageStatus(sent.BatchId));
		Assert.Equal(CommunicationMessageStatus.Unknown, await sms.GetTwilioMessageStatus("SM00000000000000000000000000000000"));
	}

	[Fact]
	public void SmsMistakesGiveTwilioErrorsAndLocalChecks()
	{
		var sms = new SMSService(TestHost.Logger());
		var shortNumber = sms.SendSMS("555-0188", ClinicNumber, "Hi", TwilioSid, TwilioToken, null);
		// Twilio's rejection comes back through OperationException, with its error code and HTTP
		// status as strings.
		Assert.Equal((CommunicationMessageStatus.Failed, "21211", "400"), (shortNumber.MessageStatus, shortNumber.OperationException.Code, shortNumber.OperationException.Status));
		// A different sender number and a wrong auth token each produce their own Twilio error
		// code. A callback that isn't a URL makes the send fail.
		Assert.Equal("21606", sms.SendSMS("6135550188", "+16135559999", "Hi", TwilioSid, TwilioToken, null).OperationException.Code);
		Assert.Equal("20003", sms.SendSMS("6135550188", ClinicNumber, "Hi", TwilioSid, "wrong", null).OperationException.Code);
		Assert.Equal(CommunicationMessageStatus.Failed, sms.SendSMS("6135550188", ClinicNumber, "Hi", TwilioSid, TwilioToken, "not a url").MessageStatus);

		// ValidateSMS accepts punctuation and an extension but rejects a seven-digit local number.
		// FormatSMS keeps only the digits.
		Assert.True(sms.ValidateSMS("+1 (613) 555-0188 x12"));
		Assert.False(sms.ValidateSMS("555-0188"));
		Assert.Equal("16135550188", sms.FormatSMS("+1 (613) 555-0188"));
	}

	[Fact]
	public void ConversationsAreHeldUpdatedAndDeleted()
	{
		var sms = new SMSService(TestHost.Logger());
		string patient = PatientNumber(), moved = PatientNumber();
		Guid location = Guid.NewGuid(), practice = Guid.NewGuid();

		// Creating a conversation twice for the same location, patient and clinic number returns
		// the same ConversationSid instead of a new one.
		var conversation = sms.CreateSmsConversation(location, practice, "Ann Lee", patient, ClinicNumber, "88", TwilioSid, TwilioToken);
		Assert.Equal(("Ann Lee", patient, "88"), (conversation.ConversationName, conversation.RecipientSmsNumber, conversation.PatientId));
		Assert.Equal(conversation.ConversationSid, sms.CreateSmsConversation(location, practice, "Ann Lee", patient, ClinicNumber, "88", TwilioSid, TwilioToken).ConversationSid);

		var first = sms.SendSMSConversation(patient, ClinicNumber, "Hello Ann", conversation.ConversationSid, TwilioSid, TwilioToken);
		sms.SendSMSConversation(patient, ClinicNumber, "Still on for Monday?", conversation.ConversationSid, TwilioSid, TwilioToken);
		Assert.Equal(("+" + ClinicNumber + "[TelriLin]", CommunicationMessageStatus.Sent), (first.Author, first.Status));
		// Sending into an unknown conversation SID, or creating one from another clinic number,
		// returns null.
		Assert.Null(sms.SendSMSConversation(patient, ClinicNumber, "Lost", "CH00000000000000000000000000000000", TwilioSid, TwilioToken));
		Assert.Null(sms.CreateSmsConversation(location, practice, "Ann Lee", PatientNumber(), "+16135550999", "88", TwilioSid, TwilioToken));
		var messages = sms.GetConversationMessages(conversation.ConversationSid, TwilioSid, TwilioToken);
		// Messages come back newest first, each authored as [TelriLin].
		Assert.Equal(new[] { "Still on for Monday?", "Hello Ann" }, messages.Select(m => m.MessageBody));
		Assert.All(messages, m => Assert.Equal("[TelriLin]", m.Author));

		Assert.True(sms.UpdateConversation(conversation.ConversationSid, "Ann L.", TwilioSid, TwilioToken));
		Assert.True(sms.UpdateConversationRecipientNumber(moved, ClinicNumber, conversation.ConversationSid, TwilioSid, TwilioToken));
		// After the recipient number moves, creating with the new number and a Conversation whose
		// PatientId matches returns the original conversation. It keeps its updated name, not
		// Other.
		var again = sms.CreateSmsConversation(location, practice, "Other", moved, ClinicNumber, "88", TwilioSid, TwilioToken, new GodsEye.Models.Conversation { PatientId = "88" });
		Assert.Equal((conversation.ConversationSid, "Ann L."), (again.ConversationSid, again.ConversationName));

		// A second delete is false because the conversation is gone, and its message list is then
		// empty. Purging returns true once and false on the next call.
		Assert.True(sms.DeleteConversation(conversation.ConversationSid, TwilioSid, TwilioToken));
		Assert.False(sms.DeleteConversation(conversation.ConversationSid, TwilioSid, TwilioToken));
		Assert.Empty(sms.GetConversationMessages(conversation.ConversationSid, TwilioSid, TwilioToken));
		Assert.True(sms.PurgeTwilioConversations(TwilioSid, TwilioToken));
		Assert.False(sms.PurgeTwilioConversations(TwilioSid, TwilioToken));
	}

	[Fact]
	public async Task PreSignedLinksStoreAndFetchAndDeleteRemoves()
	{
		// Credentials are passed as config key names, not values. Other:Key names an access key
		// the S3 endpoint doesn't accept, so its signed GET is Forbidden.
		var s3 = new S3Service(TestHost.Config(new() { ["S3:Key"] = "AKIASTANDINTESTKEY01", ["S3:Secret"] = "secret", ["Other:Key"] = "AKIAUNKNOWN" }));
		string key = "forms/" + Guid.NewGuid() + ".pdf";
		using var http = new HttpClient();

		// With no verb given, the pre-signed URL works for the PUT upload below.
		string put = s3.GetPreSignedUrl("clinic-files", key, "S3:Key", "S3:Secret");
		Assert.Equal(HttpStatusCode.OK, (await http.PutAsync(put, new ByteArrayContent(new byte[] { 1, 2, 3 }))).StatusCode);
		string get = s3.GetPreSignedUrl("clinic-files", key, "S3:Key", "S3:Secret", HttpVerb.GET);
		Assert.Equal(new byte[] { 1, 2, 3 }, await http.GetByteArrayAsync(get));
		Assert.Equal(HttpStatusCode.Forbidden, (await http.GetAsync(s3.GetPreSignedUrl("clinic-files", key, "Other:Key", "S3:Secret", HttpVerb.GET))).StatusCode);

		Assert.True(await s3.DeleteFromS3Bucket("clinic-files", key, "S3:Key", "S3:Secret"));
		// After deletion the earlier GET URL finds nothing, so 404. Deleting from a missing bucket
		// gives false.
		Assert.Equal(HttpStatusCode.NotFound, (await http.GetAsync(get)).StatusCode);
		Assert.False(await s3.DeleteFromS3Bucket("no-such-bucket", key, "S3:Key", "S3:Secret"));
	}

	[Fact]
	public async Task FirebaseLinksPointAtTheGivenUrl()
	{
		var sink = new CapturingLogger();
		// True as the fourth argument gives a preview link ending ?d=1. False gives a plain link
		// that redirects to the long URL with its query string kept.
		string shortLink = TinyURLService.CreateTinyURL("firebase-key", TinyURLService.TinyURL_Domain_TelriLin, "https://clinic.example/book?id=1&slot=2", false, TestHost.Logger(sink));
		string preview = TinyURLService.CreateTinyURL("firebase-key", TinyURLService.TinyURL_Domain_TelriLin, "https://clinic.example/book?id=2", true, TestHost.Logger(sink));

		Assert.StartsWith("https://" + TinyURLService.TinyURL_Domain_TelriLin + "/", shortLink);
		Assert.Equal("https://clinic.example/book?id=1&slot=2", await StandIn.RedirectOf(shortLink));
		Assert.EndsWith("?d=1", preview);
		Assert.Empty(sink.Entries);
		// An empty key returns an empty string and logs No API Key supplied.
		Assert.Equal(string.Empty, TinyURLService.CreateTinyURL("", TinyURLService.TinyURL_Domain_TelriLin, "https://clinic.example/", false, TestHost.Logger(sink)));
		Assert.Contains(sink.Entries, e => e.Text.Contains("No API Key supplied"));
	}

	[Fact]
	public void FirebaseLinksSurviveThrottling()
	{
		var sink = new CapturingLogger();
		string key = "firebase-" + Guid.NewGuid();
		// Eight calls at once under a fresh key trip the rate limit. Every call must still return
		// a link on the TelriLin domain, and a TooManyRequests entry must be logged.
		string[] links = StandIn.EightLinksAtOnce(i =>
			TinyURLService.CreateTinyURL(key, TinyURLService.TinyURL_Domain_TelriLin, "https://clinic.example/page/" + i, false, TestHost.Logger(sink)));

		Assert.All(links, l => Assert.StartsWith("https://" + TinyURLService.TinyURL_Domain_TelriLin + "/", l));
		Assert.Contains(sink.Entries, e => e.Text.Contains("TooManyRequests"));
	}
}
