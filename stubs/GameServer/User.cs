// Stand-in for the game's server: a user's tables, named as the client's T* rows, and the rules that change them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	class TUser { public ulong id, exp, money, t_guild_id, gp; public string name, hitokoto, unique_id, regdate, last_date, lastap_date, lastbp_date, lastdl_date; public int level, ap, max_ap, max_chara, status, tutorial, bp, max_bp, dia_num, free_dia_num, rare_coin; }
	class TChara { public ulong id, t_user_id, exp; public int m_chara_id, level, awake, deck, venture, newly, leader, user_level, life, max_level, atk, skill_atk; public string user_name; }
	class TDeck { public ulong id, t_user_id, t_chara_id_1, t_chara_id_2, t_chara_id_3, t_chara_id_4, t_chara_id_5, t_leader_chara_id; public int deck_no, main; }
	class TQuest { public ulong id, t_user_id; public int m_quest_id, clear_count, clear_rank, count, get_reward; }
	class TQuestDrop { public ulong id, t_user_id, t_quest_id, money; public int tresure_num, battle_status; }
	class TPet { public ulong id, t_user_id; public int m_pet_id, level, awake, deck, online_deck, max_level, exp, life, atk, skill_atk; }
	class TAccessories { public ulong id, t_user_id, equip_t_chara_id; public int m_accessories_id, level, awake; }
	class TItem { public ulong id, t_user_id; public int m_item_id, num; }
	class TLogin { public ulong id, t_user_id, total, count; public string login_date; }
	class TOnlineScoreLog { public ulong id, t_user_id, count, win, lose, score; }
	class TReward { public ulong id, t_user_id; public string m_reward_kind; public int count; }
	class TPresent { public ulong id, t_user_id; public int kind, item_id, num; public string title, detail, date; }
	class TUserLog { public ulong id, t_user_id; public string detail, date; }
	class TOnline { public ulong id, t_user_id_1p, t_user_id_2p, owner_score; public int room_status, battle_result; }
	class TRecipt { public ulong id, t_user_id; public string product_id, payload, payment_id; public int num, price, pay_status; }
	class GetReward { public int kind, item_id, num, add_status; }

	class User
	{
		public string terminal, pass;
		public TUser t_user;
		public List<TChara> t_chara = new List<TChara>();
		public List<TDeck> t_deck = new List<TDeck>();
		public List<TQuest> t_quest = new List<TQuest>();
		public List<TPet> t_pet = new List<TPet>();
		public List<TItem> t_item = new List<TItem>();
		public List<TAccessories> t_accessories = new List<TAccessories>();
		public List<TPresent> t_present = new List<TPresent>();
		public List<TReward> t_reward = new List<TReward>();
		public List<TUserLog> t_user_log = new List<TUserLog>();
		public List<TRecipt> t_receipt = new List<TRecipt>();
		public HashSet<ulong> received = new HashSet<ulong>();
		public TLogin t_login;
		public TOnlineScoreLog t_online_score_log;
		public TQuestDrop t_quest_drop;
		public TOnline t_online;
	}

	public partial class Server
	{
		const int AP_HEAL_SECONDS = 180;
		const int BP_HEAL_SECONDS = 1200;
		// Rare coins for a unit drawn again at its highest awakening, by rarity (Define.BACK_RARECOIN_RARE_*).
		static readonly int[] BackRareCoin = { 0, 1, 10, 30, 60 };

		// AP and BP come back with time since lastap_date and lastbp_date.
		void Normalize(User u)
		{
			TUser t = u.t_user;
			t.ap = Heal(t.ap, t.max_ap, ref t.lastap_date, AP_HEAL_SECONDS);
			t.bp = Heal(t.bp, t.max_bp, ref t.lastbp_date, BP_HEAL_SECONDS);
		}

		static int Heal(int value, int max, ref string last, int seconds)
		{
			if (value >= max)
			{
				last = Now;
				return value;
			}
			DateTime from = Date(last);
			int n = (int)((DateTime.Now - from).TotalSeconds / seconds);
			if (n <= 0) return value;
			value = Math.Min(max, value + n);
			last = value >= max ? Now : from.AddSeconds(n * seconds).ToString(TIME_FORMAT);
			return value;
		}

		// Free dia goes first.
		static bool SpendDia(User u, int num)
		{
			TUser t = u.t_user;
			if (t.free_dia_num + t.dia_num < num) return false;
			int free = Math.Min(num, t.free_dia_num);
			t.free_dia_num -= free;
			t.dia_num -= num - free;
			return true;
		}

		void AddExp(User u, ulong exp)
		{
			TUser t = u.t_user;
			t.exp += exp;
			JsonObject status;
			while ((status = Rows("m_user_status").FirstOrDefault(x => I(x, "level") == t.level)) != null && t.exp >= (ulong)I(status, "exp"))
			{
				JsonObject next = Rows("m_user_status").FirstOrDefault(x => I(x, "level") == t.level + 1);
				if (next == null)
				{
					t.exp = (ulong)I(status, "exp") - 1;
					break;
				}
				t.exp -= (ulong)I(status, "exp");
				t.level++;
				t.max_ap = I(next, "max_ap");
				t.ap = Math.Max(t.ap, t.max_ap);
				Log(u, "Rank up to " + t.level);
			}
		}

		void Log(User u, string detail)
		{
			u.t_user_log.Insert(0, new TUserLog { id = NewId(), t_user_id = u.t_user.id, detail = detail, date = Now });
		}

		void AddPresent(User u, int kind, int itemId, int num, string title, string detail)
		{
			u.t_present.Add(new TPresent { id = NewId(), t_user_id = u.t_user.id, kind = kind, item_id = itemId, num = num, title = title, detail = detail, date = Now });
		}

		// A reward row of m_reward_present into the present box, titled by its m_reward.
		TPresent PresentFrom(User u, JsonObject row)
		{
			JsonObject reward = Rows("m_reward").FirstOrDefault(x => S(x, "kind") == S(row, "m_reward_kind"));
			AddPresent(u, I(row, "kind"), I(row, "item_id"), I(row, "num"), reward == null ? string.Empty : S(reward, "title"), S(row, "detail"));
			return u.t_present[u.t_present.Count - 1];
		}

		TReward Reward(User u, string kind)
		{
			TReward r = u.t_reward.FirstOrDefault(x => x.m_reward_kind == kind);
			if (r == null) u.t_reward.Add(r = new TReward { id = NewId(), t_user_id = u.t_user.id, m_reward_kind = kind });
			return r;
		}

		TItem Item(User u, int mItemId)
		{
			TItem item = u.t_item.FirstOrDefault(x => x.m_item_id == mItemId);
			if (item == null) u.t_item.Add(item = new TItem { id = NewId(), t_user_id = u.t_user.id, m_item_id = mItemId });
			return item;
		}

		// Level cap by awakening, life and attack by level, as the client works them out.
		void Stats(TChara c)
		{
			JsonObject m = Row("m_chara", c.m_chara_id);
			int rare = I(m, "m_rare_id");
			c.max_level = I(Rows("m_chara_awake").First(x => I(x, "m_rare_id") == rare && I(x, "awake_num") == c.awake), "max_lv");
			c.life = I(m, "life") + (int)((I(m, "max_life") - I(m, "life")) / 99.0f * (c.level - 1));
			c.atk = I(m, "atk") + (int)((I(m, "max_atk") - I(m, "atk")) / 99.0f * (c.level - 1));
		}

		TChara NewChara(User u, int mCharaId)
		{
			TChara c = new TChara { id = NewId(), t_user_id = u.t_user.id, m_chara_id = mCharaId, level = 1, newly = 1, user_level = u.t_user.level, user_name = u.t_user.name };
			Stats(c);
			u.t_chara.Add(c);
			return c;
		}

		// Goods of a present, a draw or a reward (kind 1 unit, 2 pet, 3 dia, 4 item, 5 accessory, 6 money, 7 rare coin):
		// a unit, pet or accessory already held awakens, or past its highest awakening turns into rare coins.
		GetReward Grant(User u, int kind, int itemId, int num, List<object> awoken = null)
		{
			GetReward g = new GetReward { kind = kind, item_id = itemId, num = num, add_status = 1 };
			TUser t = u.t_user;
			switch (kind)
			{
				case 1:
					TChara c = u.t_chara.FirstOrDefault(x => x.m_chara_id == itemId);
					int rare = I(Row("m_chara", itemId), "m_rare_id");
					if (c == null) NewChara(u, itemId);
					else if (c.awake < I(Row("m_rare", rare), "max_awake"))
					{
						c.awake++;
						Stats(c);
						g.add_status = 2;
						if (awoken != null) awoken.Add(c);
					}
					else
					{
						t.rare_coin += BackRareCoin[Math.Min(rare, BackRareCoin.Length - 1)];
						g.add_status = 3;
					}
					break;
				case 2:
					TPet p = u.t_pet.FirstOrDefault(x => x.m_pet_id == itemId);
					JsonObject mPet = Row("m_pet", itemId);
					if (p == null) u.t_pet.Add(new TPet { id = NewId(), t_user_id = t.id, m_pet_id = itemId, level = 1, awake = 1, max_level = I(mPet, "max_awake"), life = I(mPet, "life"), atk = I(mPet, "atk"), deck = u.t_pet.Count == 0 ? 1 : 0 });
					else if (p.awake < p.max_level)
					{
						p.awake++;
						g.add_status = 2;
						if (awoken != null) awoken.Add(p);
					}
					else g.add_status = 3;
					break;
				case 3: t.free_dia_num += num; break;
				case 4: Item(u, itemId).num += num; break;
				case 5:
					TAccessories a = u.t_accessories.FirstOrDefault(x => x.m_accessories_id == itemId);
					if (a == null) u.t_accessories.Add(new TAccessories { id = NewId(), t_user_id = t.id, m_accessories_id = itemId, level = 1 });
					else if (a.awake < I(Row("m_accessories", itemId), "max_awake"))
					{
						a.awake++;
						g.add_status = 2;
						if (awoken != null) awoken.Add(a);
					}
					else g.add_status = 3;
					break;
				case 6: t.money += (ulong)num; break;
				case 7: t.rare_coin += num; break;
			}
			return g;
		}

		// The flag of units that stand in any deck.
		static void MarkDecks(User u)
		{
			foreach (TChara c in u.t_chara)
			{
				c.deck = u.t_deck.Any(d => Slots(d).Contains(c.id)) ? 1 : 0;
			}
		}

		static ulong[] Slots(TDeck d)
		{
			return new[] { d.t_chara_id_1, d.t_chara_id_2, d.t_chara_id_3, d.t_chara_id_4, d.t_chara_id_5 };
		}
	}
}
