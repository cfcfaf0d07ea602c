/*
 * Four full-screen FairyGUI panels report hero events: a newly obtained hero, a star-stage rise, a
 * level-up, and a newly unlocked skill. A fifth panel steps through the first scripted tutorial.
 * Each panel is a singleton that is created on first use. Refresh calls Show(true), which builds
 * the component from its UI package if none exists, wires its confirm button into a ControlUITVG
 * table and registers it with UIControlG. Show(false) unregisters it, removes the package and
 * disposes it, so the next Show rebuilds it from scratch. TrainHeroPanel hands each skill its
 * level-up opened to UnlockSkillPanel after it closes, and guide counters in the save data advance
 * as the guided panels are shown or the tutorial ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using LitJson;
using Spine.Unity;

/// <summary>
/// Shows a hero just obtained: its name, a quality-coloured frame, an idle Spine preview over a
/// scene background, and its skill sound.
/// </summary>
public class NewHeroPanel : GPanelBase
{
    /// <summary>
    /// Set by Refresh; the rest of this class only reads it within that same call.
    /// </summary>
    private HeroSave herosave;
    /// <summary>
    /// Optional caller callback that replaces the default close when the confirm button is pressed;
    /// cleared on every Close.
    /// </summary>
    private Action OnCloseAction;

    // 物件.
    private GObject titleText; 
    private GObject iconSprite;
    private GObject sureBtn; 

    /// <summary>
    /// Outlives Dispose, so GetInstance keeps returning the same object and Show rebuilds its
    /// component when needed.
    /// </summary>
    private static NewHeroPanel _instance;

    public NewHeroPanel()
    {
    }

    public static NewHeroPanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new NewHeroPanel();
        }
        return _instance;
    }

    /// <summary>
    /// Called from Show each time the component is rebuilt, so child lookups, the click handler and
    /// a new ControlUITVG are attached again to the fresh component.
    /// </summary>
    public override void Init(GComponent c)
    {
        base.Init(c);
        ControlUITVG control = c.displayObject.gameObject.AddComponent<ControlUITVG>();        
        titleText = c.GetChild("title");
        iconSprite = c.GetChild("Icon");
        iconSprite.visible = true;
        sureBtn = c.GetChild("SureBtn");
        sureBtn.onClick.Add(onBackBtn);
        
        List<TVBtnG> buttonList = new List<TVBtnG>();

        buttonList.Add(UIManager.GetInstance().AddTvBtnG(sureBtn));

        // The table holds only the confirm button, so it is the single focusable entry for key or
        // remote navigation.
        control.refreshButtonsTable(buttonList, buttonList.Count, buttonList.Count, 1, 0, 0);
    }

    /// <summary>
    /// If a callback is set, it runs instead of Close, and the panel stays open unless the callback
    /// closes it.
    /// </summary>
    public void onBackBtn() {
        if (this.OnCloseAction != null)
        {
            this.OnCloseAction();
        }
        else {
            Close();
        }
    }

    /// <summary>
    /// Clearing the callback first means a later Refresh without a callback falls back to plain
    /// closing.
    /// </summary>
    public override void Close()
    {
        OnCloseAction = null;
        base.Close();
    }

    /// <summary>
    /// Show(true) runs before anything else, so every child field used below exists even if the
    /// panel had been disposed.
    /// </summary>
    public void Refresh(HeroSave _herosave,Action _OnCloseAction = null)
    {
        Show(true);

        OnCloseAction = _OnCloseAction;
        //首次获得英雄开启
        if (Guide03.GetInstance().transform != null && !Guide03.GetInstance().guideOver)
        {
            // Added after Show(true) because a rebuild inside Show reassigns openAct, which would
            // drop a handler added earlier.
            openAct += GoOnGuide;
        }

        herosave = _herosave;

        HeroInfo _tmpHeroInfo = herosave.GetInfo();
        Attribute _tmpAtt = GameManager.GetInstance().GetHeroAttribute(_herosave);

        titleText.text = _tmpHeroInfo.name;
        
        // B, A and S select pages 0, 1 and 2 of controller c1; any other quality leaves c1 on its
        // current page.
        switch (_tmpHeroInfo.quality)
        {
            case Quality.B:
                SetControllerState("c1", 0);
                break;
            case Quality.A:
                SetControllerState("c1", 1);
                break;
            case Quality.S:
                SetControllerState("c1", 2);
                break;
        }

        GameObject _tmpGo = null;

        // The path is built by appending the id to "hylm/hero0", so id 7 gives "hylm/hero07" and
        // id 12 gives "hylm/hero012"; if nothing loads there, the prefab at "hylm/hero01" is used
        // instead.
        if (Resources.Load("hylm/hero0" + _tmpHeroInfo.id) == null) {
            _tmpGo = Instantiate(Resources.Load("hylm/hero01")) as GameObject;
        } else {
            _tmpGo = Instantiate(Resources.Load("hylm/hero0" + _tmpHeroInfo.id)) as GameObject;
        }

        // Removes the Hero component so the preview copy carries no Hero behaviour.
        Destroy(_tmpGo.GetComponent<Hero>());
        SkeletonAnimation _tmpSp = _tmpGo.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
        // Scales the skeleton up by 100 on each axis for display inside the UI graph.
        _tmpSp.transform.localScale = new Vector3(100f, 100f, 100f);
        _tmpSp.state.SetAnimation(0, "idle", true);
        GoWrapper _tmpGw = new GoWrapper(_tmpSp.gameObject);
        // The skeleton is handed to a GoWrapper and shown in the Icon graph before its root
        // instance is destroyed below, so only the emptied root is removed.
        iconSprite.asGraph.SetNativeObject(_tmpGw);
        Destroy(_tmpGo);

        // A new instance of the scene prefab is wrapped into the "back" graph on each Refresh;
        // this one is not destroyed here.
        GameObject _tmpBg = Instantiate(Resources.Load("hylm/scene/pvp")) as GameObject;
        _tmpGw = new GoWrapper(_tmpBg);
        gcom.GetChild("back").asGraph.SetNativeObject(_tmpGw);

        // A skillsound value of "0" marks a hero without a sound, so no play request is made.
        if (_tmpHeroInfo.skillsound != "0"){
            AudioManager.GetInstance().PlaySound("hero/" + _tmpHeroInfo.skillsound);
        }
    }

    /// <summary>
    /// Removes itself after its first run, so the guide is advanced once per registration.
    /// </summary>
    void GoOnGuide() {
        Guide03.GetInstance().GoOnGuide();
        openAct -= GoOnGuide;
    }

    /// <summary>
    /// The component is rebuilt when either gcom or transform is missing, such as after the Dispose
    /// at the end of a hide.
    /// </summary>
    public override void Show(bool b)
    {
        // 如果panel 不存在, 先创建一个.
        if (this.gcom == null || this.transform == null)
        {
            // The package is added only when no package named "heroget" is loaded, so another
            // panel that already loaded it is not loaded twice.
            if (UIPackage.GetByName("heroget") == null)
            {
                UIPackage.AddPackage("ui/heroget");
            }
            GComponent p = UIPackage.CreateObject("heroget", "NewHeroPanel").asCom;
            
            GRoot.inst.AddChild(p);
            this.Init(p);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
            // Plain assignment replaces every earlier openAct handler with the c2 change, which is
            // why guide handlers are added only after Show.
            openAct = delegate
            {
                SetControllerState("c2", 1);
            };
        }

        base.Show(b);
        
        // Registration with UIControlG happens after base.Show, and on hide the UI is unregistered
        // before the package is removed and the panel disposed.
        if (b) {
            UIControlG.GetInstance().addUI(transform.gameObject);
        } else {
            UIControlG.GetInstance().closeUI(transform.gameObject);
            if (UIPackage.GetByName("heroget") != null)
            {
                UIPackage.RemovePackage("ui/heroget");
            }
            Dispose();
        }
    }
}


/// <summary>
/// Shows a star-stage rise: old and new star counts, the old stats with labels and the new stats as
/// numbers, plus an idle hero preview.
/// </summary>
public class StageHeroPanel : GPanelBase
{
    private HeroSave herosave;
    private Action OnCloseAction;

    // 物件.
    GObject oldNum;
    GObject newNum;
    private GObject lifeText;
    private GObject attText;
    private GObject defText;
    private GObject moveText;
    private GObject lifeTextNow;
    private GObject attTextNow;
    private GObject defTextNow;
    private GObject moveTextNow;
    private GObject quaSprite;
    private GObject iconSprite;
    private GObject sureBtn;
    /// <summary>
    /// Added to the panel's game object in Init and used to run the FlyWord coroutine.
    /// </summary>
    private MonoComponent mono;

    /// <summary>
    /// Kept from the last Refresh; holds the save together with the old and new stage.
    /// </summary>
    private HeroStageUpInfo heroStageUpInfo;

    private static StageHeroPanel _instance;

    public StageHeroPanel()
    {
    }

    public static StageHeroPanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new StageHeroPanel();
        }
        return _instance;
    }

    public override void Init(GComponent c)
    {
        base.Init(c);
        ControlUITVG control = c.displayObject.gameObject.AddComponent<ControlUITVG>();

        oldNum = c.GetChild("oldNum");
        newNum = c.GetChild("newNum");
        lifeText = c.GetChild("Life");
        attText = c.GetChild("Att");
        defText = c.GetChild("Def");
        moveText = c.GetChild("Move");
        quaSprite = c.GetChild("Qua");
        iconSprite = c.GetChild("Icon");
        iconSprite.visible = true;
        lifeTextNow = c.GetChild("LifeNow");
        attTextNow = c.GetChild("AttNow");
        defTextNow = c.GetChild("DefNow");
        moveTextNow = c.GetChild("MoveNow");
        sureBtn = c.GetChild("SureBtn");
        sureBtn.onClick.Add(onBackBtn);

        List<TVBtnG> buttonList = new List<TVBtnG>();

        buttonList.Add(UIManager.GetInstance().AddTvBtnG(sureBtn));

        control.refreshButtonsTable(buttonList, buttonList.Count, buttonList.Count, 1, 0, 0);
        // Added after the button table so Show(true) can start coroutines on this component.
        mono = c.displayObject.gameObject.AddComponent<MonoComponent>();
    }

    private void onBackBtn() {
        if (this.OnCloseAction != null)
        {
            this.OnCloseAction();
        }
        else {
            Close();
        }
    }

    public override void Close()
    {
        OnCloseAction = null;
        base.Close();
    }

    /// <summary>
    /// The caller supplies both stages; the panel fetches the matching attributes for each one.
    /// </summary>
    public void Refresh(HeroStageUpInfo stageUpInfo, Action _OnCloseAction = null)
    {
        Debug.Log("StageHeroPanel ~~" + stageUpInfo.oldstage + " => " + stageUpInfo.nowstage);
        Show(true);
        
        OnCloseAction = _OnCloseAction;
        heroStageUpInfo = stageUpInfo;

        herosave = heroStageUpInfo.save;

        HeroInfo _tmpHeroInfo = herosave.GetInfo();
        // Uses the quality's integer value directly as the c4 page index.
        SetControllerState("c4", (int)_tmpHeroInfo.quality);
      
        // Attributes are computed from id, level and the new stage, not from the save's own stage
        // field.
        Attribute _tmpAtt = GameManager.GetInstance().GetHeroAttribute(herosave.id, herosave.lv, stageUpInfo.nowstage);

        // The star label is appended to each stage number, for example 3 becomes "3" followed by
        // the label.
        oldNum.text = stageUpInfo.oldstage + "星";
        newNum.text = stageUpInfo.nowstage + "星";

        // The page is offset by two from the new stage, so reaching stage 3 selects page 1 and
        // stage 2 selects page 0.
        SetControllerState("c3", stageUpInfo.nowstage-2);
        
        // The step component's c1 page is the old stage number itself, with no offset.
        gcom.GetChild("step").asCom.GetController("c1").selectedIndex = stageUpInfo.oldstage;

        lifeTextNow.text =  _tmpAtt.maxhp.ToString();
        attTextNow.text =  _tmpAtt.att.ToString();
        defTextNow.text = _tmpAtt.def.ToString();
        moveTextNow.text = _tmpAtt.speed.ToString();

        string tmpstr = lifeTextNow.text;

        // Sorts the four widths in ascending order so index 3 holds the widest one; for widths 40,
        // 52, 38 and 45 the sorted list is 38, 40, 45, 52.
        List<float> listnum = new List<float>();
        listnum.Add(lifeTextNow.asTextField.width);
        listnum.Add(attTextNow.asTextField.width);
        listnum.Add(defTextNow.asTextField.width);
        listnum.Add(moveTextNow.asTextField.width);
        listnum.Sort();

        // Every value field is set to that widest width (52 in the example above), so all four
        // new-stat columns have the same width.
        lifeTextNow.asTextField.width = listnum[3];
        attTextNow.asTextField.width = listnum[3];
        defTextNow.asTextField.width = listnum[3];
        moveTextNow.asTextField.width = listnum[3];

        GameObject go1 = null;

        // When no prefab exists at "hylm/hero0"+id, "hylm/hero01" is shown instead.
        if (Resources.Load("hylm/hero0" + _tmpHeroInfo.id) == null) {
            go1 = Instantiate(Resources.Load("hylm/hero01")) as GameObject;
        } else {
            go1 = Instantiate(Resources.Load("hylm/hero0" + _tmpHeroInfo.id)) as GameObject;
        }
 
        // Same preview setup as the new-hero panel: strip the Hero component, scale the skeleton
        // by 100, loop idle, wrap it into the Icon graph, then destroy the root instance.
        Destroy(go1.GetComponent<Hero>());
        SkeletonAnimation sp = go1.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
        sp.transform.localScale = new Vector3(100f, 100f, 100f);
        sp.state.SetAnimation(0, "idle", true);
        GoWrapper gw = new GoWrapper(sp.gameObject);
        iconSprite.asGraph.SetNativeObject(gw);
        Destroy(go1);

        // Old-stage attributes use the same id and level, so the two columns differ only in stage.
        Attribute _tmpOldAtt = GameManager.GetInstance().GetHeroAttribute(herosave.id, herosave.lv, stageUpInfo.oldstage);

        // Old values get a text label in front while the new values above are bare numbers.
        lifeText.text = "生命：" + _tmpOldAtt.maxhp.ToString();
        attText.text = "攻击：" + _tmpOldAtt.att.ToString();
        defText.text = "防御：" + _tmpOldAtt.def.ToString();
        moveText.text = "速度：" + _tmpOldAtt.speed.ToString();
    }

    /// <summary>
    /// Removes itself after running once, like the other guide hooks.
    /// </summary>
    void GoOnGuide() {
        GuideStage.GetInstance().GoOnGuide();
        openAct -= GoOnGuide;
    }

    /// <summary>
    /// Waits one second after the panel is shown before switching c2 to page 1.
    /// </summary>
    IEnumerator FlyWord() {
        yield return new WaitForSeconds(1f);
        SetControllerState("c2", 1);
    }



    /// <summary>
    /// Rebuilds the component when it is missing, shows it, and on show starts FlyWord and handles
    /// the stage guide.
    /// </summary>
    public override void Show(bool b)
    {
        // 如果panel 不存在, 先创建一个.
        if (this.gcom == null || this.transform == null)
        {
            if (UIPackage.GetByName("heroget") == null)
            {
                UIPackage.AddPackage("ui/heroget");
            }
            GComponent p = UIPackage.CreateObject("heroget", "StageHeroPanel").asCom;
            GRoot.inst.AddChild(p);
            this.Init(p);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
            // Replaces all previous openAct handlers; GoOnGuide is added afterwards in the show
            // branch.
            openAct = delegate
            {
                SetControllerState("c1", 1);
            };
        }

        base.Show(b);
        if (b)
        {
            UIControlG.GetInstance().addUI(transform.gameObject);
            // Runs on the MonoComponent that Init attached, which is recreated together with the
            // panel.
            mono.StartCoroutine(FlyWord());
            //引导
            if (GuideStage.GetInstance().guideOver == false) {
                // The hook is added only when the guide singleton also has a transform.
                if (GuideStage.GetInstance().transform != null && !GuideStage.GetInstance().guideOver)
                {
                    openAct += GoOnGuide;
                }
                GameManager.GetInstance().savedata.account.guide[3]++;
                // Writes all four guide counters back at once, passing the three unchanged values
                // with the incremented one.
                GameManager.GetInstance().savedata.SetGuide(GameManager.GetInstance().savedata.account.guide[0], GameManager.GetInstance().savedata.account.guide[1], GameManager.GetInstance().savedata.account.guide[2], GameManager.GetInstance().savedata.account.guide[3]);
            }
        }
        else {
            UIControlG.GetInstance().closeUI(transform.gameObject);
            if (UIPackage.GetByName("heroget") != null)
            {
                UIPackage.RemovePackage("ui/heroget");
            }
            Dispose();
        }

    }
}

/// <summary>
/// Value bundle passed to StageHeroPanel.Refresh: the hero save and the stage before and after the
/// rise.
/// </summary>
public struct HeroStageUpInfo
{
    public HeroSave save;
    public int oldstage;
    public int nowstage;

    public HeroStageUpInfo(HeroSave save, int oldstage, int nowstage) {
        this.save = save;
        this.oldstage = oldstage;
        this.nowstage = nowstage;
    }
}


/// <summary>
/// Shows a level-up: old and new level and stats, an idle preview and the fight-power change, then
/// queues unlock panels for skills opened by the new level.
/// </summary>
public class TrainHeroPanel : GPanelBase
{
    private HeroSave herosave;
    /// <summary>
    /// Skill ids that became open between the old and new level; rebuilt on each Refresh and read
    /// in Close.
    /// </summary>
    private List<int> skillopenlist = new List<int>();
    // 物件.
    private GObject titleText;
    private GObject nameText;
    private GObject lifeText;
    private GObject attText;
    private GObject defText;
    private GObject moveText;
    private GObject LvText;
    private GObject lifeTextNow;
    private GObject attTextNow;
    private GObject defTextNow;
    private GObject moveTextNow;
    private GObject LvNowText;
    private GObject quaSprite;
    private GObject iconSprite;
    private GObject sureBtn;
    private MonoComponent mono;
    private static TrainHeroPanel _instance;

    public TrainHeroPanel()
    {
    }

    public static TrainHeroPanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new TrainHeroPanel();
        }
        return _instance;
    }

    public override void Init(GComponent c)
    {
        base.Init(c);
        ControlUITVG control = c.displayObject.gameObject.AddComponent<ControlUITVG>();

        titleText = c.GetChild("Title");
        // The "oldNum" child shows the previous level and "newNum" below shows the new one.
        LvText = c.GetChild("oldNum");
        lifeText = c.GetChild("Life");
        attText = c.GetChild("Att");
        defText = c.GetChild("Def");
        moveText = c.GetChild("Move");
        quaSprite = c.GetChild("Qua");
        iconSprite = c.GetChild("Icon");
        iconSprite.visible = true;
        LvNowText = c.GetChild("newNum");
        lifeTextNow = c.GetChild("LifeNow");
        attTextNow = c.GetChild("AttNow");
        defTextNow = c.GetChild("DefNow");
        moveTextNow = c.GetChild("MoveNow");
        sureBtn = c.GetChild("SureBtn");
        // Confirm calls Close directly; this panel has no close callback.
        sureBtn.onClick.Add(Close);

        List<TVBtnG> buttonList = new List<TVBtnG>();

        buttonList.Add(UIManager.GetInstance().AddTvBtnG(sureBtn));

        control.refreshButtonsTable(buttonList, buttonList.Count, buttonList.Count, 1, 0, 0);
        mono = c.displayObject.gameObject.AddComponent<MonoComponent>();
    }

    /// <summary>
    /// Copies the list before closing so the unlock chain gets its own list, which it shrinks as it
    /// goes, separate from the field.
    /// </summary>
    public override void Close()
    {
        List<int> openedSkills = new List<int>(skillopenlist);
        base.Close();
        // With no newly opened skills, closing ends here and no unlock panel appears.
        if (openedSkills.Count > 0) {
            showOpenSkill(openedSkills);
         }
    }

    void GoOnGuide() {
        Guide04.GetInstance().GoOnGuide();
        openAct -= GoOnGuide;
    }

    /// <summary>
    /// Takes the hero save already at its new level and the level it had before, and compares the
    /// two at the save's current step.
    /// </summary>
    public void Refresh(HeroSave _herosave, int _oldLv)
    {
        Show(true);

        // Added after Show(true) so a component rebuild, which reassigns openAct, cannot discard
        // it.
        if (Guide04.GetInstance().transform != null && !Guide04.GetInstance().guideOver)
        {
            openAct += GoOnGuide;
        }

        herosave = _herosave;

        HeroInfo _tmpHeroInfo = herosave.GetInfo();
        Attribute _tmpAtt = GameManager.GetInstance().GetHeroAttribute(_herosave);

        // The step component's c1 page is set to the save's step.
        gcom.GetChild("step").asCom.GetController("c1").selectedIndex = herosave.step;
        
        LvNowText.text = herosave.lv + "级";
        lifeTextNow.text = _tmpAtt.maxhp.ToString();
        attTextNow.text = _tmpAtt.att.ToString();
        defTextNow.text = _tmpAtt.def.ToString();
        moveTextNow.text = _tmpAtt.speed.ToString();

        List<float> listnum = new List<float>();
        listnum.Add(lifeTextNow.asTextField.width);
        listnum.Add(attTextNow.asTextField.width);
        listnum.Add(defTextNow.asTextField.width);
        listnum.Add(moveTextNow.asTextField.width);
        listnum.Sort();

        // As in the stage panel, all four new-value fields take the largest of their four widths.
        lifeTextNow.asTextField.width = listnum[3];
        attTextNow.asTextField.width = listnum[3];
        defTextNow.asTextField.width = listnum[3];
        moveTextNow.asTextField.width = listnum[3];

        GameObject go1 = null;

        if (Resources.Load("hylm/hero0" + _tmpHeroInfo.id) == null) {
            go1 = Instantiate(Resources.Load("hylm/hero01")) as GameObject;
        } else {
            go1 = Instantiate(Resources.Load("hylm/hero0" + _tmpHeroInfo.id)) as GameObject;
        }

        Destroy(go1.GetComponent<Hero>());
        SkeletonAnimation sp = go1.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
        sp.transform.localScale = new Vector3(100f, 100f, 100f);
        sp.state.SetAnimation(0, "idle", true);
        GoWrapper gw = new GoWrapper(sp.gameObject);
        iconSprite.asGraph.SetNativeObject(gw);
        Destroy(go1);

        // Old attributes use the same id and step with the old level, so only the level differs
        // between the two columns.
        Attribute _tmpOldAtt = GameManager.GetInstance().GetHeroAttribute(_herosave.id, _oldLv, _herosave.step);

        LvText.text = _oldLv+"级";
        lifeText.text = "生命：" + _tmpOldAtt.maxhp.ToString();
        attText.text = "攻击：" + _tmpOldAtt.att.ToString();
        defText.text = "防御：" + _tmpOldAtt.def.ToString();
        moveText.text = "速度：" + _tmpOldAtt.speed.ToString();

        // Passes new fight power minus old fight power, for example 1200 against 1100 gives 100.
        PowerChangePanel.GetInstance().Refresh(_tmpAtt.fightpower - _tmpOldAtt.fightpower);

        // Each list flags, by slot, whether a skill is open at that level; slot i maps to
        // skilllist[i].
        List<bool> _oldheroskilllist = GameManager.GetInstance().GetHeroSkillOpenStat(herosave.id, _oldLv, herosave.step);
        List<bool> _newheroskilllist = GameManager.GetInstance().GetHeroSkillOpenStat(herosave.id, herosave.lv, herosave.step);

        // Indexes the new list with the old list's positions, so the new list must have at least
        // as many entries.
        skillopenlist.Clear();
        for (int i = 0; i < _oldheroskilllist.Count; i++)
        {
            // Only slots closed before and open now are collected; for old T,F,F and new T,T,F
            // only skilllist[1] is added.
            if (_oldheroskilllist[i] == false && _newheroskilllist[i] == true) {
                skillopenlist.Add(_tmpHeroInfo.skilllist[i]);
            }
        }
    }

    /// <summary>
    /// Shows the unlock panels one at a time. For ids 5 and 9 it shows 5; confirming removes it,
    /// closes that panel and shows 9; confirming again empties the list and the recursion stops.
    /// </summary>
    private void showOpenSkill(List<int> _skillopenlist) {
        if (_skillopenlist.Count > 0) {
            // Passes opentype 2, so the unlock panel's title uses the skill's unlock level.
            UnlockSkillPanel.GetInstance().Refresh(herosave, _skillopenlist[0], 2, delegate {
                _skillopenlist.RemoveAt(0);
                UnlockSkillPanel.GetInstance().Close();
                showOpenSkill(_skillopenlist);
            });
        }
    }

    /// <summary>
    /// Waits one second after showing, then switches c2 to page 1.
    /// </summary>
    IEnumerator FlyWord() {
        yield return new WaitForSeconds(1f);
        SetControllerState("c2", 1);
    }

    public override void Show(bool b)
    {
        // 如果panel 不存在, 先创建一个.
        if (this.gcom == null || this.transform == null)
        {
            if (UIPackage.GetByName("heroget") == null)
            {
                UIPackage.AddPackage("ui/heroget");
            }
            GComponent p = UIPackage.CreateObject("heroget", "TrainHeroPanel").asCom;
            GRoot.inst.AddChild(p);
            this.Init(p);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
            openAct = delegate
            {
                SetControllerState("c1", 1);
            };
        }

        base.Show(b);


        if (b)
        {
            // FlyWord starts before the UI is registered with UIControlG, unlike in the stage
            // panel.
            mono.StartCoroutine(FlyWord());
            UIControlG.GetInstance().addUI(transform.gameObject);
        }
        else {
            UIControlG.GetInstance().closeUI(transform.gameObject);
            if (UIPackage.GetByName("heroget") != null)
            {
                UIPackage.RemovePackage("ui/heroget");
            }
            Dispose();
        }

    }

}


/// <summary>
/// Announces one newly opened skill for a hero, with a preview, a quality-coloured title and the
/// skill's icon, note and details.
/// </summary>
public class UnlockSkillPanel : GPanelBase
{
    // 物件.
    private GObject iconSprite;
    /// <summary>
    /// The skill component that shows the icon, note, name and attack percent.
    /// </summary>
    private GObject skillobj;

    /// <summary>
    /// Set by Refresh; TrainHeroPanel uses it to step to the next skill in its chain.
    /// </summary>
    private Action OnCloseAction;
    private GObject sureBtn;

    private static UnlockSkillPanel _instance;

    public UnlockSkillPanel()
    {
    }

    public static UnlockSkillPanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new UnlockSkillPanel();
        }
        return _instance;
    }

    public override void Init(GComponent c)
    {
        base.Init(c);
        ControlUITVG control = c.displayObject.gameObject.AddComponent<ControlUITVG>();

        sureBtn = c.GetChild("SureBtn");
        sureBtn.onClick.Add(onBackBtn);

        iconSprite = c.GetChild("Icon");

        skillobj = c.GetChild("skill");

        List<TVBtnG> buttonList = new List<TVBtnG>();

        buttonList.Add(UIManager.GetInstance().AddTvBtnG(sureBtn));

        control.refreshButtonsTable(buttonList, buttonList.Count, buttonList.Count, 1, 0, 0);
    }

    private void onBackBtn()
    {
        if (this.OnCloseAction != null)
        {
            this.OnCloseAction();
        }
        else
        {
            Close();
        }
    }

    public override void Close()
    {
        OnCloseAction = null;
        base.Close();
    }

    /// <summary>
    /// When opentype is 1 the title cites the unlock step, and any other value cites the unlock
    /// level.
    /// </summary>
    public void Refresh(HeroSave herosave,int skillid,int opentype, Action _OnCloseAction = null)
    {
        Show(true);

        OnCloseAction = _OnCloseAction;

        HeroInfo _tmpHeroInfo = herosave.GetInfo();

        GameObject go = null;

        if (Resources.Load("hylm/hero0" + _tmpHeroInfo.id) == null) {
            go = Instantiate(Resources.Load("hylm/hero01")) as GameObject;
        } else {
            go = Instantiate(Resources.Load("hylm/hero0" + _tmpHeroInfo.id)) as GameObject;
        }

        Destroy(go.GetComponent<Hero>());
        SkeletonAnimation sp = go.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
        sp.transform.localScale = new Vector3(100f, 100f, 100f);
        sp.state.SetAnimation(0, "idle", true);
        GoWrapper gw = new GoWrapper(sp.gameObject);
        iconSprite.asGraph.SetNativeObject(gw);
        Destroy(go);

        // The quality's integer value selects the c1 page directly.
        SetControllerState("c1", (int)_tmpHeroInfo.quality);
        // The colour is picked at index quality minus one, so a quality value of 2 uses the second
        // entry; only values 1 to 3 fall inside the array.
        string[] qualityStr = new string[3] { "#3DFE7C", "#C87EEE", "#FFE050" };
        SkillInfo _tmpSkillInfo = GameManager.GetInstance().localdata.GetSkillInfo(skillid);
        if (opentype == 1) {
            // The hero name is wrapped in a colour tag, then the unlock requirement from the skill
            // data is appended.
            gcom.GetChild("title").text = "[color=" + qualityStr[(int)_tmpHeroInfo.quality - 1] + "]" + _tmpHeroInfo.name + "[/color]已达到" + _tmpSkillInfo.unlockstep + "星开启技能";
        } else {
            gcom.GetChild("title").text = "[color=" + qualityStr[(int)_tmpHeroInfo.quality - 1] + "]" + _tmpHeroInfo.name + "[/color]已达到" + _tmpSkillInfo.unlocklv + "级开启技能";
        }
        // The icon is resolved from the Lib package by the skill's icon name.
        skillobj.icon = "ui://Lib/" + _tmpSkillInfo.icon;
        skillobj.text = _tmpSkillInfo.note;
        // Name, quality page and attack percent are filled only once the hero's step has reached
        // the skill's unlock step; otherwise only icon and note change.
        if (herosave.step >= _tmpSkillInfo.unlockstep)
        {
            skillobj.asCom.GetController("c1").SetSelectedIndex(0);
            skillobj.asCom.GetController("c3").SetSelectedIndex((int)_tmpHeroInfo.quality);
            skillobj.asCom.GetChild("name").asTextField.text = _tmpSkillInfo.name;
            // Fills the value variable in the title text with the percent plus a percent sign,
            // then applies the change.
            skillobj.asCom.GetChild("title").asTextField.SetVar("value", _tmpSkillInfo.attackpercent + "%").FlushVars();
        }
        
    }

    /// <summary>
    /// Unlike the other panels, sets no openAct when it builds the component.
    /// </summary>
    public override void Show(bool b)
    {
        // 如果panel 不存在, 先创建一个.
        if (this.gcom == null || this.transform == null)
        {
            if (UIPackage.GetByName("heroget") == null)
            {
                UIPackage.AddPackage("ui/heroget");
            }
            GComponent p = UIPackage.CreateObject("heroget", "UnlockSkillPanel").asCom;

            GRoot.inst.AddChild(p);
            this.Init(p);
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
            if (UIPackage.GetByName("heroget") != null)
            {
                UIPackage.RemovePackage("ui/heroget");
            }
            Dispose();
        }

    }

}


/// <summary>
/// First tutorial: a sequence of controller pages, each with a continue button, typed dialogue and
/// a speaker model, ending by opening the name panel.
/// </summary>
public class Guide01 : GPanelBase
{
    /// <summary>
    /// Types the dialogue text; its finish flag gates the continue button.
    /// </summary>
    private Typer typer;
    /// <summary>
    /// Next c1 page to open; starts at 1 on each show and is incremented in OnChanged after each
    /// page change.
    /// </summary>
    private int guideIndex;
    /// <summary>
    /// One-shot callback run on the next page change; a talking page clears it.
    /// </summary>
    private Action action;
    /// <summary>
    /// Set by openAct once the panel opens; until then Escape and Menu are ignored.
    /// </summary>
    private bool canContinue;

    private static Guide01 _instance;
    /// <summary>
    /// One ControlUITVG per c1 page; entry i-1 holds the continue button of child "i", and the last
    /// entry gets no button.
    /// </summary>
    private List<ControlUITVG> controls = new List<ControlUITVG>();
    private MonoComponent mono;
    public Guide01()
    {
        
    }

    public static Guide01 GetInstance()
    {
        if (_instance == null)
        {
            _instance = new Guide01();
        }
        return _instance;
    }

    public override void Init(GComponent c)
    {
        base.Init(c);

        // use this mini script controller the buttons
        for (var i = 0; i < GetControllerPageCount("c1"); i++)
        {
            // Adds one ControlUITVG for every page, including page 0, which has no button of its
            // own.
            controls.Add(c.displayObject.gameObject.AddComponent<ControlUITVG>());

            if (i != 0)
            {
                // Children are looked up by the page number as their name, so page 3 uses the
                // child named "3".
                GObject guideButton = c.GetChild(i.ToString()).asCom.GetChild("ContinueBtn");
                c.GetChild(i.ToString()).asCom.MakeFullScreen();
                guideButton.onClick.Add(ContinueButton);
                List<TVBtnG> buttonList = new List<TVBtnG>();

                buttonList.Add(UIManager.GetInstance().AddTvBtnG(guideButton));

                controls[i-1].refreshButtonsTable(buttonList, 1, 1, 1, 0, 0);
            } 
        }

        // The MonoComponent calls this panel's Update each frame.
        mono = gcom.displayObject.gameObject.AddComponent<MonoComponent>();
        mono.OnUpdate = this.Update;
        typer = gcom.displayObject.gameObject.AddComponent<Typer>();
    }


    /// <summary>
    /// Escape or Menu quits through MainMenu, but only after opening and only while the notice
    /// panel is missing or hidden.
    /// </summary>
    private void Update() {
        if (canContinue && (ControlUITVG.GetKeyDownForChannel(KeyCode.Escape) || ControlUITVG.GetKeyDownForChannel(KeyCode.Menu)))
        {
            if (NoticePanel.GetInstance().gcom == null || NoticePanel.GetInstance().gcom.visible == false)
            {
                MainMenu.GetInstance().Quit(false);
            }
        }
    }

    /// <summary>
    /// Clicks while text is still typing do nothing. With three pages the first click opens page 1,
    /// the next opens page 2, and the third hides the last continue button and shows the name
    /// panel.
    /// </summary>
    private void ContinueButton()
    {
        //every time the button is clicked..
        if (typer.finish) { //if the dialogue is finish typing 
            // Reached once every control has been used, meaning guideIndex has passed the last
            // page.
            if (guideIndex >= controls.Count)
            {
                gcom.GetChildAt(guideIndex - 1).asCom.GetChild("ContinueBtn").visible = false;
                NamePanel.GetInstance().Show(true);
               
            }
            else
            {
                if (guideIndex >= 1)
                {
                    // Unregisters the previous control before moving to the next page.
                    UIControlG.GetInstance().closeUI(controls[guideIndex - 1].gameObject);
                }
                
                // Changing the page fires OnChanged, which registers the next control and advances
                // guideIndex.
                SetControllerState("c1", guideIndex);
            }
        }
    }

    /// <summary>
    /// Runs on every c1 page change: it runs the pending action, registers the control for the new
    /// page, sets up dialogue on talking pages, then advances guideIndex.
    /// </summary>
    private void OnChanged() { 
        if (action != null)
        {
            action();
        }
         UIControlG.GetInstance().addUI(controls[guideIndex].gameObject);
        if (GetControllerNowName("c1").StartsWith("说话")) //if the current slide is a talking one
        {
            action = null;
            // The third argument is true, and the page's own continue button is passed to the
            // typer with its text field.
            typer.SetComponent(gcom.GetChildAt(guideIndex).asCom.GetChild("title").asTextField, gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom, true);
            typer.StartType(gcom.GetChildAt(guideIndex).asCom.GetChild("title").asTextField.text, null);
            // The prefab path comes from the text of the page's leaderID field.
            GameObject go1 = Instantiate(Resources.Load("hylm/" + gcom.GetChildAt(guideIndex).asCom.GetChild("leaderID").asTextField.text)) as GameObject;

            SkeletonAnimation sp = go1.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
            sp.transform.localScale = new Vector3(120f, 120f, 120f);
            // Every speaker except "leader" loops idle and switches its page's c2 to page 1.
            if (!gcom.GetChildAt(guideIndex).asCom.GetChild("leaderID").asTextField.text.Equals("leader")) {
                sp.state.SetAnimation(0, "idle", true);
                gcom.GetChildAt(guideIndex).asCom.GetController("c2").selectedIndex = 1;
            }
            // Time scale 0 freezes the skeleton on its current pose.
            sp.timeScale = 0;
            GoWrapper gw = new GoWrapper(sp.gameObject);

            // The skeleton is wrapped into the page's leader graph before its root instance is
            // destroyed.
            gcom.GetChildAt(guideIndex).asCom.GetChild("leader").asGraph.SetNativeObject(gw);
            Destroy(go1);
        }
        guideIndex++;
    }

    /// <summary>
    /// Opens the level chooser at the save's NewLevelID, passing false.
    /// </summary>
    void Battle()
    {
        ChooseLevelPanel.GetInstance().RefreshWithLevelID(GameManager.GetInstance().savedata.NewLevelID, false);
    }

    public override void Show(bool b)
    {
        if (gcom == null || transform == null)
        {
            // Unlike the hero panels, the guide package is added without checking whether it is
            // already loaded.
            UIPackage.AddPackage("ui/guide");
            GComponent p = UIPackage.CreateObject("guide", "guide01").asCom;
            GRoot.inst.AddChild(p);
            // A sorting order of 450 draws the guide over components with a lower sorting order.
            p.sortingOrder = 450;
            this.Init(p);
            gcom.fairyBatching = true;
            // Opening runs ContinueButton once, which moves to page 1, and then enables the
            // back-key check.
            openAct = ContinueButton;
            openAct += delegate
            {
                canContinue = true;
            };
        }

        base.Show(b);
        
        if (b)
        {
            MainMenu.GetInstance().gcom.GetTransition("openEye").Play();
            MainMenu.GetInstance().HideHero(true);
            // Each show restarts at page 1 and registers control 0.
            guideIndex = 1;
            UIControlG.GetInstance().addUI(controls[0].gameObject);
            GetController("c1").onChanged.Add(OnChanged); //SETUP CONTROLLER
        }
        else {
            // Unregisters the control used for the last page reached.
            UIControlG.GetInstance().closeUI(controls[guideIndex-1].gameObject);

            UIPackage.RemovePackage("ui/guide");
            // Advances the first guide counter and saves all four counters together.
            GameManager.GetInstance().savedata.account.guide[0]++;
            GameManager.GetInstance().savedata.SetGuide(GameManager.GetInstance().savedata.account.guide[0], GameManager.GetInstance().savedata.account.guide[1], GameManager.GetInstance().savedata.account.guide[2], GameManager.GetInstance().savedata.account.guide[3]);

            Dispose();
        }
    }
}
