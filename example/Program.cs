// A calling API's wiring of the library, in one console run:
//   dotnet run --project example -- --practice <practice id> --to <patient email> [--name <first name>]
// It reads the practice's locations from the query service, fills a reminder for the practice's next
// appointment with Toke, and sends it by email, printing each result. example/appsettings.json points
// the configured addresses at the stand-in started by example/run.sh.
using GodsEye.Classes;
using GodsEye.Classes.API_Communication.Spiderman;
using GodsEye.Classes.Communication;
using GodsEye.Classes.Communication.Spiderman;
using GodsEye.Classes.Enumerations;
using GodsEye.Models;
using GodsEye.Services.ApiCommunication;
using GodsEye.Services.AWS;
using GodsEye.Services.OnPremServices;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

// Builds one dependency-injection host, resolves the services from it and chains their results.
// The location list both ends the run for a practice with none and supplies the location picked
// for the appointment. The appointment then fills the reminder text, and that text becomes the
// email body. The exit code tells where the run stopped: 1 for missing arguments, 2 for no
// locations, 3 when the email is not reported as Sent, and 0 when it is.
var builder = Host.CreateApplicationBuilder(args);
builder.Services.AddSingleton<ErrorLogger>();
builder.Services.AddSingleton<SpidermanService>();
builder.Services.AddSingleton<OnPremLocationService>();
builder.Services.AddTransient<CommunicationTokenService>();
builder.Services.AddTransient<EmailService>();
builder.Services.AddTransient<SMSService>();
builder.Services.AddSingleton<S3Service>();
builder.Services.AddSingleton<AWSCognito>();
using IHost host = builder.Build();
// Host.CreateApplicationBuilder(args) adds the command-line arguments to configuration, so
// --practice, --to and --name are read here as the keys practice, to and name.
IConfiguration config = host.Services.GetRequiredService<IConfiguration>();

string practiceId = config["practice"], to = config["to"];
if (string.IsNullOrEmpty(practiceId) || string.IsNullOrEmpty(to))
{
	Console.WriteLine("usage: --practice <practice id> --to <patient email> [--name <first name>]");
	return 1;
}

var locations = await host.Services.GetRequiredService<OnPremLocationService>().GetOnPremLocations(new LocationFilter { PracticeId = practiceId }, false);
Console.WriteLine($"Locations of practice {practiceId}: {locations.Count}");
foreach (var location in locations)
{
	Console.WriteLine($"  {location.LocationId}: {location.LocationName}, {location.LocationAddress}, {location.City} ({location.LocationPhone})");
}
if (locations.Count == 0)
{
	return 2;
}

// Guid.Parse throws FormatException for a practice id that is not a GUID, so a malformed id fails
// here, after the location query has already run.
var query = new SpidermanQueryRequest { ClientId = Guid.Parse(practiceId), QueryID = QueryRequestQueryMethod.GetAppts };
string rows = await host.Services.GetRequiredService<SpidermanService>().SendRequestSpiderman(query);
// When the converter gives null or no rows, a blank appointment dated tomorrow is used, so the run
// still reaches the email without a booked appointment.
Appointment appointment = QueryResultToModelConverter.GetAppointmentEntity(rows, host.Services.GetRequiredService<ErrorLogger>())?.FirstOrDefault()
	?? new Appointment { AppointmentDate = DateTime.Today.AddDays(1) };
// An appointment whose LocationId matches no listed location, the blank fallback included, takes
// the first one; the count check above keeps locations[0] in range.
var place = locations.FirstOrDefault(l => l.LocationId == appointment.LocationId) ?? locations[0];
appointment.LocationName = place.LocationName;
appointment.LocationPhone = place.LocationPhone;
// --name overrides the first name from the appointment; without it the appointment's own value
// stays.
appointment.RecipientFirstName = config["name"] ?? appointment.RecipientFirstName;
appointment.RecipientEmail = to;

// The same ReminderBatchId goes to the token service here and into the email details below, so
// both refer to one batch.
var special = new CommunicationTokenService.SpecialTokenData { ReminderBatchId = Guid.NewGuid(), EntityId = appointment.EntityId, RecipientId = appointment.RecipientId };
string reminder = await host.Services.GetRequiredService<CommunicationTokenService>().Toke(
	"Hi $$RecipientFirstName$$, $$LocationName$$ expects you on $$AppointmentDate$$ at $$AppointmentStartTime$$. Questions? $$LocationPhone$$. Confirm here: $$ConfirmationLink$$",
	appointment, special, practiceId: Guid.Parse(practiceId));
Console.WriteLine("Reminder: " + reminder);

var email = host.Services.GetRequiredService<EmailService>();
// The Mailgun:Domain value also builds the sender address below, so the From address lies on the
// domain the client is initialized with.
email.InitializeMailgunClient(config["Mailgun:ApiKey"], config["Mailgun:Domain"]);
var details = new EmailService.EmailDetails
{
	EmailFrom = $"{place.LocationName} <reminders@{config["Mailgun:Domain"]}>",
	EmailTo = to,
	Subject = "Your appointment at " + place.LocationName,
	BodyHTML = "<p>" + reminder + "</p>",
	ReminderBatchId = special.ReminderBatchId,
	EntityIds = new List<string> { appointment.EntityId },
	EntityType = CommunicationEntityType.Appointment.ToString(),
	PracticeId = practiceId,
	LocationId = place.LocationId,
	LocationName = place.LocationName,
};
var result = email.SendEmail(email.CreateMailgunEmailRequest(details));
Console.WriteLine($"Email to {to}: {result.MessageStatus} (batch {result.BatchId}){(result.OperationException != null ? " " + result.OperationException.Message : "")}");
return result.MessageStatus == CommunicationMessageStatus.Sent ? 0 : 3;
