// A plain stand-in for the game's web server (not the real one): answers the .php paths the scripts post to, on 127.0.0.1 only, from what was posted to it (kept in memory).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;

// Players are known by fbid or gcid (a challenge's "chalengie" and "ch2" are such ids); scores are kept
// per userID and level (the best score and the best, lowest, time). Replies have the shapes the scripts read.
public static class GameServer
{
	class Player { public string fbid, gcid, name; }
	class Challenge { public int id; public string from, to, level, time, name, score; }
	class Message { public string to, level, text; }
	class Score { public string userID, fbid, gcid, name, level; public long score; public double time; }

	static readonly object gate = new object();
	static readonly List<Player> players = new List<Player>();
	static readonly List<Challenge> challenges = new List<Challenge>();
	static readonly List<Message> messages = new List<Message>();
	static readonly List<Score> scores = new List<Score>();
	static readonly List<string> receipts = new List<string>();
	static readonly HashSet<string> demos = new HashSet<string>();
	static readonly Random random = new Random();
	static int lastId;
	static HttpListener listener;

	// dotnet run --project stubs/server -- <port>
	public static void Main(string[] args)
	{
		int port;
		if (args.Length != 1 || !int.TryParse(args[0], out port))
		{
			Console.Error.WriteLine("usage: GameServer <port>");
			Environment.Exit(2);
			return;
		}
		Console.WriteLine("GameServer: listening on " + Start(port));
		Thread.Sleep(Timeout.Infinite);
	}

	// Starts with nothing held, on 127.0.0.1:port (0: a free port); returns the address for GAME_SERVER.
	public static string Start(int port)
	{
		Stop();
		lock (gate)
		{
			players.Clear(); challenges.Clear(); messages.Clear(); scores.Clear(); receipts.Clear(); demos.Clear();
			lastId = 0;
		}
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		string address = "http://127.0.0.1:" + port;
		HttpListener on = new HttpListener();
		on.Prefixes.Add(address + "/");
		on.Start();
		listener = on;
		Thread loop = new Thread(() => Serve(on));
		loop.IsBackground = true;
		loop.Start();
		return address;
	}

	public static void Stop()
	{
		if (listener == null) return;
		listener.Close();
		listener = null;
	}

	static void Serve(HttpListener on)
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = on.GetContext(); }
			catch (Exception) { return; }
			try
			{
				string body;
				using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
				string path = context.Request.Url.AbsolutePath;
				string reply;
				lock (gate) reply = Answer(path.Substring(path.LastIndexOf('/') + 1), Form(body));
				byte[] data = Encoding.UTF8.GetBytes(reply ?? "Not Found");
				context.Response.StatusCode = reply == null ? 404 : 200;
				context.Response.ContentType = "text/plain; charset=utf-8";
				context.Response.ContentLength64 = data.Length;
				context.Response.OutputStream.Write(data, 0, data.Length);
				context.Response.Close();
			}
			catch (Exception) { context.Response.Abort(); }
		}
	}

	static Dictionary<string, string> Form(string body)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		foreach (string pair in body.Split('&'))
		{
			if (pair.Length == 0) continue;
			int eq = pair.IndexOf('=');
			form[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
		}
		return form;
	}

	static string Answer(string page, Dictionary<string, string> f)
	{
		switch (page)
		{
		case "adduser.php":
			Remember(f);
			return "OK";
		case "receipt.php":
			receipts.Add(Field(f, "UserID") + " " + Field(f, "productIdentifier") + " " + Field(f, "device"));
			return "OK";
		case "updateScore.php":
			Remember(f);
			PostScore(f);
			return "OK";
		case "postChallenge.php":
			return Open(Field(f, "ch2"), f);
		case "postRandomChallenge.php":
			List<Player> others = players.FindAll(p => !Is(f, p.fbid, p.gcid));
			if (others.Count == 0) return "No players";
			Player pick = others[random.Next(others.Count)];
			return Open(Key(pick.fbid, pick.gcid), f);
		case "createDemoChallenge.php":
			string me = Key(Field(f, "fbid"), Field(f, "gcid"));
			if (me == "" || !demos.Add(me)) return "present";
			challenges.Add(new Challenge { id = ++lastId, from = "Dad", to = me, level = "level 1", time = "40", name = "Dad", score = "100" });
			return "Inserted";
		case "postChallengeClose.php":
			challenges.RemoveAll(c => c.id.ToString() == Field(f, "id"));
			if (Field(f, "return") == "True") Open(Field(f, "ch2"), f);
			return "OK";
		case "deleteChallenge.php":
			challenges.RemoveAll(c => c.id.ToString() == Field(f, "id"));
			return "OK";
		case "checkAllChallenges.php":
			return Challenges(f, null);
		case "requestChalenges.php":
			return Challenges(f, Field(f, "levelid"));
		case "checkNotifications.php":
			StringBuilder xml = new StringBuilder("<messages>");
			foreach (Message m in messages.FindAll(m => Is(f, m.to, m.to)))
				xml.Append("<message id=\"" + Esc(m.level) + "\">" + Esc(m.text) + "</message>");
			messages.RemoveAll(m => Is(f, m.to, m.to));
			return xml.Append("</messages>").ToString();
		case "getFriendsScores.php":
			StringBuilder list = new StringBuilder("<friendsScores>");
			foreach (string id in Field(f, "friendslist").Split(','))
			{
				Score s = id == "" ? null : scores.Find(x => x.level == Field(f, "levelid") && (x.fbid == id || x.gcid == id));
				if (s != null) list.Append("<score id=\"" + Esc(id) + "\" name=\"" + Esc(s.name) + "\" score=\"" + s.score + "\" time=\"" + s.time.ToString(CultureInfo.InvariantCulture) + "\"/>");
			}
			return list.Append("</friendsScores>").ToString();
		case "requestGlobalRank.php":
			Score mine = scores.Find(x => x.level == Field(f, "levelid") && x.userID == Field(f, "userID"));
			if (mine == null) return "";
			return (1 + scores.FindAll(x => x.level == mine.level && x.score > mine.score).Count).ToString();
		}
		return null;
	}

	// An open challenge from the poster to the player "to" on the posted level, with a notification for that player.
	static string Open(string to, Dictionary<string, string> f)
	{
		string from = Key(Field(f, "fbid"), Field(f, "gcid")), level = Field(f, "levelid");
		if (challenges.Exists(c => c.from == from && c.to == to && c.level == level)) return "present";
		challenges.Add(new Challenge { id = ++lastId, from = from, to = to, level = level, time = Field(f, "time"), name = Field(f, "name"), score = Field(f, "score") });
		messages.Add(new Message { to = to, level = level, text = Field(f, "name") + " has challenged you in " + level + "!" });
		return "Inserted";
	}

	// The open challenges for the asking player (on one level when given), grouped by level.
	static string Challenges(Dictionary<string, string> f, string level)
	{
		List<Challenge> open = challenges.FindAll(c => Is(f, c.to, c.to) && (level == null || c.level == level));
		open.Sort((a, b) => a.level != b.level ? string.CompareOrdinal(a.level, b.level) : a.id - b.id);
		StringBuilder xml = new StringBuilder("<challenges>");
		foreach (Challenge c in open)
			xml.Append("<challenge id=\"" + c.id + "\" level=\"" + Esc(c.level) + "\" chalengie=\"" + Esc(c.from) + "\" time=\"" + Esc(c.time) + "\" name=\"" + Esc(c.name) + "\" score=\"" + Esc(c.score) + "\"/>");
		return xml.Append("</challenges>").ToString();
	}

	static void Remember(Dictionary<string, string> f)
	{
		string fbid = Field(f, "fbid"), gcid = Field(f, "gcid"), name = Field(f, "name");
		if (fbid == "" && gcid == "") return;
		Player p = players.Find(x => Is(f, x.fbid, x.gcid));
		if (p == null) players.Add(p = new Player { fbid = "", gcid = "", name = "" });
		if (fbid != "") p.fbid = fbid;
		if (gcid != "") p.gcid = gcid;
		if (name != "") p.name = name;
	}

	static void PostScore(Dictionary<string, string> f)
	{
		long score;
		double time;
		long.TryParse(Field(f, "score"), NumberStyles.Integer, CultureInfo.InvariantCulture, out score);
		double.TryParse(Field(f, "time"), NumberStyles.Float, CultureInfo.InvariantCulture, out time);
		Score s = scores.Find(x => x.userID == Field(f, "userID") && x.level == Field(f, "levelid"));
		if (s == null) scores.Add(s = new Score { userID = Field(f, "userID"), level = Field(f, "levelid"), score = score, time = time });
		s.fbid = Field(f, "fbid");
		s.gcid = Field(f, "gcid");
		s.name = Field(f, "name");
		if (score > s.score) s.score = score;
		if (time < s.time) s.time = time;
	}

	// Whether the ids fbid/gcid are the posting player's.
	static bool Is(Dictionary<string, string> f, string fbid, string gcid)
	{
		return (fbid != "" && fbid == Field(f, "fbid")) || (gcid != "" && gcid == Field(f, "gcid"));
	}

	static string Key(string fbid, string gcid)
	{
		return fbid != "" ? fbid : gcid;
	}

	static string Field(Dictionary<string, string> f, string name)
	{
		string value;
		return f.TryGetValue(name, out value) ? value : "";
	}

	static string Esc(string text)
	{
		return SecurityElement.Escape(text);
	}
}
