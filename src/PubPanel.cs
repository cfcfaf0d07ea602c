using System;

/// <summary>
/// The summon screen: heroes and equipment drawn for coins or diamonds.
/// </summary>
public class PubPanel : GPanelBase
{
	private static PubPanel _instance;
	public ControlUITVG control;
	//金币召唤价格
	public int coinPrice = 1000;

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

	/// <summary>
	/// The main menu's summon button shows its red point while the coin covers a coin summon.
	/// </summary>
	public void RefreshRedPoint()
	{
		bool can = GameManager.GetInstance().savedata.account.coin >= coinPrice;
		MainMenu.GetInstance().pubbtn.asCom.GetController("redpoint").selectedIndex = can ? 1 : 0;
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
