using System;
using System.Linq;
using Xunit;
using static GameSession;

// The test's own call that makes the billing stand-in sell: the tests that buy dia load this
// assembly into the game's process as a startup hook (DOTNET_STARTUP_HOOKS); the program has no switch.
public static class StartupHook
{
	public static void Initialize()
	{
		GoogleIAB.SellForTest(true);
		// The app closed as soon as the store has sold, before the shop consumes the purchase.
		if (Environment.GetEnvironmentVariable("CLOSE_ON_SALE") != null) GoogleIABManager.purchaseSucceededEvent += p => Environment.Exit(0);
	}
}

// The shop's jobs from the start, as a returning user (GameSession.Returning) on my page.
public class ShopJobsTests
{
	static GameSession AtShop(string terminal)
	{
		GameSession g = Returning(terminal);
		g.Send("tap shopButton");
		g.WaitFor("itemNumLabel label=\"65");
		return g;
	}

	[Fact]
	public void ApPlusOnMypageRefillsApForDia()
	{
		string t = Register(change: u => u.t_user.ap = 1);
		using (GameSession g = Returning(t))
		{
			g.Send("tap apEntity/addButton");
			Assert.Contains("POPUP_MES_QUEST_AP_BUTTON_DETAIL", g.Send("screen"));
			g.Send("tap yesButton");
			string s = g.WaitFor("POPUP_MES_AP_RECOVER");
			Assert.Contains("POPUP_MES_AP_RECOVER", s);
			Assert.Contains("diaLabel label=\"45\"", s);
			GameServer.TUser u = Held(t).t_user;
			Assert.Equal(u.max_ap, u.ap);
			Assert.Equal(45, u.free_dia_num + u.dia_num);
		}
	}

	[Fact]
	public void BpRefillWithoutDiaOffersTheShop()
	{
		string t = Register(change: u => { u.t_user.bp = 0; u.t_user.free_dia_num = 0; });
		using (GameSession g = Returning(t))
		{
			g.Send("tap bpEntity/addButton");
			g.Send("tap yesButton");
			Assert.Contains("POPUP_MES_QUEST_NO_DIA_DETAIL", g.WaitFor("POPUP_MES_QUEST_NO_DIA_DETAIL"));
			g.Send("tap yesButton");
			Assert.Contains("healBpButton", g.WaitFor("healBpButton"));
			Assert.Equal(0, Held(t).t_user.bp);
		}
	}

	[Fact]
	public void FullBoxAtGachaLeadsToShopWhichAddsTwoSlots()
	{
		string t = Register(change: u => u.t_user.max_chara = 1);
		using (GameSession g = Returning(t))
		{
			g.Send("tap footerGachaButton");
			g.WaitFor("oneButton");
			g.Send("tap oneButton");
			Assert.Contains("POPUP_MES_PURCHASE_ERROR_CHARA_MAX_TITLE", g.Send("screen"));
			g.Send("tap yesButton");
			g.WaitFor("extendCharaButton");
			g.Send("tap extendCharaButton");
			g.Send("tap yesButton");
			Assert.Contains("POPUP_MES_SHOP_EXTEND_BUY_DETAIL", g.WaitFor("POPUP_MES_SHOP_EXTEND_BUY_DETAIL"));
			Assert.Equal(3, Held(t).t_user.max_chara);
			Assert.Equal(45, Held(t).t_user.free_dia_num);
		}
	}

	[Fact]
	public void DiaSoldByTheTestIsCreditedOnce()
	{
		string t = Register();
		Environment.SetEnvironmentVariable("DOTNET_STARTUP_HOOKS", typeof(StartupHook).Assembly.Location);
		GameSession g;
		try { g = AtShop(t); }
		finally { Environment.SetEnvironmentVariable("DOTNET_STARTUP_HOOKS", null); }
		using (g)
		{
			g.Send("tap 1/shopDiaPrefab/button");
			Assert.Contains("POPUP_MES_SHOP_DIA_DETAIL", g.Send("screen"));
			g.Send("tap yesButton");
			string s = g.WaitFor("POPUP_MES_SHOP_DIA_SUCCESS");
			Assert.Contains("POPUP_MES_SHOP_DIA_SUCCESS", s);
			Assert.Contains("diaLabel label=\"55\"", s);
			GameServer.User u = Held(t);
			Assert.Equal(5, u.t_user.dia_num);
			Assert.Equal(1, Assert.Single(u.t_receipt).pay_status);
		}
	}

	// The store still holds a purchase the app closed on; the next try at that row sends it to shop/buy_dia, selling nothing.
	[Fact]
	public void PurchaseLeftUnfinishedIsSentOnTheNextVisit()
	{
		string t = Register();
		Environment.SetEnvironmentVariable("DOTNET_STARTUP_HOOKS", typeof(StartupHook).Assembly.Location);
		Environment.SetEnvironmentVariable("CLOSE_ON_SALE", "1");
		GameSession g;
		try { g = AtShop(t); }
		finally { Environment.SetEnvironmentVariable("DOTNET_STARTUP_HOOKS", null); Environment.SetEnvironmentVariable("CLOSE_ON_SALE", null); }
		using (g)
		{
			g.Send("tap 1/shopDiaPrefab/button");
			g.Send("tap yesButton");
			Assert.True(g.Exited(30000));
		}
		using (GameSession again = new GameSession(g.DataDir))
		{
			again.Title();
			again.Send("tap gameStartButton");
			again.WaitFor("Welcome to the server stand-in");
			again.Settle();
			again.Send("tap shopButton");
			again.WaitFor("itemNumLabel label=\"65");
			again.Send("tap 1/shopDiaPrefab/button");
			again.Send("tap yesButton");
			Assert.Contains("diaLabel label=\"55\"", again.WaitFor("POPUP_MES_SHOP_DIA_SUCCESS"));
			GameServer.User u = Held(t);
			Assert.Equal(5, u.t_user.dia_num);
			Assert.Equal(new[] { 1, 0 }, u.t_receipt.Select(r => r.pay_status));
		}
	}

	[Fact]
	public void BannersOpenTheOfferWallAndTheGacha()
	{
		using (GameSession g = AtShop(Register()))
		{
			g.Send("tap banner1Button");
			g.Send("tap banner2Button");
			Assert.Contains("oneButton", g.WaitFor("oneButton"));
			Assert.Contains("Tapjoy offer wall", g.LogFor("Tapjoy offer wall"));
		}
	}

	// A person's purchase: the store answers unpaid, the shop stays as it was and shop/buy_dia is never sent.
	[Fact]
	public void UnpaidPurchaseNeverReachesBuyDia()
	{
		string t = Register();
		using (GameSession g = AtShop(t))
		{
			g.Send("tap 2/shopDiaPrefab/button");
			g.Send("tap yesButton");
			string s = g.WaitFor("POPUP_MES_SHOP_CANCEL");
			Assert.Contains("POPUP_MES_SHOP_CANCEL", s);
			Assert.Contains("diaLabel label=\"50\"", s);
			Assert.DoesNotContain("Prefabs/Api/ShopBuyApi", g.Log);
			GameServer.User u = Held(t);
			Assert.Equal(0, u.t_user.dia_num);
			Assert.Equal(0, Assert.Single(u.t_receipt).pay_status);
		}
	}
}
