using System;

/// <summary>
/// Asks the player's nickname at the end of the first guide.
/// </summary>
public class NamePanel : GPanelBase
{
	private static NamePanel _instance;

	public static NamePanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new NamePanel();
		}
		return _instance;
	}

	public override void Show(bool b)
	{
		throw new NotImplementedException("issue 10");
	}
}
