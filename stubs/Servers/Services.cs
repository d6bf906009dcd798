// Stand-in for the outside servers: routes each request to the handler of the host it was sent to,
// and for plain HTTP on loopback, to the configured-address services by path. /_standin/ paths let a
// test read back what a server received, as its owner could in that server's console.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace StandInServers;

public static partial class Services
{
	private static readonly object Gate = new();
	private static JsonObject _data;

	public static void Load(string path) => _data = JsonNode.Parse(File.ReadAllText(path)).AsObject();

	public static Response Handle(Request request)
	{
		lock (Gate)
		{
			if (request.Host is "127.0.0.1" or "localhost" or null)
			{
				string path = request.Path.ToLowerInvariant();
				if (path.StartsWith("/spiderman")) return QueryService(request);
				if (path == "/toretto/codelog") return CodeLog(request);
				if (path == "/toretto/onlinebookingappointment") return OnlineBookingOptions(request);
				if (path == "/_standin/codelog") return Response.Json(200, new JsonArray(CodeLogs.Select(c => c.DeepClone()).ToArray()).ToJsonString());
				if (path == "/_standin/mailgun/messages") return Response.Json(200, new JsonArray(MailgunMessages.Select(m => m.DeepClone()).ToArray()).ToJsonString());
				return Response.Text(404, "No service at " + request.Path);
			}
			return Route(request);
		}
	}

	private static string Key(string name) => (string)_data["keys"][name];

	/// <summary>True when Hash is the HMAC-SHA256 hex of "Token$Timestamp" keyed with the service's key.</summary>
	private static bool Signed(JsonNode body, string keyName)
	{
		string token = (string)body?["Signature"]?["Token"], timestamp = (string)body?["Signature"]?["Timestamp"], hash = (string)body?["Hash"];
		if (token == null || timestamp == null || hash == null) return false;
		string expected = Convert.ToHexString(HMACSHA256.HashData(Encoding.UTF8.GetBytes(Key(keyName)), Encoding.UTF8.GetBytes(token + "$" + timestamp))).ToLowerInvariant();
		return CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(expected), Encoding.ASCII.GetBytes(hash));
	}

	private static JsonNode ParseJson(Request request)
	{
		try { return JsonNode.Parse(request.Text); }
		catch (JsonException) { return null; }
	}

	// The query service's QueryRequestQueryMethod values, in their order on the wire.
	private static readonly string[] QueryMethods = { "GetAppts", "GetRecalls", "UpdateAppt", "UpdateRecall", "GetLocationIds", "UpdateAppointmentStatus", "GetBlastRecipients", "GetRecallTypes", "GetProviders" };

	/// <summary>The query service: a signed SpidermanQueryRequest in, the practice's rows for QueryID out, as a JSON string.</summary>
	private static Response QueryService(Request request)
	{
		JsonNode body = ParseJson(request);
		if (!Signed(body, "spiderman")) return Response.Text(401, "Invalid signature");
		string clientId = (string)body["ClientId"];
		int queryId = (int)body["QueryID"];
		if (clientId == null) return Response.Text(400, "ClientId is required");
		JsonNode rows = queryId >= 0 && queryId < QueryMethods.Length ? _data["practices"]?[clientId.ToLowerInvariant()]?[QueryMethods[queryId]] : null;
		return Response.Json(200, JsonSerializer.Serialize((rows ?? new JsonArray()).ToJsonString()));
	}

	private static readonly List<JsonNode> CodeLogs = new();

	/// <summary>The central service's code log: keeps each signed entry.</summary>
	private static Response CodeLog(Request request)
	{
		JsonNode body = ParseJson(request);
		if (request.Method != "POST") return Response.Text(405, "POST only");
		if (!Signed(body, "toretto")) return Response.Text(401, "Invalid signature");
		CodeLogs.Add(body);
		return Response.Json(200, "true");
	}

	/// <summary>The central service's online booking options for the requested link ids.</summary>
	private static Response OnlineBookingOptions(Request request)
	{
		JsonNode body = ParseJson(request);
		if (request.Method != "POST") return Response.Text(405, "POST only");
		if (!Signed(body, "toretto")) return Response.Text(401, "Invalid signature");
		var ids = body["telrilinLinkIds"]?.AsArray().Select(i => (int)i).ToHashSet() ?? new HashSet<int>();
		string productKey = (string)body["onlineBookingProductKey"];
		var options = _data["onlineBookingOptions"].AsArray()
			.Where(o => ids.Contains((int)o["telrilinLinkId"]) && (productKey == null || string.Equals((string)o["onlineBookingProductKey"], productKey, StringComparison.OrdinalIgnoreCase)))
			.Select(o => o.DeepClone());
		return Response.Json(200, new JsonArray(options.ToArray()).ToJsonString());
	}

	private static readonly Dictionary<string, string> ShortLinks = new();
	private static readonly Dictionary<string, Queue<DateTime>> LinkCalls = new();
	private const int LinksPerSecond = 5;

	/// <summary>Counts a link call for the key (short.io and Firebase): true when five were already made in the last second.</summary>
	private static bool OverLinkLimit(string key)
	{
		var calls = LinkCalls.TryGetValue(key, out var known) ? known : LinkCalls[key] = new Queue<DateTime>();
		while (calls.Count > 0 && DateTime.UtcNow - calls.Peek() > TimeSpan.FromSeconds(1)) calls.Dequeue();
		if (calls.Count >= LinksPerSecond) return true;
		calls.Enqueue(DateTime.UtcNow);
		return false;
	}

	/// <summary>short.io: POST /links makes a short link on the asked domain; more than five a second per key answers 429.</summary>
	private static Response ShortIo(Request request)
	{
		if (request.Method != "POST" || request.Path != "/links") return Response.Json(404, "{\"error\":\"Not found\"}");
		string apiKey = request.Header("authorization");
		if (string.IsNullOrEmpty(apiKey)) return Response.Json(401, "{\"error\":\"Unauthorized\"}");
		if (OverLinkLimit("short.io " + apiKey)) return Response.Json(429, "{\"error\":\"Too many requests\"}");

		JsonNode body = ParseJson(request);
		string domain = (string)body?["domain"], original = (string)body?["originalURL"];
		if (string.IsNullOrEmpty(domain) || !Uri.TryCreate(original, UriKind.Absolute, out _)) return Response.Json(400, "{\"error\":\"domain and a valid originalURL are required\"}");
		string path = NewPath();
		string shortUrl = "https://" + domain.ToLowerInvariant() + "/" + path;
		ShortLinks[shortUrl] = original;
		var answer = new JsonObject { ["idString"] = "lnk_" + path, ["path"] = path, ["shortURL"] = shortUrl, ["originalURL"] = original, ["domain"] = domain };
		return Response.Json(200, answer.ToJsonString());
	}

	private static string NewPath()
	{
		const string alphabet = "abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";
		return new string(Enumerable.Range(0, 7).Select(_ => alphabet[RandomNumberGenerator.GetInt32(alphabet.Length)]).ToArray());
	}

	/// <summary>Any other host: a short link made here redirects to its original address; its preview (?d=1) shows it.</summary>
	private static Response FollowShortLink(Request request)
	{
		string link = "https://" + request.Host + request.Path;
		if (!ShortLinks.TryGetValue(link, out string original)) return Response.Text(404, "No such link: " + link);
		return request.QueryValues.GetValueOrDefault("d") == "1"
			? Response.Text(200, "Preview: " + original)
			: new Response(302, "text/plain", Array.Empty<byte>(), new() { ["Location"] = original });
	}
}
