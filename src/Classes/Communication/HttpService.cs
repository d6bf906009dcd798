/*
 * Serializes request objects to UTF-8 JSON and sends them through one static HttpClient, returning
 * the response body or null. Callers build the message with CreateHttpRequest, then pass it to
 * SendHttpRequest. In a development environment each send replaces the shared client with one that
 * also accepts loopback certificates. Both steps log failures when given a logger and print them
 * to the console otherwise.
 */
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace GodsEye.Classes.Communication;

public static class HttpService
{
	public const string HTTP_Application_Json = "application/json";
	public const string Not_Found = "404";

	private static HttpClient client;

	private static HttpMessageHandler GetHandler()
	{
		// Pooled connections close after one minute of age or of idleness, and at most 20 are
		// opened to any one server.
		return new SocketsHttpHandler()
		{
			PooledConnectionLifetime = new TimeSpan(0, 1, 0),
			PooledConnectionIdleTimeout = new TimeSpan(0, 1, 0),
			MaxConnectionsPerServer = 20
		};
	}

	static HttpService()
	{
		// Passing true makes the client dispose this handler when the client itself is disposed.
		client = new HttpClient(GetHandler(), true);
	}

	public static HttpRequestMessage? CreateHttpRequest(ApiRequest request, string uri, HttpMethod method, ErrorLogger? logger = null)
	{
		HttpRequestMessage? httpReq = null;
		try
		{
			httpReq = new HttpRequestMessage(method, uri);
			httpReq.Content = new StringContent(
			   //Serialize the request and convert to JSON.
			   JsonConvert.SerializeObject(request),
				System.Text.Encoding.UTF8,
			   // Specify the http application type.
			   HTTP_Application_Json
			 );
		}
		catch (Exception ex)
		{
			if (logger != null)
			{ logger.Log(ex, "Error Creating HTTP Request", LogSeverity.Warning); }
			else
			{ Console.WriteLine(ex); }
		}

		return httpReq;
	}

	public static async Task<string?> SendHttpRequest(HttpRequestMessage? httpReq, ErrorLogger? logger, IHostEnvironment env, Guid? practiceId = null)
	{
		HttpResponseMessage? message = null;
		string? retval = null;
		HttpClientHandler clientHandler = new HttpClientHandler();
		try
		{
			if (httpReq != null)
			{
				if (env.IsDevelopment())
				{
					// Accepts a certificate with no policy errors, or any certificate when the
					// request targets a loopback address.
					clientHandler.ServerCertificateCustomValidationCallback = (sender, cert, chain, sslPolicyErrors) =>
					{ return sslPolicyErrors == SslPolicyErrors.None || (sender.RequestUri != null && sender.RequestUri.IsLoopback); };
					client = new HttpClient(clientHandler);
				}

				// The count check adds the JSON Accept header once per client, so the shared
				// client does not collect duplicates across calls.
				if (client.DefaultRequestHeaders.Accept.Count < 1)
				{ client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(HttpService.HTTP_Application_Json)); }

				message = await client.SendAsync(httpReq);

				// A non-success status returns null just like an exception, with only the status
				// code printed.
				if (message.IsSuccessStatusCode)
				{ retval = message.Content.ReadAsStringAsync().Result; }
				else
				{ Console.WriteLine($"HttpService received a non-success status code: {message.StatusCode}"); }
			}
		}
		catch (Exception ex)
		{
			if (logger != null && httpReq != null && httpReq.RequestUri != null)
			{ logger.Log(ex, $"Critical Error - Error sending HTTP request to {httpReq.RequestUri.AbsoluteUri}", LogSeverity.Warning, practiceId); }
			else if (logger != null)
			{ logger.Log(ex, "Critical Error - Error sending HTTP request", LogSeverity.Warning, practiceId); }
			else
			{ Console.WriteLine(ex); }
		}

		return retval;
	}
}
