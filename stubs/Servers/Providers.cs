// Stand-in for the providers the library reaches at fixed HTTPS addresses: Mailgun, Twilio (messages,
// accounts and Conversations), Firebase Dynamic Links and S3. Each keeps its state in memory, checks
// the credentials in data.json, and answers from what it was sent, with the fields the library and
// the provider SDKs read.
using System.Globalization;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace StandInServers;

public static partial class Services
{
	private static Response Route(Request request) => request.Host switch
	{
		"api.short.io" => ShortIo(request),
		"api.mailgun.net" => Mailgun(request),
		"api.twilio.com" => TwilioApi(request),
		"conversations.twilio.com" => TwilioConversations(request),
		"firebasedynamiclinks.googleapis.com" => Firebase(request),
		_ when request.Host.EndsWith(".amazonaws.com") => S3(request),
		_ => FollowShortLink(request),
	};

	private static (string User, string Password) BasicAuth(Request request)
	{
		string header = request.Header("authorization");
		if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return (null, null);
		string pair = Encoding.UTF8.GetString(Convert.FromBase64String(header[6..].Trim()));
		int colon = pair.IndexOf(':');
		return colon < 0 ? (pair, null) : (pair[..colon], pair[(colon + 1)..]);
	}

	/// <summary>Form fields of a urlencoded or multipart body, and the names of any files in it.</summary>
	private static (Dictionary<string, string> Fields, List<string> Files) Form(Request request)
	{
		string type = request.Header("content-type") ?? "";
		if (!type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)) return (Http.ParseForm(request.Text), new List<string>());
		string boundary = "--" + Regex.Match(type, "boundary=\"?([^\";]+)\"?").Groups[1].Value;
		var fields = new Dictionary<string, string>();
		var files = new List<string>();
		string text = Encoding.Latin1.GetString(request.Body);
		foreach (string part in text.Split(boundary).Skip(1))
		{
			int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
			if (split < 0) continue;
			string headers = part[..split], content = part[(split + 4)..];
			if (content.EndsWith("\r\n")) content = content[..^2];
			string name = Regex.Match(headers, "name=\"?([^\";\r\n]+)\"?").Groups[1].Value;
			Match file = Regex.Match(headers, "filename=\"?([^\";\r\n]+)\"?");
			if (file.Success) files.Add(name + ":" + file.Groups[1].Value + ":" + content.Length);
			else fields[name] = Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(content));
		}
		return (fields, files);
	}

	// ---------------------------------------------------------------- Mailgun

	private static readonly List<JsonObject> MailgunMessages = new();

	private static Response Mailgun(Request request)
	{
		var (user, key) = BasicAuth(request);
		if (user != "api" || key != (string)_data["mailgun"]["apiKey"]) return Response.Text(401, "Forbidden");
		var domains = _data["mailgun"]["domains"].AsArray().Select(d => (string)d).ToList();
		Match send = Regex.Match(request.Path, "^/v3/([^/]+)/messages$");
		if (send.Success && request.Method == "POST")
		{
			string domain = send.Groups[1].Value;
			if (!domains.Contains(domain)) return Response.Json(404, "{\"message\":\"Domain not found: " + domain + "\"}");
			var (fields, files) = Form(request);
			foreach (string required in new[] { "from", "to", "subject" })
				if (string.IsNullOrEmpty(fields.GetValueOrDefault(required))) return Response.Json(400, "{\"message\":\"'" + required + "' parameter is missing\"}");
			// A message that names a template but has no text, html or file is refused here,
			// though Mailgun also sends templates.
			if (string.IsNullOrEmpty(fields.GetValueOrDefault("text")) && string.IsNullOrEmpty(fields.GetValueOrDefault("html")) && files.Count == 0)
				return Response.Json(400, "{\"message\":\"Need at least one of 'text' or 'html' parameters specified\"}");
			string id = "<" + DateTime.UtcNow.ToString("yyyyMMddHHmmss") + "." + Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant() + "@" + domain + ">";
			var stored = new JsonObject { ["id"] = id, ["domain"] = domain, ["files"] = new JsonArray(files.Select(f => (JsonNode)f).ToArray()) };
			foreach (var field in fields) stored[field.Key] = field.Value;
			MailgunMessages.Add(stored);
			return Response.Json(200, new JsonObject { ["id"] = id, ["message"] = "Queued. Thank you." }.ToJsonString());
		}
		if (request.Path == "/v3/domains" && request.Method == "GET")
		{
			var query = request.QueryValues;
			int skip = int.TryParse(query.GetValueOrDefault("skip"), out int s) ? s : 0, limit = int.TryParse(query.GetValueOrDefault("limit"), out int l) ? l : 100;
			// Items carry only name and state, with every state active; Mailgun's domain records
			// carry many more fields.
			var items = domains.Skip(skip).Take(limit).Select(d => (JsonNode)new JsonObject { ["name"] = d, ["state"] = "active" }).ToArray();
			return Response.Json(200, new JsonObject { ["total_count"] = domains.Count, ["items"] = new JsonArray(items) }.ToJsonString());
		}
		if (request.Path == "/v4/address/validate")
		{
			string address = request.QueryValues.GetValueOrDefault("address") ?? Form(request).Fields.GetValueOrDefault("address");
			if (string.IsNullOrEmpty(address)) return Response.Json(400, "{\"message\":\"Missing parameter 'address'\"}");
			var reasons = new JsonArray();
			// Checks stop at syntax and a .invalid domain: no MX lookup is made, no address is
			// marked disposable, only four local parts count as role addresses, and the result is
			// only deliverable or undeliverable, of the several values Mailgun gives.
			bool valid = MailAddress.TryCreate(address, out MailAddress parsed) && parsed.Address == address && parsed.Host.Contains('.');
			if (!valid) reasons.Add("failed_syntax_check");
			else if (parsed.Host.EndsWith(".invalid", StringComparison.OrdinalIgnoreCase)) reasons.Add("no_mx");
			string local = valid ? parsed.User.ToLowerInvariant() : "";
			var answer = new JsonObject
			{
				["address"] = address,
				["is_disposable_address"] = false,
				["is_role_address"] = local is "admin" or "info" or "support" or "noreply",
				["reason"] = reasons,
				["result"] = reasons.Count == 0 ? "deliverable" : "undeliverable",
				["risk"] = reasons.Count == 0 ? "low" : "high",
			};
			return Response.Json(200, answer.ToJsonString());
		}
		return Response.Json(404, "{\"message\":\"Not found\"}");
	}

	// ---------------------------------------------------------------- Twilio

	private static readonly Dictionary<string, JsonObject> TwilioMessages = new();
	private static readonly Dictionary<string, JsonObject> Conversations = new();
	private static readonly Dictionary<string, List<JsonObject>> Participants = new();
	private static readonly Dictionary<string, List<JsonObject>> ConversationMessages = new();

	private static JsonNode TwilioAccount(Request request)
	{
		var (sid, token) = BasicAuth(request);
		return _data["twilio"]["accounts"].AsArray().FirstOrDefault(a => (string)a["sid"] == sid && (string)a["token"] == token);
	}

	private static Response TwilioError(int status, int code, string message) =>
		Response.Json(status, new JsonObject { ["code"] = code, ["message"] = message, ["more_info"] = "https://www.twilio.com/docs/errors/" + code, ["status"] = status }.ToJsonString());

	private static string Sid(string prefix) => prefix + Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
	private static string Rfc2822(DateTime when) => when.ToString("ddd, dd MMM yyyy HH:mm:ss '+0000'", CultureInfo.InvariantCulture);
	private static string Iso(DateTime when) => when.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
	/// <summary>
	/// Requires ten to fifteen digits after the plus, so a valid E.164 number with fewer digits is
	/// refused with 21211 here.
	/// </summary>
	private static readonly Regex E164 = new(@"^\+[1-9]\d{9,14}$");

	/// <summary>api.twilio.com/2010-04-01: account fetch, message create and fetch.</summary>
	private static Response TwilioApi(Request request)
	{
		JsonNode account = TwilioAccount(request);
		if (account == null) return TwilioError(401, 20003, "Authenticate");
		string accountSid = (string)account["sid"];
		Match path = Regex.Match(request.Path, @"^/2010-04-01/Accounts/([^/]+?)(?:/Messages(?:/([^/]+?))?)?\.json$");
		if (!path.Success) return TwilioError(404, 20404, "The requested resource " + request.Path + " was not found");
		if (path.Groups[1].Value != accountSid) return TwilioError(403, 20003, "Authenticate");
		if (request.Path.EndsWith("/Messages.json") && request.Method == "POST")
		{
			var form = Http.ParseForm(request.Text);
			string to = form.GetValueOrDefault("To"), from = form.GetValueOrDefault("From"), body = form.GetValueOrDefault("Body");
			if (string.IsNullOrEmpty(to)) return TwilioError(400, 21604, "A 'To' phone number is required.");
			if (!E164.IsMatch(to)) return TwilioError(400, 21211, "Invalid 'To' Phone Number: " + to);
			if (!account["numbers"].AsArray().Any(n => (string)n == from)) return TwilioError(400, 21606, "The From phone number " + from + " is not a valid, SMS-capable inbound phone number or short code for your account.");
			if (string.IsNullOrEmpty(body)) return TwilioError(400, 21602, "Message body is required.");
			string sid = Sid("SM");
			// num_segments is the length divided by 153 and rounded up, whatever the characters: a
			// 160-character body counts (160+152)/153 = 2 here, where Twilio sends it as one GSM-7
			// segment.
			var message = new JsonObject
			{
				["sid"] = sid, ["account_sid"] = accountSid, ["to"] = to, ["from"] = from, ["body"] = body, ["status"] = "queued",
				["num_segments"] = ((body.Length + 152) / 153).ToString(), ["direction"] = "outbound-api", ["api_version"] = "2010-04-01",
				["date_created"] = Rfc2822(DateTime.UtcNow), ["date_updated"] = Rfc2822(DateTime.UtcNow), ["error_code"] = null, ["error_message"] = null,
				["status_callback"] = form.GetValueOrDefault("StatusCallback"),
				["uri"] = $"/2010-04-01/Accounts/{accountSid}/Messages/{sid}.json",
			};
			TwilioMessages[sid] = message;
			return Response.Json(201, message.ToJsonString());
		}
		if (path.Groups[2].Success && request.Method == "GET")
		{
			if (!TwilioMessages.TryGetValue(path.Groups[2].Value, out var message) || (string)message["account_sid"] != accountSid)
				return TwilioError(404, 20404, "The requested resource " + request.Path + " was not found");
			// A queued message has been handed to the carrier by the time anyone asks.
			message["status"] = "delivered";
			message["date_sent"] = Rfc2822(DateTime.UtcNow);
			message["date_updated"] = Rfc2822(DateTime.UtcNow);
			return Response.Json(200, message.ToJsonString());
		}
		if (!request.Path.Contains("/Messages") && request.Method == "GET")
		{
			var answer = new JsonObject
			{
				["sid"] = accountSid, ["friendly_name"] = (string)account["friendlyName"], ["status"] = "active", ["type"] = "Full",
				["owner_account_sid"] = accountSid, ["uri"] = $"/2010-04-01/Accounts/{accountSid}.json",
			};
			return Response.Json(200, answer.ToJsonString());
		}
		return TwilioError(405, 20004, "Method not allowed");
	}

	private static Response Page(Request request, string key, IEnumerable<JsonObject> items)
	{
		string url = "https://" + request.Host + request.Path;
		var all = items.ToList();
		int size = int.TryParse(request.QueryValues.GetValueOrDefault("PageSize"), out int s) ? s : 50;
		int page = int.TryParse(request.QueryValues.GetValueOrDefault("Page"), out int p) ? p : 0;
		// Pages go by a Page number, and previous_page_url stays null even past the first page;
		// Twilio's v1 links carry a PageToken and do point back to the previous page.
		var meta = new JsonObject
		{
			["page"] = page, ["page_size"] = size, ["first_page_url"] = url + "?PageSize=" + size + "&Page=0", ["previous_page_url"] = null,
			["url"] = url + "?PageSize=" + size + "&Page=" + page, ["key"] = key,
			["next_page_url"] = (page + 1) * size < all.Count ? url + "?PageSize=" + size + "&Page=" + (page + 1) : null,
		};
		var records = all.Skip(page * size).Take(size).Select(i => (JsonNode)i.DeepClone()).ToArray();
		return Response.Json(200, new JsonObject { [key] = new JsonArray(records), ["meta"] = meta }.ToJsonString());
	}

	/// <summary>conversations.twilio.com/v1: conversations, their SMS participants and messages.</summary>
	private static Response TwilioConversations(Request request)
	{
		JsonNode account = TwilioAccount(request);
		if (account == null) return TwilioError(401, 20003, "Authenticate");
		string accountSid = (string)account["sid"];
		var form = Http.ParseForm(request.Text);
		Match path = Regex.Match(request.Path, @"^/v1/Conversations(?:/([^/]+)(?:/(Participants|Messages)(?:/([^/]+))?)?)?$");
		if (!path.Success) return TwilioError(404, 20404, "The requested resource " + request.Path + " was not found");
		string conversationSid = path.Groups[1].Success ? path.Groups[1].Value : null;
		JsonObject conversation = null;
		// Only a sid finds a conversation here; Twilio also accepts the conversation's unique_name
		// in its place.
		if (conversationSid != null && (!Conversations.TryGetValue(conversationSid, out conversation) || (string)conversation["account_sid"] != accountSid))
			return TwilioError(404, 20404, "The requested resource " + request.Path + " was not found");
		DateTime now = DateTime.UtcNow;

		if (!path.Groups[2].Success)
		{
			if (conversationSid == null && request.Method == "POST")
			{
				string sid = Sid("CH");
				conversation = new JsonObject
				{
					["sid"] = sid, ["account_sid"] = accountSid, ["chat_service_sid"] = Sid("IS"), ["friendly_name"] = form.GetValueOrDefault("FriendlyName"),
					["unique_name"] = form.GetValueOrDefault("UniqueName"), ["attributes"] = form.GetValueOrDefault("Attributes") ?? "{}", ["state"] = "active",
					["date_created"] = Iso(now), ["date_updated"] = Iso(now), ["url"] = "https://conversations.twilio.com/v1/Conversations/" + sid,
				};
				Conversations[sid] = conversation;
				Participants[sid] = new List<JsonObject>();
				ConversationMessages[sid] = new List<JsonObject>();
				return Response.Json(201, conversation.ToJsonString());
			}
			if (conversationSid == null) return Page(request, "conversations", Conversations.Values.Where(c => (string)c["account_sid"] == accountSid));
			if (request.Method == "GET") return Response.Json(200, conversation.ToJsonString());
			if (request.Method == "POST")
			{
				foreach (var (field, name) in new[] { ("FriendlyName", "friendly_name"), ("UniqueName", "unique_name"), ("Attributes", "attributes"), ("State", "state") })
					if (form.TryGetValue(field, out string value)) conversation[name] = value;
				conversation["date_updated"] = Iso(now);
				return Response.Json(200, conversation.ToJsonString());
			}
			if (request.Method == "DELETE")
			{
				Conversations.Remove(conversationSid);
				Participants.Remove(conversationSid);
				ConversationMessages.Remove(conversationSid);
				return new Response(204, "application/json", Array.Empty<byte>());
			}
		}
		else if (path.Groups[2].Value == "Participants")
		{
			var list = Participants[conversationSid];
			if (request.Method == "GET" && !path.Groups[3].Success) return Page(request, "participants", list);
			if (request.Method == "DELETE" && path.Groups[3].Success)
			{
				return list.RemoveAll(p => (string)p["sid"] == path.Groups[3].Value) > 0
					? new Response(204, "application/json", Array.Empty<byte>())
					: TwilioError(404, 20404, "The requested resource " + request.Path + " was not found");
			}
			if (request.Method == "POST" && !path.Groups[3].Success)
			{
				string address = form.GetValueOrDefault("MessagingBinding.Address"), proxy = form.GetValueOrDefault("MessagingBinding.ProxyAddress");
				if (address != null && !E164.IsMatch(address)) return TwilioError(400, 50407, "Invalid messaging binding address");
				if (address != null && !account["numbers"].AsArray().Any(n => (string)n == proxy)) return TwilioError(400, 50407, "Invalid messaging binding proxy address");
				var taken = Participants.FirstOrDefault(c => c.Value.Any(p => (string)p["messaging_binding"]?["address"] == address && (string)p["messaging_binding"]?["proxy_address"] == proxy));
				if (address != null && taken.Key != null)
					return TwilioError(409, 50416, "A binding for this participant and proxy address already exists in Conversation " + taken.Key);
				string sid = Sid("MB");
				var participant = new JsonObject
				{
					["sid"] = sid, ["account_sid"] = accountSid, ["conversation_sid"] = conversationSid, ["identity"] = form.GetValueOrDefault("Identity"),
					["attributes"] = "{}", ["messaging_binding"] = address == null ? null : new JsonObject { ["type"] = "sms", ["address"] = address, ["proxy_address"] = proxy },
					["date_created"] = Iso(now), ["date_updated"] = Iso(now), ["url"] = $"https://conversations.twilio.com/v1/Conversations/{conversationSid}/Participants/{sid}",
				};
				list.Add(participant);
				return Response.Json(201, participant.ToJsonString());
			}
		}
		else
		{
			var list = ConversationMessages[conversationSid];
			if (request.Method == "GET" && !path.Groups[3].Success)
			{
				bool descending = string.Equals(request.QueryValues.GetValueOrDefault("Order"), "desc", StringComparison.OrdinalIgnoreCase);
				return Page(request, "messages", descending ? Enumerable.Reverse(list) : list);
			}
			// Posting only stores the message; Twilio would also send it by SMS to each
			// participant with a messaging binding.
			if (request.Method == "POST" && !path.Groups[3].Success)
			{
				if (string.IsNullOrEmpty(form.GetValueOrDefault("Body")) && string.IsNullOrEmpty(form.GetValueOrDefault("MediaSid"))) return TwilioError(400, 50006, "Message body or media is required");
				string sid = Sid("IM");
				var message = new JsonObject
				{
					["sid"] = sid, ["account_sid"] = accountSid, ["conversation_sid"] = conversationSid, ["index"] = list.Count,
					["author"] = form.GetValueOrDefault("Author") ?? "system", ["body"] = form.GetValueOrDefault("Body"), ["attributes"] = "{}",
					["date_created"] = Iso(now), ["date_updated"] = Iso(now), ["url"] = $"https://conversations.twilio.com/v1/Conversations/{conversationSid}/Messages/{sid}",
				};
				list.Add(message);
				return Response.Json(201, message.ToJsonString());
			}
		}
		return TwilioError(405, 20004, "Method not allowed");
	}

	// ---------------------------------------------------------------- Firebase Dynamic Links

	/// <summary>POST /v1/shortLinks?key=: a short and a preview link on the domain of longDynamicLink; more than five a second per key answers 429.</summary>
	private static Response Firebase(Request request)
	{
		if (request.Path != "/v1/shortLinks" || request.Method != "POST") return Response.Json(404, "{\"error\":{\"code\":404,\"message\":\"Not found\"}}");
		if (string.IsNullOrEmpty(request.QueryValues.GetValueOrDefault("key")))
			return Response.Json(403, "{\"error\":{\"code\":403,\"message\":\"Method doesn't allow unregistered callers. Please use API Key.\",\"status\":\"PERMISSION_DENIED\"}}");
		if (OverLinkLimit("firebase " + request.QueryValues["key"]))
			return Response.Json(429, "{\"error\":{\"code\":429,\"message\":\"Resource has been exhausted\",\"status\":\"RESOURCE_EXHAUSTED\"}}");
		string longLink = (string)ParseJson(request)?["longDynamicLink"];
		// Only longDynamicLink is read, so a request built with dynamicLinkInfo gets 400 here, and
		// the key's value is never checked, only that one is present.
		string link = Uri.TryCreate(longLink, UriKind.Absolute, out Uri uri) ? Http.ParseForm(uri.Query.TrimStart('?')).GetValueOrDefault("link") : null;
		if (string.IsNullOrEmpty(link))
			return Response.Json(400, "{\"error\":{\"code\":400,\"message\":\"Bad Request: longDynamicLink needs a link parameter\",\"status\":\"INVALID_ARGUMENT\"}}");
		string shortLink = "https://" + uri.Host.ToLowerInvariant() + "/" + NewPath();
		ShortLinks[shortLink] = link;
		return Response.Json(200, new JsonObject { ["shortLink"] = shortLink, ["previewLink"] = shortLink + "?d=1" }.ToJsonString());
	}

	// ---------------------------------------------------------------- S3

	private static readonly Dictionary<string, byte[]> S3Objects = new();

	private static Response S3Error(int status, string code, string message) =>
		new(status, "application/xml", Encoding.UTF8.GetBytes($"<?xml version=\"1.0\" encoding=\"UTF-8\"?><Error><Code>{code}</Code><Message>{message}</Message><RequestId>{Guid.NewGuid():N}</RequestId></Error>"));

	/// <summary>Objects in the configured buckets: PUT, GET and DELETE, signed by header or by a pre-signed query that has not expired.</summary>
	private static Response S3(Request request)
	{
		Match virtualHost = Regex.Match(request.Host, @"^(.+)\.s3[.-]([a-z0-9-]+\.)?amazonaws\.com$");
		string bucket, key;
		if (virtualHost.Success && !virtualHost.Groups[1].Value.StartsWith("s3")) (bucket, key) = (virtualHost.Groups[1].Value, request.Path.TrimStart('/'));
		else
		{
			string[] parts = request.Path.TrimStart('/').Split('/', 2);
			(bucket, key) = (parts[0], parts.Length > 1 ? parts[1] : "");
		}
		key = Uri.UnescapeDataString(key);
		var query = request.QueryValues;
		string accessKey = (string)_data["s3"]["accessKey"];
		// The signature itself is never recomputed: a pre-signed request passes on its access key
		// and expiry, a header-signed one on the start of its Credential, while S3 checks the
		// signature too.
		if (query.TryGetValue("X-Amz-Signature", out _))
		{
			if (query.GetValueOrDefault("X-Amz-Credential")?.Split('/')[0] != accessKey) return S3Error(403, "InvalidAccessKeyId", "The AWS Access Key Id you provided does not exist in our records.");
			DateTime signedAt = DateTime.ParseExact(query.GetValueOrDefault("X-Amz-Date") ?? "", "yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			if (DateTime.UtcNow > signedAt.AddSeconds(int.Parse(query.GetValueOrDefault("X-Amz-Expires") ?? "0"))) return S3Error(403, "AccessDenied", "Request has expired");
		}
		else if (!Regex.IsMatch(request.Header("authorization") ?? "", "^AWS4-HMAC-SHA256 Credential=" + Regex.Escape(accessKey) + "/"))
		{
			return S3Error(403, "AccessDenied", "Access Denied");
		}
		if (!_data["s3"]["buckets"].AsArray().Any(b => (string)b == bucket)) return S3Error(404, "NoSuchBucket", "The specified bucket does not exist");
		string id = bucket + "/" + key;
		switch (request.Method)
		{
			case "PUT":
				S3Objects[id] = request.Body;
				return new Response(200, "application/xml", Array.Empty<byte>(), new() { ["ETag"] = "\"" + Convert.ToHexString(MD5.HashData(request.Body)).ToLowerInvariant() + "\"" });
			case "GET":
				// Every object comes back as application/octet-stream without the metadata S3
				// would return, such as the Content-Type given at upload and the ETag.
				return S3Objects.TryGetValue(id, out byte[] content) ? new Response(200, "application/octet-stream", content) : S3Error(404, "NoSuchKey", "The specified key does not exist.");
			case "DELETE":
				S3Objects.Remove(id);
				return new Response(204, "application/xml", Array.Empty<byte>());
			// HEAD, which S3 answers with an object's metadata, also falls here.
			default:
				return S3Error(405, "MethodNotAllowed", "The specified method is not allowed against this resource.");
		}
	}
}
