// Stand-in for the game's server: ranked online battles, matched solo (t_user_id_1p 0), with score and score rewards.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		const string REWARD_TYPE_ONLINE = "REWARD_TYPE_ONLINE";
		// Score for a win, a loss and a draw (result 1, 2, 3).
		static readonly int[] OnlinePoints = { 0, 30, 10, 20 };

		void Online()
		{
			routes["online/rank_matching_start"] = RankMatchingStart;
			routes["online/make_room"] = r => Room(r, 2) ?? Data(r.User, "t_online");
			routes["online/matching_success"] = MatchingSuccess;
			routes["online/matching_cancel"] = r => { r.User.t_online = null; return new Dictionary<string, object>(); };
			routes["battle/online_start"] = r => Room(r, 4) ?? (r.User.t_user.bp < 1 ? Fail(114007) : OnlineStart(r.User));
			routes["battle/online_end"] = OnlineEnd;
		}

		// No second player is ever waiting: this user is 2p of a new room that it makes itself.
		Dictionary<string, object> RankMatchingStart(Req r)
		{
			User u = r.User;
			if (u.t_user.bp < 1) return Fail(114007);
			if (u.t_deck.All(x => x.deck_no != r.Int("deck_no"))) return Fail(114001);
			ulong id = u.t_online != null && u.t_online.id == r.Id("t_online_id") ? u.t_online.id : NewId();
			u.t_online = new TOnline { id = id, t_user_id_2p = u.t_user.id, owner_score = u.t_online_score_log.score, room_status = 1 };
			Dictionary<string, object> d = Data(u, "t_online");
			d["player_num"] = 2;
			return d;
		}

		// The user's current room moves on to the status; null when it is not the room asked for.
		Dictionary<string, object> Room(Req r, int status)
		{
			User u = r.User;
			if (u.t_online == null || u.t_online.id != r.Id("t_online_id")) return Fail(114001);
			u.t_online.room_status = status;
			return null;
		}

		Dictionary<string, object> OnlineStart(User u)
		{
			u.t_user.bp--;
			return Data(u, "t_user");
		}

		// The opponent is the house: the user's own main deck under the house's name.
		Dictionary<string, object> MatchingSuccess(Req r)
		{
			User u = r.User;
			Dictionary<string, object> d = Room(r, 3);
			if (d != null) return d;
			ulong[] slots = Slots(u.t_deck.First(x => x.main == 1));
			d = new Dictionary<string, object>();
			d["other_t_user"] = new TUser { name = "CPU", hitokoto = string.Empty, level = u.t_user.level, regdate = Now, last_date = Now, lastap_date = Now, lastbp_date = Now, lastdl_date = Now };
			d["other_t_chara"] = u.t_chara.Where(x => slots.Contains(x.id)).OrderBy(x => Array.IndexOf(slots, x.id)).ToList();
			TPet pet = u.t_pet.FirstOrDefault(x => x.deck == 1);
			if (pet != null) d["other_t_pet"] = pet;
			return d;
		}

		// The result as the client worked it out; each online reward row whose score is passed goes into the presents.
		Dictionary<string, object> OnlineEnd(Req r)
		{
			User u = r.User;
			int result = r.Int("result");
			Dictionary<string, object> d = Room(r, 5);
			if (d != null) return d;
			if (result < 1 || result > 3) return Fail(114001);
			TOnlineScoreLog log = u.t_online_score_log;
			ulong before = log.score;
			log.score += (ulong)OnlinePoints[result];
			log.count++;
			if (result == 1) log.win++;
			if (result == 2) log.lose++;
			u.t_online.battle_result = result;
			u.t_online = null;
			d = Data(u, "t_user", "t_chara", "t_online_score_log", "t_reward");
			foreach (JsonObject row in Rows("m_reward_present").Where(x => S(x, "m_reward_kind") == REWARD_TYPE_ONLINE && (ulong)I(x, "count") > before && (ulong)I(x, "count") <= log.score))
			{
				PresentFrom(u, row);
				Reward(u, REWARD_TYPE_ONLINE).count = I(row, "count");
				d["online_reward"] = new GetReward { kind = I(row, "kind"), item_id = I(row, "item_id"), num = I(row, "num"), add_status = 4 };
			}
			d["t_present"] = u.t_present;
			return d;
		}
	}
}
