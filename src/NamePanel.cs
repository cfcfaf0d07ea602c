using System;
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// Asks the player's nickname at the end of the first guide (view: guide's "NamePanel", above
/// guide01). The name field takes the typed text while it has the remote's focus; OK refuses an
/// empty name, else saves it, closes Guide01 (which moves the guide on) and checks the next stage.
/// </summary>
public class NamePanel : GPanelBase
{
	private static NamePanel _instance;
	ControlUITVG control;

	public static NamePanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new NamePanel();
		}
		return _instance;
	}

	public override void Init(GComponent c)
	{
		base.Init(c);
		control = c.displayObject.gameObject.AddComponent<ControlUITVG>();
		TVBtnG nameBtn = UIManager.GetInstance().AddTvBtnG(c.GetChild("NameBtn"));
		nameBtn.btntype = TVBtnG.btnType.INPUT;
		c.GetChild("SureBtn").onClick.Add(Sure);
		List<TVBtnG> list = new List<TVBtnG>();
		list.Add(nameBtn);
		list.Add(UIManager.GetInstance().AddTvBtnG(c.GetChild("SureBtn")));
		control.refreshButtonsTable(list, 2, 1, 2, 0, 0);
	}

	void Sure()
	{
		string name = gcom.GetChild("NameBtn").asCom.GetChild("title").text.Trim();
		if (name.Length == 0)
		{
			NoticePanel.GetInstance().Refresh("请输入会长的名字！");
			return;
		}
		GameManager.GetInstance().savedata.SetNickName(name);
		Show(false);
		Guide01.GetInstance().Show(false);
		GameManager.GetInstance().CheckGuide();
	}

	public override void Show(bool b)
	{
		if (b && (gcom == null || transform == null))
		{
			UIPackage.AddPackage("ui/guide");
			GComponent c = UIPackage.CreateObject("guide", "NamePanel").asCom;
			GRoot.inst.AddChild(c);
			c.sortingOrder = 460;
			Init(c);
			gcom.fairyBatching = true;
			gcom.MakeFullScreen();
			UIControlG.GetInstance().addUI(transform.gameObject);
		}
		if (gcom == null)
			return;
		base.Show(b);
		if (!b)
		{
			UIControlG.GetInstance().closeUI(transform.gameObject);
			Dispose();
		}
	}
}
