using System;
using System.Linq;
using Xunit;

/// <summary>Equipment, summons and codex: the summon screen, the equipment bag and detail, wearing
/// and taking off, the codex, and the rules they rest on (five-star heroes leave the pool, pieces
/// compose at needpiece, a slot takes only its type).</summary>
public class EquipTests
{
	// From the main menu's Battle button: Hero is 2 to the left, Pub 3, Equip 5, Dic 6.
	static readonly string[] ToHeroSlots = { "Return", "wait 6", "LeftArrow", "LeftArrow", "Return", "RightArrow", "Return" };
	static readonly string[] ToPub = { "Return", "wait 6", "LeftArrow", "LeftArrow", "LeftArrow", "Return" };
	static readonly string[] ToEquip = { "Return", "wait 6", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "Return" };
	static readonly string[] ToDic = { "Return", "wait 6", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "Return" };

	/// <summary>The screens: s[0] the first, then one after each line of to and more.</summary>
	static string[] Play(Game game, string[] to, params string[] more) { return game.Play(to.Concat(more).ToArray()).Split("=== ").Skip(1).ToArray(); }

	/// <summary>One top-level panel's lines of a screen (the main menu's board may name equipment too).</summary>
	static string Panel(string screen, string name)
	{
		int start = screen.IndexOf("\n" + name + "\n") + 1;
		int end = screen.IndexOf("\n", start + name.Length + 1);
		while (end >= 0 && end + 1 < screen.Length && screen[end + 1] == ' ')
			end = screen.IndexOf("\n", end + 1);
		return end < 0 ? screen.Substring(start) : screen.Substring(start, end - start);
	}

	[Fact]
	public void CoinSummonGrantsANewHeroThenTooLittleCoinOffersToBuy()
	{
		using (Game game = new Game().WithPlayedSave())
		{
			// 1200 coin: the first summon (the focus starts on it) costs 1000; the second offers coin, unpaid.
			string[] s = Play(game, ToPub, "Return", "Return", "Return", "Return");
			Assert.Equal("coinBtn \"金币召唤\"", Game.Focus(s[6]));
			Assert.Contains("head \"获得新英雄\"", s[7]);
			Assert.Contains("quaB \"B级\"", s[7]);
			Assert.Contains("coin \"200\"", s[8]);
			Assert.Contains("金币不足", s[9]);
			Assert.DoesNotContain("NoticePanel", s[10]);
			Assert.Equal(2L, game.Query("SELECT COUNT(*) FROM Hero"));
			Assert.Equal(200L, game.Query("SELECT Coin FROM Account"));
		}
	}

	[Fact]
	public void FiveStarHeroesLeaveThePoolAndACopyStarsUp()
	{
		using (Game game = new Game().WithPlayedSave())
		{
			// Three of the four B heroes have five stars: the summon can only give 小蔓 again.
			game.Sql("INSERT INTO Hero(ID,Lv,Step) VALUES(3,1,1),(4,1,5),(8,1,5),(11,1,5)");
			string[] s = Play(game, ToPub, "Return");
			Assert.Contains("head \"英雄升星\"", s[7]);
			Assert.Contains("newNum \"2星\"", s[7]);
			Assert.Equal(2L, game.Query("SELECT Step FROM Hero WHERE ID=3"));

			// With all four at five stars nothing is drawn and nothing paid.
			game.Sql("UPDATE Hero SET Step=5 WHERE ID=3");
			s = Play(game, ToPub, "Return");
			Assert.Contains("可召唤的战娘都已满星", s[7]);
			Assert.Equal(200L, game.Query("SELECT Coin FROM Account"));
		}
	}

	[Fact]
	public void EquipmentSummonGrantsEquipmentOrPieces()
	{
		using (Game game = new Game().WithPlayedSave())
		{
			// Button 4, down and right of the first: the chest opens, then the item's pop-up.
			string[] s = Play(game, ToPub, "DownArrow", "RightArrow", "Return", "wait 2");
			Assert.Equal("equipCoinBtn \"金币召唤\"", Game.Focus(s[8]));
			Assert.Contains("head \"获得物品\"", s[10]);
			Assert.Equal(700L, game.Query("SELECT Coin FROM Account"));
			Assert.Equal(1L, game.Query("SELECT (SELECT COUNT(*) FROM Equip) + (SELECT COUNT(*) FROM EquipPiece)"));
		}
	}

	[Fact]
	public void TenDrawShowsTheResultsAndPiecesComposeAtNeedPiece()
	{
		using (Game game = new Game().WithPlayedSave())
		{
			// Nine pieces of every item: any pieces drawn complete one (needpiece 10).
			game.Sql("UPDATE Account SET Diamond=300");
			game.Sql("INSERT INTO EquipPiece(ID,Count) SELECT n, 9 FROM (WITH RECURSIVE c(n) AS (SELECT 1 UNION ALL SELECT n+1 FROM c WHERE n<12) SELECT n FROM c)");
			string[] s = Play(game, ToPub, "DownArrow", "Return", "wait 3");
			Assert.Equal("tenBtn \"至尊十连\"", Game.Focus(s[7]));
			Assert.Contains("TenEquipPanel", s[9]);
			Assert.Equal(100L, game.Query("SELECT Diamond FROM Account"));
			Assert.Equal(0L, game.Query("SELECT COUNT(*) FROM EquipPiece WHERE Count >= 10"));
			Assert.True((long)game.Query("SELECT COUNT(*) FROM Equip") > 0);
		}
	}

	[Fact]
	public void BagListsEquipmentAndPiecesAndAnItemOpensItsDetail()
	{
		using (Game game = new Game().WithPlayedSave())
		{
			game.Sql("INSERT INTO Equip(ID,Lv,Step,Host,HostPos) VALUES(5,1,7,1,2)");
			game.Sql("INSERT INTO EquipPiece(ID,Count) VALUES(9,3)");
			string[] s = Play(game, ToEquip, "DownArrow", "Return", "Escape", "UpArrow", "RightArrow", "RightArrow", "RightArrow", "RightArrow", "Return");
			Assert.Contains("title \"皮甲\"", s[9]);
			Assert.Contains("owner \"莉雅\"", s[9]);
			Assert.Contains("title \"皮甲\"\n  step\n    x \"★x\"\n    stepNum \"7\"\n  des \"防御+42\"", s[10]);
			Assert.Contains("whoEquip \"莉雅正在装备\"", s[10]);
			Assert.Equal("pieceBtn \"碎片\"", Game.Focus(s[16]));
			Assert.Contains("title \"木质护符碎片\"\n      count \"3/10\"", s[17]);
			Assert.DoesNotContain("皮甲", Panel(s[17], "EquipPanel"));
		}
	}

	[Fact]
	public void HeroSlotWearsAWeaponAndTakesItOff()
	{
		using (Game game = new Game().WithPlayedSave())
		{
			game.Sql("INSERT INTO Equip(ID,Lv,Step) VALUES(1,1,1)");
			string[] s = Play(game, ToHeroSlots, "Return", "Return");
			Assert.Contains("title \"铁剑\"", s[8]);
			Assert.Contains("Att \"攻击:62\"", s[9]);
			Assert.Contains("AttributeChange\n  title \"攻击 +20\"", s[9]);
			Assert.Equal("1|1", game.Query("SELECT Host || '|' || HostPos FROM Equip"));

			// The worn weapon comes first and choosing it again takes it off.
			s = Play(game, ToHeroSlots, "Return", "Return");
			Assert.Contains("owner \"莉雅\"", s[8]);
			Assert.Contains("AttributeChange\n  title \"攻击 -20\"", s[9]);
			Assert.Equal("0|0", game.Query("SELECT Host || '|' || HostPos FROM Equip"));
		}
	}

	[Fact]
	public void SlotWithNothingWearableOffersTheEquipmentSummon()
	{
		using (Game game = new Game().WithPlayedSave())
		{
			string[] s = Play(game, ToHeroSlots, "Return", "Return");
			Assert.Contains("没有可穿戴的装备", s[8]);
			Assert.Equal("equipCoinBtn \"金币召唤\"", Game.Focus(s[9]));
		}
	}

	[Fact]
	public void SlotListsOnlyEquipmentOfItsType()
	{
		using (Game game = new Game().WithPlayedSave())
		{
			// A weapon, an armour and an ornament: slot 3 (an ornament slot) lists the ornament only.
			game.Sql("INSERT INTO Equip(ID,Lv,Step) VALUES(1,1,1),(5,1,1),(9,1,1)");
			string[] s = Play(game, ToHeroSlots, "RightArrow", "RightArrow", "Return");
			string list = Panel(s[10], "ChangeEquipPanel");
			Assert.Contains("title \"木质护符\"", list);
			Assert.DoesNotContain("铁剑", list);
			Assert.DoesNotContain("皮甲", list);
		}
	}

	[Fact]
	public void CodexShowsProgressAndCardsAndAnUnownedCardLeadsToTheSummon()
	{
		using (Game game = new Game().WithPlayedSave())
		{
			// 1 of 12 heroes owned; her card opens her page; 星岚 (S) is not owned: OK opens the supreme summon.
			string[] s = Play(game, ToDic, "Return", "Escape", "RightArrow", "Return", "Return");
			Assert.Contains("titleShow \"[color=#FFFAAD,#E86300]8%[/color]\"", s[9]);
			Assert.Equal(12, s[9].Split("heroCard").Length - 1);
			Assert.Contains("HeroName \"莉雅\"", s[10]);
			Assert.Contains("Story1", s[10]);
			Assert.DoesNotContain("Story2", s[10]);   // one story at one star
			Assert.Contains("未获得此战娘", s[13]);
			Assert.Equal("diamondBtn \"至尊召唤\"", Game.Focus(s[14]));
		}
	}
}
