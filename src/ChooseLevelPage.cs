/*
 * Implements a chapter-selection screen and a chapter reward-box popup on FairyGUI with Spine
 * previews. ChooseLevelPage wraps five chapter buttons as ChapterItem objects and registers them
 * with a ControlUITVG for focus navigation. Its Refresh spreads the scene's chapters over those
 * slots. Each ChapterItem draws a monster preview, star count, lock state and reward dot, and on
 * click passes its chapter to LevelDetailPanel. GetLevelRewardPanel is a lazily built singleton
 * that plays a box animation and grants one chapter box reward when the animation's "over" event
 * fires. Init must run before Refresh, because Init fills the slot list.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using FairyGUI;
using Spine.Unity;
using UnityEngine;

public class ChooseLevelPage : GPanelBase
{
    /// <summary>
    /// Set false by SetData and true once Refresh gets past its null check, so it tells whether the
    /// data last passed in has been drawn.
    /// </summary>
    public bool hasinitfrist;
    public MapSceneInfo mapsceneinfo;
    public MapSceneSave mapscenesave;
    public ControlUITVG control;
    /// <summary>
    /// Kept parallel by index to chapteritemlist.
    /// </summary>
    List<GObject> ItemObjs = new List<GObject>();
    public List<ChapterItem> chapteritemlist = new List<ChapterItem>();
    
    public ChooseLevelPage()
    {
        
    }

    public override void Init(GComponent c) 
    {
        base.Init(c);
        control =c.displayObject.gameObject.AddComponent<ControlUITVG>();
        
        List<TVBtnG> tvbtn=new List<TVBtnG>();
        // Cleared so that chapteritemlist[i] below refers to the item added in the same loop pass.
        chapteritemlist.Clear();
        for (int i = 0; i < 5; i++)
        {
            // Slot i is bound to the child chapterBtn(i+1) under "scaler".
            var itemobj =gcom.GetChild("scaler").asCom.GetChild("chapterBtn"+(i+1));
            var item = new ChapterItem();
            item.Init(itemobj.asCom);
            ItemObjs.Add(itemobj);
            chapteritemlist.Add(item);
            tvbtn.Add(chapteritemlist[i].tvbtnG);
        }
        control.refreshButtonsTable(tvbtn,tvbtn.Count,tvbtn.Count,0,0,0);
    }
    //id为第几章
    public void chooseChapterID(int chapterid)
    {
        for (int i = 0; i < chapteritemlist.Count; i++)
        {
            if (chapteritemlist[i].chapterinfo !=null && chapteritemlist[i].chapterinfo.id == chapterid)
            {
                control.ChangeChooseBtn(chapteritemlist[i].tvbtnG);
                break;
            }
        }
    }
    /// <summary>
    /// OnClick(false) opens the chapter without auto-picking its newest level, so chooseLevelID can
    /// pick levelid instead. A locked chapter still runs chooseLevelID after OnClick shows its
    /// notice and returns.
    /// </summary>
    public void openChapterID(int chapterid,int levelid)
    {
        for (int i = 0; i < chapteritemlist.Count; i++)
        {
            if (chapteritemlist[i].chapterinfo !=null && chapteritemlist[i].chapterinfo.id == chapterid)
            {
                control.ChangeChooseBtn(chapteritemlist[i].tvbtnG);
                chapteritemlist[i].OnClick(false);
                LevelDetailPanel.GetInstance().chooseLevelID(levelid);
                break;
            }
        }
    }

    /// <summary>
    /// Stores the data without drawing it; call Refresh() later to show it.
    /// </summary>
    public void SetData(MapSceneInfo _mapsceneinfo,MapSceneSave _mapscenesave)
    {
        mapsceneinfo = _mapsceneinfo;
        mapscenesave = _mapscenesave;
        hasinitfrist = false;
    }

    public void Refresh(MapSceneInfo _mapsceneinfo,MapSceneSave _mapscenesave)
    {
        mapsceneinfo = _mapsceneinfo;
        mapscenesave = _mapscenesave;
        Refresh();
    }
    /// <summary>
    /// Slot i and chapter index advance separately. With 4 chapters, slots 0 to 2 get chapters 0 to
    /// 2, slot 3 is hidden, and slot 4 gets chapter 3 as the boss. With 3 chapters, slots 3 and 4
    /// are both hidden, so no boss is set. Save entries are read at the same index as chapters.
    /// </summary>
    public void Refresh()
    {
        if (mapsceneinfo == null || mapscenesave ==null)
        {
            return;
        }
        hasinitfrist = true;
       Debug.Log("Refresh~~~~~~~~~~~~~~name :" + mapsceneinfo.name + "  "+ mapsceneinfo.id );
        gcom.GetChild("scaler").text = mapsceneinfo.name;
        int index = 0;
        for (int i = 0; i < chapteritemlist.Count; i++)
        {
            if (mapsceneinfo.ChapterList.Count < 5 && i == 3)
            {
                chapteritemlist[i].Show(false);
            }
            else if (mapsceneinfo.ChapterList.Count > index)
            {
                chapteritemlist[i].Show(true);
                ChapterSave _chaptersave = mapscenesave.chaptersavelist[index];
                chapteritemlist[i].Refresh(mapsceneinfo.ChapterList[index],_chaptersave);
                index++;
                if (i == chapteritemlist.Count-1)
                    chapteritemlist[i].setBoss();
            }
            else
            {
                chapteritemlist[i].Show(false);
            }
                
        }
    }
}

public class ChapterItem : GPanelBase
{
    public ChapterInfo chapterinfo;
    public ChapterSave chaptersave;
    public TVBtnG tvbtnG;
    public GObject starText;
    /// <summary>
    /// With monsterId, this lets Refresh rebuild the preview only when the chapter's head id
    /// changes.
    /// </summary>
    private bool hasInttMonster;
    private SkeletonAnimation monsterAnimation;
    private MaterialPropertyBlock mpb;
    public int monsterId;
    public ChapterItem()
    {
        
    }
    public override void Init(GComponent c) 
    {
        base.Init(c);
        tvbtnG = UIManager.GetInstance().AddTvBtnG(gcom);
        gcom.onClick.Add(onclick);
        starText = gcom.GetChild("starText");
        hasInttMonster = false;
    }

    /// <summary>
    /// The prefab path is "hylm/monster0" followed by the id, so id 3 loads "hylm/monster03". The
    /// "hp" child is moved under the skeleton, and the skeleton is handed to a GoWrapper in the
    /// icon graph before the instantiated root is destroyed.
    /// </summary>
    void initMonster(int id)
    {
        this.monsterId = id;
        hasInttMonster = true;

        // A rebuilt preview starts as a non-boss at scale 65, so a slot that was a boss earlier
        // drops back until setBoss runs again.
        SetControllerState("isboss",0);

        GameObject monster =
            GameObject.Instantiate(Resources.Load("hylm/monster0" + id)) as GameObject;
        monsterAnimation =monster.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
        monster.transform.FindChild("hp").parent = monsterAnimation.transform;
        
        monsterAnimation.transform.localScale = new Vector3(65, 65, 65);
        monsterAnimation.transform.localRotation = new Quaternion(0, -180, 0, 0);
        monsterAnimation.state.SetAnimation(0, "idle", true);
        // The shader is swapped on a new copy of the material, so the renderer's existing material
        // is left unchanged.
        Material copyMaterial = new Material(monsterAnimation.meshRenderer.material);
        copyMaterial.shader = Shader.Find("Spine/SkeletonGhostG");
        monsterAnimation.customMat = copyMaterial;
        GoWrapper wrapper = new GoWrapper(monsterAnimation.gameObject);
        wrapper.supportStencil = true;
        gcom.GetChild("icon").asGraph.SetNativeObject(wrapper);
        // Refresh tints through this block, so it relies on initMonster having run first; the
        // check in Refresh ensures that.
        mpb = new MaterialPropertyBlock();

        GameObject.Destroy(monster);
    }

    /// <summary>
    /// Does nothing if no monster has been built yet, for example when Refresh returned early on
    /// null data.
    /// </summary>
    public void setBoss()
    {
        if (monsterAnimation != null)
        {
            monsterAnimation.transform.localScale = new Vector3(50, 50, 50);
            SetControllerState("isboss",1);
        }

    }


    public void Refresh(ChapterInfo _chapterinfo,ChapterSave _chaptersave)
    {
        chapterinfo = _chapterinfo;
        chaptersave = _chaptersave;
        Refresh();
    }
    public void Refresh()
    {
        if (chapterinfo ==null || chaptersave ==null)
        {
            return;
        }

        // The monster is built once per item, and again when the chapter's head differs.
        if (!hasInttMonster || monsterId != chapterinfo.head)
        {
            initMonster(chapterinfo.head);
        }
        gcom.text =chapterinfo.name;
        // Each level is worth 3 stars. With 10 levels the total is 30, so saved stars adding up to
        // 24 show "24/30", and 30 shows the collected label. The sum runs over the save entries,
        // not over LevelList.
        int _totolstar = chapterinfo.LevelList.Count * 3;
        int have = 0;
        for(int i=0;i <chaptersave.levelsavelist.Count;i++)
        {
            have=have+chaptersave.levelsavelist[i].star;
        }
        if (have != _totolstar)
        {
            starText.text =  have+ "/" + _totolstar;
        }
        else
        {
            starText.text = "已集齐";
        }
        // Chapters above savedata.NewChapterID are locked: they can't take focus, are grayed out,
        // have their name masked, and have the monster tinted to 0.2 grey.
        if (chapterinfo.id > GameManager.GetInstance().savedata.NewChapterID)
        {
            tvbtnG.canchoose = false;
            gcom.grayed = true;
            SetControllerState("lock", 1);
            gcom.text = "???";
            mpb.SetColor("_Color", new Color(0.2f, 0.2f, 0.2f));
            monsterAnimation.GetComponent<MeshRenderer>().SetPropertyBlock(mpb);
        }
        else
        {
            tvbtnG.canchoose = true;
            gcom.grayed = false;
            SetControllerState("lock", 0);
            mpb.SetColor("_Color", Color.white);
            monsterAnimation.GetComponent<MeshRenderer>().SetPropertyBlock(mpb);
        }

        if (GameManager.GetInstance().savedata.HaveChapterBoxReward(chapterinfo.id))
        {
            SetControllerState("redpoint",1);
        }
        else
        {
            SetControllerState("redpoint",0);
        }

    }

    /// <summary>
    /// OnClick has an optional parameter, so it does not match the parameterless callback that
    /// onClick.Add takes; this wrapper bridges the two.
    /// </summary>
    void onclick()
    {
        OnClick();
    }

    /// <summary>
    /// A locked chapter only shows a notice. Otherwise LevelDetailPanel is refreshed first, and
    /// then, if choosenew is true, it picks the newest level.
    /// </summary>
    public void OnClick(bool choosenew =true)
    {
        if (chapterinfo.id > GameManager.GetInstance().savedata.NewChapterID)
        {
            NoticePanel.GetInstance().Refresh(chapterinfo.name + "未解锁");
            return;
        }
        Debug.Log("OnClick ~"+gcom.text);
        LevelDetailPanel.GetInstance().Refresh(chapterinfo,chaptersave);
        if(choosenew)
        LevelDetailPanel.GetInstance().chooseNewLevel();
    }
}

public class GetLevelRewardPanel : GPanelBase
{
    private SkeletonAnimation boxSkeleton;
    private ChapterSave chaptersave;
    private int BoxIndex;
    private Reward reward;
    private GObject surebtn;

    private GObject rewardobj;

    private GObject desText;

    private GObject iconGraph;

    private static GetLevelRewardPanel _instance = null;

    /// <summary>
    /// Creates the instance on first use; the UI itself is built later by Show.
    /// </summary>
    public static GetLevelRewardPanel GetInstance()
    {

        if (_instance == null)
        {
            _instance = new GetLevelRewardPanel();
        }

        return _instance;
    }

   public GetLevelRewardPanel()
    {
        
    }
    public override void Init(GComponent c)
    {
        base.Init(c);
        // Init runs again each time Show rebuilds the UI after Dispose, so each build instantiates
        // a new box prefab.
        ControlUITVG control = c.displayObject.gameObject.AddComponent<ControlUITVG>();
        GObject btn = c.GetChild("BoxBtn");
        btn.onClick.Add(OpenBox);
        iconGraph = gcom.GetChild("icon");

        GameObject box =
    GameObject.Instantiate(Resources.Load("hylm/box")) as GameObject;
        boxSkeleton = box.GetComponent<SkeletonAnimation>();
        boxSkeleton.transform.localScale = new Vector3(60, 60, 60);

        rewardobj = gcom.GetChild("reward");
        List<TVBtnG> tvbtn = new List<TVBtnG>();
        tvbtn.Add(UIManager.GetInstance().AddTvBtnG(btn));
        control.isGetOldBut = false;
        control.refreshButtonsTable(tvbtn, tvbtn.Count, 1, 0, 0, 0);
    }
    /// <summary>
    /// "open" only plays a sound. "over" hides the panel, which disposes it, and then grants the
    /// reward through Ok.
    /// </summary>
    private void HandleEvent (Spine.AnimationState state, int trackIndex, Spine.Event e) {

        switch (e.Data.name)
        {
            case "open":
                AudioManager.GetInstance().PlaySound("play_magic_cast4");
                break;
            case "over":
                Show(false);
                Ok();
                break;

        }
    }
    /// <summary>
    /// Starts "open" only if track 0 is playing something other than "open", so pressing again
    /// during the animation does not restart it.
    /// </summary>
    void OpenBox()
    {
        if (boxSkeleton != null)
        {
            if (boxSkeleton.state.GetCurrent(0) != null)
            {
                if (boxSkeleton.state.GetCurrent(0).animation.name != "open")
                {
                    AudioManager.GetInstance().PlaySound("play_magic_cast16");
                    boxSkeleton.state.SetAnimation(0, "open", false);
                    gcom.GetChild("hide").visible = false;
                }
            }
        }

    }

    void Ok()
    {
        // Repeats the Refresh guard. With BoxRewardStat 2, box 1 is refused while boxes 2 and 3
        // pass.
        if (chaptersave.crewardstat.BoxRewardStat > BoxIndex)
        {
            Debug.Log("无法领取 记录："+chaptersave.crewardstat.BoxRewardStat +" BoxIndex:"+ BoxIndex );
            return;
        }
        // The box state is recorded before the reward is granted and displayed.
        GameManager.GetInstance().savedata.SetChapterBoxStat(chaptersave.id, BoxIndex);
        List<Reward> rewardlist = new List<Reward>();
        rewardlist.Add(reward);
        var rplist = GameManager.GetInstance().ToGetReward(rewardlist, true);
        ShowAllRewardManager.GetInstance().BeginShow(rplist,false, null, false);
        LevelDetailPanel.GetInstance().RefreshBoxHave();//刷新子界面
    }

    /// <summary>
    /// BoxIndex is 1-based, so box 1 reads needStar[0] and rewardlist[0][0]. Only the first reward
    /// in that box's list is granted.
    /// </summary>
    public void Refresh(int _BoxIndex, ChapterSave _chaptersave)
    {
        if (_chaptersave.crewardstat.BoxRewardStat > _BoxIndex)
        {
            Debug.Log("无法领取 记录："+_chaptersave.crewardstat.BoxRewardStat +" _BoxIndex:"+ _BoxIndex );
            return;
        }
        // Must come before boxSkeleton is used, because Show builds the UI and loads the box on
        // first use.
        Show(true);
        BoxIndex = _BoxIndex;

        boxSkeleton.initialSkinName = BoxIndex.ToString();
        
        // Reset applies the initialSkinName just set, which selects the skin named after the box
        // number.
        boxSkeleton.Reset();
        boxSkeleton.state.SetAnimation(0, "idle1", true);
        GoWrapper wrapper = new GoWrapper(boxSkeleton.gameObject);
        iconGraph.asGraph.SetNativeObject(wrapper);
        boxSkeleton.state.Event += HandleEvent;
        this.chaptersave = _chaptersave;
        ChapterInfo chapterinfo = this.chaptersave.GetInfo();
        // Integer division groups star thresholds in fours: needStar 4 gives state 0, 8 gives 1,
        // and 12 gives 2.
        SetControllerState("c1", (ChapterRewadBox.needStar[BoxIndex - 1] - 1) / 4);
        this.reward = chapterinfo.rewardlist[BoxIndex - 1][0];

    }

    public override void Show(bool b)
    {
        // The UI is built on demand, and rebuilt after Show(false) disposes it.
        if (gcom == null || transform == null)
        {
            GComponent _obj = UIPackage.CreateObject("chooselevel", "LevelBoxPanel").asCom;
            GRoot.inst.AddChild(_obj);
            Init(_obj);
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
