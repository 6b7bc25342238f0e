// Stand-in for the Scoreoid leaderboard server: createPlayer, createScore, getPlayer and getTopPlayers, answered
// in XML from players kept in memory while it runs. It listens on 127.0.0.1 only and takes any api_key and game_id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Web;

public static class ScoreoidServer
{
	public const int DefaultPort = 8765;

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : DefaultPort;
		Listen(port);
		Console.WriteLine("Leaderboard stand-in listening on http://127.0.0.1:" + port);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>
	/// Serves on a thread of its own until the listener is stopped.
	/// </summary>
	public static HttpListener Listen(int port)
	{
		Dictionary<string, List<int>> players = new Dictionary<string, List<int>>();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() => {
			try
			{
				while (true)
					Serve(listener.GetContext(), players);
			}
			catch (HttpListenerException) {}
			catch (ObjectDisposedException) {}
		}) { IsBackground = true }.Start();
		return listener;
	}

	private static void Serve(HttpListenerContext context, Dictionary<string, List<int>> players)
	{
		var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
		string name = form["username"] ?? "";
		int score, limit;
		int.TryParse(form["score"], out score);
		string answer;
		switch (context.Request.Url.Segments.Last())
		{
			case "createPlayer":
				if (players.ContainsKey(name))
					answer = "<error>A player with that username already exists</error>";
				else
				{
					players[name] = new List<int> { score };
					answer = "<success>The player has been created</success>";
				}
				break;
			case "createScore":
				if (!players.ContainsKey(name))
					players[name] = new List<int>();
				players[name].Add(score);
				answer = "<success>The score has been created</success>";
				break;
			case "getPlayer":
				answer = players.ContainsKey(name) ? Player(name, players[name]) : "<error>Player not found</error>";
				break;
			case "getTopPlayers":
				if (!int.TryParse(form["limit"], out limit))
					limit = players.Count;
				answer = "<players>" + string.Concat(players.OrderByDescending(p => p.Value.Max()).Take(limit).Select(p => Player(p.Key, p.Value))) + "</players>";
				break;
			default:
				answer = "<error>Unknown method</error>";
				break;
		}
		byte[] body = Encoding.UTF8.GetBytes(answer);
		context.Response.ContentType = "text/xml";
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	/// <summary>
	/// A player with the best of its scores.
	/// </summary>
	private static string Player(string name, List<int> scores)
	{
		return "<player username=\"" + SecurityElement.Escape(name) + "\"><score score=\"" + scores.Max() + "\"/></player>";
	}
}
