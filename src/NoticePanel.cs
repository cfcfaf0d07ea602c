using System;
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// The message popup above everything: a notice with OK, or a yes/no question that runs onOk on
/// yes. Its view is Lib's "NoticePanel": the text "title", the buttons "SureBtn" and "CancelBtn",
/// and the controller "c1" (page 0 one button, page 1 two).
/// </summary>
public class NoticePanel : GPanelBase
{
	private static NoticePanel _instance;
	ControlUITVG control;
	TVBtnG sureBtn;
	TVBtnG cancelBtn;
	Action okAction;
	bool open;

	public static NoticePanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new NoticePanel();
		}
		return _instance;
	}

	public override void Init(GComponent c)
	{
		base.Init(c);
		control = c.displayObject.gameObject.AddComponent<ControlUITVG>();
		GObject sure = c.GetChild("SureBtn");
		sure.onClick.Add(SureClick);
		sureBtn = UIManager.GetInstance().AddTvBtnG(sure);
		GObject cancel = c.GetChild("CancelBtn");
		cancel.onClick.Add(CancelClick);
		cancelBtn = UIManager.GetInstance().AddTvBtnG(cancel);
	}

	/// <summary>
	/// Shows msg with OK (twoButtons: OK and Cancel, the focus on Cancel with chooseNo). OK closes
	/// and then runs onOk; Cancel, and the back key, close (with one button the back key is OK).
	/// </summary>
	public void Refresh(string msg, bool twoButtons = false, Action onOk = null, bool chooseNo = false, bool isPay = false)
	{
		Show(true);
		okAction = onOk;
		gcom.GetChild("title").text = msg;
		SetControllerState("c1", twoButtons ? 1 : 0);
		List<TVBtnG> list = new List<TVBtnG>();
		list.Add(sureBtn);
		if (twoButtons)
			list.Add(cancelBtn);
		control.backBtn = twoButtons ? cancelBtn : sureBtn;
		control.refreshButtonsTable(list, list.Count, list.Count, 1, twoButtons && chooseNo ? 1 : 0, 0);
	}

	void SureClick()
	{
		Action act = okAction;
		Show(false);
		if (act != null)
			act();
	}

	void CancelClick()
	{
		Show(false);
	}

	public override void Show(bool b)
	{
		if (b && (gcom == null || transform == null))
		{
			UIPackage.AddPackage("ui/Lib");
			GComponent c = UIPackage.CreateObject("Lib", "NoticePanel").asCom;
			GRoot.inst.AddChild(c);
			c.sortingOrder = 1000;
			Init(c);
			gcom.fairyBatching = true;
			gcom.MakeFullScreen();
		}
		if (gcom == null)
			return;
		base.Show(b);
		if (b)
		{
			if (!open)
			{
				open = true;
				UIControlG.GetInstance().addUI(transform.gameObject);
			}
		}
		else
		{
			open = false;
			okAction = null;
			UIControlG.GetInstance().closeUI(transform.gameObject);
			Dispose();
		}
	}
}

/// <summary>
/// Shows that a feature (dictionary, shop, gift, arena, equipment) is now open (view: guide's
/// "UnlockPanel", its controller "c1" one page per UnlockType), then runs onDone when the player
/// presses OK. Asked again while open, it keeps one pop-up and the latest onDone.
/// </summary>
public class UnlockPanel : GPanelBase
{
	private static UnlockPanel _instance;
	ControlUITVG control;
	Action doneAction;

	public static UnlockPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new UnlockPanel();
		}
		return _instance;
	}

	public override void Init(GComponent c)
	{
		base.Init(c);
		control = c.displayObject.gameObject.AddComponent<ControlUITVG>();
		GObject sure = c.GetChild("SureBtn");
		sure.onClick.Add(SureClick);
		List<TVBtnG> list = new List<TVBtnG>();
		list.Add(UIManager.GetInstance().AddTvBtnG(sure));
		control.refreshButtonsTable(list, 1);
		control.backBtn = list[0];
	}

	public void Unlock(UnlockType type, Action onDone)
	{
		if (gcom == null || transform == null)
		{
			UIPackage.AddPackage("ui/guide");
			GComponent c = UIPackage.CreateObject("guide", "UnlockPanel").asCom;
			GRoot.inst.AddChild(c);
			c.sortingOrder = 500;
			Init(c);
			gcom.fairyBatching = true;
			gcom.MakeFullScreen();
			base.Show(true);
			UIControlG.GetInstance().addUI(transform.gameObject);
		}
		doneAction = onDone;
		SetControllerState("c1", (int)type);
	}

	void SureClick()
	{
		Action act = doneAction;
		doneAction = null;
		UIControlG.GetInstance().closeUI(transform.gameObject);
		Dispose();
		if (act != null)
			act();
	}
}

/// <summary>
/// Pops up the change of the team's fight power over the screen for the length of its "open"
/// transition (Lib's "PowerChangePanel": the text "title", the controller "c1" up/down). It takes
/// no remote focus; a change of 0 shows nothing.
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
		if (delta == 0)
			return;
		if (gcom == null || transform == null)
		{
			UIPackage.AddPackage("ui/Lib");
			GComponent c = UIPackage.CreateObject("Lib", "PowerChangePanel").asCom;
			GRoot.inst.AddChild(c);
			c.sortingOrder = 900;
			Init(c);
			openAct = Dispose;
		}
		gcom.GetChild("title").text = "战斗力 " + (delta > 0 ? "+" : "") + delta;
		SetControllerState("c1", delta > 0 ? 0 : 1);
		Show(true);
	}
}
