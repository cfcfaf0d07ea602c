using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Microsoft.Data.Sqlite;

/// <summary>
/// Runs the start program (host/) as a player would: its own save folder, remote keys and waits on
/// standard input, and the screens it prints on standard output.
/// </summary>
public class Game : IDisposable
{
	public readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	string app = AppContext.BaseDirectory;

	public string SavePath { get { return Path.Combine(dataDir, "hylm", "savedata.db"); } }

	/// <summary>Puts the bundled save in place, with the given Account columns changed.</summary>
	public Game WithSave(string accountColumns, params object[] values)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(SavePath));
		File.Copy(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "savedata.db"), SavePath, true);
		Sql("UPDATE Account SET " + accountColumns, values);
		return this;
	}

	/// <summary>A save whose tutorial is done.</summary>
	public Game WithPlayedSave()
	{
		WithSave("Guide=$1, Team=$2, Power=$3, Coin=$4, Diamond=$5, LoginDate=$6, Action=$7", "9,1,2,2,2", "0,1,0,0,0,0,0,0,0", 150, 1200, 30, DateTime.Now.ToString(),
			"{\"clicksendbtn\":0,\"buysend\":0,\"clicksendherobtn\":0,\"buysendhero\":0,\"pay\":0}");
		Sql("INSERT INTO Hero(ID,Lv,Step) VALUES(1,1,1)");
		return this;
	}

	/// <summary>Runs the program from a copy whose Resources/config.txt holds the given text.</summary>
	public Game WithConfig(string config)
	{
		File.WriteAllText(Path.Combine(Copy(), "Resources", "config.txt"), config);
		return this;
	}

	/// <summary>Runs the program from a copy whose game data (hylmdata.db) the SQL has changed.</summary>
	public Game WithData(string sql, params object[] values)
	{
		Run(Path.Combine(Copy(), "StreamingAssets", "hylmdata.db"), sql, values);
		return this;
	}

	/// <summary>The copy of the program the next plays run from, made on the first call.</summary>
	string Copy()
	{
		string copy = Path.Combine(dataDir, "app");
		if (app != copy)
			foreach (string file in Directory.GetFiles(app, "*", SearchOption.AllDirectories))
			{
				string to = Path.Combine(copy, Path.GetRelativePath(app, file));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(file, to);
			}
		return app = copy;
	}

	public void Sql(string sql, params object[] values)
	{
		Run(SavePath, sql, values);
	}

	static void Run(string db, string sql, object[] values)
	{
		using (SqliteConnection c = new SqliteConnection("Data Source=" + db + ";Pooling=False"))
		{
			c.Open();
			SqliteCommand cmd = c.CreateCommand();
			cmd.CommandText = sql;
			for (int i = 0; i < values.Length; i++)
				cmd.Parameters.AddWithValue("$" + (i + 1), values[i]);
			cmd.ExecuteNonQuery();
		}
	}

	public object Query(string sql, params object[] values)
	{
		using (SqliteConnection c = new SqliteConnection("Data Source=" + SavePath + ";Pooling=False"))
		{
			c.Open();
			SqliteCommand cmd = c.CreateCommand();
			cmd.CommandText = sql;
			for (int i = 0; i < values.Length; i++)
				cmd.Parameters.AddWithValue("$" + (i + 1), values[i]);
			return cmd.ExecuteScalar();
		}
	}

	/// <summary>Plays the lines and returns everything the program printed, screen by screen.</summary>
	public string Play(params string[] lines)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(app, "Host.dll") + "\"");
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.RedirectStandardError = true;
		start.StandardOutputEncoding = Encoding.UTF8;
		start.Environment["GAME_DATA_DIR"] = dataDir;
		using (Process p = Process.Start(start))
		{
			p.ErrorDataReceived += (s, e) => { };
			p.BeginErrorReadLine();
			foreach (string line in lines)
				p.StandardInput.WriteLine(line);
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	/// <summary>The last screen the program printed (after the last input line).</summary>
	public static string LastScreen(string output)
	{
		int end = output.LastIndexOf("=== end of input");
		if (end < 0) end = output.LastIndexOf("=== the game quit");
		int start = output.LastIndexOf("=== ", end - 1);
		return output.Substring(start, end - start);
	}

	/// <summary>The focused remote button's line on a screen.</summary>
	public static string Focus(string screen)
	{
		foreach (string line in screen.Split('\n'))
			if (line.TrimStart().StartsWith("> "))
				return line.Trim().Substring(2);
		return null;
	}

	public void Dispose()
	{
		if (Directory.Exists(dataDir))
			Directory.Delete(dataDir, true);
	}
}
