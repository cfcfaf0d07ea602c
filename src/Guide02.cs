using UnityEngine;
using FairyGUI;

/// <summary>
/// The battle guide (guide[0] == 2, view guide's "guide02"): from the main menu's Battle button to
/// the first chapter and its first level, the fight (held still at the first special attack to tell
/// of it), and words after it; then home, where the summon guide follows. A lost fight leads back to
/// the Battle button. The screens it opens call GoOnGuide: the map when its opening ends, the level
/// list when it opens, a hero's first special attack while showPower is set; after the fight the
/// main menu's CheckGuide brings it back.
/// </summary>
public class Guide02 : GuidePages
{
	private static Guide02 _instance;
	/// <summary>Set while the guided fight waits for its first special attack.</summary>
	public bool showPower;

	public static Guide02 GetInstance()
	{
		if (_instance == null)
		{
			_instance = new Guide02();
		}
		return _instance;
	}

	protected override string ViewName { get { return "guide02"; } }

	protected override void OnPage(string name, GComponent page)
	{
		if (name.StartsWith("引导进入战斗"))
		{
			Point(page, MainMenu.GetInstance().battlebtn);
			action = EnterMap;
		}
		else if (name.StartsWith("引导选择章节"))
		{
			Point(page, Chapter().gcom);
			action = OpenChapter;
		}
		else if (name.StartsWith("引导开始战斗"))
		{
			Point(page, LevelDetailPanel.GetInstance().details.GetChild("BattleBtn"));
			action = Fight;
		}
		else if (name.StartsWith("说话必杀"))
		{
			showPower = false;
			Time.timeScale = 0;
			action = GoOnFighting;
		}
		else if (name.StartsWith("引导返回") && LevelDetailPanel.GetInstance().transform != null)
		{
			Point(page, LevelDetailPanel.GetInstance().gcom.GetChild("CloseBtn"));
		}
	}

	/// <summary>
	/// After the fight: past the special-attack page if none came, and, if the level was lost, to its
	/// Battle button again (or to the main menu's, when the level list is not open).
	/// </summary>
	protected override int ResumePage(int page)
	{
		if (PageName(page).StartsWith("说话必杀"))
		{
			if (BattlePanel.GetInstance().transform != null)
				return page;
			page++;
		}
		if (PageName(page).StartsWith("说话胜利"))
		{
			showPower = false;
			LevelSave level = GameManager.GetInstance().savedata.GetLevelSave(BattleManager.GetInstance().currentlevel.id);
			if (level == null || level.star == 0)
				return PageOf(LevelDetailPanel.GetInstance().transform != null ? "引导开始战斗" : "引导进入战斗");
		}
		return page;
	}

	/// <summary>The chapter of the newest level on the map.</summary>
	static ChapterItem Chapter()
	{
		int id = GameManager.GetInstance().savedata.NewChapterID;
		foreach (ChooseLevelPage p in ChooseLevelPanel.GetInstance().mapPageList)
			foreach (ChapterItem item in p.chapteritemlist)
				if (item.chapterinfo != null && item.chapterinfo.id == id)
					return item;
		return ChooseLevelPanel.GetInstance().mapPageList[0].chapteritemlist[0];
	}

	void EnterMap()
	{
		Wait();
		ChooseLevelPanel.GetInstance().RefreshWithLevelID(GameManager.GetInstance().savedata.NewLevelID, false);
	}

	void OpenChapter()
	{
		Wait();
		Chapter().OnClick();
	}

	/// <summary>Into the battle scene: the guide closes, to come back at a hero's first special attack
	/// (showPower) or after the fight (CheckGuide on the main menu).</summary>
	void Fight()
	{
		Leave();
		showPower = true;
		LevelDetailPanel.GetInstance().toBattleBtn();
	}

	void GoOnFighting()
	{
		Time.timeScale = 1;
		Leave();
	}

	/// <summary>
	/// Home: closes the offer that follows a won fight, the level list and the map; opens the summon
	/// button and checks the next stage.
	/// </summary>
	protected override void GuideOver()
	{
		if (SendPanel.GetInstance().transform != null)
			SendPanel.GetInstance().Show(false);
		if (LevelDetailPanel.GetInstance().transform != null)
			LevelDetailPanel.GetInstance().Show(false);
		if (ChooseLevelPanel.GetInstance().transform != null)
			ChooseLevelPanel.GetInstance().CloseImmediately();
		MainMenu.GetInstance().gcom.visible = true;
		MainMenu.GetInstance().SetUnlockProcess();
		GameManager.GetInstance().CheckGuide();
	}
}
