using System;
using Newtonsoft.Json.Linq;
using RestSharp;
using System.Threading;
using System.Net;
using System.Net.Http;
using System.Buffers;

namespace GodsEye.Classes.API_Communication.UrlServices
{
    /// <summary>
    /// Service for communicating with Short URL software.
    /// </summary>
    public static class ShortUrlService
    {
        /// <summary>
        /// Generates a Short URL
        /// </summary>
        /// <param name="apiKey">Secret API key for communicating with short.io</param>
        /// <param name="url">URL that the user will be directed to</param>
        /// <param name="baseUrlForSMS">An alternative base URL to be shortened for SMS messages. Please leave as null when calling from world tasks if the SMS does not rely on identifiers.</param>
        /// <returns>Shortened URL that will take the user to the url provided if it is valid.</returns>
        public static string GenerateShortUrl(string apiKey, string domain, string url, string baseUrlForSMS, ErrorLogger logger, Guid? practiceId = null)
        {
            int attempts = 0;
            // "Retry" is a sentinel that keeps the loop going. Any other value, including an empty
            // string, ends it.
            var shortUrlResult = "Retry";
            while (shortUrlResult.Equals("Retry") && attempts < 10)
            {
                attempts++;
                try
                {
                    string requestJson = null;
                    string urlToShorten = "";
                    using var client = new RestClient("https://api.short.io/links");
                    var request = new RestRequest();
                    if (!string.IsNullOrEmpty(baseUrlForSMS))
                    {
                        urlToShorten = baseUrlForSMS;
                    }
                    else
                    {
                        urlToShorten = url;   
                    }
                    // originalURL is baseUrlForSMS when one is given, but the iPhone and Android
                    // redirects always point at url.
                    requestJson = @"{""domain"":""" + domain + @""",""allowDuplicates"":true,""originalURL"":""" + urlToShorten + @""",""iphoneURL"":""" + url + @""",""androidURL"":""" + url + @""",""cloaking"":false,""redirectType"":302}";

                    request.AddHeader("accept", "application/json");
                    request.AddHeader("Authorization", apiKey);
                    request.AddJsonBody(requestJson);
                    var response = client.Post(request);
                    if (response != null && response.Content != null)
                    {
                        dynamic json = JObject.Parse(response.Content);
                        if (json != null)
                        {
                            // A reply without shortURL leaves the sentinel in place, so the
                            // request is sent again until the attempt limit is reached.
                            if (json.shortURL != null)
                            {
                                shortUrlResult = (string)json.shortURL;
                            }
                        }
                    }
                }
                catch (HttpRequestException ex)
                {
                    // Only a 429 answer is retried, with a 3 second pause each time. Ten throttled
                    // attempts block the thread for about 30 seconds.
                    if (ex.StatusCode == System.Net.HttpStatusCode.TooManyRequests)
                    {
                        shortUrlResult = "Retry";
                        logger.Log(ex, $"Failed to create Short URL via short.io. Too Many Requests.", LogSeverity.Warning, practiceId);
                        Thread.Sleep(3000);
                    }
                    else
                    {
                        // Any other HTTP failure ends the loop at once with an empty result.
                        shortUrlResult = "";
                        logger.Log(ex, $"Failed to create Short URL via short.io", LogSeverity.Warning, practiceId);
                    }
                }
                catch (Exception ex)
                {
                    shortUrlResult = "";
                    logger.Log(ex, $"Failed to create Short URL via short.io", LogSeverity.Warning, practiceId);
                }
            }
            // After ten attempts the sentinel is cleared, so callers get either a short URL or an
            // empty string, never "Retry".
            if (shortUrlResult.Equals("Retry"))
            {
                shortUrlResult = "";
            }
            return shortUrlResult;
        }
    }
}
