using System;

/// <summary>
/// The battle guide (guide[0] == 2): leads through the first level, its chest and the first
/// special attack.
/// </summary>
public class Guide02 : GPanelBase
{
	private static Guide02 _instance;
	public bool guideOver;
	public bool showPower;

	public static Guide02 GetInstance()
	{
		if (_instance == null)
		{
			_instance = new Guide02();
		}
		return _instance;
	}

	public override void Show(bool b)
	{
		throw new NotImplementedException("issue 10");
	}

	public void GoOnGuide()
	{
		throw new NotImplementedException("issue 10");
	}
}
