using System;
using FairyGUI;

/// <summary>
/// One training slot of TrainPanel: locked (no row in the save's Train table), idle, or training a
/// hero. Its view is train's "TrainPos": the buttons "islock" (with "price") and "isunlock" (with
/// "info"), and the controller "c1" (locked, idle, training).
/// </summary>
public class TrainPosUI : GPanelBase
{
	public int posid;
	/// <summary>The slot's training; null while the slot is locked or idle.</summary>
	public TrainSave trainsave;
	public GObject islock;
	public GObject isunlock;
	TVBtnG lockBtn;
	TVBtnG unlockBtn;

	public override void Init(GComponent c)
	{
		base.Init(c);
		islock = c.GetChild("islock");
		islock.onClick.Add(OnClick);
		lockBtn = UIManager.GetInstance().AddTvBtnG(islock);
		isunlock = c.GetChild("isunlock");
		isunlock.onClick.Add(OnClick);
		unlockBtn = UIManager.GetInstance().AddTvBtnG(isunlock);
	}

	/// <summary>Shows the slot as the save has it and returns its remote button.</summary>
	public TVBtnG Refresh()
	{
		SaveData savedata = GameManager.GetInstance().savedata;
		TrainSave save = savedata.GetTrainSave(posid);
		trainsave = save != null && save.heroid > 0 ? save : null;
		if (save == null)
		{
			SetControllerState("c1", 0);
			gcom.GetChild("price").text = savedata.trainsaves.Count == 0 ? "免费" : TrainPanel.GetInstance().UnlockPrice() + "钻石";
			return lockBtn;
		}
		if (trainsave == null)
		{
			SetControllerState("c1", 1);
			isunlock.text = "选择英雄";
			return unlockBtn;
		}
		SetControllerState("c1", 2);
		HeroSave hero = savedata.GetHeroSave(trainsave.heroid);
		isunlock.text = hero.GetInfo().name;
		gcom.GetChild("info").text = savedata.IsTrainOver(hero.id) ? "训练完成" : "训练中 等级" + hero.lv + " → " + trainsave.targetlv;
		return unlockBtn;
	}

	/// <summary>A locked slot unlocks, an idle one picks a hero to train, a busy one shows its training.</summary>
	public void OnClick()
	{
		if (GameManager.GetInstance().savedata.GetTrainSave(posid) == null)
			Unlock();
		else if (trainsave == null)
			ChooseHeroPanel.GetInstance().RefreshByTrain(posid);
		else
			TrainDetailPanel.GetInstance().Refresh(trainsave);
	}

	/// <summary>Locks the slot again (the training guide starts from a locked first slot).</summary>
	public void Lock()
	{
		if (GameManager.GetInstance().savedata.GetTrainSave(posid) != null)
			GameManager.GetInstance().savedata.DeleteTrainSave(posid);
		TrainPanel.GetInstance().RefreshAll();
	}

	/// <summary>
	/// The first slot unlocks free; the others for TrainPanel.UnlockPrice diamonds, asked first
	/// (UnlockDouble: the price of the slot after this one doubles). A shortfall offers diamonds.
	/// </summary>
	public void Unlock()
	{
		if (GameManager.GetInstance().savedata.trainsaves.Count == 0)
		{
			DoUnlock();
			return;
		}
		int price = TrainPanel.GetInstance().UnlockPrice();
		string msg = "是否花费" + price + "钻石解锁训练位？";
		if (TrainPanel.GetInstance().UnlockDouble())
			msg += "\n（下一个训练位的价格将翻倍）";
		NoticePanel.GetInstance().Refresh(msg, true, delegate ()
		{
			if (GameManager.GetInstance().IsMoneyEnough(2, price, true))
				DoUnlock();
		});
	}

	void DoUnlock()
	{
		GameManager.GetInstance().savedata.AddTrainSave(posid);
		UIManager.GetInstance().RefershAccount();
		TrainPanel.GetInstance().RefreshAll();
	}
}
