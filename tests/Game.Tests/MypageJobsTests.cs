using System.IO;
using Xunit;
using static GameSession;

// My page and the footer: each job from the start, as a returning user (GameSession.Returning) on the
// day's first login, past the login bonus card.
public class MypageJobsTests
{
	// Up to the login bonus card (the day's first login), or past it to my page with its info loaded.
	static GameSession Mypage(out string terminal, bool closeBonus = true)
	{
		// login: false keeps the day's first login for the program, which is what makes the bonus
		// card appear.
		terminal = Register("Alice", login: false);
		// The card's third text marks the end of the returning path, instead of the news.
		GameSession game = Returning(terminal, until: "login_bonus_text3");
		if (closeBonus)
		{
			game.Send("tap LoginBonusDirection/backButton");
			game.WaitFor("Welcome to the server stand-in");
		}
		return game;
	}

	static int Presents(string terminal)
	{
		// Counts presents from the server's answer rather than from the screen.
		return Post("mypage/get_mypage_info", terminal).GetProperty("t_present").GetArrayLength();
	}

	[Fact]
	public void MypageShowsStatusLogNewsAndFooter()
	{
		using (GameSession game = Mypage(out _))
		{
			string s = game.Send("screen");
			Assert.Contains("charaNameLabel label=\"Alice\"", s);
			Assert.Contains("lvLabel label=\"1\"", s);
			// The money label is shown with a thousands separator.
			Assert.Contains("moneyLabel label=\"10,000\"", s);
			Assert.Contains("diaLabel label=\"50\"", s);
			Assert.Contains("vLabel label=\"21 / 21\"", s);
			Assert.Contains("vLabel label=\"3 / 3\"", s);
			// The single present is the login bonus.
			Assert.Contains("presentNumLabel label=\"1\"", s);
			Assert.Contains("messageLogLabel label=\"Login bonus day 1\"", s);
			Assert.Contains("infoTextLabel label=\"Welcome to the server stand-in\"", s);
			Assert.Contains("footerMypageButton button sprite=top", s);
		}
	}

	[Fact]
	public void LoginBonusShowsTheStampWindowAndClosingLoadsTheInfo()
	{
		using (GameSession game = Mypage(out _, false))
		{
			string s = game.WaitFor("login_bonus_text3");
			Assert.Contains("noLabel label=\"001\"", s);
			// Each day's cell shows its reward: day 2 five dia, day 3 a ticket.
			Assert.Contains("itemSprite sprite=loginbonus_item_dia\n              noLabel label=\"002\"\n              itemNumLabel label=\"x5\"", s);
			Assert.Contains("itemSprite sprite=loginbonus_item_ticket\n              noLabel label=\"003\"", s);
			// The log line appears only once the card is closed.
			Assert.DoesNotContain("messageLogLabel label=\"Login", s);
			game.Send("tap LoginBonusDirection/backButton");
			s = game.WaitFor("Welcome to the server stand-in");
			Assert.DoesNotContain("LoginBonusDirection", s);
			Assert.Contains("messageLogLabel label=\"Login bonus day 1\"", s);
		}
	}

	[Fact]
	public void PresentIsReceivedThenAnEmptyBoxIsRefused()
	{
		using (GameSession game = Mypage(out string terminal))
		{
			game.Send("tap presentButton");
			Assert.Contains("titleLabel label=\"Login bonus\"", game.WaitFor("getButton"));
			game.Send("tap getButton");
			string s = game.WaitFor("POPUP_MES_PRESENT_DETAIL");
			Assert.DoesNotContain("getButton", s);
			// The server holds no presents once the one present is received.
			Assert.Equal(0, Presents(terminal));
			game.Send("tap yesButton");
			game.Send("tap allGetButton");
			// Receiving all from the now-empty box is refused with 102001, whose error method is
			// CLOSE.
			Assert.Contains("API_ERROR_DETAIL_102001", game.WaitFor("API_ERROR_DETAIL_102001"));
			game.Send("tap yesButton");
			game.Send("tap presentListEntity/backButton");
			s = game.WaitFor("presentButton");
			// With no presents left, the badge object and its count are both gone.
			Assert.DoesNotContain("presentNumObj", s);
			Assert.DoesNotContain("presentNumLabel", s);
		}
	}

	[Fact]
	public void UnitPresentShowsItsIcon()
	{
		// The default presents are replaced by a single unit present (kind 1), to check its icon.
		string terminal = Register("Alice", change: u => { u.t_present.Clear(); u.t_present.Add(new GameServer.TPresent { id = 900000, t_user_id = u.t_user.id, kind = 1, item_id = 1, num = 1, title = "Gift", detail = "A unit", date = "2026-12-14 00:00:00" }); });
		using (GameSession game = Returning(terminal))
		{
			game.Send("tap presentButton");
			Assert.Contains("item2DSprite", game.WaitFor("getButton"));
		}
	}

	[Fact]
	public void ActionLogListsTheUsersLog()
	{
		using (GameSession game = Mypage(out _))
		{
			game.Send("tap messageLogButton");
			string s = game.WaitFor("logIconPrefab");
			Assert.Contains("detailLabel label=\"Login bonus day 1\"", s);
			Assert.Contains("detailLabel label=\"Registered as Alice\"", s);
			game.Send("tap userLogPopup/backButton");
			// Closing the popup removes its entries from the screen.
			Assert.DoesNotContain("Registered as Alice", game.Send("screen"));
		}
	}

	[Fact]
	public void InfoOpensTheNewsPageOfTheLanguage()
	{
		using (GameSession game = Mypage(out _))
		{
			game.Send("tap infoButton");
			Assert.Contains("closeButton button", game.WaitFor("closeButton"));
			// OpenURL is written to standard error, which is read on another thread, so LogFor
			// polls for it.
			Assert.Contains("OpenURL: " + Define.URL_INFO_JP, game.LogFor("OpenURL: " + Define.URL_INFO_JP));
			game.Send("tap infoPopup/closeButton");
			Assert.DoesNotContain("closeButton", game.Send("screen"));
		}
	}

	[Fact]
	public void BannerTurnsAndGoesToItsScene()
	{
		using (GameSession game = Mypage(out _))
		{
			game.Send("tap rightButton");
			game.Send("wait 1");
			// The line ends after "button", so banner 1's button is shown without "(disabled)".
			Assert.Contains("bannerEntityList1\n          button button\n", game.Send("screen"));
			game.Send("tap bannerEntityList1/button");
			Assert.Contains("AreaPanel", game.WaitFor("AreaPanel"));
		}
	}

	[Fact]
	public void ProfileRefusesAnNgNameThenSavesNameAndCommentAndTheFootersProfileSavesTheName()
	{
		using (GameSession game = Mypage(out string terminal))
		{
			game.Send("tap profileButton");
			Assert.Contains("userLvLabel label=\"Lv1\"", game.WaitFor("userLvLabel label=\"Lv1\""));
			game.Send("tap editButton");
			game.Send("type userNameInput ngword1");
			game.Send("tap sendButton");
			// The name ngword1 is refused with 107001, and nothing is saved.
			Assert.Contains("API_ERROR_DETAIL_107001", game.WaitFor("API_ERROR_DETAIL_107001"));
			game.Send("tap yesButton");
			game.Send("type userNameInput Bob");
			game.Send("type userCommentInput Hello");
			game.Send("tap sendButton");
			string s = game.WaitFor("userCommentLabel label=\"Hello\"");
			Assert.Contains("charaNameLabel label=\"Bob\"", s);
			// The server's copy confirms the saved name, not only the label.
			Assert.Equal("Bob", Post("profile/my_user", terminal).GetProperty("t_user").GetProperty("name").GetString());
			game.Send("tap closeButton");
			game.Send("tap footerMenuButton");
			// This path selects the footer menu's profile button, not the one on my page.
			game.Send("tap Footer Root/profileButton");
			game.WaitFor("editButton");
			game.Send("tap editButton");
			game.Send("type userNameInput Dave");
			game.Send("tap sendButton");
			Assert.Contains("charaNameLabel label=\"Dave\"", game.WaitFor("charaNameLabel label=\"Dave\""));
		}
	}

	[Fact]
	public void PasswordIsSetAndTheTakeoverCodeShown()
	{
		using (GameSession game = Mypage(out string terminal))
		{
			// The takeover code shown is the user's unique_id.
			string code = Post("profile/my_user", terminal).GetProperty("t_user").GetProperty("unique_id").GetString();
			game.Send("tap footerMenuButton");
			game.Send("tap passwordButton");
			Assert.Contains("codeLabel label=\"" + code + "\"", game.WaitFor("codeLabel label=\"" + code + "\""));
			game.Send("type passwordInput ab");
			game.Send("tap okButton");
			// A two-character password is refused with 107004.
			Assert.Contains("API_ERROR_DETAIL_107004", game.WaitFor("API_ERROR_DETAIL_107004"));
			game.Send("tap yesButton");
			game.Send("type passwordInput secret12");
			game.Send("tap okButton");
			Assert.Contains("POPUP_MES_MAKE_PASS_FINISH", game.WaitFor("POPUP_MES_MAKE_PASS_FINISH"));
			// The server accepts the code and the new password for a takeover.
			Assert.Equal(0, Code("title/check_takeover", null, "t_user_unique_id=" + code + "&pass=secret12"));
		}
	}

	[Fact]
	public void OptionsSaveDamageLanguageAndVolumeAndTheLanguageHoldsAtTheNextStart()
	{
		using (GameSession game = Mypage(out _))
		{
			game.Send("tap footerMenuButton");
			game.Send("tap optionButton");
			game.WaitFor("optionLangaugeButton");
			game.Send("tap uiButton");
			game.Send("tap usaButton");
			// Dragging the slider 50 left leaves vol_bgm at 0.5, and uiButton sets on_damage to 0.
			game.Send("drag BGMSlider -50 0");
			Assert.Contains("usaButton button\n        CheckSprite", game.Send("screen"));
			game.Send("tap okButton");
			string prefs = File.ReadAllText(Path.Combine(game.DataDir, "PlayerPrefs.json"));
			Assert.Contains("\"on_damage\":0", prefs);
			Assert.Contains("\"vol_bgm\":0.5", prefs);
			Assert.Contains("\"language\":\"English\"", prefs);
			// The first process is stopped before a second one opens the same data folder. The
			// using block's later Dispose swallows any exception.
			game.Dispose();
			using (GameSession again = new GameSession(game.DataDir))
			{
				again.Title();
				again.Send("tap optionButton");
				// " +" allows for a different indentation on the title's option screen than in the
				// earlier check.
				Assert.Matches("usaButton button\n +CheckSprite", again.WaitFor("optionLangaugeButton"));
			}
		}
	}

	[Fact]
	public void FooterReachesAnAreaAndTheBackKeyReturnsToTheTitle()
	{
		using (GameSession game = Mypage(out _))
		{
			game.Send("tap footerMenuButton");
			game.Send("tap twitterButton");
			game.Send("tap helpButton");
			// This waits for the second URL to be logged, so the first is already there.
			Assert.Contains("OpenURL: " + Define.URL_LANRITEC_TWIITER, game.LogFor("OpenURL: " + Define.URL_HELP));
			Assert.Contains("OpenURL: " + Define.URL_HELP, game.Log);
			game.Send("tap footerGachaButton");
			Assert.Contains("footerMypageButton button sprite=mypage", game.WaitFor("diaGachaButton"));
			game.Send("tap footerMypageButton");
			game.WaitFor("presentButton");
			// Pending requests must finish before back, which on my page leads to the title.
			game.Settle(2);
			game.Send("back");
			Assert.Contains("gameStartButton", game.WaitFor("gameStartButton"));
		}
	}

	[Fact]
	public void ResumingRefreshesTheUserFromTheServer()
	{
		using (GameSession game = Mypage(out string terminal))
		{
			// The name is changed on the server alone, and only the resume's refresh can bring it
			// to the screen.
			Post("profile/change_info", terminal, "name=Carol&hitokoto=");
			game.Send("resume");
			game.Settle();
			game.Send("tap profileButton");
			Assert.Contains("userNameLabel label=\"Carol\"", game.WaitFor("userNameLabel label=\"Carol\""));
		}
	}

	[Fact]
	public void PresentDtoReadsNothingButTheCodeOnError()
	{
		TimeUtil.UpdateNowDate("2026-12-14 09:00:00");
		// The now_time falls on the same day as the set time, so only the answer's own code 102002
		// applies, and it blocks the payload.
		MypageGetPresentDto refused = new MypageGetPresentDto("{\"data_list\":{\"error_code\":102002,\"app_ver\":\"1.0.2\",\"now_time\":\"2026-12-14 10:00:00\",\"is_app_update\":false,\"is_contents_update\":false,\"t_present\":[{\"id\":1}]}}");
		Assert.Equal(102002, refused.errorCode);
		Assert.Null(refused.tUser);
		Assert.Empty(refused.tPresentList);
		Assert.Equal("CLOSE", ApiErrorCode.GetError(102001).method);
		Assert.Equal("CLOSE", ApiErrorCode.GetError(102002).method);
	}

	[Fact]
	public void ApHealsOnePointPerThreeMinutesUpToTheMax()
	{
		TimeUtil.UpdateNowDate("2026-12-14 10:00:00");
		// From 09:48:20 to 10:00:00 is 700 s, which gives 3 full points of 180 s, so 3 + 3 = 6 AP.
		// Reaching the maximum needs 7 points, or 1260 s, from lastap_date, leaving 560 s, shown
		// as 09:20.
		TUser user = new TUser { ap = 3, max_ap = 10, lastap_date = "2026-12-14 09:48:20" };
		Assert.Equal(6, user.GetNowAp());
		Assert.Equal(7 * 180 - 700, user.GetApHealTime());
		Assert.StartsWith("09:20", user.GetApHealTimeMess());
		// An hour is 20 points, capped at max_ap 10, so no heal time remains.
		user.lastap_date = "2026-12-14 09:00:00";
		Assert.Equal(10, user.GetNowAp());
		Assert.Equal(0, user.GetApHealTime());
	}
}
