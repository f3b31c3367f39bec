// Stand-in for the game's server: units, decks, pets and accessories (party, equip, strengthen, evolve, leader, sale).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		const int EVOL_LEVEL_LIMIT = 50;

		void Chara()
		{
			routes["chara/change_party"] = r => ChangeDeck(r, false);
			routes["unit/change_deck"] = r => ChangeDeck(r, true);
			routes["chara/change_pet"] = ChangePet;
			routes["chara/equip"] = Equip;
			routes["chara/remove_equip"] = RemoveEquip;
			routes["chara/strong"] = r => Strong(r, r.Int("level"));
			routes["unit/level_up"] = r => Strong(r, 1);
			routes["chara/evol"] = Evol;
			routes["chara/leader"] = Leader;
			routes["chara/sale"] = Sale;
			routes["unit/level_reset"] = LevelReset;
			routes["unit/money_max"] = r => { r.User.t_user.money = 16777215; return Data(r.User, "t_user"); };
		}

		static TChara Unit(Req r)
		{
			return r.User.t_chara.FirstOrDefault(x => x.id == r.Id("t_chara_id"));
		}

		// Slot 1 is the deck's leader and must be filled; unit/change_deck also makes the deck the main one.
		Dictionary<string, object> ChangeDeck(Req r, bool main)
		{
			User u = r.User;
			TDeck deck = u.t_deck.FirstOrDefault(x => x.deck_no == r.Int("deck_no"));
			if (deck == null) return Fail(110016);
			ulong[] ids = Enumerable.Range(1, 5).Select(i => r.Id("t_chara_id" + i)).ToArray();
			if (ids[0] == 0) return Fail(110017);
			if (ids.Any(id => id != 0 && u.t_chara.All(c => c.id != id))) return Fail(110018);
			if (ids.Where(id => id != 0).Distinct().Count() != ids.Count(id => id != 0)) return Fail(110019);
			deck.t_leader_chara_id = deck.t_chara_id_1 = ids[0];
			deck.t_chara_id_2 = ids[1];
			deck.t_chara_id_3 = ids[2];
			deck.t_chara_id_4 = ids[3];
			deck.t_chara_id_5 = ids[4];
			if (main) u.t_deck.ForEach(x => x.main = x == deck ? 1 : 0);
			MarkDecks(u);
			return main ? Data(u, "t_deck") : Data(u, "t_chara", "t_deck");
		}

		Dictionary<string, object> ChangePet(Req r)
		{
			// 0 clears the pet slot.
			ulong id = r.Id("t_pet_id");
			if (id != 0 && r.User.t_pet.All(x => x.id != id)) return Fail(110023);
			r.User.t_pet.ForEach(x => x.deck = x.id == id ? 1 : 0);
			return Data(r.User, "t_pet");
		}

		// The accessory goes into an empty slot (before 0, while the unit's level allows another) or
		// takes the place of the one equipped before; one worn by another unit moves over.
		Dictionary<string, object> Equip(Req r)
		{
			User u = r.User;
			TChara c = Unit(r);
			if (c == null) return Fail(110001);
			TAccessories after = u.t_accessories.FirstOrDefault(x => x.id == r.Id("after_accessories_id"));
			ulong beforeId = r.Id("before_accessories_id");
			TAccessories before = u.t_accessories.FirstOrDefault(x => x.id == beforeId && x.equip_t_chara_id == c.id);
			if (after == null || beforeId != 0 && before == null) return Fail(110002);
			int max = I(Rows("m_chara_status").First(x => I(x, "level") == c.level), "max_accessories");
			if (before == null && after.equip_t_chara_id != c.id && u.t_accessories.Count(x => x.equip_t_chara_id == c.id) >= max) return Fail(110003);
			if (before != null) before.equip_t_chara_id = 0;
			after.equip_t_chara_id = c.id;
			return Data(u, "t_accessories");
		}

		Dictionary<string, object> RemoveEquip(Req r)
		{
			TChara c = Unit(r);
			if (c == null) return Fail(110001);
			TAccessories before = r.User.t_accessories.FirstOrDefault(x => x.id == r.Id("before_accessories_id") && x.equip_t_chara_id == c.id);
			if (before == null) return Fail(110002);
			before.equip_t_chara_id = 0;
			return Data(r.User, "t_accessories");
		}

		// Each level costs the req_money of its m_chara_status row for the unit's rarity, up to the unit's level cap.
		Dictionary<string, object> Strong(Req r, int add)
		{
			User u = r.User;
			TChara c = Unit(r);
			if (c == null) return Fail(110001);
			if (add <= 0) return Fail(110006);
			if (c.level + add > c.max_level) return Fail(110004);
			int rare = I(Row("m_chara", c.m_chara_id), "m_rare_id");
			ulong cost = (ulong)Rows("m_chara_status").Where(x => I(x, "m_rare_id") == rare && I(x, "level") > c.level && I(x, "level") <= c.level + add).Sum(x => I(x, "req_money"));
			if (u.t_user.money < cost) return Fail(110005);
			u.t_user.money -= cost;
			c.level += add;
			Stats(c);
			return Data(u, "t_user", "t_chara");
		}

		// A unit of level 50 or more becomes its m_evolution row's unit at level 1, using up the
		// materials of its m_recipient group; its accessories come off.
		Dictionary<string, object> Evol(Req r)
		{
			User u = r.User;
			TChara c = Unit(r);
			if (c == null) return Fail(110007);
			JsonObject evolution = Rows("m_evolution").FirstOrDefault(x => I(x, "m_chara_id") == c.m_chara_id);
			if (evolution == null) return Fail(110008);
			if (c.level < EVOL_LEVEL_LIMIT) return Fail(110026);
			List<JsonObject> materials = Rows("m_recipient").Where(x => I(x, "group") == I(evolution, "m_recipient_gourp")).ToList();
			if (materials.Any(x => u.t_item.Where(i => i.m_item_id == I(x, "m_item_id")).Sum(i => i.num) < I(x, "req_num"))) return Fail(110009);
			materials.ForEach(x => Item(u, I(x, "m_item_id")).num -= I(x, "req_num"));
			c.m_chara_id = I(evolution, "evolution_id");
			c.level = 1;
			c.awake = 0;
			c.exp = 0;
			c.newly = 1;
			Stats(c);
			u.t_accessories.Where(x => x.equip_t_chara_id == c.id).ToList().ForEach(x => x.equip_t_chara_id = 0);
			Log(u, "Evolved into " + S(Row("m_chara", c.m_chara_id), "name"));
			Dictionary<string, object> d = Data(u, "t_user", "t_accessories", "t_chara", "t_deck", "t_item");
			d["evol_result"] = new GetReward { kind = 1, item_id = c.m_chara_id, num = 1, add_status = 1 };
			return d;
		}

		Dictionary<string, object> Leader(Req r)
		{
			if (r.Id("t_chara_id") == 0) return Fail(110025);
			TChara c = Unit(r);
			if (c == null) return Fail(110024);
			r.User.t_chara.ForEach(x => x.leader = x == c ? 1 : 0);
			return Data(r.User, "t_chara");
		}

		// Each unit sells for its rarity's price times one plus its awakenings; units in a deck and the leader stay.
		Dictionary<string, object> Sale(Req r)
		{
			User u = r.User;
			List<ulong> ids = Enumerable.Range(1, 16).Select(i => r.Id("t_chara_id" + i)).Where(id => id != 0).Distinct().ToList();
			if (ids.Count == 0) return Fail(110012);
			List<TChara> sold = u.t_chara.Where(x => ids.Contains(x.id)).ToList();
			if (sold.Count != ids.Count) return Fail(110010);
			if (sold.Any(x => x.deck == 1)) return Fail(110013);
			if (sold.Any(x => x.leader == 1)) return Fail(110014);
			foreach (TChara c in sold)
			{
				u.t_user.money += (ulong)(I(Row("m_rare", I(Row("m_chara", c.m_chara_id), "m_rare_id")), "sell") * (1 + c.awake));
				u.t_chara.Remove(c);
				u.t_accessories.Where(x => x.equip_t_chara_id == c.id).ToList().ForEach(x => x.equip_t_chara_id = 0);
			}
			return Data(u, "t_user", "t_chara", "t_accessories");
		}

		Dictionary<string, object> LevelReset(Req r)
		{
			foreach (TChara c in r.User.t_chara)
			{
				c.level = 1;
				Stats(c);
			}
			return Data(r.User, "t_chara");
		}
	}
}
