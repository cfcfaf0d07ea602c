/*
 * Shows queued rewards one at a time in a pop-up, reusing one RewardItem view inside the item
 * child. Callers enqueue rewards with AddItem and call CheckShowFirst, which builds and shows the
 * panel, dequeues the first reward and fills the view. The close button then either runs a
 * caller-supplied callback or hides the panel. Hiding sets closeAct to DisposeAction, which
 * unloads rewardget if it is loaded and disposes the component, so the next show builds the panel
 * afresh.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using DG.Tweening;

public class OneItemPanel : GPanelBase
{
    /// <summary>
    /// Rewards waiting to be shown, in the order AddItem received them.
    /// </summary>
    Queue<Reward> rewardQue = new Queue<Reward>();
    ControlUITVG control;
    /// <summary>
    /// When set, the close button runs this instead of hiding the panel, leaving hiding to the
    /// callback; Close clears it.
    /// </summary>
    System.Action OnCloseAction;
    RewardItem rewardItem;

    static OneItemPanel _instance;
    public static OneItemPanel GetInstance()
    {
        if (_instance == null)
            _instance = new OneItemPanel();
        return _instance;
    }
    public override void Init(GComponent c)
    {
        base.Init(c);
        control = c.displayObject.gameObject.AddComponent<ControlUITVG>();
        GObject BackBtn = c.GetChild("item").asCom.GetChild("CloseBtn");
        BackBtn.onClick.Add(() =>
        {
            onbackBtn();
        });
        control.backBtn = UIManager.GetInstance().AddTvBtnG(BackBtn);
        rewardItem = new RewardItem();
        rewardItem.Init(gcom.GetChild("item").asCom.GetChild("item").asCom);

        List<TVBtnG> tlist = new List<TVBtnG>();
        tlist.Add(control.backBtn);

        control.refreshButtonsTable(tlist, tlist.Count);
    }

    public void onbackBtn()
    {
        if (OnCloseAction != null)
        {
            OnCloseAction();
        }
        else
        {
            Show(false);
        }
    }

    public override void Close()
    {
        Show(false);
        OnCloseAction = null;
    }

    public void ClearRewardQue()
    {
        rewardQue.Clear();
    }
    public void AddItem(Reward reward)
    {
        rewardQue.Enqueue(reward);
    }
    void CloseAct()
    {
        gcom.GetTransition("open").Play(openComplete);
        gcom.GetChild("item").asCom.GetController("c1").selectedIndex = 0;
        Reward reward = rewardQue.Dequeue();
        refresh(reward);
        gcom.GetChild("item").text = reward.GetDescribe();
    }

    public bool CheckShowFirst(System.Action _OnCloseAction = null)
    {
        // A null argument keeps any callback stored earlier.
        if (_OnCloseAction != null)
        {
            OnCloseAction = _OnCloseAction;
        }
        // With an empty queue, for example right after ClearRewardQue, nothing is shown and the
        // result is false.
        if (rewardQue.Count > 0)
        {
            Show(true);
            Reward reward = rewardQue.Dequeue();
            gcom.GetChild("item").text = reward.GetDescribe();
            refresh(reward);
            // Only an Equip reward whose save record is at step 1 switches c3 to page 1 and shows
            // the step-1 addition as description, colon, value.
            if(reward.type == RewardType.Equip && GameManager.GetInstance().savedata.GetEquipSave(reward.id).step == 1)
            {
                gcom.GetChild("item").asCom.GetController("c3").selectedIndex = 1;
                EquipAddition add = GameManager.GetInstance().GetEquipAddition(GameManager.GetInstance().localdata.GetEquipInfo(reward.id), 1);
                gcom.GetChild("item").asCom.GetChild("equipText").text = add.info.des + ": " + add.value;
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    void refresh(Reward reward)
    {
        if(reward != null)
        {
            if(reward.type == RewardType.Equip || reward.type == RewardType.EquipPiece )
            {
                EquipInfo info = GameManager.GetInstance().localdata.GetEquipInfo(reward.id);
                // Equip and shard rewards pick the c2 frame by quality: S gives 1, A gives 2 and B
                // gives 3; any other quality leaves c2 as it was.
                switch(info.quality)
                {
                    case Quality.S:
                        gcom.GetChild("item").asCom.GetController("c2").selectedIndex = 1;
                        break;
                    case Quality.A:
                        gcom.GetChild("item").asCom.GetController("c2").selectedIndex = 2;
                        break;
                    case Quality.B:
                        gcom.GetChild("item").asCom.GetController("c2").selectedIndex = 3;
                        break;
                }
            }
            // Passing 0 puts the RewardItem's c3 on page 0.
            rewardItem.Refresh(reward, 0);
        }
    }

    /// <summary>
    /// Installed as openAct when the panel is built; it selects c1 page 1 and turns touch back on
    /// for the input handler and the component.
    /// </summary>
    void openComplete()
    {
        gcom.GetChild("item").asCom.GetController("c1").selectedIndex = 1;
        if(control)
        {
            control.StopReceivingTouch = false;
        }
        gcom.touchable = true;
    }

    public override void Show(bool b)
    {
        if (gcom == null || transform == null)
        {
            // PieceFullPanel and PieceFullAniPanel also load rewardget, so it is added only when
            // not already present.
            if(UIPackage.GetByName("rewardget") == null)
            {
                UIPackage.AddPackage("ui/rewardget");
            }
            GComponent tempCom = UIPackage.CreateObject("rewardget", "OneItemPanel").asCom; 
            GRoot.inst.AddChild(tempCom);
            Init(tempCom);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen();

            openAct = openComplete;
            gcom.visible = false;
        }
        base.Show(b);
        if (b)
        {
            UIControlG.GetInstance().addUI(transform.gameObject);
        }
        else
        {
            UIControlG.GetInstance().closeUI(transform.gameObject);
            closeAct = DisposeAction;
        }

    }

    void DisposeAction()
    {
        if (UIPackage.GetByName("rewardget") != null)
        {
            UIPackage.RemovePackage("ui/rewardget");
        }
        Dispose();
    }
}
