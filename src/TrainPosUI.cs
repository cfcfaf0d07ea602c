using System;
using FairyGUI;

/// <summary>
/// One training slot of TrainPanel: locked, idle, or training a hero.
/// </summary>
public class TrainPosUI : GPanelBase
{
	public int posid;
	public TrainSave trainsave;
	public GObject islock;
	public GObject isunlock;

	public override void Init(GComponent c)
	{
		throw new NotImplementedException("issue 6");
	}

	public TVBtnG Refresh()
	{
		throw new NotImplementedException("issue 6");
	}

	public void OnClick()
	{
		throw new NotImplementedException("issue 6");
	}

	public void Lock()
	{
		throw new NotImplementedException("issue 6");
	}

	public void Unlock()
	{
		throw new NotImplementedException("issue 6");
	}
}
