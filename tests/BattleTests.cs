using System;
using System.Linq;
using Xunit;

/// <summary>The battle: a won and a lost level fought through StartBattle, and the rules they rest on
/// (target choice by column and skill, damage and death, stars from the result, the tries check).</summary>
public class BattleTests
{
	// Main menu, Battle (the map at the newest chapter), the chapter (at its newest level), the level's
	// Battle button, fight.
	static readonly string[] ToNewestLevel = { "Return", "wait 6", "Return", "Return", "RightArrow", "Return" };

	/// <summary>A played save with the team "slot:id:lv:step,..." and every level up to cleared starred once.</summary>
	static Game Save(string team, int cleared = 0)
	{
		Game game = new Game().WithPlayedSave();
		game.Sql("DELETE FROM Hero");
		string[] slots = Enumerable.Repeat("0", 9).ToArray();
		foreach (string unit in team.Split(','))
		{
			int[] v = unit.Split(':').Select(int.Parse).ToArray();
			slots[v[0] - 1] = v[1].ToString();
			game.Sql("INSERT INTO Hero(ID,Lv,Step) VALUES($1,$2,$3)", v[1], v[2], v[3]);
		}
		game.Sql("UPDATE Account SET Team=$1", string.Join(",", slots));
		for (int id = 1; id <= cleared; id++)
			game.Sql("INSERT INTO Level(ID,Star,ChallengeTimes) VALUES($1,1,0)", id);
		return game;
	}

	/// <summary>Fights with the keys, then samples the screen each game second; the screens printed.</summary>
	static string[] Fight(Game game, string[] keys, int seconds, params string[] after)
	{
		string output = game.Play(keys.Concat(Enumerable.Repeat("wait 0", seconds)).Concat(after).ToArray());
		return output.Split("=== ").Skip(1).Where(x => !x.StartsWith("end of input")).ToArray();
	}

	static string Bar(string name, int hp, int max) { return "hp01 \"" + name + "\" " + hp + "/" + max; }

	[Fact]
	public void AStrongTeamWinsLevelOneAndComesBackToTheChapter()
	{
		// 夜歌 opens with her special (full skill bar from the start), 莉雅 finishes.
		using (Game game = Save("2:12:30:3,5:1:30:1"))
		{
			string[] s = Fight(game, ToNewestLevel, 15, "Return", "wait 6");
			Assert.Contains(s, x => x.Contains("hp01 \"夜歌\"") && x.Contains("hp01 \"莉雅\"") && x.Contains("hp01 \"绿果冻\""));
			Assert.Contains(s, x => x.Contains("skillpanel\n    icon <ui://Lib/head12>\n    title \"影杀\""));
			string result = s.First(x => x.Contains("战斗胜利"));
			Assert.Contains("star \"★★★\"", result);
			Assert.Contains("金币[/color][color=#ffffff]x60", result);
			Assert.Equal("OkBtn \"确定\"", Game.Focus(result));
			string back = s.Last();
			Assert.Contains("name \"草地入口\"\n        star3 \"★★★\"", back);
			Assert.Contains("name \"果冻小径\"\n        star0 \"☆☆☆\"\n      LevelItem", back);   // open: no lock
			Assert.Contains("SendPanel", back);   // CheckSend(true) below level 24
			Assert.Equal(3L, game.Query("SELECT Star FROM Level WHERE ID=1"));
			Assert.Equal(145L, game.Query("SELECT Power FROM Account"));
			Assert.True((long)game.Query("SELECT Coin FROM Account") >= 1260);
		}
	}

	[Fact]
	public void AnOutclassedTeamLosesWithoutStarsAndOnlyTheTryCounts()
	{
		// Level 22 (cleared once) against monsters of level 43: 莉雅 at level 1 falls. Below level 24 a
		// lost level always brings the send offer (from level 24 on, only on half of the losses).
		using (Game game = Save("2:1:1:1", 22))
		{
			string[] keys = { "Return", "wait 6", "Return", "Return", "UpArrow", "RightArrow", "Return" };
			string[] s = Fight(game, keys, 25, "Return", "wait 6");
			string result = s.First(x => x.Contains("战斗失败"));
			Assert.Contains("star \"☆☆☆\"", result);
			Assert.DoesNotContain("reward", result);
			string back = s.Last();
			Assert.DoesNotContain("BattlePanel", back);
			Assert.Contains("SendPanel", back);
			Assert.Equal(1L, game.Query("SELECT Star FROM Level WHERE ID=22"));
			Assert.Equal(1L, game.Query("SELECT ChallengeTimes FROM Level WHERE ID=22"));
			Assert.Null(game.Query("SELECT Star FROM Level WHERE ID=23"));
			Assert.Equal(145L, game.Query("SELECT Power FROM Account"));
			Assert.Equal(1200L, game.Query("SELECT Coin FROM Account"));
		}
	}

	[Fact]
	public void ADropThatFillsASetOfPiecesShowsTheComposeAfterTheResult()
	{
		// Level 1 always drops two pieces of a B weapon (铁剑 or 猎人短弓), eight of each already held.
		using (Game game = Save("2:12:30:3,5:1:30:1").WithData("UPDATE LevelReward SET Chance=$1 WHERE LevelID=$2", 100, 1))
		{
			game.Sql("INSERT INTO EquipPiece(ID,Count) VALUES($1,$3),($2,$3)", 1, 2, 8);
			string[] s = Fight(game, ToNewestLevel, 15, "Return", "wait 3", "Return", "wait 6");
			int full = Array.FindIndex(s, x => x.Contains("head \"碎片集齐\""));
			Assert.Contains("战斗胜利", s[full]);   // after the result, still behind it
			Assert.Contains("head \"合成装备\"", s[full + 1]);
			Assert.Contains("SendPanel", s.Last());
			Assert.Equal(1L, game.Query("SELECT COUNT(*) FROM Equip"));
		}
	}

	[Fact]
	public void TheFirstPieceOpensTheEquipmentUnlockAndNoOfferCoversIt()
	{
		using (Game game = Save("2:12:30:3,5:1:30:1").WithData("UPDATE LevelReward SET Chance=$1 WHERE LevelID=$2", 100, 1))
		{
			game.Sql("UPDATE Account SET Guide=$1", "9,1,0,2,2");
			string[] s = Fight(game, ToNewestLevel, 15, "Return", "wait 6");
			Assert.Contains("新功能开启：装备", s.Last());
			Assert.Equal("SureBtn \"确定\"", Game.Focus(s.Last()));
			Assert.DoesNotContain("SendPanel", s.Last());
		}
	}

	[Fact]
	public void ANormalAttackHitsTheFrontmostSlotAndKillsAtZero()
	{
		// 莉雅 (attack 42) against 蓝果冻 (front, defence 4) and 绿果冻 (middle): 42*42/46 = 38 a hit.
		using (Game game = Save("2:1:1:1"))
		{
			string[] s = Fight(game, ToNewestLevel, 30);
			string first = s.First(x => x.Contains("hp01 \"蓝果冻\"") && !x.Contains(Bar("蓝果冻", 100, 100)));
			Assert.Contains(Bar("蓝果冻", 62, 100), first);
			Assert.Contains(Bar("绿果冻", 80, 80), first);
			Assert.Contains(s, x => x.Contains(Bar("蓝果冻", 24, 100)));
			// The third hit kills: its bar goes, while 绿果冻 still stands.
			Assert.Contains(s, x => x.Contains("BattlePanel") && !x.Contains("蓝果冻") && x.Contains("hp01 \"绿果冻\""));
		}
	}

	[Fact]
	public void AnAllSkillHitsEveryEnemyAtOnce()
	{
		// 星岚's opening special (星陨, 150% of 99) on level 3's four monsters: defence 8 (蓝果冻) and 7 (绿果冻).
		using (Game game = Save("5:2:1:3", 2))
		{
			string[] s = Fight(game, ToNewestLevel, 15);
			string first = s.First(x => x.Contains("hp01 \"蓝果冻\"") && !x.Contains(Bar("蓝果冻", 180, 180)));
			Assert.Equal(2, first.Split(Bar("蓝果冻", 40, 180)).Length - 1);
			Assert.Equal(2, first.Split(Bar("绿果冻", 3, 144)).Length - 1);
		}
	}

	[Fact]
	public void AWinWithOneHeroFallenEarnsTwoStars()
	{
		// Level 13: 小蔓 (level 1) holds the front and falls; 莉雅 (level 100) wins behind her.
		using (Game game = Save("2:3:1:1,5:1:100:1", 12))
		{
			string[] s = Fight(game, ToNewestLevel, 40);
			Assert.Contains("star \"★★☆\"", s.First(x => x.Contains("战斗胜利")));
			Assert.Equal(2L, game.Query("SELECT Star FROM Level WHERE ID=13"));
		}
	}

	[Fact]
	public void ALevelWithNoTriesLeftIsRefused()
	{
		using (Game game = Save("2:1:1:1"))
		{
			game.Sql("INSERT INTO Level(ID,Star,ChallengeTimes) VALUES(1,3,5)");
			string screen = Game.LastScreen(game.Play("Return", "wait 6", "Return", "Return", "UpArrow", "RightArrow", "Return"));
			Assert.Contains("本关今日挑战次数已用完！", screen);
			Assert.DoesNotContain("LoadingPanel", screen);
			Assert.Equal(150L, game.Query("SELECT Power FROM Account"));
		}
	}
}
