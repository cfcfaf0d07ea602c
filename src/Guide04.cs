/*
 * Runs a step-by-step tutorial overlay whose pages are the pages of controller c1 on the guide04
 * component, each page being one child that holds a ContinueBtn. Show(true) builds the overlay
 * once, sets up page 0 and subscribes OnChanged to c1. Each accepted ContinueButton click moves c1
 * to guideIndex, which fires OnChanged. OnChanged first runs the step queued by the previous page,
 * then prepares the new page: dialogue pages type their title and show a character, and other
 * pages move ContinueBtn over a real menu button and queue the matching action. After the last
 * page, Show(false) records progress in account.guide[0] and disposes the overlay.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using About;
public class Guide04 : GPanelBase
{

	/// <summary>
	/// Types each dialogue page's title; ContinueButton ignores clicks until it reports finish.
	/// </summary>
	private Typer typer;
	/// <summary>
	/// Index of the next page to set up: OnChanged increments it after preparing a page, so it
	/// stays one ahead of the page on screen.
	/// </summary>
	private int guideIndex;
	/// <summary>
	/// Step queued by one page and run at the start of the next OnChanged, so the real UI reacts
	/// only after the player advances.
	/// </summary>
	private System.Action action;
	private float timeScale;
	/// <summary>
	/// Hosts the per-frame Update callback that watches the back keys.
	/// </summary>
	private MonoComponent mono;

    #region EquipPanel
    private static Guide04 _instance;
    /// <summary>
    /// One ControlUITVG per c1 page, in page order, registered with UIControlG while its page is
    /// shown.
    /// </summary>
    private List<ControlUITVG> controls = new List<ControlUITVG>();

    /// <summary>
    /// Set false by Show(true) and back to true by Show(false).
    /// </summary>
    public bool guideOver = true;
    public Guide04()
    {

    }
    public static Guide04 GetInstance()
    {
        if (_instance == null)
        {
            _instance = new Guide04();
        }
        return _instance; 
    }



    public override void Init(GComponent c)
    {
		base.Init (c);
        controls.Clear();
        // Page i of c1 is paired with child i of the component, and each page gets its own
        // key-navigation control holding only its ContinueBtn.
        for (int i = 0; i < GetControllerPageCount("c1"); i++)
        {
            controls.Add(c.displayObject.gameObject.AddComponent<ControlUITVG>());
            GObject continueBtn = c.GetChildAt(i).asCom.GetChild("ContinueBtn");
                c.GetChildAt(i).asCom.MakeFullScreen();
            continueBtn.onClick.Add(ContinueButton);
            List<TVBtnG> list = new List<TVBtnG>();
            list.Add(UIManager.GetInstance().AddTvBtnG(continueBtn));
            controls[i].refreshButtonsTable(list, 1, 1, 1, 0, 0);

        }


        typer = gcom.displayObject.gameObject.AddComponent<Typer>();
        mono = gcom.displayObject.gameObject.AddComponent<MonoComponent>();

        mono.OnUpdate = Update;

    }

    void Update()
    {
        // Escape or Backspace quits through the main menu, unless a NoticePanel is visible.
        if (ControlUITVG.GetKeyDownForChannel(KeyCode.Escape) || ControlUITVG.GetKeyDownForChannel(KeyCode.Backspace))
        {
            if (NoticePanel.GetInstance().gcom == null || !NoticePanel.GetInstance().gcom.visible)
            {
                MainMenu.GetInstance().Quit(false);
            }
            
        }
    }

    void ContinueButton()
    {
        // Clicks are ignored while the dialogue is still typing.
        if (typer.finish)
        {
            // Example with 5 pages: setting up page 4 left guideIndex at 5, so this click ends the
            // guide instead of selecting a page.
            if (guideIndex >= controls.Count)
            {
                Show(false);
                GuideOver();
            }
            else
            {
                if (guideIndex >= 1)
                {
                    // Unregisters the control of the page being left before c1 switches.
                    UIControlG.GetInstance().closeUI(controls[guideIndex-1].gameObject);
                }
                // Changing c1 fires OnChanged through the subscription made in Show(true).
                SetControllerState("c1", guideIndex);
                


            }
        }




    }

    void OnChanged()
    {
        // guideIndex already points at the new page here, so queued steps that touch
        // gcom.GetChildAt(guideIndex) edit the page about to be set up.
        if (action != null)
        {
            action();
            action = null;
        }
        // A queued step may hide the overlay so the real panel can act; setup then stops without
        // advancing guideIndex, and GoOnGuide later shows the overlay and repeats this call for
        // the same page.
        if (!gcom.visible)
            return;
        // Avoids registering the control again when it is already the one UIControlG shows.
        if (controls[guideIndex] != UIControlG.NowShowControlUITV)
        {
            UIControlG.GetInstance().addUI(controls[guideIndex].gameObject);
        }

        if (GetControllerNowName("c1").StartsWith("说"))
        {
            action = null;
            typer.SetComponent(gcom.GetChildAt(guideIndex).asCom.GetChild("title").asTextField, gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom, true);
            typer.StartType(gcom.GetChildAt(guideIndex).asCom.GetChild("title").asTextField.text, null);

            // Loads the prefab named by the page's leaderID text under hylm/, hands its skeleton
            // child to the page's leader graph through a GoWrapper, then destroys the loaded root.
            GameObject leader = Instantiate(Resources.Load("hylm/" + gcom.GetChildAt(guideIndex).asCom.GetChild("leaderID").asTextField.text)) as GameObject;
            SkeletonAnimation spineanim = leader.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
            spineanim.transform.localScale = new Vector3(120, 120, 120);
            // Any leaderID other than leader gets a looping idle animation and has c2 set to 1.
            if (!gcom.GetChildAt(guideIndex).asCom.GetChild("leaderID").asTextField.text.Equals("leader"))
            {
                spineanim.state.SetAnimation(0, "idle", true);
                gcom.GetChildAt(guideIndex).asCom.GetController("c2").selectedIndex = 1;
            }

            // Timescale 0 holds the skeleton still.
            spineanim.timeScale = 0;
            var wrapper = new GoWrapper(spineanim.gameObject);
            gcom.GetChildAt(guideIndex).asCom.GetChild("leader").asGraph.SetNativeObject(wrapper);
            Destroy(leader);


        }
        else if(GetControllerNowName("c1").StartsWith("引导进入训练场"))
        {
                // LocalToRoot of the origin gives the target's top-left in GRoot space, so
                // ContinueBtn covers the real training button.
                gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.position = MainMenu.GetInstance().trainbtn.LocalToRoot(Vector2.zero, GRoot.inst);
            action = GotoTrain;
        }
        else if(GetControllerNowName("c1").StartsWith("引导免费解锁"))
        {
            action = FreeTrain;
            gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.position = TrainPanel.GetInstance().posList[0].islock.LocalToRoot(Vector2.zero, GRoot.inst);
        
        }
        else if (GetControllerNowName("c1").StartsWith("进入训练场"))
        {
            // Covers the unlocked marker of the first slot; the queued GoTrain then clicks that
            // slot.
            gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.position = TrainPanel.GetInstance().posList[0].isunlock.LocalToRoot(Vector2.zero, GRoot.inst);
            action = GoTrain;
        }
        else if (GetControllerNowName("c1").StartsWith("选择战斗娘"))
        {
            // UpToLvHeroSave runs for the first hero button's save as soon as this page is set up,
            // before any click.
            GameManager.GetInstance().savedata.UpToLvHeroSave(ChooseHeroPanel.GetInstance().btnlist[0].herosave.id,1);
            gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.position = ChooseHeroPanel.GetInstance().btnlist[0].gcom.LocalToRoot(Vector2.zero, GRoot.inst);
            action = ChooseHero;
        }
        else if (GetControllerNowName("c1").StartsWith("引导快速完成"))
        {
            action = QuickTrain;
            gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.position = TrainDetailPanel.GetInstance().quickbtn.LocalToRoot(Vector2.zero, GRoot.inst);
        }

        guideIndex++;
    }

    void QuickTrain()
    {
        // Hides the overlay while the quick-finish flow runs; the guide stays paused until
        // GoOnGuide.
        gcom.visible = false;
        TrainDetailPanel.GetInstance().QuickBtnAction(true);
    }

    void ChooseHero()
    {
        ChooseHeroPanel.GetInstance().ClickHero(ChooseHeroPanel.GetInstance().btnlist[0].herosave);
        gcom.visible = false;
    }
    /// <summary>
    /// Runs while the page after the slot step is being set up: clicks the first training slot,
    /// then gives that page's ContinueBtn its tvchoose index 1 and the first hero button's pos
    /// text.
    /// </summary>
    void GoTrain()
    {
        TrainPanel.GetInstance().posList[0].OnClick();
        gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.GetController("tvchoose").selectedIndex = 1;
        gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.GetChild("pos").text = ChooseHeroPanel.GetInstance().btnlist[0].gcom.GetChild("pos").text; 
        

    }

    void GotoTrain()
    {
        TrainPanel.GetInstance().Show(true);
        // Opens the training panel and calls Lock on its first slot; FreeTrain later calls Unlock
        // on the same slot.
        TrainPanel.GetInstance().posList[0].Lock();
        
    }

    void FreeTrain()
    {
        TrainPanel.GetInstance().posList[0].Unlock();
    }

	void GuideOver()
	{
	}

    public void GoOnGuide()
    {
        gcom.visible = true;
        OnChanged();
    }
	public override void Show (bool b)
	{
		// On first use, loads the guide, choosehero and train packages and creates the overlay at
		// sort order 450.
		if (gcom == null || transform == null)
		{
			UIPackage.AddPackage("ui/guide");
            UIPackage.AddPackage("ui/choosehero");
            UIPackage.AddPackage("ui/train");
			var c = UIPackage.CreateObject("guide", "guide04").asCom;
			GRoot.inst.AddChild(c);
			c.sortingOrder = 450;
			Init(c);
            gcom.fairyBatching = true;
		}
		base.Show (b);
		if (b)
		{
            guideOver = false;
            MainMenu.GetInstance().HideHero(true);
			guideIndex = 0;
			// Page 0 is set up by a direct call, leaving guideIndex at 1; OnChanged is subscribed
			// only afterwards.
			OnChanged();
            UIControlG.GetInstance().addUI(controls[0].gameObject);
            GetController("c1").onChanged.Add(OnChanged);
            
		}
		else
		{
            MainMenu.GetInstance().HideHero(false);
            guideOver = true;
            // guideIndex-1 is the last page set up, whose control is still registered.
            UIControlG.GetInstance().closeUI(controls[guideIndex-1].gameObject);
            UIPackage.RemovePackage("ui/guide");
            // Counts one more pass of this guide in slot 0 and saves all four guide counters
            // together.
            GameManager.GetInstance().savedata.account.guide[0] +=  1;
            GameManager.GetInstance().savedata.SetGuide(GameManager.GetInstance().savedata.account.guide[0], GameManager.GetInstance().savedata.account.guide[1],
                GameManager.GetInstance().savedata.account.guide[2], GameManager.GetInstance().savedata.account.guide[3]);
            Dispose();
		}

	}


    #endregion

}
