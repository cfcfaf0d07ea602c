/*
 * Singleton popup that shows an equipment step-up, with the old value beside the new one. Callers
 * clear the queue, add entries with AddItem, then call CheckShowFirst with a close action; each
 * entry is dequeued and drawn by refresh. While entries remain, Close shows the next one instead
 * of closing. When a close action is set, the close button runs it in place of Close. Show builds
 * the component from the rewardget package on first use and starts a coroutine that switches c3
 * one second later.
 */
using UnityEngine;
using System.Collections;
using FairyGUI;
using DG.Tweening;
using System.Collections.Generic;

public class StageEquipPanel : GPanelBase {
    RewardItem rewardItem;
    Queue<EquipStageUpInfo> rewardQue = new Queue<EquipStageUpInfo>();

    static StageEquipPanel _instance = null;
    /// <summary>
    /// Hosts the FlyWord coroutine, because the panel itself is created with new and cannot run
    /// one.
    /// </summary>
    MonoComponent mono=null;

    /// <summary>
    /// Set by CheckShowFirst and cleared by Close.
    /// </summary>
    System.Action OnCloseAction;

    public StageEquipPanel(){
    }

    public static StageEquipPanel GetInstance()
    {
        if(_instance==null)
        {
            _instance = new StageEquipPanel();
        }
        return _instance;
    }

    public override void Init(GComponent c)
    {
        base.Init(c);
        ControlUITVG control = c.displayObject.gameObject.AddComponent<ControlUITVG>();

        GObject btn = c.GetChild ("CloseBtn");
        btn.onClick.Add (onbackBtn);
        control.backBtn=UIManager.GetInstance().AddTvBtnG(btn);

        rewardItem = new RewardItem ();
        rewardItem.Init (c.GetChild ("Item").asCom);

		List<TVBtnG> topbtnlist=new List<TVBtnG>();
		topbtnlist.Add(control.backBtn);
		control.refreshButtonsTable(topbtnlist,topbtnlist.Count,1,1,0,0);

        mono = c.displayObject.gameObject.AddComponent<MonoComponent>();
    }

    public void onbackBtn()
    {
        // ShowAllRewardManager's close action itself calls Close, so both paths end in Close.
        if (OnCloseAction != null) {
            OnCloseAction ();
        } else {
            Close ();
        }
    }

    public override void Close ()
    {
        // The panel closes only on an empty queue; with two queued entries, CheckShowFirst shows
        // the first, the next Close shows the second and the Close after that closes the panel.
        if(CheckShow())
        {
            return;
        }
        OnCloseAction = null;
        base.Close ();
    }

    public void ClearRewardQue(){
        rewardQue.Clear();
    }

    public void AddItem(EquipSave equip,int oldstage,int nowstage){
        rewardQue.Enqueue(new EquipStageUpInfo(equip, oldstage, nowstage));
    }

    public bool CheckShowFirst(System.Action _OnCloseAction=null){
        // The close action is stored even when the queue is empty and false is returned.
        OnCloseAction = _OnCloseAction;
        if(rewardQue.Count>0)
        {
            Show(true);
            EquipStageUpInfo info = rewardQue.Dequeue();
            refresh (info);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same as CheckShowFirst, except the current close action is kept.
    /// </summary>
    public bool CheckShow(){
        if (rewardQue.Count > 0)
        {
            Show(true);
            EquipStageUpInfo info = rewardQue.Dequeue();
            refresh(info);
            return true;
        }
        return false;
    }

    void refresh(EquipStageUpInfo stageUpInfo)
    {
        Debug.Log(" StageEquipPanel ~" + stageUpInfo.oldstage + " =>" + stageUpInfo.nowstage);
        // The item slot shows the equipment as a single Equip reward.
        rewardItem.Refresh (new Reward(RewardType.Equip,stageUpInfo.save.id,1),0,true);

        EquipInfo info = stageUpInfo.save.GetInfo();

        gcom.GetChild("title").text = info.name;

        // The old line shows the addition's description and value, and the new line shows only the
        // value, such as "Attack: 40" beside "55".
        EquipAddition oldAddition = GameManager.GetInstance().GetEquipAddition(info, stageUpInfo.oldstage);
        gcom.GetChild("numText1").text = oldAddition.info.des + ": " + oldAddition.value;

        EquipAddition newAddition = GameManager.GetInstance().GetEquipAddition(info, stageUpInfo.nowstage);
        gcom.GetChild("numText2").text = "" + newAddition.value;


        // Both step labels put the star markup from GetStarUrl before the step number.
        gcom.GetChild("stepBefore").text = GameManager.GetInstance().GetStarUrl() + stageUpInfo.oldstage;
        gcom.GetChild("stepAfter").text = GameManager.GetInstance().GetStarUrl() + stageUpInfo.nowstage;

        // Qualities B, A and S select c1 pages 3, 2 and 1; any other quality leaves c1 on its
        // previous page.
        switch (info.quality)
        {
            case Quality.B:
                SetControllerState("c1",3);
                break;
            case Quality.A:
                SetControllerState("c1",2);
                break;
            case Quality.S:
                SetControllerState("c1",1);
                break;
        }
    }

    IEnumerator FlyWord(){
        yield return new WaitForSeconds (1f);
        SetControllerState("c3",1);
    }

    public override void Show (bool b)
    {
        if (gcom == null || transform == null) {
            if(UIPackage.GetByName("rewardget")==null)
            {
                UIPackage.AddPackage ("ui/rewardget");
            }
            GComponent com = UIPackage.CreateObject ("rewardget", "StageEquipPanel").asCom;

            GRoot.inst.AddChild (com);
            Init (com);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen ();
            // Assigned once, when the component is built, to switch c2 to page 1.
            openAct = () => { 
                SetControllerState ("c2", 1); 
            };
        }

        base.Show (b);
        if (b) {
            UIControlG.GetInstance().addUI(transform.gameObject);
            mono.StartCoroutine (FlyWord ());
        } else {
            UIControlG.GetInstance ().closeUI (transform.gameObject);
            // Hiding also removes the rewardget package, so the next Show adds it again.
            if(UIPackage.GetByName("rewardget")!=null)
            {
                UIPackage.RemovePackage ("ui/rewardget");
            }
            Dispose ();
        }
    }
}

/// <summary>
/// An equipment save with its step before and after, queued by AddItem.
/// </summary>
public struct EquipStageUpInfo{
    public EquipSave save;
    public int oldstage;
    public int nowstage;
    public EquipStageUpInfo(EquipSave save,int oldstage,int nowstage){
        this.save = save;
        this.oldstage = oldstage;
        this.nowstage = nowstage;
    }
}
