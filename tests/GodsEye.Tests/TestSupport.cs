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
