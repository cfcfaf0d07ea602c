using System;

/// <summary>
/// The summon screen: heroes and equipment drawn for coins or diamonds.
/// </summary>
public class PubPanel : GPanelBase
{
	private static PubPanel _instance;
	public ControlUITVG control;

	public static PubPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new PubPanel();
		}
		return _instance;
	}

	public override void Show(bool b)
	{
		throw new NotImplementedException("issue 7");
	}

	public void RefreshRedPoint()
	{
		throw new NotImplementedException("issue 7");
	}

	public void coinBuyAction(bool isGuide)
	{
		throw new NotImplementedException("issue 7");
	}

	public void equipCoinBuyAction(bool isGuide)
	{
		throw new NotImplementedException("issue 7");
	}
}
