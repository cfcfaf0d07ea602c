using System;
using System.Linq;
using Xunit;

/// <summary>Heroes, team and training: the hero list and detail, the team slots, training, and the
/// rules they rest on (hero order, training time and level by time, slot unlock price).</summary>
public class HeroTests
{
	// From the main menu's Battle button: Team is 1 to the left, Hero 2, Train 4.
	static readonly string[] ToTeam = { "Return", "wait 6", "LeftArrow", "Return" };
	static readonly string[] ToHero = { "Return", "wait 6", "LeftArrow", "LeftArrow", "Return" };
	static readonly string[] ToTrain = { "Return", "wait 6", "LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "Return" };

	/// <summary>The played save (hero 1 莉雅 at lv1 on slot 2; 30 diamonds) and hero 3 小蔓 (B, lv5, 2★) on the bench.</summary>
	static Game Played()
	{
		Game game = new Game().WithPlayedSave();
		game.Sql("INSERT INTO Hero(ID,Lv,Step) VALUES(3,5,2)");
		return game;
	}

	static string[] Play(Game game, string[] to, params string[] more) { return game.Play(to.Concat(more).ToArray()).Split("=== ").Skip(1).ToArray(); }

	static string Ago(double minutes) { return DateTime.Now.AddMinutes(-minutes).ToString(); }

	[Fact]
	public void HeroDetailShowsStatsAndSkillsThenTheEquipmentSlots()
	{
		using (Game game = Played())
		{
			// The list opens on the first hero with her detail; OK moves into the slots, Back to the list, Back to the menu.
			string[] s = Play(game, ToHero, "Return", "Escape", "Escape");
			Assert.Equal("heroicon", Game.Focus(s[5]));
			foreach (string shown in new[] { "Name \"莉雅\"", "lv \"等级1\"", "Life \"生命:413\"", "Att \"攻击:42\"", "fightpower \"战斗力:487\"",
				"name \"疾风斩\"", "name \"力量强化   [color=#F75659]( 等级10 开启技能 )[/color] \"", "UI_SL_xx2' width='22' height='22'/> 开启技能 )" })
				Assert.Contains(shown, s[5]);
			Assert.Equal("equip1", Game.Focus(s[6]));
			Assert.Equal("heroicon", Game.Focus(s[7]));
			Assert.DoesNotContain("HeroPanel", s[8]);
			Assert.Equal("HeroBtn \"英雄\"", Game.Focus(s[8]));
		}
	}

	[Fact]
	public void TeamSlotTakesAPickedHeroAndDownTakesHerOff()
	{
		using (Game game = Played())
		{
			// The focus starts on slot 2; Left is the empty slot 5: pick the first hero, 小蔓 (off the team comes first).
			string[] s = Play(game, ToTeam, "LeftArrow", "Return", "Return");
			Assert.Contains("head \"选择上阵的英雄\"", s[6]);
			Assert.Contains("info \"小蔓  等级5  战斗力:486\"", s[6]);
			Assert.Contains("pos \"2号位\"", s[6]);
			Assert.Contains("title \"战斗力 +486\"", s[7]);
			Assert.Contains("heroName \"小蔓\"", s[7]);
			Assert.Equal("0,1,0,0,3,0,0,0,0", game.Query("SELECT Team FROM Account"));

			// The filled slot 2 opens the four-way choice; Down takes 莉雅 off.
			s = Play(game, ToTeam, "Return", "DownArrow");
			Assert.Contains("Down \"↓ 下阵\"", s[5]);
			Assert.Contains("title \"战斗力 -487\"", s[6]);
			Assert.Equal("0,0,0,0,3,0,0,0,0", game.Query("SELECT Team FROM Account"));
		}
	}

	[Fact]
	public void TrainingStartsAndTheQuickFinishLevelsTheHeroForDiamonds()
	{
		using (Game game = Played())
		{
			game.Sql("UPDATE Account SET Diamond=10");
			// The first slot unlocks free; pick 莉雅; the quick finish costs 21 diamonds: 10 are too few.
			string[] s = Play(game, ToTrain, "Return", "Return", "Return", "Return", "Return");
			Assert.Contains("isunlock \"选择英雄\"", s[8]);
			Assert.Contains("info \"莉雅  等级1 → 11  训练时间11分钟\"", s[9]);
			Assert.Contains("monsterLv \"Lv 11\"", s[10]);
			Assert.Contains("titleShow \"[color=#FFFAAD,#E86300]00:10:5", s[10]);
			Assert.Contains("QuickBtn\n    title \"21\"", s[10]);
			Assert.Contains("钻石不足", s[11]);
			Assert.DoesNotContain("钻石不足", s[12]);    // the purchase answers unpaid
			Assert.Equal(1L, game.Query("SELECT Lv FROM Hero WHERE ID=1"));
			Assert.Equal(1L, game.Query("SELECT HeroID FROM Train WHERE ID=1"));

			game.Sql("UPDATE Account SET Diamond=30");
			s = Play(game, ToTrain, "Return", "Return");
			foreach (string shown in new[] { "TrainHeroPanel", "oldNum \"1级\"", "newNum \"11级\"", "Life \"生命：413\"", "LifeNow \"793\"", "title \"战斗力 +441\"" })
				Assert.Contains(shown, s[9]);
			Assert.Equal(11L, game.Query("SELECT Lv FROM Hero WHERE ID=1"));
			Assert.Equal(9L, game.Query("SELECT Diamond FROM Account"));
			Assert.Equal(0L, game.Query("SELECT HeroID FROM Train WHERE ID=1"));
		}
	}

	[Fact]
	public void AWinOnALateLevelOffersTheWeakAHeroLevelsForDiamonds()
	{
		using (Game game = new Game().WithPlayedSave())
		{
			// Levels 1-23 cleared (chapter 6's boxes taken); 夜歌 and 星岚 at lv100 win level 24, whose
			// strongest monster has lv51: 红缨 (A, lv1) is below half, so the offer is lv1 → 25 for 81 diamonds.
			game.Sql("DELETE FROM Hero");
			game.Sql("INSERT INTO Hero(ID,Lv,Step) VALUES(12,100,3),(2,100,3),(6,1,1)");
			game.Sql("INSERT INTO Chapter VALUES(6,3)");
			game.Sql("UPDATE Account SET Team='0,12,0,0,2,0,0,0,6', Diamond=100");
			for (int id = 1; id <= 23; id++)
				game.Sql("INSERT INTO Level(ID,Star,ChallengeTimes) VALUES($1,1,0)", id);
			string[] s = game.Play("Return", "wait 6", "Return", "Return", "RightArrow", "Return", "wait 90", "Return", "wait 6", "Return")
				.Split("=== ").Skip(1).ToArray();
			foreach (string shown in new[] { "StrongPanel", "title2 \"我要变强！\"", "oldNum \"1级\"", "newNum \"25级\"", "LifeNow \"1325\"", "price \"81\"" })
				Assert.Contains(shown, s[9]);
			Assert.Equal("button \"立即提升\"", Game.Focus(s[9]));
			Assert.Contains("TrainHeroPanel", s[10]);
			Assert.Equal(25L, game.Query("SELECT Lv FROM Hero WHERE ID=6"));
			Assert.Equal(19L, game.Query("SELECT Diamond FROM Account"));
		}
	}

	[Fact]
	public void HeroListPutsTheTeamFirstBySlotThenQualityLevelAndStars()
	{
		using (Game game = Played())
		{
			// On the team: 冰璃 (5) on slot 2, 莉雅 (1) on slot 4. Benched: 小蔓 (B lv5), 星岚 (S lv3), 夜歌 (S lv7).
			game.Sql("UPDATE Account SET Team='0,5,0,1,0,0,0,0,0'");
			game.Sql("INSERT INTO Hero(ID,Lv,Step) VALUES(5,2,1),(2,3,1),(12,7,1)");
			string list = Play(game, ToHero)[5].Split("  itemList\n")[1];
			string[] names = list.Split('\n').Where(l => l.StartsWith("      title ")).Select(l => l.Trim()).ToArray();
			Assert.Equal(new[] { "title \"冰璃\"", "title \"莉雅\"", "title \"夜歌\"", "title \"星岚\"", "title \"小蔓\"" }, names);
		}
	}

	[Fact]
	public void TrainingLevelsGoByTimeAndStoppingKeepsThoseEarned()
	{
		using (Game game = Played())
		{
			// 莉雅 began lv1 → 11 five minutes ago: one minute a level up to 10, so she has lv6, 11 diamonds to go.
			game.Sql("INSERT INTO Train VALUES(1,1,$1,11,2)", Ago(5.2));
			string[] s = Play(game, ToTrain, "Return", "RightArrow", "Return");
			Assert.Contains("titleShow \"[color=#FFFAAD,#E86300]00:05:", s[8]);
			Assert.Contains("QuickBtn\n    title \"11\"", s[8]);
			Assert.Contains("newNum \"6级\"", s[10]);
			Assert.Equal(6L, game.Query("SELECT Lv FROM Hero WHERE ID=1"));
			Assert.Equal(0L, game.Query("SELECT HeroID FROM Train WHERE ID=1"));

			// Stopped before a level was earned, she keeps her level and the slot is free.
			game.Sql("UPDATE Train SET HeroID=1, TrainTime=$1, TargetLv=16 WHERE ID=1", Ago(0.5));
			s = Play(game, ToTrain, "Return", "RightArrow", "Return");
			Assert.Contains("训练结束", s[10]);
			Assert.Equal(6L, game.Query("SELECT Lv FROM Hero WHERE ID=1"));
			Assert.Equal(0L, game.Query("SELECT HeroID FROM Train WHERE ID=1"));
		}
	}

	[Fact]
	public void SlotsUnlockForAHundredThenTwoHundredDiamonds()
	{
		using (Game game = Played())
		{
			game.Sql("UPDATE Account SET Diamond=150");
			game.Sql("INSERT INTO Train VALUES(1,0,'0',0,0)");
			// Slot 2: asked, yes; slot 3: asked 200 with 50 left, yes: the offer to buy diamonds.
			string[] s = Play(game, ToTrain, "RightArrow", "Return", "Return", "RightArrow", "Return", "Return");
			Assert.Contains("price \"100钻石\"", s[8]);
			Assert.Contains("是否花费100钻石解锁训练位？\\n（下一个训练位的价格将翻倍）", s[9]);
			Assert.Contains("price \"200钻石\"", s[10]);
			Assert.Contains("是否花费200钻石解锁训练位？\"", s[12]);
			Assert.Contains("钻石不足", s[13]);
			Assert.Equal(50L, game.Query("SELECT Diamond FROM Account"));
			Assert.Equal(2L, game.Query("SELECT COUNT(*) FROM Train"));
		}
	}
}
