/*
 * Runs the arena tutorial overlay, built from the guideArena component with one child per page of
 * controller c1. Show(true) sets up page 0 and subscribes OnChanged to c1. Each click on a page's
 * ContinueBtn, accepted once typing has finished, moves c1 to the next page, whose OnChanged first
 * runs any step queued by the previous page. Only dialogue pages are prepared, and a page whose
 * name ends with the rules suffix queues ShowDes, which opens the arena rules and hides the
 * overlay until GoOnGuide resumes it. Past the last page, Show(false) bumps account.guide[1] and
 * saves, and GuideOver hides the rank notes and selects the battle button.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using About;
public class GuideArena : GPanelBase
{

	private Typer typer;
	private int guideIndex;
	private System.Action action;
	private float timeScale;

    #region EquipPanel
    private static GuideArena _instance;
    private List<ControlUITVG> controls = new List<ControlUITVG>();
    public bool guideOver = true;
    public bool actionGuide = true;

    public GuideArena()
    {

    }
    public static GuideArena GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GuideArena();
        }
        return _instance; 
    }



    public override void Init(GComponent c)
    {
		base.Init (c);
        controls.Clear();
        for (int i = 0; i < GetControllerPageCount("c1"); i++)
        {
            controls.Add(c.displayObject.gameObject.AddComponent<ControlUITVG>());
            GObject continueBtn = c.GetChildAt(i).asCom.GetChild("ContinueBtn");
            c.GetChildAt(i).asCom.MakeFullScreen();
            continueBtn.onClick.Add(ContinueButton);
            List<TVBtnG> list = new List<TVBtnG>();
            list.Add(UIManager.GetInstance().AddTvBtnG(continueBtn));
                // Each page's control also gets its ContinueBtn, registered a second time, as its
                // back button.
                controls[i].backBtn = UIManager.GetInstance().AddTvBtnG(continueBtn);
            controls[i].refreshButtonsTable(list, 1, 1, 1, 0, 0);
                

        }
        typer = gcom.displayObject.gameObject.AddComponent<Typer>();

    }

    void ContinueButton()
    {
        // Ignored until the current title has finished typing.
        if (typer.finish)
        {
            // guideIndex is one past the page on screen, so reaching controls.Count means the last
            // page was already set up.
            if (guideIndex >= controls.Count)
            {
                Show(false);
                GuideOver();
            }
            else
            {
                if (guideIndex >= 1)
                {
                    UIControlG.GetInstance().closeUI(controls[guideIndex-1].gameObject);
                }
                SetControllerState("c1", guideIndex);
                


            }
        }




    }

    void OnChanged()
    {
        if (action != null)
        {
            action();
            action = null;
        }
        // ShowDes hides the overlay; returning here leaves guideIndex unchanged, so GoOnGuide sets
        // up the same page.
        if (!gcom.visible)
            return;
        if (controls[guideIndex] != UIControlG.NowShowControlUITV)
        {
            UIControlG.GetInstance().addUI(controls[guideIndex].gameObject);
        }

        if (GetControllerNowName("c1").StartsWith("说"))
        {
            action = null;
            typer.SetComponent(gcom.GetChildAt(guideIndex).asCom.GetChild("title").asTextField, gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom, true);
            typer.StartType(gcom.GetChildAt(guideIndex).asCom.GetChild("title").asTextField.text, null);

            GameObject leader = Instantiate(Resources.Load("hylm/" + gcom.GetChildAt(guideIndex).asCom.GetChild("leaderID").asTextField.text)) as GameObject;
            SkeletonAnimation spineanim = leader.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
            spineanim.transform.localScale = new Vector3(120, 120, 120);
            if (!gcom.GetChildAt(guideIndex).asCom.GetChild("leaderID").asTextField.text.Equals("leader"))
            {
                spineanim.state.SetAnimation(0, "idle", true);
                gcom.GetChildAt(guideIndex).asCom.GetController("c2").selectedIndex = 1;
            }

            spineanim.timeScale = 0;
            var wrapper = new GoWrapper(spineanim.gameObject);
            gcom.GetChildAt(guideIndex).asCom.GetChild("leader").asGraph.SetNativeObject(wrapper);
            Destroy(leader);

            // Set after the dialogue setup, overriding the reset above, so ShowDes runs when the
            // player leaves this page.
            if (GetControllerNowName("c1").EndsWith("打开规则说明"))
            {
                action = ShowDes;
            }




        }

        guideIndex++;
    }

    void ShowDes()
    {
        ArenaPanel.GetInstance().ShowDes();
        gcom.visible = false;
    }

	void GuideOver()
	{
        RankNotePanel.GetInstance().Show(false);
        // Moves arena key focus to the TVBtnG on the arena's BattleBtn.
        ArenaPanel.GetInstance().control.ChangeChooseBtn(ArenaPanel.GetInstance().gcom.GetChild("BattleBtn").displayObject.gameObject.GetComponent<TVBtnG>());
	}

    public void GoOnGuide()
    {
        gcom.visible = true;
        OnChanged();
    }
	public override void Show (bool b)
	{
		if (gcom == null || transform == null)
		{
			UIPackage.AddPackage("ui/guide");
			var c = UIPackage.CreateObject("guide", "guideArena").asCom;
			GRoot.inst.AddChild(c);
			c.sortingOrder = 450;
			Init(c);
            gcom.fairyBatching = true;
        }
		base.Show (b);
		if (b)
		{
            guideOver = false;
			guideIndex = 0;
			OnChanged();
            UIControlG.GetInstance().addUI(controls[0].gameObject);
            GetController("c1").onChanged.Add(OnChanged);
            
		}
		else
		{
            guideOver = true;
            // Closes the control of the last page set up.
            UIControlG.GetInstance().closeUI(controls[guideIndex-1].gameObject);
            UIPackage.RemovePackage("ui/guide");
            // Arena progress is kept in guide slot 1; SetGuide saves all four slots.
            GameManager.GetInstance().savedata.account.guide[1] += 1;
            GameManager.GetInstance().savedata.SetGuide(GameManager.GetInstance().savedata.account.guide[0], GameManager.GetInstance().savedata.account.guide[1],
                GameManager.GetInstance().savedata.account.guide[2], GameManager.GetInstance().savedata.account.guide[3]);
            Dispose();
		}

	}





    #endregion

}
