/*
 * Runs a step-by-step tutorial overlay. Each page of controller c1 is the matching child component
 * of the root, and each page has its own ContinueBtn and ControlUITVG input handler. Show(true)
 * builds the panel, resets guideIndex to 0 and calls OnChanged directly for the first page. After
 * that, each ContinueButton press selects c1 page guideIndex, and the c1 listener runs OnChanged,
 * which sets that page up and advances guideIndex. Some pages leave a deferred action that hides
 * the overlay and opens PubPanel on the next change; GoOnGuide later shows it again and reruns
 * OnChanged for the same page.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using DG.Tweening;

public class GuideStage : GPanelBase
{
    /// <summary>
    /// One ControlUITVG per c1 page, in page order, all added to the same root game object;
    /// controls[i] handles input for child i.
    /// </summary>
    List<ControlUITVG> controls = new List<ControlUITVG>();
    Typer typer;
    /// <summary>
    /// Index of the next page to set up: OnChanged prepares page guideIndex and then increments it,
    /// so between presses it is one past the page on screen.
    /// </summary>
    int guideIndex;
    /// <summary>
    /// Step left by a page and run at the start of the next OnChanged, before the visibility check.
    /// </summary>
    System.Action action;
    public int heroIndex = 0;
    public bool guideOver = true;
    MonoComponent mono;
    float timeScale;

    static GuideStage _instance;
    public static GuideStage GetInstance()
    {
        if (_instance == null)
            _instance = new GuideStage();
        return _instance;
    }
    public override void Init(GComponent c)
    {
        base.Init(c);
        controls.Clear();
        for (int i = 0; i < GetControllerPageCount("c1"); i++)
        {
            controls.Add(c.displayObject.gameObject.AddComponent<ControlUITVG>());
            GObject continueBtn = c.GetChildAt(i).asCom.GetChild("ContinueBtn");
            c.GetChildAt(i).asCom.MakeFullScreen();
            continueBtn.onClick.Add(() =>
            {
                ContinueButton();
            });
            List<TVBtnG> tlist = new List<TVBtnG>();
            tlist.Add(UIManager.GetInstance().AddTvBtnG(continueBtn));
            controls[i].refreshButtonsTable(tlist, 1);
        }
        typer = gcom.displayObject.gameObject.AddComponent<Typer>();
        mono = gcom.displayObject.gameObject.AddComponent<MonoComponent>();
        mono.OnUpdate += Update;
    }

    void Update()
    {
        if (ControlUITVG.GetKeyDownForChannel(KeyCode.Escape) || ControlUITVG.GetKeyDownForChannel(KeyCode.JoystickButton1))
        {
            if (NoticePanel.GetInstance().gcom == null || NoticePanel.GetInstance().gcom.visible == false)
            {
                MainMenu.GetInstance().Quit(false);
            }
        }
    }

    void ContinueButton()
    {
        // Presses are ignored until the Typer reports its text finished.
        if(typer.finish)
        {
            // Example with three pages: after Show(true) guideIndex is 1; one press closes
            // controls[0] and selects page 1, the next closes controls[1] and selects page 2,
            // leaving guideIndex at 3, so a third press hides the panel.
            if (guideIndex >= controls.Count)
            {
                Show(false);

                GuideOver();
                return;
            }else if(guideIndex >= 1)
            {
                UIControlG.GetInstance().closeUI(controls[guideIndex - 1].gameObject);
            }
            SetControllerState("c1", guideIndex);
        }
    }

    void OnChanged()
    {
        // The pending action runs on the press that leaves its page, and clearing it keeps it from
        // running twice.
        if (action != null)
        {
            action();
            action = null;
        }
        // When the action has hidden the panel, this returns before guideIndex advances, so
        // GoOnGuide can rerun the same page.
        if (!gcom.visible)
        {
            return;
        }
        UIControlG.GetInstance().addUI(controls[guideIndex].gameObject);
        if (GetControllerNowName("c1").StartsWith("说"))
        {
            action = null;
            typer.SetComponent(gcom.GetChildAt(guideIndex).asCom.GetChild("title").asTextField, gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom, true);
            typer.StartType(gcom.GetChildAt(guideIndex).asCom.GetChild("title").asTextField.text, null);
            // The prefab path comes from the page's leaderID text; for any value other than
            // leader, the idle loop is set and the page's c2 goes to 1.
            GameObject leaderObject = Object.Instantiate(Resources.Load("hylm/" + gcom.GetChildAt(guideIndex).asCom.GetChild("leaderID").asTextField.text)) as GameObject;
            SkeletonAnimation leader = leaderObject.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
            leader.transform.localScale = new Vector3(120, 120, 120);
            if(gcom.GetChildAt(guideIndex).asCom.GetChild("leaderID").asTextField.text.Equals("leader") == false)
            {
                leader.state.SetAnimation(0, "idle", true);

                gcom.GetChildAt(guideIndex).asCom.GetController("c2").selectedIndex = 1;
            }
            leader.timeScale = 0;

            GoWrapper wrapper = new GoWrapper(leader.gameObject);
            gcom.GetChildAt(guideIndex).asCom.GetChild("leader").asGraph.SetNativeObject(wrapper);
            Object.Destroy(leaderObject);
        }else  if (GetControllerNowName("c1").StartsWith("引导进入召唤"))
        {
            action = GotoPubPanel;
            // Moving ContinueBtn onto MainMenu's pub button puts the press where that button is;
            // the next change then opens PubPanel.
            gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.position = MainMenu.GetInstance().pubbtn.LocalToRoot(Vector2.zero, GRoot.inst);
        }else if (GetControllerNowName("c1").StartsWith("免费金币召唤"))
        {
            action = GoPub;
            gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.position = PubPanel.GetInstance().gcom.GetChild("coinBtn").LocalToRoot(Vector2.zero, GRoot.inst);
        }
        guideIndex ++;
    }

    void GotoPubPanel()
    {
        gcom.visible = false;
        PubPanel.GetInstance().Show(true);
    }
    void GoPub()
    {
        gcom.visible = false;
        PubPanel.GetInstance().coinBuyAction(true);
    }

    void GuideOver()
    {
    }

    public void GoOnGuide()
    {
        gcom.visible = true;
        OnChanged();
    }

    public override void Show(bool b)
    {
        if (gcom == null || transform == null)
        {
            UIPackage.AddPackage("ui/guide");
            UIPackage.AddPackage("ui/pub");
            GComponent tempCom = UIPackage.CreateObject("guide", "guideStage").asCom;
            GRoot.inst.AddChild(tempCom);
            tempCom.sortingOrder = 450;
            Init(tempCom);

            gcom.fairyBatching = true;

        }
        base.Show(b);
        if (b)
        {
            guideOver = false;
            MainMenu.GetInstance().HideHero(true);
            guideIndex = 0;
            OnChanged();
            UIControlG.GetInstance().addUI(controls[0].gameObject);
            // The listener is added after the direct OnChanged call, so the first page is not set
            // up twice.
            GetController("c1").onChanged.Add(OnChanged);
        }
        else
        {
            MainMenu.GetInstance().HideHero(false);
            guideOver = true;
            // Expects guideIndex to be at least 1, which the first OnChanged in Show(true)
            // provides; only ui/guide is unloaded here.
            UIControlG.GetInstance().closeUI(controls[guideIndex - 1].gameObject);
            UIPackage.RemovePackage("ui/guide");

            Dispose();
        }
    }
}
