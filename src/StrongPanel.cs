/*
 * Shows a hero's current level and stats next to the stats it would have at a chosen target level,
 * with a price to reach it, and on confirm charges that price and raises the hero to the target
 * level. Refresh has to run before the confirm button is used, because it stores the hero save,
 * the target level and the price that Ok reads. Show builds the UI component on demand and runs
 * Init, which wires both buttons, and Show(false) ends in Dispose. After an upgrade the panel
 * closes and passes the new save and the old level to TrainHeroPanel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FairyGUI;

/// <summary>
/// 变强提示
/// </summary>
public class StrongPanel : GPanelBase
{
    /// <summary>
    /// Fields ending in Now and LvNowText show target-level values; the others show the hero's
    /// current values.
    /// </summary>
    GObject lifeText, attText, defText, moveText, LvText, lifeTextNow, attTextNow, defTextNow, moveTextNow, LvNowText;

    private static StrongPanel _instance;

    /// <summary>
    /// Created on the first call and the same instance is returned after that.
    /// </summary>
    public static StrongPanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new StrongPanel();
        }

        return _instance;
    }

    /// <summary>
    /// Set by Refresh and charged by Ok, so it always matches the last target level shown.
    /// </summary>
    int price;

    /// <summary>
    /// Both are stored by Refresh for Ok; calling Ok before any Refresh would find herosave still
    /// null.
    /// </summary>
    HeroSave herosave;
    int toLevel;

    public override void Init(GComponent c)
    {
        base.Init(c);
        lifeText = c.GetChild("Life");
        attText = c.GetChild("Att");
        defText = c.GetChild("Def");
        moveText = c.GetChild("Move");
        LvText = c.GetChild("oldNum");
        LvNowText = c.GetChild("newNum");

        lifeTextNow = c.GetChild("LifeNow");
        attTextNow = c.GetChild("AttNow");
        defTextNow = c.GetChild("DefNow");
        moveTextNow = c.GetChild("MoveNow");

        ControlUITVG control = c.displayObject.gameObject.AddComponent<ControlUITVG>();
        GObject okBtn = gcom.GetChild("button");
        okBtn.onClick.Add(Ok);
        GObject closeBtn = gcom.GetChild("CloseBtn");
        closeBtn.onClick.Add(CloseAct);
        control.backBtn = UIManager.GetInstance().AddTvBtnG(closeBtn);

        List<TVBtnG> buttonlist = new List<TVBtnG>();
        buttonlist.Add(UIManager.GetInstance().AddTvBtnG(okBtn));
        control.refreshButtonsTable(buttonlist, buttonlist.Count, 1,0, 0, 0);

    }

    void CloseAct()
    {
        Close();
    }

    void Ok()
    {
        // If IsMoneyEnough returns false nothing changes; the old level is read before
        // UpToLvHeroSave so TrainHeroPanel can compare the level before and after.
        if (GameManager.GetInstance().IsMoneyEnough(2, price, true))
        {
            int oldLv = herosave.lv;
            HeroSave newSave = GameManager.GetInstance().savedata.UpToLvHeroSave(herosave.id, toLevel);
            // Show(false) also disposes this panel, so it is closed before the training panel is
            // refreshed.
            Show(false);
            TrainHeroPanel.GetInstance().Refresh(newSave, oldLv);
        }
    }

    public void Refresh(HeroInfo heroInfo, int toLevel)
    {
        Show(true);
        SetControllerState("c1", (int)heroInfo.quality);
        gcom.GetChild("talk").asCom.GetChild("title2").text = "我要变强！";

        this.toLevel = toLevel;
        herosave = GameManager.GetInstance().savedata.GetHeroSave(heroInfo.id);
        Attribute attribute = GameManager.GetInstance().GetHeroAttribute(herosave);
        Attribute newAttribute = GameManager.GetInstance().GetHeroAttribute(herosave.id, toLevel, herosave.step);

        LvNowText.text = toLevel + "级";
        lifeTextNow.text = newAttribute.maxhp.ToString();
        attTextNow.text = newAttribute.att.ToString();
        defTextNow.text = newAttribute.def.ToString();
        moveTextNow.text = newAttribute.speed.ToString();
        // Sorting the four widths ascending puts the widest at index 3, and all four fields take
        // that width so they line up; widths 40, 52, 36 and 48 all become 52.
        List<float> templist = new List<float>();
        templist.Add(lifeTextNow.asTextField.width);
        templist.Add(attTextNow.asTextField.width);
        templist.Add(defTextNow.asTextField.width);
        templist.Add(moveTextNow.asTextField.width);
        templist.Sort();
        lifeTextNow.asTextField.width = templist[3];
        attTextNow.asTextField.width = templist[3];
        defTextNow.asTextField.width = templist[3];
        moveTextNow.asTextField.width = templist[3];

        LvText.text = herosave.lv + "级";
        lifeText.text = "生命：" + attribute.maxhp;
        attText.text = "攻击：" + attribute.att;
        defText.text = "防御：" + attribute.def;
        moveText.text = "速度：" + attribute.speed;

        // The training price gets 20 percent added, the fraction is dropped, and the result is
        // capped at 240; a base of 150 gives 180, while 210 gives 252 and is cut to 240.
        price = (int)(GameManager.GetInstance().localdata.GetTrainPrice(herosave.lv, toLevel) * 1.2f);
        if (price > 240)
        {
            price = 240;
        }

        gcom.GetChild("price").text = price + "";

        // The prefab path is built by plain concatenation, so hero id 12 loads hylm/hero012; the
        // temporary instance is destroyed at the end after its skeleton child has been wrapped for
        // the icon.
        GameObject createHero = Object.Instantiate(Resources.Load("hylm/hero0" + heroInfo.id)) as GameObject;
        SkeletonAnimation skeletonAnimation = createHero.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
        skeletonAnimation.transform.localScale = new Vector3(120, 120, 120);
        skeletonAnimation.state.SetAnimation(0, "idle", true);

        GoWrapper goWrapper = new FairyGUI.GoWrapper(skeletonAnimation.gameObject);
        gcom.GetChild("icon").asGraph.SetNativeObject(goWrapper);
        Object.Destroy(createHero);
    }


    public override void Show(bool b)
    {
        // The component is created and initialised only when there is none yet, so the first Show,
        // or one after a Dispose that left gcom or transform null, rebuilds it.
        if (gcom == null || this.transform == null)
        {
            GComponent win = UIPackage.CreateObject("Lib", "StrongPanel").asCom;
            GRoot.inst.AddChild(win);
            Init(win);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
        }

        base.Show(b);
        if (b)
        {
            UIControlG.GetInstance().addUI(this.transform.gameObject);

        }
        else
        {
            UIControlG.GetInstance().closeUI(this.transform.gameObject);
            // Closing unregisters the panel from UIControlG first and then disposes it.
            Dispose();
        }
    }
}
