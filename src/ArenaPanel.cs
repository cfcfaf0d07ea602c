using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// The arena (package top, over the main menu): the player's rank with its stars, the highest rank
/// reached and the team's power; the rules, the leaderboard, the team, and the battle against an AI
/// player of the player's rank. A win adds a star, a loss takes one (SaveData.AddRankStar and
/// MinusRankStar: three stars make the next rank, losing at no stars drops one); the battle comes
/// back here through MainMenu (AIWIN, AILOSE). On the first visit the arena guide runs.
/// </summary>
public class ArenaPanel : GPanelBase
{
	private static ArenaPanel _instance;
	public ControlUITVG control;

	public static ArenaPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new ArenaPanel();
		}
		return _instance;
	}

	public override void Init(GComponent c)
	{
		base.Init(c);
		control = c.displayObject.gameObject.AddComponent<ControlUITVG>();
		GObject closebtn = c.GetChild("CloseBtn");
		closebtn.onClick.Add(Close);
		control.backBtn = UIManager.GetInstance().AddTvBtnG(closebtn);
		List<TVBtnG> btnlist = new List<TVBtnG>();
		foreach (string name in new string[] { "DesBtn", "TopBtn", "TeamBtn", "BattleBtn" })
		{
			btnlist.Add(UIManager.GetInstance().AddTvBtnG(c.GetChild(name)));
		}
		c.GetChild("DesBtn").onClick.Add(ShowDes);
		c.GetChild("TopBtn").onClick.Add(() => TopPanel.GetInstance().Show(true));
		c.GetChild("TeamBtn").onClick.Add(() => TeamPanel.GetInstance().Show(true));
		c.GetChild("BattleBtn").onClick.Add(BattleBtn);
		control.refreshButtonsTable(btnlist, btnlist.Count, btnlist.Count, 1, btnlist.Count - 1, 0);
		// The team screen hides the arena while it is open.
		control.onPanelBack = delegate ()
		{
			gcom.visible = true;
			Refresh();
		};
		GameObject back = Instantiate(Resources.Load("hylm/scene/pvp")) as GameObject;
		gcom.GetChild("back").asGraph.SetNativeObject(new GoWrapper(back));
	}

	void Refresh()
	{
		Account account = GameManager.GetInstance().savedata.account;
		LocalData data = GameManager.GetInstance().localdata;
		gcom.GetChild("rank").text = data.GetRankInfo(account.rank).name;
		gcom.GetChild("star").text = new string('★', account.rankstar) + new string('☆', 3 - account.rankstar);
		gcom.GetChild("highest").text = "最高段位：" + data.GetRankInfo(Mathf.Max(account.highestRank, account.rank)).name;
		gcom.GetChild("fightpower").text = "战力：" + GameManager.GetInstance().GetFightPower();
	}

	/// <summary>Fights an AI player of the player's rank (any one when no AI holds that rank).</summary>
	void BattleBtn()
	{
		if (GameManager.GetInstance().TeamIsEmpty())
		{
			NoticePanel.GetInstance().Refresh("至少上阵1个战娘才能\n参加战斗！");
			return;
		}
		int rank = GameManager.GetInstance().savedata.account.rank;
		List<AiInfo> ais = GameManager.GetInstance().localdata.ais;
		List<AiInfo> same = ais.FindAll(a => a.rank == rank);
		if (same.Count == 0)
		{
			same = ais;
		}
		AiInfo opponent = same[Random.Range(0, same.Count)];
		Show(false);
		BattleManager.GetInstance().StartAIBattle(opponent);
	}

	/// <summary>Opens the rules.</summary>
	public void ShowDes()
	{
		RankNotePanel.GetInstance().Show(true);
	}

	public override void Show(bool b)
	{
		if (b && (gcom == null || transform == null))
		{
			UIPackage.AddPackage("ui/top");
			GComponent ui = UIPackage.CreateObject("top", "ArenaPanel").asCom;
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
			Refresh();
			UIControlG.GetInstance().addUI(transform.gameObject);
			// Slot 1 of the guide flags is the arena guide; it opens the rules on its way.
			if (GameManager.GetInstance().savedata.account.guide[1] == 0)
			{
				GuideArena.GetInstance().Show(true);
			}
		}
		else
		{
			UIControlG.GetInstance().closeUI(transform.gameObject);
			UIPackage.RemovePackage("ui/top");
			Dispose();
		}
	}
}

/// <summary>
/// The arena's rules, over the arena. Opened by the arena guide, it lets the guide go on over it
/// (the guide closes it when it ends).
/// </summary>
public class RankNotePanel : GPanelBase
{
	private static RankNotePanel _instance;

	public static RankNotePanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new RankNotePanel();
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
		ctvg.refreshButtonsTable(new List<TVBtnG> { ctvg.backBtn }, 1);
	}

	public override void Show(bool b)
	{
		if (b && (gcom == null || transform == null))
		{
			UIPackage.AddPackage("ui/top");
			GComponent ui = UIPackage.CreateObject("top", "RankNotePanel").asCom;
			GRoot.inst.AddChild(ui);
			Init(ui);
			gcom.fairyBatching = true;
			gcom.MakeFullScreen();
		}
		if (gcom == null)
		{
			return;
		}
		if (b)
		{
			openAct = GuideArena.GetInstance().guideOver ? null : (System.Action)GuideArena.GetInstance().GoOnGuide;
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
