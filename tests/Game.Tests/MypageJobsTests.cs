using System.IO;
using System.Net.Http;
using System.Text.Json;
using Xunit;

// My page and the footer: each job from the start, as a returning user who has finished the tutorial
// (that path is the title tests' job): registered on the server stand-in, its terminal id and tutorial
// flag in the data folder's PlayerPrefs, then through the title and the download to my page.
public class MypageJobsTests
{
	static readonly HttpClient http = new HttpClient();

	static JsonElement Post(string path, string terminal, string form)
	{
		HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1:" + GameSession.Port + "/" + path)
		{
			Content = new StringContent(form, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded"),
		};
		if (terminal != null) request.Headers.Add("t_terminal_id", terminal);
		return JsonDocument.Parse(http.Send(request).Content.ReadAsStringAsync().Result).RootElement.GetProperty("data_list");
	}

	// Up to the login bonus card (the day's first login), or past it to my page with its info loaded.
	static GameSession Mypage(out string terminal, bool closeBonus = true)
	{
		terminal = Post("title/regist_user", null, "name=Alice").GetProperty("t_terminal_id").GetString();
		Post("tutorial/chara_add", terminal, "m_chara_id=1");
		string dir = Directory.CreateTempSubdirectory("game").FullName;
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{\"ints\":{\"tutorial_finish\":1},\"floats\":{},\"strings\":{\"t_terminal_id\":\"" + terminal + "\"}}");
		GameSession game = new GameSession(dir);
		game.WaitFor("gameStartButton");
		game.Send("wait 2");
		game.Send("tap gameStartButton");
		game.WaitFor("POPUP_MES_DL_END", 90);
		game.Send("tap yesButton");
		if (closeBonus)
		{
			game.WaitFor("login_bonus_text3");
			game.Send("tap LoginBonusDirection/backButton");
			game.WaitFor("Welcome to the server stand-in");
		}
		return game;
	}

	static int Presents(string terminal)
	{
		return Post("mypage/get_mypage_info", terminal, "").GetProperty("t_present").GetArrayLength();
	}

	[Fact]
	public void MypageShowsStatusLogNewsAndFooter()
	{
		string terminal;
		using (GameSession game = Mypage(out terminal))
		{
			string s = game.Send("screen");
			Assert.Contains("charaNameLabel label=\"Alice\"", s);
			Assert.Contains("lvLabel label=\"1\"", s);
			Assert.Contains("moneyLabel label=\"10,000\"", s);
			Assert.Contains("diaLabel label=\"50\"", s);
			Assert.Contains("vLabel label=\"21 / 21\"", s);
			Assert.Contains("vLabel label=\"3 / 3\"", s);
			Assert.Contains("presentNumLabel label=\"1\"", s);
			Assert.Contains("messageLogLabel label=\"Login bonus day 1\"", s);
			Assert.Contains("infoTextLabel label=\"Welcome to the server stand-in\"", s);
			Assert.Contains("footerMypageButton button sprite=top", s);
		}
	}

	[Fact]
	public void LoginBonusShowsTheStampWindowAndClosingLoadsTheInfo()
	{
		string terminal;
		using (GameSession game = Mypage(out terminal, false))
		{
			string s = game.WaitFor("login_bonus_text3");
			Assert.Contains("noLabel label=\"001\"", s);
			Assert.Contains("noLabel label=\"002\"", s);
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
		string terminal;
		using (GameSession game = Mypage(out terminal))
		{
			game.Send("tap presentButton");
			Assert.Contains("titleLabel label=\"Login bonus\"", game.WaitFor("getButton"));
			game.Send("tap getButton");
			string s = game.WaitFor("POPUP_MES_PRESENT_DETAIL");
			Assert.DoesNotContain("getButton", s);
			Assert.Equal(0, Presents(terminal));
			game.Send("tap yesButton");
			game.Send("tap allGetButton");
			Assert.Contains("API_ERROR_DETAIL_102001", game.WaitFor("API_ERROR_DETAIL_102001"));
			game.Send("tap yesButton");
			game.Send("tap presentListEntity/backButton");
			Assert.DoesNotContain("presentNumObj", game.WaitFor("presentButton"));
		}
	}

	[Fact]
	public void ActionLogListsTheUsersLog()
	{
		string terminal;
		using (GameSession game = Mypage(out terminal))
		{
			game.Send("tap messageLogButton");
			string s = game.WaitFor("logIconPrefab");
			Assert.Contains("detailLabel label=\"Login bonus day 1\"", s);
			Assert.Contains("detailLabel label=\"Registered as Alice\"", s);
			game.Send("tap userLogPopup/backButton");
			Assert.DoesNotContain("Registered as Alice", game.Send("screen"));
		}
	}

	[Fact]
	public void InfoOpensTheNewsPageOfTheLanguage()
	{
		string terminal;
		using (GameSession game = Mypage(out terminal))
		{
			game.Send("tap infoButton");
			Assert.Contains("closeButton button", game.WaitFor("closeButton"));
			Assert.Contains("OpenURL: " + Define.URL_INFO_JP, game.Log.ToString());
			game.Send("tap infoPopup/closeButton");
			Assert.DoesNotContain("closeButton", game.Send("screen"));
		}
	}

	[Fact]
	public void BannerTurnsAndGoesToItsScene()
	{
		string terminal;
		using (GameSession game = Mypage(out terminal))
		{
			game.Send("tap rightButton");
			game.Send("wait 1");
			Assert.Contains("bannerEntityList1\n          button button\n", game.Send("screen").Replace("\r", ""));
			game.Send("tap bannerEntityList1/button");
			Assert.Contains("AreaPanel", game.WaitFor("AreaPanel"));
		}
	}

	[Fact]
	public void ProfileRefusesAnNgNameThenSavesNameAndComment()
	{
		string terminal;
		using (GameSession game = Mypage(out terminal))
		{
			game.Send("tap profileButton");
			Assert.Contains("userLvLabel label=\"Lv1\"", game.WaitFor("userProfileEntity"));
			game.Send("tap editButton");
			game.Send("type userNameInput ngword1");
			game.Send("tap sendButton");
			Assert.Contains("API_ERROR_DETAIL_107001", game.WaitFor("API_ERROR_DETAIL_107001"));
			game.Send("tap yesButton");
			game.Send("type userNameInput Bob");
			game.Send("type userCommentInput Hello");
			game.Send("tap sendButton");
			string s = game.WaitFor("userCommentLabel label=\"Hello\"");
			Assert.Contains("charaNameLabel label=\"Bob\"", s);
			Assert.Equal("Bob", Post("profile/my_user", terminal, "").GetProperty("t_user").GetProperty("name").GetString());
		}
	}

	[Fact]
	public void PasswordIsSetAndTheTakeoverCodeShown()
	{
		string terminal;
		using (GameSession game = Mypage(out terminal))
		{
			string code = Post("profile/my_user", terminal, "").GetProperty("t_user").GetProperty("unique_id").GetString();
			game.Send("tap footerMenuButton");
			game.Send("tap passwordButton");
			Assert.Contains("codeLabel label=\"" + code + "\"", game.WaitFor("passwordInput"));
			game.Send("type passwordInput ab");
			game.Send("tap okButton");
			Assert.Contains("API_ERROR_DETAIL_107004", game.WaitFor("API_ERROR_DETAIL_107004"));
			game.Send("tap yesButton");
			game.Send("type passwordInput secret12");
			game.Send("tap okButton");
			Assert.Contains("POPUP_MES_MAKE_PASS_FINISH", game.WaitFor("POPUP_MES_MAKE_PASS_FINISH"));
			Assert.Equal(0, Post("title/check_takeover", null, "t_user_unique_id=" + code + "&pass=secret12").GetProperty("error_code").GetInt32());
		}
	}

	[Fact]
	public void OptionsSaveDamageLanguageAndVolume()
	{
		string terminal;
		using (GameSession game = Mypage(out terminal))
		{
			game.Send("tap footerMenuButton");
			game.Send("tap optionButton");
			game.WaitFor("optionLangaugeButton");
			game.Send("tap uiButton");
			game.Send("tap usaButton");
			game.Send("drag BGMSlider -50 0");
			Assert.Contains("usaButton button\n        CheckSprite", game.Send("screen").Replace("\r", ""));
			game.Send("tap okButton");
			string prefs = File.ReadAllText(Path.Combine(game.DataDir, "PlayerPrefs.json"));
			Assert.Contains("\"on_damage\":0", prefs);
			Assert.Contains("\"vol_bgm\":0.5", prefs);
			Assert.Contains("\"language\":\"English\"", prefs);
		}
	}

	[Fact]
	public void FooterReachesAnAreaAndTheBackKeyReturnsToTheTitle()
	{
		string terminal;
		using (GameSession game = Mypage(out terminal))
		{
			game.Send("tap footerMenuButton");
			game.Send("tap twitterButton");
			game.Send("tap helpButton");
			Assert.Contains("OpenURL: " + Define.URL_LANRITEC_TWIITER, game.Log.ToString());
			Assert.Contains("OpenURL: " + Define.URL_HELP, game.Log.ToString());
			game.Send("tap footerGachaButton");
			Assert.Contains("footerMypageButton button sprite=mypage", game.WaitFor("diaGachaButton"));
			game.Send("tap footerMypageButton");
			game.WaitFor("presentButton");
			game.Send("wait 2");
			game.Send("back");
			Assert.Contains("gameStartButton", game.WaitFor("gameStartButton"));
		}
	}

	[Fact]
	public void ResumingRefreshesTheUserFromTheServer()
	{
		string terminal;
		using (GameSession game = Mypage(out terminal))
		{
			Post("profile/change_info", terminal, "name=Carol&hitokoto=");
			game.Send("resume");
			game.Send("wait 1");
			game.Send("tap profileButton");
			Assert.Contains("userNameLabel label=\"Carol\"", game.WaitFor("userProfileEntity"));
		}
	}

	[Fact]
	public void PresentDtoReadsNothingButTheCodeOnError()
	{
		TimeUtil.UpdateNowDate("2026-12-14 09:00:00");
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
		TUser user = new TUser { ap = 3, max_ap = 10, lastap_date = "2026-12-14 09:48:20" };
		Assert.Equal(6, user.GetNowAp());
		Assert.Equal(7 * 180 - 700, user.GetApHealTime());
		Assert.StartsWith("09:20", user.GetApHealTimeMess());
		user.lastap_date = "2026-12-14 09:00:00";
		Assert.Equal(10, user.GetNowAp());
		Assert.Equal(0, user.GetApHealTime());
	}
}
