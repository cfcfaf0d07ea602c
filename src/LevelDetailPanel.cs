/*
 * Shows one chapter's levels as a scrolling list, plus a details area for the selected level with
 * a monster preview, challenge count, rewards and battle and mop-up buttons, and up to three
 * chapter reward boxes. A lazy singleton holds the panel, and Show builds the UI through Init on
 * first use or after closeAct has disposed it. Two ControlUITVG controllers split focus: control
 * handles the level list and detailscontrol handles the details buttons, and listtodetails and
 * backtolist move focus between them. Refresh(ChapterInfo, ChapterSave) must run before
 * chooseLevelID or chooseNewLevel, because they index into the levelitemlist it builds.
 */
using UnityEngine;
using FairyGUI;
using LitJson;
using System.Collections;
using System.Collections.Generic;

public class LevelDetailPanel : GPanelBase {

    /// <summary>
    /// Added to the panel's GameObject in Init; Show uses it to start the ShowChest coroutines.
    /// </summary>
    private MonoComponent mono;
    public ChapterInfo chapterinfo = null;
    public ChapterSave chaptersave = null;
    /// <summary>
    /// Three boxes with Index 1 to 3, built in Init; box i pairs with chapterinfo.rewardlist[i].
    /// </summary>
    private List<ChapterRewadBox> RewadBoxs = new List<ChapterRewadBox>();
    public ControlUITVG control;
    public ControlUITVG detailscontrol;
    /// <summary>
    /// Rebuilt by Refresh(ChapterInfo, ChapterSave); the item at list position i has Index i + 1,
    /// so Index - 1 maps back to the list position.
    /// </summary>
    public List<LevelItem> levelitemlist = new List<LevelItem>();
    private GList itemlistObj;
    public GComponent details;
    private GGraph iconSprite;
    /// <summary>
    /// Three reward slots filled from the selected level's rewardChanceList; chances beyond the
    /// third are not shown.
    /// </summary>
    private List<RewardItem> rewardirtems = new List<RewardItem>();
    /// <summary>
    /// Cost popup that stays hidden until a battle or mop-up callback shows it over the pressed
    /// button.
    /// </summary>
    private GObject tiliobj;
    /// <summary>
    /// Set by chooseItem; while it is null, the battle, mop-up and refreshDetails calls do nothing.
    /// </summary>
    private LevelItem selectItem = null;

    private GObject BattleBtn, MopUpBtn;
    private GObject arrow;

    static LevelDetailPanel _instance;
       
	public LevelDetailPanel()
	{
		
	}

	/// <summary>
	/// Only creates the object; the UI itself is built by Show.
	/// </summary>
	public static LevelDetailPanel GetInstance()
	{
		if (_instance == null)
		{
			_instance = new LevelDetailPanel();
		}

		return _instance;
	}

	/// <summary>
	/// control is created first because the details controller links its back, left and up moves to
	/// it.
	/// </summary>
	public override void Init(GComponent c)
	{
		base.Init(c);

        control = c.displayObject.gameObject.AddComponent<ControlUITVG>();

        GObject closeBtn = c.GetChild("CloseBtn");
        closeBtn.onClick.Add(Close);
        control.backBtn = UIManager.GetInstance().AddTvBtnG(closeBtn);

        itemlistObj = gcom.GetChild("scaler").asCom.GetChild("itemlist").asList;
        details = gcom.GetChild("scaler").asCom.GetChild("details").asCom;
        arrow = gcom.GetChild("scaler").asCom.GetChild("arrow");
        tiliobj = details.asCom.GetChild("tili");
        tiliobj.visible = false;

        iconSprite = details.GetChild("Icon").asGraph;

        detailscontrol = details.displayObject.gameObject.AddComponent <ControlUITVG>();

        detailscontrol.backAction = backtolist;
        detailscontrol.fromUI = control;
        detailscontrol.leftControl = control;
        detailscontrol.upControl = control;

        control.rightAction = listtodetails;

        // The singleton survives Dispose and Init runs again on the next Show, so the lists are
        // cleared to avoid keeping stale entries.
        rewardirtems.Clear();
        for (int i = 0; i < 3; i++)
        {
            RewardItem item = new RewardItem();
            item.Init(details.GetChild("rewarditem" + (i + 1)).asCom);
            item.gcom.visible = false;
            rewardirtems.Add(item);
        }

        BattleBtn = details.GetChild("BattleBtn");
        MopUpBtn = details.GetChild("MopUpBtn");
        BattleBtn.onClick.Add(toBattleBtn);
        MopUpBtn.onClick.Add(toMopUpBtn);
        List<TVBtnG> btnlist = new List<TVBtnG>();
        btnlist.Add(UIManager.GetInstance().AddTvBtnG(BattleBtn));
        btnlist.Add(UIManager.GetInstance().AddTvBtnG(MopUpBtn));
        foreach (TVBtnG item in btnlist)
        {
            // Focusing either button flips the arrow; chooseItem sets it back to None when a list
            // item is picked.
            item.tvonchoose = () =>
            {
                arrow.asImage.flip = FlipType.Horizontal;
            };
                
        }

        detailscontrol.refreshButtonsTable(btnlist, btnlist.Count, 2, 0, 0, 0);

        RewadBoxs.Clear();
        for (int i = 0; i < 3; i++)
        {
            GObject boxobj = gcom.GetChild("scaler").asCom.GetChild("Box" + (i + 1));
            ChapterRewadBox box = new ChapterRewadBox();
            box.Index = i + 1;
            box.Init(boxobj.asCom);
            RewadBoxs.Add(box);
        }
        // Re-reads the details whenever detailscontrol reports a return to this panel.
        detailscontrol.onPanelBack = refreshDetails;

        AccountUI ac = new AccountUI();
        ac.Init(gcom.GetChild("account").asCom);
        UIManager.GetInstance().accountlist.Add(ac);

        mono = c.displayObject.gameObject.AddComponent<MonoComponent>();
	}

    /// <summary>
    /// onBattle hands back the cost and a continuation. The cost shows as "-num" over the button,
    /// key input is blocked and the current button is cleared while the "open" transition plays,
    /// and the continuation runs only after input is restored.
    /// </summary>
    public void toBattleBtn()
    {
        if (selectItem != null)
        {
            selectItem.onBattle((num, act) =>
            {
                tiliobj.visible = true;
                tiliobj.position = BattleBtn.position;
                tiliobj.asCom.GetChild("title").text = "[color=#FFFAAD,#E86300]-" + num + "[/color]";

                UIControlG.CanResponseKeyControlUITV = false;
                AudioManager.GetInstance().PlaySound("ui_call");
                UIControlG.GetInstance().ChooseBtn(null);
                tiliobj.asCom.GetTransition("open").Play(new PlayCompleteCallback(() =>
                {
                    UIControlG.CanResponseKeyControlUITV = true;
                    tiliobj.visible = false;
                    
                    act();
                }));
            });
        }
    }

    /// <summary>
    /// Same sequence as toBattleBtn, with the popup placed over MopUpBtn.
    /// </summary>
    void toMopUpBtn()
    {
        if (selectItem != null)
        {
            selectItem.onMopUp((num, act) =>
            {
                tiliobj.visible = true;
                tiliobj.position = MopUpBtn.position;
                tiliobj.asCom.GetChild("title").text = "[color=#FFFAAD,#E86300]-" + num + "[/color]";

                UIControlG.CanResponseKeyControlUITV = false;
                AudioManager.GetInstance().PlaySound("ui_call");
                UIControlG.GetInstance().ChooseBtn(null);
                tiliobj.asCom.GetTransition("open").Play(new PlayCompleteCallback(() =>
                {
                    UIControlG.CanResponseKeyControlUITV = true;
                    tiliobj.visible = false;

                    act();
                }));
            });
        }
    }
    
	/// <summary>
	/// Unchooses the current details button first so it doesn't stay highlighted after focus moves
	/// back to the list.
	/// </summary>
	void backtolist()
	{
        if (detailscontrol.nowBtn != null)
        {
            detailscontrol.nowBtn.Choose(false);    
        }
            
        UIControlG.GetInstance().changeUIInPanel(control.gameObject);

    }

    /// <summary>
    /// If details already holds focus, its chosen button is shown again before the switch.
    /// </summary>
    void listtodetails()
    {
        if (control.nowBtn != null)
        {
            control.nowBtn.Choose(false);
        }
        
        if (UIControlG.NowShowControlUITV == detailscontrol)
        {
            detailscontrol.showChooseBtn(true);
        }
        UIControlG.GetInstance().changeUIInPanel(detailscontrol.gameObject);
        detailscontrol.ChangeChooseBtn(1);
    }

    /// <summary>
    /// Refreshes the chapter choose page before the base close.
    /// </summary>
    public override void Close()
    {
        ChooseLevelPanel.GetInstance().refrehChoosePage();
        base.Close();
    }

    /// <summary>
    /// Maps a level id to its 1-based Index. With ids 101, 102, 103, id 102 gives Index 2, so
    /// chooselevel(2) uses levelitemlist[1]. An id of 0 or less, or one not found, gives 0: no
    /// level is selected, but the box check still runs.
    /// </summary>
    public void chooseLevelID(int levelid)
    {
        int num = 0;
        if (levelid > 0)
        {
            for (int i = 0; i < levelitemlist.Count; i++)
            {
                if (levelitemlist[i].levelinfo.id == levelid)
                {
                    num = levelitemlist[i].Index;
                    break;
                }
            }
        }

        chooselevel(num);
    }

    /// <summary>
    /// index is 1-based. The hero gift is sent only when no reward box is waiting to be claimed,
    /// and the flag is cleared in every case, so each request is tried at most once.
    /// </summary>
    void chooselevel(int index)
    {
        if (index > 0)
        {
            chooseItem(levelitemlist[index - 1].Index, false);
            control.ChangeChooseBtn(levelitemlist[index - 1].tvbtnG);
        }

        if (!RefreshBox())
        {
            if (GameManager.GetInstance().needPushHeroGift)
            {
                GameManager.GetInstance().CheckSend(false);
            }
        }
        GameManager.GetInstance().needPushHeroGift = false;
    }

    /// <summary>
    /// The loop keeps overwriting chooseindex, so it ends on the last unlocked item, not the first
    /// locked one; unlock flags T,T,F,T give 4, and none unlocked gives 0.
    /// </summary>
    public void chooseNewLevel()
    {
        int chooseindex = 0;

        for (int i = 0; i < levelitemlist.Count; i++)
        {
            if (levelitemlist[i].isUnLock)
            {
                chooseindex = i + 1;
            }
        }
        chooselevel(chooseindex);
    }

    /// <summary>
    /// Show(true) comes first because on first use it runs Init, which sets itemlistObj.
    /// levelsavelist needs at least as many entries as LevelList.
    /// </summary>
    public void Refresh(ChapterInfo _chapterinfo, ChapterSave _chaptersave)
	{
        Show(true);

		chapterinfo = _chapterinfo;
		chaptersave = _chaptersave;

        itemlistObj.RemoveChildren();
        levelitemlist.Clear();

        List<TVBtnG> btnlist = new List<TVBtnG>();

        for (int i = 0; i < chapterinfo.LevelList.Count; i++)
        {
            GObject obj = itemlistObj.AddChild(UIPackage.CreateObject("chooselevel", "LevelItem"));
            LevelItem item = new LevelItem();
            item.Index = i + 1;
            item.Init(obj.asCom);
            item.Refresh(chapterinfo.LevelList[i], chaptersave.levelsavelist[i]);
            // item is declared inside the loop, so each closure captures its own item. A click
            // focuses that item, then jumps to the details.
            item.onclick = () =>
            {
                if (control.nowBtn != item.tvbtnG)
                {
                    control.ChangeChooseBtn(item.tvbtnG);
                }
                listtodetails();

            };
            levelitemlist.Add(item);
            btnlist.Add(item.tvbtnG);
        }

        control.refreshButtonsTable(btnlist, btnlist.Count, 1, 0, 0, 0);

        Refresh();

        // Sums the stars over all level saves and shows them against a fixed 12; stars 3,2,0,1
        // display as 6/12.
        int total = 0;
        for (int i = 0; i < chaptersave.levelsavelist.Count; i++)
        {
            total += chaptersave.levelsavelist[i].star;
        }
        gcom.GetChild("scaler").asCom.GetChild("stars").text = "[color=#FFBA34]" + total + "/[/color]" + (12);
    }

    /// <summary>
    /// Rebinds the existing items to the current data without rebuilding the list; it does nothing
    /// before a chapter has been set.
    /// </summary>
    public void Refresh()
    {
        if (chapterinfo == null || chaptersave == null) return;

        for (int i = 0; i < levelitemlist.Count; i++)
        {
            levelitemlist[i].Refresh(chapterinfo.LevelList[i], chaptersave.levelsavelist[i]);
        }
    }

    /// <summary>
    /// Box i is shown only when rewardlist[i] has entries, and it is refreshed with the first one;
    /// rewardlist needs at least three entries.
    /// </summary>
    public void RefreshBoxHave()
    {
        for (int i = 0; i < RewadBoxs.Count; i++)
        {
            if (chapterinfo.rewardlist[i].Count > 0)
            {
                RewadBoxs[i].gcom.visible = true;
                RewadBoxs[i].Refresh(chapterinfo.rewardlist[i][0], chaptersave);
            }
            else
            {
                RewadBoxs[i].gcom.visible = false;
            }
        }
    }
    
    /// <summary>
    /// Set as openAct in Show. It resumes any unfinished guides, re-enables the key input that
    /// Show(true) blocked, then opens the reward panel for the first visible box that needs
    /// claiming, passing its 1-based number.
    /// </summary>
    void CheckBoxAward()
    {
        if (Guide02.GetInstance().transform != null)
        {
            if (Guide02.GetInstance().guideOver == false)
            {
                Guide02.GetInstance().GoOnGuide();
            }

        }
        if (Guide03.GetInstance().transform != null)
        {
            if (Guide03.GetInstance().guideOver == false)
            {
                Guide03.GetInstance().GoOnGuide();
            }

        }
        UIControlG.CanResponseKeyControlUITV = true;

        for (int i = 0; i < RewadBoxs.Count; i++)
        {
            if (RewadBoxs[i].gcom.visible)
            {
                if (RewadBoxs[i].needGet)
                {
                    GetLevelRewardPanel.GetInstance().Refresh(i + 1, chaptersave);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds box visibility first, then reports whether any visible box still needs claiming.
    /// </summary>
    public bool RefreshBox()
    {
        RefreshBoxHave();
        for (int i = 0; i < RewadBoxs.Count; i++)
        {
            if (RewadBoxs[i].gcom.visible)
            {
                if (RewadBoxs[i].needGet)
                {
                    return true;
                }
            }
        }

        return false;
    }
    /// <summary>
    /// pos is the 1-based Index; anim is passed straight to ScrollToView.
    /// </summary>
    public void chooseItem(int pos,bool anim)
    {
        arrow.asImage.flip = FlipType.None;
        itemlistObj.ScrollToView(pos - 1, anim, true);
        selectItem = levelitemlist[pos - 1];
        refreshDetails();
    }

    public void refreshDetails()
    {
        if (selectItem == null)
        {
            return;
        }

        LevelItem item = selectItem;

        // The preview loads the prefab named "hylm/monster0" plus the id, falling back to
        // monster01 when it is missing; id 12 gives "monster012". The Monster component is removed
        // and only the skeleton child is wrapped into iconSprite.
        if (item.BestMonsterIdLv != null)
        {
            MonsterInfo monster = GameManager.GetInstance().localdata.GetMonsterInfo(item.BestMonsterIdLv.id);
            details.GetChild("lv").text = "等级：" + item.BestMonsterIdLv.lv;
            GameObject m = null;
            if (Resources.Load("hylm/monster0" + monster.id) == null)
            {
                m = UnityEngine.Object.Instantiate(Resources.Load("hylm/monster01")) as GameObject;
            }
            else
            {
                m = UnityEngine.Object.Instantiate(Resources.Load("hylm/monster0" + monster.id)) as GameObject;
            }
            UnityEngine.Object.Destroy(m.GetComponent<Monster>());
            SkeletonAnimation skeleton = m.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
            // The negative x scale mirrors the skeleton; non-boss monsters are drawn at full scale
            // and lifted by 10, bosses at half scale.
            if (!monster.boss)
            {
                skeleton.transform.localScale = new Vector3(-100, 100, 100);
                skeleton.transform.localPosition += new Vector3(0, 10, 0);
            }
            else
            {
                skeleton.transform.localScale = new Vector3(-50, 50, 50);
                skeleton.transform.localPosition += new Vector3(0, 0, 0);
            }
            float offsetx = 0;
            float offsety = 0;
            // Per-id nudges that are added to a base of +10 on x; id 27 ends at (+40, -20), and
            // unlisted ids get only the base.
            switch (monster.id)
            {
                case 20:
                    {
                        offsety = -30;
                        break;
                    }
                case 21:
                    {
                        offsety = -30;
                        break;
                    }
                case 16:
                    {
                        offsetx = 10;
                        break;
                    }
                case 6:
                    {
                        offsety = -10;
                        break;
                    }
                case 7:
                    {
                        offsety = -10;
                        break;
                    }
                case 19:
                    {
                        offsety = -10;
                        break;
                    }
                case 22:
                    {
                        offsetx = 15;
                        break;
                    }
                case 27:
                    {
                        offsetx = 30;
                        offsety = -20;
                        break;
                    }
                case 28:
                    {
                        offsetx = 20;
                        break;
                    }
            }
            skeleton.transform.localPosition += new Vector3(offsetx + 10, offsety , 0);
            skeleton.state.SetAnimation(0, "idle", true);
            GoWrapper goWrapper = new GoWrapper(skeleton.gameObject);
            iconSprite.SetNativeObject(goWrapper);
            UnityEngine.Object.Destroy(m);
        }

        details.GetChild("name").text = item.levelinfo.name;
        details.GetChild("des").text = item.levelinfo.des;
        // The remaining tries are MaxLevelChallengeTimes minus challengeTimes; zero or fewer shows
        // the used-up text.
        if (GameManager.GetInstance().MaxLevelChallengeTimes - item.levelsave.challengeTimes <= 0)
        {
            details.GetChild("challengeTimes").text = "今日挑战次数已用完";
        }
        else
        {
            details.GetChild("challengeTimes").text = "今日挑战次数：" + (GameManager.GetInstance().MaxLevelChallengeTimes - item.levelsave.challengeTimes) + "/" + GameManager.GetInstance().MaxLevelChallengeTimes;
        }

        // c1 switches to state 1 once the level has at least one star.
        if (item.levelsave.star > 0)
        {
            details.GetController("c1").selectedIndex = 1;
        }
        else
        {
            details.GetController("c1").selectedIndex = 0;
        }

        // The mop-up price is the "pay" field of the account's action JSON; int.Parse throws if it
        // is not integer text.
        JsonData actiondata = LitJson.JsonMapper.ToObject(GameManager.GetInstance().savedata.account.action);
        int price = int.Parse(actiondata["pay"].ToString());

        // With tries left, Battle is active. Mop-up gets state 0 with 3 stars, state 2 with fewer
        // stars, and state 1 when there is neither a price nor a free mop-up. With no tries left,
        // Battle is set to state 2 and takes focus.
        if (GameManager.GetInstance().MaxLevelChallengeTimes - item.levelsave.challengeTimes > 0)
        {
            BattleBtn.asCom.GetController("IsGrey").selectedIndex = 0;

            details.GetController("c2").selectedIndex = 0;
            if (price > 0 || GameManager.GetInstance().savedata.account.freemopupcount > 0)
            {
                if (item.levelsave.star >= 3)
                {
                    MopUpBtn.asCom.GetController("IsGrey").selectedIndex = 0;
                }
                else
                {
                    MopUpBtn.asCom.GetController("IsGrey").selectedIndex = 2;
                }
            }
            else
            {
                MopUpBtn.asCom.GetController("IsGrey").selectedIndex = 1;
            }
        }
        else
        {
            details.GetController("c2").selectedIndex = 1;
            BattleBtn.asCom.GetController("IsGrey").selectedIndex = 2;
            detailscontrol.ChangeChooseBtn(BattleBtn.displayObject.gameObject.GetComponent<TVBtnG>());
        }

        List<RewardChance> chancelist = item.levelinfo.rewardChanceList;
        for (int i = 0; i < rewardirtems.Count; i++)
        {
            if (i < chancelist.Count)
            {
                rewardirtems[i].gcom.visible = true;
                rewardirtems[i].Refresh(chancelist[i].reward, 2, false);
            }
            else
            {
                rewardirtems[i].gcom.visible = false;
            }
        }

        // The battle button shows the cost of one run.
        BattleBtn.asCom.GetChild("count").text = GameManager.GetInstance().powerOnce + "";

        // When more than 5 tries remain, the mop-up label is a fixed "25"; otherwise it is
        // remaining × powerOnce, so 3 left at 5 each gives "15".
        if (GameManager.GetInstance().MaxLevelChallengeTimes - item.levelsave.challengeTimes > 5)
        {
            MopUpBtn.asCom.GetChild("count").text = "25";
        }
        else
        {
            MopUpBtn.asCom.GetChild("count").text = ((GameManager.GetInstance().MaxLevelChallengeTimes - item.levelsave.challengeTimes) * GameManager.GetInstance().powerOnce) + "";
        }
    }

    /// <summary>
    /// After 0.15 s, the panel's c1 controller is set to index: 0 when shown, 1 when hidden.
    /// </summary>
    IEnumerator ShowChest(int index)
    {
        yield return new WaitForSeconds(0.15f);
        SetControllerState("c1", index);
    }

    /// <summary>
    /// A null gcom or transform means first use, or a panel disposed by closeAct, so the UI is
    /// rebuilt and the close and open actions are wired again.
    /// </summary>
    public override void Show(bool b)
    {
        if (gcom == null || transform == null)
        {
            GComponent com = UIPackage.CreateObject("chooselevel", "LevelDetailPanel").asCom;
            GRoot.inst.AddChild(com);
            Init(com);

            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
            closeAct = () =>
            {
                UIControlG.GetInstance().closeUI(transform.gameObject);
                Dispose();
            };
            openAct = CheckBoxAward;
        }

        base.Show(b);

        if (b)
        {
            // Key input stays blocked until CheckBoxAward, the openAct, turns it back on. The
            // chapter choose panel is hidden and its coroutines are stopped.
            mono.StartCoroutine(ShowChest(0));
            UIManager.GetInstance().RefershAccount();
            UIControlG.CanResponseKeyControlUITV = false;
            ChooseLevelPanel.GetInstance().mono.StopAllCoroutines();
            ChooseLevelPanel.GetInstance().gcom.visible = false;
            UIControlG.GetInstance().addUI(transform.gameObject);
        }
        else
        {
            mono.StartCoroutine(ShowChest(1));
        }
    }
}
