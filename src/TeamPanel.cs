/*
 * Drives the team formation screen: nine slot buttons, each a TeamBtn tied to a position id, show
 * which hero sits in each slot of the account's team list. Clicking a slot either opens hero
 * selection for an empty slot or offers a menu to swap, remove, equip or train the hero in it;
 * changes go through the save data, report the change in fight power, and then refresh every slot
 * and the detail view. currentposid and currentheroid carry the clicked slot from OnClick to the
 * menu callbacks, and heroidOld remembers which hero the detail view last showed. Show builds the
 * UI on demand, hides the arena and main menu while open, and puts controller focus on the first
 * occupied slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using System;

public class TeamPanel : GPanelBase
{
    public ControlUITVG control;


    private static TeamPanel _instance;

    public static TeamPanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new TeamPanel();
        }

        return _instance;
    }

    HeroDetail detail = new HeroDetail();
    public List<TeamBtn> btnlist = new List<TeamBtn>();
    /// <summary>
    /// Maps the order of the slot buttons to position ids: the first button found in the group gets
    /// position 7, the second 4, and so on; positions are 1-based indexes into the team list.
    /// </summary>
    private int[] posg = new int[] { 7, 4, 1, 8, 5, 2, 9, 6, 3 };
    /// <summary>
    /// Hero last shown in the detail view, or 0 when the empty view is shown.
    /// </summary>
    private int heroidOld = 0;

    public override void Init(GComponent c)
    {
        base.Init(c);
        btnlist.Clear();
        control = c.displayObject.gameObject.AddComponent<ControlUITVG>();
        GObject closeBtn = c.GetChild("CloseBtn");
        closeBtn.onClick.Add(Close);
        control.backBtn = UIManager.GetInstance().AddTvBtnG(closeBtn);

     
        List<TVBtnG> btngrouplist = new List<TVBtnG>();

        GGroup groupBtn = gcom.GetChild("teamgroup").asGroup;
        int childernCount = gcom.numChildren;
        int tempIndex = 1;
        // Only children of the team group become slot buttons, taken in the component's child
        // order, which decides which posg entry each one gets.
        for (int i = 0; i < childernCount; i++)
        {
            GObject child = gcom.GetChildAt(i);
            if (child.group == groupBtn)
            {
                // The TVBtnG is added before TeamBtn.Init runs, since TeamBtn.Init looks up that
                // component on the button.
                btngrouplist.Add(UIManager.GetInstance().AddTvBtnG(child));
                TeamBtn tempTeamBtn = new TeamBtn();
                // With more than nine children in the group, tempIndex would run past the end of
                // posg.
                tempTeamBtn.posid = posg[tempIndex - 1];
                tempTeamBtn.Init(child.asCom);
                tempIndex++;
                btnlist.Add(tempTeamBtn);
            }
        }

        detail.Init(c.GetChild("detail").asCom);

        AccountUI accountui = new AccountUI();
        accountui.Init(gcom.GetChild("account").asCom);
        UIManager.GetInstance().accountlist.Add(accountui);

        // Three columns with count / 3 rows, so nine slot buttons give three rows.
        control.refreshButtonsTable(btngrouplist, btngrouplist.Count, 3, btngrouplist.Count / 3, 2, 1);
        // When control returns to this panel from another one, the panel is made visible again.
        control.onPanelBack = delegate ()
        {
            gcom.visible = true;
        };
    }

    /// <summary>
    /// Set by OnClick and read later by the ChooseHero, HeroOff and GotoEquip callbacks.
    /// </summary>
    int currentposid;
    int currentheroid;
    void ChooseHero()
    {
        ChooseHeroPanel.GetInstance().RefreshByTeam(currentposid, currentheroid);
    }
    public void ClickHero(int heroid)
    {
        // The fight power is taken before any change so the popup can show the difference
        // afterwards.
        int oldPower = GameManager.GetInstance().GetFightPower();
        // The hero is first removed from whatever slot it already holds, so placing it at the
        // clicked slot cannot leave it in two slots.
        int havaOnPos = GameManager.GetInstance().savedata.SetHeroOffByHero(heroid);
        if (havaOnPos > 0)
        {
            RefreshAll();
        }

        GameManager.GetInstance().savedata.SetHeroOn(currentposid, heroid);
        // The popup gets new power minus old power; going from 1000 to 1200 passes 200, and a
        // weaker hero gives a negative value.
        PowerChangePanel.GetInstance().Refresh(GameManager.GetInstance().GetFightPower() - oldPower);
        RefreshAll();

        RefreshAttribute(heroid);

    }

    /// <summary>
    /// Empties the clicked slot, shows the power change and switches the detail view to its empty
    /// state.
    /// </summary>
    void HeroOff()
    {
        int oldPower = GameManager.GetInstance().GetFightPower();
        GameManager.GetInstance().savedata.SetHeroOffByPos(currentposid);
        PowerChangePanel.GetInstance().Refresh(GameManager.GetInstance().GetFightPower() - oldPower);
        RefreshAll();
        RefreshAttribute(0);
    }

    void GotoEquip()
    {
        HeroPanel.GetInstance().open(currentheroid);
    }

    void GotoTrain()
    {
        TrainPanel.GetInstance().Show(true);
    }

    /// <summary>
    /// The position id is 1-based, so position 1 reads team list index 0; an empty slot is stored
    /// as 0.
    /// </summary>
    public void OnClick( int posid)
    {
        currentposid = posid;
        currentheroid = GameManager.GetInstance().savedata.account.teamlist[posid - 1];
        if (currentheroid > 0)
        {
            // The equip and train entries are passed only when guide[2] is above 0; otherwise the
            // menu gets null for them.
            if (GameManager.GetInstance().savedata.account.guide[2] > 0)
            {
                DirChoosePanel.GetInstance().Refresh(ChooseHero, HeroOff, GotoEquip, GotoTrain, currentheroid);
            }
            else
            {
                DirChoosePanel.GetInstance().Refresh(ChooseHero, HeroOff, null, null, currentheroid);
            }
        }
        else
        {
            // An empty slot goes straight to hero selection, skipping the menu.
            ChooseHeroPanel.GetInstance().RefreshByTeam(currentposid, currentheroid);
        }
    }

    public void RefreshAll()
    {

        bool hasrp = false;
        // The red-point flag is worked out once and given to every slot; TeamBtn shows it only on
        // empty slots.
        if (GameManager.GetInstance().CheckCanUpHero())
        {
            hasrp = true;
        }

        RefreshAttribute();
        for (int i = 0; i < btnlist.Count; i++)
        {
            btnlist[i].Refresh(hasrp);
        }
        RefreshFightPower();
    }

    void RefreshFightPower()
    {
        UIManager.GetInstance().RefershAccount();
    }

    /// <summary>
    /// Refreshes only the slot whose position id matches, then the account display.
    /// </summary>
    public void Refresh(int posid)
    {
        for (int i = 0; i < btnlist.Count; i++)
        {
            if (btnlist[i].posid == posid)
            {
                btnlist[i].Refresh();
            }
        }
        RefreshFightPower();
    }

    /// <summary>
    /// Hero 0 switches the detail controller to its empty state; another hero refreshes the detail
    /// only when it differs from the one already shown, so moving focus back to the same slot does
    /// no rebuild.
    /// </summary>
    public void RefreshAttribute(int heroid)
    {
        if (heroid == 0)
        {
            SetControllerState("c1", 0);
            heroidOld = heroid;

        }
        else
        {
            if (heroidOld != heroid)
            {
                heroidOld = heroid;
                SetControllerState("c1", 1);
                detail.Refresh(heroid);
            }
        }
    }

    /// <summary>
    /// Redraws the detail for the hero already shown, used after save changes that may alter its
    /// stats.
    /// </summary>
    public void RefreshAttribute()
    {
        if (heroidOld != 0)
        {
            detail.Refresh(heroidOld);
        }
    }

    /// <summary>
    /// The main menu is told to refresh its hero display before the panel is torn down, if a main
    /// menu exists.
    /// </summary>
    public override void Dispose()
    {
        if (MainMenu.GetInstance() != null)
        {
            MainMenu.GetInstance().RefreshHero();
        }

        base.Dispose();
    }

    public override void Show(bool b)
    {
        if (gcom == null || this.transform == null)
        {
            UIPackage.AddPackage("ui/team");
            GComponent win = UIPackage.CreateObject("team", "TeamPanel").asCom;
            GRoot.inst.AddChild(win);
            Init(win);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();

        }

        base.Show(b);
        if (b)
        {
            // Opening this panel clears the team red point in the save data.
            GameManager.GetInstance().savedata.SetTeamRedPoint(0);

            if (ArenaPanel.GetInstance().gcom != null)
            {
                ArenaPanel.GetInstance().gcom.visible = false;
            }

            MainMenu.GetInstance().gcom.visible = false;

            // Resetting heroidOld makes the next focused hero always redraw the detail view.
            heroidOld = 0;
            RefreshAll();
            UIControlG.GetInstance().addUI(this.transform.gameObject);

            // Finds the first occupied team slot and focuses its button: if index 0 is empty and
            // index 1 holds a hero, position 2 is found at posg index 5, so button 6 is chosen;
            // the outer break stops after the first occupied slot.
            for (int i = 0; i < GameManager.GetInstance().savedata.account.teamlist.Count; i++)
            {
                if (GameManager.GetInstance().savedata.account.teamlist[i] > 0)
                {
                    for (int j = 0; j < posg.Length; j++)
                    {
                        if (posg[j] == i + 1)
                        {
                            this.transform.GetComponent<ControlUITVG>().ChangeChooseBtn(j + 1);
                            break;
                        }
                    }
                    break;
                }
            }

        }
        else
        {
            UIControlG.GetInstance().closeUI(this.transform.gameObject);
            // The UI package is loaded on every build of this panel and removed again on close.
            UIPackage.RemovePackage("ui/team");
            Dispose();
        }
    }


}

/// <summary>
/// One slot button of the team screen; posid is set by TeamPanel before Init, and Refresh reads the
/// hero at that position from the team list.
/// </summary>
public class TeamBtn : GPanelBase
{
    public int posid;
    public int heroid;

    public override void Init(GComponent c)
    {
        base.Init(c);
        // Relies on a TVBtnG already being on the button's game object; gaining controller focus
        // shows this slot's hero in the detail view.
        TVBtnG tb = c.displayObject.gameObject.GetComponent<TVBtnG>();
        tb.tvonchoose = OnChoose;
        c.onClick.Add(OnClick);
    }

    public void Refresh(bool redPoint = false)
    {

        GObject fx = gcom.GetChild("fx");
        // Read again on each Refresh, so heroid always follows the current save data.
        heroid = GameManager.GetInstance().savedata.account.teamlist[posid - 1];
        if (heroid == 0)
        {
            // The red point appears only on an empty slot, and only when the caller passes true.
            if (redPoint)
            {
                SetControllerState("redpoint", 1);
            }
            else
            {
                SetControllerState("redpoint", 0);
            }

            SetControllerState("c1", 0);
            SetControllerState("c2", 0);
            fx.visible = false;
        }
        else
        {
            SetControllerState("redpoint", 0);
            SetControllerState("c1", 1);
            HeroInfo hero = GameManager.GetInstance().localdata.GetHeroInfo(heroid);
            gcom.GetChild("heroName").asTextField.text = hero.name;
            SetControllerState("c2", (int)hero.quality);

            GObject icon = gcom.GetChild("icon");
            // The hero prefab path is built from the id, so hero 5 loads hylm/hero05; the skeleton
            // is scaled and set to loop its idle animation before being wrapped for the icon.
            GameObject createHero = Instantiate(Resources.Load("hylm/hero0" + heroid)) as GameObject;
            SkeletonAnimation skeletonAnimation = createHero.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
            skeletonAnimation.transform.localScale = new Vector3(100, 100, 100);
            skeletonAnimation.state.SetAnimation(0, "idle", true);
            GoWrapper goWrapper = new FairyGUI.GoWrapper(skeletonAnimation.gameObject);
            icon.asGraph.SetNativeObject(goWrapper);
            Destroy(createHero);
            // Heroes whose quality value is at least Quality.A get a light effect loaded by
            // quality name, so quality A loads hylm/fx/lightA; lower qualities hide the effect
            // holder.
            if ((int)hero.quality >= (int)Quality.A)
            {
                GameObject createLight = Instantiate(Resources.Load("hylm/fx/light" + hero.quality.ToString())) as GameObject;
                goWrapper = new FairyGUI.GoWrapper(createLight);
                fx.asGraph.SetNativeObject(goWrapper);
                fx.visible = true;
            }
            else
            {
                fx.visible = false;
            }
        }
    }

    /// <summary>
    /// Called on controller focus; it passes heroid, which is 0 for an empty slot and clears the
    /// detail view.
    /// </summary>
    void OnChoose()
    {
        TeamPanel.GetInstance().RefreshAttribute(heroid);
    }

    void OnClick()
    {
        TeamPanel.GetInstance().OnClick( posid);
    }


}
