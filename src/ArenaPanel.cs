using System;

/// <summary>
/// The arena: rank, stars and the battle against an AI team.
/// </summary>
public class ArenaPanel : GPanelBase
{
	private static ArenaPanel _instance;
	public ControlUITVG control;

	public static ArenaPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new ArenaPanel();
		}
		return _instance;
	}

	public override void Show(bool b)
	{
		throw new NotImplementedException("issue 9");
	}

	public void ShowDes()
	{
		throw new NotImplementedException("issue 9");
	}
}

/// <summary>
/// The arena's rules.
/// </summary>
public class RankNotePanel : GPanelBase
{
	private static RankNotePanel _instance;

	public static RankNotePanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new RankNotePanel();
		}
		return _instance;
	}

	public override void Show(bool b)
	{
		throw new NotImplementedException("issue 9");
	}
}
