/*
 * Shows one chapter star-reward box: Init builds a Spine box animation whose skin is picked by
 * Index, and Refresh fills the reward label and decides from the chapter save whether the box is
 * already opened, claimable (needGet) or still locked.
 */
using System;
using DG.Tweening;
using FairyGUI;
using UnityEngine;


public class ChapterRewadBox : GPanelBase
{
    SkeletonAnimation boxSkeleton;
    public int Index;
    public Reward reward;
    public ChapterSave chaptersave;
    public bool needGet;
    GTextField rewardobj;

    /// <summary>
    /// Stars required per box, read as needStar[Index - 1], so Index runs from 1 to 3; box 2 needs
    /// 8 stars.
    /// </summary>
    public static int[] needStar = { 4, 8, 12 };

    public override void Init(GComponent c)
    {
        base.Init(c);
        rewardobj = gcom.GetChild("reward").asTextField;
        // Index must be set before Init, as it names the object and picks the box skin.
        transform.gameObject.name = "Box" + Index;
        GObject icon = gcom.GetChild("icon");
        GameObject temp = UnityEngine.Object.Instantiate(Resources.Load("hylm/box")) as GameObject;
        boxSkeleton = temp.GetComponent<SkeletonAnimation>();

        boxSkeleton.transform.localScale = new Vector3(19, 19, 19);
        boxSkeleton.initialSkinName = Index.ToString();
        boxSkeleton.Reset();
        boxSkeleton.state.SetAnimation(0, "idle2", true);
        GoWrapper wrapper = new GoWrapper(boxSkeleton.gameObject);
        icon.asGraph.SetNativeObject(wrapper);
    }



    public void Refresh(Reward _reward,ChapterSave _chaptersave)
    {
        reward = _reward;
        chaptersave = _chaptersave;
        ChapterInfo chapterinfo = chaptersave.GetInfo();
        //材料类型
        if(reward.type == RewardType.Coin)
        {
            // Only coin and diamond rewards write the label; any other type leaves the previous
            // text.
            rewardobj.text = "<img src='ui://Lib/UI_ZJM_jb' width='25' height='25'/>X" + reward.count;

        }
        else if(reward.type == RewardType.Diamond)
        {
            rewardobj.text = "<img src='ui://Lib/UI_ZJM_zs' width='25' height='25'/>X" + reward.count;
        }
        int getStar = 0;
        for (int i = 0; i < chaptersave.levelsavelist.Count; i++)
        {
            getStar += chaptersave.levelsavelist[i].star;
        }
        needGet = false;
        // Boxes with Index up to BoxRewardStat show as opened and are never claimable; e.g. with 9
        // stars, box 2 (needs 8) is claimable unless BoxRewardStat is 2 or more.
        if (chaptersave.crewardstat.BoxRewardStat >= Index)
        {
            boxSkeleton.state.SetAnimation(0, "open2", true);
            SetControllerState("c1", 1);
        }
        else
        {
            if (getStar >= needStar[Index - 1])
                needGet = true;
            boxSkeleton.state.SetAnimation(0, "idle2", true);
            SetControllerState("c1", 0);
        }
    }
}
