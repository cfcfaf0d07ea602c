/*
 * Singleton that plays a sequence of reward reveals, one after another. BeginShow turns rewards
 * into RewardProcess entries through GameManager.ToGetReward and shows the panel. It then either
 * plays the box-open Spine animation, whose "over" event starts the sequence, or starts the
 * sequence at once. doNextShow takes the next entry and sends it, by action type, to a popup panel
 * whose completion lambda calls doNextShow again, until CheckShowOver hides the panel and fires
 * the one-shot over callback. showIndex, getIndex and the callbacks are shared across entries and
 * reset by each BeginShow.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;
using DG.Tweening;
using Spine;

public class ShowAllRewardManager : GPanelBase {

    List<Reward> rewardlist;
    List<RewardProcess> rewardprocesslist;
    public bool isOnShow;
    /// <summary>
    /// Counts entries already started, so the current entry sits at showIndex minus one.
    /// </summary>
    int showIndex;
    int getIndex;//领取物品的下标，方便附带动画
    /// <summary>
    /// When set, this replaces the default item popup for Get and GetNew entries and receives the
    /// entry with its 1-based get count.
    /// </summary>
    System.Action<RewardProcess, int> GetAction;
    System.Action OverCallBack;
    /// <summary>
    /// With this flag set and no GetAction, Get entries other than equipment and heroes are skipped
    /// without a popup.
    /// </summary>
    bool OnlyShowGetFull;

    SkeletonAnimation boxSkeleton;
    GObject iconGraph;

    public bool needRemovePackage=true;

    static ShowAllRewardManager _instance=null;

    public ShowAllRewardManager(){
    }

    /// <summary>
    /// The instance is created without any UI; Show builds and initializes the component when none
    /// exists.
    /// </summary>
    public static ShowAllRewardManager GetInstance()
    {
        if(_instance==null)
        {
            _instance = new ShowAllRewardManager();
        }
        return _instance;
    }

    public override void Init (GComponent c)
    {
        base.Init (c);
        needRemovePackage = true;
        ControlUITVG control = c.displayObject.gameObject.AddComponent<ControlUITVG>();

        iconGraph = gcom.GetChild("icon");
        // Each Init instantiates a fresh box skeleton, with skin "1" in its idle loop, and
        // subscribes HandleEvent, because a show destroys the box once its over event fires.
        GameObject obj = (GameObject)GameObject.Instantiate (Resources.Load ("hylm/box"));
        boxSkeleton = obj.GetComponent<SkeletonAnimation> ();
        boxSkeleton.transform.localScale = new Vector3 (60, 60, 60);
        boxSkeleton.initialSkinName = "1";
        boxSkeleton.Reset ();
        boxSkeleton.state.SetAnimation (0, "idle1", true);

        GoWrapper box = new GoWrapper (boxSkeleton.gameObject);
        iconGraph.asGraph.SetNativeObject (box);
        boxSkeleton.state.Event += HandleEvent;
    }

    /// <summary>
    /// The box's "open" event only plays a sound; "over" removes the box and starts the first
    /// reward.
    /// </summary>
    private  void HandleEvent (Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        switch (e.Data.name)
        {
            case "open":
                AudioManager.GetInstance ().PlaySound ("play_magic_cast4");
                break;
            case "over":
                GameObject.Destroy (boxSkeleton.gameObject);
                iconGraph.visible = false;
                doNextShow ();
                break;
        }
    }

    /// <summary>
    /// The callback fires once, after the finished show is hidden, and is cleared before it runs,
    /// so it must be set again before every BeginShow (the callback itself may set it and begin
    /// another show).
    /// </summary>
    public void SetOverCallBack(System.Action callback)
    {
        OverCallBack = callback;
    }

    //展示用概率标记的物品list（需要额外展示的，非必要，除了_rewardlist其他参数使用默认值就好）
    public void BeginShow(List<Reward> _rewardlist, bool needShowOpen = true, System.Action<RewardProcess,int> getaction = null,bool _OnlyShowGetFull=false)
    {
        this.rewardlist = _rewardlist;
        // Its result replaces any list kept from an earlier show.
        rewardprocesslist = GameManager.GetInstance().ToGetReward(rewardlist, true);
        BeginShow(rewardprocesslist, needShowOpen, getaction, _OnlyShowGetFull);
    }
    //展示用概率标记的RewardProcess列表
    public void BeginShow(List<RewardProcess> _prolist, bool needShowOpen = true, System.Action<RewardProcess, int> getaction = null, bool _OnlyShowGetFull = false)
    {
        // An empty list returns before Show, so no over callback fires and isOnShow keeps its
        // earlier value.
        if (_prolist.Count == 0)
        {
            Debug.Log(" RewardProcess 长度为零 应该是调用ToGetReward没有正确传参");
            return;
        }

        OnlyShowGetFull = _OnlyShowGetFull;
        Show(true);
        GetAction = getaction;
        rewardprocesslist = _prolist;

        showIndex = 0;
        getIndex = 0;
        isOnShow = true;

        if (needShowOpen)
        {
            //播放宝箱打开
            if (boxSkeleton.state.GetCurrent(0).animation.name != "open")
            {
                AudioManager.GetInstance().PlaySound("play_magic_cast16");
                boxSkeleton.state.SetAnimation(0, "open", false);
            }
        }
        else
        {
            // Without the open animation, the box is removed at once and the first reward starts
            // immediately.
            if (boxSkeleton != null && boxSkeleton.gameObject != null)
            {
                GameObject.Destroy(boxSkeleton.gameObject);
            }
            iconGraph.visible = false;
            doNextShow();
        }
    }
    //此次展示完毕
    public bool CheckShowOver()
    {
        // The check runs before advancing, so with three entries the fourth call, at showIndex 3,
        // ends the show.
        if (showIndex >= rewardprocesslist.Count) {
            isOnShow = false;
            System.Action over = OverCallBack;
            OverCallBack = null;
            Show(false);
            if (over != null)
            {
                over();
            }
            return true;
        }
        return false;
    }
    //展示下一个奖励
    public void doNextShow(){
        if (CheckShowOver())
        {
            //播放完毕
            return;
        }
        else
        {
            //播放下一个
            showIndex++;
            // Incrementing first keeps showIndex equal to the number of started entries, which
            // CheckShowOver compares with the list length.
            RewardProcess pro = rewardprocesslist[showIndex - 1];
            if (pro.actiontype == RewardActionType.Get ||
                pro.actiontype == RewardActionType.GetNew) {
                // Only Get and GetNew entries count, so entries Get, HeroUpStep and Get pass
                // indexes 1 and 2 to GetAction.
                getIndex++;
                //真正获得奖励
                if (GetAction != null)
                {
                    GetAction(pro, getIndex);
                }
                else
                {
                    bool canShow = true;
                    if (OnlyShowGetFull)
                    {
                        if (pro.rewarddata.type == RewardType.Equip|| pro.rewarddata.type == RewardType.Hero)
                        {
                            canShow = true;
                        }
                        else
                        {
                            canShow = false;
                        }
                    }

                    if (!canShow)
                    {
                        // A skipped entry recurses straight into the next one, so a run of skipped
                        // entries nests that many calls.
                        doNextShow();
                    }
                    else
                    {
                        // Each popup queue is cleared and given one item. The lambda passed in
                        // becomes the popup's close action, which moves on to the next entry, or
                        // ends the show and then closes the popup.
                        OneItemPanel.GetInstance().ClearRewardQue();
                        OneItemPanel.GetInstance().AddItem(pro.rewarddata);
                        OneItemPanel.GetInstance().CheckShowFirst(()=>{
                            if(!CheckShowOver())
                            {
                                //播放下一个
                                OneItemPanel.GetInstance().Close(doNextShow);
                            }
                            else
                            {
                                //播放完毕
                                OneItemPanel.GetInstance().Close();
                            }
                        });
                    }
                }
            } else if (pro.actiontype == RewardActionType.EquipPieceCompose) {
                EquipInfo info=GameManager.GetInstance().localdata.GetEquipInfo(pro.rewarddata.id);
                PieceFullPanel.GetInstance().ClearRewardQue();
                PieceFullPanel.GetInstance().AddItem(info);
                PieceFullPanel.GetInstance().CheckShowFirst(() => {
                    if (!CheckShowOver())
                    {
                        PieceFullPanel.GetInstance().Close();
                        doNextShow();
                    }
                    else
                    {
                        PieceFullPanel.GetInstance().Close();
                    }
                });
            } else if (pro.actiontype == RewardActionType.EquipUpStep) {
                EquipSave equipsave= pro.equipsave;
                StageEquipPanel.GetInstance().ClearRewardQue();
                // The step range runs from the saved step to the saved step plus UpCount; step 2
                // with UpCount 1, for example, shows 2 to 3.
                StageEquipPanel.GetInstance().AddItem(equipsave, equipsave.step, equipsave.step + pro.UpCount );
                StageEquipPanel.GetInstance().CheckShowFirst(() => {
                    if (!CheckShowOver())
                    {
                        StageEquipPanel.GetInstance().Close();
                        doNextShow();
                        //播放下一个
                    }
                    else
                    {
                        //播放完毕
                        StageEquipPanel.GetInstance().Close();
                    }
                });
            } else if (pro.actiontype == RewardActionType.HeroUpStep) {
                HeroSave hero = pro.herosave;
                StageHeroPanel.GetInstance().Refresh(new HeroStageUpInfo(hero, hero.step, hero.step + pro.UpCount), () => {
                    if (!CheckShowOver())
                    {
                        StageHeroPanel.GetInstance().Close();
                        //播放下一个
                        doNextShow();
                    }
                    else
                    {
                        //播放完毕
                        StageHeroPanel.GetInstance().Close();
                    }
                });
            } else if (pro.actiontype == RewardActionType.NewHeroSkill) {
                int skillid = pro.heroskillid;
                HeroSave hero = pro.herosave;
                Debug.Log ("show NewHeroSkill :" + skillid);
                UnlockSkillPanel.GetInstance().Refresh(GameManager.GetInstance().savedata.GetHeroSave(hero.id), skillid, 1,()=>{
                    if (!CheckShowOver())
                    {
                        UnlockSkillPanel.GetInstance().Close();
                        //播放下一个
                        doNextShow();
                    }
                    else
                    {
                        //播放完毕
                        UnlockSkillPanel.GetInstance().Close();
                    }
                });
            }
        }
    }

    public override void Show (bool b)
    {
        // The component is built on first use from the rewardget package, which is added only when
        // not already loaded.
        if (gcom == null || transform == null) {
            if(UIPackage.GetByName("rewardget")==null)
            {
                UIPackage.AddPackage ("ui/rewardget");
            }
            GComponent com = UIPackage.CreateObject ("rewardget", "ShowAllRewardManager").asCom;

            GRoot.inst.AddChild (com);
            Init (com);
            gcom.fairyBatching = true;
            gcom.MakeFullScreen ();
        }
        base.Show (b);
        if (b) {
            UIControlG.GetInstance ().addUI (transform.gameObject);
        } else {
            // Hiding unregisters the panel from UIControlG, disposes it, and resumes either guide
            // that is loaded and not yet finished.
            UIControlG.GetInstance ().closeUI (transform.gameObject);
            Dispose();
            if (Guide02.GetInstance ().transform != null) {
                if (!Guide02.GetInstance ().guideOver) {
                    Guide02.GetInstance ().GoOnGuide ();
                }
            }
            if (GuideEquip.GetInstance ().transform != null) {
                if (!GuideEquip.GetInstance ().guideOver) {
                    GuideEquip.GetInstance ().GoOnGuide ();
                }
            }
        }
    }
}
