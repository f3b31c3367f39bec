// Stand-in for the game's server: quest battles (start, win, lose, continue) and the quests they open.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		const int COST_DIA_CONTINUE = 10;

		void Quest()
		{
			routes["battle/start"] = BattleStart;
			routes["battle/win"] = BattleWin;
			routes["battle/lose"] = BattleLose;
			routes["battle/revival"] = r => r.User.t_quest_drop == null || r.User.t_quest_drop.battle_status != 1 ? Fail(109008)
				: !SpendDia(r.User, COST_DIA_CONTINUE) ? Fail(109009) : Data(r.User, "t_user");
		}

		int StageKind(JsonObject quest)
		{
			return I(Row("m_stage", I(quest, "m_stage_id")), "kind");
		}

		TQuest Open(User u, JsonObject quest)
		{
			int id = I(quest, "id");
			TQuest t = u.t_quest.FirstOrDefault(x => x.m_quest_id == id);
			if (t == null) u.t_quest.Add(t = new TQuest { id = NewId(), t_user_id = u.t_user.id, m_quest_id = id });
			return t;
		}

		// A treasure quest opens its stage's next difficulty; an area quest the next one of its
		// difficulty, after the last one the first of the next difficulty.
		JsonObject NextQuest(JsonObject quest)
		{
			int diff = I(quest, "diff_type");
			if (StageKind(quest) == 4) return Rows("m_quest").FirstOrDefault(x => I(x, "m_stage_id") == I(quest, "m_stage_id") && I(x, "diff_type") == diff + 1);
			List<JsonObject> area = Rows("m_quest").Where(x => StageKind(x) != 4).OrderBy(x => I(x, "id")).ToList();
			return area.FirstOrDefault(x => I(x, "diff_type") == diff && I(x, "id") > I(quest, "id")) ?? area.FirstOrDefault(x => I(x, "diff_type") == diff + 1);
		}

		Dictionary<string, object> BattleStart(Req r)
		{
			User u = r.User;
			JsonObject quest = Row("m_quest", r.Int("m_quest_id"));
			TQuest t = quest == null ? null : u.t_quest.FirstOrDefault(x => x.m_quest_id == I(quest, "id"));
			if (t == null) return Fail(109003);
			if (u.t_user.ap < I(quest, "use_ap")) return Fail(109001);
			bool friend = r.Int("friend_use") == 1;
			if (friend && u.t_user.bp < 1) return Fail(109002);
			u.t_user.ap -= I(quest, "use_ap");
			if (friend) u.t_user.bp--;
			t.count++;
			u.t_quest_drop = new TQuestDrop { id = NewId(), t_user_id = u.t_user.id, t_quest_id = t.id, tresure_num = random.Next(I(quest, "max_tresure") + 1), money = (ulong)I(quest, "money"), battle_status = 1 };
			Dictionary<string, object> d = Data(u, "t_user", "t_quest", "t_quest_drop");
			d["t_help_leader_chara"] = master["t_help_leader_chara"];
			d["t_other_leader_chara"] = OtherLeaders(u);
			d["m_rush"] = Rows("m_rush").Where(x => I(x, "m_quest_id") == t.m_quest_id).ToList();
			return d;
		}

		// The battle begun with battle/start for this quest.
		TQuest Fought(Req r)
		{
			TQuestDrop drop = r.User.t_quest_drop;
			TQuest t = drop == null || drop.battle_status != 1 ? null : r.User.t_quest.FirstOrDefault(x => x.id == drop.t_quest_id);
			return t != null && t.m_quest_id == r.Int("m_quest_id") ? t : null;
		}

		// Money (with its clear-time rank's bonus) and exp as the client counted them; the boxes picked up,
		// no more than dropped, hold materials; the first clear gives the quest's reward and opens the next quest.
		Dictionary<string, object> BattleWin(Req r)
		{
			User u = r.User;
			TQuest t = Fought(r);
			if (t == null) return Fail(109003);
			JsonObject quest = Row("m_quest", t.m_quest_id);
			u.t_quest_drop.battle_status = 2;
			AddExp(u, (ulong)Math.Max(0, r.Int("exp")));
			List<JsonObject> materials = Rows("m_item").Where(x => I(x, "kind") == 1).ToList();
			List<GetReward> treasure = new List<GetReward>();
			for (int i = 0; i < Math.Min(r.Int("tresure"), u.t_quest_drop.tresure_num); i++)
			{
				treasure.Add(Grant(u, 4, I(materials[random.Next(materials.Count)], "id"), 1));
			}
			int time = r.Int("time");
			int rank = time <= I(quest, "rank_s") ? 1 : time <= I(quest, "rank_a") ? 2 : time <= I(quest, "rank_b") ? 3 : 4;
			t.clear_rank = t.clear_rank == 0 ? rank : Math.Min(t.clear_rank, rank);
			int money = Math.Max(0, r.Int("money"));
			u.t_user.money += (ulong)(money + (int)(money * new[] { 0.5f, 0.3f, 0.1f, 0f }[rank - 1]));
			List<GetReward> area = new List<GetReward>();
			int nextDiff = 0;
			if (t.clear_count++ == 0)
			{
				if (I(quest, "reward_kind") > 0)
				{
					area.Add(Grant(u, I(quest, "reward_kind"), I(quest, "reward_id"), I(quest, "reward_num")));
					t.get_reward = 1;
				}
				JsonObject next = NextQuest(quest);
				if (next != null)
				{
					if (I(next, "diff_type") != I(quest, "diff_type") && StageKind(quest) != 4) nextDiff = I(next, "diff_type");
					Open(u, next);
				}
				Log(u, "Cleared " + S(quest, "title"));
			}
			Dictionary<string, object> d = Data(u, "t_user", "t_quest", "t_chara", "t_pet", "t_accessories", "t_item", "t_deck", "t_present");
			d["tresure_reward"] = treasure;
			d["area_reward"] = area;
			d["ret_next_diff"] = nextDiff;
			return d;
		}

		Dictionary<string, object> BattleLose(Req r)
		{
			User u = r.User;
			if (Fought(r) == null) return Fail(109003);
			u.t_quest_drop.battle_status = 3;
			u.t_user.money += (ulong)Math.Max(0, r.Int("money"));
			AddExp(u, (ulong)Math.Max(0, r.Int("exp")));
			return Data(u, "t_user", "t_quest");
		}
	}
}
