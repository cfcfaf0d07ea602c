using System;
using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// The battle overlay (package battle, "BattlePanel"): the wave number, the boss health bar, the
/// special-attack look with the skill banner, and the result with its OK button. Health bars and
/// speech bubbles of the units are added to it.
/// </summary>
public class BattlePanel : GPanelBase
{
    static BattlePanel _instance;
    public static BattlePanel GetInstance()
    {
        if (_instance == null)
            _instance = new BattlePanel();
        return _instance;
    }

    /// <summary>The boss's health bar while a boss is alive.</summary>
    public GProgressBar bossHp;
    public SkillPanel skillpanel;
    ControlUITVG control;
    TVBtnG okBtn;
    Action okAction;

    public override void Init(GComponent c)
    {
        base.Init(c);
        control = c.displayObject.gameObject.AddComponent<ControlUITVG>();
        skillpanel = new SkillPanel();
        skillpanel.Init(c.GetChild("skillpanel").asCom);
        GObject ok = c.GetChild("result").asCom.GetChild("OkBtn");
        ok.onClick.Add(OkClick);
        okBtn = UIManager.GetInstance().AddTvBtnG(ok);
    }

    /// <summary>Enters or leaves the special-attack look (page "skill" of c1 shows the banner).</summary>
    public void SkillMode(bool b)
    {
        SetControllerState("c1", b ? 1 : 0);
    }

    /// <summary>Shows "wave n/total".</summary>
    public void SetRound(int n, int total)
    {
        gcom.GetChild("round").text = "第" + n + "/" + total + "波";
    }

    /// <summary>Shows the result (win or lose, the stars, the rewards); OK or back runs onOk once.</summary>
    public void ShowResult(bool win, int stars, List<Reward> rewards, Action onOk)
    {
        SkillMode(false);
        GComponent result = gcom.GetChild("result").asCom;
        result.visible = true;
        result.GetController("c1").selectedIndex = win ? 0 : 1;
        result.GetChild("star").text = new string('★', stars) + new string('☆', 3 - stars);
        List<string> lines = rewards.ConvertAll(r => r.GetDescribe());
        result.GetChild("reward").text = string.Join("\n", lines);
        okAction = onOk;
        control.backBtn = okBtn;
        control.refreshButtonsTable(new List<TVBtnG> { okBtn }, 1);
    }

    void OkClick()
    {
        Action act = okAction;
        okAction = null;
        if (act != null)
            act();
    }

    public override void Show(bool b)
    {
        if (b && (gcom == null || transform == null))
        {
            UIPackage.AddPackage("ui/battle");
            GComponent c = UIPackage.CreateObject("battle", "BattlePanel").asCom;
            GRoot.inst.AddChild(c);
            Init(c);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
        }
        if (gcom == null)
            return;
        base.Show(b);
        if (b)
        {
            UIControlG.GetInstance().changeUIImmediatly(transform.gameObject);
        }
        else
        {
            bossHp = null;
            okAction = null;
            Dispose();
        }
    }
}

/// <summary>
/// The banner that announces a special attack: the caster's icon and the skill name, on the player's
/// or the enemy's side (c1: 0 player, 1 enemy); it plays "open" on each skill.
/// </summary>
public class SkillPanel : GPanelBase
{
    public void Refresh(string icon, bool isPlayerSide, string skillName)
    {
        SetControllerState("c1", isPlayerSide ? 0 : 1);
        gcom.GetChild("icon").icon = "ui://Lib/" + icon;
        gcom.GetChild("title").text = skillName;
        Transition open = gcom.GetTransition("open");
        if (open != null)
            open.Play();
    }
}

/// <summary>
/// The overlay of the opening cutscene and of the tutorial battle (view: guide's "GuideBattlePanel"):
/// the story text (wordsText), the skip button (closebtn, running backaction), a continue button
/// (showOkBtn), the dialogue (transitions t0 text in, t1 text out, t2 dialogue in, t3 to battle) and
/// the skill banner of the tutorial battle. The back key skips while the skip button shows, else
/// asks to quit.
/// </summary>
public class GuideBattlePanel : GPanelBase
{
    static GuideBattlePanel _instance;
    public static GuideBattlePanel GetInstance()
    {
        if (_instance == null)
            _instance = new GuideBattlePanel();
        return _instance;
    }

    public GObject wordsText;
    /// <summary>The skip button.</summary>
    public GObject closebtn;
    /// <summary>Runs on the skip button.</summary>
    public Action backaction;
    /// <summary>Set when the dialogue has come in (transition "t2").</summary>
    public bool dialogOver;
    public SkillPanel skillpanel;
    ControlUITVG control;
    GObject okbtn;
    Action okAction;

    public override void Init(GComponent c)
    {
        base.Init(c);
        control = c.displayObject.gameObject.AddComponent<ControlUITVG>();
        control.backAction = Back;
        wordsText = c.GetChild("wordsText");
        closebtn = c.GetChild("closebtn");
        closebtn.onClick.Add(Skip);
        okbtn = c.GetChild("okbtn");
        okbtn.onClick.Add(OkClick);
        skillpanel = new SkillPanel();
        skillpanel.Init(c.GetChild("skillpanel").asCom);
    }

    void Skip()
    {
        if (backaction != null)
            backaction();
    }

    void Back()
    {
        if (backaction != null && closebtn.visible)
            backaction();
        else
            MainMenu.GetInstance().Quit(false);
    }

    /// <summary>The remote's buttons: continue and skip, those showing.</summary>
    void RefreshButtons()
    {
        List<TVBtnG> list = new List<TVBtnG>();
        if (okbtn.visible)
            list.Add(UIManager.GetInstance().AddTvBtnG(okbtn));
        if (closebtn.visible)
            list.Add(UIManager.GetInstance().AddTvBtnG(closebtn));
        control.refreshButtonsTable(list, list.Count, list.Count, 1, 0, 0);
    }

    /// <summary>Shows the overlay (mode 0, the opening, is the only one) with its skip button; onBack runs on skip.</summary>
    public void Refresh(int mode, Action onBack)
    {
        Show(true);
        backaction = onBack;
        dialogOver = false;
        okbtn.visible = false;
        closebtn.visible = true;
        RefreshButtons();
    }

    /// <summary>Hides the skip button.</summary>
    public void HideCloseBtn()
    {
        closebtn.visible = false;
        RefreshButtons();
    }

    /// <summary>Shows a continue button that runs onOk once.</summary>
    public void showOkBtn(Action onOk)
    {
        okAction = onOk;
        okbtn.visible = true;
        RefreshButtons();
    }

    void OkClick()
    {
        Action act = okAction;
        okAction = null;
        okbtn.visible = false;
        RefreshButtons();
        if (act != null)
            act();
    }

    public override void Show(bool b)
    {
        if (b && (gcom == null || transform == null))
        {
            UIPackage.AddPackage("ui/guide");
            GComponent c = UIPackage.CreateObject("guide", "GuideBattlePanel").asCom;
            GRoot.inst.AddChild(c);
            c.sortingOrder = 400;
            Init(c);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
            UIControlG.GetInstance().addUI(transform.gameObject);
        }
        if (gcom == null)
            return;
        base.Show(b);
        if (!b)
        {
            UIControlG.GetInstance().closeUI(transform.gameObject);
            Dispose();
        }
    }
}
