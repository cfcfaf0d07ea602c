/*
 * Drives the game with key sequences and checks its screens and save rows for the start-up path:
 * creating a first save, loading into the main menu, rotating heroes on loading screens, moving
 * across the menu grid, the quit prompt, stamina recovery and the daily reset. Each test owns a
 * Game in a using block, seeds rows with Sql before Play runs, then checks the output text and
 * Query results. Multi-step checks split the output on "=== " and index the resulting screens in
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>The start: title screen, loading, main menu, remote grid, quit, stamina and daily reset.</summary>
public class StartTests
{
	[Fact]
	public void FirstStartMakesTheSaveAndShowsTheTitle()
	{
		using (Game game = new Game())
		{
			// With no keys, the last screen is what the game shows on start, before any input.
			string screen = Game.LastScreen(game.Play());
			Assert.Contains("开始游戏", screen);
			Assert.Equal(150L, game.Query("SELECT Power FROM Account"));
			Assert.Equal(10L, game.Query("SELECT FreeMopUpCount FROM Account"));
			Assert.Equal("0,1,0,0,0,0,0,0,0", game.Query("SELECT Team FROM Account"));
			Assert.Equal(1L, game.Query("SELECT Lv FROM Hero WHERE ID=1"));
		}
	}

	[Fact]
	public void PlayedSaveGoesThroughLoadingToTheMainMenu()
	{
		using (Game game = new Game().WithPlayedSave())
		{
			string output = game.Play("Return", "wait 6");
			Assert.Contains("加载中", output);
			string screen = Game.LastScreen(output);
			Assert.Contains("MainMenu", screen);
			Assert.Contains("coin \"1200\"", screen);
			Assert.Contains("diamond \"30\"", screen);
			Assert.Contains("power \"150/150\"", screen);
			Assert.Equal("BattleBtn \"战斗\"", Game.Focus(screen));
		}
	}

	[Fact]
	public void LoadingScreensAfterTheFourthShowEachLaterHeroOnceThenGoOn()
	{
		using (Game game = ArenaTests.Save("1,0", "1:12:100:5,2:2:100:5,3:5:100:5,4:9:100:5,5:1:100:5,6:10:100:5"))
		{
			// Setting the Load counter to 4 starts this save past its fourth loading, which is
			// where the test's rule begins.
			game.Sql("UPDATE Account SET Action=$1",
				"{\"clicksendbtn\":0,\"buysend\":0,\"clicksendherobtn\":0,\"buysendhero\":0,\"pay\":0,\"Load\":4}");
			// The start's loading, then six arena fights, each loaded in and out: thirteen loadings.
			List<string> keys = new List<string> { "Return", "wait 6", "UpArrow", "Return" };
			// One loading at the start plus six fights with two loadings each gives the thirteen
			// counted below.
			for (int i = 0; i < 6; i++)
				keys.AddRange(new[] { "Return", "wait 6", "wait 60", "Return", "wait 6" });
			// Keeps, in order, only the screens holding a LoadingPanel line, and takes each one's
			// heroName line.
			List<string> heroes = game.Play(keys.ToArray()).Split("=== ").Where(x => x.Contains("\nLoadingPanel\n"))
				.Select(x => x.Split('\n').First(l => l.Contains("heroName"))).ToList();
			Assert.Equal(13, heroes.Count);
			// Heroes 5..12, each once, before any comes again.
			Assert.Equal(8, heroes.Take(8).Distinct().Count());
			// None of these four names may appear in any of the thirteen loadings.
			Assert.DoesNotContain(heroes, h => new[] { "莉雅", "星岚", "小蔓", "阿朵" }.Any(n => h.Contains(n)));
		}
	}

	[Fact]
	public void ArrowsMoveAcrossTheMainMenuGrid()
	{
		using (Game game = new Game().WithPlayedSave())
		{
			string output = game.Play("Return", "wait 6", "RightArrow", "LeftArrow", "RightArrow", "UpArrow", "UpArrow", "UpArrow");
			string[] screens = output.Split("=== ");
			// Right at the grid's edge stays on Battle; Left goes to Team; Up climbs the last column.
			Assert.Equal("BattleBtn \"战斗\"", Game.Focus(screens[4]));
			Assert.Equal("TeamBtn \"队伍\"", Game.Focus(screens[5]));
			Assert.Equal("ArenaBtn \"竞技场\"", Game.Focus(screens[7]));
			Assert.Equal("TestBtn \"测试\"", Game.Focus(screens[8]));
			Assert.Equal("TestBtn \"测试\"", Game.Focus(screens[9]));
		}
	}

	[Fact]
	public void EscapeAsksToQuitNoStaysYesEnds()
	{
		using (Game game = new Game().WithPlayedSave())
		{
			string output = game.Play("Return", "wait 6", "Escape", "RightArrow", "Return");
			string screen = Game.LastScreen(output);
			Assert.Contains("是否退出游戏？", output);
			Assert.DoesNotContain("是否退出游戏？", screen);
			Assert.Contains("MainMenu", screen);
			// Answering No leaves the game running until the keys run out.
			Assert.EndsWith("=== end of input\n", output);

			// The same opening keys reach the menu again, so this Play starts from the title on
			// the same save.
			output = game.Play("Return", "wait 6", "Escape", "Return");
			Assert.EndsWith("=== the game quit\n", output);
		}
	}

	[Fact]
	public void StaminaRecoversOnePointPerFourMinutes()
	{
		using (Game game = new Game().WithPlayedSave())
		{
			// At four minutes a point, 13.5 minutes back yields three points (100 to 103),
			// spending 12 minutes and leaving 1.5.
			string back = DateTime.Now.AddSeconds(-13 * 60 - 30).ToString();
			game.Sql("UPDATE Account SET Power=100, PowerRecoverTime=$1, PowerRecoverBeginTime=$1", back);
			string screen = Game.LastScreen(game.Play("Return", "wait 6"));
			Assert.Contains("power \"103/150\"", screen);
			Assert.Equal(103L, game.Query("SELECT Power FROM Account"));
			// The three points took 12 of the 13.5 minutes; the rest counts toward the next one.
			Assert.Equal(DateTime.Parse(back).AddMinutes(12), DateTime.Parse((string)game.Query("SELECT PowerRecoverTime FROM Account")));
		}
	}

	[Fact]
	public void AnotherDayResetsTheLevelTries()
	{
		using (Game game = new Game().WithPlayedSave())
		{
			// The same day a year before is another day too.
			game.Sql("UPDATE Account SET LoginDate=$1", DateTime.Now.AddYears(-1).ToString());
			// Level 1 starts with four tries used, so the reset must bring it to zero.
			game.Sql("INSERT INTO Level(ID,Star,ChallengeTimes) VALUES(1,3,4)");
			// No keys are needed, since the reset is checked on the save right after start.
			game.Play();
			Assert.Equal(0L, game.Query("SELECT ChallengeTimes FROM Level WHERE ID=1"));
			Assert.Equal(DateTime.Now.Date, DateTime.Parse((string)game.Query("SELECT LoginDate FROM Account")).Date);
		}
	}
}
