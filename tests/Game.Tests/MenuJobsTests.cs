using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using Xunit;

// The footer menu's item and comic screens, then the comic status rules they rest on.
public class MenuJobsTests
{
	// A returning user (the title/tutorial path is the title jobs' test): registered with a starter on the server
	// stand-in, its terminal id, finished tutorial and unread first comic in PlayerPrefs as that path leaves them;
	// the program logs in, downloads the contents and opens the footer menu on my page.
	static GameSession ReturningUserMenu()
	{
		HttpClient http = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + GameSession.Port + "/") };
		string regist = http.PostAsync("title/regist_user", new FormUrlEncodedContent(new Dictionary<string, string> { ["name"] = "Reader" })).Result.Content.ReadAsStringAsync().Result;
		string terminal = JsonDocument.Parse(regist).RootElement.GetProperty("data_list").GetProperty("t_terminal_id").GetString();
		HttpRequestMessage add = new HttpRequestMessage(HttpMethod.Post, "tutorial/chara_add") { Content = new FormUrlEncodedContent(new Dictionary<string, string> { ["m_chara_id"] = "1" }) };
		add.Headers.Add("t_terminal_id", terminal);
		http.Send(add);
		string dir = Directory.CreateTempSubdirectory("game").FullName;
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{\"ints\":{\"tutorial_finish\":1,\"comic_1\":1},\"strings\":{\"t_terminal_id\":\"" + terminal + "\"}}");
		GameSession game = new GameSession(dir);
		game.WaitFor("gameStartButton");
		game.Send("wait 2");
		game.Send("tap gameStartButton");
		game.WaitFor("POPUP_MES_DL_END", 60);
		game.Send("tap yesButton");
		game.WaitFor("charaNameLabel label=\"Reader\"");
		game.Send("tap footerMenuButton");
		return game;
	}

	[Fact]
	public void ItemsShowTheUsersCountsAndBackReturns()
	{
		using (GameSession game = ReturningUserMenu())
		{
			game.Send("tap itemButton");
			string items = game.WaitFor("ItemPanel");
			Assert.Contains("itemNumList18 label=\"0\"", items);
			// The tutorial battle's gacha ticket.
			Assert.Contains("ticketLabel label=\"1\"", items);
			game.Send("back");
			Assert.Contains("charaNameLabel", game.WaitFor("charaNameLabel"));
		}
	}

	[Fact]
	public void ReadingAnUnlockedComicTurnsPagesAndClearsTheNewBadge()
	{
		using (GameSession game = ReturningUserMenu())
		{
			Assert.Contains("newIconSprite", game.Send("screen"));
			game.Send("tap comicButton");
			string list = game.WaitFor("ComicPanel");
			Assert.Contains("label=\"COMIC_POPUPLIST_1\"", list);
			Assert.DoesNotContain("COMIC_POPUPLIST_2", list);
			game.Send("tap pulldownEntity/button");
			game.Send("tap comicTitleButton/button#2");
			game.Send("tap rightButton");
			game.Send("drag comicDragEntity -40 0");
			game.Send("drag comicDragEntity -40 0");
			string page = game.Send("screen");
			Assert.Contains("comicList3 sprite=", page);
			Assert.Contains("rightButton button(disabled)", page);
			game.Send("back");
			Assert.DoesNotContain("newIconSprite", game.WaitFor("charaNameLabel"));
		}
	}

	[Fact]
	public void RewardsQueueAComicOnlyWhileLockedAndUnreadOnesShowNew()
	{
		for (int i = 1; i <= Define.PREFS_KEY_COMIC_MAX; i++) ComicUtil.SetComicStatus(i, i == 1 ? Define.COMIC_STATUS_READ : Define.COMIC_STATUS_LOCK);
		Assert.False(ComicUtil.isUnreadComic());
		ComicUtil.CheckGetReward(new List<GetReward> { new GetReward { kind = Define.ITEM_KIND_ITEM, item_id = 19 } });
		Assert.False(ComicUtil.isUnreadComic());
		ComicUtil.CheckGetReward(new List<GetReward> { new GetReward { kind = Define.ITEM_KIND_ITEM, item_id = 3 } });
		Assert.Equal(new List<int> { 9 }, ComicUtil.GetComicPopupNumList());
		Assert.True(ComicUtil.isUnreadComic());
		ComicUtil.SetComicStatus(9, Define.COMIC_STATUS_READ);
		ComicUtil.CheckGetReward(new List<GetReward> { new GetReward { kind = Define.ITEM_KIND_ITEM, item_id = 3 } });
		Assert.False(ComicUtil.isUnreadComic());
	}
}
