/*
 * Tests the example's leaderboard flow against a local score server. xUnit builds a new instance
 * for each test, so each test gets its own listener on a free port. Tests seed players over HTTP,
 * run the example as a child process with scripted commands, and check the printed screens. The
 * last test stops the server first to reach the error path.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

public class LeaderboardTests : IDisposable
{
	/// <summary>
	/// The port is picked in the field initializer, so the server and every game run in this test
	/// use the same one.
	/// </summary>
	private readonly int port = Play.FreePort();
	private readonly HttpListener server;

	public LeaderboardTests()
	{
		server = ScoreoidServer.Listen(port);
	}

	public void Dispose()
	{
		server.Stop();
	}

	private void CreatePlayer(string name, int score)
	{
		// Wait blocks so the player exists before the game process starts.
		new HttpClient().PostAsync("http://127.0.0.1:" + port + "/v1/createPlayer", new StringContent("username=" + name + "&score=" + score, null, "application/x-www-form-urlencoded")).Wait();
	}

	[Fact]
	public void StartFetchesTheLeaderboardTop()
	{
		CreatePlayer("Ace", 42);
		CreatePlayer("Bea", 7);
		string output = Play.Game("offline; " + Play.Rest + "; screen", port);
		// Ace's 42, not Bea's 7, is expected in the label at 627,450.
		Assert.Contains("label \"42\" at 627,450", output);
	}

	[Fact]
	public void SignUpRegistersTheNameAndATakenNameRelabelsThePrompt()
	{
		string output = Play.Game(Play.Rest + "; screen; type Bob; " + Play.Submit + "; screen", port);
		string[] screens = Play.Screens(output);
		Assert.Contains("label \"Enter Your Name\"", screens[0]);
		Assert.Contains("Request Completed!", screens[1]);
		Assert.Contains("texture GameOverBg", screens[1]);
		Assert.DoesNotContain("PopupNameBg", screens[1]);
		// A second run against the same server, so Bob is already registered from the first run.
		string taken = Play.Game(Play.Rest + "; type Bob; " + Play.Submit + "; screen", port);
		Assert.Contains("label \"Bob already exists enter another name.\"", taken);
		Assert.Contains("texture PopupNameBg", taken);
	}

	[Fact]
	public void ARegisteredPlayerSendsOnlyABetterScore()
	{
		string run = "; " + Play.Rest + "; screen; " + Play.TryAgain;
		// The first run types Ann and submits in place of its screen command. Across all runs,
		// only one "Sending Score" may appear.
		string output = Play.Game("coin 1" + run.Replace("screen", "type Ann; " + Play.Submit) + "; coin 1; coin 1" + run + run, port);
		string[] screens = Play.Screens(output);
		Assert.Single(Regex.Matches(output, "Sending Score"));
		Assert.DoesNotContain("PopupNameBg", screens[0]);
		Assert.Contains("label \"2\" at 627,450", screens[1]);
	}

	[Fact]
	public void GetPlayerLogsTheAnswer()
	{
		CreatePlayer("DefaultPlayer", 9);
		// GetPlayer runs in this process, so the URL is set here rather than passed to a child
		// process.
		Environment.SetEnvironmentVariable("LEADERBOARD_URL", "http://127.0.0.1:" + port);
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		IEnumerator routine = new GameGUI().GetPlayer();
		// Drains the coroutine synchronously. The console is restored before the assertion, so
		// later writes go to the real console.
		while (routine.MoveNext()) {}
		Console.SetOut(console);
		Assert.Equal("request completed!: <player username=\"DefaultPlayer\"><score score=\"9\"/></player>\n", output.ToString());
	}

	[Fact]
	public void WithNoServerTheWwwErrorPathKeepsThePrompt()
	{
		// With the listener stopped, nothing answers on this port.
		server.Stop();
		string output = Play.Game(Play.Rest + "; type Bob; " + Play.Submit + "; screen", port);
		Assert.Equal(2, Regex.Matches(output, "WWW Error: Connection refused").Count);
		Assert.Contains("label \"Enter Your Name\"", output);
	}
}
