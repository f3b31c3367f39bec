using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;
using static GameSession;

// The title, sign-up and tutorial: each job from the start. The starter pick, the comic and the normal
// start begin as a user the server already holds (registered through the server stand-in, its terminal
// id in the data folder's PlayerPrefs), since the tutorial path to there is its own test's job.
public class TitleJobsTests
{
	/// <summary>
	/// Matches the guide's block in a screen dump and captures the first of its tap, sp or chara
	/// buttons that reads plain " button"; a disabled one reads "button(disabled)" and is skipped.
	/// </summary>
	static readonly Regex LilyButton = new Regex(@"tutorialLilyEntity\n(?: +.*\n)*? +(tapButton|spButton|charaButton) button\n");

	// A fresh device at the title, Start pressed.
	static GameSession Started(string dir = null)
	{
		// A null dir gives the session a data folder of its own, while passing a previous
		// session's DataDir reuses its files.
		GameSession game = new GameSession(dir);
		game.Title();
		game.Send("tap gameStartButton");
		return game;
	}

	// Taps the guide's enabled button until the screen shows the text.
	static string Lily(GameSession game, string text)
	{
		string s = game.Send("screen");
		// At most 30 rounds: tap the guide's enabled button if one shows, otherwise wait a second.
		// The last screen is returned even if the text never appeared, so the caller's assert
		// fails showing that screen.
		for (int i = 0; i < 30 && !s.Contains(text); i++)
		{
			Match m = LilyButton.Match(s);
			game.Send(m.Success ? "tap tutorialLilyEntity/" + m.Groups[1].Value : "wait 1");
			s = game.Send("screen");
		}
		return s;
	}

	// Registered with a starter on the server, ready for the charaadd screen: from the title through the download.
	static GameSession StarterPick(string name, out string terminal)
	{
		terminal = Post("title/regist_user", null, "name=" + name).GetProperty("t_terminal_id").GetString();
		GameSession game = Device(terminal, "");
		game.Start();
		// The fourth starter button showing marks the charaadd screen, and the extra wait lets it
		// finish before tests tap.
		game.WaitFor("addCharaButtons3 button");
		game.Send("wait 2");
		return game;
	}

	[Fact]
	public void TitleShowsVersionSignInButtonsAndBackQuits()
	{
		using (GameSession game = new GameSession())
		{
			// The version label must read the app's own Define.VIEW_APP_VER.
			Assert.Contains("appVersionLabel label=\"Ver." + Define.VIEW_APP_VER + "\"", game.Title());
			game.Send("tap achievementButton");
			game.Send("tap rankingButton");
			game.Send("tap MoreAppsButton");
			Assert.Contains("gameStartButton button", game.Send("screen"));
			// Back on the title quits the program within 10000.
			game.Send("back");
			Assert.True(game.Exited(10000));
		}
	}

	[Fact]
	public void TermsAreAskedOnFirstStartAndReadOnlyFromTheirButton()
	{
		using (GameSession game = Started())
		{
			// On first start the terms offer agree and disagree but no ok; read later from the
			// policy button they show only ok.
			game.WaitFor("agreeButton button");
			game.Send("wait 1");
			string s = game.Send("screen");
			Assert.Contains("disagreeButton button", s);
			Assert.DoesNotContain("okButton", s);
			game.Send("tap disagreeButton");
			game.WaitFor("gameStartButton");
			game.Send("wait 2");
			game.Send("tap policyButton");
			game.WaitFor("PolicyPanel");
			game.Send("wait 1");
			s = game.Send("screen");
			Assert.Contains("okButton button", s);
			Assert.DoesNotContain("agreeButton", s);
			game.Send("tap okButton");
			game.WaitFor("gameStartButton");
			game.Send("wait 2");
			game.Send("tap gameStartButton");
			game.WaitFor("agreeButton button");
			game.Send("tap agreeButton");
			Assert.Contains("DownloadPanel", game.WaitFor("DownloadPanel"));
		}
	}

	[Fact]
	public void ContentIsDownloadedOnceThenTheIntroFollows()
	{
		string dir;
		using (GameSession game = Started())
		{
			// The data folder is kept so the second session below starts on the same device.
			dir = game.DataDir;
			game.WaitFor("agreeButton button");
			game.Send("tap agreeButton");
			string s = game.WaitFor("POPUP_MES_DL_END", 90);
			Assert.Contains("perLabel label=\"100%\"", s);
			// The download writes content files such as chara_0019 and records contents_intro1 in
			// PlayerPrefs.
			Assert.True(File.Exists(Path.Combine(dir, "chara_0019")));
			Assert.Contains("\"contents_intro1\":1", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json")));
			game.Send("tap yesButton");
			Assert.Contains("nextButtons", game.WaitFor("IntroPanel"));
		}
		using (GameSession game = Started(dir))
		{
			game.WaitFor("agreeButton button");
			game.Send("tap agreeButton");
			string s = game.Send("screen");
			// On the same device the intro must come within ten rounds, and the download panel
			// must not show in any of them.
			for (int i = 0; i < 10 && !s.Contains("IntroPanel"); i++)
			{
				Assert.DoesNotContain("DownloadPanel", s);
				game.Send("wait 1");
				s = game.Send("screen");
			}
			Assert.Contains("IntroPanel", s);
		}
	}

	[Fact]
	public void TutorialIntroAndBattleLeadToRegistrationThatRetriesARefusedName()
	{
		using (GameSession game = Started())
		{
			game.WaitFor("agreeButton button");
			game.Send("tap agreeButton");
			game.WaitFor("POPUP_MES_DL_END", 90);
			game.Send("tap yesButton");
			// Collects every talk name and guide message key seen, so the asserts below can check
			// the whole path without depending on exact timing.
			HashSet<string> seen = new HashSet<string>();
			string s = game.WaitFor("IntroPanel");
			// At most 40 intro pages, each tapped through once its next button shows.
			for (int i = 0; i < 40 && s.Contains("IntroPanel"); i++)
			{
				s = game.WaitFor("nextButtons button", 10);
				seen.UnionWith(Regex.Matches(s, "\"(TALK_NAME_[A-Z_]+|TUTORIAL_LILY_MESS_\\d+)\"").Select(m => m.Groups[1].Value));
				game.Send("tap nextButtons");
				s = game.Send("screen");
			}
			Assert.Contains("TALK_NAME_LILY", seen);
			s = game.WaitFor("TutorialBattleAction");
			// Up to 200 rounds until the name input appears. Each round taps the guide's button if
			// one shows, otherwise the result's ok (noted as "result") or its next button,
			// otherwise it waits.
			for (int i = 0; i < 200 && !s.Contains("nameUIInput"); i++)
			{
				seen.UnionWith(Regex.Matches(s, "\"(TUTORIAL_LILY_MESS_\\d+)\"").Select(m => m.Groups[1].Value));
				Match lily = LilyButton.Match(s);
				if (lily.Success) game.Send("tap tutorialLilyEntity/" + lily.Groups[1].Value);
				else if (Regex.IsMatch(s, @"battleResultEntity\n(?:    .*\n)*?    okButton button\n")) { seen.Add("result"); game.Send("tap battleResultEntity/okButton"); }
				else if (Regex.IsMatch(s, @"battleResultEntity\n(?:    .*\n)*?    nextButton button\n")) game.Send("tap battleResultEntity/nextButton");
				else game.Send("wait 1");
				s = game.Send("screen");
			}
			Assert.Contains("TUTORIAL_LILY_MESS_5", seen);
			Assert.Contains("TUTORIAL_LILY_MESS_14", seen);
			Assert.Contains("result", seen);
			Assert.Contains("TUTORIAL_LILY_MESS_15", seen);

			s = game.WaitFor("submitButton button");
			game.Send("tap submitButton");
			// Submitting an empty name opens no confirm popup.
			Assert.DoesNotContain("POPUP_MES_NAME_CONFIRM", game.Send("screen"));
			// The long name is refused by the server with 101002; after closing that error the
			// name field takes "Hero" and registration goes through.
			game.Send("type nameUIInput Maximilian-the-Great");
			game.Send("tap submitButton");
			game.WaitFor("POPUP_MES_NAME_CONFIRM");
			game.Send("tap yesButton");
			Assert.Contains("API_ERROR_DETAIL_101002", game.WaitFor("API_ERROR_DETAIL_101002"));
			game.Send("tap yesButton");
			game.Send("type nameUIInput Hero");
			game.Send("tap submitButton");
			game.WaitFor("POPUP_MES_NAME_CONFIRM");
			game.Send("tap yesButton");
			Assert.Contains("TUTORIAL_LILY_MESS_16", game.WaitFor("TUTORIAL_LILY_MESS_16"));
			Assert.Contains("CharaaddPanel", Lily(game, "CharaaddPanel"));
			// The terminal id the game stored in PlayerPrefs is used to log in on the server and
			// confirm the name it holds.
			string terminal = Regex.Match(File.ReadAllText(Path.Combine(game.DataDir, "PlayerPrefs.json")), "\"t_terminal_id\":\"(\\w+)\"").Groups[1].Value;
			Assert.Equal("Hero", Post("title/login", terminal).GetProperty("t_user").GetProperty("name").GetString());
		}
	}

	[Fact]
	public void StarterPickFinishesTheTutorialAndLogsIn()
	{
		using (GameSession game = StarterPick("Bob", out string terminal))
		{
			// The second starter button gives the Archer, held as m_chara_id 5, and finishing the
			// pick stores tutorial_finish 1.
			game.Send("tap addCharaButtons1");
			game.WaitFor("POPUP_MES_INIT_CHARA_CONFIRM");
			game.Send("tap yesButton");
			Assert.Contains("Archer", game.WaitFor("okButton button"));
			Assert.Contains("\"tutorial_finish\":1", File.ReadAllText(Path.Combine(game.DataDir, "PlayerPrefs.json")));
			game.Send("tap okButton");
			Assert.Contains("TUTORIAL_LILY_MESS_18", game.WaitFor("TUTORIAL_LILY_MESS_18"));
			Assert.Contains("charaNameLabel label=\"Bob\"", Lily(game, "charaNameLabel"));
			JsonElement user = Post("title/login", terminal);
			Assert.Equal(5, user.GetProperty("t_chara")[0].GetProperty("m_chara_id").GetInt32());
		}
	}

	[Fact]
	public void TutorialComicTurnsPagesAndGoesBack()
	{
		using (GameSession game = StarterPick("Dora", out _))
		{
			game.Send("tap commicButton");
			game.WaitFor("ComicPanel");
			game.Send("wait 1");
			string s = game.Send("screen");
			Assert.Contains("titleLabel label=\"COMIC_POPUPLIST_1\"", s);
			// The first page has its left button disabled. Two steps forward (a tap, then a drag
			// of −200) and one more tap reach the last page, which disables right. Dragging +200
			// steps back and enables right again.
			Assert.Contains("leftButton button(disabled)", s);
			game.Send("tap rightButton");
			game.Send("drag comicDragEntity -200 0");
			game.Send("tap rightButton");
			Assert.Contains("rightButton button(disabled)", game.Send("screen"));
			game.Send("drag comicDragEntity 200 0");
			Assert.Contains("rightButton button\n", game.Send("screen"));
			// Paging through leaves comic_1 stored as 2 in PlayerPrefs.
			Assert.Contains("\"comic_1\":2", File.ReadAllText(Path.Combine(game.DataDir, "PlayerPrefs.json")));
			game.Send("back");
			Assert.Contains("addCharaButtons0", game.WaitFor("CharaaddPanel"));
		}
	}

	[Fact]
	public void NormalStartLogsInAndUnknownUserOffersAFreshStart()
	{
		// A user registered on the server starts straight into my page showing its name and level
		// 1.
		using (GameSession game = Device(Register("Carol", 13, false)))
		{
			game.Start();
			string s = game.WaitFor("charaNameLabel");
			Assert.Contains("charaNameLabel label=\"Carol\"", s);
			Assert.Contains("lvLabel label=\"1\"", s);
		}
		// A terminal id the server does not know leads to the no-user-data popup, and its yes
		// starts over at the terms.
		using (GameSession game = Device("no-such-terminal"))
		{
			game.Send("tap gameStartButton");
			Assert.Contains("POPUP_MESS_NO_USER_DATA", game.WaitFor("POPUP_MESS_NO_USER_DATA"));
			game.Send("tap yesButton");
			Assert.Contains("agreeButton button", game.WaitFor("agreeButton button"));
		}
	}

	[Fact]
	public void TakeoverMovesTheAccountToThisDevice()
	{
		// The takeover code is the held unique_id, and the password is set on the server
		// beforehand.
		string old = Register("Eve", 9);
		Post("profile/make_password", old, "pass=secret1");
		string code = Held(old).t_user.unique_id;
		using (GameSession game = new GameSession())
		{
			game.Title();
			game.Send("tap changeMachineButton");
			game.WaitFor("codeInput");
			game.Send("type codeInput " + code);
			game.Send("type passwordInput wrong");
			game.Send("tap takeoverPrefab/okButton");
			// A wrong password is refused with 101006; after closing the error, the right one
			// leads through the check and finish popups.
			Assert.Contains("API_ERROR_DETAIL_101006", game.WaitFor("API_ERROR_DETAIL_101006"));
			game.Send("tap yesButton");
			game.Send("type passwordInput secret1");
			game.Send("tap takeoverPrefab/okButton");
			game.WaitFor("POPUP_MES_TAKEOVER_CHECK_DETAIL");
			game.Send("tap yesButton");
			game.WaitFor("POPUP_MES_TAKEOVER_FINISH");
			game.Send("tap yesButton");
			game.Send("wait 2");
			game.Start();
			Assert.Contains("charaNameLabel label=\"Eve\"", game.WaitFor("charaNameLabel"));
		}
		// Once the account has moved, a login from the old terminal is answered with code 900004.
		Assert.Equal(900004, Code("title/login", old));
	}

	static string Reply(int error, string keys)
	{
		// The keys go in front of error_code inside data_list, so a non-empty keys string has to
		// end with a comma.
		return "{\"data_list\":{" + keys + "\"error_code\":" + error + ",\"app_ver\":\"1.0.0\",\"now_time\":\"2026-12-14 09:00:00\",\"is_app_update\":false,\"is_contents_update\":false}}";
	}

	[Fact]
	public void RegistrationReplyCarriesTheTerminalIdOrTheRefusal()
	{
		// A reply with no keys must still parse without throwing.
		new TitleRegistUserDto(Reply(0, ""));
		TitleRegistUserDto ok = new TitleRegistUserDto(Reply(0, "\"t_terminal_id\":\"abc\",\"name\":\"Hero\","));
		Assert.Equal(0, ok.errorCode);
		Assert.Equal("abc", ok.tTerminalId);
		Assert.Equal("Hero", ok.name);
		Assert.Equal(101001, new TitleRegistUserDto(Reply(101001, "")).errorCode);
	}

	[Fact]
	public void TakeoverCheckNamesTheAccountOnlyWhenFound()
	{
		new TitleCheckTakeoverDto(Reply(0, ""));
		// The user is present only when the reply carries t_user, and a refused reply leaves tUser
		// null while keeping its error code.
		Assert.Equal("Eve", new TitleCheckTakeoverDto(Reply(0, "\"t_user\":{\"id\":3,\"name\":\"Eve\"},")).tUser.name);
		TitleCheckTakeoverDto refused = new TitleCheckTakeoverDto(Reply(101006, ""));
		Assert.Equal(101006, refused.errorCode);
		Assert.Null(refused.tUser);
	}
}
