using System;
using Xunit;

/// <summary>The test panel opened from the main menu's 测试 button, and its tools.</summary>
public class TestPanelTests
{
	// From the main menu: Up twice reaches 测试 above 竞技场; the panel opens on 加钱.
	static readonly string[] Open = { "Return", "wait 6", "UpArrow", "UpArrow", "Return" };

	static string[] Then(params string[] keys)
	{
		string[] all = new string[Open.Length + keys.Length];
		Open.CopyTo(all, 0);
		keys.CopyTo(all, Open.Length);
		return all;
	}

	[Fact]
	public void MoneyToolAddsTheTypedAmounts()
	{
		using (Game game = new Game().WithPlayedSave())
		{
			// The diamond field is left of 加钱: focused, it takes the typed amount; the gold field stays empty.
			string output = game.Play(Then("LeftArrow", "type 5", "RightArrow", "Return"));
			string screen = Game.LastScreen(output);
			Assert.Contains("> diamond \"5\"", output);
			Assert.Equal("moneyBtn \"加钱\"", Game.Focus(screen));
			Assert.Contains("diamond \"35\"", screen);
			Assert.Equal(1200L, game.Query("SELECT Coin FROM Account"));
			Assert.Equal(35L, game.Query("SELECT Diamond FROM Account"));
		}
		using (Game game = new Game().WithPlayedSave())
		{
			// Gold below the diamond field; a diamond amount that is no number is skipped, and both fields
			// are cleared, so a second press adds nothing.
			string output = game.Play(Then("LeftArrow", "type abc", "DownArrow", "type 5", "UpArrow", "RightArrow", "Return", "Return"));
			Assert.DoesNotContain("gold \"5\"", Game.LastScreen(output));
			Assert.Equal(1205L, game.Query("SELECT Coin FROM Account"));
			Assert.Equal(30L, game.Query("SELECT Diamond FROM Account"));
		}
	}

	[Fact]
	public void AllSGrantsEveryMissingSHeroAndStepsUpAnOwnedOne()
	{
		using (Game game = new Game().WithPlayedSave())
		{
			game.Sql("INSERT INTO Hero(ID,Lv,Step) VALUES(2,1,1)");
			// Down to 恢复引导, then right past 训练全部完成 to 全部S英雄.
			string screen = Game.LastScreen(game.Play(Then("DownArrow", "RightArrow", "RightArrow", "Return")));
			Assert.Contains("获得所有S英雄，已拥有则升阶", screen);
			Assert.Equal(2L, game.Query("SELECT Step FROM Hero WHERE ID=2"));
			Assert.Equal("5,9,12", game.Query("SELECT group_concat(ID) FROM (SELECT ID FROM Hero WHERE ID IN (5,9,12) AND Step=1 ORDER BY ID)"));
			Assert.Equal(1L, game.Query("SELECT Step FROM Hero WHERE ID=1"));
		}
	}
}
