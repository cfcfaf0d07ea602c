/*
 * Singleton panel for a ten-reward result. Refresh lays the rewards into ten preset item slots and
 * starts the box-open Spine animation. The box's "open" event plays the openAct transition and,
 * after 0.6 seconds, switches c2. When the transition completes, Complete passes the processed
 * list to ShowAllRewardManager with no box, so only equipment and hero popups appear. When that
 * sequence ends, its over callback showover reveals the close button, and only then does Close
 * take effect.
 */
using UnityEngine;
using System.Collections;
using FairyGUI;
using DG.Tweening;
using System.Collections.Generic;
using Spine;

public class TenEquipPanel : GPanelBase{
    ControlUITVG control;
	/// <summary>
	/// Ten slots, item1 to item10, hidden until ShowReward fills them.
	/// </summary>
	List<RewardItem> rewardItemlist = new List<RewardItem>();
	List<Reward> rewarddata = new List<Reward>();

    SkeletonAnimation boxSkeleton;
    GObject iconGraph;

    List<RewardProcess> rewardprocesslist;

	MonoComponent mono;

    /// <summary>
    /// Guards the open event so the transition runs once per Show(true), which resets it.
    /// </summary>
    bool aniStart;
    /// <summary>
    /// Gates Close: Refresh sets it false and showover sets it true.
    /// </summary>
    public bool isshowover;

	static TenEquipPanel _instance=null;

	public TenEquipPanel ()
	{
	}

	public static TenEquipPanel GetInstance()
	{
		if (_instance == null) {
			_instance = new TenEquipPanel ();
		}
		return _instance;
	}

	public override void  Init(GComponent c)
	{
		base.Init (c);
		control = c.displayObject.gameObject.AddComponent<ControlUITVG>();

		GObject btn = c.GetChild ("CloseBtn");
		btn.onClick.Add (Close);
		control.backBtn=UIManager.GetInstance().AddTvBtnG(btn);
        // The close button stays hidden until the reward sequence finishes.
        btn.visible = false;

		rewardItemlist.Clear ();
		for (int i = 0; i < 10; i++) {
			GObject item = c.GetChild ("item" + (i + 1)); 
			RewardItem litem = new RewardItem (); 
			litem.Init (item.asCom); 
			rewardItemlist.Add (litem);
            litem.gcom.visible = false;
		}

		List<TVBtnG> topbtnlist=new List<TVBtnG>();
		topbtnlist.Add(control.backBtn);
		control.refreshButtonsTable(topbtnlist,topbtnlist.Count,1,1,0,0);

        iconGraph = gcom.GetChild("icon");
        GameObject obj = (GameObject)GameObject.Instantiate (Resources.Load ("hylm/box"));
        boxSkeleton = obj.GetComponent<SkeletonAnimation> ();
        boxSkeleton.transform.localScale = new Vector3 (60, 60, 60);
        // Uses skin "3", where ShowAllRewardManager's box uses skin "1".
        boxSkeleton.initialSkinName = "3";
        boxSkeleton.Reset ();
        boxSkeleton.state.SetAnimation (0, "idle1", true);

        GoWrapper box = new GoWrapper (boxSkeleton.gameObject);
        iconGraph.asGraph.SetNativeObject (box);
        boxSkeleton.state.Event += HandleEvent;

		mono= gcom.displayObject.gameObject.AddComponent<MonoComponent>();
	}

	public override void Close ()
	{
        // Until the sequence ends, Close does nothing, including when called from the close
        // button.
        if (!isshowover)
        {
            return;
        }
		base.Close ();
	}
    private void HandleEvent (Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        switch (e.Data.name)
        {
            case "open":
                if (gcom != null && !aniStart)
                {
                    AudioManager.GetInstance().PlaySound("play_magic_cast4");
                    aniStart = true;
                    gcom.GetTransition("openAct").Play(Complete);
                    mono.StartCoroutine(ShowBg());
                }
                break;
            case "over":
                // Only the box is removed here, because the transition's completion starts the
                // sequence.
                GameObject.Destroy(boxSkeleton.gameObject);
                iconGraph.visible = false;
                break;
        }
    }

    void showover()
    {
        isshowover = true;
        control.backBtn.gobj.visible = true;
    }

    IEnumerator ShowBg()
    {
        yield return new WaitForSeconds(0.6f);
        SetControllerState("c2", 1);
    }

    public void Refresh(List<Reward> rewardlist,List<RewardProcess> prolist=null)
    {
        isshowover = false;
        rewarddata = rewardlist;
        // A caller may pass an already processed list; otherwise ToGetReward builds one from the
        // rewards.
        if (prolist == null)
        {
            prolist = GameManager.GetInstance().ToGetReward(rewardlist, true);
        }
        rewardprocesslist = prolist;
        Show(true);
        // The slots are filled before the box opens, while c1 changes to page 1 only later, in
        // Complete.
        ShowReward();
        //播放宝箱打开
        if (boxSkeleton.state.GetCurrent(0).animation.name != "open")
        {
            AudioManager.GetInstance().PlaySound("play_magic_cast16");
            boxSkeleton.state.SetAnimation(0, "open", false);
        }
    }

	void ShowOne(RewardProcess pro,int index)
	{
        ShowAllRewardManager.GetInstance().doNextShow();
    }
    void ShowReward()
    {
        // Rewards beyond ten get no slot, though all of them still go through the sequence.
        for (int i = 0; i < rewarddata.Count; i++)
        {
            if (i < rewardItemlist.Count)
            {
                rewardItemlist[i].gcom.visible = true;
                rewardItemlist[i].Refresh(rewarddata[i],1,true);
                if(rewarddata[i].type== RewardType.Equip)
                {
                    // Equipment slots also switch c4 to page 1.
                    rewardItemlist[i].SetControllerState("c4", 1);
                }
            }
        }
    }
    void Complete()
    {
        // The over callback must be set before BeginShow, since CheckShowOver clears it after each
        // show.
        ShowAllRewardManager.GetInstance().SetOverCallBack(showover);
        // needShowOpen false skips the manager's own box, and OnlyShowGetFull true limits default
        // popups to equipment and heroes.
        ShowAllRewardManager.GetInstance().BeginShow(rewardprocesslist, false,null,true);
        // Set after BeginShow because Init, which runs when BeginShow first builds the manager's
        // component, resets it to true.
        ShowAllRewardManager.GetInstance().needRemovePackage = false;
        //更新状态,显示物品
        SetControllerState("c1",1);
    }

	public override void Show (bool b)
	{
		if((gcom == null) || (transform == null))
		{
            // The package is added without first checking whether it is already loaded.
            UIPackage.AddPackage ("ui/rewardget");
			GComponent com = UIPackage.CreateObject ("rewardget", "TenEquipPanel").asCom;

            GRoot.inst.AddChild (com);
			Init (com);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen ();
        }
        base.Show (b);
		if (b) {
            aniStart = false;

            UIControlG.GetInstance().addUI(transform.gameObject);
		} else {
            UIControlG.GetInstance ().closeUI (transform.gameObject);
			if(UIPackage.GetByName("rewardget")!=null)
			{
                UIPackage.RemovePackage ("ui/rewardget");
			}
			Dispose ();
		}
	}
}
