// Stand-in for the game's server: my page's log, presents and banners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Server
	{
		void Mypage()
		{
			routes["mypage/get_mypage_info"] = r =>
			{
				Dictionary<string, object> d = Data(r.User, "t_user_log", "t_present");
				d["m_banner"] = master["m_banner"];
				return d;
			};
			routes["mypage/get_user_log"] = r => Data(r.User, "t_user_log");
			routes["mypage/get_present"] = GetPresent;
		}

		// One present ("part", its id in t_present_id_json) or all of them ("all") move into the user's tables.
		Dictionary<string, object> GetPresent(Req r)
		{
			User u = r.User;
			List<TPresent> chosen;
			if (r.Str("get_type") == "all") chosen = u.t_present.ToList();
			else
			{
				List<ulong> ids = r.Str("t_present_id_json").Trim('[', ']').Split(',', StringSplitOptions.RemoveEmptyEntries).Select(x => ulong.Parse(x.Trim())).ToList();
				if (ids.Any(id => u.received.Contains(id))) return Fail(102002);
				chosen = u.t_present.Where(x => ids.Contains(x.id)).ToList();
				if (chosen.Count != ids.Count) chosen.Clear();
			}
			if (chosen.Count == 0) return Fail(102001);
			List<object> awoken = new List<object>();
			foreach (TPresent p in chosen)
			{
				Grant(u, p.kind, p.item_id, p.num, awoken);
				u.t_present.Remove(p);
				u.received.Add(p.id);
			}
			Dictionary<string, object> d = Data(u, "t_user", "t_chara", "t_pet", "t_item", "t_accessories", "t_present");
			d["awake_t_chara"] = awoken.OfType<TChara>().ToList();
			d["awake_t_pet"] = awoken.OfType<TPet>().ToList();
			d["awake_t_accessories"] = awoken.OfType<TAccessories>().ToList();
			return d;
		}
	}
}
