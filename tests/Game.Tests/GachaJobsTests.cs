using System.Collections.Generic;
using System.Linq;
using GameServer;
using Xunit;
using static GameSession;

// The gacha: each job from the start as a returning user (GameSession.Returning) with the starter unit
// (Swordsman, outside every line-up), one gacha ticket and the state the job needs.
// Then the rule the jobs rest on: the draw's answer as GachaPlayDto reads it.
public class GachaJobsTests
{
	// The program from its start to the gacha's dia screen (its intro comic closed).
	static GameSession Gacha(string terminal)
	{
		// Returning waits for my page's news, so the footer tap below is sure to land on a loaded
		// page.
		GameSession game = Returning(terminal);
		game.Send("tap footerGachaButton");
		game.WaitFor("COMIC_POPUPLIST_7");
		game.Send("tap GetRewardPopup/okButton");
		return game;
	}

	// The reward popup's line for a unit of the line-up: a star per rarity, then the name.
	static string Name(int mCharaId)
	{
		// The indexer throws KeyNotFoundException for any id outside these five, so a drawn unit
		// outside the line-up fails the test there.
		return new Dictionary<int, string> { [3] = "★★Fencer", [7] = "★★★Ranger", [11] = "★★★★Sage", [15] = "★Squire", [20] = "★★Monk" }[mCharaId];
	}

	[Fact]
	public void DiaGachaShowsTheLineupDrawsTenForFiftyDiaAndAFullBoxStopsADraw()
	{
		string terminal = Register();
		User u = Held(terminal);
		string dir;
		using (GameSession game = Gacha(terminal))
		{
			dir = game.DataDir;
			game.Send("tap getCharaListButton");
			string s = game.Send("screen");
			Assert.Contains("nameLabel label=\"Sage\"", s);
			Assert.Contains("rareSprite sprite=gacha_rare4", s);
			game.Send("tap gachaListPopupPrefab/backButton");
			game.Send("tap tenButton");
			Assert.Contains("detailLabel label=\"POPUP_MES_GACHA_DIA_10\"", game.Send("screen"));
			game.Send("tap yesButton");
			Assert.Contains("EffectPanel", game.WaitFor("skipButton"));
			// Register leaves 50 dia, and ten draws for fifty spend all of them, leaving 0.
			Assert.Equal(0, u.t_user.free_dia_num);
			// Each draw gives at least one rare coin (the single draw later shows 1), so ten draws
			// give at least 10.
			Assert.True(u.t_user.rare_coin >= 10);
			// Only at least 2 is checked: the starter plus one or more drawn units.
			Assert.True(u.t_chara.Count >= 2);
		}
		// Back later, with a full unit box and dia enough for one draw.
		u.t_user.max_chara = u.t_chara.Count;
		u.t_user.free_dia_num = 5;
		// Reusing dir keeps the first device's PlayerPrefs, so it starts as the same terminal, and
		// no Start() download popup is closed here.
		using (GameSession game = new GameSession(dir))
		{
			game.Title();
			game.Send("tap gameStartButton");
			game.WaitFor("Welcome to the server stand-in");
			game.Send("tap footerGachaButton");
			// The gacha intro comic was closed in the first session, so the ticket count is the
			// sign that the screen has loaded.
			game.WaitFor("ticketLabel label=\"1\"");
			game.Send("tap oneButton");
			string s = game.Send("screen");
			Assert.Contains("titleLabel label=\"POPUP_MES_PURCHASE_ERROR_CHARA_MAX_TITLE\"", s);
			// The count is wrapped in red colour markup because it has reached the limit after the
			// slash.
			Assert.Contains("[ff0000]" + u.t_chara.Count + "[-]/" + u.t_chara.Count, s);
			// The refused draw leaves the 5 dia untouched.
			Assert.Equal(5, u.t_user.free_dia_num);
		}
	}

	[Fact]
	public void RevealShowsTheDrawnUnitReturnsAndNoDiaLeftOffersTheShop()
	{
		string terminal = Register();
		User u = Held(terminal);
		// Five dia pays for exactly one draw, so the dia label reads 0 afterwards.
		u.t_user.free_dia_num = 5;
		using (GameSession game = Gacha(terminal))
		{
			game.Send("tap oneButton");
			Assert.Contains("detailLabel label=\"POPUP_MES_GACHA_DIA\"", game.Send("screen"));
			game.Send("tap yesButton");
			game.WaitFor("skipButton");
			Assert.Equal(2, u.t_chara.Count);
			// t_chara[1] is the drawn unit, after the starter at index 0, and Name maps it to the
			// reveal's star-and-name line.
			Assert.Contains("underLabel label=\"" + Name(u.t_chara[1].m_chara_id) + "\"", game.WaitFor("underLabel label=\"★"));
			game.WaitFor("okButton button");
			game.Send("tap getRewardPopUp/okButton");
			game.Send("wait 0.5");
			game.Send("tap gachaDirection/okButton");
			string s = game.WaitFor("diaLabel label=\"0\"");
			Assert.Contains("TopPanel", s);
			// One draw gave one rare coin.
			Assert.Contains("rareCoinLabel label=\"1\"", s);
			game.Send("tap oneButton");
			s = game.Send("screen");
			Assert.Contains("detailLabel label=\"POPUP_MES_QUEST_NO_DIA_DETAIL\"", s);
			Assert.Contains("sprite=str_shop", s);
			game.Send("tap yesButton");
			Assert.Contains("shopDiaPrefab", game.WaitFor("shopDiaPrefab"));
		}
	}

	[Fact]
	public void TicketGachaSpendsTheTicketAndTooFewOffersTheQuests()
	{
		string terminal = Register();
		User u = Held(terminal);
		using (GameSession game = Gacha(terminal))
		{
			game.Send("tap ticketGachaButton");
			Assert.Contains("TicketPanel", game.WaitFor("ticketLabel label=\"1\""));
			game.Send("tap tenButton");
			string s = game.Send("screen");
			Assert.Contains("detailLabel label=\"POPUP_MES_GACHA_TIKET_ERROR\"", s);
			Assert.Contains("sprite=str_quest", s);
			game.Send("tap noButton");
			game.Send("wait 1");
			game.Send("tap oneButton");
			Assert.Contains("detailLabel label=\"POPUP_MES_GACHA_TIKET\"", game.Send("screen"));
			game.Send("tap yesButton");
			game.WaitFor("skipButton");
			// Item 19 is the ticket checked here. The one ticket is spent and the dia stays at 50.
			Assert.Equal(0, u.t_item.First(x => x.m_item_id == 19).num);
			Assert.Equal(2, u.t_chara.Count);
			Assert.Equal(50, u.t_user.free_dia_num);
		}
	}

	[Fact]
	public void RareCoinsTradeForAUnitAndAnItemUntilTooFew()
	{
		string terminal = Register();
		User u = Held(terminal);
		// Eight coins: the unit trade takes 5 (8 to 3), the item trade 3 (3 to 0), and then the
		// third trade is refused.
		u.t_user.rare_coin = 8;
		using (GameSession game = Gacha(terminal))
		{
			game.Send("tap rarecoinButton");
			game.WaitFor("COMIC_POPUPLIST_13");
			game.Send("tap GetRewardPopup/okButton");
			game.Send("tap 15");
			Assert.Contains("detailLabel label=\"POPUP_MES_RARECOINSHOP_DETAIL\"", game.Send("screen"));
			game.Send("tap yesButton");
			string s = game.WaitFor("underLabel label=\"★Squire\"");
			Assert.Contains("rareCoinLabel label=\"3\"", s);
			game.Send("tap GetRewardPopup/okButton");
			game.Send("tap itemTradeButton");
			game.WaitFor("itemNumLabel");
			game.Send("tap 1/ItemTradePrefab/button");
			game.Send("tap yesButton");
			s = game.WaitFor("rareCoinLabel label=\"0\"");
			Assert.Contains("rareCoinLabel label=\"0\"", s);
			game.Send("tap GetRewardPopup/okButton");
			game.Send("tap 3/ItemTradePrefab/button");
			Assert.Contains("detailLabel label=\"POPUP_MES_RARECOINSHOP_ERROR\"", game.Send("screen"));
		}
		// These are checked after the session is disposed, against the server's copy of the user.
		Assert.Equal(0, u.t_user.rare_coin);
		Assert.Contains(u.t_chara, c => c.m_chara_id == 15);
		Assert.Equal(1, u.t_item.First(x => x.m_item_id == 1).num);
	}

	[Fact]
	public void GachaPlayDtoReadsTheDrawnRewardsOnlyWithoutAnError()
	{
		const string common = "\"now_time\":\"2026-12-14 09:00:00\",\"is_app_update\":false,\"is_contents_update\":false,";
		// The answer's now_time is the same moment, so the common check finds no change of day and
		// the error code stays as sent.
		TimeUtil.UpdateNowDate("2026-12-14 09:00:00");
		GachaPlayDto dto = new GachaPlayDto("{\"data_list\":{" + common + "\"error_code\":0,\"t_user\":{\"id\":1,\"free_dia_num\":45,\"rare_coin\":1},\"t_chara\":[{\"id\":2,\"m_chara_id\":11}],\"t_item\":[],"
			+ "\"reward_gacha\":[{\"kind\":1,\"item_id\":11,\"num\":1,\"add_status\":1},{\"kind\":1,\"item_id\":3,\"num\":1,\"add_status\":3}]}}");
		Assert.Equal(45, dto.tUser.free_dia_num);
		Assert.Equal(11, dto.tCharaList[0].m_chara_id);
		Assert.Equal(new[] { 11, 3 }, dto.gacha_reward_list.Select(r => r.item_id));
		Assert.Equal(3, dto.gacha_reward_list[1].add_status);
		// With a nonzero error_code the Dto skips the payload: tUser stays null and the reward
		// list stays empty, even though reward_gacha is present.
		dto = new GachaPlayDto("{\"data_list\":{" + common + "\"error_code\":113005,\"reward_gacha\":[{\"kind\":1,\"item_id\":11,\"num\":1,\"add_status\":1}]}}");
		Assert.Equal(113005, dto.errorCode);
		Assert.Null(dto.tUser);
		Assert.Empty(dto.gacha_reward_list);
	}
}
