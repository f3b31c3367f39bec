// Stand-in for the game's server: the client's API over HTTP on 127.0.0.1, master data from data/, users in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace GameServer
{
	static class Program
	{
		public static void Main(string[] args)
		{
			Server server = new Server();
			server.Start(args.Length > 0 ? int.Parse(args[0]) : 8780);
			Console.WriteLine("game server stand-in on http://127.0.0.1:" + (args.Length > 0 ? args[0] : "8780") + "/");
			Thread.Sleep(Timeout.Infinite);
		}
	}

	delegate Dictionary<string, object> Handler(Req r);

	// One request: its form fields (query and urlencoded body), the user of its t_terminal_id header, and the server's own address.
	class Req
	{
		public NameValueCollection Form;
		public User User;
		public string Base;
		public string Str(string key) { return Form[key] ?? string.Empty; }
		public int Int(string key) { int v; return int.TryParse(Form[key], out v) ? v : 0; }
		public ulong Id(string key) { ulong v; return ulong.TryParse(Form[key], out v) ? v : 0; }
	}

	public partial class Server
	{
		const string APP_VER = "1.0.2";
		const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
		static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		// Paths answered without a known user.
		static readonly string[] OpenPaths = { "title/get_master", "title/regist_user", "title/check_takeover", "title/takeover" };

		readonly Dictionary<string, Handler> routes = new Dictionary<string, Handler>();
		readonly Dictionary<string, JsonArray> master = new Dictionary<string, JsonArray>();
		internal readonly Dictionary<string, User> users = new Dictionary<string, User>();
		readonly string dataDir;
		readonly Random random = new Random();
		HttpListener listener;
		ulong lastId;

		public Server(string dataDir = null)
		{
			this.dataDir = dataDir ?? Path.Combine(AppContext.BaseDirectory, "data");
			foreach (string file in Directory.GetFiles(this.dataDir, "*.json"))
			{
				master[Path.GetFileNameWithoutExtension(file)] = JsonNode.Parse(File.ReadAllText(file)).AsArray();
			}
			Title();
			Profile();
			Mypage();
			Quest();
			Chara();
			Gacha();
			Shop();
			Online();
		}

		public void Start(int port)
		{
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(Loop) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		void Loop()
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				try { Answer(context); }
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
					if (!(e is ObjectDisposedException)) context.Response.StatusCode = 500;
				}
				context.Response.Close();
			}
		}

		void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string path = request.Url.AbsolutePath.Trim('/');
			Handler handler;
			byte[] body;
			if (routes.TryGetValue(path, out handler))
			{
				Req r = new Req { Form = HttpUtility.ParseQueryString(request.Url.Query), Base = request.Url.GetLeftPart(UriPartial.Authority) + "/" };
				if (request.HasEntityBody)
				{
					r.Form.Add(HttpUtility.ParseQueryString(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd()));
				}
				Dictionary<string, object> data;
				lock (users)
				{
					users.TryGetValue(request.Headers["t_terminal_id"] ?? string.Empty, out r.User);
					if (r.User != null) Normalize(r.User);
					data = r.User == null && !OpenPaths.Contains(path) ? Fail(900004) : handler(r);
					if (!data.ContainsKey("error_code")) data["error_code"] = 0;
					data["app_ver"] = APP_VER;
					data["now_time"] = Now;
					data["is_app_update"] = false;
					data["is_contents_update"] = false;
					body = JsonSerializer.SerializeToUtf8Bytes(new Dictionary<string, object> { ["data_list"] = data }, JsonOptions);
				}
				context.Response.ContentType = "application/json; charset=utf-8";
			}
			else
			{
				// The news number and the content files: plain files under data/'s folders.
				string file = Path.Combine(dataDir, path);
				if (!path.Contains('/') || path.Contains("..") || !File.Exists(file))
				{
					context.Response.StatusCode = 404;
					return;
				}
				body = File.ReadAllBytes(file);
			}
			context.Response.OutputStream.Write(body, 0, body.Length);
		}

		static Dictionary<string, object> Fail(int code)
		{
			return new Dictionary<string, object> { ["error_code"] = code };
		}

		static string Now { get { return DateTime.Now.ToString(TIME_FORMAT); } }

		static DateTime Date(string text)
		{
			return DateTime.Parse(text, CultureInfo.InvariantCulture);
		}

		ulong NewId()
		{
			return ++lastId;
		}

		IEnumerable<JsonObject> Rows(string table)
		{
			return master[table].Select(x => x.AsObject());
		}

		JsonObject Row(string table, int id)
		{
			return Rows(table).FirstOrDefault(x => I(x, "id") == id);
		}

		static int I(JsonObject row, string key)
		{
			return row[key] == null ? 0 : row[key].GetValue<int>();
		}

		static string S(JsonObject row, string key)
		{
			return (string)row[key];
		}

		// The user's tables by their answer keys.
		static Dictionary<string, object> Data(User u, params string[] keys)
		{
			Dictionary<string, object> d = new Dictionary<string, object>();
			foreach (string key in keys)
			{
				d[key] = typeof(User).GetField(key).GetValue(u);
			}
			return d;
		}
	}
}
