/*
 * Checks that the error logger writes to the ILogger passed in through TestHost.Logger, turning
 * each LogSeverity into the matching LogLevel and writing the message and the exception as
 * separate entries. CapturingLogger collects the entries so their order, level and text can be
 * asserted.
 */
using GodsEye.Classes;
using Microsoft.Extensions.Logging;
using Xunit;

namespace GodsEye.Tests;

/// <summary>Job 17: error logging to the injected ILogger.</summary>
public class ErrorLoggerTests
{
	[Theory]
	[InlineData(LogSeverity.Debug, LogLevel.Debug)]
	[InlineData(LogSeverity.Warning, LogLevel.Warning)]
	[InlineData(LogSeverity.Critical, LogLevel.Critical)]
	public void EachSeverityWritesMessageThenException(LogSeverity severity, LogLevel level)
	{
		var sink = new CapturingLogger();
		TestHost.Logger(sink).Log(new InvalidOperationException("boom"), "while saving", severity);

		// One call gives two entries, the timestamped message first and the exception text second,
		// both at the same level.
		Assert.Equal(2, sink.Entries.Count);
		Assert.All(sink.Entries, e => Assert.Equal(level, e.Level));
		Assert.Matches(@"^\d\d/\d\d/\d{4} \d\d:\d\d:\d\d: while saving$", sink.Entries[0].Text);
		Assert.Contains("InvalidOperationException: boom", sink.Entries[1].Text);
	}

	[Fact]
	public void DefaultsAreWarningAndEmptyPartsAreSkipped()
	{
		var sink = new CapturingLogger();
		var logger = TestHost.Logger(sink);
		// With no severity given the level is Warning. A null exception or a missing message drops
		// that entry, and None writes nothing, so these three calls leave exactly two entries.
		logger.Log(new Exception("only the exception"));
		logger.Log(null, "only the message", LogSeverity.Critical);
		logger.Log(new Exception("not written"), "not written", LogSeverity.None);

		Assert.Collection(sink.Entries,
			e => Assert.Equal(LogLevel.Warning, e.Level),
			e => Assert.Equal((LogLevel.Critical, true), (e.Level, e.Text.EndsWith("only the message"))));
	}
}
