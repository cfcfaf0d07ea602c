/*
 * Runs the equipment and summoning tutorial overlay, with one child of the guideEquip component
 * per page of controller c1. Show(true) sets up page 0, subscribes OnChanged to c1 and calls
 * DeleteGuideEquip on the save data. Each accepted ContinueBtn click selects the next page, whose
 * OnChanged runs the step queued by the previous page and then prepares the new one. Pointer pages
 * move ContinueBtn over a real button in the main menu, summon, equipment or hero panels and queue
 * the matching action, and steps that hide the overlay wait for GoOnGuide. The canContinue flag
 * blocks input while the piece-highlight page fills itself, and Show(false) records progress in
 * account.guide[2].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using About;
public class GuideEquip : GPanelBase
{

	private Typer typer;
	private int guideIndex;
	private System.Action action;
    /// <summary>
    /// Runs Update each frame and hosts the RecoverControl coroutine.
    /// </summary>
    private MonoComponent mono;
	private float timeScale;

    #region EquipPanel
    private static GuideEquip _instance;
    private List<ControlUITVG> controls = new List<ControlUITVG>();

    public bool guideOver = true;
    /// <summary>
    /// Cleared on the piece-highlight page; blocks both ContinueBtn clicks and the back keys until
    /// RecoverControl sets it again.
    /// </summary>
    bool canContinue = true;
    public GuideEquip()
    {

    }
    public static GuideEquip GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GuideEquip();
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
            controls[i].refreshButtonsTable(list, 1, 1, 1, 0, 0);

        }


        typer = gcom.displayObject.gameObject.AddComponent<Typer>();
        mono = gcom.displayObject.gameObject.AddComponent<MonoComponent>();

        mono.OnUpdate = Update;

    }

    void Update()
    {
        // Back keys are ignored while RecoverControl is pending.
        if (canContinue)
        {
            if (ControlUITVG.GetKeyDownForChannel(KeyCode.Escape) || ControlUITVG.GetKeyDownForChannel(KeyCode.Backspace))
            {
                if (NoticePanel.GetInstance().gcom == null || !NoticePanel.GetInstance().gcom.visible)
                {
                    MainMenu.GetInstance().Quit(false);
                }

            }
        }
    }

    void ContinueButton()
    {
        // Needs both the coroutine gate and a finished typer.
        if (canContinue&&typer.finish)
        {
            if (guideIndex >= controls.Count)
            {
                Show(false);
                GuideOver();
            }
            else
            {
                if (guideIndex >= 1)
                {
                    // Closes the leaving page's control before c1 changes.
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
        if (!gcom.visible)
            return;
        
        // The page's control is added without checking whether UIControlG already shows it.
        UIControlG.GetInstance().addUI(controls[guideIndex].gameObject);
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

            // Suffix checks run after the dialogue setup, so the queued close runs when the player
            // leaves this page.
            if (GetControllerNowName("c1").EndsWith("关闭装备"))
            {
                action = CloseEquipPanel;
            }
            else if (GetControllerNowName("c1").EndsWith("关闭召唤"))
            {
                action = ClosePubPanel;
            }



        }
        else if (GetControllerNowName("c1").StartsWith("引导进入召唤"))
        {
            action = GotoPubPanel;
            gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.position = MainMenu.GetInstance().pubbtn.LocalToRoot(Vector2.zero, GRoot.inst);

        }
        else if (GetControllerNowName("c1").Equals("引导进入装备"))
        {
            // Exact match, because this name is also the start of the equipment-choose page name
            // checked below, and a StartsWith here would catch both.
            gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.position = MainMenu.GetInstance().equipbtn.LocalToRoot(Vector2.zero, GRoot.inst);
            action = GotoEquip;
        }
        else if (GetControllerNowName("c1").StartsWith("引导进入碎片"))
        {
            gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.position = EquipPanel.GetInstance().pieceBtn.LocalToRoot(Vector2.zero, GRoot.inst);
            action = EnterEquipPiece;
        }
        else if (GetControllerNowName("c1").StartsWith("引导免费召唤"))
        {
            // Loads the hylm/box prefab, shows skin 1 looping idle at scale 35 inside the button's
            // chest graph, and places the button over the summon panel's equipCoinBtn; Reset runs
            // after initialSkinName is set so that skin is applied.
            GameObject go = Instantiate(Resources.Load("hylm/box")) as GameObject;
            SkeletonAnimation spineanim = go.GetComponent<SkeletonAnimation>();
            spineanim.transform.localScale = new Vector3(35, 35, 35);
            spineanim.initialSkinName = "1";
            spineanim.Reset();
            spineanim.state.SetAnimation(0, "idle", true);
            var wrapper = new GoWrapper(spineanim.gameObject);
            gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.GetChild("chest").asGraph.SetNativeObject(wrapper);
            gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.position = PubPanel.GetInstance().gcom.GetChild("equipCoinBtn").LocalToRoot(Vector2.zero, GRoot.inst);
            action = GoPubEquip;
        }
        else if (GetControllerNowName("c1").StartsWith("引导进入英雄"))
        {
            action = GotoHero;
            gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.position = MainMenu.GetInstance().herobtn.LocalToRoot(Vector2.zero, GRoot.inst);
        }
        else if (GetControllerNowName("c1").Equals("引导进入装备选择"))
        {
            action = GotoEquipChoose;
            gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.position = HeroPanel.GetInstance().heropaneldetail.equipitemList[0].gcom.LocalToRoot(Vector2.zero, GRoot.inst);
        }
        else if (GetControllerNowName("c1").Equals("引导选择装备"))
        {
            action = GoEquip;
            // Fills the button from the first Arms equipment in the save, using its icon from the
            // Lib package and its name and att value, then places it over the first item of
            // ChangeEquipPanel.
            gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.GetController("c1").selectedIndex = 1;
            gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.icon = "ui://Lib/" + GameManager.GetInstance().savedata.GetEquipSaveListByType(EquipType.Arms)[0].GetInfo().icon;
            gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.GetChild("title").text = GameManager.GetInstance().savedata.GetEquipSaveListByType(EquipType.Arms)[0].GetInfo().name;
            gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.GetChild("des").text = "攻击+" + GameManager.GetInstance().savedata.GetEquipSaveListByType(EquipType.Arms)[0].GetInfo().att;
            gcom.GetChildAt(guideIndex).asCom.GetChild("ContinueBtn").asCom.position = ChangeEquipPanel.GetInstance().equipitemlist[0].gcom.LocalToRoot(Vector2.zero, GRoot.inst);
            
        }
        else if (GetControllerNowName("c1").Equals("高亮碎片"))
        {
            // RecoverControl fills the highlight one frame later; until it finishes, canContinue
            // keeps input off.
            mono.StartCoroutine(RecoverControl());
            canContinue = false;
        }

        guideIndex++;
    }

    /// <summary>
    /// Waits for the end of the frame, then fills equip0 and equip1 from equippiecesaves[i] and
    /// places them over the EquipPanel item list children in reverse order (equip0 on child 1,
    /// equip1 on child 0). After one more second it reopens input and calls ContinueButton itself,
    /// so the guide moves on without a click.
    /// </summary>
    IEnumerator RecoverControl()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < 2; i++)
        {
            gcom.asCom.GetChild("equip" + i).visible = true;
            gcom.asCom.GetChild("equip" + i).position = EquipPanel.GetInstance().itemlistObj.GetChildAt(1 - i).LocalToRoot(Vector2.zero, GRoot.inst);
            gcom.asCom.GetChild("equip" + i).asCom.icon = "ui://Lib/" + GameManager.GetInstance().localdata.GetEquipInfo(GameManager.GetInstance().savedata.equippiecesaves[i].id).icon;
            gcom.asCom.GetChild("equip" + i).asCom.text = GameManager.GetInstance().localdata.GetEquipInfo(GameManager.GetInstance().savedata.equippiecesaves[i].id).name + "碎片";
            // Example: a piece save with count 3 shows 3/10.
            gcom.asCom.GetChild("equip" + i).asCom.GetChild("count").text = GameManager.GetInstance().savedata.equippiecesaves[i].count + "/10";
        }
        yield return new WaitForSeconds(1);
        canContinue = true;
        // guideIndex already points past the highlight page, so this selects the next page, or
        // ends the guide if the highlight page was the last.
        ContinueButton();
    }

    void GotoEquipChoose()
    {
        HeroPanel.GetInstance().heropaneldetail.EquipClick(HeroPanel.GetInstance().heropaneldetail.equipitemList[0]);
    }

    /// <summary>
    /// Hides the overlay and turns off UIControlG key response while ChangeEquipPanel applies the
    /// first listed equipment; GoOnGuide turns it back on.
    /// </summary>
    void GoEquip()
    {
        gcom.visible = false;
        ChangeEquipPanel.GetInstance().changeClick(ChangeEquipPanel.GetInstance().equipitemlist[0].equipsave);
        UIControlG.CanResponseKeyControlUITV = false;
    }

    void GotoHero()
    {
        // Moves main-menu key focus to the hero button before opening the hero panel with 0.
        MainMenu.GetInstance().control.ChangeChooseBtn(MainMenu.GetInstance().herobtn.displayObject.gameObject.GetComponent<TVBtnG>());
        HeroPanel.GetInstance().open(0);
    }

    void EnterEquipPiece()
    {
        EquipPanel.GetInstance().pagonclick(4);
    }

    void GotoEquip()
    {
        EquipPanel.GetInstance().Show(true);
    }

    void ClosePubPanel()
    {
        PubPanel.GetInstance().Show(false);
    }

    void CloseEquipPanel()
    {
        EquipPanel.GetInstance().Show(false);
    }

    void GoPubEquip()
    {
        gcom.visible = false;
        PubPanel.GetInstance().equipCoinBuyAction(true);
    }

    void GotoPubPanel()
    {
        PubPanel.GetInstance().Show(true);
    }
	void GuideOver()
	{
        // Reopens the summon panel and passes 4 to its control's ChangeChooseBtn.
        PubPanel.GetInstance().Show(true);
        PubPanel.GetInstance().control.ChangeChooseBtn(4);
	}

    public void GoOnGuide()
    {
        gcom.visible = true;
        // Restores the key response that GoEquip turned off.
        UIControlG.CanResponseKeyControlUITV = true;
        OnChanged();
    }
	public override void Show (bool b)
	{
		// On first use, loads the equip, guide, pub and hero packages and creates the overlay at
		// sort order 450.
		if (gcom == null || transform == null)
		{
			UIPackage.AddPackage("ui/equip");
			UIPackage.AddPackage("ui/guide");
			UIPackage.AddPackage("ui/pub");
			UIPackage.AddPackage("ui/hero");
			var c = UIPackage.CreateObject("guide", "guideEquip").asCom;
			GRoot.inst.AddChild(c);
			c.sortingOrder = 450;
			Init(c);
            gcom.fairyBatching = true;
		}
		base.Show (b);
		if (b)
		{
            MainMenu.GetInstance().HideHero(true);
			guideIndex = 0;
			// Page 0 is set up by a direct call; OnChanged is subscribed only afterwards.
			OnChanged();
            UIControlG.GetInstance().addUI(controls[0].gameObject);
            GetController("c1").onChanged.Add(OnChanged);
            GameManager.GetInstance().savedata.DeleteGuideEquip();
			guideOver = false;
		}
		else
		{
            guideOver = true;
            MainMenu.GetInstance().HideHero(false);
            // Closes the control of the last page set up.
            UIControlG.GetInstance().closeUI(controls[guideIndex -1].gameObject);
            UIPackage.RemovePackage("ui/guide");
            // Equipment guide progress is kept in slot 2; SetGuide saves all four slots.
            GameManager.GetInstance().savedata.account.guide[2] += 1;
            GameManager.GetInstance().savedata.SetGuide(GameManager.GetInstance().savedata.account.guide[0], GameManager.GetInstance().savedata.account.guide[1],
                GameManager.GetInstance().savedata.account.guide[2], GameManager.GetInstance().savedata.account.guide[3]);
            Dispose();
		}

	}





    #endregion

}
