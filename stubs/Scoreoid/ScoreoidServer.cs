// Stand-in for the Scoreoid high-score service (https://www.scoreoid.com/api/...): a small HTTP server on a
// loopback port that keeps players and their best scores (in a file, as a server keeps them across runs) and answers the form posts the game sends
// (createPlayer, getPlayerRank, createScore, countPlayers, getBestScores) in Scoreoid's XML.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;

namespace Scoreoid
{
	public class ScoreoidServer
	{
		class Player { public string name; public long best; public int bestSeq; public int order; }

		readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
		readonly object gate = new object();
		HttpListener listener;
		Thread thread;
		int seq;

		public string Address { get; private set; }

		readonly string file;

		// file: where the players and their best scores are kept ("name<TAB>score" lines), read now if it exists.
		public ScoreoidServer(string file)
		{
			this.file = file;
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
				{
					string[] parts = line.Split('\t');
					if (parts.Length == 2) Add(parts[0], long.Parse(parts[1], CultureInfo.InvariantCulture));
				}
		}

		void Save()
		{
			File.WriteAllLines(file, players.Values.OrderBy(x => x.bestSeq).Select(x => x.name + "\t" + x.best.ToString(CultureInfo.InvariantCulture)));
		}

		public void Start()
		{
			// HttpListener can't take port 0: ask the system for a free port first.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Address = "http://127.0.0.1:" + port;
			listener = new HttpListener();
			listener.Prefixes.Add(Address + "/");
			listener.Start();
			thread = new Thread(Serve) { IsBackground = true, Name = "ScoreoidServer" };
			thread.Start();
		}

		public void Stop()
		{
			if (listener == null) return;
			listener.Close();
			thread.Join(2000);
			listener = null;
		}

		void Serve()
		{
			var l = listener;
			while (true)
			{
				HttpListenerContext ctx;
				try { ctx = l.GetContext(); }
				catch (Exception) { return; } // listener stopped
				try
				{
					string body;
					using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
					var form = ParseForm(body);
					string xml;
					int status = 200;
					string path = ctx.Request.Url.AbsolutePath.TrimEnd('/');
					if (ctx.Request.HttpMethod != "POST" || !path.StartsWith("/api/")) { status = 404; xml = "<error>Unknown API method</error>"; }
					else lock (gate) xml = Answer(path.Substring(5), form, out status);
					var bytes = Encoding.UTF8.GetBytes(xml);
					ctx.Response.StatusCode = status;
					ctx.Response.ContentType = "text/xml; charset=utf-8";
					ctx.Response.ContentLength64 = bytes.Length;
					ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
					ctx.Response.Close();
				}
				catch (Exception) { try { ctx.Response.Abort(); } catch (Exception) { } }
			}
		}

		static Dictionary<string, string> ParseForm(string body)
		{
			var form = new Dictionary<string, string>();
			foreach (var pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return form;
		}

		/// <summary>
		/// Reads only the username, score, order_by, order and limit fields of the form and never
		/// looks at api_key or game_id, so any request is answered, unlike the Scoreoid service,
		/// which rejects a request without a valid key and game id. Every answer is XML, whatever
		/// response format the request names.
		/// </summary>
		string Answer(string method, Dictionary<string, string> form, out int status)
		{
			status = 200;
			form.TryGetValue("username", out string name);
			long score = 0;
			bool hasScore = form.TryGetValue("score", out string s) && long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out score);
			switch (method)
			{
				case "createPlayer":
					if (string.IsNullOrEmpty(name)) return "<error>Username is required</error>";
					if (players.ContainsKey(name)) return "<error>Username already taken</error>";
					Add(name, hasScore ? score : 0);
					Save();
					return "<success>The player has been created</success>";
				case "createScore":
					if (string.IsNullOrEmpty(name)) return "<error>Username is required</error>";
					if (!hasScore) return "<error>Score is required</error>";
					if (!players.TryGetValue(name, out Player p)) Add(name, score);
					else if (score > p.best) { p.best = score; p.bestSeq = ++seq; }
					Save();
					return "<success>The score has been saved</success>";
				case "getPlayerRank":
					if (name == null || !players.ContainsKey(name)) return "<error>Player not found</error>";
					return "<rank>" + (Ranked("score", "desc").FindIndex(x => x.name == name) + 1) + "</rank>";
				case "countPlayers":
					return "<players>" + players.Count + "</players>";
				case "getBestScores":
					form.TryGetValue("order_by", out string orderBy);
					form.TryGetValue("order", out string order);
					var list = Ranked(orderBy ?? "score", order ?? "desc");
					int first = 1, last = list.Count;
					if (form.TryGetValue("limit", out string limit) && !string.IsNullOrEmpty(limit))
					{
						var parts = limit.Split(',');
						if (parts.Length == 1) int.TryParse(parts[0], out last);
						else { int.TryParse(parts[0], out first); int.TryParse(parts[1], out last); }
					}
					var sb = new StringBuilder("<scores>");
					for (int i = Math.Max(first, 1); i <= Math.Min(last, list.Count); i++)
						sb.Append("<player username=\"").Append(SecurityElement.Escape(list[i - 1].name))
							.Append("\"><score score=\"").Append(list[i - 1].best).Append("\"/></player>");
					return sb.Append("</scores>").ToString();
				default:
					status = 404;
					return "<error>Unknown API method</error>";
			}
		}

		void Add(string name, long score)
		{
			players[name] = new Player { name = name, best = score, bestSeq = ++seq, order = players.Count };
		}

		// Players ordered by their best score (or the date of it); ties go to the earlier one. desc: best first.
		List<Player> Ranked(string orderBy, string order)
		{
			bool byDate = orderBy == "date";
			var desc = players.Values.OrderByDescending(x => byDate ? x.bestSeq : x.best).ThenBy(x => x.bestSeq).ThenBy(x => x.order).ToList();
			if (order == "asc") desc.Reverse();
			return desc;
		}
	}
}
