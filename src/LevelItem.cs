/*
 * Drives one level button on the level-select screen. Init registers a TVBtnG through UIManager
 * and a click handler; Refresh(LevelInfo, LevelSave) stores the level data, updates number, name,
 * stars and lock state, and picks the strongest enemy monster as the icon. onBattle and onMopUp
 * check lock state, daily challenge count and power, deduct power and record challenges in
 * savedata, then either start the battle or grant merged mop-up rewards, optionally handing the
 * cost and a continuation to a caller-supplied action first.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using LitJson;
using UnityEngine;

public class LevelItem : GPanelBase
{
    public LevelInfo levelinfo;
    public LevelSave levelsave;
    public TVBtnG tvbtnG;
    public int Index;
    public MonsterIdLv BestMonsterIdLv;
    public Action onclick;
    /// <summary>
    /// Set by the parameterless Refresh; onBattle and onMopUp refuse to run while it is false.
    /// </summary>
    public bool isUnLock;
    GObject nameText;

    public override void Init(GComponent c)
    {
        base.Init(c);
        tvbtnG = UIManager.GetInstance().AddTvBtnG(gcom);
        gcom.onClick.Add(OnClick);
        tvbtnG.tvonchoose = OnChoose;
        nameText = gcom.GetChild("name");
    }

    public void Refresh(LevelInfo _levelinfo, LevelSave _levelsave)
    {
        levelinfo = _levelinfo;
        levelsave = _levelsave;
        Refresh();
        //寻找出战斗力最强的英雄
        int value = 0;
        for (int i = 0; i < levelinfo.roundlist.Count; i++)
        {
            if (levelinfo.roundlist[i] > 0)
            {
                MonsterTeamInfo monsterteaminfo = GameManager.GetInstance().localdata.GetMonsterTeam(levelinfo.roundlist[i]);
                for (int i2 = 0; i2 < monsterteaminfo.monsterIdLvList.Count; i2++)
                {
                    if (monsterteaminfo.monsterIdLvList[i2].id > 0)
                    {
                        MonsterInfo monsterinfo = GameManager.GetInstance().localdata.GetMonsterInfo(monsterteaminfo.monsterIdLvList[i2].id);
                        Attribute attribute = GameManager.GetInstance().GetMonsterAttribute(monsterinfo, monsterteaminfo.monsterIdLvList[i2].id, monsterteaminfo.monsterIdLvList[i2].step);
                        if (BestMonsterIdLv == null || attribute.fightpower > value)
                        {
                            value = attribute.fightpower;
                            BestMonsterIdLv = monsterteaminfo.monsterIdLvList[i2];
                        }
                    }
                }
            }
        }
        if(BestMonsterIdLv != null)
        {
            MonsterInfo monsterinfo = GameManager.GetInstance().localdata.GetMonsterInfo(BestMonsterIdLv.id);
            gcom.icon = "ui://Lib/"+ monsterinfo.icon;
        }
    }

    void Refresh()
    {
        if (levelinfo == null || levelsave == null)
            return;
        // Displays Index, not the level id, as the level number; controller c1 then shows the star
        // count directly.
        gcom.text = "[color=#FFFAAD,#E86300]" + Index + "[/color]";
        nameText.text = levelinfo.name;
        SetControllerState("c1", levelsave.star);
        // Level 1 is always open; others open once their id is at most NewLevelID, which also lets
        // the TVBtnG be chosen.
        if (levelinfo.id == 1 || levelinfo.id <= GameManager.GetInstance().savedata.NewLevelID)
        {
            tvbtnG.canchoose = true;
            isUnLock = true;
            SetControllerState("c2", 1);
        }
        else
        {
            tvbtnG.canchoose = false;
            isUnLock = false;
            SetControllerState("c2", 0);
        }
    }

    public void OnChoose()
    {
        LevelDetailPanel.GetInstance().chooseItem(Index, true);
    }

    public void onBattle(Action<int, Action> act = null)
    {
        if (!isUnLock)
        {
            NoticePanel.GetInstance().Refresh("关卡未解锁，必须先通关上一关卡！");
            return;
        }
        Debug.Log("正常战斗~");
        // The daily challenge limit only applies after the level has been cleared with at least
        // one star.
        if (levelsave != null && levelsave.star > 0 && levelsave.challengeTimes >= GameManager.GetInstance().MaxLevelChallengeTimes)
        {
            NoticePanel.GetInstance().Refresh("本关今日挑战次数已用完！");
            return;
        }
        // Power is deducted and the challenge counted before the battle starts; with act given,
        // act receives the power cost and a continuation that hides the detail panel, closes level
        // selection and starts the battle, so the caller decides when that happens.
        if (GameManager.GetInstance().savedata.account.power >= GameManager.GetInstance().powerOnce)
        {
            GameManager.GetInstance().savedata.UsePower(GameManager.GetInstance().powerOnce);
            GameManager.GetInstance().savedata.AddLevelChallengeTimes(levelinfo.id, 1);
            LevelDetailPanel.GetInstance().refreshDetails();
            if (act != null)
                act(GameManager.GetInstance().powerOnce,()=> 
                {
                    LevelDetailPanel.GetInstance().Show(false);
                    ChooseLevelPanel.GetInstance().CloseImmediately();
                    BattleManager.GetInstance().StartBattle(levelinfo);
                });
            else
            {
                LevelDetailPanel.GetInstance().Show(false);
                ChooseLevelPanel.GetInstance().CloseImmediately();
                BattleManager.GetInstance().StartBattle(levelinfo);
            }
            return;
        }

        // Without enough power, a notice offers pay prop 7 through the payment SDK.
        PayProp pprop = GSDKpay.GetInstance().getProp(7);
        NoticePanel.GetInstance().Refresh(string.Format("体力不足\n是否领取",pprop.ExchangePrice, pprop.ExchangeName, 150), true,
                () => { GSDKpay.GetInstance().CallPay(pprop.id, (payinfo, payresult) => { }); });
        
    }

    public void onMopUp(Action<int, Action> act = null)
    {
        if (!isUnLock)
        {
            NoticePanel.GetInstance().Refresh("关卡未解锁，必须先通关上一关卡！");
            return;
        }
        // The "pay" value from the account action JSON acts as a paid flag; with it at zero or
        // below, mop-up needs a free mop-up count, otherwise the notice leads to the shop.
        int paynum = int.Parse(JsonMapper.ToObject(GameManager.GetInstance().savedata.account.action)["pay"].ToString());
        if(paynum <= 0 && GameManager.GetInstance().savedata.account.freemopupcount <= 0)
        {
            NoticePanel.GetInstance().Refresh("开启扫荡功能！", true,()=> 
            {
                ShopPanel.GetInstance().Show(true);
            });
            return;
        }
        if(levelsave.star < 3)
        {
            NoticePanel.GetInstance().Refresh("未达成三星,无法扫荡！");
            return; 
        }
        if (levelsave.challengeTimes >= GameManager.GetInstance().MaxLevelChallengeTimes)
        {
            NoticePanel.GetInstance().Refresh("今日关卡挑战次数用完！");
            return;
        }
        // Mop-up runs up to five times, capped by the remaining daily challenges; e.g. a limit of
        // 10 with 7 used gives num 3 and a cost of 3 * powerOnce.
        int num = 5;
        if (num > GameManager.GetInstance().MaxLevelChallengeTimes - levelsave.challengeTimes)
            num = GameManager.GetInstance().MaxLevelChallengeTimes - levelsave.challengeTimes;
        
        if (GameManager.GetInstance().savedata.account.power >= num * GameManager.GetInstance().powerOnce)
        {
            GameManager.GetInstance().savedata.UsePower(num * GameManager.GetInstance().powerOnce);
            bool isuserfree = false;
            // A free mop-up count is only spent when the account has no pay value, and isuserfree
            // tells MopUpPanel to report it on close.
            if(paynum <= 0 && GameManager.GetInstance().savedata.account.freemopupcount > 0)
            {
                GameManager.GetInstance().savedata.SetFreeMopUpCount(GameManager.GetInstance().savedata.account.freemopupcount - 1);
                isuserfree = true;
            }
            // Merges all runs' rewards: coin and diamond are summed into one entry each and placed
            // first, coin before diamond, while other rewards keep their order after them.
            Action<List<List<Reward>>> todo = (allreward) =>
            {
                List<Reward> list = new List<Reward>();
                Reward rewardcoin = new Reward(RewardType.Coin, 0, 0);
                Reward rewarddiamond = new Reward(RewardType.Diamond, 0, 0);
                for (int i = 0; i < allreward.Count; i++)
                {
                    for (int i2 = 0; i2 < allreward[i].Count; i2++)
                    {
                        Reward r = allreward[i][i2];
                        if (r.type == RewardType.Coin)
                        {
                            rewardcoin.count += r.count;
                        }
                        else if (r.type == RewardType.Diamond)
                        {
                            rewarddiamond.count += r.count;
                        }
                        else
                            list.Add(r);
                    }
                }
                if (rewarddiamond.count > 0)
                    list.Insert(0, rewarddiamond);
                if (rewardcoin.count > 0)
                    list.Insert(0, rewardcoin);
                // The list is cut to ten entries, the slot count of MopUpPanel, by removing random
                // non-currency entries; the two currency entries are never removed.
                if(list.Count > 10)
                {
                    while(list.Count > 10)
                    {
                        int index = UnityEngine.Random.Range(0, list.Count);
                        if(list[index].type != RewardType.Coin && list[index].type != RewardType.Diamond)
                        {
                            list.RemoveAt(index);
                        }
                    }
                }
                List<RewardProcess> prolist = GameManager.GetInstance().ToGetReward(list, true);
                Refresh();
                LevelDetailPanel.GetInstance().refreshDetails();
                MopUpPanel.GetInstance().Refresh(list, prolist, num, isuserfree);
            };
            List<List<Reward>> allrewards = GameManager.GetInstance().savedata.mopUpLevel(levelinfo.id, num);
            LevelDetailPanel.GetInstance().refreshDetails();
            if (act != null)
                act(num * GameManager.GetInstance().powerOnce,()=> { todo(allrewards); });
            else
                todo(allrewards);
            return;
        }
        // getpower is only shown in the purchase notice text.
        int getpower = 150;

        PayProp pprop = GSDKpay.GetInstance().getProp(7);
        NoticePanel.GetInstance().Refresh(string.Format("体力不足\n是否花费{0}{1}购买<img src='ui://Lib/UI_ZJM_tl' width='40' height='40'/>\nx{2}",pprop.ExchangePrice, pprop.ExchangeName, getpower), true,
            () => { GSDKpay.GetInstance().CallPay(pprop.id, (payinfo, payresult) => { }); });
    }

    private void OnClick()
    {
        Debug.Log("点击关卡 ~" + nameText.text);
        if (onclick != null)
            onclick();
    }
}
