/*
 * Fills one reward slot from a Reward by setting its controllers, icon, title and count text. c3
 * takes the shownamecount argument. c1 picks the quality frame: 0 for coin, diamond and power, and
 * 1, 2 or 3 for S, A or B. c5 carries a second quality or currency page, c2 is 0 for whole items
 * and 1 for shards, and c9 tells the three typed shard kinds apart. Hero, equipment and shard
 * details come from GameManager's localdata tables, and Init must run first so that the count
 * child is cached.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using DG.Tweening;

public class RewardItem : GPanelBase {
	public Reward reward;
    /// <summary>
    /// The count child is cached by Init and written directly by every branch that shows a count.
    /// </summary>
    GObject counttext;
    public override void Init(GComponent c)
    {
        base.Init(c);
        counttext = c.GetChild("count");
    }
	/// <summary>
	/// The quality branches set c1 and c5 only for S, A and B; any other quality, or a reward type
	/// not listed here, leaves those controllers as the previous Refresh set them.
	/// </summary>
	public void Refresh(Reward _reward, int shownamecount = 1,bool ShowDetailName = true)
    {
        reward = _reward;
        SetControllerState("c3", shownamecount);
        if (reward.type == RewardType.Coin)
        {
            SetControllerState("c1", 0);
            SetControllerState("c2", 0);
            SetControllerState("c5", 0);
            gcom.icon = reward.GetIconUrl();
            gcom.text = "金币";
            // Only coin also writes its fixed label into title2.
            gcom.GetChild("title2").text = "金币";
            counttext.text = "x" + reward.count;
        }
        else if (reward.type == RewardType.Diamond)
        {
            SetControllerState("c1", 0);
            SetControllerState("c2", 0);
            // Diamond shares c5 page 1 with power, while coin uses page 0.
            SetControllerState("c5", 1);
            gcom.icon = reward.GetIconUrl();
            gcom.text = "钻石";
            counttext.text = "x" + reward.count;
        }
        else if (reward.type == RewardType.Hero)
        {
            // Hero rewards use reward.id as a key into the hero table rather than the equipment
            // table.
            HeroInfo info = GameManager.GetInstance().localdata.GetHeroInfo(reward.id);
            switch (info.quality)
            {
                case Quality.S:
                    SetControllerState("c1", 1);
                    SetControllerState("c5", 0);
                    break;
                case Quality.A:
                    SetControllerState("c1", 2);
                    SetControllerState("c5", 1);
                    break;
                case Quality.B:
                    SetControllerState("c1", 3);
                    SetControllerState("c5", 2);
                    break;
            }
            SetControllerState("c2", 0);
            gcom.icon = "ui://Lib/" + info.icon;
            gcom.text = info.name;
            counttext.text = "x" + reward.count;
        }
        else if (reward.type == RewardType.Equip)
        {
            EquipInfo info = GameManager.GetInstance().localdata.GetEquipInfo(reward.id);
            switch (info.quality)
            {
                case Quality.S:
                    SetControllerState("c1", 1);
                    SetControllerState("c5", 0);
                    break;
                case Quality.A:
                    SetControllerState("c1", 2);
                    SetControllerState("c5", 1);
                    break;
                case Quality.B:
                    SetControllerState("c1", 3);
                    SetControllerState("c5", 2);
                    break;
            }
            SetControllerState("c2", 0);
            gcom.icon = "ui://Lib/" + info.icon;
            gcom.text = info.name;
            // A single item shows no count; for example, a count of 3 shows x3.
            if (reward.count == 1)
            {
                counttext.text = string.Empty;
            }
            else
            {
                counttext.text = "x" + reward.count;
            }
		}
        else if (reward.type == RewardType.EquipPiece)
        {
            EquipInfo info = GameManager.GetInstance().localdata.GetEquipInfo(reward.id);
            SetControllerState("c2", 1);
            switch (info.quality)
            {
                case Quality.S:
                    SetControllerState("c1", 1);
                    SetControllerState("c5", 0);
                    break;
                case Quality.A:
                    SetControllerState("c1", 2);
                    SetControllerState("c5", 1);
                    break;
                case Quality.B:
                    SetControllerState("c1", 3);
                    SetControllerState("c5", 2);
                    break;
            }
            SetControllerState("c2", 1);
            gcom.icon = "ui://Lib/" + info.icon;
            gcom.text = info.name + "碎片";
            counttext.text = "x" + reward.count;
        }
        else if (reward.type == RewardType.ArmsEquipPiece || reward.type == RewardType.ArmorEquipPiece || reward.type == RewardType.OrnamentsEquipPiece)
        {
            SetControllerState("c2", 1);
            // Arms is only an initial value; the switch below assigns a type for each of the three
            // kinds this branch admits.
            EquipType equipType = EquipType.Arms;
            switch (reward.type)
            {
                case RewardType.ArmsEquipPiece:
                    equipType = EquipType.Arms;
                    gcom.GetChild("title2").text = "武器碎片";
                    // c9 pages 0, 1 and 2 stand for the arms, armor and ornament shard kinds.
                    SetControllerState("c9", 0);
                    break;
                case RewardType.ArmorEquipPiece:
                    equipType = EquipType.Armor;
                    gcom.GetChild("title2").text = "防具碎片";
                    SetControllerState("c9", 1);
                    break;
                case RewardType.OrnamentsEquipPiece:
                    equipType = EquipType.Ornaments;
                    gcom.GetChild("title2").text = "饰品碎片";
                    SetControllerState("c9", 2);
                    break;
            }
            // For typed shard rewards, reward.id is read as a Quality, not as an item id; the
            // first matching equipment supplies the name, icon and frame.
            List<EquipInfo> list = GameManager.GetInstance().localdata.GetEquipInfoListByTypeAndQuality(equipType , (Quality) reward.id);
            // When no equipment matches, the icon is cleared and the text becomes NULL, while the
            // count text, c1 and c5 keep their earlier values.
            if(list.Count > 0)
            {
                EquipInfo info = list[0];
                switch (info.quality)
                {
                    case Quality.S:
                        SetControllerState("c1", 1);
                        SetControllerState("c5", 0);
                        break;
                    case Quality.A:
                        SetControllerState("c1", 2);
                        SetControllerState("c5", 1);
                        break;
                    case Quality.B:
                        SetControllerState("c1", 3);
                        SetControllerState("c5", 2);
                        break;
                }
                SetControllerState("c2", 1);
                // Icons are package URLs into the Lib package, built from the info's icon name.
                gcom.icon = "ui://Lib/" + info.icon;
                gcom.text = info.name + "碎片";
                counttext.text = "x" + reward.count;
            }
            else
            {
                gcom.icon = string.Empty;
                gcom.text = "NULL";
            }
        }
        else if (reward.type == RewardType.Power)
        {
            SetControllerState("c1", 0);
            SetControllerState("c2", 0);
            SetControllerState("c5", 1);
            gcom.icon = reward.GetIconUrl();
            gcom.text = "体力";
            counttext.text = "x" + reward.count;
        }
    }
}
