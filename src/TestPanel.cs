/*
 * Test panel whose buttons change the save data directly: they add coins and diamonds, move rank
 * and rank stars, skip or restore the guide, grant heroes and equipment, clear the map by map,
 * raise or lower every team hero's level, finish training and reset challenge counts. Init wires
 * each button's click handler and also lists the buttons as TV buttons for a six-by-six controller
 * grid. The guide skip and restore share four PlayerPrefs keys that hold the guide values from
 * before the skip, and map completion keeps the next map to finish in its own PlayerPrefs key.
 * Show builds the UI on demand and removes its package again on close.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestPanel : GPanelBase
{
    private static TestPanel _instance;

    /// <summary>
    /// Created on the first call and the same instance is returned after that.
    /// </summary>
    public static TestPanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new TestPanel();
        }

        return _instance;
    }

    /// <summary>
    /// Input fields that AddMoney reads and clears.
    /// </summary>
    GTextField diamond, gold;

    public override void Init(GComponent c)
    {
        base.Init(c);

        // The list is filled in grid order, so the order of the Add calls sets where each button
        // sits for controller navigation.
        List<TVBtnG> buttonlist = new List<TVBtnG>();
        ControlUITVG control = c.displayObject.gameObject.AddComponent<ControlUITVG>();
        GObject closebtn = c.GetChild("CloseBtn");
        closebtn.onClick.Add(CloseOnClick);
        control.backBtn = UIManager.GetInstance().AddTvBtnG(closebtn);
        buttonlist.Clear();

        diamond = c.GetChild("diamond").asTextField;
		TVBtnG diamondbtn = UIManager.GetInstance().AddTvBtnG(c.GetChild("diamond"));
        buttonlist.Add(diamondbtn);
        // The diamond and gold text fields are also listed as TV buttons, marked as input entries.
        diamondbtn.btntype = TVBtnG.btnType.INPUT;

        TVBtnG addMoneyBtn = UIManager.GetInstance().AddTvBtnG(c.GetChild("moneyBtn"));
        buttonlist.Add(addMoneyBtn);
        c.GetChild("moneyBtn").onClick.Add(AddMoney);

        TVBtnG starUpBtn = UIManager.GetInstance().AddTvBtnG(c.GetChild("starUp"));
        buttonlist.Add(starUpBtn);
        c.GetChild("starUp").onClick.Add(StarUp);

        TVBtnG starDownBtn = UIManager.GetInstance().AddTvBtnG(c.GetChild("starDown"));
        buttonlist.Add(starDownBtn);
        c.GetChild("starDown").onClick.Add(StarDown);

        TVBtnG levelUpBtn = UIManager.GetInstance().AddTvBtnG(c.GetChild("levelUp"));
        buttonlist.Add(levelUpBtn);
        c.GetChild("levelUp").onClick.Add(LevelUp);

        TVBtnG levelDownBtn = UIManager.GetInstance().AddTvBtnG(c.GetChild("levelDown"));
        buttonlist.Add(levelDownBtn);
        c.GetChild("levelDown").onClick.Add(LevelDown);

        gold = c.GetChild("gold").asTextField;
		TVBtnG goldbtn = UIManager.GetInstance().AddTvBtnG(c.GetChild("gold"));
        buttonlist.Add(goldbtn);
        goldbtn.btntype = TVBtnG.btnType.INPUT;

        // The list ends with 36 entries, six groups of six in order, and buttons are repeated
        // where needed so each group has six; this count matches the 6 and 6 passed to
        // refreshButtonsTable.
        buttonlist.Add(addMoneyBtn);
        buttonlist.Add(starUpBtn);
        buttonlist.Add(starDownBtn);
        buttonlist.Add(levelUpBtn);
        buttonlist.Add(levelDownBtn);

        c.GetChild("NoGuide").onClick.Add(NoGuide);
        buttonlist.Add(UIManager.GetInstance().AddTvBtnG(c.GetChild("NoGuide")));

        c.GetChild("Guide").onClick.Add(Guide);
        buttonlist.Add(UIManager.GetInstance().AddTvBtnG(c.GetChild("Guide")));

        c.GetChild("Train").onClick.Add(Train);
        buttonlist.Add(UIManager.GetInstance().AddTvBtnG(c.GetChild("Train")));

        c.GetChild("AllS").onClick.Add(AllS);
        buttonlist.Add(UIManager.GetInstance().AddTvBtnG(c.GetChild("AllS")));

        c.GetChild("AllA").onClick.Add(AllA);
        buttonlist.Add(UIManager.GetInstance().AddTvBtnG(c.GetChild("AllA")));

        c.GetChild("AllB").onClick.Add(AllB);
        buttonlist.Add(UIManager.GetInstance().AddTvBtnG(c.GetChild("AllB")));

        c.GetChild("OneComplete").onClick.Add(OneComplete);
        buttonlist.Add(UIManager.GetInstance().AddTvBtnG(c.GetChild("OneComplete")));
        buttonlist.Add(UIManager.GetInstance().AddTvBtnG(c.GetChild("OneComplete")));

        TVBtnG pushHeroRandomBtn = UIManager.GetInstance().AddTvBtnG(c.GetChild("PushHeroRandom"));
        c.GetChild("PushHeroRandom").onClick.Add(PushHeroRandom);
        buttonlist.Add(pushHeroRandomBtn);

        TVBtnG clearLevelTimesBtn = UIManager.GetInstance().AddTvBtnG(c.GetChild("ClearLevelTimes"));
        c.GetChild("ClearLevelTimes").onClick.Add(ClearLevelTimes);
        buttonlist.Add(clearLevelTimesBtn);
        buttonlist.Add(clearLevelTimesBtn);
        buttonlist.Add(clearLevelTimesBtn);

        TVBtnG pushHeroBestBtn = UIManager.GetInstance().AddTvBtnG(c.GetChild("PushHeroBest"));
        c.GetChild("PushHeroBest").onClick.Add(PushHeroBest);

        TVBtnG getAllEquipBtn = UIManager.GetInstance().AddTvBtnG(c.GetChild("GetAllEquip"));
        c.GetChild("GetAllEquip").onClick.Add(GetAllEquip);

        TVBtnG allLevelUpBtn = UIManager.GetInstance().AddTvBtnG(c.GetChild("AllLevelUp"));
        c.GetChild("AllLevelUp").onClick.Add(AllLevelUp);

        buttonlist.Add(pushHeroBestBtn);
        buttonlist.Add(pushHeroBestBtn);
        buttonlist.Add(getAllEquipBtn);

        buttonlist.Add(allLevelUpBtn);
        buttonlist.Add(allLevelUpBtn);
        buttonlist.Add(allLevelUpBtn);

        TVBtnG allLevelDownBtn = UIManager.GetInstance().AddTvBtnG(c.GetChild("AllLevelDown"));
        c.GetChild("AllLevelDown").onClick.Add(AllLevelDown);
        buttonlist.Add(allLevelDownBtn);
        buttonlist.Add(allLevelDownBtn);
        buttonlist.Add(allLevelDownBtn);
        buttonlist.Add(allLevelDownBtn);
        buttonlist.Add(allLevelDownBtn);
        buttonlist.Add(allLevelDownBtn);
        control.refreshButtonsTable(buttonlist, buttonlist.Count, 6, 6, 1, 0);
    }

    /// <summary>
    /// Two passes: the first checks every occupied slot and stops with a notice, changing nothing,
    /// if any hero would drop below level 1; only then does the second lower each one by a level,
    /// so team levels 5 and 1 leave both unchanged.
    /// </summary>
    void AllLevelDown()
    {
        for (int i = 0; i < GameManager.GetInstance().savedata.account.teamlist.Count; ++i)
        {
            if (GameManager.GetInstance().savedata.account.teamlist[i]!= 0)
            {
                if (GameManager.GetInstance().savedata.GetHeroSave(GameManager.GetInstance().savedata.account.teamlist[i]).lv - 1 < 1)
                {
                    NoticePanel.GetInstance().Refresh("快减成负的了，我要报警了！", false);
                    return;
                }
            }
        }
        for (int i = 0; i < GameManager.GetInstance().savedata.account.teamlist.Count; ++i)
        {
            if (GameManager.GetInstance().savedata.account.teamlist[i] != 0)
            {
                GameManager.GetInstance().savedata.UpToLvHeroSave(GameManager.GetInstance().savedata.account.teamlist[i], GameManager.GetInstance().savedata.GetHeroSave(GameManager.GetInstance().savedata.account.teamlist[i]).lv - 1);
            }
        }
    }

    /// <summary>
    /// Raises every occupied team slot's hero by one level; empty slots, stored as 0, are skipped.
    /// </summary>
    void AllLevelUp()
    {
        for (int i = 0; i < GameManager.GetInstance().savedata.account.teamlist.Count; ++i)
        {
            if (GameManager.GetInstance().savedata.account.teamlist[i] != 0)
            {

                GameManager.GetInstance().savedata.UpAddLvHeroSave(GameManager.GetInstance().savedata.account.teamlist[i], 1);
            }
        }
    }

    void ClearLevelTimes()
    {
        GameManager.GetInstance().savedata.ResetAllLevelChallengeTimes();
        NoticePanel.GetInstance().Refresh("闯关限制次数已清空！", false);
    }

    void PushHeroRandom()
    {
        SendPanel.GetInstance().Show(true);
    }

    void GetAllEquip()
    {
        GameManager.GetInstance().savedata.GetAllEquip();
        NoticePanel.GetInstance().Refresh("你已获得所有装备", false);
    }

    void PushHeroBest()
    {
        SendHeroPanel.GetInstance().Show(true);
    }

    /// <summary>
    /// The map to finish is kept in PlayerPrefs under test_mapID, starting at 1 when the key is
    /// missing; each press saves 3 stars on every level of every chapter of that map and then
    /// advances the key, so a key of 3 finishes map 3 and becomes 4.
    /// </summary>
    void OneComplete()
    {
        // Once the key reaches 11 the press only shows a notice and changes nothing.
        if (PlayerPrefs.GetInt("test_mapID", 1) == 11)
        {
            NoticePanel.GetInstance().Refresh("你已全通关！再按我要报警了！", false);
            return;
        }

        foreach (ChapterInfo chapter in GameManager.GetInstance().localdata.GetMapSceneInfo(PlayerPrefs.GetInt("test_mapID", 1)).ChapterList)
        {
            foreach (LevelInfo level in chapter.LevelList)
            {
                GameManager.GetInstance().savedata.UpdateLevelSave(level.id, 3);
            }
        }
        NoticePanel.GetInstance().Refresh("第" + PlayerPrefs.GetInt("test_mapID", 1) + "章节已全部3星通关！", false);
        PlayerPrefs.SetInt("test_mapID", PlayerPrefs.GetInt("test_mapID", 1) + 1);
    }

    /// <summary>
    /// Calls GetHeroByID with 1 for every hero whose quality is S in the local hero list; AllA and
    /// AllB do the same for qualities A and B.
    /// </summary>
    void AllS()
    {
        foreach (HeroInfo x in GameManager.GetInstance().localdata.herolist)
        {
            if (x.quality == Quality.S)
            {
                GameManager.GetInstance().savedata.GetHeroByID(x.id, 1);
            }
        }
        NoticePanel.GetInstance().Refresh("获得所有S英雄，已拥有则升阶", false);
    }

    void AllA()
    {
        foreach (HeroInfo x in GameManager.GetInstance().localdata.herolist)
        {
            if (x.quality == Quality.A)
            {
                GameManager.GetInstance().savedata.GetHeroByID(x.id, 1);
            }
        }
        NoticePanel.GetInstance().Refresh("获得所有A英雄，已拥有则升阶", false);
    }

    void AllB()
    {
        foreach (HeroInfo x in GameManager.GetInstance().localdata.herolist)
        {
            if (x.quality == Quality.B)
            {
                GameManager.GetInstance().savedata.GetHeroByID(x.id, 1);
            }
        }
        NoticePanel.GetInstance().Refresh("获得所有B英雄，已拥有则升阶", false);
    }

    /// <summary>
    /// Finishes training only at positions of TrainPanel that hold a training save; the notice
    /// appears even if none do.
    /// </summary>
    void Train()
    {
        foreach (TrainPosUI x in TrainPanel.GetInstance().posList)
        {
            if (x.trainsave != null)
            {
                TrainDetailPanel.GetInstance().CeshiQuickComplete(x.trainsave);
            }
        }
        NoticePanel.GetInstance().Refresh("训练场全部免费完成了！", false);
    }

    /// <summary>
    /// Restores the guide only when guide[0] holds 8888, the value NoGuide writes; the first three
    /// values are written back directly and all four are passed to SetGuide. A missing key reads as
    /// 0 through PlayerPrefs.GetInt.
    /// </summary>
    void Guide()
    {
        if (GameManager.GetInstance().savedata.account.guide[0] == 8888)
        {
            GameManager.GetInstance().savedata.account.guide[0] = PlayerPrefs.GetInt("ceshi_guide0");
            GameManager.GetInstance().savedata.account.guide[1] = PlayerPrefs.GetInt("ceshi_guide1");
            GameManager.GetInstance().savedata.account.guide[2] = PlayerPrefs.GetInt("ceshi_guide2");
            NoticePanel.GetInstance().Refresh("已从上次跳过位置恢复引导！", false);
            GameManager.GetInstance().savedata.SetGuide(PlayerPrefs.GetInt("ceshi_guide0"), PlayerPrefs.GetInt("ceshi_guide1"), PlayerPrefs.GetInt("ceshi_guide2"), PlayerPrefs.GetInt("ceshi_guide3"));
        }
        else
        {
            NoticePanel.GetInstance().Refresh("您未曾跳过引导！", false);
        }
    }

    /// <summary>
    /// The current guide values are saved to PlayerPrefs before being replaced with 8888, 1, 2 and
    /// 2, so Guide can restore them; the 8888 check stops a second press from overwriting the saved
    /// values, so guide 3, 0, 1, 0 is kept and comes back on restore.
    /// </summary>
    void NoGuide()
    {
        if (GameManager.GetInstance().savedata.account.guide[0] != 8888)
        {
            PlayerPrefs.SetInt("ceshi_guide0", GameManager.GetInstance().savedata.account.guide[0]);
            PlayerPrefs.SetInt("ceshi_guide1", GameManager.GetInstance().savedata.account.guide[1]);
            PlayerPrefs.SetInt("ceshi_guide2", GameManager.GetInstance().savedata.account.guide[2]);
            PlayerPrefs.SetInt("ceshi_guide3", GameManager.GetInstance().savedata.account.guide[3]);

            GameManager.GetInstance().savedata.account.guide[0] = 8888;
            GameManager.GetInstance().savedata.account.guide[1] = 1;
            GameManager.GetInstance().savedata.account.guide[2] = 2;
            GameManager.GetInstance().savedata.account.guide[3] = 2;
            NoticePanel.GetInstance().Refresh("已帮您跳过所有引导！", false);
            GameManager.GetInstance().savedata.SetGuide(8888, 1, 2, 2);
        }
        else
        {
            NoticePanel.GetInstance().Refresh("已帮您跳过所有引导！", false);
        }
    }

    /// <summary>
    /// Moves the account up one rank and shows the new rank's name with a fixed zero-star text;
    /// LevelDown does the same for one rank down.
    /// </summary>
    void LevelUp()
    {
        GameManager.GetInstance().savedata.AddRank();
        NoticePanel.GetInstance().Refresh(GameManager.GetInstance().localdata.GetRankInfo(GameManager.GetInstance().savedata.account.rank).name + "   0颗星", false);
    }

    void LevelDown()
    {

        GameManager.GetInstance().savedata.MinusRank();
        NoticePanel.GetInstance().Refresh(GameManager.GetInstance().localdata.GetRankInfo(GameManager.GetInstance().savedata.account.rank).name + "   0颗星", false);


    }

    /// <summary>
    /// The rank is read before and after the change: if the star change moved the rank only the new
    /// rank name is shown, otherwise the name and the current star count; StarUp follows the same
    /// rule.
    /// </summary>
    void StarDown()
    {
        int oldRank = GameManager.GetInstance().savedata.account.rank;
        GameManager.GetInstance().savedata.MinusRankStar();
        if (oldRank != GameManager.GetInstance().savedata.account.rank)
        {
            NoticePanel.GetInstance().Refresh(GameManager.GetInstance().localdata.GetRankInfo(GameManager.GetInstance().savedata.account.rank).name, false);
        }
        else
        {
            NoticePanel.GetInstance().Refresh(GameManager.GetInstance().localdata.GetRankInfo(GameManager.GetInstance().savedata.account.rank).name + "   " + GameManager.GetInstance().savedata.account.rankstar + "颗星", false);
        }
    }

    void StarUp()
    {


        int oldRank = GameManager.GetInstance().savedata.account.rank;
        GameManager.GetInstance().savedata.AddRankStar();
        if (oldRank != GameManager.GetInstance().savedata.account.rank)
        {
            NoticePanel.GetInstance().Refresh(GameManager.GetInstance().localdata.GetRankInfo(GameManager.GetInstance().savedata.account.rank).name, false);
        }
        else
        {
            NoticePanel.GetInstance().Refresh(GameManager.GetInstance().localdata.GetRankInfo(GameManager.GetInstance().savedata.account.rank).name + "   " + GameManager.GetInstance().savedata.account.rankstar + "颗星", false);
        }

    }

    void AddMoney()
    {
        // A blank field, or one that is not a number, is skipped; both fields are then cleared.
        int value;
        if (int.TryParse(gold.text, out value))
        {
            GameManager.GetInstance().savedata.AddCoin(value);
        }

        if (int.TryParse(diamond.text, out value))
        {
            GameManager.GetInstance().savedata.AddDiamond(value);
        }
        gold.text = string.Empty;

        diamond.text = string.Empty;

    }

    void CloseOnClick()
    {
        Show(false);
    }

    /// <summary>
    /// Built on demand like the other panels; the UI package is added before creating the component
    /// and removed on close, just before Dispose.
    /// </summary>
    public override void Show(bool b)
    {
        if (gcom == null || this.transform == null)
        {
            UIPackage.AddPackage("ui/test");
            GComponent win = UIPackage.CreateObject("test", "TestPanel").asCom;
            GRoot.inst.AddChild(win);
            Init(win);
            gcom.fairyBatching = true;
         
        }

        base.Show(b);
        if (b)
        {
            UIControlG.GetInstance().addUI(this.transform.gameObject);

        }
        else
        {
            UIControlG.GetInstance().closeUI(this.transform.gameObject);
            UIPackage.RemovePackage("ui/test");
            Dispose();
        }
    }


}
