using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;
using static GameSession;

// The unit screens: each job from the start, as a returning user (GameSession.Returning) given what the
// job needs through the server's own endpoints (gacha, quests, rare-coin trades), then the footer's unit button.
public class UnitJobsTests
{
	// A user with the starter who has already logged in today; "{new}" in a call stands for the newest unit's id.
	static string NewUser(int starter, params string[] calls)
	{
		string terminal = Register(starter: starter);
		foreach (string call in calls)
		{
			string[] c = call.Split('?');
			Assert.Equal(0, Code(c[0], terminal, c[1].Replace("{new}", Units(terminal).Max(x => x.GetProperty("id").GetUInt64()).ToString())));
		}
		return terminal;
	}

	static List<JsonElement> Units(string terminal)
	{
		return Post("title/login", terminal).GetProperty("t_chara").EnumerateArray().ToList();
	}

	// Through the title to my page, then the footer's unit button to the list, past its first-visit comic.
	static GameSession UnitList(string terminal)
	{
		GameSession game = Returning(terminal);
		game.Send("tap footerUnitButton");
		game.WaitFor("GetRewardPopup");
		game.Send("tap GetRewardPopup/okButton");
		return game;
	}

	[Fact]
	public void ListShowsUnitsAndTheLeaderSetShowsOnMypage()
	{
		// The ticket from the tutorial draws a second unit; one level up puts it first in the list.
		string terminal = NewUser(5, "gacha/play?m_gacha_id=3", "chara/strong?t_chara_id={new}&level=1");
		using (GameSession game = UnitList(terminal))
		{
			string s = game.WaitFor("UnitCnt label=\"2/30\"");
			Assert.Contains("lvLabel label=\":2/", s);
			Assert.Contains("UnitCnt label=\"2/30\"", s);
			game.Send("tap grid/charaIconPrefab/button");
			game.Send("tap mLeaderButton");
			Assert.Contains("POPUP_MES_CHARA_LEADER_DETAIL", game.WaitFor("POPUP_MES_CHARA_LEADER_DETAIL"));
			game.Send("tap yesButton");
			game.Send("tap footerMypageButton");
			game.WaitFor("diaLabel label=\"50\"");
			game.Send("tap leaderButton");
			Assert.Contains("lvLabel label=\":2/", game.WaitFor("kindLabel label=\":"));
		}
		Assert.Equal(2, Units(terminal).Single(x => x.GetProperty("leader").GetInt32() == 1).GetProperty("level").GetInt32());
	}

	[Fact]
	public void DetailsShowTheUnitAndLeadToStrengthen()
	{
		using (GameSession game = UnitList(NewUser(5)))
		{
			game.Send("tap mDetailButton");
			string s = game.WaitFor("kindLabel label=\":");
			Assert.Contains("charaNameLabel label=\"Archer\"", s);
			Assert.Contains("mEvolButton button\n", s);
			game.Send("tap mDetail2Button");
			s = game.WaitFor("skillNameLabel label=\"STR");
			Assert.Contains("skillNameLabel label=\"STR_STATUS_SKILL:Arrow Rain\"", s);
			game.Send("tap mStrongButton");
			Assert.Contains("reqJennyLabel label=\"8\"", game.WaitFor("reqJennyLabel label=\"8\""));
		}
	}

	[Fact]
	public void StrengthenSpendsTheMoneyOfItsLevels()
	{
		string terminal = NewUser(5);
		using (GameSession game = UnitList(terminal))
		{
			game.Send("tap mPowerUpButton");
			Assert.Contains("reqJennyLabel label=\"8\"", game.WaitFor("reqJennyLabel label=\"8\""));
			game.Send("tap mLevelPlusButton");
			game.Send("tap mLevelPlusButton");
			string s = game.Send("screen");
			Assert.Contains("reqJennyLabel label=\"36\"", s);
			Assert.Contains("haveJennyLabel label=\"10000\"", s);
			game.Send("tap StrongPanel/mPowerUpButton");
			s = game.WaitFor("LvUpDirection");
			Assert.Contains("lvLabel label=\":4/60\"", s);
		}
		Assert.Equal(9964UL, Held(terminal).t_user.money);
	}

	[Fact]
	public void EvolveTurnsTheUnitIntoItsEvolution()
	{
		// Level 50 for money; the shards from rare coins of a ten-draw.
		string terminal = NewUser(1, "chara/strong?t_chara_id={new}&level=49", "gacha/play?m_gacha_id=2",
			"gacha/rarecoin_trade?m_rare_coin_shop_id=7", "gacha/rarecoin_trade?m_rare_coin_shop_id=7", "gacha/rarecoin_trade?m_rare_coin_shop_id=8");
		using (GameSession game = UnitList(terminal))
		{
			game.Send("tap mEvolutionButton");
			string s = game.WaitFor("itemNameLabel label=\"Shard 1\"");
			Assert.Contains("itemNameLabel label=\"Shard 1\"", s);
			Assert.Contains("mEvolButton button\n", s);
			// The preview's level cap is the evolved unit's rarity's (70), not the unit's own (60).
			Assert.Contains("lvLabel label=\":1/70\"", s);
			game.Send("tap EvolPanel/mEvolButton");
			Assert.Contains("Sword Master", game.WaitFor("Sword Master"));
			// The reward popup closed, the evolution's OK ends it and brings the footer back.
			game.WaitFor("AE_NewGetAnim\n          okButton");
			game.Send("tap getRewardPopUp/okButton");
			game.Send("wait 1");
			Assert.DoesNotContain("footerUnitButton", game.Send("screen"));
			game.Send("tap EvolDirection/okButton");
			Assert.Contains("footerUnitButton", game.WaitFor("footerUnitButton"));
		}
		Assert.Contains(Units(terminal), x => x.GetProperty("m_chara_id").GetInt32() == 2 && x.GetProperty("level").GetInt32() == 1);
	}

	[Fact]
	public void SellRemovesTheUnitForMoney()
	{
		string terminal = NewUser(5, "gacha/play?m_gacha_id=3", "chara/strong?t_chara_id={new}&level=1");
		ulong money = Held(terminal).t_user.money;
		using (GameSession game = UnitList(terminal))
		{
			game.Send("tap mSaleButton");
			game.WaitFor("haveMoneyVLabel label=\"" + money.ToString("#,0"));
			game.Send("tap changeCharaEntity/grid/charaIconPrefab/button");
			string s = game.Send("screen");
			Assert.Contains("slot0\n            icon", s);
			Assert.DoesNotContain("getMoneyVLabel label=\"0\"", s);
			game.Send("tap mDoSellButton");
			game.WaitFor("POPUP_MES_CHARA_SELL_DETAIL");
			game.Send("tap yesButton");
			s = game.WaitFor("UnitCnt label=\"1/30\"");
			Assert.Contains("UnitCnt label=\"1/30\"", s);
			ulong after = Held(terminal).t_user.money;
			Assert.True(after > money);
			Assert.Contains("haveMoneyVLabel label=\"" + after.ToString("#,0") + "\"", s);
		}
		Assert.Single(Units(terminal));
	}

	[Fact]
	public void PartyTakesTheChosenUnit()
	{
		string terminal = NewUser(5, "gacha/play?m_gacha_id=3", "chara/strong?t_chara_id={new}&level=1");
		using (GameSession game = UnitList(terminal))
		{
			game.Send("tap mPartyEditButton");
			game.WaitFor("partyNumSprite sprite=str_party1");
			game.Send("tap partyEntityList0/button");
			game.Send("tap changeCharaEntity/grid/charaIconPrefab/button");
			game.Send("tap changeCharaEntity/okButton");
			Assert.Contains("charaIconObjList1\n            charaIconPrefab\n              onObj", game.Settle(2));
			// On to the pets: this user has none yet.
			game.Send("tap PartyPanel/petButton");
			Assert.Contains("PET_LIST_NONE", game.WaitFor("PET_LIST_NONE"));
		}
		JsonElement deck = Post("title/login", terminal).GetProperty("t_deck")[0];
		Assert.NotEqual(0UL, deck.GetProperty("t_chara_id_2").GetUInt64());
	}

	[Fact]
	public void PetIsSet()
	{
		// The first clear of the first quest gives a pet.
		using (GameSession game = UnitList(NewUser(5, "battle/start?m_quest_id=1", "battle/win?m_quest_id=1")))
		{
			game.Send("tap mPetButton");
			Assert.Contains("petNameLabel label=\"Fairy\"", game.WaitFor("petNameLabel label=\"Fairy\""));
			game.Send("tap mDoLeaderButton");
			Assert.Contains("POPUP_MES_CHARA_PET_DETAIL_SET", game.WaitFor("POPUP_MES_CHARA_PET_DETAIL_SET"));
		}
	}

	[Fact]
	public void EquipAttachesTheAccessoryAndReleasesIt()
	{
		// The second quest's first clear gives a Power Ring, for units of attribute 1.
		string terminal = NewUser(1, "battle/start?m_quest_id=1", "battle/win?m_quest_id=1", "battle/start?m_quest_id=2", "battle/win?m_quest_id=2");
		using (GameSession game = UnitList(terminal))
		{
			game.Send("tap mEquip1Button");
			Assert.Contains("mNameLabel label=\"Power Ring\"", game.WaitFor("mNameLabel label=\"Power Ring\""));
			game.Send("tap grid/accessoriesIconPrefab/button");
			game.Send("tap mOkButton");
			Assert.Contains("detailLabel label=\"ACCESSORIES_KIND_STR_1\\n", game.WaitFor("detailLabel label=\"ACCESSORIES_KIND_STR_1\\n"));
			Assert.Equal(Held(terminal).t_chara[0].id, Held(terminal).t_accessories[0].equip_t_chara_id);
			// The slot now holds it, so its equip screen offers the release.
			game.Send("tap mEquip1Button");
			game.WaitFor("mReleaseButton button");
			game.Send("tap mReleaseButton");
			Assert.DoesNotContain("ACCESSORIES_KIND_STR_1", game.WaitFor("ListPanel"));
		}
		Assert.Equal(0UL, Held(terminal).t_accessories[0].equip_t_chara_id);
	}

	[Fact]
	public void EvolutionNeedsLevelFiftyAndEveryMaterial()
	{
		EvolDetailEntity detail = Player.Blank("EvolDetail", typeof(EvolDetailEntity)).GetComponent<EvolDetailEntity>();
		PItem shard = new PItem { name = "Shard 1", num = 2, recipient_num = 2 };
		PItem lacking = new PItem { name = "Shard 3", num = 0, recipient_num = 1 };
		detail.SetData(new PChara { level = 50 }, new MChara(), new MCharaAwake(), new MRare(), new List<PItem> { shard });
		Assert.True(detail.CheckEvol());
		detail.SetData(new PChara { level = 49 }, new MChara(), new MCharaAwake(), new MRare(), new List<PItem> { shard });
		Assert.False(detail.CheckEvol());
		detail.SetData(new PChara { level = 50 }, new MChara(), new MCharaAwake(), new MRare(), new List<PItem> { shard, lacking });
		Assert.False(detail.CheckEvol());
	}
}
