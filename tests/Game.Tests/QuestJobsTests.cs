/*
 * Plays the quest jobs end to end in the running game: the area map, the party edit, battles,
 * retiring, continuing after a defeat, and the treasure quests. Each job starts from a freshly
 * registered user whose held data Register may change first. The helpers chain in a fixed order.
 * Area leads to Edit or Treasure, Treasure leads to StartEasy, and Defeat leads to the continue
 * panel, so each test starts at the screen its job needs. The later tests call the battle types
 * in-process instead: damage, stun knockback and the result rank, each checked with worked
 * numbers.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameSession;

// The quest jobs from the start, as a returning user (GameSession.Returning), through my page's footer
// quest button. Then the battle rules the jobs rest on, in-process.
public class QuestJobsTests
{
	// The program started for that user, from my page's footer to the area map.
	static GameSession Area(string terminal)
	{
		GameSession g = Returning(terminal);
		g.Send("tap footerQuestButton");
		g.WaitFor("quest_001");
		g.Settle();
		return g;
	}

	// The first stage's party edit.
	static GameSession Edit(string terminal)
	{
		GameSession g = Area(terminal);
		g.Send("tap quest_001/uiButton");
		g.WaitFor("battleStartButton");
		g.Settle();
		return g;
	}

	// Today's treasure quests, from the area map.
	static GameSession Treasure(string terminal)
	{
		GameSession g = Area(terminal);
		g.Send("tap tresureButton");
		g.WaitFor("STR_TREASURE_USE_AP5");
		return g;
	}

	// The easy one's battle started.
	static void StartEasy(GameSession g)
	{
		g.Send("tap easyButton");
		g.WaitFor("battleStartButton");
		g.Settle();
		g.Send("tap battleStartButton");
	}

	// The easy treasure quest, whose dragon beats a new party, until the defeat panel shows.
	static GameSession Defeat(string terminal)
	{
		GameSession g = Treasure(terminal);
		StartEasy(g);
		// The easy treasure battle is left to run until the continue button appears, with a longer
		// wait of 120.
		g.WaitFor("continueButton", 120);
		g.Settle();
		return g;
	}

	// Five seconds into the battle, retired from the pause popup.
	static void Retire(GameSession g)
	{
		// The rush label "1/2" shows the battle has begun, so the pause button exists before it is
		// tapped.
		g.WaitFor("rushLabel label=\"1/2\"");
		g.Send("wait 5");
		g.Send("tap pauseButton");
		g.Send("tap pausePopupEntity/retireButton");
		Assert.Contains("POPUP_MESS_RETIRE_CHECK_TITLE", g.WaitFor("POPUP_MESS_RETIRE_CHECK_TITLE"));
		g.Send("tap yesButton");
	}

	[Fact]
	public void AreaMapShowsTheStagesAndAStageOpensItsPartyEditAgainAfterGoingBack()
	{
		using (GameSession g = Area(Register()))
		{
			string s = g.Send("screen");
			Assert.Contains("quest_005", s);
			// The map lists up to quest_005, and AP is full at 21 / 21 before any quest.
			Assert.Contains("easyButton button(disabled)", s);
			Assert.Contains("vLabel label=\"21 / 21\"", s);
			g.Send("tap quest_001/uiButton");
			s = g.WaitFor("diffTypeLabel label=\"Easy\"");
			Assert.Contains("diffTypeLabel label=\"Easy\"", s);
			// Quest 1 costs 3 AP; a user with 1 AP therefore cannot start it (see
			// PartyEditWithoutApOffersTheRefill).
			Assert.Contains("apVLabel label=\"3\"", s);
			g.Settle();
			// Going back to the map and reopening the same stage checks that the edit opens a
			// second time.
			g.Send("tap EditPanel/backButton");
			g.WaitFor("quest_001");
			g.Settle();
			g.Send("tap quest_001/uiButton");
			Assert.Contains("battleStartButton", g.WaitFor("battleStartButton"));
		}
	}

	[Fact]
	public void PartyEditRefusesAnEmptyFirstSlotSavesThePartyAndThePetAndTakesAHelperIntoBattle()
	{
		// Quest 4 cleared, so the helper is no longer fixed to Lily.
		string t = Register(change: u =>
		{
			u.t_pet.Add(new GameServer.TPet { id = 778, t_user_id = u.t_user.id, m_pet_id = 1, level = 1, awake = 1, max_level = 1, life = 100, atk = 10 });
			u.t_quest.Add(new GameServer.TQuest { id = 779, t_user_id = u.t_user.id, m_quest_id = 4, clear_count = 1 });
		});
		using (GameSession g = Edit(t))
		{
			// Swapping slot 0 for the first grid chara would leave the first slot empty, so the
			// party error popup shows; after closing it, PickFirst fills the slot again.
			g.Send("tap partyEntityList0/button");
			g.Send("tap grid/charaIconPrefab/button");
			g.Send("tap changeCharaPrefab/okButton");
			Assert.Contains("POPUP_MES_CHARA_PARTY_ERROR", g.WaitFor("POPUP_MES_CHARA_PARTY_ERROR"));
			g.Send("tap yesButton");
			g.PickFirst();
			g.Send("tap partyEntityList1/button");
			g.PickFirst();
			g.Send("tap petIconEntity/button");
			g.PickFirst();
			g.Send("tap friendIconEntity/button");
			// The helpers' tab shows without the other players' list.
			Assert.DoesNotContain("mNameLabel", g.Send("screen"));
			g.Send("tap mHelpIconObjList0/charaIconPrefab/button");
			g.Send("tap mOkButton");
			Assert.Contains("nameLabel label=\"Guide\"", g.Send("screen"));
			g.Send("tap battleStartButton");
			// The helper (attribute 3) takes the last command slot.
			Assert.Contains("battleIconButtonList5 button\n    battleIconButton button\n    costVLabel label=\"\"\n    attrIconSprite sprite=attr_3", g.WaitFor("rushLabel"));
		}
		GameServer.User held = Held(t);
		// Both deck 1 and deck 2 must hold the first chara in slot 1, and the pet is marked as in
		// deck 1.
		Assert.Equal(held.t_chara[0].id, held.t_deck.First(x => x.deck_no == 1).t_chara_id_1);
		Assert.Equal(held.t_chara[0].id, held.t_deck.First(x => x.deck_no == 2).t_chara_id_1);
		Assert.Equal(1, held.t_pet[0].deck);
	}

	[Fact]
	public void PartyEditWithoutApOffersTheRefill()
	{
		// 1 AP is below quest 1's cost of 3. The yes on the refill popup restores AP to the full
		// 21.
		string t = Register(change: u => u.t_user.ap = 1);
		using (GameSession g = Edit(t))
		{
			g.Send("tap battleStartButton");
			Assert.Contains("POPUP_MES_QUEST_NO_AP_TITLE", g.WaitFor("POPUP_MES_QUEST_NO_AP_TITLE"));
			g.Send("tap yesButton");
			Assert.Contains("vLabel label=\"21 / 21\"", g.WaitFor("vLabel label=\"21 / 21\""));
			Assert.Equal(21, Held(t).t_user.ap);
		}
	}

	[Fact]
	public void PartyEditWithAFullBoxOpensTheBoxFullPopup()
	{
		// max_chara 1 leaves no free box slot, so starting the battle opens the box-full popup
		// instead.
		using (GameSession g = Edit(Register(change: u => u.t_user.max_chara = 1)))
		{
			g.Send("tap battleStartButton");
			Assert.Contains("POPUP_MES_PURCHASE_ERROR_CHARA_MAX_TITLE", g.WaitFor("POPUP_MES_PURCHASE_ERROR_CHARA_MAX_TITLE"));
		}
	}

	[Fact]
	public void BattleIsWonAndTheResultIsAdded()
	{
		string t = Register();
		using (GameSession g = Edit(t))
		{
			g.Send("tap battleStartButton");
			// The first stage's easy battle is won within a wait of 150: rank S to C, clear time,
			// 50 exp and a 300 money bonus show on the result.
			string s = g.WaitFor("nextButton button", 150);
			Assert.Contains("diffSprite sprite=str_easy", s);
			Assert.Contains("rankSprite sprite=RANK ", s);
			Assert.Contains("timeObj\n          VLabel label=\"00:00:", s);
			Assert.Contains("expObj\n          VLabel label=\"50\"", s);
			Assert.Contains("moneyBonusVLabel label=\"300\"", s);
			g.Send("tap nextButton");
			Assert.Contains("underLabel label=\"Fairy\"", g.WaitFor("underLabel label=\"Fairy\""));
		}
		GameServer.User held = Held(t);
		// The held user ends with money 10300 and exp 50. Quest 1 is cleared once and quest 2 is
		// opened. The Fairy shown after nextButton is the single held pet.
		Assert.Equal(10300UL, held.t_user.money);
		Assert.Equal(50UL, held.t_user.exp);
		Assert.Equal(1, held.t_quest.First(x => x.m_quest_id == 1).clear_count);
		Assert.Contains(held.t_quest, x => x.m_quest_id == 2);
		Assert.Single(held.t_pet);
	}

	[Fact]
	public void PauseRetireLosesTheBattle()
	{
		string t = Register();
		using (GameSession g = Edit(t))
		{
			g.Send("tap battleStartButton");
			Retire(g);
			Assert.Contains("retireSprite", g.WaitFor("retireSprite"));
		}
		// A retire leaves the drop record's battle_status at 3.
		Assert.Equal(3, Held(t).t_quest_drop.battle_status);
	}

	[Fact]
	public void ContinueAfterDefeatSpendsTenDiaAndTheBattleResumes()
	{
		string t = Register();
		using (GameSession g = Defeat(t))
		{
			// 50 dia before continuing; the continue takes ten, leaving the 40 checked after the
			// session.
			Assert.Contains("haveDiaVLabel label=\"50\"", g.Send("screen"));
			g.Send("tap continueButton");
			Assert.Contains("POPUP_MESS_CONTINUE_CHECK_TITLE", g.WaitFor("POPUP_MESS_CONTINUE_CHECK_TITLE"));
			g.Send("tap yesButton");
			string s = g.Settle(5);
			Assert.DoesNotContain("continueButton", s);
			// After the continue, the green life bar is back and the continue button is gone.
			Assert.Contains("lifebar_green", s);
		}
		Assert.Equal(40, Held(t).t_user.free_dia_num + Held(t).t_user.dia_num);
	}

	[Fact]
	public void ShopOpensInsideTheLostBattleAndClosesBackToIt()
	{
		// With no free dia the continue ends in the no-dia popup. Its noButton leaves the defeat
		// panel's shop button to tap, and closing the shop returns to the defeat panel still at 0
		// dia.
		using (GameSession g = Defeat(Register(change: u => u.t_user.free_dia_num = 0)))
		{
			g.Send("tap continueButton");
			g.Send("tap yesButton");
			Assert.Contains("POPUP_MES_QUEST_NO_DIA_TITLE", g.WaitFor("POPUP_MES_QUEST_NO_DIA_TITLE"));
			g.Send("tap noButton");
			g.Send("tap shopButton");
			Assert.Contains("itemNumLabel label=\"5STR_UNIT_DIA\"", g.WaitFor("STR_UNIT_DIA"));
			g.Send("tap TopPanel/backButton");
			string s = g.Settle();
			Assert.DoesNotContain("STR_UNIT_DIA", s);
			Assert.Contains("haveDiaVLabel label=\"0\"", s);
		}
	}

	[Fact]
	public void TreasureQuestListsTodaysStagesAndLeadsIntoBattleAndItsResult()
	{
		string t = Register();
		using (GameSession g = Treasure(t))
		{
			string s = g.Send("screen");
			// Treasure easy costs 5 AP and the normal difficulty is disabled. The 5 AP stays spent
			// after the retire, so 21 − 5 = 16 is held.
			Assert.Contains("apEasyLabel label=\"STR_TREASURE_USE_AP5\"", s);
			Assert.Contains("normalButton button(disabled)", s);
			StartEasy(g);
			Assert.Contains("rushLabel label=\"1/2\"", g.WaitFor("rushLabel"));
			Retire(g);
			// A treasure stage hides only the area number; the result and its next button show.
			s = g.WaitFor("nextButton button", 60);
			Assert.Contains("retireSprite", s);
			Assert.Contains("nextButton button", s);
		}
		Assert.Equal(16, Held(t).t_user.ap);
	}

	static PEnemy Enemy(int life, int def, int kb)
	{
		// life and maxLife are equal and the attribute is fixed at 2, so a chara's atk_attr2 value
		// is the one that meets this enemy.
		return new PEnemy { life = life, maxLife = life, def = def, attr = 2, kb = kb };
	}

	[Fact]
	public void DamageGainsTheTypeRateLosesTheDefenceAndIsAtLeastOne()
	{
		// These damage numbers must hold. The normal hit gives 140, which is 100 + 50 − 10. The
		// skill hit gives 290, which is 300 − 10, and carries the skill's stun of 40. A def of
		// 1000 still leaves damage 1.
		PChara swordsman = new PChara { atk = 100, atk_attr2 = 50, stan = 10, kb_interval = 60, pSkill = new PSkill { atk = 300, stan = 40, kb_interval = 90 } };
		Assert.Equal(140, new DamageData(swordsman, Enemy(500, 10, 10), false).damage);
		DamageData skill = new DamageData(swordsman, Enemy(500, 10, 10), true);
		Assert.Equal(290, skill.damage);
		Assert.Equal(40, skill.stan);
		Assert.Equal(1, new DamageData(swordsman, Enemy(500, 1000, 10), false).damage);
	}

	[Fact]
	public void StunOverTheEnemysLimitKnocksItBackByTheOverflowMore()
	{
		// A camera and a battleField object are set up and the enemy is parented under the field
		// before its damage is set.
		Player.Blank("Camera", typeof(AutoFocusCamera));
		GameObject field = Player.Blank("battleField");
		EnemySpineEntity enemy = Player.Blank("Enemy", typeof(EnemySpineEntity)).GetComponent<EnemySpineEntity>();
		enemy.transform.parent = field.transform;
		enemy.pData = enemy.pEnemy = Enemy(500, 10, 10);
		enemy.entity_type = AbsSpineEntity.EntityType.ENEMY;
		int pushed = 0;
		enemy.kbListener += (obj, interval) => pushed = interval;
		// The enemy's kb limit is 10. The first stun of 8 stays under it, so the listener is not
		// called and pushed stays 0.
		enemy.SetDamage(new DamageData { damage = 50, stan = 8, kb_interval = 60 });
		Assert.Equal(0, pushed);
		// A further 6 brings the stun to 14, 4 over the limit, so the knockback interval is 60 + 4
		// = 64; two hits of 50 take life from 500 to 400.
		enemy.SetDamage(new DamageData { damage = 50, stan = 6, kb_interval = 60 });
		Assert.Equal(64, pushed);
		Assert.Equal(400, enemy.pEnemy.life);
	}

	// The result's money bonus by clear time: half the money again up to 120 s, 30 % up to 180 s, 10 % up to 240 s.
	[Theory]
	[InlineData(120, "RANK S", 100)]
	[InlineData(121, "RANK A", 60)]
	[InlineData(240, "RANK B", 20)]
	[InlineData(241, "RANK C", 0)]
	public void ResultBonusFollowsTheClearTime(int seconds, string rank, int bonus)
	{
		// Rank is a nonpublic nested type, so it is built by reflection from a Result, and its
		// spriteName and add_money fields are read the same way. With money 200: 120 s gives half,
		// 100; 121 s gives 30 %, 60; 240 s gives 10 %, 20; 241 s gives 0.
		object r = Activator.CreateInstance(typeof(BattleResultEntity).GetNestedType("Rank", System.Reflection.BindingFlags.NonPublic), new Result { clearTime = seconds, money = 200 });
		Assert.Equal(rank, r.GetType().GetField("spriteName").GetValue(r));
		Assert.Equal(bonus, r.GetType().GetField("add_money").GetValue(r));
	}
}
