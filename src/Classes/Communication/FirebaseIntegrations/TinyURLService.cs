using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Web;

namespace GodsEye.Classes.Communication.FirebaseIntegrations
{
    /// <summary>
    /// Turns a long link into a short or preview link through the Firebase Dynamic Links REST API.
    /// </summary>
    public static class TinyURLService
    {
        private static readonly object obj = new object();

        private const string ERROR_TooManyRequests = "ERROR -- TinyURLService.CreateTinyURL() - HTTP 429 (TooManyRequests) encountered.  We are going over the 5 Dynamic URLs per second using the Firebase service.";
        private const string ERROR_InvalidAPIKey = "ERROR -- TinyURLService.CreateTinyURL() - No API Key supplied.  This is a requirement in creating a Tiny URL.";
        private const string ERROR_NoDomain = "ERROR -- TinyURLService.CreateTinyURL() - No Domain supplied.  This is a requirement in creating a Tiny URL.";
        private const string ERROR_NoURL = "ERROR -- TinyURLService.CreateTinyURL() - No URL supplied.  This is a requirement in creating a Tiny URL, as you cannot create a Tiny URL... without a URL.";
        private const string ERROR_FailedCreatingTinyURL = "ERROR -- TinyURLService.CreateTinyURL() - Failed to create a Tiny URL.";

        private const string FireBaseDynamicLinkURL = "https://firebasedynamiclinks.googleapis.com/v1/shortLinks?key={0}";
        private const string LongURL = "https://{0}/?link={1}";

        public const string TinyURL_Domain_TelriLin = "link.telrilin.example";

        /// <summary>
        /// Returns an empty string on any failure; the logger must be non-null, since the catch
        /// calls it unconditionally.
        /// </summary>
        public static string CreateTinyURL(string apiKey,
                                           string domain,
                                           string url,
                                           bool callerWantsPreviewURL,
                                           ErrorLogger logger,
                                           Guid? practiceId = null)
        {
            string tinyURL = string.Empty;
            string longLink;
            HttpWebResponse httpResponse = null;

            try
            {
                if (string.IsNullOrEmpty(apiKey))
                {
                    throw new Exception(ERROR_InvalidAPIKey);
                }

                if (string.IsNullOrEmpty(domain))
                {
                    throw new Exception(ERROR_NoDomain);
                }

                if (string.IsNullOrEmpty(url))
                {
                    throw new Exception(ERROR_NoURL);
                }

                string httpLink = string.Format(FireBaseDynamicLinkURL, apiKey);
                // The target is encoded, so its own query string stays inside the link parameter.
                longLink = string.Format(LongURL, domain, HttpUtility.UrlEncode(url));

                //replace the # character (if it's there) with the escape encoding for # (i.e. %23) for windows mobile redirect links
                longLink = longLink.Replace("#", HttpUtility.UrlEncode("#"));

                // Serialises calls across threads so that retries after a 429 space out the whole
                // process, not just one caller.
                lock (obj)
                {
                    // Loops until a non-429 status; there is no retry limit, so a persistent 429
                    // keeps this thread and the lock busy.
                    while (httpResponse == null || httpResponse.StatusCode == HttpStatusCode.TooManyRequests)
                    {
                        // A request is sent only once, so each attempt builds its own.
                        HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(httpLink);

                        httpRequest.ContentType = "application/json";
                        httpRequest.Method = "POST";

                        using (StreamWriter streamWriter = new StreamWriter(httpRequest.GetRequestStream()))
                        {
                            string json = JsonConvert.SerializeObject(new { longDynamicLink = longLink });

                            streamWriter.Write(json);
                        }

                        // GetResponse throws WebException for error statuses. A 429 is kept and
                        // retried; any other ends in the catch and an empty result.
                        try
                        {
                            httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                        }
                        catch (WebException webEx) when ((webEx.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.TooManyRequests)
                        {
                            httpResponse = (HttpWebResponse)webEx.Response;
                        }

                        if (httpResponse.StatusCode == HttpStatusCode.TooManyRequests)
                        {
                            logger.Log(new Exception(ERROR_TooManyRequests));

                            //try to fix the TooManyRequests error, which is basically... if we're over 4requests per second (which is the limit),
                            //then sleep this thread for 500ms so it doesn't trigger that limit; we're sacrificing a little bit of speed to avoid any
                            //more errors being thrown around
                            System.Threading.Thread.Sleep(500);
                        }
                    }
                }

                using (StreamReader streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    dynamic result = JObject.Parse(streamReader.ReadToEnd());

                    //need to get the 'shortLink' for the callToActionURL and the 'previewLink' for the information URL
                    if (result != null)
                    {
                        // previewLink is for the information URL, shortLink for the call-to-action
                        // URL.
                        if (callerWantsPreviewURL == true)
                        {
                            // If the response lacks the chosen property, the dynamic value is null
                            // and tinyURL becomes null rather than empty.
                            tinyURL = result.previewLink;
                        }
                        else
                        {
                            tinyURL = result.shortLink;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Log(ex, ERROR_FailedCreatingTinyURL, LogSeverity.Warning, practiceId);
            }

            return tinyURL;
        }
    }
}
