using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

// The game as a person runs it: the server stand-in on a free loopback port, the built program as a
// child process with its own data folder, fed device commands on standard input.
public sealed class GameSession : IDisposable
{
	static GameServer.Server server;
	static int port;
	readonly Process process;
	public readonly string DataDir;

	public static int Port
	{
		get
		{
			if (server == null)
			{
				TcpListener l = new TcpListener(IPAddress.Loopback, 0);
				l.Start();
				port = ((IPEndPoint)l.LocalEndpoint).Port;
				l.Stop();
				server = new GameServer.Server();
				server.Start(port);
			}
			return port;
		}
	}

	// The server stand-in (started on first use), to seed a user and read what it then holds.
	public static GameServer.Server Server { get { return Port != 0 ? server : null; } }

	// In-process tests' PlayerPrefs go to a temporary data folder, not into the server stand-in's data folder beside the tests.
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void InProcessData()
	{
		if (Environment.GetEnvironmentVariable("GAME_DATA") == null) Environment.SetEnvironmentVariable("GAME_DATA", Directory.CreateTempSubdirectory("game").FullName);
	}

	public GameSession(string dataDir = null)
	{
		DataDir = dataDir ?? Directory.CreateTempSubdirectory("game").FullName;
		string dir = AppContext.BaseDirectory;
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "exec --runtimeconfig \"" + Path.Combine(dir, "Game.Tests.runtimeconfig.json")
			+ "\" \"" + Path.Combine(dir, "Game.dll") + "\"")
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			StandardOutputEncoding = Encoding.UTF8, WorkingDirectory = DataDir,
		};
		info.Environment["GAME_SERVER"] = "http://127.0.0.1:" + Port + "/";
		info.Environment["GAME_DATA"] = DataDir;
		info.Environment["GAME_SPEED"] = "4";
		process = Process.Start(info);
		process.ErrorDataReceived += (s, e) => { if (e.Data != null) Log.AppendLine(e.Data); };
		process.BeginErrorReadLine();
	}

	public readonly StringBuilder Log = new StringBuilder();

	// Sends one command and answers what the program printed for it.
	public string Send(string command)
	{
		process.StandardInput.WriteLine(command);
		process.StandardInput.Flush();
		StringBuilder output = new StringBuilder();
		string line;
		while ((line = process.StandardOutput.ReadLine()) != null && line != "#done")
		{
			output.AppendLine(line);
		}
		return output.ToString();
	}

	// Waits until the screen shows the text, up to the given seconds of game time.
	public string WaitFor(string text, int seconds = 30)
	{
		string screen = Send("screen");
		for (int i = 0; i < seconds && !screen.Contains(text); i++)
		{
			Send("wait 1");
			screen = Send("screen");
		}
		return screen;
	}

	// Whether the program has ended (Application.Quit) within the given time.
	public bool Exited(int milliseconds)
	{
		return process.WaitForExit(milliseconds);
	}

	public void Dispose()
	{
		try
		{
			process.StandardInput.WriteLine("quit");
			process.StandardInput.Close();
			if (!process.WaitForExit(10000)) process.Kill(true);
		}
		catch (Exception) { }
	}
}
