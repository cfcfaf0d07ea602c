// The start: plays the Unity player's part. It creates the main scene's objects as the scene holds
// them, then runs the frame loop. Standard input drives the remote, one line at a time: a KeyCode name
// (UpArrow, DownArrow, LeftArrow, RightArrow, Return, Escape, Backspace, Menu) or number (10 is the
// remote's centre key) presses that key for one frame; "wait S" lets S seconds of game time pass;
// "type T" types the text T into the focused text field.
// After each line the game settles for a fixed game time and the screen is printed.
using System;
using System.Text;
using FairyGUI;
using UnityEngine;

public static class Program
{
	const float settle = 1f;

	public static void Main()
	{
		Console.OutputEncoding = Encoding.UTF8;
		CreateMainScene();
		Show("start");
		string line;
		while (!Player.quit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			KeyCode key;
			float seconds;
			if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
				Player.Run(seconds);
			else if (words.Length >= 2 && words[0] == "type")
				Player.Type(line.Substring(5));
			else if (words.Length == 1 && Enum.TryParse(words[0], true, out key))
				Player.Press(key);
			else if (line.Length > 0)
				Console.Error.WriteLine("not a key or wait: " + line);
			Show(line);
		}
		Console.WriteLine(Player.quit ? "=== the game quit" : "=== end of input");
	}

	/// <summary>The main scene's objects, with the inspector values of the released scene.</summary>
	static void CreateMainScene()
	{
		new GameObject("Main Camera").AddComponent<Camera>();
		GameObject audio = new GameObject("AudioManager");
		audio.AddComponent<AudioSource>();
		audio.AddComponent<AudioManager>();
		new GameObject("UIManager").AddComponent<UIManager>();
		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		game.guideIndex = GuideType.NormalGuide;
	}

	static void Show(string line)
	{
		if (!Player.quit)
			Player.Run(settle);
		Console.WriteLine("=== " + line + " (t=" + Time.time.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + "s)");
		Console.WriteLine(GRoot.inst.Render());
	}
}
