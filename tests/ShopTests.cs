using System;
using GSDKUnityLib;
using UnityEngine;
using Xunit;

/// <summary>Shop, purchases and offers: the shop, the money shortfall, the stamina purchase, the push
/// offer and the gift screen. The billing stand-in answers unpaid; only PaidAnswerDeliversThePack's
/// own call makes it answer paid, in this test process (the host it starts never does).</summary>
public class ShopTests
{
	// The counters a save made by the game holds (SaveData.Init).
	const string Counters = "{\"clicksendbtn\":0,\"buysend\":0,\"clicksendherobtn\":0,\"buysendhero\":0,\"pay\":0}";

	static Game PlayedSave()
	{
		Game game = new Game().WithPlayedSave();
		game.Sql("UPDATE Account SET Action=$1", Counters);
		return game;
	}

	[Fact]
	public void ShopAsksFirstAndGrantsNothingUnpaid()
	{
		using (Game game = PlayedSave())
		{
			// Shop is seventh left of Battle; the focus starts on the big diamond pack (button3).
			string output = game.Play("Return", "wait 6", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow",
				"Return", "Return", "RightArrow", "Return", "Return", "Return");
			string[] screens = output.Split("=== ");
			string shop = screens[11];
			Assert.Contains("button1 \"钻石\"\n    item \"60\"\n    price \"[color=#F0E0B6,#F0B63A]6元[/color]\"", shop);
			Assert.Contains("button3 \"钻石\"\n    item \"630\"\n    addItem \"[color=#F0E0B6,#F0B63A]赠送     50[/color]\"", shop);
			Assert.Contains("button6 \"金币\"\n    item \"115万\"", shop);
			Assert.Contains("是否花费68元购买", screens[12]);
			Assert.DoesNotContain("是否花费", screens[14]);    // No stays in the shop
			Assert.Contains("是否花费68元购买", screens[15]);
			string last = Game.LastScreen(output);
			Assert.Contains("ShopPanel", last);
			Assert.DoesNotContain("是否花费", last);
			Assert.Contains("diamond \"30\"", last);
			Assert.Equal(30L, game.Query("SELECT Diamond FROM Account"));
			Assert.Equal(1200L, game.Query("SELECT Coin FROM Account"));
			Assert.Contains("\"pay\":0", (string)game.Query("SELECT Action FROM Account"));
		}
	}

	[Fact]
	public void WithoutPaidItemsTheShopStillOffersItsPacks()
	{
		using (Game game = PlayedSave().WithConfig("itempay=0,monthtotal=0,cyber=0"))
		{
			string output = game.Play("Return", "wait 6", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow",
				"Return", "Return", "Return");
			string[] screens = output.Split("=== ");
			Assert.Contains("> button3 \"钻石\"", screens[11]);
			Assert.Contains("button1 \"钻石\"\n    item \"60\"", screens[11]);
			Assert.Contains("是否花费68元购买", screens[12]);
			Assert.DoesNotContain("是否花费", Game.LastScreen(output));
			Assert.Equal(30L, game.Query("SELECT Diamond FROM Account"));
		}
	}

	[Fact]
	public void SummonShortOfDiamondsOffersTheSmallestCoveringPack()
	{
		using (Game game = PlayedSave())
		{
			// Summon is third left of Battle; its diamond summon (100) is right of the coin one.
			string output = game.Play("Return", "wait 6", "LeftArrow", "LeftArrow", "LeftArrow", "Return", "RightArrow", "Return", "Return");
			// 70 short: the 60 pack does not cover it, the 300 one does.
			Assert.Contains("钻石不足\\n是否花费30元购买", output);
			string last = Game.LastScreen(output);
			Assert.DoesNotContain("钻石不足", last);
			Assert.Contains("diamond \"30\"", last);
			Assert.Equal(30L, game.Query("SELECT Diamond FROM Account"));
			Assert.Equal(1L, game.Query("SELECT COUNT(*) FROM Hero"));
		}
	}

	[Fact]
	public void PushOfferBoughtWithDiamondsOpensTheBoxAndGrantsTheHero()
	{
		using (Game game = PlayedSave())
		{
			game.Sql("UPDATE Account SET Diamond=500");
			// The test panel (above Arena), its PushHeroRandom tool, then Buy.
			string output = game.Play("Return", "wait 6", "UpArrow", "UpArrow", "Return", "DownArrow", "DownArrow", "RightArrow", "Return",
				"Return", "wait 1");
			string[] screens = output.Split("=== ");
			Assert.Contains("SendPanel", screens[10]);
			Assert.Contains("price \"200\"", screens[10]);
			Assert.Contains("宝箱开启中", screens[11]);
			Assert.Contains("获得新英雄", Game.LastScreen(output));
			Assert.Equal(300L, game.Query("SELECT Diamond FROM Account"));
			Assert.Equal(2L, game.Query("SELECT COUNT(*) FROM Hero"));
			Assert.Contains("\"buysend\":1", (string)game.Query("SELECT Action FROM Account"));
		}
	}

	/// <summary>CheckSend turns to the one-hero offer once the three-hero one was shown three times:
	/// a showing counts as shown, not as bought.</summary>
	[Fact]
	public void PushOfferShownAndClosedCountsAShowingNotAPurchase()
	{
		using (Game game = PlayedSave())
		{
			game.Play("Return", "wait 6", "UpArrow", "UpArrow", "Return", "DownArrow", "DownArrow", "RightArrow", "Return", "Escape");
			string action = (string)game.Query("SELECT Action FROM Account");
			Assert.Contains("\"clicksendbtn\":1", action);
			Assert.Contains("\"buysend\":0", action);
		}
	}

	[Fact]
	public void FightingWithoutStaminaOffersItAndUnpaidItStays()
	{
		using (Game game = PlayedSave())
		{
			game.Sql("UPDATE Account SET Power=3");
			// Battle, the first chapter, the first level, its Battle button, then Yes to the offer.
			string output = game.Play("Return", "wait 6", "Return", "Return", "Return", "Return", "Return");
			Assert.Contains("体力不足\\n是否领取", output);
			string last = Game.LastScreen(output);
			Assert.DoesNotContain("体力不足", last);
			Assert.Contains("power \"3/150\"", last);
			Assert.Equal(3L, game.Query("SELECT Power FROM Account"));
		}
	}

	[Fact]
	public void GiftScreenAsksForACodeAndRefusesAnUnknownOne()
	{
		using (Game game = PlayedSave())
		{
			string output = game.Play("Return", "wait 6", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow",
				"Return", "DownArrow", "Return", "Return", "UpArrow", "type ABC", "DownArrow", "Return");
			string[] screens = output.Split("=== ");
			Assert.Contains("GiftPanel", screens[12]);
			Assert.Equal("code", Game.Focus(screens[12]));
			Assert.Contains("NoticePanel\n  title \"请输入礼包码\"", screens[14]);
			Assert.Contains("NoticePanel\n  title \"礼包码无效\"", Game.LastScreen(output));
		}
	}

	/// <summary>The test's own call makes the stand-in answer paid, in this process: the game's pay
	/// wrapper delivers the pack's diamonds and adds its price to the pay total.</summary>
	[Fact]
	public void PaidAnswerDeliversThePack()
	{
		using (Game game = PlayedSave())
		{
			string before = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", game.dataDir);
			try
			{
				new GameObject("GameManager").AddComponent<GameManager>();
				bool answered = false;
				GSDK.Instance.TestAnswerPaid(true);
				GSDKpay.GetInstance().CallPay("2", (info, result) => answered = true);
				GSDK.Instance.TestAnswerPaid(false);
				Assert.True(answered);
				Assert.Equal(330L, game.Query("SELECT Diamond FROM Account"));
				Assert.Contains("\"pay\":30", (string)game.Query("SELECT Action FROM Account"));
			}
			finally
			{
				GSDK.Instance.TestAnswerPaid(false);
				Player.Reset();
				Environment.SetEnvironmentVariable("GAME_DATA_DIR", before);
			}
		}
	}
}
