/*
 * Shows the results of a mop-up as a singleton panel built on demand from the "rewardget" package.
 * Refresh fills up to ten reward slots and picks a layout; the openAct set in Show starts
 * ShowItem, which plays each slot's transition in turn and then calls OpenAction, passing the
 * reward processes to ShowAllRewardManager. Only when that manager reports completion does the
 * close button appear, and hiding through Show(false) removes the package and disposes the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class MopUpPanel : GPanelBase
{
    public bool isshowover;
    static MopUpPanel _instance;
    MonoComponent mono;
    List<RewardItem> rewarditemlist = new List<RewardItem>();
    List<Reward> rewardlist;
    List<RewardProcess> prolist;
    int showcount;

    GObject closebtn;
    ControlUITVG control;

    bool IsFree;

    public static MopUpPanel GetInstance()
    {
        if(_instance == null)
        {
            _instance = new MopUpPanel();
        }
        return _instance;
    }

    public override void Init(GComponent c)
    {
        base.Init(c);
        control = c.displayObject.gameObject.AddComponent(typeof(ControlUITVG)) as ControlUITVG;
        closebtn = c.GetChild("CloseBtn");
        closebtn.onClick.Add(Close);
        control.backBtn = UIManager.GetInstance().AddTvBtnG(closebtn);
        // The close button stays hidden until ShowAllRewardManager's completion callback shows it.
        closebtn.visible = false;

        rewarditemlist.Clear();
        //只有十个道具位置
        for (int i=0;i<10;i++)
        {
            RewardItem item = new RewardItem();
            item.Init(c.GetChild("item" + (i + 1)).asCom);
            rewarditemlist.Add(item);
        }

        List < TVBtnG > list = new List < TVBtnG > ();
        list.Add(control.backBtn);
        control.refreshButtonsTable(list, list.Count, 1);

        mono = c.displayObject.gameObject.AddComponent(typeof(MonoComponent)) as MonoComponent;
    }

    public override void Close()
    {
        base.Close();
        // IsFree is set by Refresh; the notice reports the free mop-ups left after this one was
        // spent.
        if (IsFree)
        {
            NoticePanel.GetInstance().Refresh("您使用了一次免费扫荡次数\n剩余免费扫荡次数：" + GameManager.GetInstance().savedata.account.freemopupcount);
        }
    }

    public void Refresh(List<Reward> _rewardlist,List<RewardProcess> _prolist,int num, bool isuserfree = false,bool isArena = false)
    {
        Show(true);
        // Only the arena case sets controller c4.
        if(isArena)
        {
            SetControllerState("c4", 1);
        }
        this.IsFree = isuserfree;
        isshowover = false;
        rewardlist = _rewardlist;
        prolist = _prolist;
        closebtn.visible = false;

        showcount = rewardlist.Count;
        // Up to ten rewards are shown; layout controllers: e.g. 8 rewards set c1 to 5 and c3 to 2,
        // while 3 rewards set c1 to 2.
        if (showcount > rewarditemlist.Count)
            showcount = rewarditemlist.Count;
        // 10个道具的显示状态有特殊要求，单独置顶
        if (showcount >= 6)
        {
            SetControllerState("c1", 5);
            SetControllerState("c3", showcount - 6);
        }
        else
            SetControllerState("c1", showcount - 1);

        
        int showindex = 0;
        // Some slots are hidden by the chosen layout, so rewards fill the visible slots in order
        // instead of by slot index, over all the slots until each shown reward has one.
        for (int i = 0; i < rewarditemlist.Count && showindex < showcount; i++)
        {
            // 10个道具的显示状态有特殊要求，隐藏的道具和显示出来的道具不再对应关系
            if (rewarditemlist[i].gcom.visible)
            {
                showindex++;
                rewarditemlist[i].Refresh(rewardlist[showindex - 1],1,true);
            }
        }
        // The title leaves a gap that the separate num field fills with the run count.
        gcom.GetChild("title").text = "[color=#F0E0B6,#F0B63A]扫荡    次[/color]";
        gcom.GetChild("num").text = "[color=#F0E0B6,#F0B63A]" + num + "[/color]";
    }
    public void OpenAction()
    {
        ShowAllRewardManager.GetInstance().SetOverCallBack(() =>
        {
            isshowover = true;
            //播放完整读条奖励动画后给予关闭按钮;
            closebtn.visible = true;
            control.showChooseBtn(true);
        });

        ShowAllRewardManager.GetInstance().BeginShow(prolist, false);
    }

    IEnumerator ShowItem()
    {
        // Transitions are named item1 to itemN and start 0.25 seconds apart; e.g. 4 rewards take
        // one second before OpenAction runs.
        for (int i = 1; i <= showcount; i++)
        {
            gcom.GetTransition("item" + i).Play();
            yield return new WaitForSeconds(0.25f);
        }
        OpenAction();
        SetControllerState("c2", 1);
        //点击开始拥有道具流程控制权
        UIControlG.CanResponseKeyControlUITV = true;
    }

    public override void Show(bool b)
    {
        if (gcom == null || transform == null)
        {
            if (UIPackage.GetByName("rewardget") == null)
                UIPackage.AddPackage("ui/rewardget");
            GComponent c = UIPackage.CreateObject("rewardget", "MopUpPanel").asCom;
            GRoot.inst.AddChild(c);
            Init(c);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
            // openAct is assigned only when the panel is built, and it starts ShowItem on the
            // MonoComponent added in Init.
            openAct = () =>
            {
                mono.StartCoroutine(ShowItem());
                
            };
        }
        base.Show(b);
        if(b)
        {
            // Key input to panels is blocked from showing until ShowItem finishes.
            UIControlG.CanResponseKeyControlUITV = false;
            UIControlG.GetInstance().addUI(transform.gameObject);
        }
        else
        {
            UIControlG.GetInstance().closeUI(transform.gameObject);
            // Hiding removes the rewardget package and disposes the panel; the next Show reloads
            // the package if it is missing.
            if(UIPackage.GetByName("rewardget") != null)
                UIPackage.RemovePackage("ui/rewardget");
            Dispose();
        }
    }
}
