// Stand-in of the game's HTTP servers (master, game, notice, language pack): an HttpListener on 127.0.0.1 that answers
// each request path with the reply set for it by the caller, else, when it serves a reply folder, the file named after
// the path ("sys/servers/" -> sys/servers.json, "static/cli/ZCExtLang.txt" -> static/cli/ZCExtLang.txt) or 404 Not
// Found, else {"rc":"0"}. It stores and computes nothing; it keeps each request's path and form fields for the caller.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServer : IDisposable
{
	public class Request
	{
		public string path;
		public Dictionary<string, string> form;
	}

	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, string> replies = new Dictionary<string, string>();
	readonly List<Request> requests = new List<Request>();
	readonly string folder;
	public readonly int port;

	/// <summary>"http://127.0.0.1:port/", the base that the game's addresses point at.</summary>
	public string Url { get { return "http://127.0.0.1:" + port + "/"; } }

	public GameServer(string replyFolder = null, int port = 0)
	{
		folder = replyFolder;
		if (port == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		this.port = port;
		listener.Prefixes.Add(Url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	/// <summary>Sets the reply for a path, given as the code builds it ("user/login/"); null answers 404 Not Found.</summary>
	public void Reply(string path, string body) { lock (replies) replies[path.Trim('/')] = body; }

	/// <summary>The requests received so far, oldest first.</summary>
	public List<Request> Requests { get { lock (requests) return requests.ToList(); } }

	/// <summary>The last request made to a path, or null.</summary>
	public Request Last(string path) { return Requests.LastOrDefault(r => r.path == path.Trim('/')); }

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); } catch (Exception) { return; }
			string path = context.Request.Url.AbsolutePath.Trim('/');
			string body;
			using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
			var form = new Dictionary<string, string>();
			foreach (var pair in body.Split('&').Where(p => p.Length > 0))
			{
				var kv = pair.Split(new[] { '=' }, 2);
				form[Uri.UnescapeDataString(kv[0].Replace('+', ' '))] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
			}
			lock (requests) requests.Add(new Request { path = path, form = form });
			Console.WriteLine("game server: " + path + " " + string.Join("&", form.Select(f => f.Key + "=" + f.Value)));
			string reply = ReplyFor(path);
			if (reply == null) context.Response.StatusCode = 404;
			var bytes = Encoding.UTF8.GetBytes(reply ?? "");
			context.Response.ContentType = "text/plain; charset=utf-8";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	string ReplyFor(string path)
	{
		lock (replies) if (replies.TryGetValue(path, out var set)) return set;
		if (folder == null) return "{\"rc\":\"0\"}";
		foreach (var file in new[] { Path.Combine(folder, path), Path.Combine(folder, path + ".json") })
			if (File.Exists(file)) return File.ReadAllText(file);
		return null;
	}

	public void Dispose() { listener.Close(); }
}
