/*
 * Shows equipment queued with AddItem one piece at a time, with its name, quality frame and step-1
 * bonus. CheckShowFirst dequeues the first item and hands it to PieceFullAniPanel, whose reveal
 * ends by calling refresh here. Without a callback set, each later close press goes through Close
 * and CheckShow to show the next item, and the panel closes only once the queue is empty. Showing
 * starts FlyWord on the MonoComponent: after one second it selects c3 page 1, plays the openAct
 * transition, and then reveals the button through c2.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using System.Collections;

public class PieceFullPanel : GPanelBase {
    Queue<EquipInfo> rewardQue = new Queue<EquipInfo>();
    /// <summary>
    /// Unlike in OneItemPanel, CheckShowFirst overwrites this even with null.
    /// </summary>
    System.Action OnCloseAction;
    RewardItem rewardItem;
    MonoComponent mono;

    static PieceFullPanel _instance;
    public static PieceFullPanel GetInstance()
    {
        if (_instance == null)
            _instance = new PieceFullPanel();
        return _instance;
    }
    public override void Init(GComponent c)
    {
        base.Init(c);
        ControlUITVG control = c.displayObject.gameObject.AddComponent<ControlUITVG>();
        GObject BackBtn = c.GetChild("CloseBtn");
        BackBtn.onClick.Add(() =>
        {
            onbackBtn();
        });
        control.backBtn = UIManager.GetInstance().AddTvBtnG(BackBtn);
        rewardItem = new RewardItem();
        rewardItem.Init(c.GetChild("Item").asCom);

        List<TVBtnG> tlist = new List<TVBtnG>();
        tlist.Add(control.backBtn);

        control.refreshButtonsTable(tlist, tlist.Count);

        mono = c.displayObject.gameObject.AddComponent<MonoComponent>();
    }

    public void onbackBtn()
    {
        if (OnCloseAction != null)
        {
            OnCloseAction();
        }
        else
        {
            Close();
        }
    }

    public override void Close()
    {
        // Example: with two items left, the first press shows the next item, the second shows the
        // last, and the third closes the panel.
        if(CheckShow())
        {
            return;
        }
        // The callback is cleared before closing so that it does not carry over to the next set.
        OnCloseAction = null;
        base.Close();
    }

    public void ClearRewardQue()
    {
        rewardQue.Clear();
    }
    public void AddItem(EquipInfo equip)
    {
        rewardQue.Enqueue(equip);
    }

    public bool CheckShowFirst(System.Action _OnCloseAction = null)
    {
        OnCloseAction = _OnCloseAction;
        if (rewardQue.Count > 0)
        {
            EquipInfo equip  = rewardQue.Dequeue();
            PieceFullAniPanel.GetInstance().Refresh(equip);
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool CheckShow()
    {
        if (rewardQue.Count > 0)
        {
            EquipInfo reward = rewardQue.Dequeue();
            refresh(reward);
            return true;
        }
        else
        {
            return false;
        }
    }

    public void refresh(EquipInfo equipInfo)
    {
        // Show(true) here also starts the FlyWord coroutine, once per set shown.
        Show(true);

        gcom.GetChild("title").text = equipInfo.name;
        // The item view gets an Equip reward with a count of 1, so its count text is left empty.
        rewardItem.Refresh(new Reward(RewardType.Equip, equipInfo.id, 1), 0);
        // S, A and B select c1 pages 1, 2 and 3; any other quality leaves c1 unchanged.
        switch (equipInfo.quality)
        {
            case Quality.S:
                SetControllerState("c1", 1);
                break;
            case Quality.A:
                SetControllerState("c1", 2);
                break;
            case Quality.B:
                SetControllerState("c1", 3);
                break;
        }

        // c4 is set on both branches, so a bonus page from an earlier item does not linger.
        if (GameManager.GetInstance().savedata.GetEquipSave(equipInfo.id).step == 1)
        {
            gcom.GetController("c4").selectedIndex = 1;
            EquipAddition add = GameManager.GetInstance().GetEquipAddition(equipInfo, 1);
            gcom.GetChild("equipText").text = add.info.des + ": " + add.value;
        }
        else
        {
            gcom.GetController("c4").selectedIndex = 0;
        }
    }

    IEnumerator FlyWord()
    {
        // The one-second wait delays the title and button reveal that follow.
        yield return new WaitForSeconds(1);
        SetControllerState("c3", 1);
        gcom.GetTransition("openAct").Play(ShowButton);
    }

    void ShowButton()
    {
        SetControllerState("c2", 1);
    }

    public override void Show(bool b)
    {
        if (gcom == null || transform == null)
        {
            if (UIPackage.GetByName("rewardget") == null)
            {
                UIPackage.AddPackage("ui/rewardget");
            }
            GComponent tempCom = UIPackage.CreateObject("rewardget", "PieceFullPanel").asCom;
            GRoot.inst.AddChild(tempCom);
            Init(tempCom);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();
        }
        base.Show(b);
        if (b)
        {
            mono.StartCoroutine(FlyWord());
            UIControlG.GetInstance().addUI(transform.gameObject);
        }
        else
        {
            UIControlG.GetInstance().closeUI(transform.gameObject);
            // The shared rewardget package is unloaded, if it is present, before the component is
            // disposed.
            if (UIPackage.GetByName("rewardget") != null)
            {
                UIPackage.RemovePackage("ui/rewardget");
            }
            Dispose();
        }
    }
}
