using System;

/// <summary>
/// The message popup: a notice with OK, or a yes/no question that runs onOk on yes.
/// </summary>
public class NoticePanel : GPanelBase
{
	private static NoticePanel _instance;

	public static NoticePanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new NoticePanel();
		}
		return _instance;
	}

	public void Refresh(string msg, bool twoButtons = false, Action onOk = null, bool chooseNo = false, bool isPay = false)
	{
		throw new NotImplementedException("issue 3");
	}
}

/// <summary>
/// Shows that a feature (dictionary, shop, gift, arena, equipment) is now open, then runs onDone.
/// </summary>
public class UnlockPanel : GPanelBase
{
	private static UnlockPanel _instance;

	public static UnlockPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new UnlockPanel();
		}
		return _instance;
	}

	public void Unlock(UnlockType type, Action onDone)
	{
		throw new NotImplementedException("issue 10");
	}
}

/// <summary>
/// Pops up the change of the team's fight power.
/// </summary>
public class PowerChangePanel : GPanelBase
{
	private static PowerChangePanel _instance;

	public static PowerChangePanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new PowerChangePanel();
		}
		return _instance;
	}

	public void Refresh(int delta)
	{
		throw new NotImplementedException("issue 6");
	}
}
