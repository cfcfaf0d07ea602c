/*
 * Four singleton FairyGUI panels (SendHeroPanel, SendPanel, ShopPanel and StartPanel) plus a
 * per-pack ShopIcon widget drive hero purchases, the pay shop and the start screen. Each singleton
 * panel builds its view on demand in Show(true) by adding a UI package, creating the component and
 * calling Init, which wires buttons into ControlUITVG navigation through UIManager.AddTvBtnG.
 * Show(false) on each of them removes that package and calls Dispose. The two hero purchase panels
 * check money, record fight power, grant the hero through ToGetReward, hide themselves, then let
 * ShowAllRewardManager step through the results with NewHeroPanel, OneItemPanel and
 * PowerChangePanel. The shop turns pay props into ShopIcon buttons that confirm through
 * NoticePanel before calling CallPay, and it can re-check stored orders and deliver those that
 * verify.
 */
using FairyGUI;
using gsdk_impl_define_const;
using GSDKUnityLib;
using GSDKUnityLib.Account;
using GSDKUnityLib.Pay;
using GSDKUnityLib.ShareSDK;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
/// <summary>
/// Offers one randomly chosen S-quality hero for a fixed price; Refresh picks the hero when the
/// panel opens and BuyBtn grants that same hero.
/// </summary>
public class SendHeroPanel : GPanelBase
{
    /// <summary>
    /// Display copy of the bought hero's save, handed to NewHeroPanel inside the reward callback.
    /// </summary>
    HeroSave herosave;
    /// <summary>
    /// Set by Refresh during Show(true) and read by BuyBtn, so a purchase always grants the hero
    /// currently on screen.
    /// </summary>
    HeroInfo randhero;
    private static SendHeroPanel _instance;
    public SendHeroPanel()
    {
        
    }
    public static SendHeroPanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SendHeroPanel();
        }
        return _instance;
    }
    /// <summary>
    /// Wires the close and buy buttons into a one-button ControlUITVG table, with the close button
    /// doubling as the back button.
    /// </summary>
    public override void Init(GComponent c)
    {
        base.Init(c);
        ControlUITVG ctvg = c.displayObject.gameObject.AddComponent<ControlUITVG>();
        GObject closebtn = c.GetChild("CloseBtn");
        closebtn.onClick.Add(Close);
        ctvg.backBtn = UIManager.GetInstance().AddTvBtnG(closebtn);
        GObject buybtn = c.GetChild("BuyBtn");
        buybtn.onClick.Add(BuyBtn);
        List<TVBtnG> btnlist = new List<TVBtnG>();
        btnlist.Add(UIManager.GetInstance().AddTvBtnG(buybtn));
        ctvg.refreshButtonsTable(btnlist, btnlist.Count, btnlist.Count, 1);
        // This label must stay equal to moneyneed in BuyBtn; both are the literal 200.
        gcom.GetChild("price").text = "200";
    }
    /// <summary>
    /// Runs only when IsMoneyEnough(2, 200, true) passes. It then grants randhero as a single Hero
    /// reward, hides this panel and hands the resulting RewardProcess list to ShowAllRewardManager.
    /// </summary>
    void BuyBtn()
    {
        int moneyneed = 200;
        if (GameManager.GetInstance().IsMoneyEnough(2, moneyneed, true))
        {
            // Fight power is captured before ToGetReward so the callbacks can show the difference
            // the new hero made.
            int oldpower = GameManager.GetInstance().GetFightPower();
            List<Reward> rewardlist = new List<Reward>();
            int rewardid = randhero.id;
            rewardlist.Add(new Reward(RewardType.Hero, rewardid, 1));
            List<RewardProcess> processlist = GameManager.GetInstance().ToGetReward(rewardlist, true);
            // The panel is hidden before the reward sequence starts; randhero was already read
            // into rewardid, so the sequence does not depend on this view.
            this.Show(false);
            ShowAllRewardManager.GetInstance().BeginShow(processlist, false, (process, index) =>
            {
                if (process.actiontype == RewardActionType.GetNew || process.actiontype == RewardActionType.Get)
                {
                    if (process.rewarddata.type == RewardType.Hero)
                    {
                        // A HeroSave built from the stored save with step forced to 1 is what
                        // NewHeroPanel is given to show.
                        herosave = new HeroSave(GameManager.GetInstance().savedata.GetHeroSave(process.rewarddata.id));
                        herosave.step = 1;

                        // Closing NewHeroPanel advances ShowAllRewardManager to its next entry.
                        // For a Get result the power change is shown only after that close.
                        NewHeroPanel.GetInstance().Refresh(herosave, () =>
                        {
                            NewHeroPanel.GetInstance().Close();
                            ShowAllRewardManager.GetInstance().doNextShow();
                            if (process.actiontype == RewardActionType.Get && oldpower != GameManager.GetInstance().GetFightPower())
                            {
                                PowerChangePanel.GetInstance().Refresh(GameManager.GetInstance().GetFightPower() - oldpower);
                            }
                        });
                        // For a GetNew result the power change panel opens right away, alongside
                        // NewHeroPanel, instead of after it closes.
                        if (process.actiontype == RewardActionType.GetNew && oldpower != GameManager.GetInstance().GetFightPower())
                        {
                            PowerChangePanel.GetInstance().Refresh(GameManager.GetInstance().GetFightPower() - oldpower);
                        }
                    }
                    else
                    {
                        // Non-hero rewards go through OneItemPanel one at a time: its queue is
                        // cleared, only this item is added, and it is shown at once.
                        OneItemPanel.GetInstance().ClearRewardQue();
                        OneItemPanel.GetInstance().AddItem(process.rewarddata);
                        OneItemPanel.GetInstance().CheckShowFirst(() =>
                        {
                            // When CheckShowOver is false there are more entries, so closing
                            // OneItemPanel calls doNextShow. Otherwise it just closes.
                            if (!ShowAllRewardManager.GetInstance().CheckShowOver())
                            {
                                OneItemPanel.GetInstance().Close(ShowAllRewardManager.GetInstance().doNextShow);
                            }
                            else
                            {
                                OneItemPanel.GetInstance().Close();

                            }
                        });
                    }
                }
            }, false);
            // Runs right after BeginShow returns, so the purchase is counted whether or not the
            // reward display has finished.
            GameManager.GetInstance().savedata.AddBuySendHeroCount();
        }
    }
    /// <summary>
    /// Picks randhero from S-quality heroes whose save is missing or below step 5, then fills the
    /// model, name, two info labels and three skill icons.
    /// </summary>
    void Refresh()
    {
        List<HeroInfo> herolist = GameManager.GetInstance().localdata.GetHeroInfoByQuality(Quality.S);
        // Walking backward lets RemoveAt(i) drop an entry without shifting the indices still to be
        // visited.
        for (int i = herolist.Count - 1; i >= 0; i--)
        {
            HeroSave savedata = GameManager.GetInstance().savedata.GetHeroSave(herolist[i].id);
            if (savedata != null && savedata.step >= 5)
            {
                herolist.RemoveAt(i);
            }
        }
        // Random.Range with int arguments excludes the upper bound, so the index falls in
        // 0..Count-1. The filtered list must hold at least one hero here.
        randhero = herolist[UnityEngine.Random.Range(0, herolist.Count)];
        GGraph heroobj = gcom.GetChild("hero").asGraph;
        // Loads the prefab for this hero id, takes its "skeleton" child, scales it by 100 and
        // loops the "idle" animation before wrapping it for the "hero" graph.
        GameObject temobj = Instantiate(Resources.Load("hylm/hero0" + randhero.id)) as GameObject;
        SkeletonAnimation heroanim = temobj.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
        heroanim.transform.localScale = new Vector3(100, 100, 100);
        heroanim.state.SetAnimation(0, "idle", true);
        GoWrapper herowarp = new GoWrapper(heroanim.gameObject);
        heroobj.SetNativeObject(herowarp);
        // Only the skeleton child is wrapped; the loaded prefab instance is destroyed once the
        // wrapper holds it.
        Destroy(temobj);
        DicInfo dicinfo = GameManager.GetInstance().localdata.GetDicInfoByHeroID(randhero.id);
        gcom.text = randhero.name;
        gcom.GetChild("des").text = dicinfo.damageType;
        gcom.GetChild("attackType").text = dicinfo.attackType;
        HeroInfo herodata = GameManager.GetInstance().localdata.GetHeroInfo(randhero.id);
        // The loop reads skilllist[0] to skilllist[2] into icons skill1 to skill3, so the hero's
        // skill list needs at least three entries.
        for (int i = 1; i <= 3; i++)
        {
            SkillInfo skilldata = GameManager.GetInstance().localdata.GetSkillInfo(herodata.skilllist[i - 1]);
            gcom.GetChild("skill" + i).icon = "ui://Lib/" + skilldata.icon;
        }

    }
    /// <summary>
    /// The purchase view opens only while GetHeroCanGet(Quality.S) is at least 1. Show(true) also
    /// rebuilds the view when gcom or transform is null.
    /// </summary>
    public override void Show(bool b)
    {
        if(b && GameManager.GetInstance().GetHeroCanGet(Quality.S)<1)
        {
            return;
        }
        if (gcom == null || transform == null)
        {
            UIPackage.AddPackage("ui/send");
            GComponent ui = UIPackage.CreateObject("send", "SendHeroPanel").asCom;
            GRoot.inst.AddChild(ui);
            Init(ui);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
            
        }
        base.Show(b);
        // Opening re-rolls the hero, registers the view with UIControlG and counts the button
        // click. Hiding unregisters the view, removes the "ui/send" package, disposes and
        // refreshes the account display.
        if (b)
        {
            this.Refresh();
            UIControlG.GetInstance().addUI(transform.gameObject);
            GameManager.GetInstance().savedata.AddClickSendHeroBtnCount();
        }
        else
        {
            UIControlG.GetInstance().closeUI(transform.gameObject);
            UIPackage.RemovePackage("ui/send");
            Dispose();
            UIManager.GetInstance().RefershAccount();
        }

    }

}
/// <summary>
/// Offers up to three random S-quality heroes not yet at step 5; a purchase grants one of the shown
/// three at random, after a send-box step.
/// </summary>
public class SendPanel : GPanelBase
{
    private static SendPanel _instance;
    /// <summary>
    /// The candidates drawn by Refresh; BuyBtn picks from this list, so it only ever grants a hero
    /// that is on screen.
    /// </summary>
    List<HeroInfo> herolist = new List<HeroInfo>();
    HeroSave herosave;
    MonoComponent mono;
    public SendPanel()
    {
        
    }
    public static SendPanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SendPanel();
        }
        return _instance;
    }
    public override void Init(GComponent c)
    {
        base.Init(c);
        ControlUITVG ctvg = c.displayObject.gameObject.AddComponent<ControlUITVG>();
        GObject closebtn = c.GetChild("CloseBtn");
        closebtn.onClick.Add(Close);
        ctvg.backBtn = UIManager.GetInstance().AddTvBtnG(closebtn);
        GObject buybtn = c.GetChild("BuyBtn");
        buybtn.onClick.Add(BuyBtn);
        List<TVBtnG> btnlist = new List<TVBtnG>();
        btnlist.Add(UIManager.GetInstance().AddTvBtnG(buybtn));
        ctvg.refreshButtonsTable(btnlist, btnlist.Count, btnlist.Count, 1);
        gcom.GetChild("price").text = "200";
        // The sparkle effect is instantiated once per Init and wrapped into the "fx" graph.
        GameObject temobj = Instantiate(Resources.Load("hylm/fx/ItemSparkleYellow")) as GameObject;
        GoWrapper warp = new GoWrapper(temobj);
        gcom.GetChild("fx").asGraph.SetNativeObject(warp);
        // MonoComponent on the panel's game object hosts the PlayMusic coroutine started in
        // Show(true), so Init must run before that call.
        mono = c.displayObject.gameObject.AddComponent<MonoComponent>();
        // Each Init adds another AccountUI to UIManager.accountlist, which RefershAccount later
        // updates.
        AccountUI account = new AccountUI();
        account.Init(gcom.GetChild("account").asCom);
        UIManager.GetInstance().accountlist.Add(account);

    }
    void BuyBtn()
    {
        int id;
        int moneyneed = 200;
        if (GameManager.GetInstance().IsMoneyEnough(2, moneyneed, true))
        {
            // One of the up to three displayed candidates is chosen uniformly. Random.Range
            // excludes Count, so herolist must be non-empty.
            id = herolist[UnityEngine.Random.Range(0, herolist.Count)].id;
            int oldpower = GameManager.GetInstance().GetFightPower();
            List<Reward> rewardlist = new List<Reward>();
            rewardlist.Add(new Reward(RewardType.Hero, id, 1));
            List<RewardProcess> processlist = GameManager.GetInstance().ToGetReward(rewardlist, true);
            this.Show(false);
            ShowAllRewardManager.GetInstance().BeginShow(processlist, false, (process, index) =>
            {
                if (process.actiontype == RewardActionType.GetNew || process.actiontype == RewardActionType.Get)
                {
                    if (process.rewarddata.type == RewardType.Hero)
                    {
                        herosave = new HeroSave(GameManager.GetInstance().savedata.GetHeroSave(process.rewarddata.id));
                        herosave.step = 1;
                        // For heroes, SendBoxPanel.ShowHeroSendBox runs first, and BuyAction runs
                        // in its callback with the process and the power captured before the
                        // grant.
                        SendBoxPanel.GetInstance().ShowHeroSendBox(()=> {
                            BuyAction(process, oldpower);

                        });

                    }
                    else
                    {
                        OneItemPanel.GetInstance().ClearRewardQue();
                        OneItemPanel.GetInstance().AddItem(process.rewarddata);
                        OneItemPanel.GetInstance().CheckShowFirst(() =>
                        {
                            if (!ShowAllRewardManager.GetInstance().CheckShowOver())
                            {
                                OneItemPanel.GetInstance().Close(ShowAllRewardManager.GetInstance().doNextShow);
                            }
                            else
                            {
                                OneItemPanel.GetInstance().Close();

                            }
                        });
                    }
                }
            }, false);
            GameManager.GetInstance().savedata.AddBuySendCount();
        }

    }
    /// <summary>
    /// Same hero display as in SendHeroPanel: NewHeroPanel shows herosave, and closing it advances
    /// the reward sequence. Get shows the power change after the close, while GetNew shows it
    /// immediately.
    /// </summary>
    void BuyAction(RewardProcess process,int oldpower) {
        NewHeroPanel.GetInstance().Refresh(herosave, () =>
        {
            NewHeroPanel.GetInstance().Close();
            ShowAllRewardManager.GetInstance().doNextShow();
            if (process.actiontype == RewardActionType.Get && oldpower != GameManager.GetInstance().GetFightPower())
            {
                PowerChangePanel.GetInstance().Refresh(GameManager.GetInstance().GetFightPower() - oldpower);
            }
        });
        if (process.actiontype == RewardActionType.GetNew && oldpower != GameManager.GetInstance().GetFightPower())
        {
            PowerChangePanel.GetInstance().Refresh(GameManager.GetInstance().GetFightPower() - oldpower);
        }


    }
    /// <summary>
    /// Collects S-quality heroes whose save is missing or below step 5. It then draws up to three
    /// without repeats into herolist and fills the panel's "teamgroup" slots in child order.
    /// </summary>
    void Refresh()
    {
        List<HeroInfo> notenough = new List<HeroInfo>();
        for (int i = 0; i < GameManager.GetInstance().localdata.herolist.Count; i++)
        {
            if (GameManager.GetInstance().localdata.herolist[i].quality == Quality.S)
            {
                HeroSave savedata = GameManager.GetInstance().savedata.GetHeroSave(GameManager.GetInstance().localdata.herolist[i].id);
                if (savedata == null || savedata.step < 5)
                {
                    notenough.Add(GameManager.GetInstance().localdata.herolist[i]);
                }
            }
        }
        herolist.Clear();
        // Each pass moves one random entry from notenough to herolist. For example, with 5
        // candidates it stops after 3 draws, and with 2 it stops when notenough is empty, leaving
        // herolist with 2.
        while (notenough.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, notenough.Count);
            herolist.Add(notenough[index]);
            notenough.RemoveAt(index);
            if (herolist.Count >= 3)
            {
                break;
            }
        }
        // Slots are the direct children of gcom whose group is "teamgroup", taken in child index
        // order. The k-th such slot shows herolist[k].
        GGroup group = gcom.GetChild("teamgroup").asGroup;
        int child_count = gcom.numChildren;
        int k = 0;
        for (int i = 0; i < child_count; i++)
        {

            GObject slot = gcom.GetChildAt(i);
            if (slot.group == group)
            {
                if (k < herolist.Count)
                {
                    GGraph heroobj = slot.asCom.GetChild("hero").asGraph;
                    GameObject temobj = Instantiate(Resources.Load("hylm/hero0" + herolist[k].id)) as GameObject;
                    SkeletonAnimation heroanim = temobj.transform.FindChild("skeleton").GetComponent<SkeletonAnimation>();
                    heroanim.transform.localScale = new Vector3(100, 100, 100);
                    heroanim.state.SetAnimation(0, "idle", true);
                    GoWrapper herowarp = new GoWrapper(heroanim.gameObject);
                    heroobj.SetNativeObject(herowarp);
                    Destroy(temobj);
                    slot.text = herolist[k].name;
                }
                // k counts every group slot, so slots past herolist.Count keep whatever they
                // showed before.
                k++;
            }
        }
    }
    /// <summary>
    /// Plays the "ui_alarm_quest" sound 0.4 seconds after the panel opens.
    /// </summary>
    IEnumerator PlayMusic()
    {
        yield return new WaitForSeconds(0.4f);
        AudioManager.GetInstance().PlaySound("ui_alarm_quest");


    }
    public override void Show(bool b)
    {
        // Opening requires GetHeroCanGet(Quality.S) of at least 3, matching the three slots
        // Refresh fills.
        if (b && GameManager.GetInstance().GetHeroCanGet(Quality.S) < 3)
        {
            return;
        }
        if (gcom == null || transform == null)
        {
            UIPackage.AddPackage("ui/send");
            GComponent ui = UIPackage.CreateObject("send", "SendPanel").asCom;
            GRoot.inst.AddChild(ui);
            Init(ui);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
        }
        base.Show(b);
        if (b)
        {
            this.Refresh();
            UIControlG.GetInstance().addUI(transform.gameObject);
            // Starts the delayed sound on mono and counts the click. UIManager is checked before
            // RefershAccount because it may be absent at this point.
            mono.StartCoroutine(PlayMusic());
            GameManager.GetInstance().savedata.AddClickSendBtnCount();
            if (UIManager.GetInstance())
            {
                UIManager.GetInstance().RefershAccount();
            }
        }
        else
        {
            UIControlG.GetInstance().closeUI(transform.gameObject);
            UIPackage.RemovePackage("ui/send");
            Dispose();
            UIManager.GetInstance().RefershAccount();
        }

    }

}
/// <summary>
/// Pay shop with six pack buttons bound to the first six entries of myPayPropList. It also builds
/// the notice text and pay action for a missing coin or diamond amount.
/// </summary>
public class ShopPanel : GPanelBase
{
    private static ShopPanel _instance;
    public ShopPanel()
    {
        ;
    }
    public static ShopPanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ShopPanel();
        }
        return _instance;
    }
    GObject buDanBtn;
    public override void Init(GComponent c)
    {
        base.Init(c);
        ControlUITVG ctvg = c.displayObject.gameObject.AddComponent<ControlUITVG>();
        GObject closebtn = c.GetChild("CloseBtn");
        closebtn.onClick.Add(Close);
        ctvg.backBtn = UIManager.GetInstance().AddTvBtnG(closebtn);

        List<TVBtnG> btnlist = new List<TVBtnG>();
        // Buttons "button1" to "button6" each get a TVBtnG and a ShopIcon, and button i shows
        // myPayPropList[i - 1].
        for (int i = 1; i <= 6; i++)
        {
            GObject payobj = gcom.GetChild("button" + i);
            TVBtnG control = UIManager.GetInstance().AddTvBtnG(payobj);
            // Index is set before Init because ShopIcon.Init and Refresh read it to choose the
            // effect and the bonus display.
            ShopIcon icon = new ShopIcon
            {
                Index = i
            };
            icon.Init(payobj.asCom);
            icon.Refresh(GSDKpay.GetInstance().myPayPropList[i - 1]);
            // Only buttons 5 and 6 have AppointUpBtn set to 1.
            if (i == 5 || i == 6)
            {
                control.AppointUpBtn = 1;
            }

        }
        // The navigation table gets eight entries in the order 3, 6, 5, 4, 3, 6, 2, 1, with
        // buttons 3 and 6 listed twice. This order and the counts passed on the next line define
        // navigation, so they change together. It runs after the loop so every button has been
        // through AddTvBtnG.
        btnlist.Add(gcom.GetChild("button" + 3).displayObject.gameObject.GetComponent<TVBtnG>());
        btnlist.Add(gcom.GetChild("button" + 6).displayObject.gameObject.GetComponent<TVBtnG>());
        btnlist.Add(gcom.GetChild("button" + 5).displayObject.gameObject.GetComponent<TVBtnG>());
        btnlist.Add(gcom.GetChild("button" + 4).displayObject.gameObject.GetComponent<TVBtnG>());
        btnlist.Add(gcom.GetChild("button" + 3).displayObject.gameObject.GetComponent<TVBtnG>());
        btnlist.Add(gcom.GetChild("button" + 6).displayObject.gameObject.GetComponent<TVBtnG>());
        btnlist.Add(gcom.GetChild("button" + 2).displayObject.gameObject.GetComponent<TVBtnG>());
        btnlist.Add(gcom.GetChild("button" + 1).displayObject.gameObject.GetComponent<TVBtnG>());
        ctvg.refreshButtonsTable(btnlist, btnlist.Count, 4, 3, 0, 1);
        if (!GSDKpay.IsCheckOrder)
        {
            gcom.GetChild("budanGroup").visible = false;

        }
        else
        {
            gcom.GetChild("budanGroup").visible = false;

        }
        AccountUI account = new AccountUI();
        account.Init(gcom.GetChild("account").asCom);
        UIManager.GetInstance().accountlist.Add(account);
    }
    /// <summary>
    /// Re-checks stored orders from paystrList, newest index first. It skips entries already sent,
    /// entries whose count has reached 3 and entries with an empty orderid.
    /// </summary>
    void BuDan()
    {
        Debug.Log("点击补单~~~~~~~" + GameManager.GetInstance().savedata.paystrList.Count);
        for (int i = GameManager.GetInstance().savedata.paystrList.Count - 1; i >= 0; i--)
        {
            if (!GameManager.GetInstance().savedata.paystrList[i].hasSendMessage

            && GameManager.GetInstance().savedata.paystrList[i].count < 3
            && !string.IsNullOrEmpty(GameManager.GetInstance().savedata.paystrList[i].orderid))
            {
                Debug.Log("开始补单~~~orderid:" + GameManager.GetInstance().savedata.paystrList[i].orderid);
                // The order is marked with status true before the asynchronous check starts;
                // callback sets it back to false when the result arrives.
                GameManager.GetInstance().savedata.UpdatePayStatus(GameManager.GetInstance().savedata.paystrList[i].orderid, true);
                GSDK.Instance.StartCheckOrderAsync(GameManager.GetInstance().savedata.paystrList[i].orderid, callback);
            }
        }
    }
    /// <summary>
    /// Handles one order check result. On CheckSuccess it looks up the order's propid, deletes the
    /// stored record and calls BuySuccess with that prop id. Any other status passes the order to
    /// UpdatePayStr with 1 and leaves the record in place.
    /// </summary>
    private void callback(GSDKUnityLib.Pay.CheckOrder.CheckOrderResultInfo result)
    {

        Debug.Log("收到回调" + result.Status + "订单号" + result.Order);
        GameManager.GetInstance().savedata.UpdatePayStatus(result.Order, false);
        if (result.Status == GSDKUnityLib.Pay.CheckOrder.ECheckOrderResultStatus.CheckSuccess)
        {
            Debug.Log("验证成功，发货: " + result.Order);
            if (result.Order != string.Empty)
            {
                string id = string.Empty;
                // The first paystrList entry with this orderid supplies propid, read before
                // DeletePayStr is called. If none matches, id stays empty and BuySuccess receives
                // an empty PropID.
                foreach (paystrInfo info in GameManager.GetInstance().savedata.paystrList)
                {
                    if (info.orderid == result.Order)
                    {
                        id = info.propid;
                        break;
                    }
                }

                GameManager.GetInstance().savedata.DeletePayStr(result.Order);

                PayInfo payinfo = new PayInfo();
                payinfo.PropID = id;
                GSDKpay.GetInstance().BuySuccess(payinfo);
            }
        }
        else
        {
            GameManager.GetInstance().savedata.UpdatePayStr(result.Order, 1);
            Debug.Log(string.Format("验证失败 {0} {1}", result.Status, (int)result.Status));
        }
    }
    /// <summary>
    /// Type 1 means coins, and any other value means diamonds. It returns a prompt naming the
    /// smallest of the first six packs whose amount is at least cha.
    /// </summary>
    public string GetNoticeWord(int type,int cha)
    {
        string result=string.Empty;
        if (type == 1)
        {
            // Starting pack is index 5 for coins and index 2 for diamonds, kept when no pack
            // qualifies even if it gives less than cha. For example, with coin packs 0, 0, 0,
            // 10000, 50000 and 120000 and cha 30000, the start is 120000 and index 4 replaces it
            // because 50000 is both at least 30000 and smaller. Ties keep the earlier choice
            // because the comparison is strict.
            PayProp targetprop = GSDKpay.GetInstance().myPayPropList[5];

            for (int i = 0; i < GSDKpay.GetInstance().myPayPropList.Count; i++)
            {
                if (i < 6)
                {
                    if (GSDKpay.GetInstance().myPayPropList[i].addCoin >= cha && GSDKpay.GetInstance().myPayPropList[i].addCoin < targetprop.addCoin)
                    {
                        targetprop = GSDKpay.GetInstance().myPayPropList[i];
                    }
                }
            }
            // The prompt embeds the pack's price, currency name and an inline coin image sized 40
            // by 40 followed by the amount.
            result = "金币不足\n是否花费" + targetprop.ExchangePrice + targetprop.ExchangeName + "购买\n<img src = 'ui://Lib/UI_ZJM_jb'" + "width='40' " + "height='40'" + "/>x" + targetprop.addCoin;
        }
        else
        {
            PayProp targetprop = GSDKpay.GetInstance().myPayPropList[2];

            for (int i = 0; i < GSDKpay.GetInstance().myPayPropList.Count; i++)
            {
                if (i < 6)
                {
                    if (GSDKpay.GetInstance().myPayPropList[i].addDiamond >= cha && GSDKpay.GetInstance().myPayPropList[i].addDiamond < targetprop.addDiamond)
                    {
                        targetprop = GSDKpay.GetInstance().myPayPropList[i];
                    }
                }
            }
            result = "钻石不足\n是否花费" + targetprop.ExchangePrice + targetprop.ExchangeName + "购买\n<img src='ui://Lib/UI_ZJM_zs'"+ "width='40' " + "height='40'" + "/>x" + targetprop.addDiamond;
        }
        return result;

    }
    /// <summary>
    /// Uses the same selection rule as GetNoticeWord, so the pack paid for matches the pack the
    /// notice describes as long as both stay in step.
    /// </summary>
    public Action GetTargetAct(int type, int cha)
    {
        PayProp targetprop=null;
        if (type == 1)
        {
            targetprop = GSDKpay.GetInstance().myPayPropList[5];
            for (int i = 0; i < GSDKpay.GetInstance().myPayPropList.Count; i++)
            {
                if (i < 6)
                {
                    if (GSDKpay.GetInstance().myPayPropList[i].addCoin >= cha && GSDKpay.GetInstance().myPayPropList[i].addCoin < targetprop.addCoin)
                    {
                        targetprop = GSDKpay.GetInstance().myPayPropList[i];
                    }
                }
            }

        }
        else
        {
            targetprop = GSDKpay.GetInstance().myPayPropList[2];
 
            for (int i = 0; i < GSDKpay.GetInstance().myPayPropList.Count; i++)
            {
                if (i < 6)
                {
                    if (GSDKpay.GetInstance().myPayPropList[i].addDiamond >= cha && GSDKpay.GetInstance().myPayPropList[i].addDiamond < targetprop.addDiamond)
                    {
                        targetprop = GSDKpay.GetInstance().myPayPropList[i];
                    }
                }
            }
        }
        // targetprop is captured when the action is built, and the pay result callback does
        // nothing here.
        Action act = () =>
        {
            GSDKpay.GetInstance().CallPay(targetprop.id, (PayInfo payinfo, PayResultInfo payresult) =>
            {
                  
            });
        };
        return act;
    }
    /// <summary>
    /// Builds the "ShopPanel" view on demand. Opening hides MainMenu's component, registers with
    /// UIControlG and refreshes the account display if UIManager exists. Hiding unregisters,
    /// removes "ui/shop" and disposes.
    /// </summary>
    public override void Show(bool b)
    {
        if (gcom == null || transform == null)
        {
            UIPackage.AddPackage("ui/shop");
            GComponent ui = UIPackage.CreateObject("shop", "ShopPanel").asCom;
            GRoot.inst.AddChild(ui);

            Init(ui);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
        }
        base.Show(b);
        if (b)
        {
            MainMenu.GetInstance().gcom.visible = false;
            UIControlG.GetInstance().addUI(transform.gameObject);
            if (UIManager.GetInstance())
            {
                UIManager.GetInstance().RefershAccount();
            }
        }
        else
        {
            UIControlG.GetInstance().closeUI(transform.gameObject);
            UIPackage.RemovePackage("ui/shop");
            Dispose();
        }
    }
}
/// <summary>
/// One shop button bound to a PayProp; clicking it asks for confirmation and then calls CallPay
/// with the prop's id.
/// </summary>
public class ShopIcon : GPanelBase
{
    public int Index;
    public PayProp payprop;
    private GObject propNum;
    private GObject price;
    private static Action<PayInfo, PayResultInfo> adv;
    public ShopIcon()
    {
    }
    /// <summary>
    /// Index must already be set: buttons 3 and 6 get the large selection effect and all others the
    /// small one.
    /// </summary>
    public override void Init(GComponent c)
    {
        base.Init(c);
        this.propNum = this.gcom.GetChild("item");
        this.price = gcom.GetChild("price");
        gcom.onClick.Add(this.OnClick);
        if (Index == 3 || Index == 6)
        {
            GameObject fx = Instantiate(Resources.Load("hylm/fx/choose/shopchoosebig")) as GameObject;
            GoWrapper g = new GoWrapper(fx);
            c.GetChild("fx").asGraph.SetNativeObject(g);
        }
        else
        {
            GameObject fx = Instantiate(Resources.Load("hylm/fx/choose/shopchoosesmall")) as GameObject;
            GoWrapper g = new GoWrapper(fx);
            c.GetChild("fx").asGraph.SetNativeObject(g);
        }
    }
    /// <summary>
    /// Diamond packs take precedence over coin packs. Index 3 shows 50 diamonds as a separate gift,
    /// and Index 6 shows 50000 coins as a separate gift.
    /// </summary>
    public void Refresh(PayProp _payprop)
    {
        this.payprop = _payprop;

        if (this.payprop.addDiamond > 0)
        {
            int diff = 50;
            // For Index 3, a pack of 300 diamonds shows 250 as the main number and a gift line of
            // 50.
            this.propNum.text = "" + (Index == 3 ? this.payprop.addDiamond - diff : this.payprop.addDiamond) + "";
            if (Index == 3)
            {
                this.gcom.GetChild("addItem").text = "[color=#F0E0B6,#F0B63A]赠送     " + diff + "[/color]";
            }
        }
        else if (this.payprop.addCoin > 0)
        {
            int diff = 50000;
            // Coins are shown in units of 10000 with integer division. For Index 6, 150000 coins
            // gives (150000 - 50000) / 10000 = 10 and a gift of 5, and 155000 also gives 10.
            this.propNum.text = "" + (Index == 6 ? ((this.payprop.addCoin - diff) / 10000) : (this.payprop.addCoin / 10000)) + "万";
            if (Index == 6)
            {
                this.gcom.GetChild("addItem").text = "[color=#F0E0B6,#F0B63A]赠送     " + diff / 10000 + "万[/color]";
            }
        }
        // The price label concatenates ExchangePrice and ExchangeName inside a colour gradient
        // tag.
        price.text = "[color=#F0E0B6,#F0B63A]"+this.payprop.ExchangePrice+this.payprop.ExchangeName+"[/color]";

    }
    private void OnChoose()
    {
    }
    /// <summary>
    /// Does nothing until Refresh has set payprop. Packs with addCoin above 0 get the coin prompt
    /// and all others the diamond prompt; confirming calls PayYes.
    /// </summary>
    private void OnClick()
    {
        if (this.payprop == null)
        {
            return;
        }

        Debug.Log("this.payprop.addCoin" + this.payprop);
        if (this.payprop.addCoin > 0) {
            NoticePanel.GetInstance().Refresh("是否花费" + this.payprop.ExchangePrice + this.payprop.ExchangeName + "购买\n<img src = 'ui://Lib/UI_ZJM_jb' " + "width='40' " + "height='40'" + "/>x" + this.payprop.addCoin, true, () =>
            {
                this.PayYes();
            }, false, true);

        }
        else
        {
            
            NoticePanel.GetInstance().Refresh("是否花费" + this.payprop.ExchangePrice + this.payprop.ExchangeName  + "购买\n<img src = 'ui://Lib/UI_ZJM_zs' " + "width='40' " + "height='40'"+ "/>x" + this.payprop.addDiamond, true, () =>
            {
                this.PayYes();
            }, false, true);
        }

    }
    /// <summary>
    /// Starts payment for the bound prop; the result callback is empty.
    /// </summary>
    void PayYes()
    {
        GSDKpay.GetInstance().CallPay(this.payprop.id, (PayInfo payinfo, PayResultInfo payresult) =>
        {
           

        });
    }
    

}
/// <summary>
/// Title screen: any direction input starts the game, and the close button exits through the
/// platform or after a confirmation.
/// </summary>
public class StartPanel : GPanelBase
{
    private static StartPanel _instance;
    private static Action<bool> adx;
    private static UnityAction ady;
    public StartPanel()
    {

    }
    public static StartPanel GetInstance()
    {
        if (_instance == null)
        {
            _instance = new StartPanel();
        }
        return _instance;
    }
    /// <summary>
    /// The start button is not touchable, so start is triggered by the button table and by the up,
    /// down, left and right actions of the ControlUITVG, which all call Start.
    /// </summary>
    public override void Init(GComponent c)
    {
        base.Init(c);
        ControlUITVG ctvg = c.displayObject.gameObject.AddComponent<ControlUITVG>();
        GObject closebtn = c.GetChild("CloseBtn");
        closebtn.onClick.Add(Quit);
        ctvg.backBtn = UIManager.GetInstance().AddTvBtnG(closebtn);
        GObject startbtn = c.GetChild("StartBtn");
        startbtn.onClick.Add(this.Start);
        ctvg.upAction= ctvg.downAction = ctvg.leftAction= ctvg.rightAction = Start;
        startbtn.touchable = false;
        List<TVBtnG> btnlist = new List<TVBtnG>();
        btnlist.Add(UIManager.GetInstance().AddTvBtnG(startbtn));
        ctvg.refreshButtonsTable(btnlist, btnlist.Count, btnlist.Count, 1);
        // Shows the GSDK channel name and package version name joined with no separator.
        gcom.GetChild("channel").asTextField.text = GSDK.Instance.GSDKChannelName + GSDK.Instance.PackageVersionName;
        GameObject fx = Instantiate(Resources.Load("hylm/fx/startfx")) as GameObject;
        GoWrapper g = new GoWrapper(fx);
        gcom.GetChild("fx").asGraph.SetNativeObject(g);
    }
    /// <summary>
    /// If the platform supplies an exit flow, it decides, and OnAppExiting runs only when its
    /// callback passes true. Otherwise a NoticePanel confirmation leads to Application.Quit.
    /// </summary>
    private void Quit()
    {
        if (GSDK.Instance.hasPlatformExitGame())
        {
            GSDK.Instance.platformExitGame(exit =>
            {
                if (exit)
                {
                    GSDK.Instance.OnAppExiting();
                }

            });
        }
        else
        {
            NoticePanel.GetInstance().Refresh("是否退出游戏？", true, () =>
            {
                this.QuitYes();
            }, false);
        }
    }
    /// <summary>
    /// Hides and disposes the start panel first. The fake loading and main menu follow only when
    /// CheckGuide returns false.
    /// </summary>
    private void Start()
    {
        Show(false);
        if (!GameManager.GetInstance().CheckGuide())
        {
            LoadingPanel.GetInstance().LoadingFake(() =>
            {
                MainMenu.GetInstance().Show(true);
            });
        }
    }

    private void QuitYes()
    {
        Application.Quit();
    }
    /// <summary>
    /// Builds the "StartPanel" view on demand. Opening uses changeUIImmediatly on UIControlG, and
    /// hiding removes the "ui/start" package and disposes.
    /// </summary>
    public override void Show(bool b)
    {

        if (gcom == null || transform == null)
        {
            UIPackage.AddPackage("ui/start");
            GComponent ui = UIPackage.CreateObject("start", "StartPanel").asCom;
            GRoot.inst.AddChild(ui);

            Init(ui);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
        }
        base.Show(b);
        if (b)
        {
            UIControlG.GetInstance().changeUIImmediatly(transform.gameObject);
        }
        else
        {
            UIPackage.RemovePackage("ui/start");
            Dispose();
        }
    }

}
