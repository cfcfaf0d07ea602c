using System;

/// <summary>
/// Plays the box opening before a bought hero is shown.
/// </summary>
public class SendBoxPanel : GPanelBase
{
	private static SendBoxPanel _instance;

	public static SendBoxPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new SendBoxPanel();
		}
		return _instance;
	}

	public void ShowHeroSendBox(Action onDone)
	{
		throw new NotImplementedException("issue 8");
	}
}
