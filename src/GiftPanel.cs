using System;
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// The gift screen of the main menu: a gift code is redeemed here. The codes already used are
/// kept in Account.cdk_uid (comma-separated, SaveData.SetCdkUid); a new code would be checked
/// by the platform's code service, which this build does not have, so it is refused.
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

	public override void Init(GComponent c)
	{
		base.Init(c);
		ControlUITVG ctvg = c.displayObject.gameObject.AddComponent<ControlUITVG>();
		GObject closebtn = c.GetChild("CloseBtn");
		closebtn.onClick.Add(Close);
		ctvg.backBtn = UIManager.GetInstance().AddTvBtnG(closebtn);
		GObject surebtn = c.GetChild("SureBtn");
		surebtn.onClick.Add(Redeem);
		TVBtnG codebtn = UIManager.GetInstance().AddTvBtnG(c.GetChild("code"));
		codebtn.btntype = TVBtnG.btnType.INPUT;
		List<TVBtnG> btnlist = new List<TVBtnG>();
		btnlist.Add(codebtn);
		btnlist.Add(UIManager.GetInstance().AddTvBtnG(surebtn));
		ctvg.refreshButtonsTable(btnlist, 2, 1, 2, 0, 0);
	}

	void Redeem()
	{
		string code = gcom.GetChild("code").text.Trim();
		if (code.Length == 0)
		{
			NoticePanel.GetInstance().Refresh("请输入礼包码");
		}
		else if (Array.IndexOf((GameManager.GetInstance().savedata.account.cdk_uid ?? "").Split(','), code) >= 0)
		{
			NoticePanel.GetInstance().Refresh("该礼包码已领取");
		}
		else
		{
			NoticePanel.GetInstance().Refresh("礼包码无效");
		}
	}

	public override void Show(bool b)
	{
		if (b && (gcom == null || transform == null))
		{
			UIPackage.AddPackage("ui/gift");
			GComponent ui = UIPackage.CreateObject("gift", "GiftPanel").asCom;
			GRoot.inst.AddChild(ui);
			Init(ui);
			gcom.fairyBatching = true;
			gcom.MakeFullScreen();
		}
		if (gcom == null)
		{
			return;
		}
		base.Show(b);
		if (b)
		{
			UIControlG.GetInstance().addUI(transform.gameObject);
		}
		else
		{
			UIControlG.GetInstance().closeUI(transform.gameObject);
			UIPackage.RemovePackage("ui/gift");
			Dispose();
		}
	}
}
