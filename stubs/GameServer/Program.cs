// Stand-in for the game's own server: keeps each player's best score (the higher one), owned skins
// (the union) and pending offerwall credits in memory, over HTTP on 127.0.0.1.
// Start: dotnet run --project stubs/GameServer [PORT]   (default 8787)
// Requests carry form fields (POST body) or query parameters; replies are plain text "key=value" lines.
//   /sync    user, best, skins ("name:0|1,...")  -> "best=N" and "skins=name:1,..." (merged)
//   /skins   user, skins                         -> "skins=name:1,..." (merged)
//   /score   user, best                          -> "best=N" (merged)
//   /credits user                                -> "credits=N" (pending credits, handed out once)
//   /offerwall/credit?user=U&amount=N  (stands for the offerwall provider's callback) -> "credits=N" pending
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public class GameServer {
	class Player { public int best; public HashSet<string> skins = new HashSet<string>(); public int credits; }

	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
	public int Port { get; private set; }

	public GameServer(int port) {
		Port = port;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
	}

	public void Start() {
		listener.Start();
		Console.WriteLine("GameServer listening on http://127.0.0.1:" + Port + "/");
		new Thread(Loop) { IsBackground = true }.Start();
	}

	public void Stop() {
		try { listener.Abort(); } catch (Exception) { }
	}

	void Loop() {
		while (listener.IsListening) {
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); } catch (Exception) { return; }
			try { Handle(ctx); } catch (Exception e) { Reply(ctx, 500, "error=" + e.Message); }
		}
	}

	void Handle(HttpListenerContext ctx) {
		var req = ctx.Request;
		NameValueCollection f = HttpUtility.ParseQueryString(req.Url.Query);
		if (req.HasEntityBody) {
			using (var r = new StreamReader(req.InputStream, req.ContentEncoding)) f.Add(HttpUtility.ParseQueryString(r.ReadToEnd()));
		}
		string path = req.Url.AbsolutePath.TrimEnd('/'), user = f["user"];
		if (string.IsNullOrEmpty(user)) { Reply(ctx, 400, "error=no user"); return; }
		string body;
		lock (players) {
			if (!players.TryGetValue(user, out Player p)) players[user] = p = new Player();
			switch (path) {
			case "/sync": MergeBest(p, f["best"]); MergeSkins(p, f["skins"]); body = "best=" + p.best + "\nskins=" + Skins(p); break;
			case "/skins": MergeSkins(p, f["skins"]); body = "skins=" + Skins(p); break;
			case "/score": MergeBest(p, f["best"]); body = "best=" + p.best; break;
			case "/credits": body = "credits=" + p.credits; p.credits = 0; break;
			case "/offerwall/credit":
				if (!int.TryParse(f["amount"], out int amount) || amount < 0) { Reply(ctx, 400, "error=bad amount"); return; }
				p.credits += amount; body = "credits=" + p.credits; break;
			default: Reply(ctx, 404, "error=not found"); return;
			}
		}
		Console.WriteLine("GameServer " + path + " " + user + ": " + body.Replace("\n", " "));
		Reply(ctx, 200, body);
	}

	static void MergeBest(Player p, string best) {
		if (int.TryParse(best, out int b) && b > p.best) p.best = b;
	}

	static void MergeSkins(Player p, string skins) {
		if (string.IsNullOrEmpty(skins)) return;
		foreach (string entry in skins.Split(',')) {
			string[] kv = entry.Split(':');
			string name = kv[0].Trim();
			if (name.Length > 0 && (kv.Length < 2 || kv[1].Trim() == "1" || kv[1].Trim().ToLowerInvariant() == "true")) p.skins.Add(name);
		}
	}

	static string Skins(Player p) {
		return string.Join(",", p.skins.OrderBy(s => s).Select(s => s + ":1"));
	}

	static void Reply(HttpListenerContext ctx, int status, string body) {
		try {
			byte[] data = Encoding.UTF8.GetBytes(body + "\n");
			ctx.Response.StatusCode = status;
			ctx.Response.KeepAlive = false;
			ctx.Response.ContentType = "text/plain; charset=utf-8";
			ctx.Response.ContentLength64 = data.Length;
			ctx.Response.OutputStream.Write(data, 0, data.Length);
			ctx.Response.Close();
		} catch (Exception) { }
	}

	public static void Main(string[] args) {
		int port = args.Length > 0 ? int.Parse(args[0]) : 8787;
		var server = new GameServer(port);
		server.Start();
		var done = new ManualResetEvent(false);
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
		done.WaitOne();
		server.Stop();
	}
}
