using System;

/// <summary>
/// The gift screen of the main menu.
/// </summary>
public class GiftPanel : GPanelBase
{
	private static GiftPanel _instance;

	public static GiftPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new GiftPanel();
		}
		return _instance;
	}

	public override void Show(bool b)
	{
		throw new NotImplementedException("issue 8");
	}
}
