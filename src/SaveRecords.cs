/*
 * Save records for the player's account, heroes, equipment, map progress and training, plus the
 * Reward type used for handing out items. Progress nests as MapSceneSave → ChapterSave →
 * LevelSave. Each record keeps only ids and counters. Its static details come from
 * GameManager.GetInstance().localdata, looked up by id. HeroSave and EquipSave look up their table
 * entry once and keep it in a private field; the other records look it up again on every GetInfo
 * call.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


//章节宝箱奖励状态
public class ChapterRewardStat
{
	public int id;//章节ID
	public int BoxRewardStat;//当前章节的宝箱领取信息，得到的奖励档位从服务器传给客户端，reward表reward_id字段最低是101，天然分为三档，这里只记录1，2，3表示是否为当前档的领取状态
}

//奖励类
public class Reward
{
	public RewardType type;
	public int id;
	public int count;

	public Reward(){}

	public Reward(RewardType rt, int itemid, int itemcount)
	{
		type = rt;
		id = itemid;
		count = itemcount;
	}

	//得到奖励的行为
	public string GetDescribe()
	{
		// Builds a rich-text line with [color] tags: a Coin reward of count 50 gives
		// "[color=#FFE050]金币[/color][color=#ffffff]x50[/color]". A type with no case here falls
		// through to "空".
		switch (type) {
		case RewardType.Coin:
			return "[color=#FFE050]金币[/color][color=#ffffff]x"+count+"[/color]";
		case RewardType.Diamond:
			return "[color=#E583F5]钻石[/color][color=#ffffff]x"+count+"[/color]";
		case RewardType.EquipPiece:
			// Pieces and whole equipment both take their name from the equip table by id. A piece
			// gets "碎片" and the count appended, while a whole equip (next case) shows its name
			// only, with no count.
			return GameManager.GetInstance().localdata.GetEquipInfo(id).name+"碎片[color=#ffffff]x"+count+"[/color]";
		case RewardType.Equip:
			return GameManager.GetInstance().localdata.GetEquipInfo(id).name;
		case RewardType.Hero:
			return GameManager.GetInstance().localdata.GetHeroInfo(id).name+"[color=#ffffff]x"+count+"[/color]";
		case RewardType.Power:
			return "[color=#E583F5]体力[/color][color=#ffffff]x" + count + "[/color]";
		}
		return "空";
	}

	public string GetIconUrl()
	{
		switch (type) {
		case RewardType.Coin:
			return "ui://Lib/UI_ZJM_jb";
		case RewardType.Diamond:
			return "ui://Lib/UI_ZJM_zs";
		case RewardType.EquipPiece:
			return "ui://Lib/" + GameManager.GetInstance().localdata.GetEquipInfo(id).icon;
		case RewardType.Equip:
			return "ui://Lib/" + GameManager.GetInstance().localdata.GetEquipInfo(id).icon;
		case RewardType.Hero:
			return "ui://Lib/" + GameManager.GetInstance().localdata.GetHeroInfo(id).icon;
		case RewardType.Power:
			return "ui://Lib/UI_ZJM_tl";
		}
		return string.Empty;
	}


}

//账户基本资料
public class Account
{
	public int 	coin = 0;//金币
	public int 	diamond = 0;//钻石
	public int 	accountlv = 0;//等级
	public int 	power;//体力
	/// <summary>
	/// new DateTime() is DateTime.MinValue, so the time reads as unset until it is assigned.
	/// </summary>
	public DateTime powerRecoverTime = new DateTime();	//服务器记录的体力恢复时间点
	public DateTime powerRecoverBeginTime = new DateTime();	//开始恢复的时间
	public List<int> guide = new List<int>();
	public int rank = 0;
	public int rankstar = 0; 
	public int isAIBattling = 0;
	public string logindate;
	public string nickname;
	public string uid;
	public int freemopupcount = 0;
	public string action = "";
	public List<int> teamlist = new List<int>();
	public string cdk_uid;
	public string AccountID = "";
	public int teamRedPoint = 0;

	public int highestRank = 0;
}

//英雄 为了减少传输，存储数据属性从英雄信息校准过了
public class HeroSave
{
	public int id;								//id
	public int lv;								//等级
	public int step;							//精炼级别
	public string skinbag;						//拥有皮肤ID的字符串，用'|'分割，如"0|1|3|4"
	public int skin;							//当前使用皮肤ID

	/// <summary>
	/// Filled on the first GetInfo call and reused after that. If id changes after the first call,
	/// GetInfo still returns the old hero's info.
	/// </summary>
	private HeroInfo heroinfo=null;				//填表的英雄信息	

	public HeroSave(){}

	/// <summary>
	/// Copies only the save fields; the copy's cached info starts null and is looked up again on
	/// its first GetInfo.
	/// </summary>
	public HeroSave(HeroSave _herosave)
	{
		this.id = 		_herosave.id;
		this.lv = 		_herosave.lv;
		this.step =		_herosave.step;
		this.skinbag=	_herosave.skinbag;
		this.skin = 	_herosave.skin;
	}

	public HeroInfo GetInfo()
	{
		if (heroinfo == null) {
			heroinfo = GameManager.GetInstance ().localdata.GetHeroInfo (this.id);
		}
		return this.heroinfo;
	}
}

//装备加成
public class EquipAddition
{
	public AdditionType type;
	public int value;
	public EquipAdditionInfo info;
}

//装备
public class EquipSave
{
	public int id;								//装备类型id
	public int lv;								//装备等级
	public int step;							//装备精炼程度
	public int host = 0;						//持有者
	public int hostpos = 0;						//持有者中的装备位置ID

	/// <summary>
	/// Filled on the first GetInfo call and reused after that; the copy constructor leaves it null.
	/// </summary>
	private EquipInfo equipInfo = null;

	public EquipSave(){}

	public EquipSave(EquipSave _equipsave)
	{
		this.id = 		_equipsave.id;
		this.lv = 		_equipsave.lv;
		this.step =		_equipsave.step;
		this.host=		_equipsave.host;
		this.hostpos = 	_equipsave.hostpos;
	}

	public EquipInfo GetInfo()
	{
		if (equipInfo == null) {
			equipInfo = GameManager.GetInstance().localdata.GetEquipInfo (this.id);
		}
		return this.equipInfo;
	}

	//获取装备相关参数加成
	public EquipAddition GetAddition()
	{
		// Recomputed on every call from the cached table info and the current step, so a changed
		// step takes effect at once.
		return GameManager.GetInstance ().GetEquipAddition (GetInfo (), step);
	}

	/// <summary>
	/// A host of 0, the default, means no one is wearing the equipment; any other value counts as
	/// worn.
	/// </summary>
	public bool IsWear()
	{
		if (host == 0)
			return false;
		return true;
	}
}

//装备碎片
public class EquipPieceSave
{
	public int id;
	public int count;

	public EquipInfo GetInfo()
	{
		// Nothing is cached here, so each call does a fresh table lookup.
		return GameManager.GetInstance().localdata.GetEquipInfo(id);
	}
}

//地图基本数据
public class MapSceneSave
{
	public int id;
	/// <summary>
	/// Starts as an empty list, so a new record can be iterated at once.
	/// </summary>
	public List<ChapterSave> chaptersavelist=new List<ChapterSave>();

	public MapSceneInfo GetInfo()
	{
		return GameManager.GetInstance().localdata.GetMapSceneInfo(id);
	}
}

//章节基本数据
public class ChapterSave
{
	public int id;
	/// <summary>
	/// Unlike the level list, this starts null and stays null until it is assigned.
	/// </summary>
	public ChapterRewardStat crewardstat;
	public List<LevelSave> levelsavelist= new List<LevelSave>();

	public ChapterInfo GetInfo()
	{
		return GameManager.GetInstance().localdata.GetChapterInfo(id);
	}
}

//关卡基本数据
public class LevelSave
{
	public int id;
	public int star;
	public int challengeTimes;

	public LevelInfo GetInfo()
	{
		return GameManager.GetInstance().localdata.GetLevelInfo(id);
	}
}

//英雄训练基本数据
public class TrainSave
{
	public int id;
	public int heroid;
	public string traintime;
	public int targetlv;
	public int monsterid;
}
