using GodsEye.Classes;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.Internal;
using Microsoft.Extensions.Logging;

namespace GodsEye.Tests;

/// <summary>Keeps what the library writes to its ILogger, so a test can read it back.</summary>
public class CapturingLogger : ILogger<ErrorLogger>
{
	public List<(LogLevel Level, string Text)> Entries { get; } = new();

	public IDisposable BeginScope<TState>(TState state) where TState : notnull => null;
	public bool IsEnabled(LogLevel logLevel) => true;
	public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
	{
		lock (Entries) { Entries.Add((logLevel, formatter(state, exception))); }
	}
}

/// <summary>Builds the configuration, host environment and ErrorLogger a calling API would inject.</summary>
public static class TestHost
{
	public static IConfiguration Config(Dictionary<string, string> values = null) =>
		new ConfigurationBuilder().AddInMemoryCollection(values ?? new()).Build();

	public static IHostEnvironment Env(string name = "Development") =>
		new HostingEnvironment { EnvironmentName = name, ApplicationName = "GodsEye.Tests", ContentRootPath = AppContext.BaseDirectory };

	public static ErrorLogger Logger(CapturingLogger sink = null, IConfiguration config = null, IHostEnvironment env = null) =>
		new ErrorLogger(sink ?? new CapturingLogger(), config ?? Config(), env ?? Env());
}

/// <summary>The outside-server stand-in that test.sh starts, and configuration pointing the library at it.</summary>
public static class StandIn
{
	public const string PracticeId = "6f1c2a9e-4b3d-4e8a-9c1f-2d7e5b8a0c11";

	public static string Url => Environment.GetEnvironmentVariable("STANDIN_URL")
		?? throw new InvalidOperationException("STANDIN_URL is not set: run the tests with test.sh, which starts the stand-in.");

	public static Dictionary<string, string> Settings(string spidermanKey = "query-service-test-key") => new()
	{
		["Spiderman:URI_Dev"] = Url + "/spiderman",
		["Spiderman:URI_PROD"] = Url + "/spiderman",
		["Spiderman:API_KEY"] = spidermanKey,
		["Toretto:URI_CodeLog"] = Url + "/toretto/codelog",
		["Toretto:URI_OnlineBookingAppointment"] = Url + "/toretto/onlinebookingappointment",
		["Toretto:API_KEY"] = "central-service-test-key",
		["API_KEY"] = "confirmation-test-key",
		["ConfirmationWebhook:URI_Dev"] = "https://confirm.reminders.example/",
		["SecureForms:URI_Dev"] = "https://forms.reminders.example/form/",
		["OnlineBooking:URI_DEV"] = "https://book.reminders.example/?product=",
	};

	/// <summary>Follows nothing: returns where a link redirects, through the stand-in's proxy.</summary>
	public static async Task<string> RedirectOf(string link)
	{
		using var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
		using HttpResponseMessage response = await client.GetAsync(link);
		return response.Headers.Location?.OriginalString;
	}

	/// <summary>Makes eight links at once, over the stand-in's five a second for one key, so some are throttled and retried.</summary>
	public static string[] EightLinksAtOnce(Func<int, string> makeLink)
	{
		var links = new string[8];
		var threads = Enumerable.Range(0, links.Length).Select(i => new Thread(() => links[i] = makeLink(i))).ToList();
		threads.ForEach(t => t.Start());
		threads.ForEach(t => t.Join());
		return links;
	}

	public static async Task<string> Get(string path)
	{
		using var client = new HttpClient();
		return await client.GetStringAsync(Url + path);
	}
}
