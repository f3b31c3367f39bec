// Stand-in for the game's server: master data, registration, login with its daily bonus, the starter unit, takeover.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		static readonly string[] MasterTables = { "m_download_contents", "m_user_status", "m_rare", "m_chara_awake", "m_chara", "m_enemy", "m_pet", "m_evolution", "m_recipient", "m_chara_status", "m_stage", "m_quest", "m_rush", "m_sp", "m_item", "m_accessories", "m_banner", "m_wait_message", "m_skill", "m_reward", "m_reward_present" };
		static readonly int[] Starters = { 1, 5, 13, 9 };
		const int NAME_MAX = 10;

		void Title()
		{
			routes["title/get_master"] = Masters;
			routes["title/regist_user"] = RegistUser;
			routes["title/login"] = Login;
			routes["tutorial/chara_add"] = CharaAdd;
			routes["title/check_takeover"] = r => FindTakeover(r) == null ? Fail(101006) : Data(FindTakeover(r), "t_user");
			routes["title/takeover"] = Takeover;
		}

		// The content rows' urls point at this server.
		Dictionary<string, object> Masters(Req r)
		{
			Dictionary<string, object> d = new Dictionary<string, object>();
			foreach (string table in MasterTables) d[table] = master[table];
			JsonArray contents = new JsonArray();
			foreach (JsonNode row in master["m_download_contents"])
			{
				JsonNode c = row.DeepClone();
				c["url"] = r.Base + (string)c["url"];
				contents.Add(c);
			}
			d["m_download_contents"] = contents;
			return d;
		}

		int CheckName(string name)
		{
			if (name.Trim().Length == 0) return 101003;
			if (name.Length > NAME_MAX) return 101002;
			if (Rows("m_ng_word").Any(x => name.Contains(S(x, "value")))) return 101001;
			return 0;
		}

		Dictionary<string, object> RegistUser(Req r)
		{
			string name = r.Str("name");
			int code = CheckName(name);
			if (code != 0) return Fail(code);
			JsonObject status = Rows("m_user_status").First(x => I(x, "level") == 1);
			User u = new User { terminal = Guid.NewGuid().ToString("N") };
			u.t_user = new TUser { id = NewId(), name = name, hitokoto = string.Empty, level = 1, ap = I(status, "max_ap"), max_ap = I(status, "max_ap"), max_chara = 30, money = 10000,
				status = 1, tutorial = 1, unique_id = NewCode(), regdate = Now, last_date = Now, lastap_date = Now, bp = 3, max_bp = 3, lastbp_date = Now, free_dia_num = 50, lastdl_date = Now };
			for (int i = 1; i <= 5; i++) u.t_deck.Add(new TDeck { id = NewId(), t_user_id = u.t_user.id, deck_no = i, main = i == 1 ? 1 : 0 });
			// The first area quest and the easy quest of each treasure stage are open.
			Open(u, Rows("m_quest").Where(x => I(x, "diff_type") == 1 && StageKind(x) != 4).OrderBy(x => I(x, "id")).First());
			foreach (JsonObject q in Rows("m_quest").Where(x => I(x, "diff_type") == 1 && StageKind(x) == 4)) Open(u, q);
			u.t_login = new TLogin { id = NewId(), t_user_id = u.t_user.id, login_date = string.Empty };
			u.t_online_score_log = new TOnlineScoreLog { id = NewId(), t_user_id = u.t_user.id };
			Log(u, "Registered as " + name);
			users[u.terminal] = u;
			return new Dictionary<string, object> { ["t_terminal_id"] = u.terminal, ["name"] = name };
		}

		string NewCode()
		{
			const string letters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
			string code;
			do code = new string(Enumerable.Range(0, 10).Select(i => letters[random.Next(letters.Length)]).ToArray());
			while (users.Values.Any(x => x.t_user.unique_id == code));
			return code;
		}

		// Once a day the day's login reward goes into the presents (login_result 1); the count runs
		// through the "login" rows, as far as the client's seven-stamp window still finds rows after it.
		Dictionary<string, object> Login(Req r)
		{
			User u = r.User;
			int result = 0;
			if (u.t_login.login_date.Length == 0 || Date(u.t_login.login_date).Date != DateTime.Today)
			{
				result = 1;
				u.t_login.count++;
				u.t_login.total++;
				u.t_login.login_date = Now;
				List<JsonObject> rows = Rows("m_reward_present").Where(x => S(x, "m_reward_kind") == "login").ToList();
				TReward reward = Reward(u, "login");
				reward.count = reward.count >= rows.Count - 6 ? 1 : reward.count + 1;
				PresentFrom(u, rows[reward.count - 1]);
				Log(u, "Login bonus day " + reward.count);
			}
			u.t_user.last_date = Now;
			Dictionary<string, object> d = Masters(r);
			foreach (KeyValuePair<string, object> kv in Data(u, "t_user", "t_chara", "t_deck", "t_quest", "t_pet", "t_accessories", "t_item", "t_login", "t_online_score_log", "t_reward", "t_present")) d[kv.Key] = kv.Value;
			d["t_help_leader_chara"] = master["t_help_leader_chara"];
			d["t_other_leader_chara"] = OtherLeaders(u);
			d["login_result"] = result;
			return d;
		}

		// The leaders of other users, as helpers.
		List<TChara> OtherLeaders(User u)
		{
			List<TChara> list = new List<TChara>();
			foreach (User other in users.Values.Where(x => x != u && x.t_chara.Any(c => c.leader == 1)).Take(5))
			{
				TChara c = other.t_chara.First(x => x.leader == 1);
				c.user_name = other.t_user.name;
				c.user_level = other.t_user.level;
				list.Add(c);
			}
			return list;
		}

		Dictionary<string, object> CharaAdd(Req r)
		{
			User u = r.User;
			int id = r.Int("m_chara_id");
			if (!Starters.Contains(id) || u.t_chara.Count > 0) return Fail(101004);
			TChara c = NewChara(u, id);
			c.leader = 1;
			TDeck deck = u.t_deck.First(x => x.main == 1);
			deck.t_chara_id_1 = deck.t_leader_chara_id = c.id;
			MarkDecks(u);
			// The tutorial battle's reward: one gacha ticket.
			Item(u, 19).num++;
			u.t_user.tutorial = 2;
			return new Dictionary<string, object>();
		}

		User FindTakeover(Req r)
		{
			string pass = r.Str("pass");
			return users.Values.FirstOrDefault(x => x.t_user.unique_id == r.Str("t_user_unique_id") && x.pass != null && x.pass == pass);
		}

		// The account moves to a new terminal id; the old one and the password no longer work.
		Dictionary<string, object> Takeover(Req r)
		{
			User u = FindTakeover(r);
			if (u == null) return Fail(101006);
			users.Remove(u.terminal);
			u.terminal = Guid.NewGuid().ToString("N");
			u.pass = null;
			users[u.terminal] = u;
			return new Dictionary<string, object> { ["t_terminal_id"] = u.terminal };
		}
	}
}
