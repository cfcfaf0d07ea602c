using System;

/// <summary>
/// The summon guide (guide[0] == 3): leads through the first hero summon.
/// </summary>
public class Guide03 : GPanelBase
{
	private static Guide03 _instance;
	public bool guideOver;

	public static Guide03 GetInstance()
	{
		if (_instance == null)
		{
			_instance = new Guide03();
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
