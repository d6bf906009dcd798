/*
 * Writes an exception and/or a custom message to the injected ILogger at the level given by
 * LogSeverity, and echoes any exception to the console. Log is the public entry point and hands
 * straight to LogIssue. For Critical issues in the Production or Staging environment, LogIssue
 * also posts a signed code-log request through HttpService. That request's source comes from the
 * entry assembly's name, and its endpoint and signing key are read from the Toretto configuration
 * section when the post is built.
 */
using System;
using System.Net.Http;
using System.Reflection;
using GodsEye.Classes.Communication;
using GodsEye.Classes.Communication.Toretto;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GodsEye.Classes
{
    public class ErrorLogger
    {
        private readonly ILogger _logger;
        private readonly IConfiguration _config;
        private IHostEnvironment _env;

        public ErrorLogger(ILogger<ErrorLogger> logger, IConfiguration config, IHostEnvironment env)
        {
            _config = config;
            _logger = logger;
            _env = env;
        }

        /// <summary>
        /// Thin public wrapper: all behaviour lives in LogIssue, and the returned bool is whatever
        /// LogIssue returns.
        /// </summary>
        public bool Log(Exception ex, string customErrorMsg = null, LogSeverity severity = LogSeverity.Warning, Guid? practiceId = null, Guid? onlineBookingProductKey = null)
        {
            return LogIssue(ex, customErrorMsg, severity, practiceId, onlineBookingProductKey);
        }

        private bool LogIssue(Exception ex, string customErrorMsg, LogSeverity severity, Guid? practiceId = null, Guid? onlineBookingProductKey = null)
        {
            // result is never reassigned below, so LogIssue returns false on every path, including
            // success.
            bool result = false;
            // UTC in day/month/year 24-hour form followed by ": ", prefixed to each ILogger line;
            // the custom message and the exception are logged as two separate entries.
            string TimeStamp = DateTime.UtcNow.ToString("dd/MM/yyyy HH:mm:ss") + ": ";

            try
            {
                // Severity values other than Debug, Warning and Critical reach default and log
                // nothing to ILogger, though an exception is still written to the console below.
                switch (severity)
                {
                    case LogSeverity.Debug:
                        if (!string.IsNullOrEmpty(customErrorMsg))
                        {
                            _logger.LogDebug(TimeStamp + customErrorMsg);
                        }
                        if (ex != null)
                        {
                            _logger.LogDebug(TimeStamp + ex.ToString());
                        }
                        break;
                    case LogSeverity.Warning:
                        if (!string.IsNullOrEmpty(customErrorMsg))
                        {
                            _logger.LogWarning(TimeStamp + customErrorMsg);
                        }
                        if (ex != null)
                        {
                            _logger.LogWarning(TimeStamp + ex.ToString());
                        }
                        break;
                    case LogSeverity.Critical:
                        if (!string.IsNullOrEmpty(customErrorMsg))
                        {
                            _logger.LogCritical(TimeStamp + customErrorMsg);
                        }
                        if (ex != null)
                        {
                            _logger.LogCritical(TimeStamp + ex.ToString());
                        }
                        // Only Critical issues in Production or Staging leave the process.
                        // PostCodeLog is async void, so this call returns before the HTTP request
                        // completes, and its failures never reach the catch here.
                        if (_env.IsProduction() || _env.IsEnvironment("Staging"))
                        {
                            PostCodeLog(ex, customErrorMsg, GetCodeLogSource(), severity, practiceId, onlineBookingProductKey);
                        }
                        break;
                    default:
                        break;
                }
                if (ex != null)
                {
                    Console.WriteLine(ex);
                }
            }
            catch (Exception e)
            {
                // Any failure while logging is written to the console and swallowed, so logging
                // never throws back into the caller.
                Console.WriteLine(e);
            }

            return result;
        }

        private async void PostCodeLog(Exception ex, string customErrMsg, LogSource source, LogSeverity severity, Guid? practiceId, Guid? onlineBookingProductKey = null)
        {
            try
            {
                // Local time, unlike the UTC timestamp used for the ILogger lines.
                DateTime dateCreated = DateTime.Now;
                string message = string.Empty;
                string rawError = string.Empty;
                bool shouldNotify = false;
                bool isProd = false;
                string apiKey = _config.GetValue<string>("Toretto:API_KEY");
                string codeLogUrl = _config.GetValue<string>("Toretto:URI_CodeLog");
                if (ex != null)
                {
                    rawError = ex.ToString();
                    message = ex.Message;
                }

                // A non-empty custom message takes precedence over ex.Message.
                if (!string.IsNullOrEmpty(customErrMsg))
                {
                    message = customErrMsg;
                }

                // ShouldNotify is true only for Critical, the only severity LogIssue sends here.
                // IsProd stays false for Staging posts.
                shouldNotify = severity == LogSeverity.Critical;
                isProd = _env.IsProduction();

                TorettoCodeLogPostRequest torettoCodeLogPostObject = new TorettoCodeLogPostRequest()
                {
                    Severity = severity,
                    Source = source,
                    Message = message,
                    RawError = rawError,
                    ShouldNotify = shouldNotify,
                    IsProd = isProd,
                    PracticeId = practiceId,
                    DateCreated = dateCreated,
                    OnlineBookingProductKey = onlineBookingProductKey
                };

                //We only need to send the exception message if the custom message is empty otherwise we overwrite it from the default above
                if (string.IsNullOrEmpty(customErrMsg))
                {
                    // With an empty custom message this sets Message to ex?.Message. With neither
                    // an exception nor a custom message, the posted Message is therefore null
                    // rather than the empty string set above. Hash is computed only after this,
                    // once every field holds its final value.
                    torettoCodeLogPostObject.Message = ex?.Message;
                }

                // Sign our request
                torettoCodeLogPostObject.Hash = Encryption.HMACSerialization(torettoCodeLogPostObject.Signature.Concatenated(), apiKey);

                // The response is not inspected, and any exception from building or sending the
                // request is caught below and written to the console.
                await HttpService.SendHttpRequest(HttpService.CreateHttpRequest(torettoCodeLogPostObject, codeLogUrl, HttpMethod.Post), null, _env, practiceId);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        LogSource GetCodeLogSource()
        {
            LogSource logSource = LogSource.None;
            try
            {
                // GetEntryAssembly may return null, and the ?. then yields null, leaving the
                // source as None.
                String assemblyName = Assembly.GetEntryAssembly()?.FullName;
                if (!string.IsNullOrEmpty(assemblyName))
                {
                    if (assemblyName.Contains("TelriLinApi"))
                    {
                        logSource = LogSource.TelriLinApi;
                    }
                    // This is checked after TelriLinApi, so a name containing both substrings
                    // resolves to Spiderman, and a name containing neither stays None.
                    if (assemblyName.Contains("Spiderman"))
                    {
                        logSource = LogSource.Spiderman;
                    }
                }
            }
            catch (Exception ec)
            {
                Console.WriteLine(ec);
            }

            return logSource;
        }
    }
}
