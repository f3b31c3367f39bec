// Stand-in for the device: its screen and touches, as console commands read between frames.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public static class DeviceConsole
	{
		public static void Execute(string line)
		{
			line = line.Trim();
			int sp = line.IndexOf(' ');
			string cmd = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			string[] w = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (cmd)
			{
				case "": break;
				case "screen": foreach (GameObject g in Player.Roots()) Print(g, 0); break;
				case "tap": Touch(rest, g => { Send(g, "OnPress", true); Send(g, "OnPress", false); Send(g, "OnClick", null); }); break;
				case "dbltap": Touch(rest, g => Send(g, "OnDoubleClick", null)); break;
				case "type":
					int ts = rest.IndexOf(' ');
					Touch(ts < 0 ? rest : rest.Substring(0, ts), g =>
					{
						UIInput input = g.comps.OfType<UIInput>().FirstOrDefault();
						if (input == null) { Console.Out.WriteLine("no input: " + g.name); return; }
						input.value = ts < 0 ? "" : rest.Substring(ts + 1);
						input.Submit();
					});
					break;
				case "back": Player.PressKey(KeyCode.Escape); break;
				case "wait": Player.RunFor(Number(w[0])); break;
				case "drag":
					var delta = new Vector2(Number(w[w.Length - 2]), Number(w[w.Length - 1]));
					Touch(string.Join(" ", w.Take(w.Length - 2)), g =>
					{
						Send(g, "OnPress", true);
						Send(g, "OnDragStart", null);
						Send(g, "OnDrag", delta);
						Send(g, "OnDragEnd", null);
						Send(g, "OnPress", false);
					});
					break;
				case "press":
					Touch(string.Join(" ", w.Take(w.Length - 1)), g =>
					{
						Send(g, "OnPress", true);
						Player.RunFor(Number(w[w.Length - 1]));
						if (g != null) Send(g, "OnPress", false);
					});
					break;
				// The app leaves the screen and comes back: every active script hears OnApplicationPause(true), then (false).
				case "resume": foreach (bool p in new[] { true, false }) foreach (GameObject g in Player.Roots()) Pause(g, p); break;
				case "quit": Player.Stop(); break;
				default: Console.Out.WriteLine("unknown command: " + cmd); break;
			}
		}

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		// The first active object with that name or path end (NAME#N: the Nth, among a list's entries made from
		// one prefab); a disabled collider lets the touch through to nothing.
		static void Touch(string name, Action<GameObject> touch)
		{
			int k = name.LastIndexOf('#'), n;
			if (k < 1 || !int.TryParse(name.Substring(k + 1), out n)) n = 1; else name = name.Substring(0, k);
			GameObject g = GameObject.FindAll(name).Skip(n - 1).FirstOrDefault();
			if (g == null) Console.Out.WriteLine("no such object: " + name);
			else if (!g.comps.OfType<Collider2D>().Any(c => !c.enabled)) touch(g);
		}

		// As NGUI's camera does: the message goes to every script on the object, with or without the argument.
		static void Send(GameObject g, string message, object arg)
		{
			foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour && !c.dead) Player.Send(c, message, arg);
		}

		static void Pause(GameObject g, bool paused)
		{
			if (!g.activeInHierarchy) return;
			Send(g, "OnApplicationPause", paused);
			foreach (Transform t in g.transform) Pause(t.gameObject, paused);
		}

		static void Print(GameObject g, int depth)
		{
			if (!g.activeInHierarchy) return;
			var s = new System.Text.StringBuilder(new string(' ', depth * 2) + g.name);
			foreach (Component c in g.comps)
			{
				if (c is UILabel l && l.enabled) s.Append(" label=\"" + l.text.Replace("\n", "\\n") + "\"");
				else if (c is UIButton b) s.Append(b.isEnabled ? " button" : " button(disabled)");
				else if (c is UIInput i) s.Append(" input=\"" + i.value + "\"");
				else if (c is UISprite sp && sp.enabled && !string.IsNullOrEmpty(sp.spriteName)) s.Append(" sprite=" + sp.spriteName);
				else if (c is UI2DSprite s2 && s2.enabled && s2.sprite2D != null) s.Append(" sprite=" + s2.sprite2D.name);
			}
			Console.Out.WriteLine(s.ToString());
			foreach (Transform t in g.transform) Print(t.gameObject, depth + 1);
		}
	}
}
