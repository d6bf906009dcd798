/*
 * Sends signed GET query requests to a Spiderman endpoint chosen from configuration and returns
 * the response body decoded from a JSON string literal into plain text. Each call picks a base
 * URI, attaches a fresh Signature and an HMAC of it keyed by the Spiderman:API_KEY setting, and
 * then builds and sends the request through HttpService. HttpService receives the logger, the host
 * environment and the request's client id. Both public methods catch every exception, log it with
 * the client id when the request object exists, and return null.
 */
using GodsEye.Classes;
using GodsEye.Classes.Communication;
using GodsEye.Classes.Communication.Spiderman;
using GodsEye.Classes.Enumerations;
using GodsEye.Models.SpidermanQuerySystem;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace GodsEye.Services.ApiCommunication
{
    public class SpidermanService
    {
        private const string ERROR_SEND_SPIDERMAN_REQUEST = "SpidermanService - ERROR - An error occured while trying to create/send the http request to spiderman";
        private readonly ErrorLogger _logger;
        private readonly IConfiguration _config;
        private readonly IHostEnvironment _env;

        public SpidermanService(IConfiguration config, IHostEnvironment env, ErrorLogger logger)
        {
            _config = config;
            _env = env;
            _logger = logger;
        }

        /// <summary>
        /// Returns null when the request fails or the answer is not a JSON string; the error is
        /// logged.
        /// </summary>
        public async Task<string> SendRequestSpiderman(SpidermanQueryRequest requestParams)
        {
            string retVal;
            try
            {
                //As this is a Get Only method, there is no data section here.
                string fullUri = GetSpidermanURI(SpidermanPipeline.UseCurrentEnvironment);
                // The URI above always comes from the host environment, because this method passes
                // UseCurrentEnvironment. The key is read from configuration on every call.
                var secret = _config.GetValue<string>("Spiderman:API_KEY");

                // A new Signature is created for each request and set before hashing, so the hash
                // covers the signature actually sent. Reusing a request object replaces both.
                requestParams.Signature = new Signature();
                requestParams.Hash = Encryption.HMACSerialization(requestParams.Signature.Concatenated(), secret);

                retVal = await HttpService.SendHttpRequest(HttpService.CreateHttpRequest(requestParams, fullUri, HttpMethod.Get, _logger), _logger, _env, requestParams.ClientId);

                // A null from SendHttpRequest is kept as is. Otherwise the body must be a JSON
                // string; a body that is not one throws, is logged below, and the method returns
                // null.
                if (retVal != null)
                    retVal = JsonConvert.DeserializeObject<string>(retVal);
            }
            catch(Exception ex)
            {
                retVal = null;
                // requestParams is null here only if the caller passed null, because the first
                // dereference above then throws into this catch.
                if (requestParams != null)
                    _logger.Log(ex, ERROR_SEND_SPIDERMAN_REQUEST, LogSeverity.Warning, requestParams.ClientId);
                else
                    _logger.Log(ex, ERROR_SEND_SPIDERMAN_REQUEST);
            }

            return retVal;
        }

        /// <summary>
        /// Same as SendRequestSpiderman, but the caller chooses the pipeline, and it also returns
        /// null if the HTTP request cannot be built.
        /// </summary>
        public async Task<string> SendRequestSpidermanTorettoSpecial(SpidermanQueryRequest requestParams, SpidermanPipeline pipelineToUse)
        {
            string retVal = null;
            try
            {
                //As this is a Get Only method, there is no data section here.
                string fullUri = GetSpidermanURI(pipelineToUse);
                var secret = _config.GetValue<string>("Spiderman:API_KEY");

                requestParams.Signature = new Signature();
                requestParams.Hash = Encryption.HMACSerialization(requestParams.Signature.Concatenated(), secret);

                HttpRequestMessage httpRequest = HttpService.CreateHttpRequest(requestParams, fullUri, HttpMethod.Get, _logger);

                // If the request cannot be built, retVal stays null and nothing is sent or logged
                // here.
                if (httpRequest != null)
                {
                    retVal = await HttpService.SendHttpRequest(httpRequest, _logger, _env, requestParams.ClientId);

                    if (retVal != null)
                        retVal = JsonConvert.DeserializeObject<string>(retVal);
                }
            }
            catch (Exception ex)
            {
                retVal = null;
                if (requestParams != null)
                    _logger.Log(ex, ERROR_SEND_SPIDERMAN_REQUEST, LogSeverity.Warning, requestParams.ClientId);
                else
                    _logger.Log(ex, ERROR_SEND_SPIDERMAN_REQUEST);
            }

            return retVal;
        }

        /// <summary>
        /// An explicit Production or Staging pipeline overrides the host environment; any other
        /// value uses the Development, Test, Staging or Production environment settings. Another
        /// environment name, such as a custom QA one, leaves the empty string as the URI. A missing
        /// configuration entry yields null instead.
        /// </summary>
        private string GetSpidermanURI(SpidermanPipeline pipelineToUse)
        {
            string fullUriString = string.Empty;

            if (pipelineToUse == SpidermanPipeline.Production)
                fullUriString = _config.GetValue<string>("Spiderman:URI_PROD");
            else if (pipelineToUse == SpidermanPipeline.Staging)
                fullUriString = _config.GetValue<string>("Spiderman:URI_STAGING");
            else if (_env.IsEnvironment("Development"))
                fullUriString = _config.GetValue<string>("Spiderman:URI_Dev");
            else if (_env.IsEnvironment("Test"))
                fullUriString = _config.GetValue<string>("Spiderman:URI_TEST");
            else if (_env.IsEnvironment("Staging"))
                fullUriString = _config.GetValue<string>("Spiderman:URI_STAGING");
            else if (_env.IsEnvironment("Production"))
                fullUriString = _config.GetValue<string>("Spiderman:URI_PROD");

            return fullUriString;
        }
    }
}
