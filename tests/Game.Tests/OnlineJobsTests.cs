using System.Linq;
using Xunit;
using static GameSession;

// The ranked online battle from the start, as a returning user (GameSession.Returning).
public class OnlineJobsTests
{
	// The program started for that user, from my page's battle button to the online top (its comic shown once).
	static GameSession OnlineTop(string terminal)
	{
		GameSession g = Returning(terminal);
		g.Send("tap onlineButton");
		g.WaitFor("battleEditButton");
		return g;
	}

	static GameSession OnlineEdit(string terminal)
	{
		// The online top opens with the comic/reward popup, so its okButton has to be tapped
		// before battleEditButton can be reached; Settle then lets the edit panel come to rest
		// before tests tap its parts.
		GameSession g = OnlineTop(terminal);
		g.Send("tap GetRewardPopup/okButton");
		g.Send("tap battleEditButton");
		g.WaitFor("MatchStartButton");
		g.Settle();
		return g;
	}

	[Fact]
	public void OnlineTopShowsScoreAndNextRewardAndWithoutBpRefillsIt()
	{
		// With bp at 0 the top shows "0 / 3". The refill costs 5 dia, taking the starting 50 down
		// to the 45 checked at the end.
		string t = Register(change: u => { u.t_user.bp = 0; u.t_online_score_log.score = 10; });
		using (GameSession g = OnlineTop(t))
		{
			string s = g.Settle();
			Assert.Contains("scoreVLabel label=\"10\"", s);
			Assert.Contains("CharNameLabel label=\"Monk\"", s);
			Assert.Contains("vLabel label=\"0 / 3\"", s);
			Assert.Contains("COMIC_POPUPLIST_11", s);
			g.Send("tap GetRewardPopup/okButton");
			g.Send("tap bpEntity/addButton");
			Assert.Contains("POPUP_MES_QUEST_BP_BUTTON_DETAIL", g.Send("screen"));
			g.Send("tap yesButton");
			Assert.Contains("vLabel label=\"3 / 3\"", g.WaitFor("vLabel label=\"3 / 3\""));
			GameServer.TUser held = Held(t).t_user;
			Assert.Equal(3, held.bp);
			Assert.Equal(45, held.free_dia_num + held.dia_num);
		}
	}

	[Fact]
	public void OnlineTopWithEveryRewardEarnedShowsTheScoreAndBp()
	{
		// A score of 300 plus an online reward record counting 300 leaves no reward still to earn,
		// yet the score and full bp must still show.
		string t = Register(change: u => { u.t_online_score_log.score = 300; u.t_reward.Add(new GameServer.TReward { id = 900000, t_user_id = u.t_user.id, m_reward_kind = "REWARD_TYPE_ONLINE", count = 300 }); });
		using (GameSession g = OnlineTop(t))
		{
			string s = g.Settle();
			Assert.Contains("scoreVLabel label=\"300\"", s);
			Assert.Contains("vLabel label=\"3 / 3\"", s);
		}
	}

	[Fact]
	public void OnlineEditSavesThePartyAndThePetThenRemovesThePet()
	{
		// One held pet, so the pet picker has an entry for PickFirst to choose.
		string t = Register(change: u => u.t_pet.Add(new GameServer.TPet { id = 777, t_user_id = u.t_user.id, m_pet_id = 1, level = 1, awake = 1, max_level = 1, life = 100, atk = 10 }));
		using (GameSession g = OnlineEdit(t))
		{
			g.Send("tap partyEntityList1/button");
			g.PickFirst();
			g.Send("tap petIconEntity/button");
			g.PickFirst();
			string s = g.Send("screen");
			Assert.DoesNotContain("backButton button(disabled)", s);
			Assert.Contains("skillLabel label=\"Fairy\"", s);
			GameServer.User held = Held(t);
			// deck_no 2 holds the online party; the first chara picked into slot 1 lands in
			// t_chara_id_1.
			Assert.Equal(held.t_chara[0].id, held.t_deck.First(x => x.deck_no == 2).t_chara_id_1);
			Assert.Equal(1, held.t_pet[0].deck);
			// The chosen pet tapped again clears the slot: id 0 is sent and the panel answers again.
			g.Send("tap petIconEntity/button");
			g.PickFirst();
			s = g.Send("screen");
			Assert.DoesNotContain("backButton button(disabled)", s);
			// The empty slot shows none of the old pet's parts.
			Assert.DoesNotContain("Fairy", s);
			Assert.Equal(0, Held(t).t_pet[0].deck);
		}
	}

	[Fact]
	public void MatchingMakesTheRoomAndTheBattleRunsToItsResultThenRematches()
	{
		string t = Register();
		using (GameSession g = OnlineEdit(t))
		{
			g.Send("tap MatchStartButton");
			// A time label starting "01:5" means the battle clock is running, and by then matching
			// has spent one bp (3 to 2).
			string s = g.WaitFor("timeLabel label=\"01:5");
			Assert.Contains("otherNameLabel label=\"CPU\"", s);
			Assert.Equal(2, Held(t).t_user.bp);
			// The battle is left to run out; a draw adds 20 to a score of 0, giving 20, and the
			// held t_online is gone once the result shows.
			s = g.WaitFor("myResultSprite", 150);
			Assert.Contains("myResultSprite sprite=DRAW", s);
			Assert.Contains("totalScoreVLabel label=\"20([ffff00]+20[-])\"", s);
			Assert.Equal(20UL, Held(t).t_online_score_log.score);
			Assert.Null(Held(t).t_online);
			g.Settle();
			// A rematch from the result makes a new t_online while matching waits at its cancel
			// button.
			g.Send("tap matchStartButton");
			g.WaitFor("cancelButton button");
			Assert.NotNull(Held(t).t_online);
		}
	}

	[Fact]
	public void CancelDuringMatchingReturnsToTheEdit()
	{
		string t = Register();
		using (GameSession g = OnlineEdit(t))
		{
			g.Send("tap MatchStartButton");
			g.WaitFor("cancelButton button");
			g.Send("tap cancelButton");
			string s = g.WaitFor("EditPanel");
			Assert.Contains("MatchStartButton button", s);
			// Cancelling before a match leaves no room and spends no bp, unlike the matched battle
			// above.
			Assert.Null(Held(t).t_online);
			Assert.Equal(3, Held(t).t_user.bp);
		}
	}

	[Fact]
	public void ResultPassingAScoreGoalShowsItsRewardAndLeadsToTheEdit()
	{
		// A starting score of 10 becomes 30 after the draw's +20, which passes a score goal: its
		// present (kind 1, item 20) is held and its popup names the reward.
		string t = Register(change: u => u.t_online_score_log.score = 10);
		using (GameSession g = OnlineEdit(t))
		{
			g.Send("tap MatchStartButton");
			string s = g.WaitFor("myResultSprite", 180);
			Assert.Contains("totalScoreVLabel label=\"30([ffff00]+20[-])\"", s);
			Assert.Contains("underLabel label=\"Monk\\nREWARD_POPUP_PRESENT_GET\"", g.WaitFor("REWARD_POPUP_PRESENT_GET"));
			Assert.Contains(Held(t).t_present, p => p.kind == 1 && p.item_id == 20);
			g.Send("tap GetRewardPopup/okButton");
			g.Send("tap battleEditButton");
			Assert.Contains("MatchStartButton button", g.WaitFor("EditPanel"));
		}
	}
}
