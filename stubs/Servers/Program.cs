// Stand-in for the outside servers the library calls: one program listening on 127.0.0.1.
// As an HTTPS proxy it answers CONNECT with 200, then speaks TLS with a certificate made for the
// asked host and signed by a CA it creates at start (written out as ca.pem), and serves that host's
// API from memory. Plain HTTP requests go to the services whose addresses the caller configures.
//
//   dotnet StandInServers.dll [--port N] [--state-dir DIR]
//
// It writes DIR/ca.pem, then DIR/port once it listens (port 0 picks a free one).
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace StandInServers;

public record Request(string Method, string Host, string Path, string Query, Dictionary<string, string> Headers, byte[] Body)
{
	public string Text => Encoding.UTF8.GetString(Body);
	public string Header(string name) => Headers.GetValueOrDefault(name.ToLowerInvariant());
	public Dictionary<string, string> QueryValues { get; } = Http.ParseForm(Query);
}

public record Response(int Status, string ContentType, byte[] Body, Dictionary<string, string> Headers = null)
{
	public static Response Json(int status, string json) => new(status, "application/json", Encoding.UTF8.GetBytes(json));
	public static Response Text(int status, string text) => new(status, "text/plain", Encoding.UTF8.GetBytes(text));
}

public static class Program
{
	private static X509Certificate2 _ca;
	private static readonly Dictionary<string, SslStreamCertificateContext> Certificates = new();

	public static async Task Main(string[] args)
	{
		int port = 0;
		string stateDir = ".";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--port") port = int.Parse(args[i + 1]);
			else if (args[i] == "--state-dir") stateDir = args[i + 1];
		}
		Directory.CreateDirectory(stateDir);
		_ca = CreateCa();
		File.WriteAllText(Path.Combine(stateDir, "ca.pem"), _ca.ExportCertificatePem() + "\n");
		Services.Load(Path.Combine(AppContext.BaseDirectory, "data.json"));

		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		int bound = ((IPEndPoint)listener.LocalEndpoint).Port;
		File.WriteAllText(Path.Combine(stateDir, "port"), bound.ToString());
		Console.WriteLine($"Stand-in servers listening on 127.0.0.1:{bound}");
		while (true)
		{
			TcpClient client = await listener.AcceptTcpClientAsync();
			_ = Task.Run(() => Serve(client));
		}
	}

	private static async Task Serve(TcpClient client)
	{
		using (client)
		{
			try
			{
				Stream stream = client.GetStream();
				string tlsHost = null;
				while (true)
				{
					var head = await Http.ReadHead(stream);
					if (head == null) return;
					if (head.Value.Method == "CONNECT" && tlsHost == null)
					{
						tlsHost = head.Value.Target.Split(':')[0].ToLowerInvariant();
						await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection Established\r\n\r\n"));
						var ssl = new SslStream(stream);
						await ssl.AuthenticateAsServerAsync(new SslServerAuthenticationOptions { ServerCertificateContext = CertificateFor(tlsHost) });
						stream = ssl;
						continue;
					}
					Request request = await Http.ReadRequest(stream, head.Value, tlsHost);
					Response response;
					try { response = Services.Handle(request); }
					catch (Exception ex) { response = Response.Text(500, ex.ToString()); }
					await Http.Write(stream, response);
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("Connection ended: " + ex.Message);
			}
		}
	}

	private static X509Certificate2 CreateCa()
	{
		using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
		var request = new CertificateRequest("CN=Stand-in servers test CA", key, HashAlgorithmName.SHA256);
		request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
		request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
		request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));
		using var made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(30));
		return X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
	}

	private static SslStreamCertificateContext CertificateFor(string host)
	{
		lock (Certificates)
		{
			if (Certificates.TryGetValue(host, out var known)) return known;
			using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
			var request = new CertificateRequest("CN=" + host, key, HashAlgorithmName.SHA256);
			var names = new SubjectAlternativeNameBuilder();
			names.AddDnsName(host);
			request.CertificateExtensions.Add(names.Build());
			request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
			request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature, true));
			request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
			request.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromCertificate(_ca, true, false));
			using var signed = request.Create(_ca, DateTimeOffset.UtcNow.AddDays(-1), _ca.NotAfter, RandomNumberGenerator.GetBytes(16));
			using var withKey = signed.CopyWithPrivateKey(key);
			var leaf = X509CertificateLoader.LoadPkcs12(withKey.Export(X509ContentType.Pfx), null);
			return Certificates[host] = SslStreamCertificateContext.Create(leaf, new X509Certificate2Collection(_ca), offline: true);
		}
	}
}

/// <summary>Just enough HTTP/1.1 for the clients the library uses: heads, Content-Length and chunked bodies, keep-alive.</summary>
public static class Http
{
	public record struct Head(string Method, string Target, Dictionary<string, string> Headers);

	public static async Task<Head?> ReadHead(Stream stream)
	{
		var bytes = new List<byte>();
		var one = new byte[1];
		while (bytes.Count < 4 || bytes[^1] != '\n' || bytes[^2] != '\r' || bytes[^3] != '\n' || bytes[^4] != '\r')
		{
			if (await stream.ReadAsync(one) == 0) return null;
			bytes.Add(one[0]);
			if (bytes.Count > 65536) throw new IOException("Request head too large");
		}
		string[] lines = Encoding.ASCII.GetString(bytes.ToArray()).Split("\r\n", StringSplitOptions.RemoveEmptyEntries);
		string[] first = lines[0].Split(' ');
		var headers = new Dictionary<string, string>();
		foreach (string line in lines.Skip(1))
		{
			int colon = line.IndexOf(':');
			// A header sent twice keeps only its last value, where HTTP would join the values with
			// commas.
			if (colon > 0) headers[line[..colon].Trim().ToLowerInvariant()] = line[(colon + 1)..].Trim();
		}
		return new Head(first[0], first[1], headers);
	}

	public static async Task<Request> ReadRequest(Stream stream, Head head, string tlsHost)
	{
		if (head.Headers.GetValueOrDefault("expect")?.Equals("100-continue", StringComparison.OrdinalIgnoreCase) == true)
			await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
		byte[] body;
		if (head.Headers.GetValueOrDefault("transfer-encoding")?.Contains("chunked", StringComparison.OrdinalIgnoreCase) == true)
		{
			var all = new MemoryStream();
			while (true)
			{
				string sizeLine = await ReadLine(stream);
				int size = Convert.ToInt32(sizeLine.Split(';')[0].Trim(), 16);
				// After the last chunk only one line is read and the body ends, so trailer fields,
				// which HTTP/1.1 allows there, are not taken apart.
				if (size == 0) { await ReadLine(stream); break; }
				all.Write(await ReadExactly(stream, size));
				await ReadLine(stream);
			}
			body = all.ToArray();
		}
		else
		{
			body = await ReadExactly(stream, int.Parse(head.Headers.GetValueOrDefault("content-length") ?? "0"));
		}
		string target = head.Target;
		string host = tlsHost ?? head.Headers.GetValueOrDefault("host")?.Split(':')[0];
		if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
		{
			var uri = new Uri(target);
			host = uri.Host;
			target = uri.PathAndQuery;
		}
		int q = target.IndexOf('?');
		return new Request(head.Method, host?.ToLowerInvariant(), q < 0 ? target : target[..q], q < 0 ? "" : target[(q + 1)..], head.Headers, body);
	}

	private static async Task<string> ReadLine(Stream stream)
	{
		var bytes = new List<byte>();
		var one = new byte[1];
		while (bytes.Count < 2 || bytes[^1] != '\n' || bytes[^2] != '\r')
		{
			if (await stream.ReadAsync(one) == 0) throw new IOException("Connection closed");
			bytes.Add(one[0]);
		}
		return Encoding.ASCII.GetString(bytes.ToArray(), 0, bytes.Count - 2);
	}

	private static async Task<byte[]> ReadExactly(Stream stream, int count)
	{
		var buffer = new byte[count];
		await stream.ReadExactlyAsync(buffer);
		return buffer;
	}

	public static async Task Write(Stream stream, Response response)
	{
		// The reason phrase is the HttpStatusCode name, so 404 goes out as NotFound rather than
		// the standard Not Found.
		var head = new StringBuilder($"HTTP/1.1 {response.Status} {(HttpStatusCode)response.Status}\r\n");
		head.Append($"Content-Type: {response.ContentType}\r\nContent-Length: {response.Body.Length}\r\n");
		foreach (var header in response.Headers ?? new()) head.Append($"{header.Key}: {header.Value}\r\n");
		head.Append("\r\n");
		await stream.WriteAsync(Encoding.ASCII.GetBytes(head.ToString()));
		await stream.WriteAsync(response.Body);
		await stream.FlushAsync();
	}

	/// <summary>Reads application/x-www-form-urlencoded text (or a query string); a repeated key keeps its last value.</summary>
	public static Dictionary<string, string> ParseForm(string text)
	{
		var values = new Dictionary<string, string>();
		foreach (string pair in (text ?? "").Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			string key = Uri.UnescapeDataString((eq < 0 ? pair : pair[..eq]).Replace('+', ' '));
			values[key] = eq < 0 ? "" : Uri.UnescapeDataString(pair[(eq + 1)..].Replace('+', ' '));
		}
		return values;
	}
}
