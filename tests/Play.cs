using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

// The scripts keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example as a player does: its commands on standard input, what it prints read back.
/// </summary>
public static class Play
{
	// Commands that the tests share: the ragdoll at rest until the dialog opens, and taps on dialog buttons.
	public const string Rest = "crash; ragdoll 0; wait 3";
	public const string Submit = "tap 761 538; wait 0.1";
	public const string Skip = "tap 505 538; wait 0.1";
	public const string Menu = "tap 496 565";
	public const string TryAgain = "tap 797 565";
	/// <summary>
	/// An ad shown, as the ad stand-ins print it.
	/// </summary>
	public const string Ad = @"\[ad\] (LeadBolt|Chartboost|Airpush) (Show|show|Play|start)";

	/// <summary>
	/// The screens that the output prints, each ending with the camera's line, and what follows the last.
	/// </summary>
	public static string[] Screens(string output)
	{
		return output.Split("camera at");
	}

	public static int FreePort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	/// <summary>
	/// The example's output for these commands, with the leaderboard at this port (nothing listening by default).
	/// </summary>
	public static string Game(string commands, int port = 0, string bike = "HayabusaBike")
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", new[] { Path.Combine(AppContext.BaseDirectory, "Example.dll"), bike });
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.Environment["LEADERBOARD_URL"] = "http://127.0.0.1:" + (port == 0 ? FreePort() : port);
		using (Process process = Process.Start(start))
		{
			process.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}
	}
}
