using System;
using System.Linq;
using Xunit;

/// <summary>Levels: choosing a map, chapter and level, chapter star boxes, sweeping, and the reward pop-ups.</summary>
public class LevelTests
{
	// Main menu, then Battle: the map, opened at the newest level's chapter.
	static readonly string[] ToMap = { "Return", "wait 6", "Return" };

	/// <summary>A played save with the given Level rows, three numbers each (id, star, tries), and the counters
	/// a save the game made itself holds (the sweep reads "pay" from them).</summary>
	static Game Played(params int[] levels)
	{
		Game game = new Game().WithPlayedSave();
		game.Sql("UPDATE Account SET FreeMopUpCount=10, Action='{\"clicksendbtn\":0,\"buysend\":0,\"clicksendherobtn\":0,\"buysendhero\":0,\"pay\":0}'");
		for (int i = 0; i < levels.Length; i += 3)
			game.Sql("INSERT INTO Level(ID,Star,ChallengeTimes) VALUES($1,$2,$3)", levels[i], levels[i + 1], levels[i + 2]);
		return game;
	}

	static string[] Keys(params string[] more) { return ToMap.Concat(more).ToArray(); }

	/// <summary>The screen printed after each input line: [0] the start, [k] after line k.</summary>
	static string[] Screens(string output) { return output.Split("=== ").Skip(1).ToArray(); }

	static string Level(int index) { return "LevelItem \"[color=#FFFAAD,#E86300]" + index + "[/color]\""; }

	[Fact]
	public void BattleOpensTheMapThenAChapterAndShowsTheFocusedLevel()
	{
		using (Game game = Played(1, 2, 0))
		{
			string[] s = Screens(game.Play(Keys("Return", "UpArrow", "RightArrow", "Escape", "Escape", "Escape")));
			Assert.Contains("scaler \"精灵之森\"", s[3]);
			Assert.Equal("chapterBtn1 \"果冻草地\"", Game.Focus(s[3]));
			Assert.Contains("chapterBtn2 \"???\"", s[3]);
			// The chapter opens on its newest open level; Up focuses the first one and shows its details.
			Assert.StartsWith(Level(2), Game.Focus(s[4]));
			Assert.Contains("name \"果冻小径\"", s[4]);
			Assert.StartsWith(Level(1), Game.Focus(s[5]));
			foreach (string shown in new[] { "name \"草地入口\"", "des \"这里出现了蓝果冻、绿果冻，击败它们吧！\"", "lv \"等级：1\"",
				"challengeTimes \"今日挑战次数：5/5\"", "star2 \"★★☆\"", "rewarditem1 \"金币\"", "rewarditem3 \"钻石\"", "count \"x60\"" })
				Assert.Contains(shown, s[5]);
			// Back, step by step: details, level list, map, main menu.
			Assert.Equal("BattleBtn \"战斗\"", Game.Focus(s[6]));
			Assert.StartsWith(Level(1), Game.Focus(s[7]));
			Assert.DoesNotContain("LevelDetailPanel", s[8]);
			Assert.Contains("ChooseLevelPanel", s[8]);
			Assert.DoesNotContain("ChooseLevelPanel", s[9]);
			Assert.Equal("BattleBtn \"战斗\"", Game.Focus(s[9]));
		}
		using (Game game = Played(1, 2, 0))
		{
			// Level 2's third reward, an ornament piece, shown again after level 1's diamonds: the piece's icon.
			string screen = Game.LastScreen(game.Play(Keys("Return", "UpArrow", "DownArrow")));
			Assert.Contains("rewarditem3 \"木质护符碎片\" <ui://Lib/equip09>", screen);
		}
	}

	[Fact]
	public void UpAndDownTurnTheMapPagesUpToTheNewestMap()
	{
		using (Game game = Played(12, 3, 0))
		{
			string[] s = Screens(game.Play(Keys("UpArrow", "UpArrow", "DownArrow", "DownArrow")));
			Assert.Contains("野兽哨塔", s[3]);
			Assert.Equal("chapterBtn1 \"蝙蝠洞窟\"", Game.Focus(s[3]));
			Assert.Equal("chapterBtn1 \"果冻草地\"", Game.Focus(s[4]));
			Assert.DoesNotContain("野兽哨塔", s[4]);
			Assert.Contains("精灵之森", s[5]);   // the first map: refused
			Assert.Equal("chapterBtn1 \"蝙蝠洞窟\"", Game.Focus(s[6]));
			Assert.DoesNotContain("精灵之森", s[6]);
			Assert.Contains("野兽哨塔", s[7]);   // the last map: refused
		}
		using (Game game = Played())
		{
			string screen = Game.LastScreen(game.Play(Keys("DownArrow")));
			Assert.Contains("精灵之森", screen);   // the second map is not reached yet: refused
			Assert.DoesNotContain("DownArrow \"下一张地图\"", screen);
		}
	}

	[Fact]
	public void AChapterWithFourStarsOffersItsFirstBoxOnce()
	{
		using (Game game = Played(1, 3, 0, 2, 1, 0))
		{
			string[] s = Screens(game.Play(Keys("Return", "Return", "Return", "Escape", "Return")));
			Assert.Contains("dot \"●\"", s[3]);
			Assert.Contains("4星宝箱", s[4]);
			Assert.Equal("BoxBtn \"打开\"", Game.Focus(s[4]));
			Assert.Contains("coin \"1700\"", s[5]);
			Assert.Contains("OneItemPanel", s[5]);
			Assert.Contains("x500", s[5]);
			Assert.DoesNotContain("OneItemPanel", s[6]);
			Assert.Contains("opened \"已领取\"", s[6]);
			Assert.DoesNotContain("dot \"●\"", s[7]);
			Assert.DoesNotContain("LevelBoxPanel", s[8]);
			Assert.Equal(1L, game.Query("SELECT BoxRewardStat FROM Chapter WHERE ID=1"));
			Assert.Equal(1700L, game.Query("SELECT Coin FROM Account"));
		}
	}

	// From the map: the chapter, level 1 (the newest open level is 2), the details, the sweep button, sweep.
	static readonly string[] SweepLevel1 = { "Return", "UpArrow", "RightArrow", "RightArrow", "Return" };

	[Fact]
	public void SweepingAThreeStarLevelSpendsStaminaAndTriesAndKeepsTheRewards()
	{
		using (Game game = Played(1, 3, 0))
		{
			string[] more = Enumerable.Repeat(new[] { "Return", "wait 1" }, 12).SelectMany(x => x).ToArray();
			string output = game.Play(Keys(SweepLevel1.Concat(more).ToArray()));
			string grid = Screens(output)[8];
			Assert.Contains("MopUpPanel", grid);
			Assert.Contains("power \"125/150\"", grid);
			Assert.Contains("challengeTimes \"今日挑战次数已用完\"", grid);
			// Five runs' coins are one entry, first; diamonds at most one entry.
			string[] items = grid.Split('\n').Where(l => l.StartsWith("  item")).ToArray();
			Assert.StartsWith("  item1 \"金币\"", items[0]);
			Assert.Contains("count \"x300\"", grid.Substring(grid.IndexOf("item1 ")));
			Assert.Single(items, l => l.Contains("\"金币\""));
			Assert.True(items.Count(l => l.Contains("\"钻石\"")) <= 1);
			Assert.Contains("您使用了一次免费扫荡次数\\n剩余免费扫荡次数：9", output);
			Assert.Equal(125L, game.Query("SELECT Power FROM Account"));
			Assert.Equal(5L, game.Query("SELECT ChallengeTimes FROM Level WHERE ID=1"));
			Assert.Equal(9L, game.Query("SELECT FreeMopUpCount FROM Account"));
			Assert.Equal(1500L, game.Query("SELECT Coin FROM Account"));
		}
	}

	[Fact]
	public void TheRewardPopUpsPlayOneByOneBeforeTheSweepCanBeClosed()
	{
		// Level 16 drops pieces of 秘银长枪 and 星辰战袍, nine of each already held: pieces gather into equipment.
		using (Game game = Played(16, 3, 0))
		{
			game.Sql("INSERT INTO EquipPiece(ID,Count) VALUES(3,9),(8,9)");
			string[] more = Enumerable.Repeat(new[] { "Return", "wait 1" }, 20).SelectMany(x => x).ToArray();
			string[] s = Screens(game.Play(Keys(new[] { "LeftArrow", "Return", "RightArrow", "RightArrow", "Return", "wait 3" }.Concat(more).ToArray())));
			string[] popUps = { "OneItemPanel", "PieceFullAniPanel", "PieceFullPanel", "StageEquipPanel" };
			Assert.Contains("金币", s[9].Substring(s[9].IndexOf("OneItemPanel")));
			int end = Array.FindIndex(s, x => Game.Focus(x) == "CloseBtn \"关闭\"");
			Assert.True(end > 9);
			for (int i = 9; i < end; i++)
			{
				Assert.Contains("MopUpPanel", s[i]);
				Assert.DoesNotContain("CloseBtn \"关闭\"", s[i]);
				Assert.Equal(1, popUps.Count(p => s[i].Contains(p + "\n")));
			}
			Assert.DoesNotContain(popUps, p => s[end].Contains(p + "\n"));
			// Every piece of equipment made was shown by name, and none other: the drops are rolled, so
			// the save tells which were made (each run drops 秘银长枪 pieces at 60%, 星辰战袍 pieces at 40%).
			string made = string.Concat(s.Where(x => x.Contains("PieceFullPanel\n")));
			foreach (var equip in new[] { new { id = 3, name = "秘银长枪" }, new { id = 8, name = "星辰战袍" } })
				Assert.Equal(game.Query("SELECT COUNT(*) FROM Equip WHERE ID=$1", equip.id) is long n && n > 0, made.Contains("title \"" + equip.name + "\""));
		}
	}

	[Fact]
	public void ThreeStarsOfferNoBoxEightOfferTheSecond()
	{
		using (Game game = Played(1, 3, 0))
		{
			string[] s = Screens(game.Play(Keys("Return")));
			Assert.DoesNotContain("dot \"●\"", s[3]);
			Assert.DoesNotContain("LevelBoxPanel", s[4]);
		}
		using (Game game = Played(1, 3, 0, 2, 3, 0, 3, 2, 0))
		{
			game.Sql("INSERT INTO Chapter(ID,BoxRewardStat) VALUES(1,1)");
			string[] s = Screens(game.Play(Keys("Return", "Return")));
			Assert.Contains("8星宝箱", s[4]);
			Assert.Contains("coin \"2200\"", s[5]);
			Assert.Equal(2L, game.Query("SELECT BoxRewardStat FROM Chapter WHERE ID=1"));
		}
	}

	[Fact]
	public void SweepChecksUnlockThenStarsThenTriesThenStamina()
	{
		// Each refusal leaves stamina, tries and free sweeps as they were. sweep(star, tries, power, free sweeps) on level 1.
		Func<int, int, int, int, string> sweep = (star, tries, power, free) =>
		{
			using (Game game = Played(1, star, tries))
			{
				game.Sql("UPDATE Account SET Power=$1, FreeMopUpCount=$2", power, free);
				string before = game.Query("SELECT Power || ',' || FreeMopUpCount FROM Account") + "," + game.Query("SELECT ChallengeTimes FROM Level WHERE ID=1");
				string screen = Game.LastScreen(game.Play(Keys(SweepLevel1)));
				Assert.DoesNotContain("MopUpPanel", screen);
				Assert.Equal(before, game.Query("SELECT Power || ',' || FreeMopUpCount FROM Account") + "," + game.Query("SELECT ChallengeTimes FROM Level WHERE ID=1"));
				return screen;
			}
		};
		Assert.Contains("开启扫荡功能！", sweep(1, 0, 150, 0));
		Assert.Contains("未达成三星,无法扫荡！", sweep(1, 0, 150, 10));
		Assert.Contains("今日关卡挑战次数用完！", sweep(3, 5, 150, 10));
		string tired = sweep(3, 0, 20, 10);
		Assert.Contains("体力不足", tired);
		Assert.Contains("power \"20/150\"", tired);
	}
}
