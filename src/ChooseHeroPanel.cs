using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// Picks one of the player's heroes, for a team slot or for a training slot. Its view is
/// choosehero's "ChooseHeroPanel": "head", the row "list" of "HeroBtn" items (ChooseHeroBtn) and
/// "info", what picking the focused hero gives.
/// </summary>
public class ChooseHeroPanel : GPanelBase
{
	private static ChooseHeroPanel _instance;
	public List<ChooseHeroBtn> btnlist = new List<ChooseHeroBtn>();
	ControlUITVG control;
	GList list;
	ChooseHeroType type;
	// The team slot or the training slot the hero is picked for.
	int posid;

	/// <summary>A training raises a hero this many levels, up to the top level.</summary>
	const int TrainLevels = 10;

	public static ChooseHeroPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new ChooseHeroPanel();
		}
		return _instance;
	}

	public override void Init(GComponent c)
	{
		base.Init(c);
		control = c.displayObject.gameObject.AddComponent<ControlUITVG>();
		GObject closeBtn = c.GetChild("CloseBtn");
		closeBtn.onClick.Add(Close);
		control.backBtn = UIManager.GetInstance().AddTvBtnG(closeBtn);
		list = c.GetChild("list").asList;
	}

	/// <summary>Team mode: the heroes for team slot posid, but the one there now (heroid).</summary>
	public void RefreshByTeam(int posid, int heroid)
	{
		List<HeroSave> heroes = GameManager.GetInstance().GetMyHeroList(ChooseHeroType.TEAM);
		heroes.RemoveAll(h => h.id == heroid);
		Open(ChooseHeroType.TEAM, posid, heroes, "选择上阵的英雄");
	}

	/// <summary>Train mode: the heroes for training slot posid, but those training or at the top level.</summary>
	public void RefreshByTrain(int posid)
	{
		GameManager gm = GameManager.GetInstance();
		List<HeroSave> heroes = gm.GetMyHeroList(ChooseHeroType.TRAIN);
		heroes.RemoveAll(h => gm.savedata.IsOnTrain(h.id) || h.lv >= gm.HeroMaxLevel);
		Open(ChooseHeroType.TRAIN, posid, heroes, "选择训练的英雄");
	}

	void Open(ChooseHeroType type, int posid, List<HeroSave> heroes, string head)
	{
		if (heroes.Count == 0)
		{
			NoticePanel.GetInstance().Refresh("没有可以选择的英雄");
			return;
		}
		this.type = type;
		this.posid = posid;
		Show(true);
		gcom.GetChild("head").text = head;
		list.RemoveChildren();
		foreach (ChooseHeroBtn old in btnlist)
			old.Dispose();
		btnlist.Clear();
		List<TVBtnG> buttons = new List<TVBtnG>();
		foreach (HeroSave save in heroes)
		{
			GComponent item = UIPackage.CreateObject("choosehero", "HeroBtn").asCom;
			list.AddChild(item);
			// The remote button goes on first: ChooseHeroBtn takes clicks only from one.
			buttons.Add(UIManager.GetInstance().AddTvBtnG(item));
			ChooseHeroBtn btn = new ChooseHeroBtn();
			btn.Init(item);
			btn.Refresh(save, type);
			btnlist.Add(btn);
		}
		control.refreshButtonsTable(buttons, buttons.Count, buttons.Count, 1, 0, 0);
	}

	/// <summary>The focused hero: brings it into view and tells what picking it gives.</summary>
	public void ChooseHero(int btnIndex, bool anim, int heroid)
	{
		if (gcom == null)
			return;
		list.ScrollToView(btnIndex - 1, anim);
		GameManager gm = GameManager.GetInstance();
		HeroSave save = gm.savedata.GetHeroSave(heroid);
		string name = gm.localdata.GetHeroInfo(heroid).name;
		if (type == ChooseHeroType.TRAIN)
		{
			int target = TrainTargetLv(save.lv);
			gcom.GetChild("info").text = name + "  等级" + save.lv + " → " + target + "  训练时间" + gm.localdata.GetHeroUpdateTime(save.lv, target) + "分钟";
		}
		else
		{
			gcom.GetChild("info").text = name + "  等级" + save.lv + "  战斗力:" + gm.GetHeroAttribute(save).fightpower;
		}
	}

	/// <summary>Team mode: the hero takes the slot. Train mode: she starts training, and the training shows.</summary>
	public void ClickHero(HeroSave herosave)
	{
		Show(false);
		if (type == ChooseHeroType.TEAM)
		{
			TeamPanel.GetInstance().ClickHero(herosave.id);
			return;
		}
		SaveData savedata = GameManager.GetInstance().savedata;
		// Read again: the training guide sets the level just before it picks.
		HeroSave save = savedata.GetHeroSave(herosave.id);
		savedata.SetTrainHero(posid, save.id, TrainTargetLv(save.lv), TrainMonster());
		TrainPanel.GetInstance().Refresh(posid);
		// A frame later: the training guide picks from inside its step action, and the detail panel
		// resumes the guide, which would run that action again.
		UIManager.GetInstance().StartCoroutine(NextFrame(() => TrainDetailPanel.GetInstance().Refresh(savedata.GetTrainSave(posid))));
	}

	/// <summary>The level a training from lv reaches.</summary>
	static int TrainTargetLv(int lv)
	{
		return Mathf.Min(lv + TrainLevels, GameManager.GetInstance().HeroMaxLevel);
	}

	/// <summary>A random ordinary (not boss) monster to train against.</summary>
	static int TrainMonster()
	{
		List<MonsterInfo> monsters = GameManager.GetInstance().localdata.monsterlist.FindAll(m => !m.boss);
		return monsters[UnityEngine.Random.Range(0, monsters.Count)].id;
	}

	public override void Show(bool b)
	{
		if (gcom == null || transform == null)
		{
			UIPackage.AddPackage("ui/choosehero");
			GComponent c = UIPackage.CreateObject("choosehero", "ChooseHeroPanel").asCom;
			GRoot.inst.AddChild(c);
			Init(c);
			gcom.fairyBatching = true;
			gcom.MakeFullScreen();
		}
		base.Show(b);
		if (b)
		{
			UIControlG.GetInstance().addUI(transform.gameObject);
		}
		else
		{
			UIControlG.GetInstance().closeUI(transform.gameObject);
			Dispose();
		}
	}
}
