// Stand-in for the game's analytics server: an HTTP listener on 127.0.0.1 that answers each POST
// with 200, appends its body as one line to analytics.jsonl in the folder it is given, and reports
// how many entries it received and their DeadAt values.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;

public class AnalyticsStandIn
{
	private readonly HttpListener listener = new HttpListener();
	private readonly string file;
	private readonly Action<string> report;

	public AnalyticsStandIn(int port, string folder, Action<string> report)
	{
		file = Path.Combine(folder, "analytics.jsonl");
		this.report = report;
		Directory.CreateDirectory(folder);
		listener.Prefixes.Add($"http://127.0.0.1:{port}/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	/// <summary>
	/// A loopback port that nothing listens on now, for the caller to choose.
	/// </summary>
	public static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	private void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context = listener.GetContext();
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			if (context.Request.HttpMethod == "POST")
			{
				File.AppendAllText(file, body.ReplaceLineEndings(" ") + "\n");
				JsonElement[] entries = JsonDocument.Parse(body).RootElement.EnumerateArray().ToArray();
				report($"analytics received {entries.Length} entries, DeadAt: {string.Join(", ", entries.Select(entry => entry.GetProperty("DeadAt").GetString()))}");
			}
			context.Response.StatusCode = 200;
			context.Response.Close();
		}
	}
}
