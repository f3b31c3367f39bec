using System;
using System.Collections.Generic;
using Xunit;
using static GameSession;

// The footer menu's item and comic screens, then the comic status rules they rest on.
public class MenuJobsTests
{
	// A returning user (GameSession.Returning) whose first comic is unread, as the tutorial leaves it, on my
	// page with the footer menu open.
	static GameSession ReturningUserMenu()
	{
		GameSession game = Returning(Register(), "\"tutorial_finish\":1,\"comic_1\":1");
		game.Send("tap footerMenuButton");
		return game;
	}

	// On a device set to Turkish, where the capital of "item" is "İtem": the panel's prefab name stays "ItemPanel".
	[Fact]
	public void ItemsShowTheUsersCountsAndBackReturns()
	{
		string culture = Environment.GetEnvironmentVariable("LC_ALL");
		Environment.SetEnvironmentVariable("LC_ALL", "tr_TR.UTF-8");
		try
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
		finally
		{
			Environment.SetEnvironmentVariable("LC_ALL", culture);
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
