using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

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

	static readonly HttpClient http = new HttpClient();

	// The server stand-in's whole answer to a post from that terminal (null: none).
	public static string Answer(string path, string terminal, string form = "")
	{
		HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1:" + Port + "/" + path)
			{ Content = new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded") };
		if (terminal != null) request.Headers.Add("t_terminal_id", terminal);
		// A fresh connection each time: one kept idle while a game runs may be closed by the server just as it is reused.
		request.Headers.ConnectionClose = true;
		return http.Send(request).Content.ReadAsStringAsync().Result;
	}

	// Its data_list.
	public static JsonElement Post(string path, string terminal, string form = "")
	{
		return JsonDocument.Parse(Answer(path, terminal, form)).RootElement.GetProperty("data_list");
	}

	// Its error code.
	public static int Code(string path, string terminal, string form = "")
	{
		return Post(path, terminal, form).GetProperty("error_code").GetInt32();
	}

	// A user as the title and tutorial leave one: registered with a starter, logged in today unless not (then
	// the program's login opens the login bonus card), then changed as the test needs. Answers its terminal id.
	internal static string Register(string name = "Player", int starter = 1, bool login = true, Action<GameServer.User> change = null)
	{
		string terminal = Post("title/regist_user", null, "name=" + name).GetProperty("t_terminal_id").GetString();
		Post("tutorial/chara_add", terminal, "m_chara_id=" + starter);
		if (login) Post("title/login", terminal);
		Held(terminal, change);
		return terminal;
	}

	// What the server stand-in holds for that terminal, changed first if asked.
	internal static GameServer.User Held(string terminal, Action<GameServer.User> change = null)
	{
		lock (Server.users)
		{
			GameServer.User u = Server.users[terminal];
			if (change != null) change(u);
			return u;
		}
	}

	// A device holding this terminal id and these PlayerPrefs ints (by default the tutorial finished), at the title.
	public static GameSession Device(string terminal, string ints = "\"tutorial_finish\":1")
	{
		string dir = Directory.CreateTempSubdirectory("game").FullName;
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{\"ints\":{" + ints + "},\"floats\":{},\"strings\":{\"t_terminal_id\":\"" + terminal + "\"}}");
		GameSession game = new GameSession(dir);
		game.Title();
		return game;
	}

	// A returning user (the title/tutorial path is the title tests' job): from the title through the download
	// until my page's news has loaded (its requests done), or what else the screen should show first.
	public static GameSession Returning(string terminal, string ints = "\"tutorial_finish\":1", string until = "Welcome to the server stand-in")
	{
		GameSession game = Device(terminal, ints);
		game.Start();
		game.WaitFor(until);
		game.Settle();
		return game;
	}

	// Past the logo to the title, its first second (when it takes no taps) waited out.
	public string Title()
	{
		WaitFor("logoButton");
		Send("tap logoButton");
		string title = WaitFor("gameStartButton");
		Send("wait 1.5");
		return title;
	}

	// Start pressed at the title, the download's end popup closed.
	public void Start()
	{
		Send("tap gameStartButton");
		WaitFor("POPUP_MES_DL_END", 90);
		Send("tap yesButton");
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
		process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (log) log.AppendLine(e.Data); };
		process.BeginErrorReadLine();
	}

	readonly StringBuilder log = new StringBuilder();

	// The program's log (standard error) so far.
	public string Log { get { lock (log) return log.ToString(); } }

	// The log once it shows the text, up to five seconds: it is read on its own thread, behind the console.
	public string LogFor(string text)
	{
		for (int i = 0; i < 50 && !Log.Contains(text); i++) Thread.Sleep(100);
		return Log;
	}

	// Sends one command and answers what the program printed for it.
	public string Send(string command)
	{
		process.StandardInput.WriteLine(command);
		process.StandardInput.Flush();
		StringBuilder output = new StringBuilder();
		string line;
		while ((line = process.StandardOutput.ReadLine()) != null && line != "#done")
		{
			output.Append(line).Append('\n');
		}
		return output.ToString();
	}

	// Waits until the screen shows the text, up to the given seconds of game time.
	public string WaitFor(string text, int seconds = 30)
	{
		return Until(s => s.Contains(text), seconds);
	}

	// Runs the seconds of game time, then until no request to the server is pending (its loading mark gone), as a
	// person waits for the spinner whose request a slow machine may still be answering.
	public string Settle(int seconds = 1)
	{
		Send("wait " + seconds);
		return Until(s => !s.Contains("LoadingEntity("), 30);
	}

	string Until(Func<string, bool> done, int seconds)
	{
		string screen = Send("screen");
		for (int i = 0; i < seconds && !done(screen); i++)
		{
			Send("wait 1");
			screen = Send("screen");
		}
		return screen;
	}

	// In a party edit with a slot's unit list open: its first unit, OK, then until the party is saved.
	public void PickFirst()
	{
		Send("tap grid/charaIconPrefab/button");
		Send("tap changeCharaPrefab/okButton");
		Settle();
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
