// Stand-in for the game's four servers in one local listener: the app server (/app/...), the
// resource server (files), the deck-builder portal (/api/v1/game_api/...) and the node server's
// socket.io battle relay (/socket.io/), on 127.0.0.1 and a free port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
	public class Server
	{
		public const string AppPrefix = "/app/", DeckBuilderPrefix = "/api/v1/game_api/", NodePrefix = "/socket.io";

		public int Port { get; private set; }
		public string Root => "127.0.0.1:" + Port;
		/// <summary>Folder the resource server serves (the master data and asset files the project ships).</summary>
		public string ResourceRoot { get; private set; }
		public Store Db { get; private set; }
		public Tables Tables { get; private set; }
		public Api Api { get; private set; }
		public Relay Relay { get; private set; }

		HttpListener listener;
		CancellationTokenSource stop;

		/// <summary>Starts the servers. dataDir keeps the saved state (server-state.json); null keeps it in memory only.</summary>
		public static Server Start(string dataDir = null)
		{
			string baseDir = AppContext.BaseDirectory;
			var s = new Server { ResourceRoot = Environment.GetEnvironmentVariable("GAME_RESOURCE_DIR") ?? Path.Combine(baseDir, "Data") };
			s.Db = Store.Open(dataDir);
			s.Tables = Tables.Load(s.ResourceRoot, Path.Combine(baseDir, "ServerData", "server.json"));
			s.Api = new Api(s.Db, s.Tables);
			s.Relay = new Relay(s);
			for (int attempt = 0; ; attempt++) {
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				s.Port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				s.listener = new HttpListener();
				s.listener.Prefixes.Add("http://127.0.0.1:" + s.Port + "/");
				try { s.listener.Start(); break; }
				catch (HttpListenerException) { if (attempt > 10) throw; }
			}
			s.stop = new CancellationTokenSource();
			Task.Run(s.Loop);
			return s;
		}

		/// <summary>The host names of the server roots the game names (SystemDefine), without port.</summary>
		public static string[] Hosts => new[] { Wizard.SystemDefine._applicationServerUrl, Wizard.SystemDefine._resourceServerUrl, Wizard.SystemDefine._nodeServerUrl, Wizard.SystemDefine._deckBuilderUrl }
			.Select(u => u.Split('/')[0].Split(':')[0]).Distinct().ToArray();

		/// <summary>The same table as a GAME_HOSTS value, for another Player that should use this server.</summary>
		public string HostSetting => string.Join(";", Hosts.Select(h => h + "=" + Root));

		/// <summary>Points the hosts of the server roots the game names at this server.</summary>
		public void MapHosts()
		{
			foreach (string host in Hosts) UnityEngine.StandIn.HostMap.Set(host, Root);
		}

		public void Stop()
		{
			if (stop == null) return;
			stop.Cancel();
			Relay.CloseAll();
			try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
			lock (Db.Sync) Db.Save();
			stop = null;
		}

		async Task Loop()
		{
			while (stop != null && !stop.IsCancellationRequested) {
				HttpListenerContext ctx;
				try { ctx = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => Serve(ctx));
			}
		}

		async Task Serve(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath;
			try {
				if (path.StartsWith(NodePrefix, StringComparison.OrdinalIgnoreCase)) {
					if (ctx.Request.IsWebSocketRequest) { await Relay.Serve(ctx); return; }
					Reply(ctx, 400, "text/plain", Encoding.UTF8.GetBytes("websocket only"));
				}
				else if (ctx.Request.HttpMethod == "POST" && path.StartsWith(AppPrefix, StringComparison.OrdinalIgnoreCase)) Call(ctx, path.Substring(AppPrefix.Length));
				else if (ctx.Request.HttpMethod == "POST" && path.StartsWith(DeckBuilderPrefix, StringComparison.OrdinalIgnoreCase)) Call(ctx, path.Substring(DeckBuilderPrefix.Length));
				else if (path.StartsWith(AppPrefix + "information/", StringComparison.OrdinalIgnoreCase) || path.StartsWith(AppPrefix + "faq/", StringComparison.OrdinalIgnoreCase)) Reply(ctx, 200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(Page(path.Substring(AppPrefix.Length))));
				else File(ctx, path);
			}
			catch (Exception e) {
				Console.Error.WriteLine("GameServer: " + path + ": " + e);
				try { Reply(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); } catch (Exception) { }
			}
		}

		static void Reply(HttpListenerContext ctx, int status, string type, byte[] body)
		{
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = type;
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		}

		/// <summary>One API call in the client's wire format.</summary>
		void Call(HttpListenerContext ctx, string route)
		{
			byte[] body;
			using (var ms = new MemoryStream()) { ctx.Request.InputStream.CopyTo(ms); body = ms.ToArray(); }
			var req = Wire.Decode(body, ctx.Request.Headers);
			var answer = Api.Handle(route.Trim('/'), req.Params, req.Udid, req.ViewerId, req.Sid);
			Reply(ctx, 200, "text/plain", Encoding.UTF8.GetBytes(Wire.Encode(answer, req)));
		}

		/// <summary>A resource file; when the path is not found as given, its shorter tails are tried (version and platform folders).</summary>
		void File(HttpListenerContext ctx, string path)
		{
			string root = Path.GetFullPath(ResourceRoot);
			string[] parts = Uri.UnescapeDataString(path).Split('/').Where(p => p.Length > 0 && p != "." && p != "..").ToArray();
			for (int skip = 0; skip < parts.Length; skip++) {
				string file = Find(root, parts.Skip(skip));
				if (file == null || !file.StartsWith(root, StringComparison.Ordinal)) continue;
				Reply(ctx, 200, "application/octet-stream", System.IO.File.ReadAllBytes(file));
				return;
			}
			if (path.EndsWith("manifest/assetmanifest", StringComparison.OrdinalIgnoreCase)) { Reply(ctx, 200, "text/plain", Encoding.UTF8.GetBytes(Manifest())); return; }
			Reply(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found: " + path));
		}

		/// <summary>The file under root by its path, each name matched ignoring case (the manifest names files in lower case).</summary>
		static string Find(string root, IEnumerable<string> parts)
		{
			string dir = root;
			foreach (string part in parts) {
				if (!Directory.Exists(dir)) return null;
				dir = Directory.EnumerateFileSystemEntries(dir).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase));
				if (dir == null) return null;
			}
			return System.IO.File.Exists(dir) ? Path.GetFullPath(dir) : null;
		}

		string manifest;

		/// <summary>When the resource folder ships no manifest, one is made from its files: name (without the bundle,
		/// sound or movie folder the client adds back), CRC-32, version, category "common".</summary>
		string Manifest()
		{
			if (manifest != null) return manifest;
			var sb = new StringBuilder();
			string root = Path.GetFullPath(ResourceRoot);
			if (Directory.Exists(root))
				foreach (string f in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)) {
					string name = Path.GetRelativePath(root, f).Replace('\\', '/');
					foreach (string folder in new[] { Wizard.SystemDefine._assetBundleFolder, Wizard.SystemDefine._soundFolder, Wizard.SystemDefine._movieFolder })
						if (name.StartsWith(folder, StringComparison.OrdinalIgnoreCase)) name = name.Substring(folder.Length);
					sb.Append(name.ToLowerInvariant()).Append(',').Append(Cute.Utility.CreateHash(System.IO.File.ReadAllBytes(f))).Append(',').Append(Wizard.SystemDefine._defaultResourceVersionName).Append(",common,\n");
				}
			return manifest = sb.ToString();
		}

		/// <summary>The web pages the client opens on the app server (notices, terms, policy, help...).</summary>
		string Page(string route)
		{
			string name = route.Split('?')[0].Trim('/');
			var sb = new StringBuilder("<html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(name) + "</title></head><body>");
			if (name == "information/top" || name.StartsWith("information/detail"))
				foreach (var n in Tables.C.information.OrderByDescending(n => n.id))
					sb.Append("<h2>" + WebUtility.HtmlEncode(n.title) + "</h2><p>" + WebUtility.HtmlEncode(n.time) + "</p><p>" + WebUtility.HtmlEncode(n.body) + "</p>");
			else sb.Append("<p>" + WebUtility.HtmlEncode(name) + " of the local stand-in server.</p>");
			return sb.Append("</body></html>").ToString();
		}
	}
}
