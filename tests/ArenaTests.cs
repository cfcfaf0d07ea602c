using System;
using System.Linq;
using Xunit;

/// <summary>The arena: rank and stars, rules, leaderboard, and the fight against an AI player of the
/// player's rank, with the star and rank rules at their edges and the star a quit fight costs.</summary>
public class ArenaTests
{
	// Main menu, Arena (its focus starts on the battle button).
	static readonly string[] ToArena = { "Return", "wait 6", "UpArrow", "Return" };

	/// <summary>A played save at the rank "rank,stars" with the team "slot:id:lv:step,...".</summary>
	internal static Game Save(string rank, string team)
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
		game.Sql("UPDATE Account SET Team=$1, Rank=$2", string.Join(",", slots), rank);
		return game;
	}

	/// <summary>Arena, battle, the loading and walk-in (the bars shown, no blow struck yet), the fight; then OK on the result and back.</summary>
	static string[] Fight(Game game, int seconds)
	{
		string output = game.Play(ToArena.Concat(new[] { "Return", "wait 6", "wait " + seconds, "Return", "wait 6" }).ToArray());
		return output.Split("=== ").Skip(1).Where(x => !x.StartsWith("end of input")).ToArray();
	}

	static string Rank(Game game) { return (string)game.Query("SELECT Rank FROM Account"); }

	[Fact]
	public void TheArenaShowsRankAndStarsOpensTheRulesAndTheLeaderboard()
	{
		using (Game game = Save("3,2", "2:1:1:1"))
		{
			game.Sql("UPDATE Account SET HighestRank=4, NickName='小白'");
			string[] s = game.Play(ToArena.Concat(new[] { "LeftArrow", "LeftArrow", "LeftArrow", "Return", "Escape", "RightArrow", "Return" }).ToArray()).Split("=== ");
			Assert.Contains("rank \"银牌冒险者\"\n  star \"★★☆\"\n  highest \"最高段位：金牌冒险者\"", s[5]);
			Assert.Equal("BattleBtn \"挑战\"", Game.Focus(s[5]));
			Assert.Contains("RankNotePanel", s[9]);
			Assert.Equal("CloseBtn \"关闭\"", Game.Focus(s[9]));
			Assert.DoesNotContain("RankNotePanel", s[10]);
			Assert.Equal("DesBtn \"规则\"", Game.Focus(s[10]));
			// Rank 3 comes after the AIs of ranks 7..3: 14th, the nine above it in the rows before.
			string myRank = s[12].Substring(s[12].IndexOf("MyRank"));
			Assert.Contains("rank \"13\"\n        playerName \"数星星的人\"\n        level \"银牌冒险者\"", myRank);
			Assert.Contains("rank \"14\"\n        playerName \"小白\"\n        level \"银牌冒险者\"\n        self \"（我）\"", myRank);
			Assert.Contains("rank \"1\"\n        medal \"◆\"\n        playerName \"风行者阿杰\"", s[12]);
		}
		using (Game game = Save("1,0", "2:1:1:1"))
		{
			// At the lowest rank, below every AI: the last AI 20th, the player 21st.
			game.Sql("UPDATE Account SET NickName='小白'");
			string screen = Game.LastScreen(game.Play(ToArena.Concat(new[] { "LeftArrow", "LeftArrow", "Return" }).ToArray()));
			string myRank = screen.Substring(screen.IndexOf("MyRank"));
			Assert.Contains("rank \"20\"\n        playerName \"胖虎\"", myRank);
			Assert.Contains("rank \"21\"\n        playerName \"小白\"", myRank);
		}
	}

	[Fact]
	public void AWonFightAtTwoStarsRaisesTheRankAndComesBackToTheArena()
	{
		using (Game game = Save("1,2", "2:12:30:3,5:1:30:1"))
		{
			string[] s = Fight(game, 60);
			// An AI player of rank 1, with the rank-1 team: 阿朵 at level 2, her 480 hp tripled.
			string fight = s.First(x => x.Contains("对手："));
			Assert.Contains(new[] { "慢慢来", "今天也要努力", "咸鱼不翻身", "胖虎" }, n => fight.Contains("对手：" + n));
			Assert.Contains(s, x => x.Contains("hp01 \"阿朵\" 1440/1440"));
			string result = s.First(x => x.Contains("战斗胜利"));
			Assert.Contains("star \"☆☆☆\"\n    reward \"晋升为铜牌冒险者\"", result);
			Assert.Contains("ArenaPanel", s.Last());
			Assert.Contains("rank \"铜牌冒险者\"", s.Last());
			Assert.Equal("2,0", Rank(game));
			Assert.Equal(2L, game.Query("SELECT HighestRank FROM Account"));
			Assert.Equal(0L, game.Query("SELECT IsAIBattling FROM Account"));
		}
	}

	[Fact]
	public void ALostFightAtNoStarsDropsARankWithTwoStarsAndKeepsTheHighest()
	{
		using (Game game = Save("2,0", "2:1:1:1"))
		{
			game.Sql("UPDATE Account SET HighestRank=2");
			string[] s = Fight(game, 120);
			string result = s.First(x => x.Contains("战斗失败"));
			Assert.Contains("star \"★★☆\"\n    reward \"降为见习冒险者\"", result);
			Assert.Contains("star \"★★☆\"", s.Last().Substring(s.Last().IndexOf("ArenaPanel")));
			Assert.Equal("1,2", Rank(game));
			Assert.Equal(2L, game.Query("SELECT HighestRank FROM Account"));
			Assert.Equal(0L, game.Query("SELECT IsAIBattling FROM Account"));
		}
	}

	[Fact]
	public void QuittingMidFightCostsAStarAtTheNextStart()
	{
		using (Game game = Save("3,1", "2:1:1:1"))
		{
			string[] s = game.Play(ToArena.Concat(new[] { "Return", "wait 8" }).ToArray()).Split("=== ");
			Assert.Contains("BattlePanel", s[s.Length - 2]);
			Assert.Equal(1L, game.Query("SELECT IsAIBattling FROM Account"));
			Assert.Equal("3,1", Rank(game));
			game.Play();
			Assert.Equal("3,0", Rank(game));
			Assert.Equal(0L, game.Query("SELECT IsAIBattling FROM Account"));
		}
	}

	[Fact]
	public void AQuitFightAtTheLowestRankWithNoStarsCostsNothingMore()
	{
		using (Game game = Save("1,0", "2:1:1:1"))
		{
			game.Sql("UPDATE Account SET IsAIBattling=1");
			game.Play();
			Assert.Equal("1,0", Rank(game));
			Assert.Equal(0L, game.Query("SELECT IsAIBattling FROM Account"));
		}
	}

	[Fact]
	public void AWinAtTheTopRankWithFullStarsKeepsThem()
	{
		using (Game game = Save("7,3", "1:12:100:5,2:2:100:5,3:5:100:5,4:9:100:5,5:1:100:5,6:10:100:5"))
		{
			game.Sql("UPDATE Account SET HighestRank=7");
			string[] s = Fight(game, 300);
			Assert.Contains("star \"★★★\"\n    reward \"段位：最强王者\"", s.First(x => x.Contains("战斗胜利")));
			Assert.Equal("7,3", Rank(game));
			Assert.Equal(7L, game.Query("SELECT HighestRank FROM Account"));
		}
	}
}
