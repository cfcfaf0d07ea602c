/*
 * Plays the tutorial through the Game helper, which runs the host program. Each test makes a save,
 * sets the Account Guide field to a five-number stage string, feeds key lines to the program, and
 * checks the printed screens and the save. The first number is the stage and only grows as guides
 * finish. The second, third and fourth numbers go from 0 to 1, 1 to 2 and 1 to 2 once the arena,
 * equipment and star-up guides have been shown. GuideRuleTests instead builds the main scene
 * inside the test process, so it can set GameManager fields that have no key input, and its
 * collection keeps those runs out of parallel execution.
 */
using System;
using System.Linq;
using FairyGUI;
using UnityEngine;
using Xunit;

/// <summary>The tutorial: each guide stage from a save at it, through CheckGuide, and the stage rules
/// (the test player's name skips, the inspector's guideIndex applies once, the unlock order with and
/// without paid items).</summary>
public class GuideTests
{
	/// <summary>A new save made by the game, then put at the guide stage.</summary>
	public static Game AtStage(string guide, string nickname = "小明")
	{
		Game game = new Game();
		// Playing with no lines lets the program make its own save under dataDir and run until its
		// input ends; the UPDATE below needs that save file to exist first.
		game.Play();
		// $1 and $2 bind to guide and nickname in that order, because Run numbers its parameters
		// from one. An empty nickname is written as is, and the name-entry test relies on that.
		game.Sql("UPDATE Account SET Guide=$1, NickName=$2", guide, nickname);
		return game;
	}

	/// <summary>
	/// Query returns the scalar as an object; Guide is stored as text, so the cast gives strings
	/// such as "1,0,0,1,0".
	/// </summary>
	static string Guide(Game game) { return (string)game.Query("SELECT Guide FROM Account"); }

	/// <summary>
	/// Every screen begins with "=== ", so the text before the first marker is dropped. That leaves
	/// s[0] as the screen before any input and s[k] as the screen after the k-th input line.
	/// </summary>
	static string[] Screens(string output) { return output.Split("=== ").Skip(1).ToArray(); }

	/// <summary>Title, then a dialogue page read to its end and continued, n times.</summary>
	static string[] Pages(int n) { return new[] { "Return", "wait 2" }.Concat(Enumerable.Repeat(new[] { "Return", "wait 2" }, n).SelectMany(x => x)).ToArray(); }

	[Fact]
	public void NewSavePlaysTheOpeningBattleThenTheStory()
	{
		using (Game game = new Game())
		{
			// The two long waits carry the opening battle through to the story. That is why the
			// battle is searched for across all screens and the story only on the last one.
			string output = game.Play("Return", "wait 20", "wait 50");
			Assert.Contains("加载中", output);
			Assert.Contains(Screens(output), s => s.Contains("hpBoss \"魔王\"") && s.Contains("hp01 \"星岚\""));
			string screen = Game.LastScreen(output);
			Assert.Contains("guide01\n  1\n    title \"会长大人，您终于醒了！\"", screen);
			Assert.DoesNotContain("hp01", screen);
			// A fresh save already has 1 in the fourth field, which leaves the star-up guide
			// pending in later tests.
			Assert.Equal("1,0,0,1,0", Guide(game));
		}
	}

	[Fact]
	public void StoryWaitsForTheWordsAndRefusesAnEmptyName()
	{
		using (Game game = AtStage("1,0,0,0,0", ""))
		{
			// A Return pressed while a page's words are still appearing finishes the words instead
			// of turning the page. The thirteenth input submits the empty name and brings up the
			// notice, and UpArrow then focuses the name button for typing.
			string output = game.Play("Return", "Return", "Return", "wait 1", "Return", "wait 2", "Return", "wait 2", "Return", "wait 2", "Return",
				"DownArrow", "Return", "Return", "UpArrow", "type 小明", "DownArrow", "Return", "wait 2");
			string[] s = Screens(output);
			// Continue pressed while the words are typed stays on them.
			Assert.Contains("guide01\n  2\n    title \"刚才和魔王的那一战实在太激烈了，您被震", s[2]);
			Assert.Contains("guide01\n  2\n    title \"刚才和魔王的那一战实在太激烈了，您被震晕了过去。\"", s[3]);
			Assert.Contains("guide01\n  3", s[5]);
			// s[11] is the screen right after the eleventh input, the Return that closes the last
			// story page.
			Assert.Contains("NamePanel", s[11]);
			Assert.Contains("NoticePanel\n  title \"请输入会长的名字！\"", s[13]);
			Assert.Contains("> NameBtn\n    title \"小明\"", s[16]);
			Assert.Contains("guide02", Game.LastScreen(output));
			Assert.Equal("小明", game.Query("SELECT NickName FROM Account"));
			Assert.Equal("2,0,0,0,0", Guide(game));
		}
	}

	[Fact]
	public void BattleGuideLeadsThroughTheFirstLevelAndHome()
	{
		using (Game game = AtStage("2,0,0,0,0"))
		{
			// Pages(1) gives the title and one page, which is four lines. The two 60-second waits
			// let the first level's battle play out.
			string output = game.Play(Pages(1).Concat(new[] { "Return", "wait 2", "Return", "wait 2", "Return", "wait 60",
				"Return", "wait 60", "Return", "wait 8", "Return", "wait 2", "Return", "wait 2" }).ToArray());
			string[] s = Screens(output);
			Assert.Contains(s, x => x.Contains("引导选择章节") && x.Contains("ChooseLevelPanel"));
			Assert.Contains(s, x => x.Contains("说话必杀") && x.Contains("hp01 \"莉雅\""));
			Assert.Contains(s, x => x.Contains("说话胜利"));
			string screen = Game.LastScreen(output);
			Assert.Contains("guide03", screen);
			Assert.Contains("PubBtn \"召唤\"", screen);
			// The guided win saves level 1 with three stars.
			Assert.Equal(3L, game.Query("SELECT Star FROM Level WHERE ID=1"));
			Assert.StartsWith("3,", Guide(game));
		}
	}

	[Fact]
	public void SummonGuideBringsHeroTwoOnce()
	{
		using (Game game = AtStage("3,0,0,0,0"))
		{
			// Hero 2 is added beforehand, so her Step staying at 1 shows the guided summon did not
			// raise it.
			game.Sql("INSERT INTO Hero(ID,Lv,Step) VALUES(2,1,1)");
			string output = game.Play(Pages(1).Concat(new[] { "Return", "wait 2", "Return", "wait 3", "Return", "wait 2", "Return", "wait 2" }).ToArray());
			Assert.Contains(Screens(output), x => x.Contains("NewHeroPanel") && x.Contains("说话新战娘"));
			// No equipment summons before the equipment unlock.
			Assert.Contains(Screens(output), x => x.Contains("PubPanel"));
			Assert.DoesNotContain(Screens(output), x => x.Contains("equipCoinBtn"));
			Assert.Contains("guide04", Game.LastScreen(output));
			Assert.Contains("TrainBtn \"训练\"", Game.LastScreen(output));
			Assert.Equal(1L, game.Query("SELECT Step FROM Hero WHERE ID=2"));
			Assert.Equal(0L, game.Query("SELECT Coin FROM Account"));
			Assert.Equal("4,0,0,0,0", Guide(game));
		}
	}

	[Fact]
	public void TrainingGuideUnlocksTrainsAndFinishesFree()
	{
		using (Game game = AtStage("4,0,0,0,0"))
		{
			// Diamonds are set to 100 first, so the unchanged 100 at the end shows the guided
			// quick finish cost nothing.
			game.Sql("UPDATE Account SET Diamond=100");
			// The slot, the hero, the free quick finish; then the trained hero, her new skill, and the
			// training ground closed.
			string output = game.Play(Pages(1).Concat(new[] { "Return", "Return", "Return", "Return", "wait 2", "Return", "wait 3",
				"Return", "Return", "Return", "Escape", "wait 2" }).ToArray());
			Assert.Contains(Screens(output), x => x.Contains("ChooseHeroPanel") && x.Contains("选择战斗娘"));
			Assert.Contains(Screens(output), x => x.Contains("TrainHeroPanel") && x.Contains("说话完成"));
			Assert.Contains("新功能开启：图鉴", Game.LastScreen(output));
			Assert.Equal(100L, game.Query("SELECT Diamond FROM Account"));
			Assert.Equal(11L, game.Query("SELECT Lv FROM Hero WHERE ID=1"));
			Assert.StartsWith("5,", Guide(game));
		}
	}

	[Fact]
	public void UnlocksWithPaidItemsOpenDicAndShopThenGiftAndArena()
	{
		// The star-up guide is pending from the bundled save (NewSavePlaysTheOpeningBattleThenTheStory).
		using (Game game = AtStage("5,0,0,1,0"))
		{
			// Each unlock takes one Return and a wait. This first play moves the stage from 5 to 7
			// through the dictionary and shop unlocks, and the second play moves it from 7 to 9
			// through gift and arena.
			string output = game.Play("Return", "Return", "wait 2", "Return", "wait 2");
			Assert.Contains("新功能开启：图鉴", Screens(output)[1]);
			Assert.Contains("新功能开启：商店", Screens(output)[3]);
			Assert.Contains("> ShopBtn \"商店\"", Game.LastScreen(output));
			Assert.Equal("7,0,0,1,0", Guide(game));

			output = game.Play("Return", "Return", "wait 2", "Return", "wait 2");
			Assert.Contains("新功能开启：礼包", Screens(output)[1]);
			Assert.Contains("新功能开启：竞技场", Screens(output)[3]);
			Assert.Contains("> ArenaBtn \"竞技场\"", Game.LastScreen(output));
			Assert.Equal("9,0,0,1,0", Guide(game));

			// With the stage at 9, the star-up guide that the fourth field still marks as pending
			// comes up on the next start.
			Assert.Contains("guideStage", Game.LastScreen(game.Play("Return", "wait 2")));
		}
	}

	[Fact]
	public void EquipmentGuideFollowsTheFirstPieceAndIsNotShownAgain()
	{
		// A third field of 1 starts the equipment guide. The long input follows it through the
		// summon, the bag and the hero's weapon slot.
		using (Game game = AtStage("9,1,1,2,2"))
		{
			// The unlock; into the summon and its free draw (three rewards); the bag and its pieces;
			// the hero, her weapon slot, the weapon, the words after.
			string output = game.Play("Return", "Return", "wait 2", "Return", "wait 2", "Return", "wait 2", "Return", "Return", "Return",
				"wait 2", "Return", "wait 2", "Return", "wait 3", "Return", "wait 2", "Return", "wait 2", "Return", "wait 2", "Return",
				"wait 4", "Return", "wait 2", "Return", "wait 2", "Return", "wait 2", "Return", "wait 2");
			Assert.Contains("新功能开启：装备", Screens(output)[1]);
			Assert.Contains(Screens(output), x => x.Contains("高亮碎片") && x.Contains("equip0"));
			Assert.Contains(Screens(output), x => x.Contains("HeroPanel") && x.Contains("引导选择装备"));
			Assert.Equal("9,1,2,2,2", Guide(game));
			Assert.Equal(1L, game.Query("SELECT Host FROM Equip"));

			// The third field is now 2, so another start leaves the equipment guide out.
			Assert.DoesNotContain("guideEquip", Game.LastScreen(game.Play("Return", "wait 2")));
		}
	}

	[Fact]
	public void StarUpGuideSummonsACopyFreeAndIsNotShownAgain()
	{
		using (Game game = AtStage("9,1,2,1,2"))
		{
			// Coins are set to 1200 so that the unchanged count afterwards shows the copy was
			// summoned for free.
			game.Sql("UPDATE Account SET Coin=1200");
			string output = game.Play(Pages(1).Concat(new[] { "Return", "wait 2", "Return", "wait 3", "Return", "wait 2" }).ToArray());
			Assert.Contains(Screens(output), x => x.Contains("StageHeroPanel"));
			// Hero 1's Step goes from 1 to 2, the star-up the guide leads to.
			Assert.Equal(2L, game.Query("SELECT Step FROM Hero WHERE ID=1"));
			Assert.Equal(1200L, game.Query("SELECT Coin FROM Account"));
			Assert.Equal("9,1,2,2,2", Guide(game));

			Assert.DoesNotContain("guideStage", Game.LastScreen(game.Play("Return", "wait 2")));
		}
	}

	[Fact]
	public void ArenaGuideShowsTheRulesOnTheFirstVisitOnly()
	{
		using (Game game = AtStage("9,0,2,2,2"))
		{
			// Main menu, then UpArrow to the arena button, then into the arena.
			string[] toArena = { "Return", "wait 6", "UpArrow", "Return", "wait 2" };
			// Back goes on as the continue button does.
			string output = game.Play(toArena.Concat(new[] { "Return", "wait 2", "Escape", "wait 3", "Escape", "wait 2" }).ToArray());
			Assert.Contains(Screens(output), x => x.Contains("RankNotePanel") && x.Contains("guideArena\n  说话3"));
			string screen = Game.LastScreen(output);
			Assert.DoesNotContain("guideArena", screen);
			// Once the rules panel closes, focus lands on the challenge button.
			Assert.Equal("BattleBtn \"挑战\"", Game.Focus(screen));
			Assert.Equal("9,1,2,2,2", Guide(game));

			// The second field is now 1, so a second visit shows no rules.
			Assert.DoesNotContain("guideArena", Game.LastScreen(game.Play(toArena)));
		}
	}

	[Fact]
	public void BackKeyInAGuideAsksToQuitAndTheStageResumes()
	{
		using (Game game = AtStage("3,0,0,0,0"))
		{
			// Escape during the guide opens the quit prompt; LeftArrow then Return confirms it and
			// the program exits.
			string output = game.Play("Return", "wait 2", "Return", "Escape", "LeftArrow", "Return");
			Assert.Contains("是否退出游戏？", Screens(output)[4]);
			Assert.EndsWith("=== the game quit\n", output);
			// Quitting left Guide unchanged, so the next start resumes stage 3 from its first
			// line.
			Assert.Contains("guide03\n  说话1", Game.LastScreen(game.Play("Return", "wait 2")));
			Assert.Equal("3,0,0,0,0", Guide(game));
		}
	}

	[Fact]
	public void TestPlayersNameSkipsEveryGuide()
	{
		// Even at stage 0 this nickname skips the opening battle and every guide, and the menu
		// shows buttons the guides would otherwise unlock later.
		using (Game game = AtStage("0,0,0,0,0", "测试玩家"))
		{
			string output = game.Play("Return", "wait 2");
			string screen = Game.LastScreen(output);
			Assert.DoesNotContain("hp01", output);
			Assert.DoesNotContain("guide", screen);
			Assert.Contains("EquipBtn \"装备\"", screen);
			Assert.Contains("ArenaBtn \"竞技场\"", screen);
		}
	}

}

/// <summary>The stage rules that rest on the inspector's settings (guideIndex, itempay): set on a
/// GameManager in this process, so run apart from the tests in parallel.</summary>
[Collection("in process")]
public class GuideRuleTests
{
	static string Guide(Game game) { return (string)game.Query("SELECT Guide FROM Account"); }

	[Fact]
	public void GuideIndexOverridesTheSavedStageOnce()
	{
		// UnlockDic replaces the saved stage 9 for one check. guideIndex returns to NormalGuide
		// once the unlock is shown, and the stage is saved as 7.
		using (Game game = GuideTests.AtStage("9,1,2,2,2"))
			InProcess(game, gm => gm.guideIndex = GuideType.UnlockDic, gm =>
			{
				Player.Press(KeyCode.Return);
				Player.Run(2);
				Assert.Contains("新功能开启：图鉴", GRoot.inst.Render());
				Assert.Equal(GuideType.NormalGuide, gm.guideIndex);
				Player.Press(KeyCode.Return);
				Player.Run(3);
				Player.Press(KeyCode.Return);
				Player.Run(3);
				Assert.Equal("7,1,2,2,2", Guide(game));
				// Calling CheckGuide directly shows the unlock for stage 7 without restarting the
				// scene.
				gm.CheckGuide();
				Player.Run(1);
				Assert.Contains("新功能开启：礼包", GRoot.inst.Render());
			});
	}

	[Fact]
	public void WithoutPaidItemsTheShopAndGiftAreSkipped()
	{
		// With itempay off, the first unlock run goes from 5 to 7 showing only the dictionary
		// unlock, and the next goes from 7 to 9 showing only the arena unlock.
		using (Game game = GuideTests.AtStage("5,0,0,0,0"))
			InProcess(game, gm => gm.itempay = false, gm =>
			{
				Player.Press(KeyCode.Return);
				Player.Run(2);
				Assert.Contains("新功能开启：图鉴", GRoot.inst.Render());
				Player.Press(KeyCode.Return);
				Player.Run(3);
				Assert.DoesNotContain("UnlockPanel", GRoot.inst.Render());
				Assert.Equal("7,0,0,0,0", Guide(game));
				gm.CheckGuide();
				Player.Run(1);
				Assert.Contains("新功能开启：竞技场", GRoot.inst.Render());
				Player.Press(KeyCode.Return);
				Player.Run(3);
				Assert.Equal("9,0,0,0,0", Guide(game));
				Assert.Contains("> ArenaBtn", GRoot.inst.Render());
			});
	}

	/// <summary>The host's main scene in this process, the GameManager set before its Start; then the test.</summary>
	static void InProcess(Game game, Action<GameManager> setup, Action<GameManager> test)
	{
		// The earlier value is kept so finally can restore it. If it was unset, restoring null
		// removes the variable again.
		string before = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", game.dataDir);
		try
		{
			new GameObject("Main Camera").AddComponent<Camera>();
			GameObject audio = new GameObject("AudioManager");
			audio.AddComponent<AudioSource>();
			audio.AddComponent<AudioManager>();
			new GameObject("UIManager").AddComponent<UIManager>();
			GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
			// NormalGuide is set first, so only what each test's setup changes differs from the
			// default.
			gm.guideIndex = GuideType.NormalGuide;
			setup(gm);
			// setup has already run, so its values are in place before the frames that start the
			// scene.
			Player.Run(1);
			test(gm);
		}
		finally
		{
			// This runs even when an assertion throws, so Player.Reset and the variable restore
			// happen before the next in-process test.
			Player.Reset();
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", before);
		}
	}
}

/// <summary>
/// xUnit runs this collection's tests one at a time and not alongside other collections, because
/// they share process-wide state: the environment variable and the scene.
/// </summary>
[CollectionDefinition("in process", DisableParallelization = true)]
public class InProcessCollection { }
