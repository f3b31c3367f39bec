// Stand-in for the game's server: the gacha line-ups, draws by weight, and rare-coin trades.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		const int ITEM_GACHA_TICKET_ID = 19;

		void Gacha()
		{
			routes["gacha/data"] = r => new Dictionary<string, object> { ["m_gacha"] = master["m_gacha"], ["m_gacha_data"] = master["m_gacha_data"], ["m_rare_coin_shop"] = master["m_rare_coin_shop"] };
			routes["gacha/play"] = GachaPlay;
			routes["gacha/rarecoin_trade"] = RarecoinTrade;
		}

		// Spends the gacha's tickets (spend_type 1) or dia (2), then draws round times from its
		// m_gacha_data rows by their probability weights; each draw also gives get_rare_coin.
		Dictionary<string, object> GachaPlay(Req r)
		{
			User u = r.User;
			JsonObject gacha = Row("m_gacha", r.Int("m_gacha_id"));
			List<JsonObject> lineup = gacha == null ? new List<JsonObject>() : Rows("m_gacha_data").Where(x => I(x, "m_gacha_id") == I(gacha, "id")).ToList();
			if (lineup.Count == 0) return Fail(116001);
			int cost = I(gacha, "spend_num");
			if (I(gacha, "spend_type") == 1)
			{
				TItem ticket = Item(u, ITEM_GACHA_TICKET_ID);
				if (ticket.num < cost) return Fail(116001);
				ticket.num -= cost;
			}
			else if (!SpendDia(u, cost)) return Fail(113005);
			List<GetReward> rewards = new List<GetReward>();
			int total = lineup.Sum(x => I(x, "probability"));
			for (int i = 0; i < I(gacha, "round"); i++)
			{
				int pick = random.Next(total);
				JsonObject drawn = lineup.First(x => (pick -= I(x, "probability")) < 0);
				rewards.Add(Grant(u, 1, I(drawn, "m_chara_id"), 1));
				u.t_user.rare_coin += I(gacha, "get_rare_coin");
			}
			Log(u, "Drew " + S(gacha, "title"));
			Dictionary<string, object> d = Data(u, "t_user", "t_chara", "t_item");
			d["reward_gacha"] = rewards;
			return d;
		}

		Dictionary<string, object> RarecoinTrade(Req r)
		{
			User u = r.User;
			JsonObject row = Row("m_rare_coin_shop", r.Int("m_rare_coin_shop_id"));
			if (row == null || u.t_user.rare_coin < I(row, "req_coin")) return Fail(116001);
			u.t_user.rare_coin -= I(row, "req_coin");
			Dictionary<string, object> d = Data(u, "t_user");
			d["trade_reward"] = new List<GetReward> { Grant(u, I(row, "kind"), I(row, "item_id"), I(row, "num")) };
			foreach (KeyValuePair<string, object> kv in Data(u, "t_chara", "t_pet", "t_item")) d[kv.Key] = kv.Value;
			return d;
		}
	}
}
